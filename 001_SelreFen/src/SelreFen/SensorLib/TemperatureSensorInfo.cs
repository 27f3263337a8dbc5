using System;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib
{
    /// <summary>
    /// What the sensor library stores of every user sensor; the subclasses in
    /// SelreFen.SensorLib.Sensors add the coefficients of each kind. Temperatures are in the
    /// unit TemperatureUnitId.
    /// </summary>
    public class TemperatureSensorInfo
    {
        public Guid Id { get; set; }
        public SensorType Type { get; set; }
        public string Name { get; set; }
        public string SN { get; set; }
        public int TemperatureUnitId { get; set; }
        public double TMin { get; set; }
        public double TMax { get; set; }
        /// <summary>
        /// A probe that describes itself (smart probe); the user cannot change it.
        /// </summary>
        public bool IsReadOnly { get; set; }
    }
}
