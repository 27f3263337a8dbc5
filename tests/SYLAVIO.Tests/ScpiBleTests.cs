/*
 * Tests the program's BLE link and its SCPI BLE settings against a Python module script, which
 * reaches the program over a pty path and a phone over a loopback TCP port. BleModuleFixture
 * points the BLEPort and GpioFile settings at paths unique to this process and picks a free port.
 * It then starts the script, waits for the pty to appear, and calls BLELink.Start until the entity
 * reports it is initialized. Tests change settings through ScpiDriver.Query and act as the phone
 * through ConnectPhone, Read and Ask. All tests in the class share one fixture, so each test
 * restores what it changes in a finally block.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using SYLAVIO.BTLE;
using SYLAVIO.Core;
using Xunit;

namespace SYLAVIO.Tests
{
    /// <summary>
    /// Starts the BLE module stand-in (stubs/BLEModule) and the program's BLE link once for the tests.
    /// </summary>
    public class BleModuleFixture : IDisposable
    {
        /// <summary>
        /// The script's process; Dispose kills it and waits for it to exit.
        /// </summary>
        private readonly Process module;

        /// <summary>
        /// The stand-in's phone end, a free port of this run.
        /// </summary>
        public static int PhonePort { get; private set; }

        public BleModuleFixture()
        {
            // This run's own pty link, pin file and phone port (BLEPort and GpioFile are read at each use),
            // so that a stand-in a user or another run has going is left alone.
            // (Mono's configuration of the process, to which the settings are added.)
            object system = typeof(ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The settings added here go into the process's in-memory configuration, so later
            // reads of ConfigurationManager.AppSettings see them, including the one in Dispose.
            KeyValueConfigurationCollection settings = ((Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system)).AppSettings.Settings;
            settings.Add("BLEPort", "/tmp/ttyBLE." + Process.GetCurrentProcess().Id);
            settings.Add("GpioFile", "/tmp/SYLAVIO." + Process.GetCurrentProcess().Id + ".gpio");
            // Port 0 lets the system choose a free port; the listener stops right away so the
            // script can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            PhonePort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The path climbs five folders from the test assembly's folder to reach the stubs
            // folder.
            string script = Path.Combine(Path.GetDirectoryName(typeof(BleModuleFixture).Assembly.Location), "../../../../../stubs/BLEModule/ble_module.py");
            module = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" --port {1} --gpio {2} --phone {3}",
                Path.GetFullPath(script), settings["BLEPort"].Value, settings["GpioFile"].Value, PhonePort)) { UseShellExecute = false });
            // Waits up to 5 s (50 × 100 ms) for the script to create the pty.
            for (int i = 0; i < 50 && !File.Exists(settings["BLEPort"].Value); i++)
                Thread.Sleep(100);
            Thread.Sleep(500);
            // Start again until the module comes up: an earlier start (Program.Start) may have found no port.
            for (int i = 0; i < 300 && !BLE.Entity.IsInitialize; i++)
            {
                BLELink.Start();
                Thread.Sleep(100);
            }
            Thread.Sleep(1000);
        }

        public void Dispose()
        {
            module.Kill();
            module.WaitForExit();
            // Only the pin file is deleted here.
            File.Delete(ConfigurationManager.AppSettings["GpioFile"]);
        }
    }

    public class ScpiBleTests : IClassFixture<BleModuleFixture>
    {
        /// <summary>
        /// The credential part that every SYST:COMM:BLE:CONF set command carries before its key and
        /// value.
        /// </summary>
        private static readonly string Manufactor = "Manufactor," + AuthorityManager.FacturerAdminPassword;

        /// <summary>
        /// A phone on the stand-in's phone end: connects, waits for the module's CODE? and answers "@App".
        /// </summary>
        private static Socket ConnectPhone(bool handshake)
        {
            Socket phone = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            phone.Connect("127.0.0.1", BleModuleFixture.PhonePort);
            // The 100 ms timeout makes Receive throw regularly, so Read's loop can check its clock
            // even when nothing arrives.
            phone.ReceiveTimeout = 100;
            if (handshake)
            {
                // Waits up to 5 s for the prompt, then answers it.
                Assert.Contains("CODE?", Read(phone, 5000, "CODE?"));
                phone.Send(Encoding.UTF8.GetBytes("@App\r\n"));
                // Drains whatever follows the handshake, so that the next Ask reads only its own
                // reply.
                Thread.Sleep(500);
                Read(phone, 300, null);
            }
            return phone;
        }

        /// <summary>
        /// What the phone receives within the time, or until the text arrives or the link ends.
        /// </summary>
        private static string Read(Socket phone, int milliseconds, string until)
        {
            StringBuilder text = new StringBuilder();
            byte[] buffer = new byte[4096];
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds && (until == null || !text.ToString().Contains(until)))
            {
                try
                {
                    int count = phone.Receive(buffer);
                    // A count of 0 means the far end closed the link.
                    if (count == 0)
                        break;
                    text.Append(Encoding.UTF8.GetString(buffer, 0, count));
                }
                catch (SocketException)
                {
                }
            }
            return text.ToString();
        }

        private static string Ask(Socket phone, string line)
        {
            phone.Send(Encoding.UTF8.GetBytes(line + "\r\n"));
            // Returns the first reply line, waiting up to 3 s for its CRLF.
            return Read(phone, 3000, "\r\n").Trim();
        }

        [Fact]
        public void ASettingSetIsTheOneQueriedAndKept()
        {
            try
            {
                // A set command takes the credential, the key and then one or more values.
                ScpiDriver.Query("SYST:COMM:BLE:CONF " + Manufactor + ",PackSize,16");
                Assert.Equal("16", ScpiDriver.Query("SYST:COMM:BLE:CONF? PackSize"));
                Assert.Equal(16, BLE.Entity.SINGLE_PACKET_LENGTH);
                ScpiDriver.Query("SYST:COMM:BLE:CONF " + Manufactor + ",PC_4,BF3FBD80063F11E59E690002A5D5C504,12,14");
                Assert.Equal("BF3FBD80063F11E59E690002A5D5C504,12,14", ScpiDriver.Query("SYST:COMM:BLE:CONF? PC_4"));
                Assert.Equal("PC,BF3FBD80063F11E59E690002A5D5C504,12,14", BLESettingProfile.PC_4);
            }
            finally
            {
                // Restores the defaults that the other tests expect: 20 is checked in
                // AWrongPasswordOrABadValueIsRefused.
                BLESettingProfile.Set("PackSize", "20");
                BLESettingProfile.Set("PC_4", "PC,BF3FBD80063F11E59E690002A5D5C504,02,14");
            }
        }

        [Fact]
        public void AWrongPasswordOrABadValueIsRefused()
        {
            ScpiDriver.ClearErrors();
            // A wrong password gives error 367 and a PackSize of 0 gives 368; neither changes the
            // stored value of 20.
            ScpiDriver.Query("SYST:COMM:BLE:CONF Manufactor,wrong" + AuthorityManager.FacturerAdminPassword + ",PackSize,16");
            Assert.StartsWith("367,", ScpiDriver.Query("SYST:ERR?"));
            ScpiDriver.Query("SYST:COMM:BLE:CONF " + Manufactor + ",PackSize,0");
            Assert.StartsWith("368,", ScpiDriver.Query("SYST:ERR?"));
            Assert.Equal("20", ScpiDriver.Query("SYST:COMM:BLE:CONF? PackSize"));
            // a module command the module refuses, and an SS of other than 8 hex digits
            // (after the module's replies to earlier commands: a reply does not name its command)
            Thread.Sleep(1000);
            string sr = ScpiDriver.Query("SYST:COMM:BLE:CONF? SR"), ss = ScpiDriver.Query("SYST:COMM:BLE:CONF? SS");
            ScpiDriver.Query("SYST:COMM:BLE:CONF " + Manufactor + ",SR,zz");
            Assert.StartsWith("368,", ScpiDriver.Query("SYST:ERR?"));
            ScpiDriver.Query("SYST:COMM:BLE:CONF " + Manufactor + ",SS,C0");
            Assert.StartsWith("368,", ScpiDriver.Query("SYST:ERR?"));
            // Two queries joined by ';' are answered in one line joined by ';', and both values
            // must be unchanged.
            Assert.Equal(sr + ";" + ss, ScpiDriver.Query("SYST:COMM:BLE:CONF? SR;SYST:COMM:BLE:CONF? SS"));
        }

        [Fact]
        public void ThePhonesCommandsAreAnsweredOverBLE()
        {
            // The address is the one the module script reports.
            Assert.Equal("001EC0A1B2C3", BLE.Entity.BluetoothAddress);
            using (Socket phone = ConnectPhone(true))
            {
                Assert.Equal("App", BLE.Entity.ConnectedAPP);
                // in MLDP no module command goes out, so none is answered (not by an earlier command's reply)
                string sw;
                // While a phone is connected the module is in MLDP, so the version request returns
                // false.
                Assert.False(BLE.Entity.GetSwVersion(out sw));
                Assert.Equal(BLESettingProfile.PackSize.ToString(), Ask(phone, "SYST:COMM:BLE:CONF? PackSize"));
                Assert.Equal("0,\"No error\"", Ask(phone, "SYST:ERR?"));
                phone.Shutdown(SocketShutdown.Both);
            }
            // Waits up to 3 s after the shutdown for the link to report DisConnected.
            for (int i = 0; i < 30 && BLE.Entity.Status == ConnectionStatus.Connected; i++)
                Thread.Sleep(100);
            Assert.Equal(ConnectionStatus.DisConnected, BLE.Entity.Status);
        }

        [Fact]
        public void TheModuleGivesItsSoftwareVersionAndTakesHexBitmaps()
        {
            // Waits up to 3 s for the module to return to command mode after an earlier phone
            // leaves.
            for (int i = 0; i < 30 && BLE.Entity.Mode != WorkMode.CMD; i++)
                Thread.Sleep(100);
            string sw;
            Assert.True(BLE.Entity.GetSwVersion(out sw));
            Assert.Equal("1.33", sw);
            // 0xA0000000 and 0xC0000001 (the default SS): hex digits above 9, as SR,A0000000 and SS,C0000001
            try
            {
                Assert.True(BLE.Entity.SetFeatures(Feature.Central, Feature.AutoAdvertise));
                Assert.True(BLE.Entity.SetServices(Service.DeviceInformation, Service.Battery, Service.UserPrivate));
            }
            finally
            {
                // Restores the feature set the other tests run with.
                BLE.Entity.SetFeatures(Feature.AutoAdvertise, Feature.EnableMLDP, Feature.UARTFlowControl, Feature.iOSMode);
            }
        }

        [Fact]
        public void LiveDataReachesThePhoneOnceASecondUntilStopped()
        {
            using (Socket phone = ConnectPhone(true))
            {
                // Starts live upload every 1000 ms; 2.6 s of reading must contain at least two
                // "1.1.1," records.
                Assert.True(BLE.Entity.DataLiveUpLoadStatusChanged(true, 1000));
                string live = Read(phone, 2600, null);
                Assert.True(live.Split(new[] { "1.1.1," }, StringSplitOptions.None).Length - 1 >= 2, live);
                Assert.True(BLE.Entity.DataLiveUpLoadStatusChanged(false, 1000));
                // Drains anything already sent, then requires 1.5 s of silence.
                Thread.Sleep(300);
                Read(phone, 300, null);
                Assert.Equal(string.Empty, Read(phone, 1500, null));
                phone.Shutdown(SocketShutdown.Both);
            }
        }

        [Fact]
        public void WithBLEDisabledTheModuleSleepsAndTakesNoPhone()
        {
            try
            {
                // Enable set to 0 closes the module, so a phone that connects receives nothing,
                // not even the prompt.
                ScpiDriver.Query("SYST:COMM:BLE:CONF " + Manufactor + ",Enable,0");
                Assert.False(BLE.Entity.IsModuleOpened);
                Thread.Sleep(300);
                using (Socket phone = ConnectPhone(false))
                    Assert.Equal(string.Empty, Read(phone, 2500, null));
            }
            finally
            {
                ScpiDriver.Query("SYST:COMM:BLE:CONF " + Manufactor + ",Enable,1");
                Thread.Sleep(300);
            }
            Assert.True(BLE.Entity.IsModuleOpened);
        }

        [Fact]
        public void APhoneWithoutTheHandshakeIsDisconnected()
        {
            using (Socket phone = ConnectPhone(false))
            {
                // The awaited text never arrives, so the read lasts until the link ends or 25 s
                // pass; exactly 20 CODE? prompts must have arrived in that time.
                string text = Read(phone, 25000, "no such text");
                Assert.Equal(20, text.Split(new[] { "CODE?" }, StringSplitOptions.None).Length - 1);
            }
            for (int i = 0; i < 30 && BLE.Entity.Status == ConnectionStatus.Connected; i++)
                Thread.Sleep(100);
            Assert.Equal(ConnectionStatus.DisConnected, BLE.Entity.Status);
        }
    }
}
