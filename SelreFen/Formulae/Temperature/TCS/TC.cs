/*
 * Converts between temperature and emf for eight thermocouple types, each a static instance. Each
 * holds piecewise power series for E(t) and piecewise series for a first guess of t(E); type K
 * alone adds an exponential term. Emf is the one place the forward series are evaluated: the plain
 * forward conversion clamps to the type's limits before calling it, while reference-junction
 * compensation calls it directly. The inverse looks for a guess series, falls back to
 * straight-line interpolation over the emf limits, and passes the guess to SolveTemperature.
 * Limits and range checks come from the TemperatureSensor base through SetLimits, CheckTemperature
 * and CheckElectrical.
 */
using System;
using System.Collections.Generic;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature.SERIES;

namespace SelreFen.Formulae.Temperature.TCS
{
    /// <summary>
    /// A thermocouple after the ITS-90 reference functions (NIST Monograph 175, IEC 60584-1):
    /// E(t) in mV with the reference junction at 0 °C, t in °C. The published inverse functions
    /// give the first guess of t(E), which Newton's method then refines on E(t).
    /// </summary>
    public class TC : TemperatureSensor
    {
        #region Members
        /// <summary>
        /// The pieces of E(t) in ascending order of temperature. Emf clamps to the first piece's
        /// Lower and the last piece's Upper, so the array must stay sorted with no gap between
        /// pieces.
        /// </summary>
        private readonly PowerSeries[] emf;
        /// <summary>
        /// These pieces are used only for the starting guess. An emf that no piece accepts still
        /// converts, through the linear guess in ConvertToTemperature.
        /// </summary>
        private readonly PowerSeries[] inverse;
        /// <summary>
        /// Type K above 0 °C adds a0·exp(a1·(t − a2)²); null for the other types.
        /// </summary>
        private readonly double[] exponential;
        #endregion

        #region Reference functions
        /// <summary>
        /// TMin is 250 °C although the first emf piece starts at 0 °C. So the forward conversion is
        /// limited to 250..1820 °C, while Emf can still evaluate a reference junction below 250 °C.
        /// </summary>
        public static readonly TC B = new TC("B", 250, 1820,
            new PowerSeries[] {
                new PowerSeries(0, 630.615, 0, -0.246508183460E-03, 0.590404211710E-05, -0.132579316360E-08, 0.156682919010E-11, -0.169445292400E-14, 0.629903470940E-18),
                new PowerSeries(630.615, 1820, -0.389381686210E+01, 0.285717474700E-01, -0.848851047850E-04, 0.157852801640E-06, -0.168353448640E-09, 0.111097940130E-12, -0.445154310330E-16, 0.989756408210E-20, -0.937913302890E-24) },
            new PowerSeries[] {
                new PowerSeries(0.291, 2.431, 9.8423321E+01, 6.9971500E+02, -8.4765304E+02, 1.0052644E+03, -8.3345952E+02, 4.5508542E+02, -1.5523037E+02, 2.9886750E+01, -2.4742860E+00),
                new PowerSeries(2.431, 13.820, 2.1315071E+02, 2.8510504E+02, -5.2742887E+01, 9.9160804E+00, -1.2965303E+00, 1.1195870E-01, -6.0625199E-03, 1.8661696E-04, -2.4878585E-06) },
            null);

        public static readonly TC E = new TC("E", -270, 1000,
            new PowerSeries[] {
                new PowerSeries(-270, 0, 0, 0.586655087080E-01, 0.454109771240E-04, -0.779980486860E-06, -0.258001608430E-07, -0.594525830570E-09, -0.932140586670E-11, -0.102876055340E-12, -0.803701236210E-15, -0.439794973910E-17, -0.164147763550E-19, -0.396736195160E-22, -0.558273287210E-25, -0.346578420130E-28),
                new PowerSeries(0, 1000, 0, 0.586655087100E-01, 0.450322755820E-04, 0.289084072120E-07, -0.330568966520E-09, 0.650244032700E-12, -0.191974955040E-15, -0.125366004970E-17, 0.214892175690E-20, -0.143880417820E-23, 0.359608994810E-27) },
            new PowerSeries[] {
                new PowerSeries(-8.825, 0, 0, 1.6977288E+01, -4.3514970E-01, -1.5859697E-01, -9.2502871E-02, -2.6084314E-02, -4.1360199E-03, -3.4034030E-04, -1.1564890E-05),
                new PowerSeries(0, 76.373, 0, 1.7057035E+01, -2.3301759E-01, 6.5435585E-03, -7.3562749E-05, -1.7896001E-06, 8.4036165E-08, -1.3735879E-09, 1.0629823E-11, -3.2447087E-14) },
            null);

