/*
 * Writes calibration tables to the controller and electric modules over CAL and DIAG SCPI
 * commands. It checks that they read back in the same form, that corrected readings follow them,
 * and that bad credentials or indices are refused. Each controller test clears all five controller
 * tables before and after, since a table left behind would correct the readings of the next test.
 * The temperature field calibration test runs the simulated block through its set points with
 * DeviceSimulator.Step, then saves what it measured as factory tables.
 */
using SYLAVIO.Core.ControllerCalibration;
using SYLAVIO.Module.Controller;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;
using SYLAVIO.UI.Setup.Service.ControllerCal;
using Stubs.Devices;
using Xunit;
using Listener = SelreFen.Protocols.SCPI.SCPICommandRegister.ScpiListener;

namespace SYLAVIO.Tests
{
    public class ScpiCalibrationTests
    {

        /// <summary>
        /// Writes null to each of the five controller tables, leaving no correction in force, so
        /// readings equal the raw ones.
        /// </summary>
        private static void ClearControllerTables()
        {
            foreach (string name in new[] { ControllerBoardCalibration.IndicationFactory, ControllerBoardCalibration.IndicationUser,
                ControllerBoardCalibration.SecondOrderFactory, ControllerBoardCalibration.FieldFactory, ControllerBoardCalibration.FieldUser })
                ControllerBoardCalibration.Write(name, null);
        }

        [Fact]
        public void AnIndicationTableReadsBackAndCorrectsTheReading()
        {
            ClearControllerTables();
            try
            {
                ScpiDriver.ClearErrors();
                // Record count before the write; one more record is expected afterwards.
                int records = int.Parse(ScpiDriver.Query("CAL:CONT:PER:COUN?"));
                // User, password, then a two-point table mapping raw 0 and 100 to 0.5 and 100.5; a
                // successful write answers nothing, hence null.
                Assert.Null(ScpiDriver.Query("CAL:CONT:DATA:IND:ABS User,000000,1,2,\"0,100\",\"0.5,100.5\",2026,12,1"));
                // The table reads back as the write's fields from the count on, joined with
                // commas.
                Assert.Equal("1,2,0,100,0.5,100.5,2026,12,1", ScpiDriver.Query("CAL:CONT:DATA:IND? User,000000"));
                // Both points add 0.5, so the corrected reading stands 0.5 above the raw one.
                Assert.Equal(0.5, Controller.Entity.IntRefTemperature - Controller.Entity.IntRefRawTemperature, 4);
                DeviceSettings.Set("Simulation", "TimeScale", 0);
                Controller.Entity.SetTargetValue(30);
                DeviceSimulator.Step(600);
                // After 600 steps toward 30, the corrected reading, the one being regulated, sits
                // at 30 within 0.01.
                Assert.Equal(30, Controller.Entity.IntRefTemperature, 2);
                Assert.Equal(records + 1, int.Parse(ScpiDriver.Query("CAL:CONT:PER:COUN?")));
                Assert.True(ControllerCalibrationSetting.UserCalibrated);

                // Taken with that table in force: the reading 50 was really 50.3.
                ScpiDriver.Query("CAL:CONT:DATA:IND:INCR User,000000,1,1,\"50\",\"50.3\",2026,12,2");
                // The reading 50 turns back into raw 49.5 through the table in force (50 - 0.5);
                // one point mapping 49.5 to 50.3 then replaces the two-point table.
                Assert.Equal("1,1,49.5,50.3,2026,12,2", ScpiDriver.Query("CAL:CONT:DATA:IND? User,000000"));
                // None of these commands queued an error.
                Assert.Equal("0,\"No error\"", Listener.Entity.GetNextError());
            }
            finally
            {
                Controller.Entity.SetMeasure();
                // Clears every setting override, the time scale set above included.
                DeviceSettings.ClearOverrides();
                ClearControllerTables();
            }
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            ClearControllerTables();
            ScpiDriver.ClearErrors();
            // The wrong password is refused with 367 for the controller indication write, the
            // electric write and the factory write alike.
            Assert.Null(ScpiDriver.Query("CAL:CONT:DATA:IND:ABS Manufactor,wrong,1,2,\"0,100\",\"1,101\",2026,12,1"));
            Assert.StartsWith("367,", Listener.Entity.GetNextError());
            Assert.Null(ScpiDriver.Query("CAL:ELEC:DATA User,wrong,17,1,1,\"4\",\"4.1\",2026,12,1"));
            Assert.StartsWith("367,", Listener.Entity.GetNextError());
            Assert.Null(ScpiDriver.Query("CAL:CONT:DATA:FACT:IND:ABS wrong,1,2,\"0,100\",\"1,101\",2026,12,1"));
            Assert.StartsWith("367,", Listener.Entity.GetNextError());
            // None of the refused writes took effect: the reading is still the raw one.
            Assert.Equal(Controller.Entity.IntRefRawTemperature, Controller.Entity.IntRefTemperature, 6);
        }

