using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A unit of measure. Every unit has an Id that is unique over all kinds of units, so a stored
    /// or transmitted id finds its unit again.
    /// </summary>
    public abstract class Unit
    {
        protected Unit(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// Finds a unit by its id text (e.g. "13") or by its name (e.g. "mV"); null when none fits.
        /// </summary>
        public static Unit ParseText(string text)
        {
            if (text == null)
                return null;
            text = text.Trim();
            int id;
            bool isId = int.TryParse(text, out id);
            Unit[] units = { TemperatureUnit.C, TemperatureUnit.F, TemperatureUnit.K,
                ElectricUnit.V, ElectricUnit.mV, ElectricUnit.mA, ElectricUnit.Ohm };
            foreach (Unit unit in units)
            {
                if (isId ? unit.Id == id : unit.Name == text)
                    return unit;
            }
            return null;
        }

        /// <summary>
        /// Converts a value between two units of the same kind. Temperatures go through Celsius.
        /// </summary>
        public static double Convert(double value, Unit from, Unit to)
        {
            if (from == to)
                return value;
            if (from is TemperatureUnit && to is TemperatureUnit)
                return (to as TemperatureUnit).ConvertFromCelsius((from as TemperatureUnit).ConvertToCelsius(value));
            throw new InvalidOperationException(string.Format("Cannot convert {0} to {1}", from == null ? "null" : from.Name, to == null ? "null" : to.Name));
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