        public static readonly TC J = new TC("J", -210, 1200,
            new PowerSeries[] {
                new PowerSeries(-210, 760, 0, 0.503811878150E-01, 0.304758369300E-04, -0.856810657200E-07, 0.132281952950E-09, -0.170529583370E-12, 0.209480906970E-15, -0.125383953360E-18, 0.156317256970E-22),
                new PowerSeries(760, 1200, 0.296456256810E+03, -0.149761277860E+01, 0.317871039240E-02, -0.318476867010E-05, 0.157208190040E-08, -0.306913690560E-12) },
            new PowerSeries[] {
                new PowerSeries(-8.095, 0, 0, 1.9528268E+01, -1.2286185E+00, -1.0752178E+00, -5.9086933E-01, -1.7256713E-01, -2.8131513E-02, -2.3963370E-03, -8.3823321E-05),
                new PowerSeries(0, 42.919, 0, 1.978425E+01, -2.001204E-01, 1.036969E-02, -2.549687E-04, 3.585153E-06, -5.344285E-08, 5.099890E-10),
                new PowerSeries(42.919, 69.553, -3.11358187E+03, 3.00543684E+02, -9.94773230E+00, 1.70276630E-01, -1.43033468E-03, 4.73886084E-06) },
            null);

        /// <summary>
        /// The only type with an exponential term; its three values are a0, a1 and a2 of the
        /// formula on that field.
        /// </summary>
        public static readonly TC K = new TC("K", -270, 1372,
            new PowerSeries[] {
                new PowerSeries(-270, 0, 0, 0.394501280250E-01, 0.236223735980E-04, -0.328589067840E-06, -0.499048287770E-08, -0.675090591730E-10, -0.574103274280E-12, -0.310888728940E-14, -0.104516093650E-16, -0.198892668780E-19, -0.163226974860E-22),
                new PowerSeries(0, 1372, -0.176004136860E-01, 0.389212049750E-01, 0.185587700320E-04, -0.994575928740E-07, 0.318409457190E-09, -0.560728448890E-12, 0.560750590590E-15, -0.320207200030E-18, 0.971511471520E-22, -0.121047212750E-25) },
            new PowerSeries[] {
                new PowerSeries(-5.891, 0, 0, 2.5173462E+01, -1.1662878E+00, -1.0833638E+00, -8.9773540E-01, -3.7342377E-01, -8.6632643E-02, -1.0450598E-02, -5.1920577E-04),
                new PowerSeries(0, 20.644, 0, 2.508355E+01, 7.860106E-02, -2.503131E-01, 8.315270E-02, -1.228034E-02, 9.804036E-04, -4.413030E-05, 1.057734E-06, -1.052755E-08),
                new PowerSeries(20.644, 54.886, -1.318058E+02, 4.830222E+01, -1.646031E+00, 5.464731E-02, -9.650715E-04, 8.802193E-06, -3.110810E-08) },
            new double[] { 0.118597600000E+00, -0.118343200000E-03, 0.126968600000E+03 });

        public static readonly TC N = new TC("N", -270, 1300,
            new PowerSeries[] {
                new PowerSeries(-270, 0, 0, 0.261591059620E-01, 0.109574842280E-04, -0.938411115540E-07, -0.464120397590E-10, -0.263033577160E-11, -0.226534380030E-13, -0.760893007910E-16, -0.934196678350E-19),
                new PowerSeries(0, 1300, 0, 0.259293946010E-01, 0.157101418800E-04, 0.438256272370E-07, -0.252611697940E-09, 0.643118193390E-12, -0.100634715190E-14, 0.997453389920E-18, -0.608632456070E-21, 0.208492293390E-24, -0.306821961510E-28) },
            new PowerSeries[] {
                new PowerSeries(-3.990, 0, 0, 3.8436847E+01, 1.1010485E+00, 5.2229312E+00, 7.2060525E+00, 5.8488586E+00, 2.7754916E+00, 7.7075166E-01, 1.1582665E-01, 7.3138868E-03),
                new PowerSeries(0, 20.613, 0, 3.86896E+01, -1.08267E+00, 4.70205E-02, -2.12169E-06, -1.17272E-04, 5.39280E-06, -7.98156E-08),
                new PowerSeries(20.613, 47.513, 1.972485E+01, 3.300943E+01, -3.915159E-01, 9.855391E-03, -1.274371E-04, 7.767022E-07) },
            null);

