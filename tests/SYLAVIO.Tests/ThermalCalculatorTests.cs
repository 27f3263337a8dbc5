/*
 * Exercises the thermal calculator: the app and its form driven through the FormDriver helpers,
 * the sensor picker, the stored settings, and the conversion formulae of thermocouples, resistance
 * thermometers, SPRTs and thermistors. Form tests first set the static ThermalSettings fields,
 * where iSensorType 0 gives a thermocouple (J, K) and 1 a resistance sensor (Pt100_385). They then
 * show a form, enter text into private controls found by name, and read the other fields back.
 * Because these settings are shared static state, each test sets what it relies on before opening
 * a form. The formula tests call the sensor objects directly and check values in both directions,
 * mostly as round trips.
 */
using System;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.Formulae.Temperature.PRTS;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using SYLAVIO.Apps.ThermalCalculator;
using SYLAVIO.Core;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using Xunit;
using static SYLAVIO.Tests.FormDriver;

namespace SYLAVIO.Tests
{
    public class ThermalCalculatorTests
    {
        #region Jobs (010-J1..J8)

        /// <summary>
        /// Stores type 0 with sensor J, then opens through the app. The WhenShown callback reads
        /// the fields while the form is up and closes it, so the values are copied to locals and
        /// asserted after Open returns. With the temperature at 0 °C the electrical field reads 0.
        /// </summary>
        [Fact]
        public void OpenShowsTheStoredTypeAndSensorAtZeroCelsius()
        {
            ThermalSettings.iSensorType = 0;
            ThermalSettings.SensorName = "J";
            string sensor = null, elec = null;
            WhenShown<ThermalCalculatorForm>(f =>
            {
                sensor = Field<ucListItem>(f, "liSensorType").TailText;
                elec = Field<ucTextBox>(f, "txtElecValue").Text;
                f.Close();
            });

            new ThermalCalculatorApp().Open();

            Assert.Equal("J", sensor);
            Assert.Equal("0", elec);
        }

        /// <summary>
        /// Starts from a thermocouple setting so that the restore shows. Afterwards the settings
        /// file holds type 1 with the Pt100_385 name, and GetSensor returns that very instance.
        /// </summary>
        [Fact]
        public void FactoryRestoreStoresRtdPt100()
        {
            ThermalSettings.iSensorType = 0;
            ThermalSettings.SensorName = "J";

            new ThermalCalculatorApp().FactoryRestore(Roles.SYLAVIO_USER);

            // Reads the file at FILEPATH rather than the static fields, so the check proves that
            // the restore reached the disk.
            JObject file = JObject.Parse(File.ReadAllText(ThermalSettings.FILEPATH));
            Assert.Equal(1, (int)file["iSensorType"]);
            Assert.Equal(RTD.Pt100_385.Name, (string)file["SensorName"]);
            Assert.Same(RTD.Pt100_385, ThermalSettings.GetSensor());
        }

        /// <summary>
        /// Starts from type 1. Choosing option 0 of the conversion-type row switches to type 0 and
        /// resets the sensor to K, the type 0 default, with the unit in mV and the cold-junction
        /// panel shown. Both values are also saved into ThermalSettings.
        /// </summary>
        [Fact]
        public void ConversionTypeResetsToTheTypeDefaultSensor()
        {
            ThermalSettings.iSensorType = 1;
            using (ThermalCalculatorForm form = ShownCalculator())
            {
                Field<ucListOptionsItem>(form, "liElecType").SelectedIndex = 0;

                Assert.Equal("K", Field<ucListItem>(form, "liSensorType").TailText);
                Assert.Equal("mV", Field<ucLabel>(form, "lblElecUnit").Text);
                Assert.True(Field<ucPanel>(form, "panelCJC").Visible);
                Assert.Equal(0, ThermalSettings.iSensorType);
                Assert.Equal("K", ThermalSettings.SensorName);
            }
        }

