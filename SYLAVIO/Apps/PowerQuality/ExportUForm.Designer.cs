namespace SYLAVIO.Apps.PowerQuality
{
  partial class ExportUForm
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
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
      this.titleBar.Title = "Export Data";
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
      this.lblMsg.Text = "Please insert USB disk.";
      this.lblMsg.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.Default;
      // 
      // ExportUForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.Controls.Add(this.toolBar);
      this.Controls.Add(this.titleBar);
      this.Controls.Add(this.lblMsg);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "ExportUForm";
      this.Text = "ExportUForm";
      this.ResumeLayout(false);

    }

    #endregion

    private SYLAVIO.UI.Components.ucTitleBar titleBar;
    private SYLAVIO.UI.Components.ucToolBar toolBar;
    private SYLAVIO.Windows.Forms.ucLabel lblMsg;

  }
}
