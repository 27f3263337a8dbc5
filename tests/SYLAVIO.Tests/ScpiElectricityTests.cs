/*
 * Checks the electrical measurement commands against the simulated unit under test: channel item
 * selection, thermocouple and RTD set-up and readings, the 24 V loop supply, a HART transmitter
 * and the external reference probe. Expected values come from the simulator and the library's
 * sensor formulae, so each reading is compared to what the simulated temperature should produce.
 * Tests that change device settings clear the overrides in finally.
 */
using System.Globalization;
using SYLAVIO.Core.Settings;
using SYLAVIO.Module.Controller;
using SYLAVIO.Module.Electric;
using Stubs.Devices;
using Xunit;
using Listener = SelreFen.Protocols.SCPI.SCPICommandRegister.ScpiListener;

namespace SYLAVIO.Tests
{
    public class ScpiElectricityTests
    {

        /// <summary>
        /// Splits on commas with the invariant culture, as in the controller tests; a null reply
        /// throws.
        /// </summary>
        private static double[] Numbers(string reply)
        {
            return System.Array.ConvertAll(reply.Split(','), s => double.Parse(s, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ThermocoupleAndRTDReadTheSimulatedUnitUnderTest()
        {
            ScpiDriver.ClearErrors();
            // The simulated temperature of channel 0 is read first. In the MEAS:ELEC1? reply, the
            // second field is compared to it, the third is a code (11 here, 13 after the switch to
            // RTD), and the fourth is the electrical value.
            double t = DeviceSimulator.UUTTemperature(0);
            ScpiDriver.Query("SENS:ELEC:CHIT1 TC");
            ScpiDriver.Query("SENS:ELEC:TCCH1 \"K\",Auto,0");
            Assert.Equal("\"K\",Auto,0", ScpiDriver.Query("SENS:ELEC:TCCH1?"));
            Assert.StartsWith("TC,", ScpiDriver.Query("SENS:ELEC:CHIT?"));
            double[] tc = Numbers(ScpiDriver.Query("MEAS:ELEC1?"));
            Assert.Equal(t, tc[1], 1);
            Assert.Equal(11, tc[2]);
            // The expected electrical value is the type K conversion of t with the simulator's
            // ambient, compared to three decimals.
            Assert.Equal(SelreFen.Formulae.Temperature.TCS.TC.K.ConvertToElectrical(t, DeviceSimulator.Ambient), tc[3], 3);

            ScpiDriver.Query("SENS:ELEC:CHIT1 RTD");
            double[] rtd = Numbers(ScpiDriver.Query("MEAS:ELEC1?"));
            // After the switch to RTD, the fourth field is the simulated Pt100 resistance and the
            // temperature matches to two decimals. The RTD item's channel in group CHA is the same
            // object as Electricity.Entity.CHA. The queue must then hold no error, so every
            // command was accepted.
            Assert.Equal(13, rtd[2]);
            Assert.Equal(DeviceSimulator.Pt100Resistance(t), rtd[3], 3);
            Assert.Equal(t, rtd[1], 2);
            Assert.Same(Electricity.Entity.CHA, ElectricalChannel.GetChannel(ElectricalChannelItem.热电阻, Module.Electric.Enums.ChannelGroup.CHA));
            Assert.Equal("0,\"No error\"", Listener.Entity.GetNextError());
        }

        [Fact]
        public void ABadItemOrSensorIsRefused()
        {
            ScpiDriver.ClearErrors();
            // An unknown thermocouple type and an unknown RTD sensor are refused with -224. An
            // unknown channel item gives an error whose code is not checked.
            Assert.Null(ScpiDriver.Query("SENS:ELEC:TCCH2 \"Q\",Fixed,20"));
            Assert.StartsWith("-224,", Listener.Entity.GetNextError());
            Assert.Null(ScpiDriver.Query("SENS:ELEC:RTDC2 \"RTD\",\"no such sensor\",4"));
            Assert.StartsWith("-224,", Listener.Entity.GetNextError());
            Assert.Null(ScpiDriver.Query("SENS:ELEC:CHIT2 Pressure"));
            Assert.NotEqual("0,\"No error\"", Listener.Entity.GetNextError());
        }

        [Fact]
        public void TheLoopSupplyIsSwitchedAndReadBack()
        {
            try
            {
                // The supply accepts both 1 and OFF and reads back as 1 or 0.
                ScpiDriver.Query("OUTP:24V 1");
                Assert.Equal("1", ScpiDriver.Query("OUTP:24V?"));
                Assert.True(Electricity.Entity.Supply24VEnabled);
                ScpiDriver.Query("OUTP:24V OFF");
                Assert.Equal("0", ScpiDriver.Query("OUTP:24V?"));
            }
            finally
            {
                DeviceSettings.ClearOverrides();
            }
        }

        [Fact]
        public void TheHartTransmitterIsFoundConnectedReadAndWritten()
        {
            try
            {
                ScpiDriver.ClearErrors();
                // With channel 1 set to HART, a search is started and DEVICES? lists what it
                // found. Only the first comma field of the process value reply is parsed and
                // compared to the simulated temperature.
                ScpiDriver.Query("SENS:ELEC:CHIT1 HART");
                ScpiDriver.Query("HART:SEARCH Start,0,3");
                Assert.Equal("1;0,9", ScpiDriver.Query("HART:DEVICES?"));
                ScpiDriver.Query("HART:CON 0");
                double[] pv = Numbers(ScpiDriver.Query("HART:ONLDEV:PROC:VAL? PV").Split(',')[0]);
                Assert.Equal(DeviceSimulator.UUTTemperature(0), pv[0], 2);
                ScpiDriver.Query("HART:ONLDEV:PAR \"Tag\",\"TT-202\"");
                Assert.Equal("TT-202", ScpiDriver.Query("HART:ONLDEV:PAR? \"Tag\""));
                // Writing URV this way is refused with -200. With HART switched off in the host
                // profile, DEVICES? answers null with 366. HARTEnable is set back to true in
                // finally.
                Assert.Null(ScpiDriver.Query("HART:ONLDEV:PAR \"URV\",5"));
                Assert.StartsWith("-200,", Listener.Entity.GetNextError());

                DRADETOHost.HARTEnable = false;
                Assert.Null(ScpiDriver.Query("HART:DEVICES?"));
                Assert.StartsWith("366,", Listener.Entity.GetNextError());
            }
            finally
            {
                DRADETOHost.HARTEnable = true;
                DeviceSettings.ClearOverrides();
            }
        }
    
        [Fact]
        public void APlainReferenceProbeIsStoredOnceAndReportedAgain()
        {
            try
            {
                ScpiDriver.ClearErrors();
                // The probe is set online with a serial number and restarted so the channel reads
                // them. The reply must name the serial with the PRT type and must match on a
                // second query.
                DeviceSettings.Set("ExternalProbe", "Online", 1);
                DeviceSettings.Set("ExternalProbe", "SN", "T-4711");
                ExternalReferenceChannel.Entity.RestartOnline();
                string first = ScpiDriver.Query("SENS:REF?");
                Assert.StartsWith("RTDCVD,", first);
                Assert.Contains(",PRT,T-4711,1,", first);
                Assert.Equal(first, ScpiDriver.Query("SENS:REF?"));
                Assert.Equal("0,\"No error\"", Listener.Entity.GetNextError());

                // Replacing the probe parameters with an NTC thermistor makes SENS:REF? fail with
                // 218 and exactly this message text.
                ExternalReferenceChannel.Entity.TemperatureParams = new ExternalRefTemperatureParams(new SelreFen.Formulae.Temperature.NTCS.NTC("0", "N-1", "NTC 10k", "NTC 10k", SelreFen.Application.Core.TemperatureUnit.C.Id, -50, 150, 10000, 25, 3950));
                Assert.Null(ScpiDriver.Query("SENS:REF?"));
                Assert.Equal("218,\"Execution Error;SENS:REF?\"", Listener.Entity.GetNextError());
            }
            finally
            {
                // Overrides are cleared before RestartOnline, so the restart reads the default
                // probe settings again.
                DeviceSettings.ClearOverrides();
                ExternalReferenceChannel.Entity.RestartOnline();
            }
        }
    
        [Fact]
        public void AllChannelsReadAndTheirRangesFollowTheSetUp()
        {
            ScpiDriver.ClearErrors();
            // An item set without a suffix applies to both channels. MEAS:AEL? holds one reading
            // per channel, separated by ';'. RANG2? Volt reports the Volt range even though the
            // channel is set to Current.
            ScpiDriver.Query("SENS:ELEC:CHANSITEM Current");
            Assert.Equal("Current,Current", ScpiDriver.Query("SENS:ELEC:CHIT?"));
            string[] all = ScpiDriver.Query("MEAS:AEL?").Split(';');
            Assert.Equal(2, all.Length);
            Assert.StartsWith("12,", all[1]);
            Assert.Equal("Current,-30,30,12;Current,-30,30,12", ScpiDriver.Query("MEAS:AEIN?"));
            Assert.Equal("-12,12,10", ScpiDriver.Query("SENS:ELEC:RANG2? Volt"));

            // The R0 comes back quoted. Traced: Pt100(385) changes by about 0.385 Ω per degree, so
            // an R0 one ohm high gives 1 / 0.385 ≈ 2.6, hence the check for more than 2 below the
            // simulated temperature. A negative R0 is refused with -222.
            ScpiDriver.Query("SENS:ELEC:RTDC:LRTD2 \"Pt100(385)\",101,3");
            Assert.Equal("\"Pt100(385)\",\"101\",3", ScpiDriver.Query("SENS:ELEC:RTDC2?"));
            Assert.Equal("-200,850,1", ScpiDriver.Query("SENS:ELEC:CHIN2?"));
            double[] rtd = Numbers(ScpiDriver.Query("MEAS:ELEC2?"));
            Assert.True(rtd[1] < DeviceSimulator.UUTTemperature(1) - 2, "an R0 of 101 reads about 2.6 degrees low");
            Assert.Null(ScpiDriver.Query("SENS:ELEC:RTDC:LRTD2 \"Pt100(385)\",-5,3"));
            Assert.StartsWith("-222,", Listener.Entity.GetNextError());
        }
    }
}
