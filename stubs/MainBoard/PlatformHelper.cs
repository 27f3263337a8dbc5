// Stand-in for the main board's ADC driver: the four supply-rail channels read the voltages set in
// MainBoard.ini (see MainBoardSettings).
namespace SYLAVIO.Core.Platform
{
    /// <summary>
    /// The main-board ADC: channel 0 measures the 3.3 V rail, 1 the system (24 V) rail, 2 the 12 V
    /// rail and 3 the 5 V rail, in volts.
    /// </summary>
    public static class PlatformHelper
    {
        public static float ADCChannel0Voltage
        {
            get { return MainBoardSettings.GetFloat("Rail3V3", 3.3f); }
        }

        public static float ADCChannel1Voltage
        {
            get { return MainBoardSettings.GetFloat("Rail24V", 24f); }
        }

        public static float ADCChannel2Voltage
        {
            get { return MainBoardSettings.GetFloat("Rail12V", 12f); }
        }

        public static float ADCChannel3Voltage
        {
            get { return MainBoardSettings.GetFloat("Rail5V", 5f); }
        }
    }
}
