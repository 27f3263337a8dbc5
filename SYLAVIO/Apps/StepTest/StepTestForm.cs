/*
 * Lets the user set step points, stroke direction, repeat count and stabilizing time, then starts
 * a StepTestRunner and shows its state changes. Settings are edited in keypad and numeric dialogs
 * and redrawn by ShowSettings. While a run is active, the settings are disabled and the bottom
 * button becomes Stop. State events come through the runner's Param and are applied on the UI
 * thread. A one-second timer refreshes the controller's process value on its own, and disposing
 * the form unhooks and stops any runner.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using SelreFen.Conversion;
using SYLAVIO.Core;

using SYLAVIO.Module.Controller;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.Apps.StepTest
{
    /// <summary>
    /// 步进测试界面: the step points, stroke, repeat count and stabilizing time of a run; Start
    /// runs a StepTestRunner on the controller and shows its state until it ends.
    /// </summary>
    public class StepTestForm : ucForm
    {
        #region Instance

        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucListItem liPoints;
        private ucListOptionsItem liStroke;
        private ucListItem liRepeat;
        private ucListItem liStabilizingTime;
        private ucLabel lblState;
        private ucLabel lblStep;
        private ucNumericLabel lblPV;
        private ucLabel lblPVUnit;
        private System.Windows.Forms.Timer refreshTimer = new System.Windows.Forms.Timer();
        private IContainer components = null;

        /// <summary>
        /// Default points, kept in entry order and shown until the user edits them.
        /// </summary>
        private double[] points = new double[] { 30, 50, 70 };
        private int repeatCount = 1;
        /// <summary>
        /// Held within 0 to 3600 by the limits that AskNumber is given.
        /// </summary>
        private int stabilizingTime = 10;
        /// <summary>
        /// Null until the first Start; after a run ends, the runner stays here so its Param can
        /// still be read.
        /// </summary>
        private StepTestRunner runner = null;

        #endregion

        #region Constructor

        public StepTestForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            titleBar.Title = StringsManager.GetString("DRADETO_Apps_StepTest");
            // DialogResult.None keeps the buttons from closing the form, so their handlers decide.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += new EventHandler(TopButton_Click);
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Image = ImagesManager.Start;
            this.toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            // The unit is read only once, when the form is built.
            this.lblPVUnit.Text = Controller.Entity.UnitName;
            ShowSettings();
            ShowState(AutoStepProgress.None);
            refreshTimer.Interval = 1000;
            refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
            refreshTimer.Enabled = true;
            this.ResumeLayout(false);
        }

        #endregion

        #region Settings

        private void ShowSettings()
        {
            // Invariant culture keeps '.' as the decimal mark, so liPoints_Tapped can parse the
            // text back; e.g. {30, 50.5} shows "30,50.5".
            liPoints.TailText = string.Join(",", Array.ConvertAll(points, p => p.ToString(CultureInfo.InvariantCulture)));
            liRepeat.TailText = repeatCount.ToString();
            liStabilizingTime.TailText = stabilizingTime.ToString();
        }

        private void liPoints_Tapped(object sender, EventArgs e)
        {
            using (KeypadBox keyPad = new KeypadBox())
            {
                keyPad.Title = liPoints.HeadText;
                keyPad.PadText = liPoints.TailText;
                if (keyPad.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Commas or spaces separate the values, e.g. "20, 40 60" gives {20, 40,
                        // 60}; empty text gives an empty array, which Start rejects.
                        points = Array.ConvertAll(keyPad.PadText.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries), p =>
                        {
                            double point;
                            // A non-number, NaN or infinity aborts the whole conversion, so the
                            // old points are kept.
                            if (!double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out point) || double.IsNaN(point) || double.IsInfinity(point))
                                throw new FormatException();
                            return point;
                        });
                    }
                    catch (FormatException)
                    {
                        Sound.Error();
                    }
                    // Redrawn in every case, which also restores the old text after a failed
                    // entry.
                    ShowSettings();
                }
            }
        }

        private void liRepeat_Tapped(object sender, EventArgs e)
        {
            // The dialog limits keep the value within 1 to 100, and the cast drops any fraction.
            repeatCount = (int)AskNumber(liRepeat.HeadText, repeatCount, 1, 100);
            ShowSettings();
        }

        private void liStabilizingTime_Tapped(object sender, EventArgs e)
        {
            stabilizingTime = (int)AskNumber(liStabilizingTime.HeadText, stabilizingTime, 0, 3600);
            ShowSettings();
        }

        private double AskNumber(string title, double value, double low, double high)
        {
            using (NumericBox numBox = new NumericBox())
            {
                numBox.Title = title;
                numBox.Decimals = 0;
                numBox.LowLimit = low;
                numBox.HighLimit = high;
                numBox.Value = value;
                numBox.TextSelected = true;
                if (numBox.ShowDialog() == DialogResult.OK)
                    return numBox.Value;
            }
            // Cancel returns the value unchanged.
            return value;
        }

        #endregion

        #region Run

        private bool IsRunning
        {
            get
            {
                // A run counts as active while the runner is in None, Stepping or Stabilizing.
                return runner != null && runner.Param.State != AutoStepProgress.Completed
                    && runner.Param.State != AutoStepProgress.Stopped;
            }
        }

        private void TopButton_Click(object sender, EventArgs e)
        {
            // When idle, the form closes at once; during a run it closes only after a confirmed
            // stop.
            if (!IsRunning || AskToStop())
                this.DialogResult = DialogResult.Cancel;
        }

        private void BottomButton_Click(object sender, EventArgs e)
        {
            if (IsRunning)
            {
                // While running, the button acts as Stop and never starts a second runner.
                AskToStop();
                return;
            }
            if (points.Length == 0)
            {
                Sound.Error();
                return;
            }
            // SelectedIndex is 0 for the first option, BothWay, and 1 for OneWay.
            runner = new StepTestRunner(points, liStroke.SelectedIndex, repeatCount, stabilizingTime);
            // Subscribing before Start means no early state change goes unseen.
            runner.Param.OnStepStateChanged += new AutoStepStateChangedHandler(Param_OnStepStateChanged);
            liPoints.Enabled = liStroke.Enabled = liRepeat.Enabled = liStabilizingTime.Enabled = false;
            this.toolBar.BottomButton.Image = ImagesManager.Stop;
            runner.Start();
        }

        private bool AskToStop()
        {
            // The confirmation closes by itself after 5000 ms; only an OK result stops the runner.
            if (DialogResult.OK == IMessageBox.Show(StringsManager.GetString("DRADETO_Applications_MsgStopTest"), StringsManager.GetString("DRADETO_Apps_StepTest"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, 5000))
            {
                runner.Stop();
                return true;
            }
            return false;
        }

        private void Param_OnStepStateChanged(AutoStepProgress state)
        {
            // The runner may raise this off the UI thread, so the labels are updated through
            // UIHelper.UIThreadSafe.
            UIHelper.UIThreadSafe(this, delegate()
            {
                ShowState(state);
            });
        }

        private void ShowState(AutoStepProgress state)
        {
            // The resource key is built from the state's name, e.g.
            // "DRADETO_Apps_StepTest_Stabilizing".
            lblState.Text = StringsManager.GetString("DRADETO_Apps_StepTest_" + state.ToString());
            if (runner != null)
            {
                StepRuntimeParam param = runner.Param;
                // The point position is shown 1-based: with CurrentIndex 1 of three points, the
                // text starts "2/3", then shows repeat progress, direction and that point's value.
                lblStep.Text = string.Format("{0}/{1}  {2}/{3}  {4}  {5}", param.CurrentIndex + 1, param.StepPoints.Length,
                    param.RepeatIndex, runner.Info.RepeatCount, param.IsUp ? "↑" : "↓", param.StepPoints[param.CurrentIndex]);
            }
            // Only the end states unlock the settings and restore the Start image.
            if (state == AutoStepProgress.Completed || state == AutoStepProgress.Stopped)
            {
                liPoints.Enabled = liStroke.Enabled = liRepeat.Enabled = liStabilizingTime.Enabled = true;
                this.toolBar.BottomButton.Image = ImagesManager.Start;
            }
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            // Refreshed every second, whether or not a test is running.
            lblPV.Text = TextConverter.Format(Controller.Entity.PV, Controller.Entity.Decimals);
        }

        #endregion

        #region 窗体设计器生成的代码

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                refreshTimer.Enabled = false;
                if (runner != null)
                {
                    // Unhooking first keeps a state change raised by Stop from updating the
                    // disposed form.
                    runner.Param.OnStepStateChanged -= new AutoStepStateChangedHandler(Param_OnStepStateChanged);
                    runner.Stop();
                }
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
            this.liPoints = new SYLAVIO.Windows.Forms.ucListItem();
            this.liStroke = new SYLAVIO.Windows.Forms.ucListOptionsItem();
            this.liRepeat = new SYLAVIO.Windows.Forms.ucListItem();
            this.liStabilizingTime = new SYLAVIO.Windows.Forms.ucListItem();
            this.lblState = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblStep = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblPV = new SYLAVIO.Windows.Forms.ucNumericLabel();
            this.lblPVUnit = new SYLAVIO.Windows.Forms.ucLabel();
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
            // liPoints
            // 
            this.liPoints.LocalizableHeadTextKeyword = "DRADETO_Apps_StepTest_Points";
            this.liPoints.Location = new System.Drawing.Point(5, 60);
            this.liPoints.Name = "liPoints";
            this.liPoints.Size = new System.Drawing.Size(530, 55);
            this.liPoints.TabIndex = 2;
            this.liPoints.Tapped += new System.EventHandler(this.liPoints_Tapped);
            // 
            // liStroke
            // 
            this.liStroke.LocalizableHeadTextKeyword = "DRADETO_Apps_StepTest_Stroke";
            this.liStroke.LocalizableOptionsTextKeywords = new string[] { "DRADETO_Apps_StepTest_BothWay", "DRADETO_Apps_StepTest_OneWay" };
            this.liStroke.Location = new System.Drawing.Point(5, 115);
            this.liStroke.Name = "liStroke";
            this.liStroke.Size = new System.Drawing.Size(530, 55);
            this.liStroke.TabIndex = 3;
            // 
            // liRepeat
            // 
            this.liRepeat.LocalizableHeadTextKeyword = "DRADETO_Apps_StepTest_Repeat";
            this.liRepeat.Location = new System.Drawing.Point(5, 170);
            this.liRepeat.Name = "liRepeat";
            this.liRepeat.Size = new System.Drawing.Size(530, 55);
            this.liRepeat.TabIndex = 4;
            this.liRepeat.Tapped += new System.EventHandler(this.liRepeat_Tapped);
            // 
            // liStabilizingTime
            // 
            this.liStabilizingTime.LocalizableHeadTextKeyword = "DRADETO_Apps_StepTest_StabilizingTime";
            this.liStabilizingTime.Location = new System.Drawing.Point(5, 225);
            this.liStabilizingTime.Name = "liStabilizingTime";
            this.liStabilizingTime.Size = new System.Drawing.Size(530, 55);
            this.liStabilizingTime.TabIndex = 5;
            this.liStabilizingTime.Tapped += new System.EventHandler(this.liStabilizingTime_Tapped);
            // 
            // lblState
            // 
            this.lblState.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblState.Location = new System.Drawing.Point(20, 300);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(260, 40);
            this.lblState.TabIndex = 6;
            // 
            // lblStep
            // 
            this.lblStep.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleLeft;
            this.lblStep.Location = new System.Drawing.Point(20, 350);
            this.lblStep.Name = "lblStep";
            this.lblStep.Size = new System.Drawing.Size(500, 40);
            this.lblStep.TabIndex = 7;
            // 
            // lblPV
            // 
            this.lblPV.Alignment = SYLAVIO.Windows.Forms.Alignment.TopRight;
            this.lblPV.Location = new System.Drawing.Point(280, 295);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new System.Drawing.Size(190, 50);
            this.lblPV.TabIndex = 8;
            // 
            // lblPVUnit
            // 
            this.lblPVUnit.Alignment = SYLAVIO.Windows.Forms.Alignment.TopLeft;
            this.lblPVUnit.Location = new System.Drawing.Point(474, 295);
            this.lblPVUnit.Name = "lblPVUnit";
            this.lblPVUnit.Size = new System.Drawing.Size(60, 30);
            this.lblPVUnit.TabIndex = 9;
            // 
            // StepTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblPVUnit);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.lblStep);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.liStabilizingTime);
            this.Controls.Add(this.liRepeat);
            this.Controls.Add(this.liStroke);
            this.Controls.Add(this.liPoints);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "StepTestForm";
            this.Text = "StepTestForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
