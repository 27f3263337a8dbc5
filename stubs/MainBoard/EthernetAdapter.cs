// Stand-in for the operating system's network adapter settings (on the device the adapter's TCP/IP
// keys, applied by rebinding the adapter). The adapter is this machine's: the first running adapter
// with an IPv4 address other than loopback (loopback when there is none), and its readings are this
// machine's. Settings made by the program are kept in Profiles/Network.ini and answered from there;
// they are never applied to this machine.
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using SelreFen.IO.Profile;
using SYLAVIO.Core;

namespace SelreFen.OS.Net
{
    /// <summary>
    /// The Ethernet adapter's settings.
    /// </summary>
    public static class EthernetAdapter
    {
        private const string Section = "Ethernet";

        private static string FileName
        {
            get { return Path.Combine(FilePath.Profiles, "Network.ini"); }
        }

        /// <summary>
        /// This machine's adapter.
        /// </summary>
        public static NetworkInterface Adapter
        {
            get
            {
                NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
                return adapters.FirstOrDefault(a => a.OperationalStatus == OperationalStatus.Up && a.NetworkInterfaceType != NetworkInterfaceType.Loopback && Unicast(a) != null)
                    ?? adapters.First(a => a.NetworkInterfaceType == NetworkInterfaceType.Loopback);
            }
        }

        /// <summary>
        /// The addresses come from a DHCP server: the adapter's own; false: the kept static ones. By
        /// default as the adapter is set.
        /// </summary>
        public static bool DhcpEnabled
        {
            get
            {
                string kept = Get("DHCP");
                return kept == string.Empty ? Adapter.GetIPProperties().GetIPv4Properties().IsDhcpEnabled : kept == "1";
            }
            set { Set("DHCP", value ? "1" : "0"); }
        }

        /// <summary>
        /// Setting an address, mask or gateway keeps it as a static one and switches DHCP off.
        /// </summary>
        public static string IPAddress
        {
            get { return Kept("IPAddress", Unicast(Adapter).Address.ToString()); }
            set { SetStatic("IPAddress", value); }
        }

        public static string SubnetMask
        {
            get { return Kept("SubnetMask", Unicast(Adapter).IPv4Mask.ToString()); }
            set { SetStatic("SubnetMask", value); }
        }

        public static string Gateway
        {
            get
            {
                GatewayIPAddressInformation gateway = Adapter.GetIPProperties().GatewayAddresses.FirstOrDefault(g => g.Address.AddressFamily == AddressFamily.InterNetwork);
                return Kept("Gateway", gateway == null ? "0.0.0.0" : gateway.Address.ToString());
            }
            set { SetStatic("Gateway", value); }
        }

        /// <summary>
        /// The adapter's MAC address, 00:11:22:33:44:55.
        /// </summary>
        public static string PhysicalAddress
        {
            get { return string.Join(":", Adapter.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")).DefaultIfEmpty("00:00:00:00:00:00")); }
        }

        private static UnicastIPAddressInformation Unicast(NetworkInterface adapter)
        {
            return adapter.GetIPProperties().UnicastAddresses.FirstOrDefault(u => u.Address.AddressFamily == AddressFamily.InterNetwork);
        }

        private static string Kept(string key, string adapterValue)
        {
            string kept = Get(key);
            return DhcpEnabled || kept == string.Empty ? adapterValue : kept;
        }

        private static void SetStatic(string key, string value)
        {
            Set(key, value);
            DhcpEnabled = false;
        }

        private static string Get(string key)
        {
            return File.Exists(FileName) ? new iProfile(FileName).GetValue(Section, key) : string.Empty;
        }

        private static void Set(string key, string value)
        {
            new iProfile(FileName).SetValue(Section, key, value);
        }
    }
}
