namespace SYLAVIO.Apps.SwitchTest
{
    partial class SwitchTestForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.btnResults = new SYLAVIO.Windows.Forms.ucToolButton();
            this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
            this.liChA = new SYLAVIO.Windows.Forms.ucListItem();
            this.liChB = new SYLAVIO.Windows.Forms.ucListItem();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnResults);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnResults
            // 
            this.btnResults.IsUpBorder = true;
            this.btnResults.Location = new System.Drawing.Point(10, 320);
            this.btnResults.Name = "btnResults";
            this.btnResults.Size = new System.Drawing.Size(86, 80);
            this.btnResults.TabIndex = 2;
            this.btnResults.TransParent = false;
            this.btnResults.Tapped += new System.EventHandler(this.btnResults_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // liChA
            // 
            this.liChA.HeadText = "CH A";
            this.liChA.Location = new System.Drawing.Point(5, 60);
            this.liChA.Name = "liChA";
            this.liChA.Size = new System.Drawing.Size(530, 55);
            this.liChA.TabIndex = 3;
            this.liChA.Text = "ucListItem1";
            this.liChA.Tapped += new System.EventHandler(this.liChA_Click);
            // 
            // liChB
            // 
            this.liChB.HeadText = "CH B";
            this.liChB.Location = new System.Drawing.Point(5, 115);
            this.liChB.Name = "liChB";
            this.liChB.Size = new System.Drawing.Size(530, 55);
            this.liChB.TabIndex = 4;
            this.liChB.Text = "ucListItem2";
            this.liChB.Tapped += new System.EventHandler(this.liChB_Click);
            // 
            // SwitchTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liChB);
            this.Controls.Add(this.liChA);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SwitchTestForm";
            this.Text = "SwitchTestForm";
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private SYLAVIO.UI.Components.ucToolBar toolBar;
        private SYLAVIO.UI.Components.ucTitleBar titleBar;
        private SYLAVIO.Windows.Forms.ucToolButton btnResults;
        private SYLAVIO.Windows.Forms.ucListItem liChA;
        private SYLAVIO.Windows.Forms.ucListItem liChB;
    }
}
