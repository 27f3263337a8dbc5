using System;
using SelreFen.Application.Core;

namespace SelreFen.Formulae.Temperature.NTCS
{
    /// <summary>
    /// A thermistor after the β equation: R(T) = Rn·exp(B·(1/T − 1/Tn)), T in kelvin, Rn the
    /// resistance at the rated temperature Tn. The resistance falls as the temperature rises,
    /// so EMin is R(TMax) and EMax is R(TMin).
    /// </summary>
    public class NTC : TemperatureSensor
    {
        private readonly double rn;
        private readonly double tnK;
        private readonly double b;

        /// <summary>
        /// tMin, tMax and Tn are in the unit unitId.
        /// </summary>
        public NTC(string id, string sn, string name, string displayName, int unitId,
                   double tMin, double tMax, double Rn, double Tn, double B)
            : base(name)
        {
            this.rn = Rn;
            this.tnK = ToCelsius(Tn, unitId) + ZeroCelsius;
            this.b = B;
            SetLimits(ToCelsius(tMin, unitId), ToCelsius(tMax, unitId));
        }

        public override int ElectricalUnitId
        {
            get { return ElectricUnit.Ohm.Id; }
        }

        public override double ConvertToElectrical(double tC)
        {
            CheckTemperature(tC);
            return rn * Math.Exp(b * (1 / (tC + ZeroCelsius) - 1 / tnK));
        }

        public override double ConvertToTemperature(double e)
        {
            CheckElectrical(e);
            return 1 / (1 / tnK + Math.Log(e / rn) / b) - ZeroCelsius;
        }
    }
}
