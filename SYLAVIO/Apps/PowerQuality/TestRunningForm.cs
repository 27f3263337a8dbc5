/*
 * Runs a timed supply-voltage and AC-frequency logging test, then offers to save its results. The
 * constructor draws reference lines on the chart and starts a background thread, which reads one
 * sample per second. Each sample is plotted and added to the shared PowerInfo, and the value and
 * summary labels are updated on the UI thread, while a one-second timer repaints the chart. After
 * 301 valid samples, or when the user presses the bottom button, SaveData screenshots the form and
 * stops logging. It then asks for a name, operator and note before storing the record through
 * PowerQualityDataManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Components.DLoggerChart;
using SYLAVIO.Windows.Forms;
using SelreFen.Conversion;
using SYLAVIO.Resources;
using SelreFen.Drawing;
using SelreFen.OS;
using SYLAVIO.Module.Controller.LiveData;
using SYLAVIO.Module.Controller;

namespace SYLAVIO.Apps.PowerQuality
{
    public class TestRunningForm : ucForm
    {
        #region Static Field

        /// <summary>
        /// Darker shades (Y1B, Y2B) draw the fixed reference lines and brighter shades (Y1, Y2)
        /// draw the live series and their labels. This keeps measured data distinct from limits:
        /// colour 1 is voltage and colour 2 is frequency.
        /// </summary>
        public static Color Y1B_COLOR = Color.FromArgb(18, 45, 125);
        public static Color Y2B_COLOR = Color.FromArgb(117, 56, 6);
        public static Color Y1_COLOR = Color.FromArgb(37, 90, 250);
        public static Color Y2_COLOR = Color.FromArgb(234, 112, 13);

        #endregion

        #region Instance 

        private PowerTestConfig configuration;
        /// <summary>
        /// Created by StartTest. It is then shared by the logging thread, which appends samples,
        /// and the UI thread, which reads its statistics and fills in its name fields in SaveData.
        /// </summary>
        private PowerInfo info;
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucLogChart liChart;
        private System.Windows.Forms.Timer refreshChartTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Set by StartLogging and cleared by StopLogging, so StopLogging expects StartLogging to
        /// have run first.
        /// </summary>
        private Thread loggingThread = null;
        private AutoResetEvent _LoggingExitEvent = new AutoResetEvent(false);
        private ucLabel lblPrepare;
        private ucLabel lblVoltMax;
        private ucLabel lblVoltMin;
        private ucLabel lblVoltAvg;
        private ucLabel lblVoltPeakToPeak;
        private ucLabel lblFreMax;
        private ucLabel lblFreMin;
        private ucLabel lblFreAvg;
        private ucLabel lblFrePeakToPeak;
        private ucNumericLabel lblACVolt;
        private ucNumericLabel lblACFre;
        private ucLabel lblVoltUnit;
        private ucLabel lblACFreUnit;
        private IContainer components = null;

        #endregion

        #region Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        public TestRunningForm(PowerTestConfig config)
        {
            InitializeComponent();
            // Layout stays suspended while fonts, colours and visibility are changed and the test
            // is started, then resumes once at the end.
            this.SuspendLayout();
            // 设置标题
            titleBar.Title = StringsManager.GetString("DRADETO_Applications_PowerQuality");
            this.configuration = config;
            //toolBar按钮事件
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(TopButton_Click);
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            // The bottom button shows Stop while logging runs; LogFinished swaps it to the save
            // image once the run is complete.
            this.toolBar.BottomButton.Image = ImagesManager.Stop;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            InitialLogChart();
            refreshChartTimer.Tick += new EventHandler(refreshChartTimer_Tick);
            refreshChartTimer.Interval = 1000;
            this.liChart.Visible = false;
            this.lblACFre.Visible = false;
            this.lblACFreUnit.Visible = false;
            this.lblACVolt.Visible = false;
            this.lblVoltUnit.Visible = false;
            this.lblPrepare.Visible = true;
            this.lblACVolt.Font = this.lblACFre.Font = ThemesManager.Theme.PVSmallFont;
            this.lblVoltUnit.Font = this.lblACFreUnit.Font = ThemesManager.Theme.PVUnitMediumFont;
            this.lblVoltAvg.ForeColor = this.lblVoltMax.ForeColor = this.lblVoltMin.ForeColor = this.lblVoltPeakToPeak.ForeColor = Y1_COLOR;
            this.lblFreAvg.ForeColor = this.lblFreMax.ForeColor = this.lblFreMin.ForeColor = this.lblFrePeakToPeak.ForeColor = Y2_COLOR;
            StartTest();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Asks the user to confirm before abandoning the test. On OK it stops logging, ignoring
        /// any exception from that, and closes the form with Cancel, so nothing is saved.
        /// </summary>
        private void TopButton_Click(Object sender,EventArgs e)
        {
            if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgStopTest"), StringsManager.GetString("DRADETO_Applications_PowerQuality"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, 5000))
            {
                try
                {
                    StopLogging();
                }
                catch { }
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Swaps the preparing label for the chart and readouts, then creates the record with a
        /// fresh Guid before any sample is logged. The Guid later names the screenshot file.
        /// </summary>
        private void StartTest()
        {
            UIHelper.UIThreadSafe(this, delegate()
            {
                liChart.Visible = true;
                lblACFre.Visible = true;
                lblACFreUnit.Visible = true;
                lblACVolt.Visible = true;
                lblVoltUnit.Visible = true;
                lblPrepare.Visible = false;
                info = new PowerInfo(Guid.NewGuid().ToString(), string.Empty, string.Empty, string.Empty, SelreFen.Application.Core.DateTimeEx.Now, configuration);
                StartLogging();
            });
        }
        #endregion 

        #region Button Events
        /// <summary>
        /// Shared by the user's tap and by LogFinished, so both an early stop and a completed run
        /// take the same save path.
        /// </summary>
        void BottomButton_Click(object sender, EventArgs e)
        {
            SaveData();
        }

        private void SaveData()
        {
            // The rectangle spans x 0–540 and y 55–480: the chart, readouts and statistic labels,
            // but not the toolbar, which starts at x 540. The screenshot is taken before logging
            // stops and before the dialog opens, so it shows the chart as last drawn.
            Image image = Graphic.ScreenShot(new Rectangle(0, 55, 540, 425));
            info.ScreenImagePath = string.Format("{0}\\{1}.png", PowerQualityDataManager.PROFILES_PHOTO_PATH, info.Guid);
            // Written through a file stream, so the file lies where the export looks for it.
            using (System.IO.Stream file = System.IO.File.Create(info.ScreenImagePath))
                image.Save(file, ImageFormat.Png);
            image.Dispose();
            StopLogging();

            using (SaveForm frm = new SaveForm(info.Name, info.Operator, info.Note))
            {
                frm.Title = StringsManager.GetString("DRADETO_Applications_SaveData");
                // Logging is already stopped at this point. On OK the record and its screenshot
                // path are stored. On Cancel nothing is added, but the PNG written above stays on
                // disk.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    info.Name = frm.DataName;
                    info.Operator = frm.Operator;
                    info.Note = frm.DataNote;

                    PowerQualityDataManager.AddPowerInfo(info);
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
        }

        #endregion
        #region Log Action
        private void InitialLogChart()
        {
            liChart.Clear();
            // The X axis runs from 0 to 300 to match the sample index used as the X value: logging
            // stops once the index passes 300. Voltage uses the left axis and frequency the right,
            // each with limits taken from the configuration.
            liChart.XAxis = new DAxis("Time", liChart.GridArea.Width, 5, 0, 300, 1);
            liChart.YAxisLeft = new DAxis("V", liChart.GridArea.Height, 7, configuration.VoltDrawLower, configuration.VoltDrawUpper, 2);
            liChart.YAxisRight = new DAxis("Hz", liChart.GridArea.Height, 3, configuration.FrequencyDrawLower, configuration.FrequencyDrawUpper, 2);
            // 设置标准线
            liChart.AddPoint("VoltStandard", new DPoint(0, configuration.ACVolt), Y1B_COLOR, 1, true);
            liChart.AddPoint("VoltStandard", new DPoint(300, configuration.ACVolt), Y1B_COLOR, 1, true);
            DLine voltU = new DLine("VoltUpper", Y1B_COLOR, 1.0f, true) { Data = new List<DPoint>() { new DPoint(0, configuration.VoltUpperLimit), new DPoint(300, configuration.VoltUpperLimit) } };
            voltU.LinePen.DashStyle = DashStyle.Dash;
            liChart.AddLine(voltU);
            DLine voltL = new DLine("VoltLower", Y1B_COLOR, 1.0f, true) { Data = new List<DPoint>() { new DPoint(0, configuration.VoltLowerLimit), new DPoint(300, configuration.VoltLowerLimit) } };
            voltL.LinePen.DashStyle = DashStyle.Dash;
            liChart.AddLine(voltL);


            liChart.AddPoint("FrequencyStandard", new DPoint(0, configuration.ACFrequency), Y2B_COLOR, 1, false);
            liChart.AddPoint("FrequencyStandard", new DPoint(300, configuration.ACFrequency), Y2B_COLOR, 1, false);
            DLine frequencyU = new DLine("FrequencyUpper", Y2B_COLOR, 1.0f, false) { Data = new List<DPoint>() { new DPoint(0, configuration.FrequencyUpperLimit), new DPoint(300, configuration.FrequencyUpperLimit) } };
            frequencyU.LinePen.DashStyle = DashStyle.Dash;
            liChart.AddLine(frequencyU);
            DLine frequencyL = new DLine("FrequencyLower", Y2B_COLOR, 1.0f, false) { Data = new List<DPoint>() { new DPoint(0, configuration.FrequencyLowerLimit), new DPoint(300, configuration.FrequencyLowerLimit) } };
            frequencyL.LinePen.DashStyle = DashStyle.Dash;
            liChart.AddLine(frequencyL);

            liChart.FeatureSample = 400;
            liChart.LeftAxisYForeColor = Y1_COLOR;
            liChart.RightAxisYForeColor = Y2_COLOR;
        }
        /// <summary>
        /// Points are added from the logging thread, but the chart is repainted only here, once per
        /// second, on the UI thread.
        /// </summary>
        void refreshChartTimer_Tick(object sender, EventArgs e)
        {
            UIHelper.UIThreadSafe(this, delegate()
            {
                liChart.Refresh();
            });
        }
        #endregion
        #region Thread Action
        /// <summary>
        /// 开始记录
        /// </summary>
        private void StartLogging()
        {
            loggingThread = new Thread(new ThreadStart(OnLogging));
            loggingThread.IsBackground = true;
            loggingThread.Start();
            // The repaint timer starts together with the thread. The thread is a background
            // thread, so it does not keep the process alive on its own.
            refreshChartTimer.Enabled = true;
            return;
        }

        /// <summary>
        /// Stops sampling and repainting. Called from both the confirm-stop path and SaveData.
        /// </summary>
        private void StopLogging()
        {
            loggingThread.Abort();
            loggingThread = null;
            refreshChartTimer.Enabled = false;
            _LoggingExitEvent.Set();
        }

        /// <summary>
        /// Each pass reads the current voltage and frequency. A NaN in either value skips the
        /// sample without advancing logCount, so the run lasts until 301 valid samples have been
        /// taken at x 0 through 300.
        /// </summary>
        private void OnLogging()
        {
            // New lists are created each run, so PowerInfo's statistics cover only this test.
            info.VoltData = new List<float>();
            info.FrequencyData = new List<float>();
            int logCount = 0;
            uint tick = Controller.Entity.Livedata.TickCounter;
            while (true)
            {
                if (logCount > 300)
                {
                    LogFinished();
                    return;
                }

                int tickStart = Environment.TickCount;
                float volt = ControlRelatedData.SupplyVoltage;
                float fre = DiagnosisData.ACFrequency;
               
                // Both readings must be valid together, so the voltage and frequency lists always
                // stay the same length and index-aligned.
                if (!float.IsNaN(volt) && !float.IsNaN(fre))
                {
                    DPoint vPoint = new DPoint(logCount, volt);
                    DPoint fPoint = new DPoint(logCount, fre);
                    liChart.AddPoint("Volt", vPoint, Y1_COLOR, 1, true);
                    liChart.AddPoint("Frequency", fPoint, Y2_COLOR, 1, false);
                    // Label text must be set on the UI thread; voltage is shown to 3 decimal
                    // places and frequency to 2.
                    UIHelper.UIThread(this, delegate()
                    {
                        lblACVolt.Text = TextConverter.Format(volt, 3);
                        lblACFre.Text = TextConverter.Format(fre, 2);
                    }); 
                    info.VoltData.Add(volt);
                    info.FrequencyData.Add(fre);
                    SetParamsInfo();
                    logCount++;
                }
                int tickEnd = Environment.TickCount;
                // Pads each pass to about one second. For example, if reading and posting took 120
                // ms, the thread sleeps 880 ms; if the pass took 1000 ms or more, it does not
                // sleep.
                int sleepTime = 1000 - (tickEnd - tickStart);
                if (sleepTime > 0)
                    Thread.Sleep(sleepTime);
            }
        }

        /// <summary>
        /// Reads PowerInfo's max, min, average and peak-to-peak values after each append and shows
        /// them. The first three use 2 decimal places and peak-to-peak uses 4.
        /// </summary>
        private void SetParamsInfo()
        {
            UIHelper.UIThread(this, delegate()
            {
                lblVoltMax.Text = String.Format("Max:{0}", TextConverter.Format(info.VoltMax, 2));
                lblVoltMin.Text = String.Format("Min:{0}", TextConverter.Format(info.VoltMin, 2));
                lblVoltAvg.Text = String.Format("Avg:{0}", TextConverter.Format(info.VoltAvg, 2));
                lblVoltPeakToPeak.Text = String.Format("pk-pk:{0}", TextConverter.Format(info.VoltPeakToPeak, 4));
                lblFreMax.Text = String.Format("Max:{0}", TextConverter.Format(info.FrequencyMax, 2));
                lblFreMin.Text = String.Format("Min:{0}", TextConverter.Format(info.FrequencyMin, 2));
                lblFreAvg.Text = String.Format("Avg:{0}", TextConverter.Format(info.FrequencyAvg, 2));
                lblFrePeakToPeak.Text = String.Format("pk-pk:{0}", TextConverter.Format(info.FrequencyPeakToPeak, 4));
            });
        }

        /// <summary>
        /// Runs on the UI thread: it switches the button to the save image, then starts the same
        /// save flow as a manual stop.
        /// </summary>
        private void LogFinished()
        {
            UIHelper.UIThread(this, delegate()
            {
                toolBar.BottomButton.Image = ImagesManager.File_Save;
                BottomButton_Click(this, new EventArgs());
            });
        }
        #endregion
        #region 窗体设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's container only when called from Dispose(), not from the
            // finalizer, then lets the base form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
            this.liChart = new SYLAVIO.UI.Components.DLoggerChart.ucLogChart();
            this.lblPrepare = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblVoltMax = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblVoltMin = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblVoltAvg = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblVoltPeakToPeak = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblFreMax = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblFreMin = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblFreAvg = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblFrePeakToPeak = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblACVolt = new SYLAVIO.Windows.Forms.ucNumericLabel();
            this.lblACFre = new SYLAVIO.Windows.Forms.ucNumericLabel();
            this.lblVoltUnit = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblACFreUnit = new SYLAVIO.Windows.Forms.ucLabel();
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
            // liChart
            // 
            this.liChart.FeatureSample = 400;
            this.liChart.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.liChart.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.liChart.LeftAxisYForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.liChart.Location = new System.Drawing.Point(3, 65);
            this.liChart.Name = "liChart";
            this.liChart.RightAxisYForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.liChart.Size = new System.Drawing.Size(535, 300);
            this.liChart.TabIndex = 3;
            this.liChart.YAxisRightVisible = true;
            // 
            // lblPrepare
            // 
            this.lblPrepare.Location = new System.Drawing.Point(80, 113);
            this.lblPrepare.Name = "lblPrepare";
            this.lblPrepare.Size = new System.Drawing.Size(386, 161);
            this.lblPrepare.TabIndex = 9;
            this.lblPrepare.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // lblVoltMax
            // 
            this.lblVoltMax.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblVoltMax.Location = new System.Drawing.Point(40, 410);
            this.lblVoltMax.Name = "lblVoltMax";
            this.lblVoltMax.Size = new System.Drawing.Size(120, 30);
            this.lblVoltMax.TabIndex = 11;
            this.lblVoltMax.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // lblVoltMin
            // 
            this.lblVoltMin.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblVoltMin.Location = new System.Drawing.Point(166, 410);
            this.lblVoltMin.Name = "lblVoltMin";
            this.lblVoltMin.Size = new System.Drawing.Size(120, 30);
            this.lblVoltMin.TabIndex = 11;
            this.lblVoltMin.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // lblVoltAvg
            // 
            this.lblVoltAvg.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblVoltAvg.Location = new System.Drawing.Point(292, 410);
            this.lblVoltAvg.Name = "lblVoltAvg";
            this.lblVoltAvg.Size = new System.Drawing.Size(120, 30);
            this.lblVoltAvg.TabIndex = 11;
            this.lblVoltAvg.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // lblVoltPeakToPeak
            // 
            this.lblVoltPeakToPeak.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblVoltPeakToPeak.Location = new System.Drawing.Point(418, 410);
            this.lblVoltPeakToPeak.Name = "lblVoltPeakToPeak";
            this.lblVoltPeakToPeak.Size = new System.Drawing.Size(120, 30);
            this.lblVoltPeakToPeak.TabIndex = 11;
            this.lblVoltPeakToPeak.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // lblFreMax
            // 
            this.lblFreMax.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblFreMax.Location = new System.Drawing.Point(40, 445);
            this.lblFreMax.Name = "lblFreMax";
            this.lblFreMax.Size = new System.Drawing.Size(120, 30);
            this.lblFreMax.TabIndex = 11;
            this.lblFreMax.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // lblFreMin
            // 
            this.lblFreMin.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblFreMin.Location = new System.Drawing.Point(166, 445);
            this.lblFreMin.Name = "lblFreMin";
            this.lblFreMin.Size = new System.Drawing.Size(120, 30);
            this.lblFreMin.TabIndex = 11;
            this.lblFreMin.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // lblFreAvg
            // 
            this.lblFreAvg.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblFreAvg.Location = new System.Drawing.Point(292, 445);
            this.lblFreAvg.Name = "lblFreAvg";
            this.lblFreAvg.Size = new System.Drawing.Size(120, 30);
            this.lblFreAvg.TabIndex = 11;
            this.lblFreAvg.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // lblFrePeakToPeak
            // 
            this.lblFrePeakToPeak.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblFrePeakToPeak.Location = new System.Drawing.Point(418, 445);
            this.lblFrePeakToPeak.Name = "lblFrePeakToPeak";
            this.lblFrePeakToPeak.Size = new System.Drawing.Size(120, 30);
            this.lblFrePeakToPeak.TabIndex = 11;
            this.lblFrePeakToPeak.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // lblACVolt
            // 
            this.lblACVolt.Alignment = SYLAVIO.Windows.Forms.Alignment.TopRight;
            this.lblACVolt.Location = new System.Drawing.Point(40, 366);
            this.lblACVolt.Name = "lblACVolt";
            this.lblACVolt.Size = new System.Drawing.Size(200, 40);
            this.lblACVolt.TabIndex = 13;
            this.lblACVolt.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // lblACFre
            // 
            this.lblACFre.Alignment = SYLAVIO.Windows.Forms.Alignment.TopRight;
            this.lblACFre.Location = new System.Drawing.Point(292, 366);
            this.lblACFre.Name = "lblACFre";
            this.lblACFre.Size = new System.Drawing.Size(200, 40);
            this.lblACFre.TabIndex = 14;
            this.lblACFre.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // lblVoltUnit
            // 
            this.lblVoltUnit.Alignment = SYLAVIO.Windows.Forms.Alignment.TopLeft;
            this.lblVoltUnit.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblVoltUnit.Location = new System.Drawing.Point(240, 366);
            this.lblVoltUnit.Name = "lblVoltUnit";
            this.lblVoltUnit.Size = new System.Drawing.Size(46, 30);
            this.lblVoltUnit.TabIndex = 15;
            this.lblVoltUnit.Text = "V";
            this.lblVoltUnit.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // lblACFreUnit
            // 
            this.lblACFreUnit.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblACFreUnit.Location = new System.Drawing.Point(492, 366);
            this.lblACFreUnit.Name = "lblACFreUnit";
            this.lblACFreUnit.Size = new System.Drawing.Size(46, 30);
            this.lblACFreUnit.TabIndex = 16;
            this.lblACFreUnit.Text = "Hz";
            this.lblACFreUnit.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.VerticalTextImage;
            // 
            // TestRunningForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblACFreUnit);
            this.Controls.Add(this.lblVoltUnit);
            this.Controls.Add(this.lblACFre);
            this.Controls.Add(this.lblACVolt);
            this.Controls.Add(this.lblFrePeakToPeak);
            this.Controls.Add(this.lblVoltPeakToPeak);
            this.Controls.Add(this.lblFreAvg);
            this.Controls.Add(this.lblFreMin);
            this.Controls.Add(this.lblVoltAvg);
            this.Controls.Add(this.lblFreMax);
            this.Controls.Add(this.lblVoltMin);
            this.Controls.Add(this.lblVoltMax);
            this.Controls.Add(this.lblPrepare);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liChart);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TestRunningForm";
            this.Text = "TestRunningForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
