using System;

namespace SYLAVIO.Core.ControllerCalibration
{
    /// <summary>
    /// The temperature-field correction of the high-temperature block: at each set point the low,
    /// middle and high heater outputs.
    /// </summary>
    public class TemperatureField_UHCalibrationData : ControllerCalibrationData
    {
        public TemperatureField_UHCalibrationData(ushort unitId, float[] calPoints, float[] vol, float[] vom, float[] voh, DateTime date)
            : base(unitId, calPoints, calPoints, date)
        {
            VOL = vol;
            VOM = vom;
            VOH = voh;
        }

        public float[] VOL { get; private set; }

        public float[] VOM { get; private set; }

        public float[] VOH { get; private set; }

        public float EnvironmentTemperature { get; set; }
    }
}
