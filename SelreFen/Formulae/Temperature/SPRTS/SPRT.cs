using System;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature.SERIES;

namespace SelreFen.Formulae.Temperature.SPRTS
{
    /// <summary>
    /// A standard platinum resistance thermometer after ITS-90: W = R/Rtp, W − Wr(T90) given by
    /// the deviation function of the sensor's sub-range, Wr by the reference functions.
    /// </summary>
    public class SPRT : TemperatureSensor
    {
        #region ITS-90 reference functions
        private const double Ttpw = 273.16;
        /// <summary>ln Wr = A0 + Σ Ai·[(ln(T90/273.16 K) + 1.5)/1.5]^i, 13.8033 K to 273.16 K.</summary>
        private static readonly PowerSeries A = new PowerSeries(13.8033, Ttpw,
            -2.13534729, 3.18324720, -1.80143597, 0.71727204, 0.50344027, -0.61899395, -0.05332322,
            0.28021362, 0.10715224, -0.29302865, 0.04459872, 0.11868632, -0.05248134);
        /// <summary>T90/273.16 K = B0 + Σ Bi·[(Wr^(1/6) − 0.65)/0.35]^i.</summary>
        private static readonly PowerSeries Bi = new PowerSeries(0, 1,
            0.183324722, 0.240975303, 0.209108771, 0.190439972, 0.142648498, 0.077993465, 0.012475611,
            -0.032267127, -0.075291522, -0.056470670, 0.076201285, 0.123893204, -0.029201193,
            -0.091173542, 0.001317696, 0.026025526);
        /// <summary>Wr = C0 + Σ Ci·[(T90/K − 754.15)/481]^i, 273.15 K to 1234.93 K.</summary>
        private static readonly PowerSeries Ci = new PowerSeries(273.15, 1234.93,
            2.78157254, 1.64650916, -0.13714390, -0.00649767, -0.00234444, 0.00511868, 0.00187982,
            -0.00204472, -0.00046122, 0.00045724);
        /// <summary>T90/K − 273.15 = D0 + Σ Di·[(Wr − 2.64)/1.64]^i.</summary>
        private static readonly PowerSeries Di = new PowerSeries(1, 4.3,
            439.932854, 472.418020, 37.684494, 7.472018, 2.920828, 0.005184, -0.963864, -0.188732,
            0.191203, 0.049025);
        #endregion

        #region Members
        private readonly double rtp;
        private readonly double w660;
        public double a { get; private set; }
        public double b { get; private set; }
        public double c { get; private set; }
        public double d { get; private set; }
        public double a4 { get; private set; }
        public double b4 { get; private set; }
        private readonly SPRT_LR_Type lrType;
        private readonly SPRT_HR_Type hrType;

        public double Rtp { get { return rtp; } }
        public double W660_323 { get { return w660; } }
        public SPRT_LR_Type LRType { get { return lrType; } }
        public SPRT_HR_Type HRType { get { return hrType; } }
        #endregion

        /// <summary>
        /// tMin and tMax are in the unit unitId; Rtp is the resistance at the triple point of
        /// water, W660_323 the sensor's W at 660.323 °C; a, b, c, d are the coefficients of the
        /// range above, a4 and b4 those of the range below the triple point of water.
        /// </summary>
        public SPRT(string id, string sn, string name, string displayName, int unitId,
                    double tMin, double tMax, double Rtp, double W660_323,
                    double a, double b, double c, double d, double a4, double b4,
                    SPRT_LR_Type lrType, SPRT_HR_Type hrType)
            : base(name)
        {
            this.rtp = Rtp;
            this.w660 = W660_323;
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
            this.a4 = a4;
            this.b4 = b4;
            this.lrType = lrType;
            this.hrType = hrType;
            SetLimits(ToCelsius(tMin, unitId), ToCelsius(tMax, unitId));
        }

        public override int ElectricalUnitId
        {
            get { return ElectricUnit.Ohm.Id; }
        }

        #region Methods
        /// <summary>
        /// The reference function Wr at tC °C.
        /// </summary>
        private static double ReferenceW(double tC)
        {
            double t90 = tC + ZeroCelsius;
            if (t90 < Ttpw)
                return Math.Exp(A.Evaluate((Math.Log(t90 / Ttpw) + 1.5) / 1.5));
            return Ci.Evaluate((t90 - 754.15) / 481);
        }

        /// <summary>
        /// The temperature in °C where the reference function is Wr.
        /// </summary>
        private static double ReferenceTemperature(double wr)
        {
            if (wr < 1)
                return Bi.Evaluate((Math.Pow(wr, 1.0 / 6) - 0.65) / 0.35) * Ttpw - ZeroCelsius;
            return Di.Evaluate((wr - 2.64) / 1.64);
        }

        /// <summary>
        /// W − Wr of this sensor at W.
        /// </summary>
        private double Deviation(double w)
        {
            double x = w - 1;
            if (w < 1)
                return lrType == SPRT_LR_Type.Range4 ? a4 * x + b4 * x * Math.Log(w) : 0;
            switch (hrType)
            {
                case SPRT_HR_Type.Range6:
                    return a * x + b * x * x + c * x * x * x + (w > w660 ? d * (w - w660) * (w - w660) : 0);
                case SPRT_HR_Type.Range7:
                    return a * x + b * x * x + c * x * x * x;
                case SPRT_HR_Type.Range8:
                case SPRT_HR_Type.Range9:
                    return a * x + b * x * x;
                case SPRT_HR_Type.Range10:
                case SPRT_HR_Type.Range11:
                    return a * x;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Solves W − ΔW(W) = Wr(T) for W; ΔW changes slowly with W, so the iteration
        /// W = Wr + ΔW(W) settles in a few steps. R = W·Rtp.
        /// </summary>
        public override double ConvertToElectrical(double tC)
        {
            CheckTemperature(tC);
            double wr = ReferenceW(tC);
            double w = wr;
            for (int i = 0; i < 50; i++)
            {
                double next = wr + Deviation(w);
                if (Math.Abs(next - w) < 1e-13)
                {
                    w = next;
                    break;
                }
                w = next;
            }
            return w * rtp;
        }

        /// <summary>
        /// W = R/Rtp, Wr = W − ΔW(W), then the inverse reference function; refined by Newton's
        /// method on the reference function, whose published inverse agrees to about 0.1 mK.
        /// </summary>
        public override double ConvertToTemperature(double e)
        {
            CheckElectrical(e);
            double w = e / rtp;
            double wr = w - Deviation(w);
            double t = ReferenceTemperature(wr);
            for (int i = 0; i < 5; i++)
            {
                double h = 1e-4;
                double slope = (ReferenceW(t + h) - ReferenceW(t - h)) / (2 * h);
                t -= (ReferenceW(t) - wr) / slope;
            }
            return t;
        }
        #endregion
    }
}
