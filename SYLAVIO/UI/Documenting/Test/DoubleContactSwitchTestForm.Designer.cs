namespace SYLAVIO.UI.Documenting.Test
{
    partial class DoubleContactSwitchTestForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Name = "DoubleContactSwitchTestForm";
            this.Text = "DoubleContactSwitchTestForm";
            this.Load += new System.EventHandler(this.DoubleContactSwitchTestForm_Load);
            this.ResumeLayout(false);
        }
    }
}
