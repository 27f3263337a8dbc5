using SelreFen.Formulae.Temperature;

namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// The probe on the external reference input.
    /// </summary>
    public class ExternalRefTemperatureParams
    {
        public ExternalRefTemperatureParams(TemperatureSensor sensor)
        {
            Sensor = sensor;
        }

        public TemperatureSensor Sensor { get; private set; }

        public string SensorName
        {
            get { return Sensor.Name; }
        }
    }
}
