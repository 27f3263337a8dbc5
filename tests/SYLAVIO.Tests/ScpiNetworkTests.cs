/*
 * Checks the communication commands: Wi-Fi joining and addressing on a simulated module, Ethernet
 * addresses taken from this machine's adapter, the Bluetooth name and search, and the feature
 * switches kept in the host profile. Several tests read private static fields of SCPICommand by
 * reflection to see results the commands do not report. Each test switches radios off and puts
 * back settings in finally, so later tests start from the same state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using SYLAVIO.Core;
using SYLAVIO.Core.Settings;
using SYLAVIO.SCPI;
using Xunit;
using Listener = SelreFen.Protocols.SCPI.SCPICommandRegister.ScpiListener;

namespace SYLAVIO.Tests
{
    /// <summary>
    /// Wi-Fi on the WLAN stand-in (the networks of MainBoard.ini), Ethernet on this machine's adapter,
    /// the Bluetooth radio and the feature switches.
    /// </summary>
    public class ScpiNetworkTests
    {

        [Fact]
        public void WifiJoinsANetworkOfTheListOnlyWithItsPassword()
        {
            try
            {
                ScpiDriver.ClearErrors();
                // With the module on, SSID? ALL lists the known networks. A wrong password queues
                // 365 and leaves CONN? at 0. The right password with a security type connects, and
                // the address and signal strength then read back.
                ScpiDriver.Query("SYST:COMM:SOCK:WLAN ON");
                Assert.Equal("\"CalLab\",\"Workshop\"", ScpiDriver.Query("SYST:COMM:SOCK:WLAN:SSID? ALL"));
                ScpiDriver.Query("SYST:COMM:SOCK:WLAN:CONN \"CalLab\",\"wrong\"");
                Assert.StartsWith("365,", Listener.Entity.GetNextError());
                Assert.Equal("0", ScpiDriver.Query("SYST:COMM:SOCK:WLAN:CONN?"));
                ScpiDriver.Query("SYST:COMM:SOCK:WLAN:CONN \"CalLab\",\"calibrate123\",\"WPA2\"");
                Assert.Equal("1", ScpiDriver.Query("SYST:COMM:SOCK:WLAN:CONN?"));
                Assert.Equal("\"CalLab\"", ScpiDriver.Query("SYST:COMM:SOCK:WLAN:SSID?"));
                Assert.Equal("192.168.50.23", ScpiDriver.Query("SYST:COMM:SOCK:WLAN:ADDR?"));
                Assert.Equal("-48", ScpiDriver.Query("SYST:COMM:SOCK:WLAN:DBM?"));
            }
            finally
            {
                ScpiDriver.Query("SYST:COMM:SOCK:WLAN 0");
            }
        }

        [Fact]
        public void AStaticWifiAddressIsKeptAndABadOneRefused()
        {
            try
            {
                ScpiDriver.ClearErrors();
                ScpiDriver.Query("SYST:COMM:SOCK:WLAN 1");
                // Setting a fixed address turns DHCP off. An octet of 300 is refused with 363.
                ScpiDriver.Query("SYST:COMM:SOCK:WLAN:ADDR 172.16.0.9");
                Assert.Equal("0", ScpiDriver.Query("SYST:COMM:SOCK:WLAN:DHCP?"));
                Assert.Equal("172.16.0.9", ScpiDriver.Query("SYST:COMM:SOCK:WLAN:ADDR?"));
                ScpiDriver.Query("SYST:COMM:SOCK:WLAN:ADDR 172.16.0.300");
                Assert.StartsWith("363,", Listener.Entity.GetNextError());
            }
            finally
            {
                // DHCP is turned back on before the module goes off, because the module answers
                // nothing while off (error 364 in the next test).
                ScpiDriver.Query("SYST:COMM:SOCK:WLAN:DHCP 1");
                ScpiDriver.Query("SYST:COMM:SOCK:WLAN 0");
            }
        }

        [Fact]
        public void TheWifiModuleAnswersNothingWhileOffOrSwitchedOffAsAFeature()
        {
            try
            {
                ScpiDriver.ClearErrors();
                // With the module off, a query answers null with 364. With the WLAN feature
                // disabled, even switching the module on gives 366.
                Assert.Null(ScpiDriver.Query("SYST:COMM:SOCK:WLAN:ADDR?"));
                Assert.StartsWith("364,", Listener.Entity.GetNextError());
                ScpiDriver.Query("DIAG:FEAT:ENAB WLAN,0");
                ScpiDriver.Query("SYST:COMM:SOCK:WLAN 1");
                Assert.StartsWith("366,", Listener.Entity.GetNextError());
            }
            finally
            {
                ScpiDriver.Query("DIAG:FEAT:ENAB WLAN,1");
            }
        }

        [Fact]
        public void EthernetReadsThisMachinesAdapterAndKeepsAStaticAddress()
        {
            // Network.ini is deleted before and after the test, so no stored static address from
            // an earlier run decides the reply.
            string file = Path.Combine(FilePath.Profiles, "Network.ini");
            try
            {
                File.Delete(file);
                // Picks the first adapter that is up, is not loopback and has an IPv4 address.
                // First throws if the machine has no such adapter, which fails the test.
                NetworkInterface adapter = NetworkInterface.GetAllNetworkInterfaces().First(a => a.OperationalStatus == OperationalStatus.Up && a.NetworkInterfaceType != NetworkInterfaceType.Loopback && a.GetIPProperties().UnicastAddresses.Any(u => u.Address.AddressFamily == AddressFamily.InterNetwork));
                string address = adapter.GetIPProperties().UnicastAddresses.First(u => u.Address.AddressFamily == AddressFamily.InterNetwork).Address.ToString();
                Assert.Equal(address, ScpiDriver.Query("SYST:COMM:SOCK:ETH:ADDR?"));

                ScpiDriver.ClearErrors();
                // A static address reads back with DHCP at 0. DHCP ON brings back the adapter's
                // own address, and an address with only three parts is refused with -224.
                ScpiDriver.Query("SYST:COMM:SOCK:ETH:ADDR 10.9.8.7");
                Assert.Equal("10.9.8.7", ScpiDriver.Query("SYST:COMM:SOCK:ETH:ADDR?"));
                Assert.Equal("0", ScpiDriver.Query("SYST:COMM:SOCK:ETH:DHCP?"));
                ScpiDriver.Query("SYST:COMM:SOCK:ETH:DHCP ON");
                Assert.Equal(address, ScpiDriver.Query("SYST:COMM:SOCK:ETH:ADDR?"));
                ScpiDriver.Query("SYST:COMM:SOCK:ETH:ADDR 10.9.8");
                Assert.StartsWith("-224,", Listener.Entity.GetNextError());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheBluetoothNameIsKeptAndASearchFindsTheDevicesInReach()
        {
            try
            {
                ScpiDriver.Query("SYST:COMM:BLUE:NAM Cal1");
                Assert.Equal("Cal1", ScpiDriver.Query("SYST:COMM:BLUE:NAM?"));

                ScpiDriver.ClearErrors();
                // A search with the radio off queues 300.
                ScpiDriver.Query("SYST:COMM:BLUE:SEAR 1");
                Assert.StartsWith("300,", Listener.Entity.GetNextError());
                ScpiDriver.Query("SYST:COMM:BLUE 1");
                ScpiDriver.Query("SYST:COMM:BLUE:SEAR 1");
                // The search finishes on its own, so this polls the private searchState until it
                // returns to 0, for at most 50 × 100 ms. It then reads the private btDevices map,
                // keyed by device address, which must hold two entries.
                FieldInfo state = typeof(SCPICommand).GetField("searchState", BindingFlags.NonPublic | BindingFlags.Static);
                for (int i = 0; i < 50 && (byte)state.GetValue(null) != 0; i++)
                    Thread.Sleep(100);
                var devices = (Dictionary<string, string>)typeof(SCPICommand).GetField("btDevices", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Assert.Equal("Field printer", devices["00:1B:DC:0F:33:A8"]);
                Assert.Equal(2, devices.Count);
            }
            finally
            {
                // The radio is switched off and the name set back in finally.
                ScpiDriver.Query("SYST:COMM:BLUE 0");
                ScpiDriver.Query("SYST:COMM:BLUE:NAM SYLAVIO");
            }
        }

        [Fact]
        public void FeatureSwitchesAreKeptInTheHostProfile()
        {
            try
            {
                // Disabling HART by name clears DRADETOHost.HARTEnable. Feature 1 is HART, the
                // first of five in the full list. ENAB 0 without a name switches all five off, and
                // ENAB 1 in finally switches them all back on.
                ScpiDriver.Query("DIAG:FEAT:ENAB HART,0");
                Assert.False(DRADETOHost.HARTEnable);
                Assert.Equal("0", ScpiDriver.Query("DIAG:FEAT:ENAB? 1"));
                Assert.Equal("0,1,1,1,1", ScpiDriver.Query("DIAG:FEAT:ENAB?"));
                ScpiDriver.Query("DIAG:FEAT:ENAB 0");
                Assert.Equal("0,0,0,0,0", ScpiDriver.Query("DIAG:FEAT:ENAB? ALL"));
            }
            finally
            {
                ScpiDriver.Query("DIAG:FEAT:ENAB 1");
            }
        }
    }
}
