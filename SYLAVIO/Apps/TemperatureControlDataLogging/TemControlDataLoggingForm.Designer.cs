namespace SYLAVIO.Apps.TemperatureControlDataLogging
{
  partial class TemControlDataLoggingForm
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
      this.liUseCurrentValue = new SYLAVIO.Windows.Forms.ucListOptionsItem();
      this.liStartTem = new SYLAVIO.Windows.Forms.ucListItem();
      this.liEndTem = new SYLAVIO.Windows.Forms.ucListItem();
      this.liInterval = new SYLAVIO.Windows.Forms.ucListItem();
      this.liDwellTime = new SYLAVIO.Windows.Forms.ucListItem();
      this.liFluctuation = new SYLAVIO.Windows.Forms.ucListOptionsItem();
      this.liFluctuationTime = new SYLAVIO.Windows.Forms.ucListItem();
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
      // liUseCurrentValue
      // 
      this.liUseCurrentValue.Border = true;
      this.liUseCurrentValue.HeadText = "Start From Current Value";
      this.liUseCurrentValue.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_UseCurrentValue";
      this.liUseCurrentValue.LocalizableOptionsTextKeywords = new string[] {
        "DRADETO_On",
        "DRADETO_Off"};
      this.liUseCurrentValue.Location = new System.Drawing.Point(1, 55);
      this.liUseCurrentValue.Name = "liUseCurrentValue";
      this.liUseCurrentValue.OptionsTexts = new string[] {
        "ON",
        "OFF"};
      this.liUseCurrentValue.Size = new System.Drawing.Size(538, 55);
      this.liUseCurrentValue.TabIndex = 3;
      this.liUseCurrentValue.OnOptionsSelectedChanged += new SYLAVIO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liUseCurrentValue_OnOptionsSelectedChanged);
      // 
      // liStartTem
      // 
      this.liStartTem.HeadText = "Start Temperature";
      this.liStartTem.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_StartTem";
      this.liStartTem.Location = new System.Drawing.Point(1, 110);
      this.liStartTem.Name = "liStartTem";
      this.liStartTem.Size = new System.Drawing.Size(538, 55);
      this.liStartTem.TabIndex = 4;
      this.liStartTem.Tapped += new System.EventHandler(this.liStartTem_Click);
      // 
      // liEndTem
      // 
      this.liEndTem.HeadText = "End Temperature";
      this.liEndTem.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_EndTem";
      this.liEndTem.Location = new System.Drawing.Point(1, 165);
      this.liEndTem.Name = "liEndTem";
      this.liEndTem.Size = new System.Drawing.Size(538, 55);
      this.liEndTem.TabIndex = 5;
      this.liEndTem.Tapped += new System.EventHandler(this.liEndTem_Click);
      // 
      // liInterval
      // 
      this.liInterval.HeadText = "Interval";
      this.liInterval.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_Interval";
      this.liInterval.Location = new System.Drawing.Point(1, 220);
      this.liInterval.Name = "liInterval";
      this.liInterval.Size = new System.Drawing.Size(538, 55);
      this.liInterval.TabIndex = 6;
      this.liInterval.Tapped += new System.EventHandler(this.liInterval_Click);
      // 
      // liDwellTime
      // 
      this.liDwellTime.HeadText = "Dwell Time";
      this.liDwellTime.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_DwellTime";
      this.liDwellTime.Location = new System.Drawing.Point(1, 275);
      this.liDwellTime.Name = "liDwellTime";
      this.liDwellTime.Size = new System.Drawing.Size(538, 55);
      this.liDwellTime.TabIndex = 7;
      this.liDwellTime.Tapped += new System.EventHandler(this.liDwellTime_Click);
      // 
      // liFluctuation
      // 
      this.liFluctuation.Border = true;
      this.liFluctuation.HeadText = "Fluctuation";
      this.liFluctuation.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_Fluctuation";
      this.liFluctuation.LocalizableOptionsTextKeywords = new string[] {
        "DRADETO_On",
        "DRADETO_Off"};
      this.liFluctuation.Location = new System.Drawing.Point(1, 330);
      this.liFluctuation.Name = "liFluctuation";
      this.liFluctuation.OptionsTexts = new string[] {
        "ON",
        "OFF"};
      this.liFluctuation.Size = new System.Drawing.Size(538, 55);
      this.liFluctuation.TabIndex = 8;
      this.liFluctuation.OnOptionsSelectedChanged += new SYLAVIO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liFluctuation_OnOptionsSelectedChanged);
      // 
      // liFluctuationTime
      // 
      this.liFluctuationTime.HeadText = "Fluctuation Time";
      this.liFluctuationTime.LocalizableHeadTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_FluctuationTime";
      this.liFluctuationTime.Location = new System.Drawing.Point(1, 385);
      this.liFluctuationTime.Name = "liFluctuationTime";
      this.liFluctuationTime.Size = new System.Drawing.Size(538, 55);
      this.liFluctuationTime.TabIndex = 9;
      this.liFluctuationTime.Tapped += new System.EventHandler(this.liFluctuationTime_Click);
      // 
      // TemControlDataLoggingForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(640, 480);
      this.Controls.Add(this.liFluctuationTime);
      this.Controls.Add(this.liFluctuation);
      this.Controls.Add(this.liDwellTime);
      this.Controls.Add(this.liInterval);
      this.Controls.Add(this.liEndTem);
      this.Controls.Add(this.liStartTem);
      this.Controls.Add(this.liUseCurrentValue);
      this.Controls.Add(this.titleBar);
      this.Controls.Add(this.toolBar);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "TemControlDataLoggingForm";
      this.Text = "TemControlDataLoggingForm";
      this.toolBar.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    private SYLAVIO.UI.Components.ucToolBar toolBar;
    private SYLAVIO.UI.Components.ucTitleBar titleBar;
    private SYLAVIO.Windows.Forms.ucToolButton btnResults;
    private SYLAVIO.Windows.Forms.ucListOptionsItem liUseCurrentValue;
    private SYLAVIO.Windows.Forms.ucListItem liStartTem;
    private SYLAVIO.Windows.Forms.ucListItem liEndTem;
    private SYLAVIO.Windows.Forms.ucListItem liInterval;
    private SYLAVIO.Windows.Forms.ucListItem liDwellTime;
    private SYLAVIO.Windows.Forms.ucListOptionsItem liFluctuation;
    private SYLAVIO.Windows.Forms.ucListItem liFluctuationTime;
  }
}