        /// <summary>
        /// The second and third inverse pieces overlap between 11.361 and 13.228 mV. There
        /// Array.Find returns the second piece, and its value only seeds the solver.
        /// </summary>
        public static readonly TC R = new TC("R", -50, 1768.1,
            new PowerSeries[] {
                new PowerSeries(-50, 1064.18, 0, 0.528961729765E-02, 0.139166589782E-04, -0.238855693017E-07, 0.356916001063E-10, -0.462347666298E-13, 0.500777441034E-16, -0.373105886191E-19, 0.157716482367E-22, -0.281038625251E-26),
                new PowerSeries(1064.18, 1664.5, 0.295157925316E+01, -0.252061251332E-02, 0.159564501865E-04, -0.764085947576E-08, 0.205305291024E-11, -0.293359668173E-15),
                new PowerSeries(1664.5, 1768.1, 0.152232118209E+03, -0.268819888545E+00, 0.171280280471E-03, -0.345895706453E-07, -0.934633971046E-14) },
            new PowerSeries[] {
                new PowerSeries(-0.226, 1.923, 0, 1.8891380E+02, -9.3835290E+01, 1.3068619E+02, -2.2703580E+02, 3.5145659E+02, -3.8953900E+02, 2.8239471E+02, -1.2607281E+02, 3.1353611E+01, -3.3187769E+00),
                new PowerSeries(1.923, 13.228, 1.334584505E+01, 1.472644573E+02, -1.844024844E+01, 4.031129726E+00, -6.249428360E-01, 6.468412046E-02, -4.458750426E-03, 1.994710149E-04, -5.313401790E-06, 6.481976217E-08),
                new PowerSeries(11.361, 19.739, -8.199599416E+01, 1.553962042E+02, -8.342197663E+00, 4.279433549E-01, -1.191577910E-02, 1.492290091E-04),
                new PowerSeries(19.739, 21.103, 3.406177836E+04, -7.023729171E+03, 5.582903813E+02, -1.952394635E+01, 2.560740231E-01) },
            null);

        public static readonly TC S = new TC("S", -50, 1768.1,
            new PowerSeries[] {
                new PowerSeries(-50, 1064.18, 0, 0.540313308631E-02, 0.125934289740E-04, -0.232477968689E-07, 0.322028823036E-10, -0.331465196389E-13, 0.255744251786E-16, -0.125068871393E-19, 0.271443176145E-23),
                new PowerSeries(1064.18, 1664.5, 0.132900444085E+01, 0.334509311344E-02, 0.654805192818E-05, -0.164856259209E-08, 0.129989605174E-13),
                new PowerSeries(1664.5, 1768.1, 0.146628232636E+03, -0.258430516752E+00, 0.163693574641E-03, -0.330439046987E-07, -0.943223690612E-14) },
            new PowerSeries[] {
                new PowerSeries(-0.235, 1.874, 0, 1.84949460E+02, -8.00504062E+01, 1.02237430E+02, -1.52248592E+02, 1.88821343E+02, -1.59085941E+02, 8.23027880E+01, -2.34181944E+01, 2.79786260E+00),
                new PowerSeries(1.874, 11.950, 1.291507177E+01, 1.466298863E+02, -1.534713402E+01, 3.145945973E+00, -4.163257839E-01, 3.187963771E-02, -1.291637500E-03, 2.183475087E-05, -1.447379511E-07, 8.211272125E-09),
                new PowerSeries(10.332, 17.536, -8.087801117E+01, 1.621573104E+02, -8.536869453E+00, 4.719686976E-01, -1.441693666E-02, 2.081618890E-04),
                new PowerSeries(17.536, 18.693, 5.333875126E+04, -1.235892298E+04, 1.092657613E+03, -4.265693686E+01, 6.247205420E-01) },
            null);

        public static readonly TC T = new TC("T", -270, 400,
            new PowerSeries[] {
                new PowerSeries(-270, 0, 0, 0.387481063640E-01, 0.441944343470E-04, 0.118443231050E-06, 0.200329735540E-07, 0.901380195590E-09, 0.226511565930E-10, 0.360711542050E-12, 0.384939398830E-14, 0.282135219250E-16, 0.142515947790E-18, 0.487686622860E-21, 0.107955392700E-23, 0.139450270620E-26, 0.797951539270E-30),
                new PowerSeries(0, 400, 0, 0.387481063640E-01, 0.332922278800E-04, 0.206182434040E-06, -0.218822568460E-08, 0.109968809280E-10, -0.308157587720E-13, 0.454791352900E-16, -0.275129016730E-19) },
            new PowerSeries[] {
                new PowerSeries(-5.603, 0, 0, 2.5949192E+01, -2.1316967E-01, 7.9018692E-01, 4.2527777E-01, 1.3304473E-01, 2.0241446E-02, 1.2668171E-03),
                new PowerSeries(0, 20.872, 0, 2.592800E+01, -7.602961E-01, 4.637791E-02, -2.165394E-03, 6.048144E-05, -7.293422E-07) },
            null);
        #endregion

