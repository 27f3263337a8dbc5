// Stand-in for the Bluetooth stack: its versions are the BtStackVersion and BtSdkVersion lines of
// MainBoard.ini (see MainBoardSettings); an empty value means the stack is not running. The radio's
// local name starts as the BtName line; the devices a search finds are the [BtDevices] lines
// (address=name), one every 300 ms, read when the search starts.
using System;
using System.Threading;
using SYLAVIO.Core.Platform;

namespace SYLAVIO.Wlan.BT.Lrd
{
    /// <summary>
    /// The Bluetooth stack.
    /// </summary>
    public class BT
    {
        private static readonly BT _entity = new BT();
        private int search;

        public static BT Entity
        {
            get { return _entity; }
        }

        private BT()
        {
            LocalName = MainBoardSettings.GetString("BtName", "SYLAVIO");
        }

        /// <summary>
        /// The stack's version and its SDK's version; empty when the stack is not running.
        /// </summary>
        public void GetStackVersions(ref string stackVersion, ref string sdkVersion)
        {
            stackVersion = MainBoardSettings.GetString("BtStackVersion", "2.1.0");
            sdkVersion = MainBoardSettings.GetString("BtSdkVersion", "1.4.2");
        }

        /// <summary>
        /// The radio is on.
        /// </summary>
        public bool RadioOn { get; private set; }

        /// <summary>
        /// The name other devices see.
        /// </summary>
        public string LocalName { get; set; }

        /// <summary>
        /// Switches the radio on or off; false when the stack is not running. Switching off ends a search.
        /// </summary>
        public bool SetRadio(bool on)
        {
            string stack = string.Empty, sdk = string.Empty;
            GetStackVersions(ref stack, ref sdk);
            if (sdk == string.Empty)
                return false;
            if (!on)
                StopDiscovery();
            RadioOn = on;
            return true;
        }

        /// <summary>
        /// Starts a search on a thread of its own: found is called for every device in reach, then
        /// finished, unless the search is stopped first. False while the radio is off.
        /// </summary>
        public bool StartDiscovery(Action<string, string> found, Action finished)
        {
            if (!RadioOn)
                return false;
            int id = Interlocked.Increment(ref search);
            var devices = MainBoardSettings.GetSection("BtDevices");
            new Thread(() =>
            {
                foreach (var device in devices)
                {
                    Thread.Sleep(300);
                    if (id != search)
                        return;
                    found(device.Key, device.Value);
                }
                if (id == search)
                    finished();
            }) { IsBackground = true }.Start();
            return true;
        }

        public void StopDiscovery()
        {
            Interlocked.Increment(ref search);
        }
    }
}
