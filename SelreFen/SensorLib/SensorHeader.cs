/*
 * Carries the summary of a sensor that a sensor list shows, in protobuf form with fixed member
 * tags 1 to 5. Of fills it from a full library record, copying the fields as they are and turning
 * the record's Guid id into its string form.
 */
using System;
using ProtoBuf;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib
{
    /// <summary>
    /// What a list of sensors shows of each one.
    /// </summary>
    [ProtoContract]
    public class SensorHeader
    {
        [ProtoMember(1)]
        public string Id { get; set; }
        [ProtoMember(2)]
        public SensorType Type { get; set; }
        [ProtoMember(3)]
        public string Name { get; set; }
        [ProtoMember(4)]
        public string SN { get; set; }
        [ProtoMember(5)]
        public bool IsReadOnly { get; set; }

        public static SensorHeader Of(TemperatureSensorInfo info)
        {
            return new SensorHeader { Id = info.Id.ToString(), Type = info.Type, Name = info.Name, SN = info.SN, IsReadOnly = info.IsReadOnly };
        }
    }
}
