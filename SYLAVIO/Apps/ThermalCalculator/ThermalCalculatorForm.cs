/*
 * Converts between a sensor's electrical value and temperature, shown at once in Celsius,
 * Fahrenheit and Kelvin, for a thermocouple (TC) or RTD sensor. TC sensors also need a
 * cold-junction value. Each tap on a value box opens a NumericBox bounded by the sensor's range.
 * The chosen value is normalised to Celsius and passed to ConvertTemptoE or ConvertEtoTemp, which
 * write every other box through the *SetValue helpers. Assigning Sensor resets the boxes to 0 °C
 * and its conversion. Selecting the sensor type or a sensor saves the choice to ThermalSettings,
 * and the constructor restores it from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SYLAVIO.Core;
using SYLAVIO.Resources;
using SYLAVIO.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.OS;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.Formulae.Temperature.RTDS;
using SYLAVIO.UI.Components;
using SelreFen.Conversion;

namespace SYLAVIO.Apps.ThermalCalculator
{
    public partial class ThermalCalculatorForm : ucForm
    {
        #region Members
        /// <summary>
        /// Decimal places used both for NumericBox input and for rounding every temperature box,
        /// CJC included.
        /// </summary>
        private int tempDecimals = 4;
        /// <summary>
        /// Decimal places for the electrical value box and the rounding of its limits.
        /// </summary>
        private int elecDecimals = 5;
        /// <summary>
        /// Direction of the last successful conversion: true after electrical-to-temperature. A CJC
        /// change redoes the conversion in this direction. Failed conversions leave it unchanged.
        /// </summary>
        private bool LastCalculateEtoT = false;
        /// <summary>
        /// Parallel to unitNames: the index picked in the CJC unit dialog indexes both lists, so
        /// the two must keep the same order (C, F, K).
        /// </summary>
        private List<TemperatureUnit> units = new List<TemperatureUnit>()
        {
            TemperatureUnit.C, TemperatureUnit.F, TemperatureUnit.K
        };
        private List<string> unitNames = new List<string>()
        {
            TemperatureUnit.C.Name, TemperatureUnit.F.Name, TemperatureUnit.K.Name
        };
        /// <summary>
        /// Unit in which txtCJCValue is displayed and typed. Conversions always turn it into
        /// Celsius first.
        /// </summary>
        private TemperatureUnit cjcUnit = TemperatureUnit.C;
        private TemperatureSensor _sensor = null;
        private ElectricUnit _elecUnit = null;
        #endregion

        #region Properties
        private TemperatureSensor Sensor
        {
            get
            {
                return _sensor;
            }
            set
            {
                // The field is set before the UI callback so that ConvertTemptoE(0), inside
                // panelCalculateInitialize, already uses the new sensor.
                _sensor = value;
                UIHelper.UIThread(this, () =>
                {
                    panelCalculateInitialize();

                    // With no sensor, ConvertTemptoE(0) still fills the temperature boxes with 0
                    // °C, 32 °F and 273.15 K. Its electrical step throws on the null sensor and is
                    // swallowed without a sound.
                    if (value == null)  //No sensor selected, display empty.
                    {
                        this.panelElec.Enabled = false;
                        this.panelCJC.Visible = false;
                    }
                    else
                    {
                        this.panelElec.Enabled = true;
                        // This runs after panelCalculateInitialize has cleared the unit label, so
                        // the new sensor's unit name is what stays shown.
                        this.ElecUnit = Unit.ParseText(value.ElectricalUnitId.ToString()) as ElectricUnit;
                        if (value is TC)
                            this.panelCJC.Visible = true;
                        else
                            this.panelCJC.Visible = false;
                    }
                });
            }
        }
        private ElectricUnit ElecUnit
        {
            get
            {
                return _elecUnit;
            }
            set
            {
                _elecUnit = value;
                UIHelper.UIThreadSafe(this, () =>
                {
                    this.lblElecUnit.Text = value.Name;
                });
            }
        }
        #endregion

        public ThermalCalculatorForm()
        {
            InitializeComponent();
            SuspendLayout();
            // Starts from the empty state, with the electrical panel disabled and CJC hidden,
            // before the saved sensor is applied.
            Sensor = null;
            lblCJCName.Font = lblElecName.Font = lblTempCTitle.Font = lblTempKTitle.Font = lblTempFTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 14, System.Drawing.FontStyle.Bold);
            lblCJCUnit.Font = lblElecUnit.Font = lblTempCUnit.Font = lblTempKUnit.Font = lblTempFUnit.Font = ThemesManager.Theme.PVUnitBigFont;
                

            titleBar.Title = StringsManager.GetString("DRADETO_Applications_ThermalCalculator");

            // Setting the index can raise liElecType_OnOptionsSelectedChanged, which would replace
            // the stored sensor name with the type's default; the handler is detached meanwhile so
            // that the stored sensor, applied below, wins.
            liElecType.OnOptionsSelectedChanged -= liElecType_OnOptionsSelectedChanged;
            liElecType.SelectedIndex = ThermalSettings.iSensorType;
            liElecType.OnOptionsSelectedChanged += liElecType_OnOptionsSelectedChanged;
            lblCJCUnit.Text = cjcUnit.Name;
            lblTempCUnit.Text = TemperatureUnit.C.Name;
            lblTempKUnit.Text = TemperatureUnit.K.Name;
            lblTempFUnit.Text = TemperatureUnit.F.Name;
            txtCJCValue.IsShowCaret = txtElecValue.IsShowCaret = txtTempCValue.IsShowCaret = txtTempKValue.IsShowCaret = txtTempFValue.IsShowCaret = false;

            // Applied after the type index so that the saved sensor, not the type's default
            // sensor, ends up selected.
            this.Sensor = ThermalSettings.GetSensor();
            this.liSensorType.TailText = Sensor.Name;
            ResumeLayout(false);
        }

        #region Methods
        private void liSensorType_Click(object sender, System.EventArgs e)
        {
            // The flag tells the selection dialog whether the TC option (index 0) is active. The
            // sensor and its saved name change only when the dialog returns OK.
            using (SensorSelectForm ssForm = new SensorSelectForm(liElecType.SelectedIndex == 0))
            {
                ssForm.Sensor = this.Sensor;
                if (ssForm.ShowDialog() == DialogResult.OK)
                {
                    this.Sensor = ssForm.Sensor;
                    this.liSensorType.TailText = ssForm.Sensor.Name;
                    ThermalSettings.SensorName = this.Sensor.Name;
                }
            }
        }

        /// <summary>
        /// Shows a fresh 0 °C state: clears the unit label and computes the matching electrical
        /// value for the current Sensor.
        /// </summary>
        private void panelCalculateInitialize()
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                this.lblElecUnit.Text = string.Empty;
                this.txtTempCValue.Text = "0";
                ConvertTemptoE(0);
            });
        }

        #region Eventhandlers
        /// <summary>
        /// Limits are -10 to 50 °C expressed in the current CJC unit; in °F that is 14 to 122.
        /// After OK the last conversion is redone in the same direction, so the derived side
        /// reflects the new CJC.
        /// </summary>
        private void txtCJCValue_Click(object sender, EventArgs e)
        {
            using (NumericBox nFrm = new NumericBox())
            {
                if (!string.IsNullOrEmpty(txtCJCValue.Text))
                {
                    nFrm.Value = Double.Parse(txtCJCValue.Text);
                }
                nFrm.Decimals = this.tempDecimals;
                nFrm.Title = this.lblCJCName.Text;
                nFrm.LowLimit = Math.Round(TemperatureUnit.ConvertFromCelsius(-10f, cjcUnit), tempDecimals);
                nFrm.HighLimit = Math.Round(TemperatureUnit.ConvertFromCelsius(50f, cjcUnit), tempDecimals);
                nFrm.Message = string.Format("({0}~{1}){2}", nFrm.LowLimit, nFrm.HighLimit, cjcUnit.Name);
                nFrm.TextSelected = true;
                if (nFrm.ShowDialog() == DialogResult.OK)
                {
                    txtCJCValue.Text = nFrm.ValueText;
                    if (LastCalculateEtoT)
                        ConvertEtoTemp(Double.Parse(txtElecValue.Text));
                    else
                        ConvertTemptoE(Double.Parse(txtTempCValue.Text));
                }
            }
        }
        /// <summary>
        /// Reads Sensor and ElecUnit without a null check. The panel holding this box is disabled
        /// while Sensor is null.
        /// </summary>
        private void txtElecValue_Click(object sender, EventArgs e)
        {
            using (NumericBox nFrm = new NumericBox())
            {
                if (!string.IsNullOrEmpty(txtElecValue.Text))
                {
                    nFrm.Value = Double.Parse(txtElecValue.Text);
                }
                nFrm.Decimals = this.elecDecimals;
                nFrm.Title = this.lblElecName.Text;
                nFrm.LowLimit = Math.Round(Sensor.EMin, elecDecimals);
                nFrm.HighLimit = Math.Round(Sensor.EMax, elecDecimals);
                nFrm.Message = string.Format("({0}~{1}){2}", nFrm.LowLimit, nFrm.HighLimit, ElecUnit.Name);
                nFrm.TextSelected = true;
                if (nFrm.ShowDialog() == DialogResult.OK)
                {
                    // The entered value is written before converting, so it stays shown even when
                    // ConvertEtoTemp fails and beeps.
                    ElecSetValue(nFrm.Value);
                    ConvertEtoTemp(nFrm.Value);
                }
            }
        }
        private void txtTempCValue_Click(object sender, EventArgs e)
        {
            using (NumericBox nFrm = new NumericBox())
            {
                if (!string.IsNullOrEmpty(txtTempCValue.Text))
                {
                    nFrm.Value = Double.Parse(txtTempCValue.Text);
                }
                nFrm.Decimals = this.tempDecimals;
                nFrm.Title = this.lblTempCTitle.Text;
                // Without a sensor the range runs from absolute zero upward.
                if (Sensor != null)
                {
                    nFrm.LowLimit = Sensor.TMin;
                    nFrm.HighLimit = Sensor.TMax;
                    nFrm.Message = string.Format("({0}~{1}){2}", nFrm.LowLimit, nFrm.HighLimit, TemperatureUnit.C.Name);
                }
                else
                {
                    nFrm.LowLimit = -273.15;
                    nFrm.HighLimit = double.PositiveInfinity;
                    nFrm.Message = string.Format("({0}~+∞){1}", nFrm.LowLimit, TemperatureUnit.C.Name);
                }
                nFrm.TextSelected = true;
                if (nFrm.ShowDialog() == DialogResult.OK)
                {
                    ConvertTemptoE(nFrm.Value);
                }
            }
        }
        private void txtTempKValue_Click(object sender, EventArgs e)
        {
            using (NumericBox nFrm = new NumericBox())
            {
                if (!string.IsNullOrEmpty(txtTempKValue.Text))
                {
                    nFrm.Value = Double.Parse(txtTempKValue.Text);
                }
                nFrm.Decimals = this.tempDecimals;
                nFrm.Title = this.lblTempKTitle.Text;
                if (Sensor != null)
                {
                    // Sensor limits are kept in Celsius and shifted into Kelvin here. The result
                    // is converted back to Celsius before calling ConvertTemptoE.
                    nFrm.LowLimit = TemperatureUnit.ConvertFromCelsius(Sensor.TMin, TemperatureUnit.K);
                    nFrm.HighLimit = TemperatureUnit.ConvertFromCelsius(Sensor.TMax, TemperatureUnit.K);
                    nFrm.Message = string.Format("({0}~{1}){2}", nFrm.LowLimit, nFrm.HighLimit, TemperatureUnit.K.Name);
                }
                else
                {
                    // 0 K is the same absolute-zero bound as -273.15 °C in the Celsius handler.
                    nFrm.LowLimit = 0;
                    nFrm.HighLimit = double.PositiveInfinity;
                    nFrm.Message = string.Format("({0}~+∞){1}", nFrm.LowLimit, TemperatureUnit.K.Name);
                }
                nFrm.TextSelected = true;
                if (nFrm.ShowDialog() == DialogResult.OK)
                {
                    ConvertTemptoE(TemperatureUnit.ConvertToCelsius(nFrm.Value, TemperatureUnit.K));
                }
            }
        }
        private void txtTempFValue_Click(object sender, EventArgs e)
        {
            using (NumericBox nFrm = new NumericBox())
            {
                if (!string.IsNullOrEmpty(txtTempFValue.Text))
                {
                    nFrm.Value = Double.Parse(txtTempFValue.Text);
                }
                nFrm.Decimals = this.tempDecimals;
                nFrm.Title = this.lblTempFTitle.Text;
                if (Sensor != null)
                {
                    nFrm.LowLimit = TemperatureUnit.ConvertFromCelsius(Sensor.TMin, TemperatureUnit.F);
                    nFrm.HighLimit = TemperatureUnit.ConvertFromCelsius(Sensor.TMax, TemperatureUnit.F);
                    nFrm.Message = string.Format("({0}~{1}){2}", nFrm.LowLimit, nFrm.HighLimit, TemperatureUnit.F.Name);
                }
                else
                {
                    // Absolute zero in Fahrenheit, derived from -273.15 °C, so all three handlers
                    // share one lower bound.
                    nFrm.LowLimit = TemperatureUnit.ConvertFromCelsius(-273.15, TemperatureUnit.F);
                    nFrm.HighLimit = double.PositiveInfinity;
                    nFrm.Message = string.Format("({0}~+∞){1}", nFrm.LowLimit, TemperatureUnit.F.Name);
                }
                nFrm.TextSelected = true;
                if (nFrm.ShowDialog() == DialogResult.OK)
                {
                    ConvertTemptoE(TemperatureUnit.ConvertToCelsius(nFrm.Value, TemperatureUnit.F));
                }
            }
        }
        /// <summary>
        /// Temperature results are only written when the conversion succeeds. Any failure,
        /// including NaN, infinite input, a missing sensor, an unparsable CJC box or an exception
        /// from the sensor, gives an error sound and leaves LastCalculateEtoT unchanged.
        /// </summary>
        private void ConvertEtoTemp(double elec)
        {
            if (double.IsNaN(elec) || this.Sensor == null)
                Sound.Error();
            else
            {
                try
                {
                    if (double.IsNaN(elec) || double.IsNegativeInfinity(elec) || double.IsPositiveInfinity(elec))
                        throw new Exception("Not a legal number");
                    double tempC = double.NaN;
                    if (Sensor is TC)
                    {
                        // The CJC box holds text in cjcUnit. It is parsed and turned into Celsius
                        // before the TC formula uses it.
                        double cjc = cjcUnit.ConvertToCelsius(double.Parse(txtCJCValue.Text));
                        if (double.IsNaN(cjc) || double.IsNegativeInfinity(cjc) || double.IsPositiveInfinity(cjc))
                            throw new Exception("Not a legal number");
                        tempC = (Sensor as TC).ConvertToTemperature(elec, cjc);
                    }
                    else
                    {
                        tempC = Sensor.ConvertToTemperature(elec);
                    }
                    TempCSetValue(tempC);
                    TempFSetValue(tempC);
                    TempKSetValue(tempC);
                }
                catch
                {
                    Sound.Error();
                    return;
                }
                LastCalculateEtoT = true;
            }
        }
        /// <summary>
        /// Writes the three temperature boxes first, so they update even when the electrical step
        /// fails. Unlike ConvertEtoTemp, a failure here is silent, and a null sensor fails this
        /// way. Example: tempC = 100 shows 100, 212 and 373.15.
        /// </summary>
        private void ConvertTemptoE(double tempC)
        {
            if (double.IsNaN(tempC))
                Sound.Error();
            else
            {
                TempCSetValue(tempC);
                TempFSetValue(tempC);
                TempKSetValue(tempC);

                try
                {
                    if (double.IsNaN(tempC) || double.IsNegativeInfinity(tempC) || double.IsPositiveInfinity(tempC) || this.Sensor == null)
                        throw new Exception("Not a legal number");
                    double elec = double.NaN;

                    if (Sensor is TC)
                    {
                        double cjc = cjcUnit.ConvertToCelsius(double.Parse(txtCJCValue.Text));
                        if (double.IsNaN(cjc) || double.IsNegativeInfinity(cjc) || double.IsPositiveInfinity(cjc))
                            throw new Exception("Not a legal number");
                        elec = Sensor.ConvertToElectrical(tempC, cjc);
                    }
                    else
                        elec = Sensor.ConvertToElectrical(tempC);
                    ElecSetValue(elec);
                }
                catch
                {
                    return;
                }
                LastCalculateEtoT = false;
            }
        }
        /// <summary>
        /// A NaN value leaves the previous text in place. Otherwise the value is rounded to
        /// elecDecimals, and the text is formatted with the current culture, the same culture
        /// Double.Parse reads it back with.
        /// </summary>
        private void ElecSetValue(double value)
        {
            if (double.IsNaN(value))
                return;
            txtElecValue.Text = string.Format("{0}", Math.Round(value, elecDecimals));
        }
        /// <summary>
        /// Rounds to tempDecimals: 25.123456 is shown as 25.1235. NaN leaves the box unchanged.
        /// </summary>
        private void TempCSetValue(double tempCelsius)
        {
            if (double.IsNaN(tempCelsius))
                return;
            txtTempCValue.Text = string.Format("{0}", Math.Round(tempCelsius, tempDecimals));
        }
        private void TempFSetValue(double tempCelsius)
        {
            if (double.IsNaN(tempCelsius))
                return;
            txtTempFValue.Text = string.Format("{0}", Math.Round(TemperatureUnit.ConvertFromCelsius(tempCelsius, TemperatureUnit.F), tempDecimals));
        }
        private void TempKSetValue(double tempCelsius)
        {
            if (double.IsNaN(tempCelsius))
                return;
            txtTempKValue.Text = string.Format("{0}", Math.Round(TemperatureUnit.ConvertFromCelsius(tempCelsius, TemperatureUnit.K), tempDecimals));
        }
        /// <summary>
        /// Index 0 is TC and index 1 is RTD. Switching resets to that type's default sensor (TC
        /// type K or Pt100 385), saves both index and name, and through the Sensor setter resets
        /// the values.
        /// </summary>
        private void liElecType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            panelCJC.Visible =(liElecType.SelectedIndex == 0);
            ThermalSettings.iSensorType = liElecType.SelectedIndex;
            if (liElecType.SelectedIndex == 0)
                Sensor = TC.K;
            else
                Sensor = RTD.Pt100_385;
            this.liSensorType.TailText = ThermalSettings.SensorName = this.Sensor.Name;
        }
        #endregion
        /// <summary>
        /// Swaps the CJC display unit and re-expresses the current value via Celsius, so the
        /// physical temperature stays the same: 25 °C becomes 77 °F. The index check keeps an
        /// out-of-range selection from indexing units.
        /// </summary>
        private void lblCJCUnit_Tapped(object sender, EventArgs e)
        {
            TemperatureUnit oldCJCUnit = cjcUnit;
            using (RadioListForm rForm = new RadioListForm(
                StringsManager.GetString("DRADETO_Display_Unit"),
                unitNames.ToArray(),
                unitNames.IndexOf(cjcUnit.Name),
                false))
            {
                if (rForm.ShowDialog() == DialogResult.OK && rForm.SelectedIndex < units.Count)
                {
                    this.cjcUnit = units[rForm.SelectedIndex];
                    this.lblCJCUnit.Text = this.cjcUnit.Name;
                    txtCJCValue.Text = TextConverter.Format(cjcUnit.ConvertFromCelsius(oldCJCUnit.ConvertToCelsius(Double.Parse(txtCJCValue.Text))), tempDecimals);
                }
            }
        }
        #endregion
    }
}
