/*
 * Lets a tester step the wave-out volume up and down in Delta steps with the + and - buttons, then
 * report whether the sound worked. The buttons only change the progress bar's value, and the bar's
 * ProgressBarValueChanged handler passes that value to Multimedia.SetWaveOutVolumePercent, so in
 * this form the bar is the one route to the volume. Passed and Failed each write a three-byte
 * record through MappedMemoryWriter. MainForm writes {2, 0, 0} when it shows this form, so bytes 1
 * and 2 become 1 only after a tap here. The form is reached only through Entity.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Core;
using SYLAVIO.Core.Platform;


namespace Tools.ScreenCheck
{
    /// <summary>
    /// Audio test. The output volume is stepped with +/- and the bar shows the percent. Result
    /// bytes are {2, answered, passed}.
    /// </summary>
    public class AudioTestForm : SYLAVIO.Windows.Forms.ucForm
    {
        /// <summary>
        /// Returns the single live instance, creating it on first use and again after the last one
        /// was disposed; the private constructor makes this the only way to get the form.
        /// </summary>
        public static AudioTestForm Entity
        {
            get
            {
                if (entity == null || entity.IsDisposed)
                {
                    entity = new AudioTestForm();
                }
                return entity;

            }
        }

        private static AudioTestForm entity = null;


        private System.ComponentModel.IContainer components = null;

        private SYLAVIO.Windows.Forms.ucProgressBar progressBar;
        private SYLAVIO.Windows.Forms.ucButton btnUp;
        private SYLAVIO.Windows.Forms.ucButton btnDown;
        private SYLAVIO.Windows.Forms.ucButton btnPassed;
        private SYLAVIO.Windows.Forms.ucButton btnFailed;

        /// <summary>
        /// Step size in volume percent for each +/- tap.
        /// </summary>
        public readonly UInt32 Delta = 10;

        private AudioTestForm()
        {
            InitializeComponent();
            // These property changes are grouped between SuspendLayout and ResumeLayout(false), so
            // they don't trigger layout passes one at a time.
            this.SuspendLayout();

            // The 0 to 100 range matches the percent units read by GetWaveOutVolumePercent and
            // written by SetWaveOutVolumePercent.
            this.progressBar.Minimum = 0.0f;
            this.progressBar.Maximum = 100.0f;
            // The bar starts at the current wave-out volume, not at a fixed level.
            this.progressBar.Value = Multimedia.GetWaveOutVolumePercent();
            // With clicks on the bar disabled, the volume changes only in Delta steps from the
            // buttons.
            this.progressBar.CanProgressBarClick = false;

            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar = new SYLAVIO.Windows.Forms.ucProgressBar();
            this.btnUp = new SYLAVIO.Windows.Forms.ucButton();
            this.btnDown = new SYLAVIO.Windows.Forms.ucButton();
            this.btnPassed = new SYLAVIO.Windows.Forms.ucButton();
            this.btnFailed = new SYLAVIO.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.DisplayFormat = SYLAVIO.Windows.Forms.DisplayFormat.ValueWithoutPercent;
            this.progressBar.Location = new System.Drawing.Point(140, 200);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 30);
            this.progressBar.TabIndex = 8;
            this.progressBar.ProgressBarValueChanged += new SYLAVIO.Windows.Forms.ProgressBarValueChangedHandler(this.progressBar_ProgressBarValueChanged);
            // 
            // btnUp
            // 
            this.btnUp.Border = true;
            this.btnUp.Location = new System.Drawing.Point(510, 175);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(80, 80);
            this.btnUp.TabIndex = 10;
            this.btnUp.Text = "+";
            this.btnUp.TransParent = true;
            this.btnUp.Tapped += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Border = true;
            this.btnDown.Location = new System.Drawing.Point(50, 175);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(80, 80);
            this.btnDown.TabIndex = 9;
            this.btnDown.Text = "-";
            this.btnDown.TransParent = true;
            this.btnDown.Tapped += new System.EventHandler(this.btnDown_Click);
            // 
            // btnPassed
            // 
            this.btnPassed.Border = true;
            this.btnPassed.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnPassed.Location = new System.Drawing.Point(510, 360);
            this.btnPassed.Name = "btnPassed";
            this.btnPassed.Size = new System.Drawing.Size(80, 80);
            this.btnPassed.TabIndex = 11;
            this.btnPassed.Text = "Succeed";
            this.btnPassed.TransParent = false;
            this.btnPassed.Tapped += new System.EventHandler(this.btnPassed_Click);
            // 
            // btnFailed
            // 
            this.btnFailed.Border = true;
            this.btnFailed.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnFailed.Location = new System.Drawing.Point(50, 360);
            this.btnFailed.Name = "btnFailed";
            this.btnFailed.Size = new System.Drawing.Size(80, 80);
            this.btnFailed.TabIndex = 12;
            this.btnFailed.Text = "Failed";
            this.btnFailed.TransParent = false;
            this.btnFailed.Tapped += new System.EventHandler(this.btnFailed_Click);
            // 
            // AudioTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnPassed);
            this.Controls.Add(this.btnFailed);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AudioTestForm";
            this.Text = "SoundTestForm";
            this.ResumeLayout(false);

        }
        #endregion

        private void btnDown_Click(object sender, EventArgs e)
        {
            // At 0 the tap changes nothing but still plays the click.
            if (progressBar.Value > 0)
            {
                // Example: at 50 a tap sets the bar to 40, and the change handler then sets the
                // volume to 40 percent.
                progressBar.Value -= Delta;

                Sound.touchSound.PlaySound();
            }
            else
                Sound.touchSound.PlaySound();
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            // Example: at 90 a tap moves the bar to 100; at 100 the tap only plays the click.
            if (progressBar.Value < 100)
            {
                // The new volume is applied by ProgressBarValueChanged, not here.
                progressBar.Value += Delta;

                Sound.touchSound.PlaySound();
            }
            else
                Sound.touchSound.PlaySound();
        }

        private void progressBar_ProgressBarValueChanged(float value)
        {
            // The cast drops the fraction, so 37.9 becomes 37 percent.
            Multimedia.SetWaveOutVolumePercent((uint)value);
        }

        /// <summary>
        /// Writes {2, 1, 0}, meaning answered but not passed; byte 2 keeps the 0 of the new array.
        /// </summary>
        private void btnFailed_Click(object sender, EventArgs e)
        {
            byte[] state = new byte[3];
            state[0] = 2;
            state[1] = 1;
            MappedMemoryWriter.Write(state);
            Sound.touchSound.PlaySound();
        }

        /// <summary>
        /// Unlike Failed, this sets byte 2 to 1. Neither handler hides the form, so each further
        /// tap writes its record again.
        /// </summary>
        private void btnPassed_Click(object sender, EventArgs e)
        {
            MappedMemoryWriter.Write(new byte[] { 2, 1, 1 });
            Sound.touchSound.PlaySound();
        }


    }
}
