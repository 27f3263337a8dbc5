/*
 * A protobuf message with a user account, an allowed flag, and source and request ids, numbered 1
 * to 4.
 */
using System;
using ProtoBuf;

namespace SelreFen.MqttR.Client
{
    [ProtoContract]
    public class QRCodeAddDeviceResponseModel
    {
        [ProtoMember(1)]
        public string UserAccount { get; set; }
        [ProtoMember(2)]
        public Boolean IsAllowed { get; set; }
        [ProtoMember(3)]
        public string SourceID { get; set; }
        [ProtoMember(4)]
        public string RequestID { get; set; }
    }
}
