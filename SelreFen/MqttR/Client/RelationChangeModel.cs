/*
 * A protobuf message naming a user id with two flags, Add and Refresh.
 */
using ProtoBuf;

namespace SelreFen.MqttR.Client
{
    [ProtoContract]
    public class RelationChangeModel
    {

        [ProtoMember(1)]
        public string UserID { get; set; }
        [ProtoMember(2)]
        public bool Add { get; set; }
        [ProtoMember(3)]
        public bool Refresh { get; set; }
    }
}
