/*
 * A borderless 640x480 touch and drawing check form: each press lists its coordinates in green
 * down a strip at the left, moves draw blue lines between successive points, and three buttons
 * report a result or clear the surface. Everything is painted straight onto the form with
 * CreateGraphics, so nothing is redrawn when Windows repaints it. Each press and button tap plays
 * the shared touch sound, and the two result buttons write a state through MappedMemoryWriter for
 * another process to read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;


namespace Tools.ScreenCheck
{
    public class DrawerForm : SYLAVIO.Windows.Forms.ucForm
    {
        /// <summary>
        /// Lazily creates the one instance and builds a new one once the old is disposed, so
        /// MainForm can Show and Hide it without tracking its lifetime.
        /// </summary>
        public static DrawerForm Entity
        {
            get
            {
                if (entity == null || entity.IsDisposed)
                {
                    entity = new DrawerForm();
                }
                return entity;

            }
        }

        private static DrawerForm entity = null;


        private DrawerForm()
        {
            InitializeComponent();
        }


        private System.ComponentModel.IContainer components = null;


        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnFailed = new SYLAVIO.Windows.Forms.ucButton();
            this.btnClear = new SYLAVIO.Windows.Forms.ucButton();
            this.btnPassed = new SYLAVIO.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // btnFailed
            // 
            this.btnFailed.Border = true;
            this.btnFailed.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnFailed.Location = new System.Drawing.Point(50, 360);
            this.btnFailed.Name = "btnFailed";
            this.btnFailed.Size = new System.Drawing.Size(80, 80);
            this.btnFailed.TabIndex = 0;
            this.btnFailed.Text = "Failed";
            this.btnFailed.TransParent = false;
            this.btnFailed.Tapped += new System.EventHandler(this.btnFailed_Click);
            // 
            // btnClear
            // 
            this.btnClear.Border = true;
            this.btnClear.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnClear.Location = new System.Drawing.Point(280, 360);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(80, 80);
            this.btnClear.TabIndex = 1;
            this.btnClear.Text = "Clear";
            this.btnClear.TransParent = false;
            this.btnClear.Tapped += new System.EventHandler(this.btnClear_Click);
            // 
            // btnPassed
            // 
            this.btnPassed.Border = true;
            this.btnPassed.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnPassed.Location = new System.Drawing.Point(510, 360);
            this.btnPassed.Name = "btnPassed";
            this.btnPassed.Size = new System.Drawing.Size(80, 80);
            this.btnPassed.TabIndex = 2;
            this.btnPassed.Text = "Succeed";
            this.btnPassed.TransParent = false;
            this.btnPassed.Tapped += new System.EventHandler(this.btnPassed_Click);
            // 
            // DrawerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.btnFailed);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnPassed);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DrawerForm";
            this.Text = "DrawerForm";
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DrawerForm_MouseUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DrawerForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DrawerForm_MouseMove);
            this.ResumeLayout(false);

        }




        #endregion
        private SYLAVIO.Windows.Forms.ucButton btnFailed;
        private SYLAVIO.Windows.Forms.ucButton btnClear;
        private SYLAVIO.Windows.Forms.ucButton btnPassed;
        /// <summary>
        /// Previous move position; Point.Empty means no stroke is in progress.
        /// </summary>
        private Point lastPoint = Point.Empty;
        /// <summary>
        /// Makes the first move the form ever receives leave lastPoint unset.
        /// </summary>
        private bool firstEnter = true;
        /// <summary>
        /// Width of the coordinate strip, used both to draw the list and to erase it.
        /// </summary>
        private int width = 200;
        private int lines;
        private string text = string.Empty;

        private void DrawerForm_MouseDown(object sender, MouseEventArgs e)
        {
            text += string.Format("Coordinate:({0},{1})\r\n", e.X, e.Y);
            lines++;
            Graphics g;
            // On the 20th press the counter and text are reset and the strip is painted with the
            // back color, so that press's coordinate is dropped and the list restarts with the
            // next press.
            if (lines > 19)
            {
                lines = 0;
                text = string.Empty;
                using (g = this.CreateGraphics())
                {
                    using (SolidBrush brush = new SolidBrush(BackColor))
                        g.FillRectangle(brush, 10, 10, width, Height);
                }
            }
            using (g = this.CreateGraphics())
            {
                using (SolidBrush brush = new SolidBrush(Color.Green))
                    g.DrawString(text, Font, brush, new RectangleF(10, 10, width, Height));
            }
            Sound.touchSound.PlaySound();
        }

        private void DrawerForm_MouseMove(object sender, MouseEventArgs e)
        {
            Point curPoint = new Point(e.X, e.Y);
            if (lastPoint != Point.Empty)
            {
                using (Graphics g = this.CreateGraphics())
                {
                    using (Pen pen = new Pen(Color.Blue, 2F))
                        g.DrawLine(pen, lastPoint.X, lastPoint.Y, curPoint.X, curPoint.Y);
                }
            }
            // From the second move on, each move stores its point so the following move draws a
            // segment from it.
            if (firstEnter)
                firstEnter = false;
            else
                lastPoint = curPoint;
        }

        private void DrawerForm_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the stroke so the next move does not join the release point to the new touch.
            lastPoint = Point.Empty;
        }

        private void btnPassed_Click(object sender, EventArgs e)
        {
            // Keeps the first two bytes MainForm sets for the drawer test's state and sets the
            // third to 1; btnFailed leaves the third at 0.
            MappedMemoryWriter.Write(new byte[] { 1, 1, 1 });
            Sound.touchSound.PlaySound();
        }

        private void btnFailed_Click(object sender, EventArgs e)
        {
            byte[] state = new byte[3];
            state[0] = 1;
            state[1] = 1;
            MappedMemoryWriter.Write(state);
            Sound.touchSound.PlaySound();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            text = string.Empty;
            using (Graphics g = this.CreateGraphics())
            {
                g.Clear(BackColor);
                g.DrawString(text, Font, new SolidBrush(ForeColor), new RectangleF(0, 0, width, Height));
            }
            // Reset so the first move after clearing starts a fresh stroke.
            lastPoint = Point.Empty;
            Sound.touchSound.PlaySound();
        }
    }
}
