/*
 * Edits the snapshot capture settings held in the static SnapshotProfile and manages the locally
 * stored snapshot images. The constructor fills each row from the profile and applies the
 * visibility and row-stacking rules. Each row handler writes its change straight back to the
 * profile and reapplies the part of those rules that the change affects. The tool bar opens the
 * image viewer, exports the local images to a USB form, or deletes the local image folder after
 * asking. InitializeComponent must run before anything reads the rows, because it creates every
 * control and wires every handler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.IO;

using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using SYLAVIO.Core.Snapshot;

namespace SYLAVIO.Apps.Snapshot
{
    /// <summary>
    /// The form keeps no settings of its own; every value shown is read from or written to
    /// SnapshotProfile.
    /// </summary>
    public class Snapshot : ucForm
    {
        public Snapshot()
        {
            // Layout is suspended after the controls exist, so the many Visible and Top changes
            // below are applied as one batch.
            this.InitializeComponent();
            this.SuspendLayout();
            // Index 0 of liEnabled is "ON" and index 1 is "OFF", so the profile flag maps to the
            // option index directly.
            this.liEnabled.SelectedIndex = SnapshotProfile.Enabled ? 0 : 1;
            // With capture off, every settings row below the switch is hidden; Storage Amount is
            // decided again by both blocks that follow.
            this.liStorageCapacity.Visible = this.liStoragePath.Visible = this.liFilePrefix.Visible =
                this.liFileName.Visible = SnapshotProfile.Enabled;
            // Start number only matters for numbered naming, so it is shown only when capture is
            // on and the naming option is not index 0 ("Time").
            this.liStartIndex.Visible = (SnapshotProfile.Enabled && SnapshotProfile.FileNameIdx != 0);

            // Values are shown as tail text on the row, and tapping the row opens an editor for
            // them.
            this.liStorageCapacity.TailText = SnapshotProfile.StorageCapacity.ToString();
            // StoragePathIdx picks one of the two options set in InitializeComponent: 0 is Local
            // and 1 is U Disk.
            this.liStoragePath.SelectedIndex = SnapshotProfile.StoragePathIdx;
            this.liFilePrefix.TailText = SnapshotProfile.FilePrefix;
            this.liFileName.SelectedIndex = SnapshotProfile.FileNameIdx;
            this.liStartIndex.TailText = SnapshotProfile.StartIdx.ToString();

            // The bottom button opens the image viewer.
            this.toolBar.BottomButton.Image = ImagesManager.ResultView;
            // DialogResult is set to None so that a tap only runs the Tapped handler and gives
            // this form no result.
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Tapped += new EventHandler(this.BottomButton_Click);

            // Storage amount applies only to local storage (index 0); when it is hidden, the rows
            // below move up so no gap is left, e.g. File Prefix moves from the bottom of Storage
            // Amount to the bottom of Storage Path.
            if (this.liStoragePath.SelectedIndex == 0)
            {
                this.liStorageCapacity.Visible = true;
                // Worked example with 55-pixel rows: Storage Path spans 110 to 165, so Storage
                // Amount goes to 165, File Prefix to 220, File Name to 275 and Start No. to 330.
                this.liStorageCapacity.Top = this.liStoragePath.Bottom;
                this.liFilePrefix.Top = this.liStorageCapacity.Bottom;
                this.liFileName.Top = this.liFilePrefix.Bottom;
                this.liStartIndex.Top = this.liFileName.Bottom;
            }
            else
            {
                this.liStorageCapacity.Visible = false;
                // Worked example without Storage Amount: File Prefix goes to 165, File Name to 220
                // and Start No. to 275.
                this.liFilePrefix.Top = this.liStoragePath.Bottom;
                this.liFileName.Top = this.liFilePrefix.Bottom;
                this.liStartIndex.Top = this.liFileName.Bottom;
            }

            this.btnClear.Image = ImagesManager.File_DeleteAll;
            this.btnExportToUsb.Image = ImagesManager.Export;
            // Clear and export act on the local image folder, so they are shown for local storage
            // or when capture is off, and hidden only when capture is on and writing to the USB
            // disk.
            if (0 == this.liEnabled.SelectedIndex)
            {
                if (0 == this.liStoragePath.SelectedIndex)
                {
                    this.btnClear.Visible = this.btnExportToUsb.Visible = true;
                }
                else
                {
                    this.btnClear.Visible = this.btnExportToUsb.Visible = false;
                }
            }
            else
            {
                // Capture off hides storage amount even though the layout block above made it
                // visible for local storage.
                this.liStorageCapacity.Visible = false;
                this.btnClear.Visible = this.btnExportToUsb.Visible = true;
            }
            // Passing false leaves the rows at the positions set above instead of forcing an
            // immediate relayout.
            this.ResumeLayout(false);
        }

        private void BottomButton_Click(object sender, EventArgs e)
        {
            // The viewer is modal and its result is ignored; using disposes it once it closes.
            using (var sv = new SnapshotView())
            {
                if (DialogResult.OK == sv.ShowDialog())
                {
                }
            }
        }

        private void liStorageCapacity_Click(object sender, EventArgs e)
        {
            using (var numBox = new NumericBox())
            {
                // The limits are set before Value, so the starting value is checked against this
                // range.
                numBox.Style = TextStyle.Int;
                // A storage amount of 0 is accepted here, unlike the start number, which must be
                // at least 1.
                numBox.LowLimit = 0; numBox.HighLimit = 1000;
                numBox.Value = SnapshotProfile.StorageCapacity;
                numBox.Decimals = 0;
                // The title shows the allowed range, for example "(0~1000)".
                numBox.Title = string.Format("({0}~{1})", (int)numBox.LowLimit, (int)numBox.HighLimit);
                if (numBox.ShowDialog() == DialogResult.OK)
                {
                    // The value is read back through ValueF and truncated to int; with Decimals
                    // set to 0 no fraction is expected.
                    SnapshotProfile.StorageCapacity = (int)numBox.ValueF;
                    // The row text is rebuilt from the profile rather than from the dialog, so it
                    // shows what was stored.
                    this.liStorageCapacity.TailText = SnapshotProfile.StorageCapacity.ToString();
                }
            }
        }

        /// <summary>
        /// This repeats the constructor's layout and button rules so the screen matches the profile
        /// after each change of storage path.
        /// </summary>
        private void liStoragePath_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // The new index is stored first; the rows and buttons below then follow the same rules
            // as in the constructor.
            SnapshotProfile.StoragePathIdx = this.liStoragePath.SelectedIndex;
            if (this.liStoragePath.SelectedIndex == 0)
            {
                this.liStorageCapacity.Visible = true;
                this.liStorageCapacity.Top = this.liStoragePath.Bottom;
                this.liFilePrefix.Top = this.liStorageCapacity.Bottom;
                this.liFileName.Top = this.liFilePrefix.Bottom;
                this.liStartIndex.Top = this.liFileName.Bottom;
            }
            else
            {
                this.liStorageCapacity.Visible = false;
                this.liFilePrefix.Top = this.liStoragePath.Bottom;
                this.liFileName.Top = this.liFilePrefix.Bottom;
                this.liStartIndex.Top = this.liFileName.Bottom;
            }

            // Unlike the constructor, this does not check whether capture is enabled, because the
            // storage path row is only visible while capture is on.
            if (0 == this.liStoragePath.SelectedIndex)
            {
                this.btnClear.Visible = this.btnExportToUsb.Visible = true;
            }
            else
            {
                this.btnClear.Visible = this.btnExportToUsb.Visible = false;
            }
        }

        private void liFilePrefix_Click(object sender, EventArgs e)
        {
            using (var kpBox = new KeypadBox())
            {
                // The keypad is titled with the row's heading text.
                kpBox.Title = this.liFilePrefix.HeadText;
                // The prefix is capped at 14 characters.
                kpBox.MaxLength = 14;
                kpBox.PadText = SnapshotProfile.FilePrefix;
                if (DialogResult.OK == kpBox.ShowDialog())
                {
                    // The entered text is stored as it is, and an empty prefix is not rejected
                    // here.
                    SnapshotProfile.FilePrefix = kpBox.PadText;
                    this.liFilePrefix.TailText = SnapshotProfile.FilePrefix;
                }
            }
        }

        private void liFileName_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // The profile is saved on every change; there is no separate save step on this screen.
            SnapshotProfile.FileNameIdx = this.liFileName.SelectedIndex;
            // Start No. appears only for index 1 ("No.") while capture is on, at the position the
            // layout code last gave it.
            this.liStartIndex.Visible = (SnapshotProfile.Enabled && SnapshotProfile.FileNameIdx != 0);
        }

        private void liStartIndex_Click(object sender, EventArgs e)
        {
            using (var numBox = new NumericBox())
            {
                numBox.Style = TextStyle.Int;
                // Numbering starts at 1 at the lowest, up to 1000.
                numBox.LowLimit = 1; numBox.HighLimit = 1000;
                numBox.Value = SnapshotProfile.StartIdx;
                numBox.Decimals = 0;
                numBox.Title = string.Format("({0}~{1})", (int)numBox.LowLimit, (int)numBox.HighLimit);
                if (numBox.ShowDialog() == DialogResult.OK)
                {
                    SnapshotProfile.StartIdx = (int)numBox.ValueF;
                    this.liStartIndex.TailText = SnapshotProfile.StartIdx.ToString();
                }
            }
        }

        /// <summary>
        /// Storage amount becomes visible with the other rows when capture is turned on, for local
        /// storage only, as the storage path rule has it.
        /// </summary>
        private void liEnabled_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Index 0 ("ON") turns capture on, and any other index turns it off.
            SnapshotProfile.Enabled = (0 == this.liEnabled.SelectedIndex);
            this.liStoragePath.Visible = this.liFilePrefix.Visible =
                this.liFileName.Visible = SnapshotProfile.Enabled;
            // Unlike the constructor, this checks both conditions in a single expression. With
            // capture on and U Disk chosen, Storage Amount stays hidden.
            this.liStorageCapacity.Visible = SnapshotProfile.Enabled && 0 == this.liStoragePath.SelectedIndex;
            this.liStartIndex.Visible = (SnapshotProfile.Enabled && SnapshotProfile.FileNameIdx != 0);

            // The button rules repeat the constructor's rules, so the buttons stay visible
            // whenever capture is off.
            if (0 == this.liEnabled.SelectedIndex)
            {
                if (0 == this.liStoragePath.SelectedIndex)   //if SD card
                {
                    this.btnClear.Visible = this.btnExportToUsb.Visible = true;
                }
                else
                {
                    this.btnClear.Visible = this.btnExportToUsb.Visible = false;
                }
            }
            else
            {
                this.btnClear.Visible = this.btnExportToUsb.Visible = true;
            }
        }

        private void btnExportToUsb_Tapped(object sender, EventArgs e)
        {
            // This is a relative path; clear uses the same folder, so both must be changed
            // together.
            string targetFolder = "Storage_Card/SnapshotImages";
            // The empty array lets the loop below run zero times when the folder is missing.
            string[] files = new string[]{};
            List<string> fileSource = new List<string>();

            // A missing folder leaves the list empty, and the export dialog is still opened with
            // no files.
            if (Directory.Exists(targetFolder))
            {
                // GetFiles lists only the top level of the folder, so images in subfolders are not
                // exported.
                files = Directory.GetFiles(targetFolder);
            }
            foreach (string file in files)
            {
                fileSource.Add(file);
            }

            // The export form gets the paths exactly as GetFiles returned them, relative to the
            // current directory.
            var exportForm = new ExportToUSBForm(fileSource);
            try
            {
                exportForm.ShowDialog();
            }
            finally
            {
                // The form is disposed even if ShowDialog throws.
                if (exportForm != null) exportForm.Dispose();
            }
        }

        private void btnClear_Tapped(object sender, EventArgs e)
        {
            // The message and title are looked up by key, so the text follows the current
            // language.
            string message = StringsManager.GetString("DRADETO_Apps_Snapshot_AskClearData");
            string title = StringsManager.GetString("DRADETO_Apps_Snapshot");
            // Only OK deletes; Cancel or closing the box leaves the images in place.
            if (DialogResult.OK == IMessageBox.Show(message, title,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                // Deleting is recursive and removes the folder itself, not only the images; later
                // captures are expected to recreate it.
                string targetFolder = "Storage_Card/SnapshotImages";
                // With no folder present, nothing happens and no error is shown.
                if (Directory.Exists(targetFolder))
                    Directory.Delete(targetFolder, true);
            }
        }

        #region auto generated code
        /// <summary>
        /// Releases the components container and then lets ucForm dispose the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places all the controls; the constructor then replaces these design-time
        /// visibilities and row positions with ones computed from the profile.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Snapshot));
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.btnExportToUsb = new SYLAVIO.Windows.Forms.ucToolButton();
            this.btnClear = new SYLAVIO.Windows.Forms.ucToolButton();
            this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
            this.liStorageCapacity = new SYLAVIO.Windows.Forms.ucListItem();
            this.liStoragePath = new SYLAVIO.Windows.Forms.ucListOptionsItem();
            this.liFilePrefix = new SYLAVIO.Windows.Forms.ucListItem();
            this.liFileName = new SYLAVIO.Windows.Forms.ucListOptionsItem();
            this.liStartIndex = new SYLAVIO.Windows.Forms.ucListItem();
            this.liEnabled = new SYLAVIO.Windows.Forms.ucListOptionsItem();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnExportToUsb);
            this.toolBar.Controls.Add(this.btnClear);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = SYLAVIO.UI.Components.TitleButtons.Bottom;
            // 
            // btnExportToUsb
            // 
            this.btnExportToUsb.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular);
            this.btnExportToUsb.IsDownBorder = true;
            this.btnExportToUsb.Location = new System.Drawing.Point(10, 80);
            this.btnExportToUsb.Name = "btnExportToUsb";
            this.btnExportToUsb.Size = new System.Drawing.Size(80, 80);
            this.btnExportToUsb.TabIndex = 2;
            this.btnExportToUsb.TransParent = false;
            this.btnExportToUsb.Tapped += new System.EventHandler(this.btnExportToUsb_Tapped);
            // 
            // btnClear
            // 
            this.btnClear.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular);
            this.btnClear.IsDownBorder = true;
            this.btnClear.Location = new System.Drawing.Point(10, 160);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(80, 80);
            this.btnClear.TabIndex = 3;
            this.btnClear.TransParent = false;
            this.btnClear.Tapped += new System.EventHandler(this.btnClear_Tapped);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_Snapshot";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Snapshot";
            this.titleBar.HomeButtonVisible = true;
            // 
            // liStorageCapacity
            // 
            this.liStorageCapacity.HeadText = "Storage Amount";
            this.liStorageCapacity.ItemStyle = SYLAVIO.Windows.Forms.ListItemStyle.None;
            this.liStorageCapacity.LocalizableHeadTextKeyword = "DRADETO_Apps_Snapshot_StorageCapacity";
            this.liStorageCapacity.Location = new System.Drawing.Point(1, 165);
            this.liStorageCapacity.Name = "liStorageCapacity";
            this.liStorageCapacity.Size = new System.Drawing.Size(538, 55);
            this.liStorageCapacity.TabIndex = 14;
            this.liStorageCapacity.TailImage = null;
            this.liStorageCapacity.Visible = false;
            this.liStorageCapacity.Tapped += new System.EventHandler(this.liStorageCapacity_Click);
            // 
            // liStoragePath
            // 
            this.liStoragePath.Border = true;
            this.liStoragePath.HeadText = "Storage Path";
            this.liStoragePath.LocalizableHeadTextKeyword = "DRADETO_Apps_Snapshot_StoragePath";
            this.liStoragePath.LocalizableOptionsTextKeywords = new string[] {
        "DRADETO_Apps_Snapshot_LocalStorage",
        "DRADETO_Apps_Snapshot_UDiskStorage"};
            this.liStoragePath.Location = new System.Drawing.Point(1, 110);
            this.liStoragePath.Name = "liStoragePath";
            this.liStoragePath.OptionsTexts = new string[] {
        "Local",
        "U Disk"};
            this.liStoragePath.Size = new System.Drawing.Size(538, 55);
            this.liStoragePath.TabIndex = 15;
            this.liStoragePath.Visible = false;
            this.liStoragePath.OnOptionsSelectedChanged += new SYLAVIO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liStoragePath_OnOptionsSelectedChanged);
            // 
            // liFilePrefix
            // 
            this.liFilePrefix.HeadText = "File Prefix";
            this.liFilePrefix.LocalizableHeadTextKeyword = "DRADETO_Apps_Snapshot_FilePrefix";
            this.liFilePrefix.Location = new System.Drawing.Point(1, 220);
            this.liFilePrefix.Name = "liFilePrefix";
            this.liFilePrefix.Size = new System.Drawing.Size(538, 55);
            this.liFilePrefix.TabIndex = 17;
            this.liFilePrefix.Visible = false;
            this.liFilePrefix.Tapped += new System.EventHandler(this.liFilePrefix_Click);
            // 
            // liFileName
            // 
            this.liFileName.Border = true;
            this.liFileName.HeadText = "File Name";
            this.liFileName.LocalizableHeadTextKeyword = "DRADETO_Apps_Snapshot_FileName";
            this.liFileName.LocalizableOptionsTextKeywords = new string[] {
        "DRADETO_Apps_Snapshot_Time",
        "DRADETO_Apps_Snapshot_Digital"};
            this.liFileName.Location = new System.Drawing.Point(1, 275);
            this.liFileName.Name = "liFileName";
            this.liFileName.OptionsTexts = new string[] {
        "Time",
        "No."};
            this.liFileName.Size = new System.Drawing.Size(538, 55);
            this.liFileName.TabIndex = 18;
            this.liFileName.Visible = false;
            this.liFileName.OnOptionsSelectedChanged += new SYLAVIO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liFileName_OnOptionsSelectedChanged);
            // 
            // liStartIndex
            // 
            this.liStartIndex.HeadText = "Start No.";
            this.liStartIndex.LocalizableHeadTextKeyword = "DRADETO_Apps_Snapshot_StartDigital";
            this.liStartIndex.Location = new System.Drawing.Point(1, 330);
            this.liStartIndex.Name = "liStartIndex";
            this.liStartIndex.Size = new System.Drawing.Size(538, 55);
            this.liStartIndex.TabIndex = 19;
            this.liStartIndex.Visible = false;
            this.liStartIndex.Tapped += new System.EventHandler(this.liStartIndex_Click);
            // 
            // liEnabled
            // 
            this.liEnabled.Border = true;
            this.liEnabled.HeadText = "Snapshot";
            this.liEnabled.LocalizableHeadTextKeyword = "DRADETO_Apps_Snapshot";
            this.liEnabled.LocalizableOptionsTextKeywords = new string[] {
        "DRADETO_On",
        "DRADETO_Off"};
            this.liEnabled.Location = new System.Drawing.Point(1, 55);
            this.liEnabled.Name = "liEnabled";
            this.liEnabled.OptionsTexts = new string[] {
        "ON",
        "OFF"};
            this.liEnabled.Size = new System.Drawing.Size(538, 55);
            this.liEnabled.TabIndex = 21;
            this.liEnabled.OnOptionsSelectedChanged += new SYLAVIO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liEnabled_OnOptionsSelectedChanged);
            // 
            // Snapshot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liStartIndex);
            this.Controls.Add(this.liFilePrefix);
            this.Controls.Add(this.liStoragePath);
            this.Controls.Add(this.liStorageCapacity);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liFileName);
            this.Controls.Add(this.liEnabled);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Snapshot";
            this.Text = "StepTestForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucListItem liStorageCapacity;
        private ucListOptionsItem liStoragePath;
        private ucListItem liFilePrefix;
        private ucListOptionsItem liFileName;
        private ucListItem liStartIndex;
        /// <summary>
        /// Of the settings rows, this is the only one not hidden in InitializeComponent, and its
        /// choice controls whether the others appear.
        /// </summary>
        private ucListOptionsItem liEnabled;
        /// <summary>
        /// Both tool buttons sit in toolBar and act on the local folder
        /// Storage_Card/SnapshotImages.
        /// </summary>
        private ucToolButton btnExportToUsb;
        private ucToolButton btnClear;

        #endregion
    }
}
