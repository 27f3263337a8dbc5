/*
 * Drives the SCPI system, unit, password, registry, program and version commands through
 * ScpiDriver.Query and checks each effect twice: in the query reply, and in the program state it
 * should reach, such as DateTimeEx, the host profile, AuthorityManager or the input filter.
 * Refusals are read from the error queue of Listener.Entity. Most tests therefore call
 * ScpiDriver.ClearErrors first, so that an older entry cannot be taken for theirs. Each test
 * restores in finally what it changed, because settings, the clock offset and device overrides are
 * shared by every test in the process.
 */
using System;
using System.Windows.Forms;
using SelreFen.Application.Core;
using Stubs.Devices;
using SYLAVIO.Core;
using SYLAVIO.Core.Platform;
using SYLAVIO.Core.Settings;
using SYLAVIO.Module.Controller;
using SYLAVIO.Windows.ScreenLocker;
using Xunit;
using Listener = SelreFen.Protocols.SCPI.SCPICommandRegister.ScpiListener;

namespace SYLAVIO.Tests
{
    public class ScpiSystemTests
    {

        [Fact]
        public void TheDateAndTimeSetAreTheProgramsClockAndTheListsShowThem()
        {
            try
            {
                ScpiDriver.ClearErrors();
                ScpiDriver.Query("SYST:DATE 2027,3,4");
                Assert.Equal("2027,3,4", ScpiDriver.Query("SYST:DATE?"));
                ScpiDriver.Query("SYST:TIME 13,5,0");
                // Only hour and minute are compared, because the seconds keep running between the
                // set and the query.
                Assert.StartsWith("13,5,", ScpiDriver.Query("SYST:TIME?"));
                // DateTimeEx.Now carries the set date and time, so the lists printed from it
                // follow the SCPI clock rather than the machine's; seconds are again left out.
                Assert.StartsWith("2027-03-04 13:05:", DateTimeEx.ToDateTimeString(DateTimeEx.Now, " "));

                // A day that February lacks is refused: the command gives no reply, and the
                // refusal shows only as the next queued error.
                Assert.Null(ScpiDriver.Query("SYST:DATE 2027,2,30"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
                Assert.Null(ScpiDriver.Query("SYST:TIME 13,60,0"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
                // The refused date and time leave the earlier setting in place.
                Assert.Equal("2027,3,4", ScpiDriver.Query("SYST:DATE?"));
            }
            finally
            {
                // Zeroing the offset undoes both settings, so later tests read the machine clock
                // again.
                DateTimeEx.Offset = TimeSpan.Zero;
            }
        }

        [Fact]
        public void TheTimeFormatIsTheOneTheListsShow()
        {
            // An afternoon hour is chosen so that the 12-hour form has to show PM.
            DateTime dt = new DateTime(2027, 3, 4, 13, 5, 9);
            try
            {
                ScpiDriver.ClearErrors();
                // With the pair 0,2, a moment prints day first, then month and year, on a 12-hour
                // clock with AM or PM.
                ScpiDriver.Query("SYST:TIME:FORM 0,2");
                Assert.Equal("0,2", ScpiDriver.Query("SYST:TIME:FORM?"));
                Assert.Equal("04/03/2027 01:05:09 PM", DateTimeEx.ToDateTimeString(dt, " "));
                // The pair 1,3 is refused and, like every refusal here, only queues an error.
                Assert.Null(ScpiDriver.Query("SYST:TIME:FORM 1,3"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
            }
            finally
            {
                // The pair 1,0 gives the year-month-day, 24-hour form checked after the block, so
                // this restore is itself verified.
                ScpiDriver.Query("SYST:TIME:FORM 1,0");
            }
            Assert.Equal("2027-03-04 13:05:09", DateTimeEx.ToDateTimeString(dt, " "));
        }

        [Fact]
        public void TheKeyLockDropsTaps()
        {
            try
            {
                // ON and 0 are both accepted as values, and the query answers with 1 or 0.
                ScpiDriver.Query("SYST:KLOC ON");
                Assert.Equal("1", ScpiDriver.Query("SYST:KLOC?"));
                // One message is reused with two new filters, so the outcome depends only on the
                // shared lock state and not on any one filter instance.
                Message tap = Message.Create(IntPtr.Zero, 0x0201, IntPtr.Zero, IntPtr.Zero);
                // A true return from PreFilterMessage keeps the message from being dispatched, so
                // while locked the tap is dropped.
                Assert.True(new InputFilter().PreFilterMessage(ref tap));
                ScpiDriver.Query("SYST:KLOC 0");
                Assert.Equal("0", ScpiDriver.Query("SYST:KLOC?"));
                Assert.False(new InputFilter().PreFilterMessage(ref tap));
            }
            finally
            {
                // The lock is cleared directly, so a failed assertion inside the block cannot
                // leave input locked for later tests.
                Entity.Locked = false;
            }
        }

        [Fact]
        public void TheVolumeIsKeptAndAnOffAlarmBeeperGivesNoErrorBeep()
        {
            try
            {
                ScpiDriver.ClearErrors();
                ScpiDriver.Query("SYST:VOL 40");
                Assert.Equal("40", ScpiDriver.Query("SYST:VOL?"));
                ScpiDriver.Query("SYST:BEEP:ALAR OFF");
                // The beep count is taken after the alarm beeper is turned off. An unchanged count
                // after the refused 101 shows that a refusal then makes no error beep.
                int beeps = Sound.ErrorCount;
                Assert.Null(ScpiDriver.Query("SYST:VOL 101"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
                Assert.Equal(beeps, Sound.ErrorCount);
                // The refused 101 leaves 40 in place.
                Assert.Equal("40", ScpiDriver.Query("SYST:VOL?"));
            }
            finally
            {
                ScpiDriver.Query("SYST:BEEP:ALAR ON");
                // The volume is restored through Multimedia directly, at 100 percent.
                Multimedia.SetWaveOutVolumePercent(100);
            }
        }

        [Fact]
        public void SettingsAreKeptInTheHostProfileAndAnEmptyStabilityTimeIsRefused()
        {
            try
            {
                ScpiDriver.ClearErrors();
                ScpiDriver.Query("SYST:STAT 1");
                Assert.Equal("1", ScpiDriver.Query("SYST:STAT?"));
                ScpiDriver.Query("SYST:SCR 10");
                Assert.Equal("10", ScpiDriver.Query("SYST:SCR?"));
                ScpiDriver.Query("SYST:PASS:ENAB:TASK 1");
                Assert.Equal("1", ScpiDriver.Query("SYST:PASS:ENAB:TASK?"));
                // Auto ON reaches both the in-memory ControlConfigSettings flag and the host
                // profile, where it is stored as 1.
                ScpiDriver.Query("SYST:ERS:Auto ON");
                Assert.True(ControlConfigSettings.IsAutoExtRefSource);
                Assert.Equal("1", DRADETOHost.Get("IsAutoExtRefSource"));
                ScpiDriver.Query("SYST:STAB:TIME 30");
                Assert.Equal(30, SystemSettings.StabilityTime);
                // A stability time of 0 is refused, while 30 is taken.
                Assert.Null(ScpiDriver.Query("SYST:STAB:TIME 0"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
            }
            finally
            {
                ScpiDriver.Query("SYST:STAT 0");
                ScpiDriver.Query("SYST:SCR -1");
                ScpiDriver.Query("SYST:PASS:ENAB:TASK 0");
                ScpiDriver.Query("SYST:ERS:Auto OFF");
                // The stability time is written back to SystemSettings directly, as 60; the other
                // settings are restored through their commands.
                SystemSettings.StabilityTime = 60;
            }
        }

        [Fact]
        public void APasswordIsChangedOnlyWithTheRightOldOne()
        {
            // The stored value is a hash, so it is kept as it is and written back unchanged.
            string kept = AuthorityManager.DataPassword;
            try
            {
                ScpiDriver.ClearErrors();
                // The password is stored as the GetPasswordMD5 hash of the clear text. The test
                // therefore plants the hash of old, while the command takes clear text.
                AuthorityManager.DataPassword = AuthorityManager.GetPasswordMD5("old");
                // A wrong old password gives no reply and queues error 367.
                Assert.Null(ScpiDriver.Query("SYST:PASS:EDIT User,wrong,new"));
                Assert.StartsWith("367,", Listener.Entity.GetNextError());
                ScpiDriver.Query("SYST:PASS:EDIT User,old,new");
                // The queue then holds only the no-error entry, which shows that the right old
                // password was accepted.
                Assert.Equal("0,\"No error\"", Listener.Entity.GetNextError());
                Assert.Equal(AuthorityManager.GetPasswordMD5("new"), AuthorityManager.DataPassword);
            }
            finally
            {
                AuthorityManager.DataPassword = kept;
            }
        }

        [Fact]
        public void TheSystemUnitIsTheControllersAndAnotherUnitIsRefused()
        {
            try
            {
                DeviceSettings.Set("Simulation", "TimeScale", 0);
                ScpiDriver.ClearErrors();
                // Unit 2 is Fahrenheit, as the next check traces: the controller's internal
                // reference becomes BlockTemperature times 1.8 plus 32. For example, 25 gives 77,
                // compared to six decimal places.
                ScpiDriver.Query("UNIT:TEMP 2");
                Assert.Equal("2", ScpiDriver.Query("UNIT:TEMP?"));
                Assert.Equal(DeviceSimulator.BlockTemperature * 1.8 + 32, Controller.Entity.IntRefTemperature, 6);
                // The unit may also be given as its quoted symbol; K is stored as 3.
                ScpiDriver.Query("UNIT:TEMP \"K\"");
                Assert.Equal("3", ScpiDriver.Query("UNIT:TEMP?"));
                // A quoted symbol that is no temperature unit is refused with error 211.
                Assert.Null(ScpiDriver.Query("UNIT:TEMP \"mV\""));
                Assert.StartsWith("211,", Listener.Entity.GetNextError());
            }
            finally
            {
                // The unit lives in the host profile, so it is emptied there, and the overrides
                // set through DeviceSettings are dropped as well.
                DRADETOHost.Set("TemperatureUnit", string.Empty);
                DeviceSettings.ClearOverrides();
            }
        }

        [Fact]
        public void ARegistryValueIsSetReadAndDeleted()
        {
            ScpiDriver.ClearErrors();
            // The value is written as a DWord and read back as the quoted text of its number.
            ScpiDriver.Query("SYST:REG:DATA \"HKEY_CURRENT_USER\\SYLAVIOTests\",\"V\",\"7\",DWord");
            Assert.Equal("\"7\"", ScpiDriver.Query("SYST:REG:DATA? \"HKEY_CURRENT_USER\\SYLAVIOTests\",\"V\""));
            ScpiDriver.Query("SYST:REG:SAVE HKEY_CURRENT_USER");
            ScpiDriver.Query("SYST:REG:DEL \"HKEY_CURRENT_USER\\SYLAVIOTests\",\"V\"");
            // After the delete the queue is clean. Reading the deleted value then fails with no
            // reply and error 219.
            Assert.Equal("0,\"No error\"", Listener.Entity.GetNextError());
            Assert.Null(ScpiDriver.Query("SYST:REG:DATA? \"HKEY_CURRENT_USER\\SYLAVIOTests\",\"V\""));
            Assert.StartsWith("219,", Listener.Entity.GetNextError());
            // Passing false lets the cleanup pass even when the key is already gone.
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("SYLAVIOTests", false);
        }

        [Fact]
        public void AProgramRunsUntilItIsEnded()
        {
            ScpiDriver.ClearErrors();
            // The second argument is passed to the program; 30 keeps it alive well past the
            // checks.
            ScpiDriver.Query("PROG:RUN \"/bin/sleep\",\"30\"");
            Assert.Equal("1", ScpiDriver.Query("PROG:STAT? \"/bin/sleep\""));
            ScpiDriver.Query("PROG:EXIT \"/bin/sleep\"");
            // Status is asked once by full path and once by bare name, and both refer to the
            // started program.
            Assert.Equal("0", ScpiDriver.Query("PROG:STAT? \"sleep\""));
            Assert.Equal("0,\"No error\"", Listener.Entity.GetNextError());
            // A path that does not exist is refused with error 219.
            Assert.Null(ScpiDriver.Query("PROG:RUN \"/no/such/program\""));
            Assert.StartsWith("219,", Listener.Entity.GetNextError());
        }

        [Fact]
        public void TheVersionsComeFromTheAssemblyAndTheBoards()
        {
            try
            {
                ScpiDriver.ClearErrors();
                // The application version is the version of the assembly that holds
                // SCPI.SCPICommand.
                Assert.Equal(typeof(SCPI.SCPICommand).Assembly.GetName().Version.ToString(), ScpiDriver.Query("SYST:VERS? \"APPL\""));
                DeviceSettings.Set("Controller", "Firmware", "9.9.1");
                Assert.Equal("9.9.1", ScpiDriver.Query("SYST:VERS? \"CONTroller:FIRMware\""));
                // Without an argument every version is listed, each as name, comma, value and a
                // closing semicolon.
                Assert.Contains("CONTroller:FIRMware,9.9.1;", ScpiDriver.Query("SYST:VERS?"));
                // With the electric board marked offline, its hardware version cannot be read, and
                // the query fails with error 300.
                DeviceSettings.Set("Electric", "Online", 0);
                Assert.Null(ScpiDriver.Query("SYST:VERS? \"ElECtricity:HARDware\""));
                Assert.StartsWith("300,", Listener.Entity.GetNextError());
            }
            finally
            {
                DeviceSettings.ClearOverrides();
            }
        }

        [Fact]
        public void AStarPatternFindsAShortNameTwoFoldersDown()
        {
            // A fresh folder under the temp path keeps other files out of the search.
            string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(root, "a", "b"));
            System.IO.File.WriteAllText(System.IO.Path.Combine(root, "a", "b", "x.log"), "");
            try
            {
                // The log file lies two levels below the root, so the star pattern has to search
                // subfolders to find it.
                Assert.Single(SCPI.FileHelper.SearchFiles("*.log", root));
                Assert.Equal("x.log", SCPI.FileHelper.SearchFile("*.log", root).Name);
            }
            finally
            {
                System.IO.Directory.Delete(root, true);
            }
        }
    }
}
