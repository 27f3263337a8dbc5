using uPLibrary.Networking.M2Mqtt;

namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// Where and how MqttR connects to the broker.
    /// </summary>
    public class MqttBrokerOptions
    {
        public MqttBrokerOptions()
        {
            HostName = "127.0.0.1";
            Port = 1883;
            MqttSslProtocols = MqttSslProtocols.None;
            CleanSession = true;
            KeepAlivePeriod = 60;
            Will = new MqttWill();
        }

        public string HostName { get; set; }
        public int Port { get; set; }
        public MqttSslProtocols MqttSslProtocols { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool CleanSession { get; set; }
        /// <summary>
        /// Seconds between keep-alive pings.
        /// </summary>
        public ushort KeepAlivePeriod { get; set; }
        /// <summary>
        /// The message the broker publishes when the link is lost.
        /// </summary>
        public MqttWill Will { get; set; }
    }
}
