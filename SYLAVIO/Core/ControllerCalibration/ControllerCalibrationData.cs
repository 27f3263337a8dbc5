using System;
using System.IO;
using SelreFen.Application.Core;

namespace SYLAVIO.Core.ControllerCalibration
{
    /// <summary>
    /// A correction table of the controller's indication: at each calibration point (what the
    /// controller read) the actual temperature (what the reference read), in the unit UnitID.
    /// The control board keeps it as its Datagram.
    /// </summary>
    public class ControllerCalibrationData
    {
        public ControllerCalibrationData(ushort unitId, float[] calPoints, float[] actuals, DateTime date)
        {
            UnitID = unitId;
            CalPoints = calPoints;
            Actuals = actuals;
            Date = date;
        }

        /// <summary>
        /// 0x46 factory data, 0x55 the user's.
        /// </summary>
        public byte Type { get; set; }

        public ushort UnitID { get; private set; }

        public float[] CalPoints { get; private set; }

        public float[] Actuals { get; private set; }

        public DateTime Date { get; private set; }

        public int CalPointCount
        {
            get { return CalPoints.Length; }
        }

        /// <summary>
        /// Type, unit, date, count, points, actuals (little endian), then what a derived table adds.
        /// </summary>
        public byte[] Datagram
        {
            get
            {
                using (MemoryStream stream = new MemoryStream())
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(Type);
                    writer.Write(UnitID);
                    writer.Write((ushort)Date.Year);
                    writer.Write((byte)Date.Month);
                    writer.Write((byte)Date.Day);
                    WriteList(writer, CalPoints);
                    WriteList(writer, Actuals);
                    WriteMore(writer);
                    writer.Flush();
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// The table of a datagram; null for none.
        /// </summary>
        public static ControllerCalibrationData Parse(byte[] datagram)
        {
            return Parse(datagram, delegate(ushort unit, float[] points, float[] actuals, DateTime date, BinaryReader reader)
            {
                return new ControllerCalibrationData(unit, points, actuals, date);
            });
        }

        protected delegate ControllerCalibrationData Creator(ushort unit, float[] points, float[] actuals, DateTime date, BinaryReader reader);

        protected static ControllerCalibrationData Parse(byte[] datagram, Creator create)
        {
            if (datagram == null || datagram.Length < 8)
                return null;
            using (BinaryReader reader = new BinaryReader(new MemoryStream(datagram)))
            {
                byte type = reader.ReadByte();
                ushort unit = reader.ReadUInt16();
                DateTime date = new DateTime(reader.ReadUInt16(), reader.ReadByte(), reader.ReadByte());
                float[] points = ReadList(reader);
                ControllerCalibrationData data = create(unit, points, ReadList(reader), date, reader);
                data.Type = type;
                return data;
            }
        }

        protected virtual void WriteMore(BinaryWriter writer)
        {
        }

        protected static void WriteList(BinaryWriter writer, float[] values)
        {
            writer.Write((byte)values.Length);
            foreach (float value in values)
                writer.Write(value);
        }

        protected static float[] ReadList(BinaryReader reader)
        {
            float[] values = new float[reader.ReadByte()];
            for (int i = 0; i < values.Length; i++)
                values[i] = reader.ReadSingle();
            return values;
        }

        /// <summary>
        /// The unit of the points (1 °C, 2 °F, 3 K; another id is a unit of its own, taken as is).
        /// </summary>
        private TemperatureUnit Unit
        {
            get { return UnitID == TemperatureUnit.F.Id ? TemperatureUnit.F : UnitID == TemperatureUnit.K.Id ? TemperatureUnit.K : TemperatureUnit.C; }
        }

        /// <summary>
        /// The actual value of a reading: linear between the points, the nearest segment beyond them.
        /// </summary>
        public double Correct(double reading)
        {
            return Interpolate(reading, CalPoints, Actuals);
        }

        /// <summary>
        /// The reading that gives this actual value.
        /// </summary>
        public double Uncorrect(double actual)
        {
            return Interpolate(actual, Actuals, CalPoints);
        }

        /// <summary>
        /// Correct() of a reading in °C, for a table in a temperature unit.
        /// </summary>
        public double CorrectCelsius(double celsius)
        {
            return Unit.ConvertToCelsius(Correct(Unit.ConvertFromCelsius(celsius)));
        }

        public double UncorrectCelsius(double celsius)
        {
            return Unit.ConvertToCelsius(Uncorrect(Unit.ConvertFromCelsius(celsius)));
        }

        private static double Interpolate(double x, float[] xs, float[] ys)
        {
            int n = Math.Min(xs.Length, ys.Length);
            if (n == 0)
                return x;
            if (n == 1)
                return x + ys[0] - xs[0];
            int[] order = new int[n];
            float[] keys = new float[n];
            for (int i = 0; i < n; i++)
            {
                order[i] = i;
                keys[i] = xs[i];
            }
            Array.Sort(keys, order);
            int k = 1;
            while (k < n - 1 && x > xs[order[k]])
                k++;
            double x0 = xs[order[k - 1]], x1 = xs[order[k]];
            if (x1 == x0)
                return x + ys[order[k]] - x1;
            return ys[order[k - 1]] + (x - x0) * (ys[order[k]] - ys[order[k - 1]]) / (x1 - x0);
        }
    }
}
