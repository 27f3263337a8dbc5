using System;
using SelreFen.Application.Core;

namespace SelreFen.Formulae.Temperature.NTCS
{
    /// <summary>
    /// A thermistor after the Steinhart–Hart equation 1/T = a + b·ln R + c·(ln R)³, T in kelvin.
    /// The resistance falls as the temperature rises, so EMin is R(TMax) and EMax is R(TMin).
    /// </summary>
    public class NTC_Steinhart_Hart2 : TemperatureSensor
    {
        private readonly double a;
        private readonly double b;
        private readonly double c;

        /// <summary>
        /// tMin and tMax are in the unit unitId.
        /// </summary>
        public NTC_Steinhart_Hart2(string id, string sn, string name, string displayName, int unitId,
                                   double tMin, double tMax, double a, double b, double c)
            : base(name)
        {
            this.a = a;
            this.b = b;
            this.c = c;
            SetLimits(ToCelsius(tMin, unitId), ToCelsius(tMax, unitId));
        }

        public override int ElectricalUnitId
        {
            get { return ElectricUnit.Ohm.Id; }
        }

        /// <summary>
        /// The cubic in ln R solved by Cardano's formula:
        /// y = (a − 1/T)/c, x = √((b/3c)³ + y²/4), ln R = ∛(x − y/2) − ∛(x + y/2).
        /// </summary>
        public override double ConvertToElectrical(double tC)
        {
            CheckTemperature(tC);
            double y = (a - 1 / (tC + ZeroCelsius)) / c;
            double x = Math.Sqrt(Math.Pow(b / (3 * c), 3) + y * y / 4);
            return Math.Exp(Cbrt(x - y / 2) - Cbrt(x + y / 2));
        }

        public override double ConvertToTemperature(double e)
        {
            CheckElectrical(e);
            double lnR = Math.Log(e);
            return 1 / (a + b * lnR + c * lnR * lnR * lnR) - ZeroCelsius;
        }

        private static double Cbrt(double v)
        {
            return v < 0 ? -Math.Pow(-v, 1.0 / 3) : Math.Pow(v, 1.0 / 3);
        }
    }
}
