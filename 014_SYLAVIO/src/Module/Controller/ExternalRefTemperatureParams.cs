using SelreFen.Formulae.Temperature;

namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// The sensor of the external reference probe.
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
