/*
 * Protobuf contract pairing a client ID string with a raw byte payload, carried as tags 1 and 2.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace SelreFen.MqttR.Client
{
    [ProtoContract]
    public class CommandResponse
    {
        [ProtoMember(1)]
        public string ClientID
        {
            get;
            set;
        }

        [ProtoMember(2)]
        public byte[] Message
        {
            get;
            set;
        }
    }
}
