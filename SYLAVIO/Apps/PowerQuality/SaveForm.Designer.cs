namespace SYLAVIO.Apps.PowerQuality {
    partial class SaveForm {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose( bool disposing ) {
            if ( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.titleBar = new SYLAVIO.UI.Components.ucTitleBar();
            this.toolBar = new SYLAVIO.UI.Components.ucToolBar();
            this.liName = new SYLAVIO.Windows.Forms.ucListItem();
            this.liOperator = new SYLAVIO.Windows.Forms.ucListItem();
            this.liNote = new SYLAVIO.Windows.Forms.ucListItem();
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
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liName
            // 
            this.liName.LocalizableHeadTextKeyword = "DRADETO_RecordCommonName";
            this.liName.Location = new System.Drawing.Point(2, 66);
            this.liName.Name = "liName";
            this.liName.Size = new System.Drawing.Size(534, 60);
            this.liName.TabIndex = 3;
            this.liName.Tapped += new System.EventHandler(this.liName_Click);
            // 
            // liOperator
            // 
            this.liOperator.LocalizableHeadTextKeyword = "DRADETO_RecordCommonOperator";
            this.liOperator.Location = new System.Drawing.Point(2, 126);
            this.liOperator.Name = "liOperator";
            this.liOperator.Size = new System.Drawing.Size(534, 60);
            this.liOperator.TabIndex = 4;
            this.liOperator.Tapped += new System.EventHandler(this.liOperator_Click);
            // 
            // liNote
            // 
            this.liNote.LocalizableHeadTextKeyword = "DRADETO_RecordCommonNotes";
            this.liNote.Location = new System.Drawing.Point(2, 186);
            this.liNote.Name = "liNote";
            this.liNote.Size = new System.Drawing.Size(534, 60);
            this.liNote.TabIndex = 5;
            this.liNote.Tapped += new System.EventHandler(this.liNote_Click);
            // 
            // SaveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liNote);
            this.Controls.Add(this.liOperator);
            this.Controls.Add(this.liName);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SaveForm";
            this.Text = "SaveForm";
            this.ResumeLayout(false);

        }

        #endregion

        private SYLAVIO.UI.Components.ucTitleBar titleBar;
        private SYLAVIO.UI.Components.ucToolBar toolBar;
        private SYLAVIO.Windows.Forms.ucListItem liName;
        private SYLAVIO.Windows.Forms.ucListItem liOperator;
        private SYLAVIO.Windows.Forms.ucListItem liNote;
    }
}
