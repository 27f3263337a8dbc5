using Stubs.Devices;

namespace SYLAVIO.Module.Controller.LiveData
{
    /// <summary>
    /// Readings of the control board.
    /// </summary>
    public static class ControlRelatedData
    {
        /// <summary>
        /// Mains supply voltage in volts; NaN when the board gives none.
        /// </summary>
        public static float SupplyVoltage
        {
            get { return (float)DeviceSimulator.MainsVoltage; }
        }
    }
}
