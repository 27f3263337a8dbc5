using System;
using System.Linq;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.Formulae.Temperature.PRTS;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.Formulae.Temperature.TCS;
using Xunit;

namespace SYLAVIO.Tests
{
    public class ThermalCalculatorTests
    {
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
            TC tc = TC.InnerTCs.Single(t => t.Name == type);

            Assert.Equal(mV, tc.ConvertToElectrical(tC), 3);
            Assert.Equal(tC, tc.ConvertToTemperature(tc.ConvertToElectrical(tC)), 6);
        }

        [Fact]
        public void ThermocoupleColdJunctionIsCompensatedAndRangeIsKept()
        {
            double e = TC.K.ConvertToElectrical(100, 25);

            Assert.Equal(4.096 - 1.000, e, 3);
            Assert.Equal(100, TC.K.ConvertToTemperature(e, 25), 6);
            Assert.Equal(ElectricUnit.mV.Id, TC.K.ElectricalUnitId);
            // 54.5 mV is inside type K's range, but not once 25 °C at the junction is added.
            Assert.Throws<ArgumentOutOfRangeException>(() => TC.K.ConvertToTemperature(54.5, 25));
            Assert.Throws<ArgumentOutOfRangeException>(() => TC.T.ConvertToElectrical(401));
        }

        // IEC 60751 Pt100 table: 18.52 Ω at -200 °C, 60.26 Ω at -100 °C, 390.48 Ω at 850 °C.
        [Fact]
        public void Pt100FollowsCallendarVanDusenOnBothSidesOfZero()
        {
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
            RTD pt1000 = new RTD(RTD.GetRTDByOfficalName(RTD.Pt100_385.Name, false), 1000, "Probe", "id", "sn", true);
            CVDEquation cvd = new CVDEquation("id", "sn", "CVD", "CVD", TemperatureUnit.F.Id, 100, 3.9083E-3, -5.775E-7, -4.183E-12, 80, 180, -40, 392);

            Assert.Equal(1385.055, pt1000.ConvertToElectrical(100), 6);
            Assert.Null(RTD.GetRTDByOfficalName("Pt100(999)", false));
            Assert.Equal(-40, cvd.TMin, 9);
            Assert.Equal(200, cvd.TMax, 9);
            Assert.Equal(100, cvd.ConvertToTemperature(138.5055), 9);
        }

        // ITS-90 values of the reference function Wr at its defining fixed points.
        [Theory]
        [InlineData(-259.3467, 0.00119007)]
        [InlineData(-38.8344, 0.84414211)]
        [InlineData(29.7646, 1.11813889)]
        [InlineData(961.78, 4.28642053)]
        public void SprtWithoutDeviationFollowsTheReferenceFunction(double tC, double wr)
        {
            SPRT sprt = new SPRT("id", "sn", "SPRT", "SPRT", TemperatureUnit.C.Id, -259.3467, 961.78, 25, 3.376,
                                 0, 0, 0, 0, 0, 0, SPRT_LR_Type.None, SRPT_HR_Type.None);

            Assert.Equal(wr, sprt.ConvertToElectrical(tC) / 25, 8);
            Assert.Equal(tC, sprt.ConvertToTemperature(wr * 25), 3);
        }

        [Fact]
        public void SprtDeviationFunctionsApplyTheirSubRangeTerms()
        {
            SPRT reference = new SPRT("", "", "r", "r", TemperatureUnit.C.Id, -189.3442, 961.78, 25, 3.376, 0, 0, 0, 0, 0, 0, SPRT_LR_Type.None, SRPT_HR_Type.None);
            SPRT range6 = new SPRT("", "", "6", "6", TemperatureUnit.C.Id, -189.3442, 961.78, 25, 3.376, -2e-4, 3e-6, 1e-7, 5e-6, -1e-4, 2e-5, SPRT_LR_Type.Range4, SRPT_HR_Type.Range6);
            SPRT range7 = new SPRT("", "", "7", "7", TemperatureUnit.C.Id, -189.3442, 660.323, 25, 3.376, -2e-4, 3e-6, 1e-7, 5e-6, -1e-4, 2e-5, SPRT_LR_Type.Range4, SRPT_HR_Type.Range7);

            double w = range7.ConvertToElectrical(300) / 25, wr = reference.ConvertToElectrical(300) / 25;
            Assert.Equal(-2e-4 * (w - 1) + 3e-6 * Math.Pow(w - 1, 2) + 1e-7 * Math.Pow(w - 1, 3), w - wr, 12);
            w = range6.ConvertToElectrical(-100) / 25; wr = reference.ConvertToElectrical(-100) / 25;
            Assert.Equal(-1e-4 * (w - 1) + 2e-5 * (w - 1) * Math.Log(w), w - wr, 12);
            // The d term counts only above W(660.323 °C).
            Assert.Equal(range7.ConvertToElectrical(600), range6.ConvertToElectrical(600), 9);
            w = range6.ConvertToElectrical(900) / 25; wr = reference.ConvertToElectrical(900) / 25;
            Assert.Equal(-2e-4 * (w - 1) + 3e-6 * Math.Pow(w - 1, 2) + 1e-7 * Math.Pow(w - 1, 3) + 5e-6 * Math.Pow(w - 3.376, 2), w - wr, 12);
            Assert.Equal(900, range6.ConvertToTemperature(range6.ConvertToElectrical(900)), 6);
            Assert.Equal(0.01, range6.ConvertToTemperature(25), 5);
        }

        [Fact]
        public void ThermistorsFollowTheBetaAndSteinhartHartEquations()
        {
            NTC beta = new NTC("id", "sn", "NTC", "NTC", TemperatureUnit.F.Id, -40, 257, 10000, 77, 3950);
            // The usual published coefficients of a 10 kΩ (25 °C) thermistor.
            NTC_Steinhart_Hart2 sh = new NTC_Steinhart_Hart2("id", "sn", "SH", "SH", TemperatureUnit.C.Id, -40, 125, 1.129148E-3, 2.34125E-4, 8.76741E-8);

            Assert.Equal(10000, beta.ConvertToElectrical(25), 6);
            Assert.Equal(10000 * Math.Exp(3950 * (1 / 273.15 - 1 / 298.15)), beta.ConvertToElectrical(0), 6);
            Assert.Equal(0, beta.ConvertToTemperature(beta.ConvertToElectrical(0)), 9);
            Assert.Equal(beta.ConvertToElectrical(125), beta.EMin, 9);
            Assert.Equal(beta.ConvertToElectrical(-40), beta.EMax, 9);
            Assert.Equal(10000, sh.ConvertToElectrical(25), 0);
            Assert.Equal(25, sh.ConvertToTemperature(10000), 2);
            Assert.Equal(-20, sh.ConvertToTemperature(sh.ConvertToElectrical(-20)), 9);
            Assert.True(sh.EMin < sh.EMax);
        }

        #endregion
    }
}
