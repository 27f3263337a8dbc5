namespace SelreFen.CRC
{
    /// <summary>
    /// The check values a <see cref="CRCEntity"/> computes.
    /// </summary>
    public enum CRCCoding
    {
        /// <summary>
        /// CRC-32 (polynomial 0xEDB88320, reflected, initial and final value 0xFFFFFFFF).
        /// </summary>
        CRC232,

        /// <summary>
        /// The plain sum of the bytes.
        /// </summary>
        Sum
    }
}
