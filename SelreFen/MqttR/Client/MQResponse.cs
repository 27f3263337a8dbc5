/*
 * A generic protobuf envelope that pairs a ResponseCode with a payload of type T. Constructors
 * without an explicit code leave it at ResponseCode._200.
 */
using SelreFen.Conversion;
using SYLAVIO.CloudClient.LinkToServer;
using SYLAVIO.CloudClient.Network;
using ProtoBuf;
using SelreFen.MqttR.Client;
using SYLAVIO.CloudClient.GetwayBS;

namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// 网络框架：返回的数据实体
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [ProtoContract]
    public class MQResponse<T>
    {
        [ProtoMember(1)]
        public ResponseCode ResponseCode { get; set; }
        [ProtoMember(2)]
        public T ResponseData { get; set; }

        public MQResponse()
        {
            this.ResponseCode = ResponseCode._200;
        }
        public MQResponse(ResponseCode responseCode)
        {
            this.ResponseCode = responseCode;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the code is _200 before the data is
        /// assigned.
        /// </summary>
        public MQResponse(T data)
            : this()
        {
            ResponseData = data;
        }

        public MQResponse(T data, ResponseCode responseCode)
            : this(responseCode)
        {
            ResponseData = data;
        }

    }
}
