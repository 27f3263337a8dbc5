// Stand-in for the Wi-Fi module's driver: its framework version is the WlanFrameworkVersion line of
// MainBoard.ini (see MainBoardSettings); an empty value means no driver is running. The networks in
// reach are the [WlanNetworks] lines of MainBoard.ini (SSID=password,dBm,DHCP address), read again at
// every scan and connect, so a user can add, drop or weaken one while the program runs. The module
// keeps its state (on/off, the network it is joined to, DHCP or the static addresses) while it runs.
using System.Linq;
using SYLAVIO.Core.Platform;

namespace SYLAVIO.Wlan.WIFI.Lrd
{
    /// <summary>
    /// The Wi-Fi driver.
    /// </summary>
    public class WLAN
    {
        private static readonly WLAN _entity = new WLAN();
        private string ssid;
        private string address = "0.0.0.0";
        private string mask = "255.255.255.0";
        private string gateway = "0.0.0.0";

        public static WLAN Entity
        {
            get { return _entity; }
        }

        private WLAN()
        {
            Dhcp = true;
        }

        /// <summary>
        /// Empty when the driver is not running.
        /// </summary>
        public string GetFrameworkVersion()
        {
            return MainBoardSettings.GetString("WlanFrameworkVersion", "3.5.1");
        }

        /// <summary>
        /// The radio is on.
        /// </summary>
        public bool Enabled { get; private set; }

        /// <summary>
        /// The addresses come from the network's DHCP server; false: the static ones.
        /// </summary>
        public bool Dhcp { get; set; }

        /// <summary>
        /// Switches the radio on; false when the driver is not running.
        /// </summary>
        public bool Open()
        {
            Enabled = GetFrameworkVersion() != string.Empty;
            return Enabled;
        }

        /// <summary>
        /// Switches the radio off, leaving the network.
        /// </summary>
        public void Close()
        {
            Enabled = false;
            ssid = null;
        }

        /// <summary>
        /// The SSIDs in reach; none while the radio is off.
        /// </summary>
        public string[] Scan()
        {
            return Enabled ? MainBoardSettings.GetSection("WlanNetworks").Select(n => n.Key).ToArray() : new string[0];
        }

        /// <summary>
        /// Leaves the current network and joins the one named; false when it is not in reach or the
        /// password is wrong.
        /// </summary>
        public bool Connect(string ssid, string password)
        {
            this.ssid = null;
            string[] network = Find(ssid);
            if (!Enabled || network == null || network[0] != password)
                return false;
            this.ssid = ssid;
            return true;
        }

        public void Disconnect()
        {
            ssid = null;
        }

        /// <summary>
        /// The network joined while it is in reach, else null.
        /// </summary>
        public string Ssid
        {
            get { return ssid != null && Find(ssid) != null ? ssid : null; }
        }

        /// <summary>
        /// The signal of the network joined in dBm; 0 when none.
        /// </summary>
        public int Rssi
        {
            get { return Ssid == null ? 0 : int.Parse(Find(ssid)[1]); }
        }

        public string Mac
        {
            get { return MainBoardSettings.GetString("WlanMac", "00:17:23:4E:21:07"); }
        }

        /// <summary>
        /// With DHCP the address the network gives (0.0.0.0 when none is joined); setting one keeps it
        /// as the static address and switches DHCP off.
        /// </summary>
        public string Address
        {
            get { return !Dhcp ? address : Lease ?? "0.0.0.0"; }
            set { address = value; Dhcp = false; }
        }

        public string Mask
        {
            get { return !Dhcp ? mask : Lease == null ? "0.0.0.0" : "255.255.255.0"; }
            set { mask = value; Dhcp = false; }
        }

        public string Gateway
        {
            get
            {
                string lease = Lease;
                return !Dhcp ? gateway : lease == null ? "0.0.0.0" : lease.Substring(0, lease.LastIndexOf('.')) + ".1";
            }
            set { gateway = value; Dhcp = false; }
        }

        // The address the DHCP server of the network joined gives, or null.
        private string Lease
        {
            get { return Ssid == null ? null : Find(ssid)[2]; }
        }

        // The password, dBm and DHCP address of a network in reach, or null.
        private static string[] Find(string ssid)
        {
            return MainBoardSettings.GetSection("WlanNetworks").Where(n => n.Key == ssid).Select(n => n.Value.Split(',').Select(v => v.Trim()).ToArray()).FirstOrDefault();
        }
    }
}
