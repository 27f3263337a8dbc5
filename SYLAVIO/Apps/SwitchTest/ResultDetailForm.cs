using System.Collections.Generic;
using System.Text;
using SelreFen.Application.Core;
using SYLAVIO.Windows.Forms;
using SYLAVIO.UI.Components;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;
using SYLAVIO.Apps.SwitchTest.Model;

namespace SYLAVIO.Apps.SwitchTest
{
    /// <summary>
    /// One stored switch test: its header on the General page, every recorded action of each
    /// channel on the Data page.
    /// </summary>
    class ResultDetailForm : ucForm
    {
        #region Constructor and Destructor

        public ResultDetailForm(SwitchInfo info)
        {
            this.InitializeComponent();

            SuspendLayout();

            tabControl.SelectedIndex = 0;

            liName.TailText = info.Name;
            liOperator.TailText = info.Operator;
            liExecuteTime.TailText = DateTimeEx.ToDateString(info.StartTime);
            liNotes.TailText = info.Note;

            lblData.Text = GetChannelText("CH A", info.TestConfig.ChaSwitchEnable, info.TestConfig.ChaSwitchType, info.TestData.ChaActions)
                + GetChannelText("CH B", info.TestConfig.ChbSwitchEnable, info.TestConfig.ChbSwitchType, info.TestData.ChbActions);
            // The label grows with the rows; the page scrolls.
            lblData.Height = System.Math.Max(415, lblData.Text.Split('\n').Length * 22);

            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Empty for a channel that was off; else its type and its actions in the order they came.
        /// </summary>
        private static string GetChannelText(string name, bool enable, SwitchCategory type, List<SwitchActionRecord> actions)
        {
            if (!enable || actions == null)
                return string.Empty;
            StringBuilder text = new StringBuilder();
            text.AppendFormat("{0}  {1}\n", name, SwitchParams.GetSwitchTypeName(type));
            foreach (SwitchActionRecord action in actions)
                text.AppendLine(action.ToString());
            return text.AppendLine().ToString();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.tabControl = new ucTabControl();
            this.generalPage = new ucTabPage();
            this.liNotes = new SYLAVIO.Windows.Forms.ucListItem();
            this.liExecuteTime = new SYLAVIO.Windows.Forms.ucListItem();
            this.liOperator = new SYLAVIO.Windows.Forms.ucListItem();
            this.liName = new SYLAVIO.Windows.Forms.ucListItem();
            this.dataPage = new ucTabPage();
            this.lblData = new ucLabel();
            this.tabControl.SuspendLayout();
            this.generalPage.SuspendLayout();
            this.dataPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = SYLAVIO.UI.Components.TitleButtons.None;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(generalPage);
            this.tabControl.Controls.Add(dataPage);
            this.tabControl.HeadAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.Size = new System.Drawing.Size(540, 480);
            // 
            // generalPage
            // 
            this.generalPage.Controls.Add(this.liNotes);
            this.generalPage.Controls.Add(this.liExecuteTime);
            this.generalPage.Controls.Add(this.liOperator);
            this.generalPage.Controls.Add(this.liName);
            this.generalPage.LocalizableTitleKeyword = "DRADETO_Task_Result_General";
            this.generalPage.Location = new System.Drawing.Point(1, 55);
            this.generalPage.Name = "generalPage";
            this.generalPage.Size = new System.Drawing.Size(538, 425);
            this.generalPage.TitleText = "General";
            // 
            // liName
            // 
            this.liName.HeadText = "Name";
            this.liName.ItemStyle = SYLAVIO.Windows.Forms.ListItemStyle.HeadAndTail;
            this.liName.LocalizableHeadTextKeyword = "DRADETO_RecordCommonName";
            this.liName.Location = new System.Drawing.Point(2, 6);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(534, 60);
            // 
            // liOperator
            // 
            this.liOperator.HeadText = "Operator";
            this.liOperator.ItemStyle = SYLAVIO.Windows.Forms.ListItemStyle.HeadAndTail;
            this.liOperator.LocalizableHeadTextKeyword = "DRADETO_RecordCommonOperator";
            this.liOperator.Location = new System.Drawing.Point(2, 66);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(534, 60);
            // 
            // liExecuteTime
            // 
            this.liExecuteTime.HeadText = "Execute Time";
            this.liExecuteTime.ItemStyle = SYLAVIO.Windows.Forms.ListItemStyle.HeadAndTail;
            this.liExecuteTime.LocalizableHeadTextKeyword = "DRADETO_Apps_ControlCurveTest_ExecuteTime";
            this.liExecuteTime.Location = new System.Drawing.Point(2, 126);
            this.liExecuteTime.Name = "liExecuteTime";
            this.liExecuteTime.Size = new System.Drawing.Size(534, 60);
            // 
            // liNotes
            // 
            this.liNotes.HeadText = "Notes";
            this.liNotes.ItemStyle = SYLAVIO.Windows.Forms.ListItemStyle.HeadAndTail;
            this.liNotes.LocalizableHeadTextKeyword = "DRADETO_RecordCommonNotes";
            this.liNotes.Location = new System.Drawing.Point(2, 186);
            this.liNotes.Name = "liNotes";
            this.liNotes.Size = new System.Drawing.Size(534, 60);
            // 
            // dataPage
            // 
            this.dataPage.AutoScroll = true;
            this.dataPage.Controls.Add(this.lblData);
            this.dataPage.LocalizableTitleKeyword = "DRADETO_Task_Result_Datas";
            this.dataPage.Location = new System.Drawing.Point(1, 55);
            this.dataPage.Name = "dataPage";
            this.dataPage.Size = new System.Drawing.Size(538, 425);
            this.dataPage.TitleText = "Data";
            // 
            // lblData
            // 
            this.lblData.Alignment = SYLAVIO.Windows.Forms.Alignment.TopLeft;
            this.lblData.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblData.Location = new System.Drawing.Point(5, 5);
            this.lblData.Name = "lblData";
            this.lblData.Size = new System.Drawing.Size(510, 415);
            // 
            // ResultDetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResultDetailForm";
            this.Text = "ResultDetailForm";
            this.tabControl.ResumeLayout(false);
            this.generalPage.ResumeLayout(false);
            this.dataPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Controls

        private System.ComponentModel.IContainer components = null;

        private ucToolBar toolBar;
        private ucTabControl tabControl;
        private ucTabPage generalPage;
        private ucTabPage dataPage;
        private ucListItem liName;
        private ucListItem liOperator;
        private ucListItem liNotes;
        private ucListItem liExecuteTime;
        private ucLabel lblData;

        #endregion

        #endregion
    }
}
