/*
 * Drives the controller and electric boards through DIAG SCPI commands sent with ScpiDriver.Query,
 * then checks the answers, the SCPI error queue read through Listener.Entity.GetNextError, and the
 * state of Controller, Electricity and DeviceSimulator. A set command answers nothing, so a
 * refusal shows as a null from Query plus the next queued error code. Tests expecting a refusal
 * call ClearErrors first, so the code they read is the one just raised. Power, time scale and
 * settings changes are undone in finally, because the module singletons and settings are shared by
 * every test.
 */
using SYLAVIO.Core.Module;
using SYLAVIO.Module.Controller;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;
using Stubs.Devices;
using Xunit;
using Listener = SelreFen.Protocols.SCPI.SCPICommandRegister.ScpiListener;

namespace SYLAVIO.Tests
{
    public class ScpiBoardsTests
    {

        [Fact]
        public void ControllerSerialNumberIsKeptByTheBoard()
        {
            // The serial number set over SCPI is read back through the SCPI query and as the
            // board's raw answer to R:SN, so both paths see one stored value.
            ScpiDriver.Query("DIAG:CONT:IDN \"C-42\"");
            Assert.Equal("C-42", ScpiDriver.Query("DIAG:CONT:IDN?"));
            Assert.Equal("C-42", Controller.Entity.SendBoardCommand("R:SN"));
        }

        [Fact]
        public void FeRamBytesReadBackAsHexAndBase64WithTheirSum()
        {
            ScpiDriver.Query("DIAG:CONT:FRAM HEX,0,\"0A0B\"");
            // The answer is the data followed by the byte sum: 0x0A + 0x0B = 10 + 11 = 21.
            Assert.Equal("0A0B,21", ScpiDriver.Query("DIAG:CONT:FRAM? HEX,0,2"));
            ScpiDriver.Query("DIAG:CONT:FRAM B64,100,\"AQID\"");
            Assert.Equal("AQID,6", ScpiDriver.Query("DIAG:CONT:FRAM? B64,100,3"));
            // Bytes written as base64 at address 100 read back as hex 010203, so both encodings
            // address the same memory; the sum 1 + 2 + 3 = 6 is the same either way.
            Assert.Equal("010203,6", ScpiDriver.Query("DIAG:CONT:FRAM? HEX,100,3"));
        }

        [Fact]
        public void BadFeRamDataOrAddressIsRefused()
        {
            ScpiDriver.ClearErrors();
            // A non-hex digit in the data is refused with SCPI -220, parameter error.
            Assert.Null(ScpiDriver.Query("DIAG:CONT:FRAM HEX,0,\"0G\""));
            Assert.StartsWith("-220,", Listener.Entity.GetNextError());
            // A read from 8190 for 4 bytes is refused as -222, data out of range, rather than
            // answered short.
            Assert.Null(ScpiDriver.Query("DIAG:CONT:FRAM? HEX,8190,4"));
            Assert.StartsWith("-222,", Listener.Entity.GetNextError());
        }

        [Fact]
        public void ABoardSwitchedOffAnswersNothingAndStopsTheControl()
        {
            try
            {
                // A target is set first so the controller is controlling when its board goes off.
                Controller.Entity.SetTargetValue(40);
                ScpiDriver.ClearErrors();
                ScpiDriver.Query("DIAG:CONT:POW 0");
                Assert.False(Controller.Entity.IsControlling);
                // With the time scale at 0 the simulation does not run by itself, so the
                // temperature moves only through the Step call below.
                DeviceSettings.Set("Simulation", "TimeScale", 0);
                double before = DeviceSimulator.BlockTemperature;
                Controller.Entity.SetTargetValue(before + 20);
                DeviceSimulator.Step(30);
                // Even with a target 20 degrees above the block, 30 steps leave it within 1
                // degree, since the board is not driving it.
                Assert.True(DeviceSimulator.BlockTemperature < before + 1);
                // LOAD? still answers while the board is off, reading 0; once power returns it
                // reads 1.
                Assert.Equal("0", ScpiDriver.Query("DIAG:CONT:LOAD?"));
                // An identity query to the unpowered board gets no answer and queues error 300.
                Assert.Null(ScpiDriver.Query("DIAG:CONT:IDN?"));
                Assert.StartsWith("300,", Listener.Entity.GetNextError());
            }
            finally
            {
                // Power, measure mode and time scale are restored even when an assertion fails, so
                // later tests find a live board.
                ScpiDriver.Query("DIAG:CONT:POW 1");
                Controller.Entity.SetMeasure();
                DeviceSettings.Set("Simulation", "TimeScale", 1);
            }
            Assert.Equal("1", ScpiDriver.Query("DIAG:CONT:LOAD?"));
        }

