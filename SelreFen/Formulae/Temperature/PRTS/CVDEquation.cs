using System;
using SelreFen.Application.Core;

namespace SelreFen.Formulae.Temperature.PRTS
{
    /// <summary>
    /// A platinum resistance thermometer after the Callendar–Van Dusen equation (IEC 60751):
    /// R(t) = R0·[1 + A·t + B·t² + C·(t − 100)·t³], the C term only below 0 °C.
    /// </summary>
    public class CVDEquation : TemperatureSensor
    {
        /// <summary>
        /// A user sensor with its own coefficients; tMin and tMax are in the unit unitId.
        /// </summary>
        public CVDEquation(string id, string sn, string name, string displayName, int unitId,
                           double R0, double A, double B, double C,
                           double eMin, double eMax, double tMin, double tMax)
            : base(name)
        {
            this.R0 = R0;
            this.A = A;
            this.B = B;
            this.C = C;
            this.EMin = eMin;
            this.EMax = eMax;
            this.TMin = ToCelsius(tMin, unitId);
            this.TMax = ToCelsius(tMax, unitId);
        }

        /// <summary>
        /// A curve over tMin..tMax °C; the electrical limits follow from the equation.
        /// </summary>
        protected CVDEquation(string name, double R0, double A, double B, double C, double tMin, double tMax)
            : base(name)
        {
            this.R0 = R0;
            this.A = A;
            this.B = B;
            this.C = C;
            SetLimits(tMin, tMax);
        }

        #region Properties
        public double R0 { get; private set; }
        public double A { get; private set; }
        public double B { get; private set; }
        public double C { get; private set; }

        public override int ElectricalUnitId
        {
            get { return ElectricUnit.Ohm.Id; }
        }
        #endregion

        #region Methods
        public override double ConvertToElectrical(double tC)
        {
            CheckTemperature(tC);
            double r = 1 + A * tC + B * tC * tC;
            if (tC < 0)
                r += C * (tC - 100) * tC * tC * tC;
            return R0 * r;
        }

        /// <summary>
        /// Above R0 the quadratic is solved directly; below it (C term) Newton's method refines
        /// that first guess.
        /// </summary>
        public override double ConvertToTemperature(double e)
        {
            CheckElectrical(e);
            double t = (B == 0) ? (e / R0 - 1) / A : (-A + Math.Sqrt(A * A - 4 * B * (1 - e / R0))) / (2 * B);
            if (e >= R0 && !double.IsNaN(t))
                return t;
            return SolveTemperature(e, t);
        }
        #endregion
    }
}
