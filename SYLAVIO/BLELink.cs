using System;
using System.Threading;
using SelreFen.Protocols.SCPI;
using SYLAVIO.BTLE;
using SYLAVIO.Core.Settings;

namespace SYLAVIO
{
    /// <summary>
    /// Starts the BLE module and runs each line the connected app sends as a remote command, answering
    /// through the module.
    /// </summary>
    public static class BLELink
    {
        /// <summary>
        /// The line BLE's live-data timer sends; the table answers live data to DATA:LIVe? (GetLiveData).
        /// </summary>
        private const string LiveDataEcho = "DATA:LIVe:ECHO?";

        private static Thread starting;

        /// <summary>
        /// Brings the module up on its own thread (it takes some seconds), opened when the host profile's
        /// BLE feature is on (and the BLE profile's), else closed. A later call tries again when the module
        /// did not come up (e.g. its port was missing).
        /// </summary>
        public static void Start()
        {
            if (starting == null)
                BLE.Entity.OnReceivedDataChangedEvent += Execute;
            else if (starting.IsAlive || BLE.Entity.IsInitialize)
                return;
            bool enabled = DRADETOHost.Get("BLEEnable") != bool.FalseString;
            starting = new Thread(() => BLE.InitializeBLEModule(enabled)) { IsBackground = true, Name = "BLE" };
            starting.Start();
        }

        private static void Execute(string line)
        {
            if (line.Trim().Equals(LiveDataEcho, StringComparison.OrdinalIgnoreCase))
                line = "DATA:LIVe?";
            SCPICommandRegister.ScpiListener.Entity.Execute(line, BLE.Entity);
        }
    }
}
