// Stand-in for the Wi-Fi module's driver: its framework version is the WlanFrameworkVersion line of
// MainBoard.ini (see MainBoardSettings); an empty value means no driver is running.
using SYLAVIO.Core.Platform;

namespace SYLAVIO.Wlan.WIFI.Lrd
{
    /// <summary>
    /// The Wi-Fi driver.
    /// </summary>
    public class WLAN
    {
        private static readonly WLAN _entity = new WLAN();

        public static WLAN Entity
        {
            get { return _entity; }
        }

        private WLAN()
        {
        }

        /// <summary>
        /// Empty when the driver is not running.
        /// </summary>
        public string GetFrameworkVersion()
        {
            return MainBoardSettings.GetString("WlanFrameworkVersion", "3.5.1");
        }
    }
}
