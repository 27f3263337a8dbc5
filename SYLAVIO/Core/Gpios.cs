namespace SYLAVIO.Core
{
    /// <summary>
    /// The main board's GPIO pins the program drives.
    /// </summary>
    public static class Gpios
    {
        /// <summary>
        /// The BLE module's wake pin: high wakes the module, low lets it sleep.
        /// </summary>
        public const int BLUETOOTH_WAKE = 12;

        /// <summary>
        /// The BLE module's mode pin: low for commands (CMD), high for the data link to the app (MLDP).
        /// </summary>
        public const int BLUETOOTH_COMM_CONFIG = 13;
    }
}
