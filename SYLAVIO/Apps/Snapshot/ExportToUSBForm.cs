/*
 * Polls every 500 ms for the "Hard Disk" directory, with the first poll made right on load. Once
 * the directory appears, the timer stops, the label shows exporting, and each file is copied by
 * name into SnapshotImages. After 20 failed polls, the label reports that no disk was found.
 * Closing the form stops the timer, so no poll runs afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.Apps.Snapshot
{
    /// <summary>
    /// Export screen. It waits up to about 10 seconds for the USB disk and copies the given files
    /// to its SnapshotImages folder, where the viewer reads the USB disk's images.
    /// </summary>
    public class ExportToUSBForm : ucForm
    {
        const string USBDisk = "Hard Disk";
        List<string> files;
        Timer timer = new Timer();
        /// <summary>
        /// Counts failed polls. The call on load counts as the first, so the 21st failure comes at
        /// the 20th tick, about 10 s after load.
        /// </summary>
        int tickCount = 0;

        public ExportToUSBForm(List<string> files)
        {
            this.InitializeComponent();
            this.files = files;
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The timer is enabled before the first poll, so a disk found right away can still
            // turn it off.
            timer.Enabled = true;
            // An already mounted disk is exported without waiting for the first tick.
            timer_Tick(this, EventArgs.Empty);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (Directory.Exists(USBDisk))
            {
                timer.Enabled = false;
                lblMsg.LocalizableTextKeyword = "DRADETO_Apps_Exporting";
                // The label is repainted now because Export runs on the UI thread and blocks
                // painting until it returns.
                lblMsg.Refresh();
                Export();
            }
            else if (++tickCount > 20)
            {
                timer.Enabled = false;
                lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBNotFound";
            }
        }

        /// <summary>
        /// Success closes the form after a 5-second message; a failure is shown and the form stays
        /// open.
        /// </summary>
        private void Export()
        {
            string title = StringsManager.GetString("DRADETO_Apps_Snapshot");
            try
            {
                string folder = USBDisk + "/SnapshotImages";
                Directory.CreateDirectory(folder);
                // Only file names are kept, so two sources with the same name overwrite each
                // other; files copied before a failure stay on the disk.
                foreach (string file in files)
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            }
            catch (Exception)
            {
                // Any exception lands here, including one from creating the folder.
                lblMsg.LocalizableTextKeyword = "DRADETO_Apps_ExportFailed";
                IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportFailed"), title,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            IMessageBox.Show(StringsManager.GetString("DRADETO_Apps_ExportSuccess"), title,
                MessageBoxButtons.OK, MessageBoxIcon.Information, 5000);
            // Setting DialogResult closes the modal form after the message box.
            this.DialogResult = DialogResult.OK;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Stopping the timer here keeps a poll from firing on a closing form.
            timer.Enabled = false;
            base.OnClosing(e);
        }

        #region auto generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.lblMsg = new SYLAVIO.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_ExportData";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = SYLAVIO.UI.Components.TitleButtons.None;
            // 
            // lblMsg
            // 
            this.lblMsg.LocalizableTextKeyword = "DRADETO_Apps_USBQuery";
            this.lblMsg.Location = new System.Drawing.Point(70, 160);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(400, 200);
            this.lblMsg.TabIndex = 2;
            this.lblMsg.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // ExportToUSBForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.lblMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ExportToUSBForm";
            this.Text = "ExportToUSBForm";
            this.ResumeLayout(false);
        }
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucLabel lblMsg;
        #endregion
    }
}
