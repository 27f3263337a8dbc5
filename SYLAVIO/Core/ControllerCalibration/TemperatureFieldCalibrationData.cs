using System;
using System.IO;

namespace SYLAVIO.Core.ControllerCalibration
{
    /// <summary>
    /// The temperature-field (axial) correction of the controller: at each set point the actual
    /// temperature and the shares Kh/Kl of the upper and the lower heater, within the internal
    /// reference's range.
    /// </summary>
    public class TemperatureFieldCalibrationData : ControllerCalibrationData
    {
        public TemperatureFieldCalibrationData(ushort unitId, float innerLRV, float innerURV, float[] calPoints,
            float[] actuals, float[] khs, float[] kls, DateTime date)
            : base(unitId, calPoints, actuals, date)
        {
            InnerLRV = innerLRV;
            InnerURV = innerURV;
            Khs = khs;
            Kls = kls;
        }

        public float InnerLRV { get; private set; }

        public float InnerURV { get; private set; }

        public float[] Khs { get; private set; }

        public float[] Kls { get; private set; }

        /// <summary>
        /// Height of the measuring point above the well's bottom, mm.
        /// </summary>
        public float Opt_height { get; set; }

        /// <summary>
        /// Room temperature during the calibration.
        /// </summary>
        public float EnvironmentTemperature { get; set; }

        protected override void WriteMore(BinaryWriter writer)
        {
            writer.Write(InnerLRV);
            writer.Write(InnerURV);
            WriteList(writer, Khs);
            WriteList(writer, Kls);
            writer.Write(Opt_height);
            writer.Write(EnvironmentTemperature);
        }

        public static new TemperatureFieldCalibrationData Parse(byte[] datagram)
        {
            return (TemperatureFieldCalibrationData)Parse(datagram, delegate(ushort unit, float[] points, float[] actuals, DateTime date, BinaryReader reader)
            {
                TemperatureFieldCalibrationData data = new TemperatureFieldCalibrationData(unit, reader.ReadSingle(), reader.ReadSingle(),
                    points, actuals, ReadList(reader), ReadList(reader), date);
                data.Opt_height = reader.ReadSingle();
                data.EnvironmentTemperature = reader.ReadSingle();
                return data;
            });
        }
    }
}
