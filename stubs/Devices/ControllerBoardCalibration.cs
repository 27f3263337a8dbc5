// Stand-in for the control board's calibration: it keeps the indication tables (factory, user,
// the factory second-order one) and the temperature-field tables in its calibration memory
// (ControllerBoardCalibration.ini beside the program) and corrects the internal reference's
// reading with them: the second-order factory table (a least-squares parabola through its
// points, in °C), then the user's table (the factory one until a user writes one). It controls on the
// corrected reading, so a target it is given is taken back through the correction.
using System;
using SYLAVIO.Core.ControllerCalibration;

namespace Stubs.Devices
{
    public static class ControllerBoardCalibration
    {
        public const string IndicationFactory = "IND.F";
        public const string IndicationUser = "IND.U";
        public const string SecondOrderFactory = "IND2.F";
        public const string FieldFactory = "FIELD.F";
        public const string FieldUser = "FIELD.U";

        private static readonly CalibrationMemory memory = new CalibrationMemory("ControllerBoard");
        private static readonly object sync = new object();
        private static ControllerCalibrationData indication;
        private static double[] parabola;
        private static bool loaded;

        public static byte[] Read(string name)
        {
            return memory.Get(name);
        }

        public static void Write(string name, byte[] datagram)
        {
            memory.Set(name, datagram);
            lock (sync)
                loaded = false;
        }

        /// <summary>
        /// The corrected reading of a raw one, °C.
        /// </summary>
        public static double Correct(double raw)
        {
            Load();
            double[] p = parabola;
            double value = p == null ? raw : p[0] + p[1] * raw + p[2] * raw * raw;
            ControllerCalibrationData table = indication;
            return table == null ? value : table.CorrectCelsius(value);
        }

        /// <summary>
        /// The raw reading that is corrected to the value, °C.
        /// </summary>
        public static double Uncorrect(double value)
        {
            Load();
            ControllerCalibrationData table = indication;
            double raw = table == null ? value : table.UncorrectCelsius(value);
            double[] p = parabola;
            if (p == null)
                return raw;
            // The root of the parabola nearest to the value itself.
            for (int i = 0; i < 20; i++)
            {
                double slope = p[1] + 2 * p[2] * raw;
                if (Math.Abs(slope) < 1e-9)
                    break;
                raw -= (p[0] + p[1] * raw + p[2] * raw * raw - value) / slope;
            }
            return raw;
        }

        private static void Load()
        {
            lock (sync)
            {
                if (loaded)
                    return;
                indication = ControllerCalibrationData.Parse(Read(IndicationUser) ?? Read(IndicationFactory));
                ControllerCalibrationData second = ControllerCalibrationData.Parse(Read(SecondOrderFactory));
                parabola = second == null ? null : Fit(second.CalPoints, second.Actuals);
                loaded = true;
            }
        }

        /// <summary>
        /// a0 + a1 x + a2 x² through the points by least squares (a line for two, a shift for one).
        /// </summary>
        private static double[] Fit(float[] xs, float[] ys)
        {
            int n = Math.Min(xs.Length, ys.Length);
            if (n == 0)
                return null;
            if (n == 1)
                return new double[] { ys[0] - xs[0], 1, 0 };
            int order = Math.Min(2, n - 1);
            double[,] a = new double[3, 4];
            for (int r = 0; r <= order; r++)
            {
                for (int c = 0; c <= order; c++)
                    for (int i = 0; i < n; i++)
                        a[r, c] += Math.Pow(xs[i], r + c);
                for (int i = 0; i < n; i++)
                    a[r, 3] += ys[i] * Math.Pow(xs[i], r);
            }
            double[] result = new double[3];
            for (int col = 0; col <= order; col++)
            {
                int pivot = col;
                for (int r = col + 1; r <= order; r++)
                    if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
                        pivot = r;
                for (int c = 0; c < 4; c++)
                {
                    double t = a[col, c];
                    a[col, c] = a[pivot, c];
                    a[pivot, c] = t;
                }
                if (Math.Abs(a[col, col]) < 1e-12)
                    return null;
                for (int r = 0; r <= order; r++)
                {
                    if (r == col)
                        continue;
                    double f = a[r, col] / a[col, col];
                    for (int c = col; c < 4; c++)
                        a[r, c] -= f * a[col, c];
                }
            }
            for (int r = 0; r <= order; r++)
                result[r] = a[r, 3] / a[r, r];
            return result;
        }
    }
}
