/*
 * Wraps an MqttR link so that text or raw bytes are published as a protobuf-serialized
 * CommandResponse, stamped with that client's id and sent to the current topic.
 */
#region Using
using System.Text;
using SelreFen.Comm.Core;
using SelreFen.MqttR.Client;
using SelreFen.MqttR.Client.Serialization;
using SelreFen.IO.Log;
#endregion
// ReSharper disable CheckNamespace
namespace SYLAVIO.CloudClient.LinkToServer
// ReSharper restore CheckNamespace
{
    public class LinkClient : IClient
    {
        ISerializer serializer = new ProtobufSerializer();
        /// <summary>
        /// One envelope is reused for every send, and each call overwrites its Message before
        /// serializing, so its contents always reflect the latest call.
        /// </summary>
        CommandResponse MqMessage = new CommandResponse();
        public MqttR _client = null;
        /// <summary>
        /// This is the publish target for both Send overloads. It starts empty and is read at each
        /// call, so set it before sending.
        /// </summary>
        public string topic = string.Empty;

        public LinkClient(MqttR client)
        {
            _client = client;
            MqMessage.ClientID = client.ClientId;
        }

        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="message">消息</param>
        public void Send(string message)
        {
            if (string.IsNullOrEmpty(message)) return;
            MqMessage.Message = Encoding.UTF8.GetBytes(message);
            _client.Publish(topic, serializer.Serialize(MqMessage));
        }

        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="bytes">数据</param>
        public void Send(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return;
            MqMessage.Message = bytes;
            _client.Publish(topic, serializer.Serialize(MqMessage));
        }
    }
}
