/*
 * Runs one shared TWPRealization test from this form and mirrors it on screen. The bottom button
 * starts the run or asks to stop it, and the top button leaves. Status changes arrive by event and
 * are passed to the UI thread before the stage label, progress bar and chart split lines are
 * redrawn. A one-second timer samples the controller PV and the external reference and plots both
 * against whole elapsed seconds. Disposing the form stops the timer, unsubscribes and stops the
 * run, so leaving the form ends any test in progress.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Conversion;

using SYLAVIO.Module.Controller;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Components.DLoggerChart;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.Apps.TPWRealization
{
    /// <summary>
    /// 水三点复现界面: Start runs TWPRealization; the form shows its stage, the block PV, the
    /// reference thermometer in the cell and both against time until the user stops or leaves.
    /// </summary>
    public class TPWRealizationForm : ucForm
    {
        #region Static Field

        public static Color PV_COLOR = Color.FromArgb(37, 90, 250);
        public static Color REF_COLOR = Color.FromArgb(234, 112, 13);

        #endregion

        #region Instance

        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucLabel lblStatus;
        private ucProgressBar pbStatus;
        private ucNumericLabel lblPV;
        private ucLabel lblPVUnit;
        private ucLabel lblRef;
        private ucLabel lblTime;
        private ucLogChart liChart;
        /// <summary>
        /// Not added to components, so Dispose must disable it explicitly.
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer = new System.Windows.Forms.Timer();
        private IContainer components = null;

        #endregion

        #region Constructor

        public TPWRealizationForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            titleBar.Title = StringsManager.GetString("DRADETO_APP_TWPRealization");
            // With DialogResult None a tap does not close the form by itself; TopButton_Click
            // decides whether to close.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(TopButton_Click);
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Image = ImagesManager.Start;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            this.lblPVUnit.Text = Controller.Entity.UnitName;
            // The bar range is the numeric enum values from Ready to TPWMaintain, so it shows how
            // far the stages have gone as long as the enum keeps that order.
            this.pbStatus.Minimum = (float)TWPTestStatus.Ready;
            this.pbStatus.Maximum = (float)TWPTestStatus.TPWMaintain;
            InitialLogChart();
            // Called before subscribing, so the form opens showing the status the shared entity
            // already has.
            ShowStatus();
            TWPRealization.Entity.OnStatusChanged += new EventHandler(Entity_OnStatusChanged);
            refreshTimer.Interval = 1000;
            refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
            refreshTimer.Enabled = true;
            this.ResumeLayout(false);
        }

        #endregion

        #region Button Events

        private void TopButton_Click(object sender, EventArgs e)
        {
            // Leaves at once when idle; while running it leaves only after the user confirms the
            // stop.
            if (!TWPRealization.Entity.IsRunning || AskToStop())
                this.DialogResult = DialogResult.Cancel;
        }

        private void BottomButton_Click(object sender, EventArgs e)
        {
            if (!TWPRealization.Entity.IsRunning)
            {
                // Each run starts on an emptied chart with its axes set up again.
                liChart.Clear();
                InitialLogChart();
                TWPRealization.Entity.Start();
                this.toolBar.BottomButton.Image = ImagesManager.Stop;
            }
            else if (AskToStop())
            {
                this.toolBar.BottomButton.Image = ImagesManager.Start;
            }
        }

        private bool AskToStop()
        {
            // Only OK stops the run and returns true; any other result leaves the test running.
            if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgStopTest"), StringsManager.GetString("DRADETO_APP_TWPRealization"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, 5000))
            {
                TWPRealization.Entity.Stop();
                return true;
            }
            return false;
        }

        #endregion

        #region Show

        private void Entity_OnStatusChanged(object sender, EventArgs e)
        {
            // The event may be raised off the UI thread, so ShowStatus is run through
            // UIThreadSafe.
            UIHelper.UIThreadSafe(this, delegate()
            {
                ShowStatus();
            });
        }

        private void ShowStatus()
        {
            TWPTestStatus status = TWPRealization.Entity.Status;
            // The resource key is built from the enum name, e.g. a Ready status looks up
            // "DRADETO_APP_TWPRealization_Ready", so every stage needs its own string.
            lblStatus.Text = StringsManager.GetString("DRADETO_APP_TWPRealization_" + status.ToString());
            pbStatus.Value = (float)status;
            // While running, each stage change draws a split line at the current second; once
            // stopped, the button is reset to Start, which also covers runs that end by
            // themselves.
            if (TWPRealization.Entity.IsRunning)
                liChart.AddSplitLine(new DPoint(Elapsed(), 0));
            else
                this.toolBar.BottomButton.Image = ImagesManager.Start;
        }

        private double Elapsed()
        {
            // Rounded to whole seconds, e.g. 12.6 s gives 13.
            return Math.Round((DateTime.Now - TWPRealization.Entity.StartTime).TotalSeconds);
        }

        /// <summary>
        /// Time in seconds on X, the block PV on the left axis; the X axis stretches with the run.
        /// </summary>
        private void InitialLogChart()
        {
            liChart.XAxis = new DAxis("s", liChart.GridArea.Width, 5, 0, 600, 0);
            // The left axis spans -10 to 30 °C converted to the display unit, e.g. 14 to 86 in °F.
            liChart.YAxisLeft = new DAxis(Controller.Entity.UnitName, liChart.GridArea.Height, 5,
                Unit.Convert(-10, TemperatureUnit.C, Controller.Entity.TemperatureUnit),
                Unit.Convert(30, TemperatureUnit.C, Controller.Entity.TemperatureUnit), 1);
            liChart.YAxisRightVisible = false;
            liChart.LeftAxisYForeColor = PV_COLOR;
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            double pv = Controller.Entity.PV;
            double reference = Controller.Entity.ExtRefTemperature;
            lblPV.Text = TextConverter.Format(pv, Controller.Entity.Decimals);
            // The reference shows one more decimal than the PV, e.g. Decimals 3 gives 4 digits.
            lblRef.Text = "REF " + TextConverter.Format(reference, Controller.Entity.Decimals + 1);
            // The labels update on every tick, but the time and chart only change while a run is
            // active.
            if (TWPRealization.Entity.IsRunning)
            {
                double t = Elapsed();
                lblTime.Text = TimeSpan.FromSeconds(t).ToString();
                liChart.AddPoint("PV", new DPoint(t, pv), PV_COLOR, 2, true);
                // A NaN reading adds no REF point, so gaps leave the REF trace unbroken rather
                // than plotting a missing value.
                if (!double.IsNaN(reference))
                    liChart.AddPoint("REF", new DPoint(t, reference), REF_COLOR, 2, true);
                liChart.Refresh();
            }
        }

        #endregion

        #region 窗体设计器生成的代码

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                refreshTimer.Enabled = false;
                // Unsubscribed before Stop, so any status event raised by Stop no longer reaches
                // this form.
                TWPRealization.Entity.OnStatusChanged -= new EventHandler(Entity_OnStatusChanged);
                TWPRealization.Entity.Stop();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
            this.lblStatus = new SYLAVIO.Windows.Forms.ucLabel();
            this.pbStatus = new SYLAVIO.Windows.Forms.ucProgressBar();
            this.lblPV = new SYLAVIO.Windows.Forms.ucNumericLabel();
            this.lblPVUnit = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblRef = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblTime = new SYLAVIO.Windows.Forms.ucLabel();
            this.liChart = new SYLAVIO.UI.Components.DLoggerChart.ucLogChart();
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
            // lblStatus
            // 
            this.lblStatus.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblStatus.Location = new System.Drawing.Point(10, 60);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(330, 35);
            this.lblStatus.TabIndex = 2;
            // 
            // pbStatus
            // 
            this.pbStatus.Location = new System.Drawing.Point(10, 100);
            this.pbStatus.Name = "pbStatus";
            this.pbStatus.Size = new System.Drawing.Size(520, 20);
            this.pbStatus.TabIndex = 3;
            // 
            // lblPV
            // 
            this.lblPV.Alignment = SYLAVIO.Windows.Forms.Alignment.TopRight;
            this.lblPV.Location = new System.Drawing.Point(340, 55);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new System.Drawing.Size(140, 40);
            this.lblPV.TabIndex = 4;
            // 
            // lblPVUnit
            // 
            this.lblPVUnit.Alignment = SYLAVIO.Windows.Forms.Alignment.TopLeft;
            this.lblPVUnit.Location = new System.Drawing.Point(484, 55);
            this.lblPVUnit.Name = "lblPVUnit";
            this.lblPVUnit.Size = new System.Drawing.Size(50, 30);
            this.lblPVUnit.TabIndex = 5;
            // 
            // lblRef
            // 
            this.lblRef.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblRef.ForeColor = REF_COLOR;
            this.lblRef.Location = new System.Drawing.Point(10, 125);
            this.lblRef.Name = "lblRef";
            this.lblRef.Size = new System.Drawing.Size(250, 30);
            this.lblRef.TabIndex = 8;
            // 
            // lblTime
            // 
            this.lblTime.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleRight;
            this.lblTime.Location = new System.Drawing.Point(380, 125);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(150, 30);
            this.lblTime.TabIndex = 6;
            // 
            // liChart
            // 
            this.liChart.FeatureSample = 400;
            this.liChart.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.liChart.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.liChart.Location = new System.Drawing.Point(3, 155);
            this.liChart.Name = "liChart";
            this.liChart.Size = new System.Drawing.Size(535, 320);
            this.liChart.TabIndex = 7;
            // 
            // TPWRealizationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liChart);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblRef);
            this.Controls.Add(this.lblPVUnit);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.pbStatus);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TPWRealizationForm";
            this.Text = "TPWRealizationForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