        [Fact]
        public void TheFactoryFieldTableIsKeptInTheFactoryRecordAndRestored()
        {
            ClearControllerTables();
            try
            {
                ScpiDriver.ClearErrors();
                // Factory field table: two points, 0 and 100 mapped to 0.2 and 100.2, each with a
                // further pair 0.9 and 1.1.
                ScpiDriver.Query("CAL:CONT:DATA:FIELD:ABS Manufactor,Manufactor,1,-35,140,2,\"0,100\",\"0.2,100.2\",\"1,0.9\",\"1,1.1\",2026,11,30");
                Assert.Equal("1,0,0,2,0,100,0.2,100.2,1,0.9,1,1.1,2026,11,30", ScpiDriver.Query("CAL:CONT:DATA:FIEL? Manufactor,Manufactor"));
                // The factory record, looked up by FactoryGuid, holds the same table.
                Assert.Contains("2,0,100,0.2,100.2,1,0.9,1,1.1,2026,11,30", ScpiDriver.Query("CAL:CONT:PER:INF? " + CalibrationDataInfo.FactoryGuid));

                ScpiDriver.Query("CAL:CONT:DATA:FIEL:INCR User,000000,1,22,1,\"100\",\"100.1\",2026,12,3");
                // The difference 0.1 is added to the factory value at 100, 100.2 + 0.1 = 100.3,
                // and the point keeps its pair 0.9 and 1.1.
                Assert.Equal("1,0,22,1,100,100.3,0.9,1.1,2026,12,3", ScpiDriver.Query("CAL:CONT:DATA:FIEL? User,000000"));
                // FRES 2 puts the factory field table back as the user one, as its two points 0
                // and 100 show.
                ScpiDriver.Query("CAL:CONT:FRES 2");
                Assert.StartsWith("1,0,0,2,0,100,", ScpiDriver.Query("CAL:CONT:DATA:FIEL? User,000000"));
                Assert.Equal("0,\"No error\"", Listener.Entity.GetNextError());
            }
            finally
            {
                ClearControllerTables();
            }
        }

        [Fact]
        public void TheSecondOrderTableCorrectsTheReading()
        {
            ClearControllerTables();
            try
            {
                // Three points where only the middle one is off: 50 reads 50.5, the ends stay
                // unchanged.
                ScpiDriver.Query("CAL:CONT:DATA:FACT:IND:ABS Manufactor,1,3,\"0,50,100\",\"0,50.5,100\",2026,12,1");
                double raw = Controller.Entity.IntRefRawTemperature;
                // The correction is the parabola through those points, zero at 0 and 100: at 50 it
                // gives 50 + 0.02 × 50 × (1 - 0.5) = 50.5.
                Assert.Equal(raw + 0.02 * raw * (1 - raw / 100), Controller.Entity.IntRefTemperature, 3);
            }
            finally
            {
                ClearControllerTables();
            }
        }

