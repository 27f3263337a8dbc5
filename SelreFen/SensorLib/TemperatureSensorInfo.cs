using System;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib
{
    /// <summary>
    /// What the sensor library stores of every user sensor; the subclasses in
    /// SelreFen.SensorLib.Sensors add the coefficients of each kind. Temperatures are in the
    /// unit TemperatureUnitId.
    /// </summary>
    public class TemperatureSensorInfo
    {
        public Guid Id { get; set; }
        public SensorType Type { get; set; }
        public string Name { get; set; }
        public string SN { get; set; }
        public int TemperatureUnitId { get; set; }
        public double TMin { get; set; }
        public double TMax { get; set; }
        /// <summary>
        /// A probe that describes itself (smart probe); the user cannot change it.
        /// </summary>
        public bool IsReadOnly { get; set; }
    
        /// <summary>
        /// The record as sent over the remote interface (JSON in UTF-8); typeName gets the kind's name,
        /// size the number of bytes.
        /// </summary>
        public static byte[] SerializeTemperatureSensorInfo(TemperatureSensorInfo info, ref string typeName, ref ushort size)
        {
            byte[] buff = System.Text.Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(info));
            typeName = info.Type.ToString();
            size = (ushort)buff.Length;
            return buff;
        }

        /// <summary>
        /// A record sent over the remote interface, as the class of the kind named sensorType.
        /// </summary>
        public static TemperatureSensorInfo DeserializeTemperatureSensorInfo(string sensorType, byte[] buff)
        {
            SensorType type = (SensorType)Enum.Parse(typeof(SensorType), sensorType);
            TemperatureSensorInfo info = DataAccess.TableUUTSensor.Deserialize(type, System.Text.Encoding.UTF8.GetString(buff));
            info.Type = type;
            return info;
        }
    }
}
