/*
 * Turns objects into protobuf bytes and back with protobuf-net. Single instances go straight
 * through Serializer. A set of elements is wrapped by hand into length-delimited fields numbered
 * from 1, using a local varint encoder and decoder. Deserialize unwraps them by field number, so a
 * null element leaves its slot null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

namespace SelreFen.MqttR.Client.Serialization
{
    /// <summary>
    /// Protocol buffers (protobuf-net). A message of several elements is one protobuf message whose
    /// field n+1 holds element n in its own protobuf form; a null element is left out.
    /// </summary>
    public class ProtobufSerializer : ISerializer
    {
        public byte[] Serialize(params object[] elements)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                for (int i = 0; i < elements.Length; i++)
                {
                    if (elements[i] == null) continue;
                    byte[] element = SerializeElement(elements[i]);
                    // The field key is the field number << 3 | wire type 2 (length-delimited); for
                    // example, element 0 gives 0x0A and element 2 gives 0x1A.
                    WriteVarint(stream, (uint)((i + 1) << 3 | 2));
                    WriteVarint(stream, (uint)element.Length);
                    stream.Write(element, 0, element.Length);
                }
                return stream.ToArray();
            }
        }

        public byte[] Serialize<T>(T instance)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, instance);
                return stream.ToArray();
            }
        }

        public T Deserialize<T>(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
                return Serializer.Deserialize<T>(stream);
        }

        /// <summary>
        /// The elements in the order of elementTypes; an element of type object is given as its
        /// protobuf bytes.
        /// </summary>
        public object[] Deserialize(byte[] bytes, Type[] elementTypes)
        {
            object[] elements = new object[elementTypes.Length];
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                while (stream.Position < stream.Length)
                {
                    uint key = ReadVarint(stream);
                    byte[] element = new byte[ReadVarint(stream)];
                    // A short read, or any wire type other than length-delimited, is rejected,
                    // since Serialize(params) writes only length-delimited fields.
                    if (stream.Read(element, 0, element.Length) != element.Length || (key & 7) != 2)
                        throw new ProtoException("Not a message of elements.");
                    int index = (int)(key >> 3) - 1;
                    // Field numbers beyond elementTypes are skipped. A repeated field number keeps
                    // the last value read.
                    if (index < 0 || index >= elementTypes.Length) continue;
                    // Elements typed object or byte[] stay as their raw bytes, which matches
                    // SerializeElement passing byte[] through unchanged.
                    elements[index] = elementTypes[index] == typeof(object) || elementTypes[index] == typeof(byte[])
                        ? element
                        : RuntimeTypeModel.Default.Deserialize(new MemoryStream(element), null, elementTypes[index]);
                }
            }
            return elements;
        }

        private static byte[] SerializeElement(object element)
        {
            byte[] bytes = element as byte[];
            // A byte[] element is written as it is rather than through the type model.
            if (bytes != null) return bytes;
            using (MemoryStream stream = new MemoryStream())
            {
                RuntimeTypeModel.Default.Serialize(stream, element);
                return stream.ToArray();
            }
        }

        private static void WriteVarint(Stream stream, uint value)
        {
            // Seven bits go in each byte, low bits first, with the high bit set on every byte but
            // the last; for example, 300 is written as 0xAC 0x02.
            while (value >= 0x80)
            {
                stream.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            stream.WriteByte((byte)value);
        }

        private static uint ReadVarint(Stream stream)
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                int b = stream.ReadByte();
                if (b < 0) throw new EndOfStreamException();
                value |= (uint)(b & 0x7F) << shift;
                // A byte with the high bit clear ends the number; if the stream ends first,
                // EndOfStreamException is thrown.
                if ((b & 0x80) == 0) return value;
            }
        }
    }
}
