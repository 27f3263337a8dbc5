using System;

namespace SelreFen.Conversion
{
    /// <summary>
    /// BitConverter with the byte order given by the caller instead of the machine's.
    /// </summary>
    public static class IBitConverter
    {
        public static byte[] GetBytes(float value, bool bigEndian)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (bigEndian == BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return bytes;
        }

        public static float ToSingle(byte[] data, int offset, bool bigEndian)
        {
            byte[] bytes = new byte[4];
            Array.Copy(data, offset, bytes, 0, 4);
            if (bigEndian == BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return BitConverter.ToSingle(bytes, 0);
        }
    }
}
