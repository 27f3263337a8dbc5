using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using SelreFen.Application.Core;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Components.DLoggerChart;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.Apps.TemperatureControlDataLogging
{
    /// <summary>
    /// One stored session: its record fields on the General tab, and on the Data tab the readings
    /// of its data file charted against the time of each line.
    /// </summary>
    class ResultDetailForm : ucForm
    {
        #region Private Variants

        /// <summary>
        /// The channel colours of the running form, in the order of its columns (INT, EXT, CH1,
        /// CH2).
        /// </summary>
        private static readonly Color[] LINE_COLORS =
        {
            Color.FromArgb(37, 90, 250), Color.FromArgb(234, 112, 13), Color.FromArgb(255, 255, 0), Color.FromArgb(23, 232, 75)
        };

        private TemControlDataLoggingInfo dataInfo = null;

        #endregion

        #region Constructor and Destructor

        public ResultDetailForm(TemControlDataLoggingInfo info)
        {
            this.InitializeComponent();

            SuspendLayout();

            tabControl.SelectedIndex = 0;

            dataInfo = info;
            InitialGeneralPage();
            InitialDataPage();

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

        #region Private Methods

        private void InitialGeneralPage()
        {
            liName.TailText = dataInfo.Name;
            liOperator.TailText = dataInfo.Operator;
            liExecuteTime.TailText = DateTimeEx.ToDateTimeString(dataInfo.StartTime, " ");
            liNotes.TailText = dataInfo.Note;
        }

        /// <summary>
        /// The data file holds two header lines (the channel names; the date and each label with
        /// its unit), then one line per sample: the time, then one reading per channel. A missing
        /// file leaves the chart empty.
        /// </summary>
        private void InitialDataPage()
        {
            loggerChart.Clear();
            loggerChart.Margins = new Margin(60, 25, 40, 25);
            // As in the running form: 0 to 600 s, stretched by the points.
            loggerChart.XAxis = new DAxis("Time", loggerChart.GridArea.Width, 5, 0, 600, 1);

            string[] lines = File.Exists(dataInfo.DataFilePath) ? File.ReadAllLines(dataInfo.DataFilePath) : new string[0];
            string[] names = lines.Length > 0 ? lines[0].Split('\t') : new string[0];
            string[] labels = lines.Length > 1 ? lines[1].Split('\t') : new string[0];

            double min = double.NaN, max = double.NaN;
            DateTime first = DateTime.MinValue;
            for (int i = 2; i < lines.Length; i++)
            {
                string[] fields = lines[i].Split('\t');
                DateTime time;
                if (!DateTime.TryParseExact(fields[0], "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                    continue;
                if (first == DateTime.MinValue)
                    first = time;
                // A session that runs past midnight goes on counting.
                double x = (time - first).TotalSeconds;
                if (x < 0)
                    x += 24 * 3600;
                for (int c = 1; c < fields.Length && c < names.Length; c++)
                {
                    double y;
                    // The readings were written in the current culture.
                    if (!double.TryParse(fields[c], NumberStyles.Float, CultureInfo.CurrentCulture, out y))
                        continue;
                    loggerChart.AddPoint(names[c], new DPoint(x, y), LINE_COLORS[(c - 1) % LINE_COLORS.Length], 2, true);
                    min = double.IsNaN(min) ? y : Math.Min(min, y);
                    max = double.IsNaN(max) ? y : Math.Max(max, y);
                }
            }
            if (double.IsNaN(min))
            {
                min = 0;
                max = 100;
            }
            else if (max - min < 1)
            {
                min -= 0.5;
                max += 0.5;
            }

            loggerChart.YAxisLeft = new DAxis(labels.Length > 1 ? labels[1] : string.Empty, loggerChart.GridArea.Height, 4, min, max, 2);
            loggerChart.YAxisRightVisible = false;
            loggerChart.Refresh();
        }

        #endregion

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
            this.loggerChart = new ucLogChart();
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
            this.tabControl.SelectedIndex = 0;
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
            // liNotes
            // 
            this.liNotes.HeadText = "Notes";
            this.liNotes.ItemStyle = SYLAVIO.Windows.Forms.ListItemStyle.HeadAndTail;
            this.liNotes.LocalizableHeadTextKeyword = "DRADETO_RecordCommonNotes";
            this.liNotes.Location = new System.Drawing.Point(2, 186);
            this.liNotes.Name = "liNotes";
            this.liNotes.Size = new System.Drawing.Size(534, 60);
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
            // liOperator
            // 
            this.liOperator.HeadText = "Operator";
            this.liOperator.ItemStyle = SYLAVIO.Windows.Forms.ListItemStyle.HeadAndTail;
            this.liOperator.LocalizableHeadTextKeyword = "DRADETO_RecordCommonOperator";
            this.liOperator.Location = new System.Drawing.Point(2, 66);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(534, 60);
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
            // dataPage
            // 
            this.dataPage.Controls.Add(this.loggerChart);
            this.dataPage.LocalizableTitleKeyword = "DRADETO_Task_Result_Datas";
            this.dataPage.Location = new System.Drawing.Point(1, 55);
            this.dataPage.Name = "dataPage";
            this.dataPage.Size = new System.Drawing.Size(538, 425);
            this.dataPage.TitleText = "Data";
            // 
            // loggerChart
            // 
            this.loggerChart.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.loggerChart.ForeColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.loggerChart.LeftAxisYForeColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.loggerChart.Location = new System.Drawing.Point(0, 3);
            this.loggerChart.Name = "loggerChart";
            this.loggerChart.Size = new System.Drawing.Size(538, 400);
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
        private ucLogChart loggerChart;

        #endregion

        #endregion
    }
}
