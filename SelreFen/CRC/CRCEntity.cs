namespace SelreFen.CRC
{
    /// <summary>
    /// Computes the check value of a block of data.
    /// </summary>
    public class CRCEntity
    {
        private readonly CRCCoding coding;

        public CRCEntity(CRCCoding coding)
        {
            this.coding = coding;
        }

        /// <summary>
        /// The check value of the data.
        /// </summary>
        public uint Sum(byte[] data)
        {
            uint value = coding == CRCCoding.Sum ? 0 : 0xFFFFFFFF;
            foreach (byte b in data)
            {
                if (coding == CRCCoding.Sum)
                {
                    value += b;
                    continue;
                }

                value ^= b;
                for (int bit = 0; bit < 8; bit++)
                    value = (value & 1) != 0 ? (value >> 1) ^ 0xEDB88320 : value >> 1;
            }

            return coding == CRCCoding.Sum ? value : ~value;
        }
    }
}
