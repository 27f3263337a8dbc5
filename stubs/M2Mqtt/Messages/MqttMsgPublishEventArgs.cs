// Stand-in for the M2Mqtt library (uPLibrary.Networking.M2Mqtt): a message the broker delivered.
using System;

namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public class MqttMsgPublishEventArgs : EventArgs
    {
        public MqttMsgPublishEventArgs(string topic, byte[] message, bool dupFlag, byte qosLevel, bool retain)
        {
            Topic = topic;
            Message = message;
            DupFlag = dupFlag;
            QosLevel = qosLevel;
            Retain = retain;
        }

        public string Topic { get; private set; }
        public byte[] Message { get; private set; }
        public bool DupFlag { get; private set; }
        public byte QosLevel { get; private set; }
        public bool Retain { get; private set; }
    }
}
