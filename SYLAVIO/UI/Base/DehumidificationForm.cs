/*
 * When the form is constructed, it loads DehumidificationSettings, converts the stored temperature
 * into the controller's unit, shows the setpoint and duration, and starts the test on
 * Dehumidification.Entity. A one-second timer then polls that test and Controller.Entity to
 * refresh the live value, progress, status and remaining time. The form closes by setting its
 * DialogResult from the timer once the test stops running. The stop button only asks the test to
 * stop. Dispose always stops the test, so no way of closing the form leaves the test running.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Conversion;

using SYLAVIO.Module.Controller;
using SYLAVIO.Resources;
using SYLAVIO.UI.Base.Application.Dehumidification;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Base
{
    /// <summary>
    /// 除湿界面: runs the dehumidification test with DehumidificationSettings as soon as it opens,
    /// shows its progress and closes when the test ends. Mode 1 is a run the user started from the
    /// applications and may cancel; any other mode can only be ended by the test itself or by the
    /// remote skip command.
    /// </summary>
    public class DehumidificationForm : ucForm
    {
        #region Instance

        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucListItem liTemperature;
        private ucListItem liTime;
        private ucLabel lblStatus;
        private ucNumericLabel lblPV;
        private ucLabel lblPVUnit;
        private ucProgressBar pbProgress;
        private ucLabel lblRemaining;
        /// <summary>
        /// The timer is not added to components, so Dispose has to switch it off itself.
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer = new System.Windows.Forms.Timer();
        private IContainer components = null;

        #endregion

        #region Constructor

        public DehumidificationForm(int mode)
        {
            InitializeComponent();
            this.SuspendLayout();
            titleBar.Title = StringsManager.GetString("DRADETO_Applications_Dehumidification");
            // With DialogResult None, tapping the button does not close the form. The form closes
            // only when the next timer tick sees that the test has stopped.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(TopButton_Click);
            this.toolBar.TopButton.Visible = (mode == 1);

            DehumidificationSettings.Load();
            // The settings hold the temperature in °C. The converted value is both the one
            // displayed and the one passed to StartTest, so the test receives the setpoint in the
            // controller's current unit.
            double temperature = Unit.Convert(DehumidificationSettings.Temperature, TemperatureUnit.C, Controller.Entity.TemperatureUnit);
            this.liTemperature.TailText = TextConverter.Format(temperature, Controller.Entity.Decimals) + " " + Controller.Entity.UnitName;
            this.liTime.TailText = DehumidificationSettings.Time.ToString() + " min";
            this.lblPVUnit.Text = Controller.Entity.UnitName;
            this.pbProgress.Minimum = 0;
            this.pbProgress.Maximum = 100;

            // The test starts inside the constructor, before the form is shown. Creating the form
            // therefore starts the test, even if the form is never displayed.
            Dehumidification.Entity.StartTest(temperature, DehumidificationSettings.Time);
            refreshTimer.Interval = 1000;
            refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
            refreshTimer.Enabled = true;
            this.ResumeLayout(false);
        }

        #endregion

        #region Events

        private void TopButton_Click(object sender, EventArgs e)
        {
            // Only OK stops the test; Cancel, or any other answer, leaves it running. The dialog
            // result of the form is set later by refreshTimer_Tick.
            if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgStopTest"), StringsManager.GetString("DRADETO_Applications_Dehumidification"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, 5000))
            {
                Dehumidification.Entity.StopTest();
            }
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            Dehumidification test = Dehumidification.Entity;
            lblPV.Text = TextConverter.Format(Controller.Entity.PV, Controller.Entity.Decimals);
            // The bar's range was set to 0–100 in the constructor, so Progress is used directly as
            // a percentage.
            pbProgress.Value = (float)test.Progress;
            lblStatus.Text = StringsManager.GetString(test.IsArrived ? "DRADETO_Dehumidification_Holding" : "DRADETO_Dehumidification_Heating");
            // RemainingTime is read as seconds. For example, 125 is shown as 00:02:05.
            lblRemaining.Text = TimeSpan.FromSeconds(test.RemainingTime).ToString();
            // The test ended, by itself or stopped: the form goes with it.
            if (!test.IsRunning)
            {
                refreshTimer.Enabled = false;
                // A test that reaches 100 percent closes the form with OK. A test stopped earlier,
                // for example through the stop button, closes it with Cancel.
                this.DialogResult = test.Progress >= 100 ? DialogResult.OK : DialogResult.Cancel;
            }
        }

        #endregion

        #region 窗体设计器生成的代码

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                refreshTimer.Enabled = false;
                // StopTest runs on every dispose, including after a test that already finished, so
                // closing the form never leaves the test running.
                Dehumidification.Entity.StopTest();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
            this.liTemperature = new SYLAVIO.Windows.Forms.ucListItem();
            this.liTime = new SYLAVIO.Windows.Forms.ucListItem();
            this.lblStatus = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblPV = new SYLAVIO.Windows.Forms.ucNumericLabel();
            this.lblPVUnit = new SYLAVIO.Windows.Forms.ucLabel();
            this.pbProgress = new SYLAVIO.Windows.Forms.ucProgressBar();
            this.lblRemaining = new SYLAVIO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = SYLAVIO.UI.Components.TitleButtons.ReturnButton;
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
            // liTemperature
            // 
            this.liTemperature.LocalizableHeadTextKeyword = "DRADETO_Dehumidification_Temperature";
            this.liTemperature.Location = new System.Drawing.Point(5, 60);
            this.liTemperature.Name = "liTemperature";
            this.liTemperature.Size = new System.Drawing.Size(530, 55);
            this.liTemperature.TabIndex = 2;
            this.liTemperature.TailImage = null;
            // 
            // liTime
            // 
            this.liTime.LocalizableHeadTextKeyword = "DRADETO_Dehumidification_Time";
            this.liTime.Location = new System.Drawing.Point(5, 115);
            this.liTime.Name = "liTime";
            this.liTime.Size = new System.Drawing.Size(530, 55);
            this.liTime.TabIndex = 3;
            this.liTime.TailImage = null;
            // 
            // lblStatus
            // 
            this.lblStatus.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblStatus.Location = new System.Drawing.Point(20, 200);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(250, 40);
            this.lblStatus.TabIndex = 4;
            // 
            // lblPV
            // 
            this.lblPV.Alignment = SYLAVIO.Windows.Forms.Alignment.TopRight;
            this.lblPV.Location = new System.Drawing.Point(280, 195);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new System.Drawing.Size(190, 50);
            this.lblPV.TabIndex = 5;
            // 
            // lblPVUnit
            // 
            this.lblPVUnit.Alignment = SYLAVIO.Windows.Forms.Alignment.TopLeft;
            this.lblPVUnit.Location = new System.Drawing.Point(474, 195);
            this.lblPVUnit.Name = "lblPVUnit";
            this.lblPVUnit.Size = new System.Drawing.Size(60, 30);
            this.lblPVUnit.TabIndex = 6;
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(20, 270);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(500, 30);
            this.pbProgress.TabIndex = 7;
            // 
            // lblRemaining
            // 
            this.lblRemaining.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleRight;
            this.lblRemaining.Location = new System.Drawing.Point(320, 310);
            this.lblRemaining.Name = "lblRemaining";
            this.lblRemaining.Size = new System.Drawing.Size(200, 30);
            this.lblRemaining.TabIndex = 8;
            // 
            // DehumidificationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblRemaining);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.lblPVUnit);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.liTime);
            this.Controls.Add(this.liTemperature);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DehumidificationForm";
            this.Text = "DehumidificationForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
