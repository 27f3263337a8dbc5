// Stand-in for the M2Mqtt library (uPLibrary.Networking.M2Mqtt), which no package registry serves:
// the TLS versions a client may ask for. The stand-in client speaks plain TCP only.
namespace uPLibrary.Networking.M2Mqtt
{
    public enum MqttSslProtocols
    {
        None,
        SSLv3,
        TLSv1_0,
        TLSv1_1,
        TLSv1_2
    }
}
