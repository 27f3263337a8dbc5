/*
 * Holds the paths, device type, pack options and firmware files an update works on, plus the three
 * results that ShowResult reports.
 */
namespace App.Updater
{
    /// <summary>
    /// What an update works on and what came of it.
    /// </summary>
    public class UpdateInfo
    {
        public string AppUserDataPath { get; set; }

        public string ServicePath { get; set; }

        public string AppHostProfile { get; set; }

        public DeviceType DeviceType { get; set; }

        public UpdateOptions Options { get; set; }

        /// <summary>
        /// A null or empty firmware name makes that board's step return None.
        /// </summary>
        public string FullFileNameFirmwareController { get; set; }

        public string FullFileNameFirmwareElectricity { get; set; }

        public UpdateResult AppUpdateResult { get; set; }

        public UpdateResult ControllerUpdateResult { get; set; }

        public UpdateResult ElectricityUpdateResult { get; set; }
    }
}
