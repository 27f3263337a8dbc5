using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SYLAVIO.Resources;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// A modal entry of a lower and an upper value, both within [LowLimit, HighLimit]. A tap on a
    /// value box opens a NumericBox for it; OK keeps the pair as Lower and Upper (the lower may
    /// come out larger than the upper: the caller orders them).
    /// </summary>
    public class NumericRangeBox : ucForm
    {
        private readonly ucTitleBar titleBar = new ucTitleBar();
        private readonly ucToolBar toolBar = new ucToolBar();
        private readonly ucLabel lblMessage = new ucLabel();
        private readonly ucTextBox txtLower = new ucTextBox();
        private readonly ucTextBox txtUpper = new ucTextBox();
        private readonly ucLabel lblLowerUnit = new ucLabel();
        private readonly ucLabel lblUpperUnit = new ucLabel();
        private double[] values = new double[2];

        public NumericRangeBox()
        {
            SuspendLayout();
            Decimals = 2;
            LowLimit = double.NegativeInfinity;
            HighLimit = double.PositiveInfinity;
            UnitVisible = true;

            lblMessage.Location = new Point(10, 60);
            lblMessage.Size = new Size(520, 40);
            txtLower.Location = new Point(20, 130);
            txtUpper.Location = new Point(20, 230);
            lblLowerUnit.Location = new Point(420, 130);
            lblUpperUnit.Location = new Point(420, 230);
            foreach (ucTextBox box in new[] { txtLower, txtUpper })
            {
                box.Size = new Size(390, 70);
                box.Font = new Font("Arial", 22F, FontStyle.Bold);
                box.IsShowCaret = false;
                box.Tapped += Box_Tapped;
            }
            foreach (ucLabel unit in new[] { lblLowerUnit, lblUpperUnit })
            {
                unit.Size = new Size(110, 70);
                unit.Font = new Font("Arial", 18F, FontStyle.Regular);
                unit.Alignment = Alignment.MiddleLeft;
            }
            Controls.AddRange(new Control[] { txtLower, txtUpper, lblLowerUnit, lblUpperUnit, lblMessage, titleBar });

            toolBar.Location = new Point(540, 0);
            Controls.Add(toolBar);
            ResumeLayout(false);
        }

        public Unit Unit { get; set; }

        /// <summary>
        /// Shows the unit's name after each value.
        /// </summary>
        public bool UnitVisible { get; set; }

        /// <summary>
        /// The lower and upper value to start from.
        /// </summary>
        public double[] Values
        {
            get { return values; }
            set { values = (double[])value.Clone(); }
        }

        public int Decimals { get; set; }

        public double LowLimit { get; set; }

        public double HighLimit { get; set; }

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        public double Lower
        {
            get { return values[0]; }
        }

        public double Upper
        {
            get { return values[1]; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string unit = UnitVisible && Unit != null ? Unit.Name : string.Empty;
            lblLowerUnit.Text = lblUpperUnit.Text = unit;
            ShowValues();
        }

        private void ShowValues()
        {
            txtLower.Text = values[0].ToString("F" + Decimals, CultureInfo.CurrentCulture);
            txtUpper.Text = values[1].ToString("F" + Decimals, CultureInfo.CurrentCulture);
        }

        private void Box_Tapped(object sender, EventArgs e)
        {
            int index = sender == txtLower ? 0 : 1;
            using (NumericBox box = new NumericBox())
            {
                box.Title = Title;
                box.Message = Message;
                box.Value = values[index];
                box.Decimals = Decimals;
                box.LowLimit = LowLimit;
                box.HighLimit = HighLimit;
                box.TextSelected = true;
                if (box.ShowDialog() == DialogResult.OK)
                {
                    values[index] = box.Value;
                    ShowValues();
                }
            }
        }
    }
}
