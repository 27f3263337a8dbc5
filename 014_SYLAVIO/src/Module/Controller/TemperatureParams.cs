namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// The probe on a reference channel.
    /// </summary>
    public class TemperatureParams
    {
        public TemperatureParams(string sensorName)
        {
            SensorName = sensorName;
        }

        public string SensorName { get; private set; }
    }
}
