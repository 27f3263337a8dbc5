/*
 * Converts one typed object, or several positional values read back by a type array, to and from
 * bytes.
 */
namespace SelreFen.MqttR.Client.Serialization
{
    public interface ISerializer
    {
        byte[] Serialize(params object[] elements);
        byte[] Serialize<T>(T instance);
        T Deserialize<T>(byte[] bytes);
        object[] Deserialize(byte[] bytes, System.Type[] elementTypes);
    }
}
