using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using SYLAVIO.Resources;
using SYLAVIO.Core.Module;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Parameters;
using SYLAVIO.Apps.SwitchTest.Model;

namespace SYLAVIO.Apps.SwitchTest
{
    /// <summary>
    /// Runs one switch test: every open or close of an enabled switch input is recorded with its
    /// time and value until the user stops; Stop then saves the result.
    /// </summary>
    public class TestRunningForm : ucForm
    {
        #region Instance

        /// <summary>
        /// The rows shown under each channel are the last ones recorded; the saved result keeps
        /// them all.
        /// </summary>
        private const int SHOWN_ACTIONS = 16;

        private SwitchInfo info;
        private bool isRecording = false;
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucLabel lblChA;
        private ucLabel lblChB;
        private IContainer components = null;

        #endregion

        #region Constructor

        public TestRunningForm(SwitchTestConfig config)
        {
            InitializeComponent();
            this.SuspendLayout();
            titleBar.Title = StringsManager.GetString("DRADETO_Applications_SwitchTest");
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(TopButton_Click);
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Image = ImagesManager.Stop;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            this.lblChA.Visible = config.ChaSwitchEnable;
            this.lblChB.Visible = config.ChbSwitchEnable;

            // A new Guid per run identifies the record; the start time is the zero of the action
            // times.
            info = new SwitchInfo(Guid.NewGuid().ToString(), string.Empty, string.Empty, string.Empty, SelreFen.Application.Core.DateTimeEx.Now, config);
            StartRecording();
            ShowActions();
            this.ResumeLayout(false);
        }

        #endregion

        #region Button Events

        private void TopButton_Click(object sender, EventArgs e)
        {
            // Only OK abandons the test; the result is not saved.
            if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgStopTest"), StringsManager.GetString("DRADETO_Applications_SwitchTest"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, 5000))
            {
                StopRecording();
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void BottomButton_Click(object sender, EventArgs e)
        {
            StopRecording();

            // The save screen is the one the power quality test uses: name, operator and note.
            using (SYLAVIO.Apps.PowerQuality.SaveForm frm = new SYLAVIO.Apps.PowerQuality.SaveForm(info.Name, info.Operator, info.Note))
            {
                frm.Title = StringsManager.GetString("DRADETO_Applications_SaveData");
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    info.Name = frm.DataName;
                    info.Operator = frm.Operator;
                    info.Note = frm.DataNote;

                    SwitchTestDataManager.AddInfo(info);
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
        }

        #endregion

        #region Recording

        private void StartRecording()
        {
            if (info.TestData.ChaActions != null)
                (ElectricalChannel.CHA_Switch as SwitchChannel).OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(CHA_OnSwitchStatusChanged);
            if (info.TestData.ChbActions != null)
                (ElectricalChannel.CHB_Switch as SwitchChannel).OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(CHB_OnSwitchStatusChanged);
            isRecording = true;
        }

        /// <summary>
        /// Safe to call more than once: removing a handler that is not attached does nothing.
        /// </summary>
        private void StopRecording()
        {
            isRecording = false;
            (ElectricalChannel.CHA_Switch as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(CHA_OnSwitchStatusChanged);
            (ElectricalChannel.CHB_Switch as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(CHB_OnSwitchStatusChanged);
        }

        private void CHA_OnSwitchStatusChanged(object sender, ref SwitchAction action)
        {
            Record(info.TestData.ChaActions, action);
        }

        private void CHB_OnSwitchStatusChanged(object sender, ref SwitchAction action)
        {
            Record(info.TestData.ChbActions, action);
        }

        /// <summary>
        /// The module may raise the action on its own thread; the list is locked and the screen is
        /// updated on the UI thread.
        /// </summary>
        private void Record(List<SwitchActionRecord> actions, SwitchAction action)
        {
            if (!isRecording)
                return;
            lock (actions)
            {
                actions.Add(new SwitchActionRecord
                {
                    Seconds = Math.Round((SelreFen.Application.Core.DateTimeEx.Now - info.StartTime).TotalSeconds, 1),
                    Status = action.Status,
                    Value = action.Value,
                    UnitName = action.Unit == null ? string.Empty : action.Unit.Name
                });
            }
            UIHelper.UIThreadSafe(this, delegate()
            {
                ShowActions();
            });
        }

        private void ShowActions()
        {
            lblChA.Text = GetChannelText("CH A", ElectricalChannel.CHA_Switch as SwitchChannel, info.TestConfig.ChaSwitchType, info.TestData.ChaActions);
            lblChB.Text = GetChannelText("CH B", ElectricalChannel.CHB_Switch as SwitchChannel, info.TestConfig.ChbSwitchType, info.TestData.ChbActions);
        }

        /// <summary>
        /// Head line (channel, type, present state), the open and close counts, then the latest
        /// actions, newest last.
        /// </summary>
        private static string GetChannelText(string name, SwitchChannel channel, SYLAVIO.Module.Electric.Enums.SwitchCategory type, List<SwitchActionRecord> actions)
        {
            if (actions == null)
                return string.Empty;
            StringBuilder text = new StringBuilder();
            lock (actions)
            {
                int opens = actions.FindAll(a => a.Status == SwitchStatus.Open).Count;
                text.AppendFormat("{0}  {1}  {2}\n", name, SwitchParams.GetSwitchTypeName(type), SwitchActionRecord.GetStatusText(channel.SwitchStatus));
                text.AppendFormat("{0}: {1}   {2}: {3}\n", SwitchActionRecord.GetStatusText(SwitchStatus.Open), opens,
                    SwitchActionRecord.GetStatusText(SwitchStatus.Closed), actions.Count - opens);
                for (int i = Math.Max(0, actions.Count - SHOWN_ACTIONS); i < actions.Count; i++)
                    text.AppendLine(actions[i].ToString());
            }
            return text.ToString();
        }

        protected override void OnClosed(EventArgs e)
        {
            StopRecording();
            base.OnClosed(e);
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
            this.lblChA = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblChB = new SYLAVIO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ((SYLAVIO.UI.Components.TitleButtons)((SYLAVIO.UI.Components.TitleButtons.ReturnButton | SYLAVIO.UI.Components.TitleButtons.OkButton)));
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // lblChA
            // 
            this.lblChA.Alignment = SYLAVIO.Windows.Forms.Alignment.TopLeft;
            this.lblChA.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblChA.Location = new System.Drawing.Point(5, 60);
            this.lblChA.Name = "lblChA";
            this.lblChA.Size = new System.Drawing.Size(265, 415);
            this.lblChA.TabIndex = 2;
            // 
            // lblChB
            // 
            this.lblChB.Alignment = SYLAVIO.Windows.Forms.Alignment.TopLeft;
            this.lblChB.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.lblChB.Location = new System.Drawing.Point(272, 60);
            this.lblChB.Name = "lblChB";
            this.lblChB.Size = new System.Drawing.Size(265, 415);
            this.lblChB.TabIndex = 3;
            // 
            // TestRunningForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblChB);
            this.Controls.Add(this.lblChA);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TestRunningForm";
            this.Text = "TestRunningForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
