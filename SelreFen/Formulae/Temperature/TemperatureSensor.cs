using System;
using SelreFen.Application.Core;

namespace SelreFen.Formulae.Temperature
{
    /// <summary>
    /// A temperature sensor: converts a temperature in °C into the sensor's electrical value
    /// (Ω or mV, ElectricalUnitId) and back, within TMin..TMax (°C) and EMin..EMax. A value
    /// outside the range throws ArgumentOutOfRangeException.
    /// </summary>
    public abstract class TemperatureSensor
    {
        /// <summary>0 °C in kelvin.</summary>
        protected const double ZeroCelsius = 273.15;

        protected TemperatureSensor(string name)
        {
            this.Name = name;
        }

        #region Properties
        public string Name { get; private set; }
        public abstract int ElectricalUnitId { get; }
        /// <summary>°C</summary>
        public double TMin { get; protected set; }
        /// <summary>°C</summary>
        public double TMax { get; protected set; }
        public double EMin { get; protected set; }
        public double EMax { get; protected set; }
        #endregion

        #region Methods
        /// <summary>
        /// The electrical value at tC °C.
        /// </summary>
        public abstract double ConvertToElectrical(double tC);

        /// <summary>
        /// The electrical value at tC °C with the reference junction at cjcC °C. Only a
        /// thermocouple depends on the reference junction; the others ignore it.
        /// </summary>
        public virtual double ConvertToElectrical(double tC, double cjcC)
        {
            return ConvertToElectrical(tC);
        }

        /// <summary>
        /// The temperature in °C at the electrical value e.
        /// </summary>
        public abstract double ConvertToTemperature(double e);

        /// <summary>
        /// Sets TMin..TMax (°C), and EMin..EMax to the lower and the higher of the electrical
        /// values at its ends, whether the value rises or falls with temperature.
        /// </summary>
        protected void SetLimits(double tMin, double tMax)
        {
            this.TMin = tMin;
            this.TMax = tMax;
            this.EMin = Math.Min(ConvertToElectrical(TMin), ConvertToElectrical(TMax));
            this.EMax = Math.Max(ConvertToElectrical(TMin), ConvertToElectrical(TMax));
        }

        protected void CheckTemperature(double tC)
        {
            if (double.IsNaN(tC) || tC < TMin - Tolerance(TMin, TMax) || tC > TMax + Tolerance(TMin, TMax))
                throw new ArgumentOutOfRangeException("tC", tC, string.Format("{0}: {1}~{2}", Name, TMin, TMax));
        }

        protected void CheckElectrical(double e)
        {
            if (double.IsNaN(e) || e < EMin - Tolerance(EMin, EMax) || e > EMax + Tolerance(EMin, EMax))
                throw new ArgumentOutOfRangeException("e", e, string.Format("{0}: {1}~{2}", Name, EMin, EMax));
        }

        /// <summary>
        /// Limits are shown and entered rounded, so a value at the rounded limit is still taken.
        /// </summary>
        private static double Tolerance(double min, double max)
        {
            return Math.Abs(max - min) * 1e-7;
        }

        /// <summary>
        /// Solves ConvertToElectrical(t) = e for t in TMin..TMax, for a sensor whose electrical
        /// value rises with temperature: Newton's method from the guess, falling back to
        /// bisection whenever a step leaves the bracket.
        /// </summary>
        protected double SolveTemperature(double e, double guess)
        {
            double lo = TMin, hi = TMax;
            double t = (guess > lo && guess < hi) ? guess : (lo + hi) / 2;
            for (int i = 0; i < 200; i++)
            {
                double f = ConvertToElectrical(t) - e;
                if (f == 0)
                    break;
                if (f < 0)
                    lo = t;
                else
                    hi = t;
                double h = Math.Max(1e-6, Math.Abs(t) * 1e-9);
                double slope = (ConvertToElectrical(Math.Min(t + h, TMax)) - ConvertToElectrical(Math.Max(t - h, TMin))) / (Math.Min(t + h, TMax) - Math.Max(t - h, TMin));
                double next = t - f / slope;
                if (double.IsNaN(next) || slope <= 0 || next <= lo || next >= hi)
                    next = (lo + hi) / 2;
                if (Math.Abs(next - t) < 1e-10 || hi - lo < 1e-10)
                {
                    t = next;
                    break;
                }
                t = next;
            }
            return t;
        }

        /// <summary>
        /// A temperature given in the unit with the id unitId, in °C.
        /// </summary>
        protected static double ToCelsius(double value, int unitId)
        {
            return TemperatureUnit.ConvertToCelsius(value, Unit.ParseText(unitId.ToString()) as TemperatureUnit);
        }
        #endregion
    
        /// <summary>
        /// The serial number of the sensor; null for a reference function.
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// The sensor library record the sensor was made from; null for a reference function.
        /// </summary>
        public object BindingSensorInfo { get; set; }
    }
}
