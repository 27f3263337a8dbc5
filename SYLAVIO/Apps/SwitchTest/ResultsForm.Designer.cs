using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using System.Windows.Forms;

namespace SYLAVIO.Apps.SwitchTest
{
    partial class ResultsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.btnDeleteMgr = new SYLAVIO.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "DRADETO_Apps_Results";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Results";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnDeleteMgr);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = SYLAVIO.UI.Components.TitleButtons.None;
            // 
            // btnDeleteMgr
            // 
            this.btnDeleteMgr.IsDownBorder = true;
            this.btnDeleteMgr.Location = new System.Drawing.Point(8, 80);
            this.btnDeleteMgr.Name = "btnDeleteMgr";
            this.btnDeleteMgr.Size = new System.Drawing.Size(80, 80);
            this.btnDeleteMgr.TabIndex = 2;
            this.btnDeleteMgr.TransParent = false;
            this.btnDeleteMgr.Tapped += new System.EventHandler(this.btnDeleteMgr_Tapped);
            // 
            // ResultsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ResultsForm";
            this.Text = "ResultsForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private ucTitleBar titleBar;
        private ucToolBar toolBar;
        private ucToolButton btnDeleteMgr;
    }
}
