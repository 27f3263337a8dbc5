using System;
using SelreFen.Formulae.Temperature.PRTS;

namespace SelreFen.Formulae.Temperature.RTDS
{
    /// <summary>
    /// A resistance thermometer on an official Callendar–Van Dusen curve, or a user sensor made
    /// from such a curve with its own R0: R(t) = R0 / R0(base) · R_base(t).
    /// </summary>
    public class RTD : CVDEquation
    {
        #region Official curves
        /// <summary>IEC 60751, α = 0.00385.</summary>
        public static readonly RTD Pt100_385 = new RTD("Pt100(385)", 100, 3.9083E-3, -5.775E-7, -4.183E-12, -200, 850);
        public static readonly RTD Pt200_385 = new RTD("Pt200(385)", 200, 3.9083E-3, -5.775E-7, -4.183E-12, -200, 850);
        public static readonly RTD Pt500_385 = new RTD("Pt500(385)", 500, 3.9083E-3, -5.775E-7, -4.183E-12, -200, 850);
        public static readonly RTD Pt1000_385 = new RTD("Pt1000(385)", 1000, 3.9083E-3, -5.775E-7, -4.183E-12, -200, 850);
        /// <summary>JIS C 1604-1989, α = 0.003916.</summary>
        public static readonly RTD Pt100_3916 = new RTD("Pt100(3916)", 100, 3.9739E-3, -5.870E-7, -4.4E-12, -200, 630);
        /// <summary>α = 0.003926.</summary>
        public static readonly RTD Pt100_3926 = new RTD("Pt100(3926)", 100, 3.9848E-3, -5.870E-7, -4.0E-12, -200, 630);

        private static readonly RTD[] officialRTDs = { Pt100_385, Pt200_385, Pt500_385, Pt1000_385, Pt100_3916, Pt100_3926 };
        #endregion

        private RTD(string name, double r0, double a, double b, double c, double tMin, double tMax)
            : base(name, r0, a, b, c, tMin, tMax)
        {
        }

        /// <summary>
        /// A user sensor (isUser) on the curve of baseRTD with its own R0.
        /// </summary>
        public RTD(RTD baseRTD, double r0, string name, string id, string sn, bool isUser)
            : base(name, r0, baseRTD.A, baseRTD.B, baseRTD.C, baseRTD.TMin, baseRTD.TMax)
        {
        }

        /// <summary>
        /// The official curve with this name, or null.
        /// </summary>
        public static RTD GetRTDByOfficialName(string officialName, bool ignoreCase)
        {
            return Array.Find(officialRTDs, r => string.Equals(r.Name, officialName,
                ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
        }
    }
}
