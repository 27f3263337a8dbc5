namespace SYLAVIO.Apps.SwitchTest { 
    partial class ChSwitchSetupForm {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent() {
			this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
			this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
			this.liSwitchType = new SYLAVIO.Windows.Forms.ucListItem();
			this.liChannelOpen = new SYLAVIO.Windows.Forms.ucListOptionsItem();
			this.SuspendLayout();
			// 
			// titleBar
			// 
			this.titleBar.Image = null;
			this.titleBar.LocalizableTitleKeyword = "";
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.TabIndex = 0;
			this.titleBar.Title = "";
			// 
			// toolBar
			// 
			this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.toolBar.Location = new System.Drawing.Point(540, 0);
			this.toolBar.Name = "toolBar";
			// 
			// liSwitchType
			// 
			this.liSwitchType.HeadText = "Switch Type";
			this.liSwitchType.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchTypes";
			this.liSwitchType.Location = new System.Drawing.Point(5, 115);
			this.liSwitchType.Name = "liSwitchType";
			this.liSwitchType.Size = new System.Drawing.Size(530, 55);
			this.liSwitchType.TabIndex = 25;
			this.liSwitchType.Tapped += new System.EventHandler(this.liSwitchType_Click);
			// 
			// liChannelOpen
			// 
			this.liChannelOpen.Border = true;
			this.liChannelOpen.HeadText = "Channel enable";
			this.liChannelOpen.LocalizableHeadTextKeyword = "DRADETO_Applications_SwitchTest_ChannelEnable";
			this.liChannelOpen.LocalizableOptionsTextKeywords = new string[] {
        "DRADETO_On",
        "DRADETO_Off"};
			this.liChannelOpen.Location = new System.Drawing.Point(5, 60);
			this.liChannelOpen.Name = "liChannelOpen";
			this.liChannelOpen.OptionsTexts = new string[] {
        "ON",
        "OFF"};
			this.liChannelOpen.Size = new System.Drawing.Size(530, 55);
			this.liChannelOpen.TabIndex = 26;
			this.liChannelOpen.Text = "ucListOptionsItem1";
			this.liChannelOpen.OnOptionsSelectedChanged += new SYLAVIO.Windows.Forms.OnOptionsSelectedChangedHandler(this.liChannelOpen_OnOptionsSelectedChanged);
			// 
			// ChSwitchSetupForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.liChannelOpen);
			this.Controls.Add(this.liSwitchType);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.titleBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ChSwitchSetupForm";
			this.Text = "ChSwitchSetupForm";
			this.ResumeLayout(false);

        }

		private SYLAVIO.UI.Components.ucTitleBar titleBar;
		private SYLAVIO.UI.Components.ucToolBar toolBar;
		private SYLAVIO.Windows.Forms.ucListItem liSwitchType;
		private SYLAVIO.Windows.Forms.ucListOptionsItem liChannelOpen;

        #endregion
    }
}