        [Fact]
        public void UserSensorPickedFromTheSensorLibraryIsUsedAndKeptForNextOpen()
        {
            // A CVD sensor in °C with R0 = 100.02 Ω. The random name suffix keeps it from clashing
            // with rows left by earlier runs in the shared sensor table.
            RTDCVDSensor stored = new RTDCVDSensor
            {
                Id = Guid.NewGuid(), Type = SensorType.RTDCVD, Name = "Probe " + Guid.NewGuid().ToString("N").Substring(0, 6),
                TemperatureUnitId = TemperatureUnit.C.Id, TMin = -50, TMax = 400,
                R0 = 100.02, A = 3.9083E-3, B = -5.775E-7, C = -4.183E-12, eMin = 80, eMax = 250
            };
            TableUUTSensor.AddSensor(stored);
            try
            {
                ThermalSettings.iSensorType = 1;
                using (ThermalCalculatorForm form = ShownCalculator())
                {
                    // Registered before the tap below opens the picker. The callback therefore
                    // runs once the picker shows, and it clicks the first row of the CVD list.
                    WhenShown<SensorSelectForm>(f =>
                    {
                        ucListBox cvds = Field<ucListBox>(f, "lbCVD");
                        // The sensor stored last is listed first.
                        cvds.OnItemClicked(new LBItem(cvds.GetData(0, 1)[0], Rectangle.Empty, null, null, null));
                    });
                    Tap(Field<ucListItem>(form, "liSensorType"));

                    Assert.Equal(stored.Name, Field<ucListItem>(form, "liSensorType").TailText);
                    // The temperature is still 0 °C, so the resistance shown is R0, 100.02, in
                    // ohms.
                    Assert.Equal("100.02", Field<ucTextBox>(form, "txtElecValue").Text);
                    Assert.Equal("Ω", Field<ucLabel>(form, "lblElecUnit").Text);
                }
                // A second form reads the sensor back from the settings, which proves the choice
                // was stored.
                using (ThermalCalculatorForm reopened = ShownCalculator())
                    Assert.Equal(stored.Name, Field<ucListItem>(reopened, "liSensorType").TailText);
            }
            finally
            {
                // Deletes the added row by its Id even when an assert fails, so the sensor table
                // is left as it was before the test.
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + TableUUTSensor.DBSource))
                using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM UUTSensor WHERE Id = @Id", conn))
                {
                    conn.Open();
                    cmd.Parameters.AddWithValue("@Id", stored.Id.ToString());
                    cmd.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void ThermocoupleListShowsTheConvertibleTypes()
        {
            // Builds the picker without showing it. The thermocouple list holds 8 types, and
            // clicking J sets Sensor to the TC.J instance and sets the result to OK.
            using (SensorSelectForm form = new SensorSelectForm(true))
            {
                ucListBox tcs = Field<ucListBox>(form, "lbTC");
                object j = tcs.GetData(0, tcs.TotalItemCount).Single(s => ((TC)s).Name == "J");
                tcs.OnItemClicked(new LBItem(j, Rectangle.Empty, null, null, null));

                Assert.Equal(8, tcs.TotalItemCount);
                Assert.Same(TC.J, form.Sensor);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        /// <summary>
        /// Type K at 100 °C gives 4.09623 mV with the junction at 0 °C. The °F field follows as 100
        /// × 9/5 + 32 = 212.
        /// </summary>
        [Fact]
        public void TemperatureEntryGivesTheThermocoupleEmf()
        {
            ThermalSettings.iSensorType = 0;
            ThermalSettings.SensorName = "K";
            using (ThermalCalculatorForm form = ShownCalculator())
            {
                Enter(Field<ucTextBox>(form, "txtTempCValue"), "100");

                Assert.Equal("4.09623", Field<ucTextBox>(form, "txtElecValue").Text);
                Assert.Equal("212", Field<ucTextBox>(form, "txtTempFValue").Text);
            }
        }

        /// <summary>
        /// 138.5055 Ω is the Pt100 value at 100 °C, so the form shows 100 °C and 100 + 273.15 =
        /// 373.15 K.
        /// </summary>
        [Fact]
        public void ElectricalEntryGivesTheTemperature()
        {
            ThermalSettings.iSensorType = 1;
            ThermalSettings.SensorName = RTD.Pt100_385.Name;
            using (ThermalCalculatorForm form = ShownCalculator())
            {
                Enter(Field<ucTextBox>(form, "txtElecValue"), "138.5055");

                Assert.Equal("100", Field<ucTextBox>(form, "txtTempCValue").Text);
                Assert.Equal("373.15", Field<ucTextBox>(form, "txtTempKValue").Text);
            }
        }

        /// <summary>
        /// A cold-junction entry re-runs whichever side was entered last. After a temperature of
        /// 100 °C, a junction of 25 °C recomputes the emf: 4.09623 − 3.09599 = 1.00024 mV is taken
        /// off for 25 °C. After an emf entry the emf stays and the temperature is recomputed
        /// instead, shown rounded to 4 places.
        /// </summary>
        [Fact]
        public void ColdJunctionEntryRepeatsTheLastConversion()
        {
            ThermalSettings.iSensorType = 0;
            ThermalSettings.SensorName = "K";
            using (ThermalCalculatorForm form = ShownCalculator())
            {
                Enter(Field<ucTextBox>(form, "txtTempCValue"), "100");
                Enter(Field<ucTextBox>(form, "txtCJCValue"), "25");
                Assert.Equal("3.09599", Field<ucTextBox>(form, "txtElecValue").Text);

                Enter(Field<ucTextBox>(form, "txtElecValue"), "4.096");
                Enter(Field<ucTextBox>(form, "txtCJCValue"), "0");
                Assert.Equal("4.096", Field<ucTextBox>(form, "txtElecValue").Text);
                Assert.Equal(Math.Round(TC.K.ConvertToTemperature(4.096), 4).ToString(), Field<ucTextBox>(form, "txtTempCValue").Text);
            }
        }

        /// <summary>
        /// The junction value is converted when its unit changes: 25 °C × 9/5 + 32 = 77, shown with
        /// four decimals.
        /// </summary>
        [Fact]
        public void ColdJunctionUnitConvertsTheValueThroughCelsius()
        {
            ThermalSettings.iSensorType = 0;
            using (ThermalCalculatorForm form = ShownCalculator())
            {
                Enter(Field<ucTextBox>(form, "txtCJCValue"), "25");
                // The callback taps the °F row of the radio list that the unit-label tap below
                // opens.
                WhenShown<RadioListForm>(f => Tap(f.Controls.OfType<ucPanel>().Single().Controls.OfType<ucListItem>().Single(r => r.HeadText == "°F")));
                Tap(Field<ucLabel>(form, "lblCJCUnit"));

                Assert.Equal("°F", Field<ucLabel>(form, "lblCJCUnit").Text);
                Assert.Equal("77.0000", Field<ucTextBox>(form, "txtCJCValue").Text);
            }
        }

        #endregion

        #region Rules and error paths of the calculator

        /// <summary>
        /// Sound.ErrorCount counts error beeps. It is read just before the entry, so exactly one
        /// new beep is expected. 54.5 mV with a 25 °C junction is out of range, so the temperatures
        /// keep 100 °C and 212 °F from the earlier entry.
        /// </summary>
        [Fact]
        public void EmfBeyondTheRangeOnceTheColdJunctionIsAddedBeepsAndKeepsTheTemperatures()
        {
            ThermalSettings.iSensorType = 0;
            ThermalSettings.SensorName = "K";
            using (ThermalCalculatorForm form = ShownCalculator())
            {
                Enter(Field<ucTextBox>(form, "txtTempCValue"), "100");
                Enter(Field<ucTextBox>(form, "txtCJCValue"), "25");
                int beeps = Sound.ErrorCount;

                Enter(Field<ucTextBox>(form, "txtElecValue"), "54.5");

                Assert.Equal(beeps + 1, Sound.ErrorCount);
                Assert.Equal("100", Field<ucTextBox>(form, "txtTempCValue").Text);
                Assert.Equal("212", Field<ucTextBox>(form, "txtTempFValue").Text);
            }
        }

        /// <summary>
        /// An unknown name falls back to the default of the stored type, as the same instance: K
        /// for type 0 and Pt100_385 for type 1.
        /// </summary>
        [Fact]
        public void StoredNameNotFoundGivesTheTypeDefault()
        {
            ThermalSettings.iSensorType = 0;
            ThermalSettings.SensorName = "No such sensor";
            Assert.Same(TC.K, ThermalSettings.GetSensor());
            ThermalSettings.iSensorType = 1;
            Assert.Same(RTD.Pt100_385, ThermalSettings.GetSensor());
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Shows the form modelessly, so the test can drive it while it stays open. The caller
        /// disposes it with using.
        /// </summary>
        private static ThermalCalculatorForm ShownCalculator()
        {
            ThermalCalculatorForm form = new ThermalCalculatorForm();
            form.Show();
            return form;
        }

        #endregion

        #region Formulae against published reference values

        // NIST Monograph 175 / IEC 60584-1 (ITS-90) table values, reference junction at 0 °C.
        [Theory]
        [InlineData("K", 100, 4.096)]
        [InlineData("K", -200, -5.891)]
        [InlineData("J", 760, 42.919)]
        [InlineData("T", -200, -5.603)]
        [InlineData("T", 400, 20.872)]
        [InlineData("E", 1000, 76.373)]
        [InlineData("N", 1300, 47.513)]
        [InlineData("R", 1664.5, 19.739)]
        [InlineData("S", 250, 1.874)]
        [InlineData("B", 1000, 4.834)]
        public void ThermocoupleEmfFollowsTheReferenceTables(string type, double tC, double mV)
        {
            // The round trip back to temperature must agree to 6 places, tighter than the 3-place
            // check against the table value.
            TC tc = TC.InnerTCs.Single(t => t.Name == type);

            Assert.Equal(mV, tc.ConvertToElectrical(tC), 3);
            Assert.Equal(tC, tc.ConvertToTemperature(tc.ConvertToElectrical(tC)), 6);
        }

        [Fact]
        public void ThermocoupleColdJunctionIsCompensatedAndRangeIsKept()
        {
            // A 25 °C junction takes E(25) off: 4.096 − 1.000 = 3.096 mV. Converting back with the
            // same junction returns 100 °C.
            double e = TC.K.ConvertToElectrical(100, 25);

            Assert.Equal(4.096 - 1.000, e, 3);
            Assert.Equal(100, TC.K.ConvertToTemperature(e, 25), 6);
            Assert.Equal(ElectricUnit.mV.Id, TC.K.ElectricalUnitId);
            // 54.5 mV is inside type K's range, but not once 25 °C at the junction is added.
            Assert.Throws<ArgumentOutOfRangeException>(() => TC.K.ConvertToTemperature(54.5, 25));
            // Type T stops at 400 °C, the top value among the table cases above, so 401 throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => TC.T.ConvertToElectrical(401));
            // Type B converts from 250 °C; its reference junction still sits near 0 °C.
            Assert.Equal(3.154, TC.B.ConvertToElectrical(800, 0), 3);
            // Type B still round-trips 800 °C with a 25 °C junction.
            Assert.Equal(800, TC.B.ConvertToTemperature(TC.B.ConvertToElectrical(800, 25), 25), 6);
        }

        // IEC 60751 Pt100 table: 18.52 Ω at -200 °C, 60.26 Ω at -100 °C, 390.48 Ω at 850 °C.
        [Fact]
        public void Pt100FollowsCallendarVanDusenOnBothSidesOfZero()
        {
            // R(100) = 100 × (1 + 100A + 10000B) = 100 × (1 + 0.39083 − 0.005775) = 138.5055 Ω.
            // Below zero the C term also counts. EMin and EMax are the resistances at −200 °C and
            // 850 °C, and 400 Ω lies above EMax, so converting it throws.
            RTD pt = RTD.Pt100_385;

            Assert.Equal(100, pt.ConvertToElectrical(0), 9);
            Assert.Equal(138.5055, pt.ConvertToElectrical(100), 9);
            Assert.Equal(60.2558, pt.ConvertToElectrical(-100), 4);
            Assert.Equal(18.5201, pt.EMin, 4);
            Assert.Equal(390.4811, pt.EMax, 4);
            Assert.Equal(100, pt.ConvertToTemperature(138.5055), 9);
            Assert.Equal(-100, pt.ConvertToTemperature(pt.ConvertToElectrical(-100)), 9);
            Assert.Throws<ArgumentOutOfRangeException>(() => pt.ConvertToTemperature(400));
        }

        [Fact]
        public void UserResistanceSensorsScaleTheirCurveAndTakeLimitsInTheirUnit()
        {
            // Scaling the Pt100 curve to a 1000 Ω base multiplies its resistances by 10: 138.5055
            // × 10 = 1385.055 Ω at 100 °C. An official name that is not known gives null.
            RTD pt1000 = new RTD(RTD.GetRTDByOfficialName(RTD.Pt100_385.Name, false), 1000, "Probe", "id", "sn", true);
            // The CVD limits are given in °F and read back in °C: −40 °F = −40 °C, and (392 − 32)
            // × 5/9 = 200 °C. Its coefficients equal Pt100's, so 138.5055 Ω converts to 100 °C.
            CVDEquation cvd = new CVDEquation("id", "sn", "CVD", "CVD", TemperatureUnit.F.Id, 100, 3.9083E-3, -5.775E-7, -4.183E-12, 80, 180, -40, 392);

            Assert.Equal(1385.055, pt1000.ConvertToElectrical(100), 6);
            Assert.Null(RTD.GetRTDByOfficialName("Pt100(999)", false));
            Assert.Equal(-40, cvd.TMin, 9);
            Assert.Equal(200, cvd.TMax, 9);
            Assert.Equal(100, cvd.ConvertToTemperature(138.5055), 9);
        }

        // ITS-90 values of the reference function Wr at its defining fixed points.
        [Theory]
        [InlineData(-259.3467, 0.00119007)]
        [InlineData(961.78, 4.28642053)]
        public void SprtWithoutDeviationFollowsTheReferenceFunction(double tC, double wr)
        {
            // With all deviation coefficients zero and no sub-ranges, W is the resistance over the
            // 25 Ω base. It must therefore equal the reference function Wr at both ends of the
            // range.
            SPRT sprt = new SPRT("id", "sn", "SPRT", "SPRT", TemperatureUnit.C.Id, -259.3467, 961.78, 25, 3.376,
                                 0, 0, 0, 0, 0, 0, SPRT_LR_Type.None, SPRT_HR_Type.None);

            Assert.Equal(wr, sprt.ConvertToElectrical(tC) / 25, 8);
            Assert.Equal(tC, sprt.ConvertToTemperature(wr * 25), 3);
        }

        [Fact]
        public void SprtDeviationFunctionsApplyTheirSubRangeTerms()
        {
            // With zero coefficients this sensor gives Wr at each temperature, so w − wr isolates
            // the deviation of the others.
            SPRT reference = new SPRT("", "", "r", "r", TemperatureUnit.C.Id, -189.3442, 961.78, 25, 3.376, 0, 0, 0, 0, 0, 0, SPRT_LR_Type.None, SPRT_HR_Type.None);
            SPRT range6 = new SPRT("", "", "6", "6", TemperatureUnit.C.Id, -189.3442, 961.78, 25, 3.376, -2e-4, 3e-6, 1e-7, 5e-6, -1e-4, 2e-5, SPRT_LR_Type.Range4, SPRT_HR_Type.Range6);
            SPRT range7 = new SPRT("", "", "7", "7", TemperatureUnit.C.Id, -189.3442, 660.323, 25, 3.376, -2e-4, 3e-6, 1e-7, 5e-6, -1e-4, 2e-5, SPRT_LR_Type.Range4, SPRT_HR_Type.Range7);

            // Range7 at 300 °C uses a(W−1) + b(W−1)² + c(W−1)³ with the first three coefficients.
            double w = range7.ConvertToElectrical(300) / 25, wr = reference.ConvertToElectrical(300) / 25;
            Assert.Equal(-2e-4 * (w - 1) + 3e-6 * Math.Pow(w - 1, 2) + 1e-7 * Math.Pow(w - 1, 3), w - wr, 12);
            // Below zero, Range4 uses the last two coefficients as a(W−1) + b(W−1)·lnW.
            w = range6.ConvertToElectrical(-100) / 25; wr = reference.ConvertToElectrical(-100) / 25;
            Assert.Equal(-1e-4 * (w - 1) + 2e-5 * (w - 1) * Math.Log(w), w - wr, 12);
            // The d term counts only above W(660.323 °C).
            Assert.Equal(range7.ConvertToElectrical(600), range6.ConvertToElectrical(600), 9);
            // At 900 °C range6 adds d(W − 3.376)², with d = 5e-6 and 3.376 the constructor's ninth
            // argument.
            w = range6.ConvertToElectrical(900) / 25; wr = reference.ConvertToElectrical(900) / 25;
            Assert.Equal(-2e-4 * (w - 1) + 3e-6 * Math.Pow(w - 1, 2) + 1e-7 * Math.Pow(w - 1, 3) + 5e-6 * Math.Pow(w - 3.376, 2), w - wr, 12);
            Assert.Equal(900, range6.ConvertToTemperature(range6.ConvertToElectrical(900)), 6);
            // A resistance equal to the 25 Ω base converts to 0.01 °C.
            Assert.Equal(0.01, range6.ConvertToTemperature(25), 5);
        }

        [Fact]
        public void ThermistorsFollowTheBetaAndSteinhartHartEquations()
        {
            // The beta sensor takes its reference point and limits in °F: 77 °F is 25 °C = 298.15
            // K, and −40..257 °F is −40..125 °C. R = 10000 × exp(3950 × (1/T − 1/298.15)), so
            // resistance falls as temperature rises. That puts EMin at 125 °C and EMax at −40 °C.
            NTC beta = new NTC("id", "sn", "NTC", "NTC", TemperatureUnit.F.Id, -40, 257, 10000, 77, 3950);
            // The usual published coefficients of a 10 kΩ (25 °C) thermistor.
            NTC_Steinhart_Hart2 sh = new NTC_Steinhart_Hart2("id", "sn", "SH", "SH", TemperatureUnit.C.Id, -40, 125, 1.129148E-3, 2.34125E-4, 8.76741E-8);

            Assert.Equal(10000, beta.ConvertToElectrical(25), 6);
            Assert.Equal(10000 * Math.Exp(3950 * (1 / 273.15 - 1 / 298.15)), beta.ConvertToElectrical(0), 6);
            Assert.Equal(0, beta.ConvertToTemperature(beta.ConvertToElectrical(0)), 9);
            Assert.Equal(beta.ConvertToElectrical(125), beta.EMin, 9);
            Assert.Equal(beta.ConvertToElectrical(-40), beta.EMax, 9);
            // The Steinhart-Hart sensor matches the nominal 10 kΩ at 25 °C only loosely, to 0 and
            // 2 places. It is held tightly only on its own round trip.
            Assert.Equal(10000, sh.ConvertToElectrical(25), 0);
            Assert.Equal(25, sh.ConvertToTemperature(10000), 2);
            Assert.Equal(-20, sh.ConvertToTemperature(sh.ConvertToElectrical(-20)), 9);
            Assert.True(sh.EMin < sh.EMax);
        }

        #endregion
    }
}