        [Fact]
        public void RoomTemperatureAndRunInfoComeFromTheSimulation()
        {
            DeviceSettings.Set("Block", "Ambient", 21.5);
            try
            {
                Assert.Equal("21.5", ScpiDriver.Query("DIAG:CONT:ROOM?"));
                // The run info for index 1 ends with the same ambient that ROOM? reports.
                Assert.EndsWith(",21.5", ScpiDriver.Query("DIAG:CONT:RUN? 1"));
                // Its first field equals the board's raw answer to R:PV, fetched through the COMM
                // command.
                Assert.Equal(ScpiDriver.Query("DIAG:CONT:COMM \"R:PV\""), ScpiDriver.Query("DIAG:CONT:RUN? 1").Split(',')[0]);
                ScpiDriver.ClearErrors();
                // Index 7 is outside what RUN? takes and is refused as -222.
                Assert.Null(ScpiDriver.Query("DIAG:CONT:RUN? 7"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
            }
            finally
            {
                DeviceSettings.Set("Block", "Ambient", 23);
            }
        }

        [Fact]
        public void ComparisonResistorIsKeptByNameAndAnUnknownNameIsRefused()
        {
            ScpiDriver.Query("DIAG:CONT:COMP R100,100.012");
            Assert.Equal("100.012", ScpiDriver.Query("DIAG:CONT:COMP? R100"));
            ScpiDriver.ClearErrors();
            // An unknown resistor name gets no answer and error 272.
            Assert.Null(ScpiDriver.Query("DIAG:CONT:COMP? NoSuchResistor"));
            Assert.StartsWith("272,", Listener.Entity.GetNextError());
        }

        [Fact]
        public void RawCommandsGetTheBoardsAnswer()
        {
            // COMM returns the board's own answer text, here ERR for a command the board does not
            // know.
            Assert.Equal("ERR", ScpiDriver.Query("DIAG:CONT:COMM \"R:NOTHING\""));
            Assert.Equal(ElectricBoard.FirmwareVersion, ScpiDriver.Query("DIAG:ELEC:COMM \"R:FW\""));
        }

        [Fact]
        public void ElectricSerialNumberAndDateAreKeptAndABadDateIsRefused()
        {
            ScpiDriver.Query("DIAG:ELEC:IDN \"X1\"");
            Assert.Equal("X1", ScpiDriver.Query("DIAG:ELEC:IDN?"));
            // A date with slashes and unpadded parts is accepted and read back with dashes and
            // two-digit month and day.
            ScpiDriver.Query("DIAG:ELEC:MFRD 2024/3/5");
            Assert.Equal("2024-03-05", ScpiDriver.Query("DIAG:ELEC:MFRD?"));
            ScpiDriver.ClearErrors();
            // Text that is not a date is refused as -224, illegal parameter value.
            Assert.Null(ScpiDriver.Query("DIAG:ELEC:MFRD someday"));
            Assert.StartsWith("-224,", Listener.Entity.GetNextError());
        }

        [Fact]
        public void CategoryIsTheModulesAndAnUnknownOneIsRefused()
        {
            try
            {
                // Category 1 reads back over SCPI and is also set on the module as
                // ElectricCategory.Aux.
                ScpiDriver.Query("DIAG:ELEC:CAT 1");
                Assert.Equal("1", ScpiDriver.Query("DIAG:ELEC:CAT?"));
                Assert.Equal(ElectricCategory.Aux, Electricity.Entity.Category);
                ScpiDriver.ClearErrors();
                // Category 5 is refused as -224; category 0 is put back in finally.
                Assert.Null(ScpiDriver.Query("DIAG:ELEC:CAT 5"));
                Assert.StartsWith("-224,", Listener.Entity.GetNextError());
            }
            finally
            {
                ScpiDriver.Query("DIAG:ELEC:CAT 0");
            }
        }

        [Fact]
        public void ModuleSwitchedOffIsOffline()
        {
            try
            {
                // The power status reads 31 while the module is on; once it is off the same query
                // is refused with 300.
                Assert.Equal("31", ScpiDriver.Query("DIAG:ELEC:POWERSTATUS?"));
                // Channel 1 is set to TC before power goes off, so the measurement below has
                // fields to report as NaN.
                ScpiDriver.Query("SENS:ELEC:CHIT1 TC");
                ScpiDriver.Query("DIAG:ELEC:POW 0");
                Assert.False(Electricity.Entity.IsOnline);
                // the channel reads nothing: PV, signal and cold junction
                string[] reading = ScpiDriver.Query("MEAS:ELEC1?").Split(',');
                Assert.Equal(new[] { "NaN", "NaN", "NaN" }, new[] { reading[1], reading[3], reading[4] });
                // The PV query still answers while offline, with NaN in its second field.
                Assert.Equal("NaN", ScpiDriver.Query("MEAS:PV?").Split(',')[1]);
                ScpiDriver.ClearErrors();
                Assert.Null(ScpiDriver.Query("DIAG:ELEC:POWERSTATUS?"));
                Assert.StartsWith("300,", Listener.Entity.GetNextError());
            }
            finally
            {
                ScpiDriver.Query("DIAG:ELEC:POW 1");
            }
            Assert.True(Electricity.Entity.IsOnline);
        }

        [Fact]
        public void ItemDiagnosisTakesOnlyAnItemCode()
        {
            // Item code 81 reaches the board as it is, as its raw R:IDIAG answer shows, while 3 is
            // refused as -224.
            ScpiDriver.Query("DIAG:ELEC:IDI 81");
            Assert.Equal("81", ScpiDriver.Query("DIAG:ELEC:COMM \"R:IDIAG\""));
            ScpiDriver.ClearErrors();
            Assert.Null(ScpiDriver.Query("DIAG:ELEC:IDI 3"));
            Assert.StartsWith("-224,", Listener.Entity.GetNextError());
        }

        [Fact]
        public void SwitchActionsAreRecordedUntilCleared()
        {
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            try
            {
                // CHA_Switch is loaded with no parameters, so channel A becomes a switch channel
                // whose actions are recorded.
                SwitchChannel channel = (SwitchChannel)ElectricalChannel.CHA_Switch;
                Electricity.Entity.LoadChannels(channel, null);
                // The record is cleared before the contact is forced, so only the action caused
                // here is counted.
                ScpiDriver.Query("DIAG:ELEC:CLS:STAC1");
                // The contact is forced opposite to its present status, so the next step always
                // produces a change.
                DeviceSettings.Set("ChannelA", "Contact", channel.SwitchStatus == SwitchStatus.Close ? "Open" : "Closed");
                DeviceSimulator.Step(1);
                Assert.NotNull(channel.GetSwitchActionFirst().Unit);
                ScpiDriver.Query("DIAG:ELEC:CLS:STAC1");
                // After the clear, the first recorded action has no Unit, which shows the record
                // is empty.
                Assert.Null(channel.GetSwitchActionFirst().Unit);
            }
            finally
            {
                // Contact back to Auto, time scale to 1 and channel A to CHA_None, so later tests
                // get a running simulation and an empty channel.
                DeviceSettings.Set("ChannelA", "Contact", "Auto");
                DeviceSettings.Set("Simulation", "TimeScale", 1);
                Electricity.Entity.LoadChannels(ElectricalChannel.CHA_None, null);
            }
        }
    }
}
