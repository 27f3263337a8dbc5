namespace SYLAVIO.Apps.PowerQuality
{
  partial class PowerQualityForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
      this.btnResults = new SYLAVIO.Windows.Forms.ucToolButton();
      this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
      this.liACVolt = new SYLAVIO.Windows.Forms.ucListItem();
      this.liACFrequency = new SYLAVIO.Windows.Forms.ucListItem();
      this.toolBar.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolBar
      // 
      this.toolBar.AutoScroll = true;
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
      // liACVolt
      // 
      this.liACVolt.HeadText = "Supply power";
      this.liACVolt.LocalizableHeadTextKeyword = "DRADETO_Applications_PowerQuality_SupplyPower";
      this.liACVolt.Location = new System.Drawing.Point(5, 60);
      this.liACVolt.Name = "liACVolt";
      this.liACVolt.Size = new System.Drawing.Size(530, 55);
      this.liACVolt.TabIndex = 3;
      this.liACVolt.Text = "ucListItem1";
      this.liACVolt.Tapped += new System.EventHandler(this.liACVolt_Click);
      // 
      // liACFrequency
      // 
      this.liACFrequency.HeadText = "Frequency";
      this.liACFrequency.LocalizableHeadTextKeyword = "DRADETO_Applications_PowerQuality_Frequency";
      this.liACFrequency.Location = new System.Drawing.Point(5, 115);
      this.liACFrequency.Name = "liACFrequency";
      this.liACFrequency.Size = new System.Drawing.Size(530, 55);
      this.liACFrequency.TabIndex = 4;
      this.liACFrequency.Text = "ucListItem1";
      this.liACFrequency.Tapped += new System.EventHandler(this.liACFrequency_Click);
      // 
      // PowerQualityForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.Controls.Add(this.liACFrequency);
      this.Controls.Add(this.liACVolt);
      this.Controls.Add(this.titleBar);
      this.Controls.Add(this.toolBar);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "PowerQualityForm";
      this.Text = "PowerGridQualityForm";
      this.Load += new System.EventHandler(this.PowerQualityForm_Load);
      this.toolBar.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    private SYLAVIO.UI.Components.ucToolBar toolBar;
    private SYLAVIO.UI.Components.ucTitleBar titleBar;
    private SYLAVIO.Windows.Forms.ucListItem liACVolt;
    private SYLAVIO.Windows.Forms.ucListItem liACFrequency;
    private SYLAVIO.Windows.Forms.ucToolButton btnResults;
  }
}
