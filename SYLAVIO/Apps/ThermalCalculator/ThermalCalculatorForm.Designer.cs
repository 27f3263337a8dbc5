namespace SYLAVIO.Apps.ThermalCalculator
{
    partial class ThermalCalculatorForm
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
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
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.liSensorType = new SYLAVIO.Windows.Forms.ucListItem();
            this.panelCJC = new SYLAVIO.Windows.Forms.ucPanel();
            this.lblCJCUnit = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblCJCName = new SYLAVIO.Windows.Forms.ucLabel();
            this.txtCJCValue = new SYLAVIO.Windows.Forms.ucTextBox();
            this.panelTemp = new SYLAVIO.Windows.Forms.ucPanel();
            this.lblTempFUnit = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblTempKUnit = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblTempCUnit = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblTempFTitle = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblTempKTitle = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblTempCTitle = new SYLAVIO.Windows.Forms.ucLabel();
            this.txtTempFValue = new SYLAVIO.Windows.Forms.ucTextBox();
            this.txtTempKValue = new SYLAVIO.Windows.Forms.ucTextBox();
            this.txtTempCValue = new SYLAVIO.Windows.Forms.ucTextBox();
            this.lblElecUnit = new SYLAVIO.Windows.Forms.ucLabel();
            this.lblElecName = new SYLAVIO.Windows.Forms.ucLabel();
            this.txtElecValue = new SYLAVIO.Windows.Forms.ucTextBox();
            this.liElecType = new SYLAVIO.Windows.Forms.ucListOptionsItem();
            this.panelElec = new SYLAVIO.Windows.Forms.ucPanel();
            this.panelCJC.SuspendLayout();
            this.panelTemp.SuspendLayout();
            this.panelElec.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(540, 55);
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(100, 480);
            this.toolBar.TitleButtons = SYLAVIO.UI.Components.TitleButtons.None;
            // 
            // liSensorType
            // 
            this.liSensorType.HeadText = "Sensor type";
            this.liSensorType.LocalizableHeadTextKeyword = "DRADETO_Sensor_SensorType";
            this.liSensorType.Location = new System.Drawing.Point(5, 115);
            this.liSensorType.Name = "liSensorType";
            this.liSensorType.Size = new System.Drawing.Size(530, 55);
            this.liSensorType.TabIndex = 2;
            this.liSensorType.Tapped += new System.EventHandler(this.liSensorType_Click);
            // 
            // panelCJC
            // 
            this.panelCJC.AutoScroll = true;
            this.panelCJC.Controls.Add(this.lblCJCUnit);
            this.panelCJC.Controls.Add(this.lblCJCName);
            this.panelCJC.Controls.Add(this.txtCJCValue);
            this.panelCJC.Location = new System.Drawing.Point(0, 413);
            this.panelCJC.Name = "panelCJC";
            this.panelCJC.Size = new System.Drawing.Size(540, 67);
            // 
            // lblCJCUnit
            // 
            this.lblCJCUnit.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblCJCUnit.Location = new System.Drawing.Point(435, 5);
            this.lblCJCUnit.Name = "lblCJCUnit";
            this.lblCJCUnit.Size = new System.Drawing.Size(85, 55);
            this.lblCJCUnit.TabIndex = 2;
            this.lblCJCUnit.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblCJCUnit.Tapped += new System.EventHandler(this.lblCJCUnit_Tapped);
            // 
            // lblCJCName
            // 
            this.lblCJCName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblCJCName.LocalizableTextKeyword = "DRADETO_Sensor_TCFixedValue";
            this.lblCJCName.Location = new System.Drawing.Point(15, 5);
            this.lblCJCName.Name = "lblCJCName";
            this.lblCJCName.Size = new System.Drawing.Size(111, 55);
            this.lblCJCName.TabIndex = 1;
            this.lblCJCName.Text = "Ext CJC value";
            this.lblCJCName.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblCJCName.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            // 
            // txtCJCValue
            // 
            this.txtCJCValue.InputIndex = -1;
            this.txtCJCValue.Location = new System.Drawing.Point(130, 5);
            this.txtCJCValue.MaxLength = 20;
            this.txtCJCValue.Name = "txtCJCValue";
            this.txtCJCValue.Size = new System.Drawing.Size(290, 55);
            this.txtCJCValue.TabIndex = 0;
            this.txtCJCValue.Text = "0";
            this.txtCJCValue.Tapped += new System.EventHandler(this.txtCJCValue_Click);
            // 
            // panelTemp
            // 
            this.panelTemp.AutoScroll = true;
            this.panelTemp.Controls.Add(this.lblTempFUnit);
            this.panelTemp.Controls.Add(this.lblTempKUnit);
            this.panelTemp.Controls.Add(this.lblTempCUnit);
            this.panelTemp.Controls.Add(this.lblTempFTitle);
            this.panelTemp.Controls.Add(this.lblTempKTitle);
            this.panelTemp.Controls.Add(this.lblTempCTitle);
            this.panelTemp.Controls.Add(this.txtTempFValue);
            this.panelTemp.Controls.Add(this.txtTempKValue);
            this.panelTemp.Controls.Add(this.txtTempCValue);
            this.panelTemp.Location = new System.Drawing.Point(0, 232);
            this.panelTemp.Name = "panelTemp";
            this.panelTemp.Size = new System.Drawing.Size(540, 180);
            // 
            // lblTempFUnit
            // 
            this.lblTempFUnit.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblTempFUnit.Location = new System.Drawing.Point(435, 120);
            this.lblTempFUnit.Name = "lblTempFUnit";
            this.lblTempFUnit.Size = new System.Drawing.Size(85, 55);
            this.lblTempFUnit.TabIndex = 3;
            this.lblTempFUnit.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblTempKUnit
            // 
            this.lblTempKUnit.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblTempKUnit.Location = new System.Drawing.Point(435, 60);
            this.lblTempKUnit.Name = "lblTempKUnit";
            this.lblTempKUnit.Size = new System.Drawing.Size(85, 55);
            this.lblTempKUnit.TabIndex = 3;
            this.lblTempKUnit.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblTempCUnit
            // 
            this.lblTempCUnit.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblTempCUnit.Location = new System.Drawing.Point(435, 0);
            this.lblTempCUnit.Name = "lblTempCUnit";
            this.lblTempCUnit.Size = new System.Drawing.Size(85, 55);
            this.lblTempCUnit.TabIndex = 3;
            this.lblTempCUnit.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblTempFTitle
            // 
            this.lblTempFTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblTempFTitle.LocalizableTextKeyword = "DRADETO_Unit_Fahrenheit";
            this.lblTempFTitle.Location = new System.Drawing.Point(15, 120);
            this.lblTempFTitle.Name = "lblTempFTitle";
            this.lblTempFTitle.Size = new System.Drawing.Size(111, 55);
            this.lblTempFTitle.TabIndex = 1;
            this.lblTempFTitle.Text = "Fahrenheit";
            this.lblTempFTitle.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblTempFTitle.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            // 
            // lblTempKTitle
            // 
            this.lblTempKTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblTempKTitle.LocalizableTextKeyword = "DRADETO_Unit_Kelvin";
            this.lblTempKTitle.Location = new System.Drawing.Point(15, 60);
            this.lblTempKTitle.Name = "lblTempKTitle";
            this.lblTempKTitle.Size = new System.Drawing.Size(111, 55);
            this.lblTempKTitle.TabIndex = 1;
            this.lblTempKTitle.Text = "Kelvin";
            this.lblTempKTitle.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblTempKTitle.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            // 
            // lblTempCTitle
            // 
            this.lblTempCTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblTempCTitle.LocalizableTextKeyword = "DRADETO_Unit_Celsius";
            this.lblTempCTitle.Location = new System.Drawing.Point(15, 0);
            this.lblTempCTitle.Name = "lblTempCTitle";
            this.lblTempCTitle.Size = new System.Drawing.Size(111, 55);
            this.lblTempCTitle.TabIndex = 1;
            this.lblTempCTitle.Text = "Celsius";
            this.lblTempCTitle.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblTempCTitle.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            // 
            // txtTempFValue
            // 
            this.txtTempFValue.InputIndex = -1;
            this.txtTempFValue.Location = new System.Drawing.Point(130, 120);
            this.txtTempFValue.MaxLength = 20;
            this.txtTempFValue.Name = "txtTempFValue";
            this.txtTempFValue.Size = new System.Drawing.Size(290, 55);
            this.txtTempFValue.TabIndex = 0;
            this.txtTempFValue.Text = "0";
            this.txtTempFValue.Tapped += new System.EventHandler(this.txtTempFValue_Click);
            // 
            // txtTempKValue
            // 
            this.txtTempKValue.InputIndex = -1;
            this.txtTempKValue.Location = new System.Drawing.Point(130, 60);
            this.txtTempKValue.MaxLength = 20;
            this.txtTempKValue.Name = "txtTempKValue";
            this.txtTempKValue.Size = new System.Drawing.Size(290, 55);
            this.txtTempKValue.TabIndex = 0;
            this.txtTempKValue.Text = "0";
            this.txtTempKValue.Tapped += new System.EventHandler(this.txtTempKValue_Click);
            // 
            // txtTempCValue
            // 
            this.txtTempCValue.InputIndex = -1;
            this.txtTempCValue.Location = new System.Drawing.Point(130, 0);
            this.txtTempCValue.MaxLength = 20;
            this.txtTempCValue.Name = "txtTempCValue";
            this.txtTempCValue.Size = new System.Drawing.Size(290, 55);
            this.txtTempCValue.TabIndex = 0;
            this.txtTempCValue.Text = "0";
            this.txtTempCValue.Tapped += new System.EventHandler(this.txtTempCValue_Click);
            // 
            // lblElecUnit
            // 
            this.lblElecUnit.Location = new System.Drawing.Point(435, 0);
            this.lblElecUnit.Name = "lblElecUnit";
            this.lblElecUnit.Size = new System.Drawing.Size(85, 55);
            this.lblElecUnit.TabIndex = 2;
            this.lblElecUnit.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblElecName
            // 
            this.lblElecName.LocalizableTextKeyword = "DRADETO_ThermalCalculator_ElectricSignal";
            this.lblElecName.Location = new System.Drawing.Point(15, 0);
            this.lblElecName.Name = "lblElecName";
            this.lblElecName.Size = new System.Drawing.Size(111, 55);
            this.lblElecName.TabIndex = 1;
            this.lblElecName.Text = "Electric signal";
            this.lblElecName.TextImageRelationStyle = SYLAVIO.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblElecName.Alignment = SYLAVIO.Windows.Forms.Alignment.MiddleCenter;
            // 
            // txtElecValue
            // 
            this.txtElecValue.InputIndex = -1;
            this.txtElecValue.Location = new System.Drawing.Point(130, 0);
            this.txtElecValue.MaxLength = 20;
            this.txtElecValue.Name = "txtElecValue";
            this.txtElecValue.Size = new System.Drawing.Size(290, 55);
            this.txtElecValue.TabIndex = 0;
            this.txtElecValue.Text = "0";
            this.txtElecValue.Tapped += new System.EventHandler(this.txtElecValue_Click);
            // 
            // liElecType
            // 
            this.liElecType.Border = true;
            this.liElecType.HeadText = "Conversion type";
            this.liElecType.LocalizableHeadTextKeyword = "DRADETO_ThermalCalculator_ConversionType";
            this.liElecType.LocalizableOptionsTextKeywords = new string[] {
        "DRADETO_Sensor_TC",
        "DRADETO_Sensor_RTD"};
            this.liElecType.Location = new System.Drawing.Point(5, 60);
            this.liElecType.Name = "liElecType";
            this.liElecType.OptionsTexts = new string[] {
        "TC",
        "RTD"};
            this.liElecType.Size = new System.Drawing.Size(530, 55);
            this.liElecType.TabIndex = 4;
            this.liElecType.Text = "ucListOptionsItem1";
            this.liElecType.OnOptionsSelectedChanged += new SYLAVIO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liElecType_OnOptionsSelectedChanged);
            // 
            // panelElec
            // 
            this.panelElec.AutoScroll = true;
            this.panelElec.Controls.Add(this.lblElecName);
            this.panelElec.Controls.Add(this.txtElecValue);
            this.panelElec.Controls.Add(this.lblElecUnit);
            this.panelElec.Location = new System.Drawing.Point(0, 172);
            this.panelElec.Name = "panelElec";
            this.panelElec.Size = new System.Drawing.Size(540, 55);
            // 
            // ThermalCalculatorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.panelElec);
            this.Controls.Add(this.liElecType);
            this.Controls.Add(this.panelTemp);
            this.Controls.Add(this.panelCJC);
            this.Controls.Add(this.liSensorType);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ThermalCalculatorForm";
            this.Text = "ThermalCalculatorForm";
            this.panelCJC.ResumeLayout(false);
            this.panelTemp.ResumeLayout(false);
            this.panelElec.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private SYLAVIO.UI.Components.ucTitleBar titleBar;
        private SYLAVIO.UI.Components.ucToolBar toolBar;
        private SYLAVIO.Windows.Forms.ucListItem liSensorType;
        private SYLAVIO.Windows.Forms.ucPanel panelCJC;
        private SYLAVIO.Windows.Forms.ucLabel lblCJCName;
        private SYLAVIO.Windows.Forms.ucTextBox txtCJCValue;
        private SYLAVIO.Windows.Forms.ucPanel panelTemp;
        private SYLAVIO.Windows.Forms.ucLabel lblTempCTitle;
        private SYLAVIO.Windows.Forms.ucLabel lblElecName;
        private SYLAVIO.Windows.Forms.ucTextBox txtTempCValue;
        private SYLAVIO.Windows.Forms.ucTextBox txtElecValue;
        private SYLAVIO.Windows.Forms.ucLabel lblCJCUnit;
        private SYLAVIO.Windows.Forms.ucLabel lblTempCUnit;
        private SYLAVIO.Windows.Forms.ucLabel lblElecUnit;
        private SYLAVIO.Windows.Forms.ucListOptionsItem liElecType;
        private SYLAVIO.Windows.Forms.ucLabel lblTempKUnit;
        private SYLAVIO.Windows.Forms.ucLabel lblTempKTitle;
        private SYLAVIO.Windows.Forms.ucTextBox txtTempKValue;
        private SYLAVIO.Windows.Forms.ucLabel lblTempFUnit;
        private SYLAVIO.Windows.Forms.ucLabel lblTempFTitle;
        private SYLAVIO.Windows.Forms.ucTextBox txtTempFValue;
        private SYLAVIO.Windows.Forms.ucPanel panelElec;
    }
}
