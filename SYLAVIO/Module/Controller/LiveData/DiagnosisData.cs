using Stubs.Devices;

namespace SYLAVIO.Module.Controller.LiveData
{
    /// <summary>
    /// Readings of the board's self-diagnosis.
    /// </summary>
    public static class DiagnosisData
    {
        /// <summary>
        /// Mains frequency in hertz; NaN when the board gives none.
        /// </summary>
        public static float ACFrequency
        {
            get { return (float)DeviceSimulator.MainsFrequency; }
        }
    }
}
