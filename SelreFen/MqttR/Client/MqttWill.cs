namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// The last will of a client: published by the broker to Topic when the client's link is lost.
    /// </summary>
    public class MqttWill
    {
        public byte QosLevel { get; set; }
        public bool Flag { get; set; }
        public string Topic { get; set; }
        public string Message { get; set; }
    }
}
