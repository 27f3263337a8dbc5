/*
 * Checks system update and maintenance. App.Updater.exe runs as a separate process on a temporary
 * program folder, and SCPI commands sent through ScpiDriver refuse a missing pack, restore app
 * settings behind a password, set the USB identity and replace the boot program. Before a command
 * whose result is read from SYST:ERR?, the tests clear the error queue, so the answer concerns
 * only that command. The tests work on real files and processes, and the first one runs a shell
 * script made executable with chmod.
 */
using System.Diagnostics;
using System.IO;
using SYLAVIO.Apps.ThermalCalculator;
using SYLAVIO.Core;
using Xunit;

namespace SYLAVIO.Tests
{
    public class UpdaterTests
    {
        /// <summary>
        /// App.Updater.exe run on a program folder with a hand-made pack: the pack's files, language and
        /// controller firmware are taken, the log written, and the program started at boot starts again.
        /// </summary>
        [Fact]
        public void PackIsAppliedLoggedAndTheBootProgramStarts()
        {
            // The process id keeps the folder apart from other runs.
            string root = Path.Combine(Path.GetTempPath(), "UpdaterTest" + Process.GetCurrentProcess().Id);
            string program = Path.Combine(root, "program"), pack = Path.Combine(root, "pack");
            Directory.CreateDirectory(Path.Combine(program, "Profiles"));
            Directory.CreateDirectory(Path.Combine(program, "StartUp"));
            Directory.CreateDirectory(Path.Combine(pack, "Application/lang"));
            Directory.CreateDirectory(Path.Combine(pack, "Firmware"));
            // The updater is copied into the program folder and started from there, and the checks
            // below expect its changes in that folder.
            File.Copy("App.Updater.exe", Path.Combine(program, "App.Updater.exe"), true);
            File.WriteAllText(Path.Combine(program, "devices.ini"), "[Controller]\nUnit=C\n");
            File.WriteAllText(Path.Combine(program, "Profiles/DRADETOHost.txt"), "SerialNumber=42\n");
            File.WriteAllText(Path.Combine(program, "StartUp/old.lnk"), "Old.exe");
            // the program the device starts: here a script that leaves a mark
            File.WriteAllText(Path.Combine(program, "SYLAVIO.exe"), "#!/bin/sh\ntouch started\n");
            // Marks the script executable so that it can be started as a program.
            Process.Start("chmod", "+x \"" + Path.Combine(program, "SYLAVIO.exe") + "\"").WaitForExit();
            File.WriteAllText(Path.Combine(pack, "Application/lang/de-DE.xml"), "new");
            // devices.ini is expected to record 2.1.0, the version after the underscore in this
            // file name.
            File.WriteAllText(Path.Combine(pack, "Firmware/Controller_2.1.0.bin"), "firmware");
            // The Language option is expected to appear as a new line of the host profile, after
            // SerialNumber. The File option deletes old.txt.
            File.WriteAllText(Path.Combine(pack, "UpdateOptions.txt"), "Language=de-DE\nFile=DeleteFile,,old.txt\n");
            File.WriteAllText(Path.Combine(program, "old.txt"), "old");

            // The pack folder is the only argument, and the updater gets 60 s to finish.
            Process updater = Process.Start(new ProcessStartInfo(Path.Combine(program, "App.Updater.exe"), "\"" + pack + "\"") { UseShellExecute = false });
            Assert.True(updater.WaitForExit(60000));

            // Files under the pack's Application folder land at the program root.
            Assert.Equal("new", File.ReadAllText(Path.Combine(program, "lang/de-DE.xml")));
            Assert.Contains("Firmware=2.1.0", File.ReadAllText(Path.Combine(program, "devices.ini")));
            Assert.Equal(new[] { "SerialNumber=42", "Language=de-DE" }, File.ReadAllLines(Path.Combine(program, "Profiles/DRADETOHost.txt")));
            Assert.False(File.Exists(Path.Combine(program, "old.txt")));
            Assert.Contains("Update Completed", File.ReadAllText(Path.Combine(program, "Update.log")));
            // the update removed the old start-up link, so the device started the program again
            Assert.False(File.Exists(Path.Combine(program, "StartUp/old.lnk")));
            // The restarted program may lag behind the updater's exit, so the mark is polled for
            // up to 50 × 100 ms = 5 s.
            for (int i = 0; i < 50 && !File.Exists(Path.Combine(program, "started")); i++)
                System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(Path.Combine(program, "started")));
        }

        [Fact]
        public void UpdateOfAMissingPackIsRefused()
        {
            // A pack path that does not exist leaves error 293 in the queue.
            ScpiDriver.ClearErrors();
            ScpiDriver.Query("DIAG:SYST:UPDA \"/no/such/pack\"");
            Assert.StartsWith("293,", ScpiDriver.Query("SYST:ERR?"));
        }

        [Fact]
        public void FactoryRestorePutsTheAppsSettingsBackWithTheRightPasswordOnly()
        {
            // Program.Start brings the instrument up before the setting is changed. A wrong
            // password leaves error 367 and the setting untouched. The right password answers no
            // error and resets the name.
            Program.Start();
            ThermalSettings.SensorName = "changed";
            ScpiDriver.ClearErrors();
            ScpiDriver.Query("DIAG:SYST:REST Manufactor,wrong");
            Assert.StartsWith("367,", ScpiDriver.Query("SYST:ERR?"));
            Assert.Equal("changed", ThermalSettings.SensorName);

            ScpiDriver.Query("DIAG:SYST:REST Manufactor," + AuthorityManager.FacturerAdminPassword);
            Assert.Equal("0,\"No error\"", ScpiDriver.Query("SYST:ERR?"));
            Assert.NotEqual("changed", ThermalSettings.SensorName);
        }

        [Fact]
        public void UsbIdentityChosenIsTheOneRead()
        {
            // The identity set by name is read back as the pair 1209,0001.
            ScpiDriver.Query("DIAG:SYST:VPID TelveRia");
            Assert.Equal("1209,0001", ScpiDriver.Query("DIAG:SYST:VPID?"));
        }

        [Fact]
        public void ProgramStartedAtBootIsReplaced()
        {
            // Afterwards StartUp holds exactly one .lnk, and its text is the program that was
            // given.
            ScpiDriver.Query("DIAG:SYST:LNKR \"App.Updater.exe\"");
            string startUp = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "StartUp");
            Assert.Equal("App.Updater.exe", File.ReadAllText(Path.Combine(Assert.Single(Directory.GetFiles(startUp, "*.lnk")))));
        }
    }
}
