/*
 * Temperature units as fixed static instances, each converting to and from Celsius by a linear map
 * set by a scale and an offset. The static overloads only forward to the instance of the given
 * unit.
 */
using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Temperature units: Celsius, Fahrenheit and Kelvin.
    /// </summary>
    public class TemperatureUnit : Unit
    {
        public static readonly TemperatureUnit C = new TemperatureUnit(1, "°C", 1.0, 0.0);
        public static readonly TemperatureUnit F = new TemperatureUnit(2, "°F", 1.8, 32.0);
        public static readonly TemperatureUnit K = new TemperatureUnit(3, "K", 1.0, 273.15);

        // value = celsius * scale + offset
        private readonly double scale;
        private readonly double offset;

        private TemperatureUnit(int id, string name, double scale, double offset)
            : base(id, name)
        {
            this.scale = scale;
            this.offset = offset;
        }

        public double ConvertFromCelsius(double celsius)
        {
            // For example, 100 °C in F is 100 × 1.8 + 32 = 212.
            return celsius * scale + offset;
        }

        public double ConvertToCelsius(double value)
        {
            // This undoes ConvertFromCelsius; for example, 373.15 K gives (373.15 − 273.15) / 1 =
            // 100 °C. Scale is nonzero for all three units, so the division always has a divisor.
            return (value - offset) / scale;
        }

        public static double ConvertFromCelsius(double celsius, TemperatureUnit unit)
        {
            return unit.ConvertFromCelsius(celsius);
        }

        public static double ConvertToCelsius(double value, TemperatureUnit unit)
        {
            return unit.ConvertToCelsius(value);
        }
    }
}
