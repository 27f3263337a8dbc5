// Stand-in for the Bluetooth stack: its versions are the BtStackVersion and BtSdkVersion lines of
// MainBoard.ini (see MainBoardSettings); an empty value means the stack is not running.
using SYLAVIO.Core.Platform;

namespace SYLAVIO.Wlan.BT.Lrd
{
    /// <summary>
    /// The Bluetooth stack.
    /// </summary>
    public class BT
    {
        private static readonly BT _entity = new BT();

        public static BT Entity
        {
            get { return _entity; }
        }

        private BT()
        {
        }

        /// <summary>
        /// The stack's version and its SDK's version; empty when the stack is not running.
        /// </summary>
        public void GetStackVersions(ref string stackVersion, ref string sdkVersion)
        {
            stackVersion = MainBoardSettings.GetString("BtStackVersion", "2.1.0");
            sdkVersion = MainBoardSettings.GetString("BtSdkVersion", "1.4.2");
        }
    }
}
