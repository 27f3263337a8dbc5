/*
 * Holds one switch action's status, numeric value, unit id and decimal count as a protobuf
 * contract, with members numbered 1 to 4.
 */
using System;
using SYLAVIO.Core.Module;
using ProtoBuf;

namespace SYLAVIO.CloudClient.LinkToServer
{
    [ProtoContract]
    public class LDSwitch_Value
    {
        [ProtoMember(1, IsRequired = true)]
        public SwitchStatus Status { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public double Value { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public int UnitId { get; set; }
        [ProtoMember(4, IsRequired = true)]
        public int Decimal { get; set; }

        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor when
        /// deserializing.
        /// </summary>
        public LDSwitch_Value()
        {
        }
    }
}
