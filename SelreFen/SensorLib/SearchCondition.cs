using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib
{
    /// <summary>
    /// A search of the sensor library: the kinds wanted (all when empty) and a text that the name
    /// or the serial number holds (any when empty).
    /// </summary>
    [ProtoContract]
    public class SearchCondition
    {
        [ProtoMember(1)]
        public List<SensorType> Types { get; set; }
        [ProtoMember(2)]
        public string Text { get; set; }

        public bool IsMatch(TemperatureSensorInfo info)
        {
            return (Types == null || Types.Count == 0 || Types.Contains(info.Type))
                && (string.IsNullOrEmpty(Text) || (info.Name ?? "").Contains(Text) || (info.SN ?? "").Contains(Text));
        }

        public static SearchCondition DeserializeSearchCondition(byte[] buff)
        {
            using (MemoryStream stream = new MemoryStream(buff))
                return Serializer.Deserialize<SearchCondition>(stream);
        }
    }
}
