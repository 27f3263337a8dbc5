/*
 * Full-screen viewer that loads every decodable image from the snapshot folder into memory, shows
 * one at a time and steps through them with flip gestures. The constructor builds parallel lists
 * of paths and bitmaps and shows the first. The flip handler moves a shared index and refreshes
 * title, counter and picture from both lists. A tap shows the title bar, back button and counter,
 * and a 3-second timer hides them again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SYLAVIO.Windows.Forms;
using SYLAVIO.Windows;
using System.IO;
using SYLAVIO.Resources;
using SYLAVIO.Core.FunctionKeys;
using SYLAVIO.Core.Snapshot;

namespace SYLAVIO.Apps.Snapshot
{
    public class SnapshotView : ucForm
    {
        ucFlipPanel flipPanel;
        ucLabel lblTitle;
        ucButton btnBack;
        ucPictureBox pbImage = new ucPictureBox();
        string[] files = new string[0];
        List<Image> imgs = new List<Image>();
        Timer timer = new Timer();
        int currentIdx = 0;
        ucLabel lblNO;
        private System.ComponentModel.IContainer components = null;

        public SnapshotView()
        {
            InitializeComponent();

            this.SuspendLayout();
            // Storage_Card unless the profile is enabled with a StoragePathIdx other than 0, which
            // gives Hard Disk; a disabled profile always uses Storage_Card.
            string imagesFolder = (SnapshotProfile.Enabled ? (SnapshotProfile.StoragePathIdx == 0 ? "Storage_Card" : "Hard Disk") : "Storage_Card") + "/SnapshotImages";
            if (Directory.Exists(imagesFolder))
            {
                files = Directory.GetFiles(imagesFolder);
            }
            List<string> names = new List<string>();
            // No extension filter here, unlike the app's counting: any file that decodes as a
            // bitmap is shown.
            foreach (string fileName in files)
            {
                try
                {
                    // Files that fail to decode are skipped, in files as in imgs, so one index
                    // serves both.
                    imgs.Add(new Bitmap(fileName));
                    names.Add(fileName);
                }
                catch { }
            }
            // From here files.Length equals imgs.Count and each index refers to the same image in
            // both.
            files = names.ToArray();
            flipPanel = new ucFlipPanel();
            flipPanel.Size = new System.Drawing.Size(640, 480);
            flipPanel.Location = new System.Drawing.Point(0, 0);
            flipPanel.Tapped += new EventHandler(flipPanel_Click);
            flipPanel.FlipOperateEvent += new ucFlipPanel.FlipOperateHandler(flipPanel_FlipOperateEvent);

            // Inset 2 px on each side within the 640x480 panel; taps on the picture are handled
            // like taps on the panel.
            pbImage.Size = new Size(640 - 4, 480 - 4);
            pbImage.Location = new Point(2, 2);
            pbImage.Tapped += new EventHandler(flipPanel_Click);
            pbImage.Parent = flipPanel;

            if (imgs.Count != 0 && imgs[currentIdx] != null)
            {
                pbImage.Image = imgs[currentIdx];
                lblTitle.Text = Path.GetFileName(files[currentIdx]);
                // Shown as "(1/N)": the counter is 1-based while currentIdx is 0-based.
                lblNO.Text = string.Format("({0}/{1})", currentIdx + 1, files.Length);
            }
            
            flipPanel.Parent = this;
            // Keeps the panel behind the title bar, back button and counter added in
            // InitializeComponent, so they overlay the picture.
            flipPanel.SendToBack();
            timer.Tick += new EventHandler(timer_Tick);
            // The overlay starts visible and the first tick hides it after 3000 ms.
            timer.Interval = 3000;
            timer.Enabled = true;
            #region
            this.btnBack.Image = ImagesManager.ProgressBarDown;
            #endregion
            flipPanel.TransParent = false;
            flipPanel.BackColor = ThemesManager.Theme.ActiveButtonColor;
            lblTitle.Transparent = false;
            lblTitle.BackColor = ThemesManager.Theme.LabelTitleBackColor;
            lblTitle.ForeColor = ThemesManager.Theme.LabelTitleForeColor;
            btnBack.TransParent = false;
            lblNO.Transparent = false;
            lblNO.BackColor = ThemesManager.Theme.LabelTitleBackColor;
            lblNO.ForeColor = ThemesManager.Theme.LabelTitleForeColor;
            // These replace the title and counter colours set just above, so all three overlay
            // controls end up in the active button colours.
            lblTitle.BackColor = lblNO.BackColor = btnBack.BackColor = ThemesManager.Theme.ActiveButtonColor;
            lblTitle.ForeColor = lblNO.ForeColor = btnBack.ForeColor = ThemesManager.Theme.ActivedTextClr;
            this.ResumeLayout(false);
           

           
        }

        void flipPanel_FlipOperateEvent(FlipDirection flipDirection)
        {
            if (imgs.Count != 0)
            {
                int previousIdx = currentIdx;
                if (flipDirection == FlipDirection.Previous)
                {
                    // Clamps at both ends with no wraparound: Previous on image 0 or Next on the
                    // last leaves currentIdx unchanged, and nothing is redrawn.
                    if (!(currentIdx - 1 < 0))
                    {
                        currentIdx--;
                    }

                }
                else
                {
                    if (!(currentIdx + 1 > imgs.Count - 1))
                    {
                        currentIdx++;

                    }

                }
                if (previousIdx != currentIdx)
                {
                    lblTitle.Text = Path.GetFileName(files[currentIdx]);
                    lblNO.Text = string.Format("({0}/{1})", currentIdx + 1, files.Length);
                    pbImage.Image = imgs[currentIdx];
                    flipPanel.Refresh();

                }
            }
        }

        void flipPanel_Click(object sender, EventArgs e)
        {
            lblNO.Visible = btnBack.Visible = lblTitle.Visible = true;
            // Re-enables the timer stopped by the last tick, so the overlay hides again after the
            // interval.
            timer.Enabled = true;
            timer.Interval = 3000;
        }

        void timer_Tick(object sender, EventArgs e)
        {
            lblNO.Visible = btnBack.Visible = lblTitle.Visible = false;
            // One-shot: the timer stays off after hiding until the next tap turns it on.
            timer.Enabled = false;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Stopping the timer first keeps it from hiding controls once the dialog result is
            // set.
            timer.Enabled = false;
            this.DialogResult = DialogResult.OK;
        }
        
        #region render
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // Releases every bitmap loaded in the constructor, including the one shown in
                // pbImage.
                foreach (Image img in imgs)
                    img.Dispose();
                timer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new SYLAVIO.Windows.Forms.ucLabel();
            this.btnBack = new SYLAVIO.Windows.Forms.ucButton();
            this.lblNO = new SYLAVIO.Windows.Forms.ucLabel();
            this.SuspendLayout();

            this.lblTitle.Border = true;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(640, 65);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.CenterText;


            this.btnBack.Location = new System.Drawing.Point(5, 5);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(55, 55);
            this.btnBack.TabIndex = 2;
            this.btnBack.TransParent = false;
            this.btnBack.Tapped += new System.EventHandler(this.btnBack_Click);

            this.lblNO.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleRight;
            this.lblNO.Location = new System.Drawing.Point(535, 5);
            this.lblNO.Name = "lblNO";
            this.lblNO.Size = new System.Drawing.Size(100, 55);
            this.lblNO.TabIndex = 3;
            this.lblNO.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.CenterText;

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblNO);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SnapshotView";
            this.Text = "StepTestForm";

            this.ResumeLayout(false);

        }
        #endregion

    }
}