        [Fact]
        public void AnElectricalTableCorrectsTheReadingUntilPreset()
        {
            // Channel A measures mA on two wires for the length of the test.
            ElectricalChannel channel = ElectricalChannel.GetChannel(ElectricalChannelItem.电流测MA, ChannelGroup.CHA);
            Electricity.Entity.LoadChannels(channel, new mAParams(ChannelGroup.CHA, Wires.Two));
            try
            {
                ScpiDriver.ClearErrors();
                // Presetting table 17 first makes the reading taken next the uncorrected one.
                ScpiDriver.Query("CAL:ELEC:PRES 17");
                double before = channel.PV;
                // Table 17 maps 4 to 4.01 and 20 to 20.01, a constant offset of 0.01 that the
                // reading then carries.
                ScpiDriver.Query("CAL:ELEC:DATA User,000000,17,3,2,\"4,20\",\"4.01,20.01\",2026,12,1");
                Assert.Equal("3,2,4,20,4.01,20.01,2026,12,1", ScpiDriver.Query("CAL:ELEC:DATA? User,000000,17"));
                Assert.Equal(before + 0.01, channel.PV, 3);

                // A preset removes the table again: the reading returns to its earlier value and
                // reading the table fails with 260.
                ScpiDriver.Query("CAL:ELEC:PRES 17");
                Assert.Equal(before, channel.PV, 3);
                Assert.Null(ScpiDriver.Query("CAL:ELEC:DATA? User,000000,17"));
                Assert.StartsWith("260,", Listener.Entity.GetNextError());
                // Table index 300 is out of range, -222.
                Assert.Null(ScpiDriver.Query("CAL:ELEC:PRES 300"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
            }
            finally
            {
                Electricity.Entity.LoadChannels(ElectricalChannel.CHA_None, null);
            }
        }

        [Fact]
        public void TheTemperatureFieldCalibrationMeasuresItsSetPointsAndSavesTheFactoryTables()
        {
            ClearControllerTables();
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            try
            {
                ScpiDriver.ClearErrors();
                // Starting before set points are given fails as -200, execution error.
                Assert.Null(ScpiDriver.Query("DIAG:CONT:TEMP:STAR P1"));
                Assert.StartsWith("-200,", Listener.Entity.GetNextError());

                DeviceSettings.Set("ExternalProbe", "Online", 1);
                // The external probe reads 0.2 above the block, the error the calibration is to
                // find.
                DeviceSettings.Set("ExternalProbe", "Offset", 0.2);
                ScpiDriver.Query("DIAG:CONT:TEMP:RSET \"25,26\",\"0,1\"");
                ScpiDriver.Query("DIAG:CONT:TEMP:STAR P1");
                // Steps ten at a time while the run is Running, at most 120 times.
                for (int i = 0; i < 120 && TempFieldCalibrationMgr.Status == TempFieldCalStatus.Running; i++)
                    DeviceSimulator.Step(10);
                // The status ends with the last set point, 26.
                Assert.Equal("1,2,2,26", ScpiDriver.Query("DIAG:CONT:TEMP:QUER?"));

                string tables = ScpiDriver.Query("DIAG:CONT:TEMP:CALD?");
                string indication = tables.Split(';')[0];
                string[] values = indication.Split(',');
                // In the indication table fields 2 and 4 are the first raw and corrected values,
                // so their difference is the probe offset, 0.2.
                Assert.Equal(0.2, double.Parse(values[4]) - double.Parse(values[2]), 3);
                // CALS saves the measured tables: the indication table becomes the Manufactor one
                // and the factory record holds the whole CALD? answer.
                ScpiDriver.Query("DIAG:CONT:TEMP:CALS");
                Assert.Equal(indication, ScpiDriver.Query("CAL:CONT:DATA:IND? Manufactor,Manufactor"));
                Assert.Equal(tables, ScpiDriver.Query("CAL:CONT:PER:INF? " + CalibrationDataInfo.FactoryGuid));
                // With the saved table in force, internal and external readings agree within 0.01.
                Assert.Equal(Controller.Entity.ExtRefTemperature, Controller.Entity.IntRefTemperature, 2);
            }
            finally
            {
                Controller.Entity.SetMeasure();
                DeviceSettings.ClearOverrides();
                // The stored set points and run index are emptied so a later calibration starts
                // afresh.
                SYLAVIO.Core.Settings.DRADETOHost.Set("TempFieldSetpoints", string.Empty);
                SYLAVIO.Core.Settings.DRADETOHost.Set("TempFieldCalIndex", string.Empty);
                ClearControllerTables();
            }
        }
    }
}