        /// <summary>
        /// tMin..tMax is the range the type converts over (°C): the range of its reference
        /// function, except type B, whose emf is not single-valued below about 40 °C and whose
        /// published inverse starts at 250 °C.
        /// </summary>
        private TC(string name, double tMin, double tMax, PowerSeries[] emf, PowerSeries[] inverse, double[] exponential)
            : base(name)
        {
            this.emf = emf;
            this.inverse = inverse;
            this.exponential = exponential;
            // The fields are set before SetLimits, so anything the base does with this instance
            // from there on finds the tables in place.
            SetLimits(tMin, tMax);
        }

        #region Properties
        /// <summary>
        /// The built-in thermocouple types.
        /// </summary>
        public static IEnumerable<TC> InnerTCs
        {
            // A new array is built on each read, so a caller who changes it does not change the
            // built-in set.
            get { return new TC[] { B, E, J, K, N, R, S, T }; }
        }

        /// <summary>
        /// True when the type has reference functions to convert with.
        /// </summary>
        public bool IsTemperatureConvertible
        {
            // All eight built-in types pass both tables, and the constructor is private, so this
            // is true for every instance.
            get { return emf != null && inverse != null; }
        }

        public override int ElectricalUnitId
        {
            // ElectricUnit.mV, whose Id is 11; the reference functions give emf in millivolts.
            get { return ElectricUnit.mV.Id; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// E(t) in mV with the reference junction at 0 °C.
        /// </summary>
        public override double ConvertToElectrical(double tC)
        {
            CheckTemperature(tC);
            // The check comes first, and the clamp then holds tC to TMin..TMax. For example, 450
            // °C on type T is evaluated at 400 °C, and −60 °C on type R at −50 °C.
            return Emf(Math.Max(TMin, Math.Min(TMax, tC)));
        }

        /// <summary>
        /// The reference function at tC, kept within the range it is published for: the
        /// reference junction may lie below TMin (type B).
        /// </summary>
        private double Emf(double tC)
        {
            // Clamped to the whole table rather than to TMin..TMax. For type B a reference
            // junction at 25 °C is evaluated at 25 °C, where the forward conversion would clamp it
            // to 250 °C.
            tC = Math.Max(emf[0].Lower, Math.Min(emf[emf.Length - 1].Upper, tC));
            // Array.Find returns the first piece whose Contains accepts tC, so at a bound shared
            // by two pieces the earlier one wins if both accept it. The clamp above keeps tC
            // inside the table, so there is a match as long as the pieces leave no gap.
            PowerSeries series = Array.Find(emf, s => s.Contains(tC));
            double e = series.Evaluate(tC);
            // Only type K has the term, and only above 0 °C. For example, at tC = 126.9686 the
            // exponent is 0, so exactly a0, 0.1185976 mV, is added.
            if (exponential != null && tC > 0)
                e += exponential[0] * Math.Exp(exponential[1] * (tC - exponential[2]) * (tC - exponential[2]));
            return e;
        }

        /// <summary>
        /// The emf at tC with the reference junction at cjcC: E(tC) − E(cjcC).
        /// </summary>
        public override double ConvertToElectrical(double tC, double cjcC)
        {
            // Only tC goes through the range check; cjcC is only clamped, inside Emf. When tC
            // equals cjcC within TMin..TMax, the two terms cancel and the result is 0 mV.
            return ConvertToElectrical(tC) - Emf(cjcC);
        }

        /// <summary>
        /// t(E) in °C for an emf with the reference junction at 0 °C.
        /// </summary>
        public override double ConvertToTemperature(double e)
        {
            CheckElectrical(e);
            // This is null when no inverse piece accepts e; the next line handles that case.
            PowerSeries series = Array.Find(inverse, s => s.Contains(e));
            // The fallback interpolates linearly from (EMin, TMin) to (EMax, TMax). For type K, an
            // emf midway between EMin and EMax gives −270 + 0.5 × 1642 = 551 °C.
            double guess = series != null ? series.Evaluate(e) : TMin + (e - EMin) / (EMax - EMin) * (TMax - TMin);
            return SolveTemperature(e, guess);
        }

        /// <summary>
        /// t in °C for an emf measured with the reference junction at cjcC: t(e + E(cjcC)).
        /// </summary>
        public double ConvertToTemperature(double e, double cjcC)
        {
            // Adding E(cjcC) refers the measured emf to a 0 °C junction, undoing
            // ConvertToElectrical(tC, cjcC). For example, e = 0 with cjcC = 25 asks for the
            // temperature whose emf equals E(25).
            return ConvertToTemperature(e + Emf(cjcC));
        }
        #endregion
    }
}
