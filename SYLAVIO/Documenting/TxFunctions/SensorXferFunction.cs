using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;

namespace SYLAVIO.Documenting.TxFunctions
{
    /// <summary>
    /// A temperature sensor's curve (RTD, thermocouple): the input is a temperature in the input
    /// range's unit, the output the sensor's resistance or emf.
    /// </summary>
    public class SensorXferFunction : TXferFunction
    {
        private readonly TemperatureSensor sensor;
        private readonly TemperatureUnit unit;

        public SensorXferFunction(TemperatureSensor sensor, Unit inputUnit)
        {
            this.sensor = sensor;
            this.unit = inputUnit as TemperatureUnit ?? TemperatureUnit.C;
        }

        public override string Name
        {
            get { return sensor.Name; }
        }

        public override double GetNominalOutput(TValue value)
        {
            return sensor.ConvertToElectrical(unit.ConvertToCelsius(value));
        }

        public override double GetNominalInput(TValue value)
        {
            return unit.ConvertFromCelsius(sensor.ConvertToTemperature(value));
        }
    }
}
