/*
 * Shows one saved power-quality result in a borderless form with two tabs. The general tab lists
 * the record's name, operator, start time and note. The data tab has a voltage and frequency chart
 * and rounded summary labels. The constructor stores the PowerInfo record and then fills both
 * pages; the data page builds its axes and reference lines from the record's TestConfig, plots the
 * samples, then writes the statistic labels. The export button opens ExportUForm on the same
 * record, and the delete button removes the record by Guid after confirmation and sets
 * DialogResult to OK.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using SelreFen.OS;
using SelreFen.Conversion;
using SelreFen.Data.SQLite;
using SelreFen.Data.DLogger;
using SelreFen.Application.Core;
using SYLAVIO.Core;
using SYLAVIO.Windows;
using SYLAVIO.Windows.Forms;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Components.ATMScreen;
using SYLAVIO.UI.Components.DLoggerChart;
using SYLAVIO.Module.Controller;
using SYLAVIO.Resources;
using SelreFen.Drawing;

namespace SYLAVIO.Apps.PowerQuality
{
    class ResultDetailForm : ucForm
    {
        #region Private Variants

        /// <summary>
        /// Record shown by this form, assigned once in the constructor before any page is filled;
        /// every fill and event method dereferences it, so a null record would throw there.
        /// </summary>
        private PowerInfo dataInfo = null;

        #endregion

        #region Constructor and Destructor

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.btnExport = new ucToolButton();
            this.tabControl = new ucTabControl();
            this.generalPage = new ucTabPage();
            this.liNotes = new SYLAVIO.Windows.Forms.ucListItem();
            this.liExecuteTime = new SYLAVIO.Windows.Forms.ucListItem();
            this.liOperator = new SYLAVIO.Windows.Forms.ucListItem();
            this.liName = new SYLAVIO.Windows.Forms.ucListItem();
            this.dataPage = new ucTabPage();
            this.loggerChart = new ucLogChart();
            this.lblFrePeakToPeak = new ucLabel();
            this.lblVoltPeakToPeak = new ucLabel();
            this.lblFreAvg = new ucLabel();
            this.lblFreMin = new ucLabel();
            this.lblVoltAvg = new ucLabel();
            this.lblFreMax = new ucLabel();
            this.lblVoltMin = new ucLabel();
            this.lblVoltMax = new ucLabel();
            this.btnDelete = new ucToolButton();
            this.toolBar.SuspendLayout();
            this.tabControl.SuspendLayout(); 
            this.generalPage.SuspendLayout();
            this.dataPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Controls.Add(btnExport);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = SYLAVIO.UI.Components.TitleButtons.None;
            // 
            // btnExport
            // 
            this.btnExport.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnExport.IsDownBorder = true;
            this.btnExport.Location = new System.Drawing.Point(8, 80);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(80, 80);
            this.btnExport.TabIndex = 2;
            this.btnExport.TransParent = false;
            this.btnExport.Tapped += new System.EventHandler(this.btnExport_Click);
            // 
            // tabControl
            // 
            this.tabControl.AutoScroll = true;
            this.tabControl.Controls.Add(generalPage);
            this.tabControl.Controls.Add(dataPage);
            this.tabControl.HeadAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(540, 480);
            // 
            // generalPage
            // 
            this.generalPage.AutoScroll = true;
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
            // liNotes
            // 
            this.liNotes.HeadText = "Notes";
            this.liNotes.ItemStyle = SYLAVIO.Windows.Forms.ListItemStyle.HeadAndTail;
            this.liNotes.LocalizableHeadTextKeyword = "DRADETO_RecordCommonNotes";
            this.liNotes.Location = new System.Drawing.Point(2, 186);
            this.liNotes.Name = "liNotes";
            this.liNotes.Size = new System.Drawing.Size(534, 60);
            this.liNotes.TabIndex = 0;
            this.liNotes.Text = "ucListItem1";
            // 
            // liExecuteTime
            // 
            this.liExecuteTime.HeadText = "Execute Time";
            this.liExecuteTime.ItemStyle = SYLAVIO.Windows.Forms.ListItemStyle.HeadAndTail;
            this.liExecuteTime.LocalizableHeadTextKeyword = "DRADETO_Apps_ControlCurveTest_ExecuteTime";
            this.liExecuteTime.Location = new System.Drawing.Point(2, 126);
            this.liExecuteTime.Name = "liExecuteTime";
            this.liExecuteTime.Size = new System.Drawing.Size(534, 60);
            this.liExecuteTime.TabIndex = 0;
            this.liExecuteTime.Text = "ucListItem1";
            // 
            // liOperator
            // 
            this.liOperator.HeadText = "Operator";
            this.liOperator.ItemStyle = SYLAVIO.Windows.Forms.ListItemStyle.HeadAndTail;
            this.liOperator.LocalizableHeadTextKeyword = "DRADETO_RecordCommonOperator";
            this.liOperator.Location = new System.Drawing.Point(2, 66);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(534, 60);
            this.liOperator.TabIndex = 0;
            this.liOperator.Text = "ucListItem1";
            // 
            // liName
            // 
            this.liName.HeadText = "Name";
            this.liName.ItemStyle = SYLAVIO.Windows.Forms.ListItemStyle.HeadAndTail;
            this.liName.LocalizableHeadTextKeyword = "DRADETO_RecordCommonName";
            this.liName.Location = new System.Drawing.Point(2, 6);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(534, 60);
            this.liName.TabIndex = 0;
            this.liName.Text = "ucListItem1";
            // 
            // dataPage
            // 
            this.dataPage.AutoScroll = true;
            this.dataPage.Controls.Add(this.loggerChart);
            this.dataPage.Controls.Add(this.lblFrePeakToPeak);
            this.dataPage.Controls.Add(this.lblVoltPeakToPeak);
            this.dataPage.Controls.Add(this.lblFreAvg);
            this.dataPage.Controls.Add(this.lblFreMin);
            this.dataPage.Controls.Add(this.lblVoltAvg);
            this.dataPage.Controls.Add(this.lblFreMax);
            this.dataPage.Controls.Add(this.lblVoltMin);
            this.dataPage.Controls.Add(this.lblVoltMax);
            this.dataPage.LocalizableTitleKeyword = "DRADETO_Task_Result_Datas";
            this.dataPage.Location = new System.Drawing.Point(1, 55);
            this.dataPage.Name = "dataPage";
            this.dataPage.Size = new System.Drawing.Size(538, 425);
            this.dataPage.TitleText = "Data";
            // 
            // loggerChart
            // 
            this.loggerChart.FeatureSample = 400;
            this.loggerChart.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.loggerChart.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.loggerChart.LeftAxisYForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.loggerChart.Location = new System.Drawing.Point(-1, 3);
            this.loggerChart.Name = "loggerChart";
            this.loggerChart.RightAxisYForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.loggerChart.Size = new System.Drawing.Size(538, 300);
            this.loggerChart.TabIndex = 14;
            this.loggerChart.YAxisRightVisible = false;
            // 
            // lblFrePeakToPeak
            // 
            this.lblFrePeakToPeak.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            this.lblFrePeakToPeak.Location = new System.Drawing.Point(407, 345);
            this.lblFrePeakToPeak.Name = "lblFrePeakToPeak";
            this.lblFrePeakToPeak.Size = new System.Drawing.Size(120, 30);
            this.lblFrePeakToPeak.TabIndex = 20;
            this.lblFrePeakToPeak.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.TextBesideImage;
            // 
            // lblVoltPeakToPeak
            // 
            this.lblVoltPeakToPeak.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            this.lblVoltPeakToPeak.Location = new System.Drawing.Point(407, 309);
            this.lblVoltPeakToPeak.Name = "lblVoltPeakToPeak";
            this.lblVoltPeakToPeak.Size = new System.Drawing.Size(120, 30);
            this.lblVoltPeakToPeak.TabIndex = 19;
            this.lblVoltPeakToPeak.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.TextBesideImage;
            // 
            // lblFreAvg
            // 
            this.lblFreAvg.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            this.lblFreAvg.Location = new System.Drawing.Point(281, 345);
            this.lblFreAvg.Name = "lblFreAvg";
            this.lblFreAvg.Size = new System.Drawing.Size(120, 30);
            this.lblFreAvg.TabIndex = 22;
            this.lblFreAvg.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.TextBesideImage;
            // 
            // lblFreMin
            // 
            this.lblFreMin.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            this.lblFreMin.Location = new System.Drawing.Point(155, 345);
            this.lblFreMin.Name = "lblFreMin";
            this.lblFreMin.Size = new System.Drawing.Size(120, 30);
            this.lblFreMin.TabIndex = 21;
            this.lblFreMin.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.TextBesideImage;
            // 
            // lblVoltAvg
            // 
            this.lblVoltAvg.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            this.lblVoltAvg.Location = new System.Drawing.Point(281, 309);
            this.lblVoltAvg.Name = "lblVoltAvg";
            this.lblVoltAvg.Size = new System.Drawing.Size(120, 30);
            this.lblVoltAvg.TabIndex = 16;
            this.lblVoltAvg.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.TextBesideImage;
            // 
            // lblFreMax
            // 
            this.lblFreMax.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            this.lblFreMax.Location = new System.Drawing.Point(29, 345);
            this.lblFreMax.Name = "lblFreMax";
            this.lblFreMax.Size = new System.Drawing.Size(120, 30);
            this.lblFreMax.TabIndex = 15;
            this.lblFreMax.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.TextBesideImage;
            // 
            // lblVoltMin
            // 
            this.lblVoltMin.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            this.lblVoltMin.Location = new System.Drawing.Point(155, 309);
            this.lblVoltMin.Name = "lblVoltMin";
            this.lblVoltMin.Size = new System.Drawing.Size(120, 30);
            this.lblVoltMin.TabIndex = 18;
            this.lblVoltMin.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.TextBesideImage;
            // 
            // lblVoltMax
            // 
            this.lblVoltMax.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            this.lblVoltMax.Location = new System.Drawing.Point(29, 309);
            this.lblVoltMax.Name = "lblVoltMax";
            this.lblVoltMax.Size = new System.Drawing.Size(120, 30);
            this.lblVoltMax.TabIndex = 17;
            this.lblVoltMax.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.TextBesideImage;
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new System.Drawing.Point(8, 170);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 80);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.TransParent = false;
            this.btnDelete.Tapped += new System.EventHandler(this.btnDelete_Tapped);
            // 
            // ResultDetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResultDetailForm";
            this.Text = "LoggerInfoViewForm";
            this.toolBar.ResumeLayout(false);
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

        #region GeneralPage

        private ucListItem liName;
        private ucListItem liOperator;
        private ucListItem liNotes;
        private ucListItem liExecuteTime;

        #endregion

        #region DataPage

        private ucLogChart loggerChart;
        private ucLabel lblFrePeakToPeak;
        private ucLabel lblVoltPeakToPeak;
        private ucLabel lblFreAvg;
        private ucLabel lblFreMin;
        private ucLabel lblVoltAvg;
        private ucLabel lblFreMax;
        private ucLabel lblVoltMin;
        private ucLabel lblVoltMax;

        #endregion

        private ucToolButton btnExport;
        private ucToolButton btnDelete;
        #endregion

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// InitializeComponent must run first because the fill methods write into the controls it
        /// creates, and dataInfo must be assigned before InitialGeneralPage and InitialDataPage
        /// read it.
        /// </summary>
        public ResultDetailForm(PowerInfo info)
        {
            this.InitializeComponent();

            SuspendLayout();

            tabControl.SelectedIndex = 0;

            //Init
            dataInfo = info;
            InitialGeneralPage();
            InitialDataPage();

            // Voltage labels take the Y1 color that is also given to the left (V) axis, and
            // frequency labels take Y2 like the right (Hz) axis, so each label matches its curve's
            // axis.
            lblVoltMax.ForeColor = lblVoltMin.ForeColor = lblVoltAvg.ForeColor = lblVoltPeakToPeak.ForeColor = TestRunningForm.Y1_COLOR;
            lblFreMax.ForeColor = lblFreMin.ForeColor = lblFreAvg.ForeColor = lblFrePeakToPeak.ForeColor = TestRunningForm.Y2_COLOR;

            btnExport.Image = ImagesManager.Export;
            btnDelete.Image = ImagesManager.File_Delete;
            ResumeLayout(false);
        }

        #endregion

        #region Public Methods

        #endregion

        #region Private Methods

        private void InitialGeneralPage()
        {
            liName.TailText = dataInfo.Name;
            liOperator.TailText = dataInfo.Operator;
            liExecuteTime.TailText = DateTimeEx.ToDateString(dataInfo.StartTime);
            liNotes.TailText = dataInfo.Note;
        }

        private void InitialDataPage()
        {
            loggerChart.Clear();

            // Only indices present in both series are plotted, so a longer voltage or frequency
            // series is cut to the shorter one's length. With 250 voltage and 240 frequency
            // samples, 240 of each are drawn.
            // A record saved without samples loads with no lists, which counts as 0.
            int minCount = Math.Min(dataInfo.IsHasVoltData ? dataInfo.VoltData.Count : 0, dataInfo.IsHasFrequencyData ? dataInfo.FrequencyData.Count : 0);

            // The X axis is given 0 and 300, and each reference line below runs from x=0 to x=300
            // to span it; sample points are plotted at their index, not at a time value.
            loggerChart.XAxis = new DAxis("Time", loggerChart.GridArea.Width, 5, 0, 300, 1);
            // Vertical ranges come from the test configuration's draw limits, volts on the left
            // axis and hertz on the right, so changing those limits rescales the chart for this
            // record only.
            loggerChart.YAxisLeft = new DAxis("V", loggerChart.GridArea.Height, 7, dataInfo.TestConfig.VoltDrawLower, dataInfo.TestConfig.VoltDrawUpper,2);
            loggerChart.YAxisRight = new DAxis("Hz", loggerChart.GridArea.Height, 3, dataInfo.TestConfig.FrequencyDrawLower, dataInfo.TestConfig.FrequencyDrawUpper, 2);
            loggerChart.LeftAxisYForeColor = TestRunningForm.Y1_COLOR;
            loggerChart.RightAxisYForeColor = TestRunningForm.Y2_COLOR;

            // Two AddPoint calls under the same name "VoltStandard" form one horizontal line at
            // the nominal AC voltage. In this method the last argument is true for every voltage
            // series and false for every frequency series.
            loggerChart.AddPoint("VoltStandard", new DPoint(0, dataInfo.TestConfig.ACVolt), TestRunningForm.Y1B_COLOR, 1, true);
            loggerChart.AddPoint("VoltStandard", new DPoint(300, dataInfo.TestConfig.ACVolt), TestRunningForm.Y1B_COLOR, 1, true);

            DLine lineVolt1 = new DLine("VoltUpper", TestRunningForm.Y1B_COLOR, 1, true);

            lineVolt1.Data = new List<DPoint>
            {
                new DPoint(0,dataInfo.TestConfig.VoltUpperLimit),
                new DPoint(300, dataInfo.TestConfig.VoltUpperLimit)
            };
            // Only the limit lines get a dashed pen here; the nominal lines added through AddPoint
            // keep whatever pen the chart gives them.
            lineVolt1.LinePen.DashStyle = DashStyle.Dash;
            loggerChart.AddLine(lineVolt1);

            DLine lineVolt2 = new DLine("VoltLower", TestRunningForm.Y1B_COLOR, 1, true);
            lineVolt2.Data = new List<DPoint>
            {
                new DPoint(0,dataInfo.TestConfig.VoltLowerLimit),
                new DPoint(300, dataInfo.TestConfig.VoltLowerLimit)
            };
            lineVolt2.LinePen.DashStyle = DashStyle.Dash;
            loggerChart.AddLine(lineVolt2);

            // Same pattern as the voltage lines: a nominal frequency line, then dashed upper and
            // lower limit lines, all in the Y2B color.
            loggerChart.AddPoint("FrequencyStandard", new DPoint(0, dataInfo.TestConfig.ACFrequency), TestRunningForm.Y2B_COLOR, 1, false);
            loggerChart.AddPoint("FrequencyStandard", new DPoint(300, dataInfo.TestConfig.ACFrequency), TestRunningForm.Y2B_COLOR, 1, false);
            DLine lineFreq1 = new DLine("FrequencyUpper", TestRunningForm.Y2B_COLOR, 1, false);
            lineFreq1.Data = new List<DPoint>
            {
                new DPoint(0,dataInfo.TestConfig.FrequencyUpperLimit),
                new DPoint(300, dataInfo.TestConfig.FrequencyUpperLimit)
            };
            lineFreq1.LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            loggerChart.AddLine(lineFreq1);

            DLine lineFreq2 = new DLine("FrequencyLower", TestRunningForm.Y2B_COLOR, 1, false);
            lineFreq2.Data = new List<DPoint>
            {
                new DPoint(0,dataInfo.TestConfig.FrequencyLowerLimit),
                new DPoint(300, dataInfo.TestConfig.FrequencyLowerLimit)
            };
            lineFreq2.LinePen.DashStyle = DashStyle.Dash;
            loggerChart.AddLine(lineFreq2);

            loggerChart.FeatureSample = 400;
            // Turns on the right axis that the designer left hidden, so the frequency series has a
            // visible Hz scale.
            loggerChart.YAxisRightVisible = true;

            // Voltage and frequency share each index i, which keeps the two curves aligned point
            // for point; minCount keeps both list reads in range.
            for (int i = 0; i < minCount; i++)
            {
                DPoint voltPoint = new DPoint(i, dataInfo.VoltData[i]);
                DPoint freqPoint = new DPoint(i, dataInfo.FrequencyData[i]);
                loggerChart.AddPoint("Volt", voltPoint, Color.LightBlue, 1, true);
                loggerChart.AddPoint("Frequency", freqPoint, Color.Red, 1, false);
            }
            // Redraws once after all series are added rather than per point.
            loggerChart.Refresh();

            SetParamsInfo();
        }

        private void SetParamsInfo()
        {
            // Values are rounded to 3 decimals and peak-to-peak to 4; for example a VoltMax of
            // 230.12345 shows as "Max:230.123" and a peak-to-peak of 1.23456 as "pk-pk :1.2346".
            UIHelper.UIThread(this, () =>
            {
                lblVoltMax.Text = string.Format("Max:{0}", Math.Round(dataInfo.VoltMax, 3));
                lblVoltMin.Text = string.Format("Min:{0}", Math.Round(dataInfo.VoltMin, 3));
                lblVoltAvg.Text = string.Format("Avg:{0}", Math.Round(dataInfo.VoltAvg, 3));
                lblVoltPeakToPeak.Text = string.Format("pk-pk :{0}", Math.Round(dataInfo.VoltPeakToPeak, 4));
                lblFreMax.Text = string.Format("Max:{0}", Math.Round(dataInfo.FrequencyMax, 3));
                lblFreMin.Text = string.Format("Min:{0}", Math.Round(dataInfo.FrequencyMin, 3));
                lblFreAvg.Text = string.Format("Avg:{0}", Math.Round(dataInfo.FrequencyAvg, 3));
                lblFrePeakToPeak.Text = string.Format("pk-pk :{0}", Math.Round(dataInfo.FrequencyPeakToPeak, 4));
            });
        }
        #endregion

        #region Event Process

        private void btnExport_Click(object sender, EventArgs e)
        {
            // The using block disposes the export dialog once ShowDialog returns.
            using (ExportUForm eUForm = new ExportUForm(dataInfo))
            {
                eUForm.ShowDialog();
            }
        }

        private void btnDelete_Tapped(object sender, EventArgs e)
        {
            // Only OK deletes; Cancel leaves both the stored record and this form unchanged.
            if (IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgAskToDeleteResult"), StringsManager.GetString("DRADETO_Applications_PowerQuality"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // remove from db
                PowerQualityDataManager.DeleteInfo(dataInfo.Guid);
                // Set only after the delete call returns, so a caller that opened this form with
                // ShowDialog gets OK back only for a deleted record.
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
        #endregion
    }
}
