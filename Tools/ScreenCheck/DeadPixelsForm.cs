/*
 * Fills the screen with one colour at a time so a tester can look for pixels that stay wrong, then
 * records the verdict. A tap on the form advances index and repaints at once, and OnPaint fills
 * all but a thin border with colors[index]. The tap after the last colour wraps back to the first
 * and shows the Passed and Failed buttons, which stay visible from then on. The verdict buttons
 * write a three-byte record through MappedMemoryWriter. The form comes only from Entity, which
 * rebuilds it after disposal.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using SYLAVIO.Windows.Forms;


namespace Tools.ScreenCheck
{
    /// <summary>
    /// Dead-pixel test. Each tap paints the next colour in the list. After the last colour the
    /// result buttons appear. Result bytes are {0, answered, passed}.
    /// </summary>
    public class DeadPixelsForm : SYLAVIO.Windows.Forms.ucForm
    {
        public static DeadPixelsForm Entity
        {
            get
            {
                if (entity == null || entity.IsDisposed)
                {
                    entity = new DeadPixelsForm();
                }
                return entity;

            }
        }

        private static DeadPixelsForm entity = null;

        /// <summary>
        /// This array sets the order of the cycle. Between taps, index always stays between 0 and
        /// Length - 1.
        /// </summary>
        private Color[] colors = new Color[] { Color.White, Color.Red, Color.Green, Color.Black, Color.Blue };
        private DeadPixelsForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            // The verdict buttons stay hidden until the first full cycle ends, so no result can be
            // given before every colour has been shown.
            this.btnFailed.Visible = this.btnPassed.Visible = false;
            this.BackColor = Color.White;
            // A tap advances the colour and OnPaint only reads it, so the first paint shows
            // colors[0].
            this.index = 0;
            this.Click += new EventHandler(DeadPixelsForm_Click);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Trace: taps one to four show red, green, black and blue. The fifth tap wraps to white
        /// and reveals the buttons.
        /// </summary>
        void DeadPixelsForm_Click(object sender, EventArgs e)
        {
            // When blue (index 4) is showing, index goes back to -1 so the tap shows white again.
            if (index >= colors.Length - 1)
            {
                index = -1;
                this.btnPassed.Visible = this.btnFailed.Visible = true;
            }

            // Only a tap advances the colour; a repaint for any other reason shows the same one.
            index++;
            // Refresh paints right away, so the new colour is on screen before the click sound
            // plays.
            this.Refresh();
            Sound.touchSound.PlaySound();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // The frame is drawn offscreen and copied in one DrawImage.
            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            Graphics gBitmap = Graphics.FromImage(bitmap);
            gBitmap.Clear(this.BackColor);

            this.paintColor = colors[index];

            // On the 640x480 client this leaves a 10-pixel BackColor border: 640 - 2*10 = 620 and
            // 480 - 2*10 = 460.
            using (SolidBrush brush = new SolidBrush(paintColor))
                gBitmap.FillRectangle(brush, new Rectangle(10, 10, 620, 460));

            g.DrawImage(bitmap, 0, 0);

            // A new bitmap and its Graphics are made on every paint, so both are released here
            // each time.
            gBitmap.Dispose();
            bitmap.Dispose();
        }
        private System.ComponentModel.IContainer components = null;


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
            this.btnPassed = new SYLAVIO.Windows.Forms.ucButton();
            this.btnFailed = new SYLAVIO.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // btnPassed
            // 
            this.btnPassed.Border = true;
            this.btnPassed.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnPassed.Location = new System.Drawing.Point(510, 360);
            this.btnPassed.Name = "btnPassed";
            this.btnPassed.Size = new System.Drawing.Size(80, 80);
            this.btnPassed.TabIndex = 0;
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
            this.btnFailed.TabIndex = 1;
            this.btnFailed.Text = "Failed";
            this.btnFailed.TransParent = false;
            this.btnFailed.Tapped += new System.EventHandler(this.btnFailed_Click);
            // 
            // DeadPixelsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnPassed);
            this.Controls.Add(this.btnFailed);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DeadPixelsForm";
            this.ResumeLayout(false);

        }

        private SYLAVIO.Windows.Forms.ucButton btnPassed;
        private SYLAVIO.Windows.Forms.ucButton btnFailed;
        private int index;
        private System.Drawing.Color paintColor;

        private void btnFailed_Click(object sender, EventArgs e)
        {
            // Writes {0, 1, 0}: byte 0 stays 0 for this test, and byte 1 marks the test as
            // answered.
            byte[] state = new byte[3];
            state[1] = 1;
            MappedMemoryWriter.Write(state);

            Sound.touchSound.PlaySound();
        }

        private void btnPassed_Click(object sender, EventArgs e)
        {
            // Writes {0, 1, 1}, the answered-and-passed form of the Failed record.
            byte[] state = new byte[3];
            state[1] = 1;
            state[2] = 1;
            MappedMemoryWriter.Write(state);
            Sound.touchSound.PlaySound();
        }
    }
}
