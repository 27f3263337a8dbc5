namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// A received command as its handler sees it.
    /// </summary>
    public class CommandInfo
    {
        /// <summary>
        /// The header as received.
        /// </summary>
        public string HeaderPart { get; set; }

        /// <summary>
        /// The parameters as received, "" if none.
        /// </summary>
        public string ParamPart { get; set; }

        /// <summary>
        /// One entry for every parameter slot of the pattern.
        /// </summary>
        public ParamInfo[] ParamInfo { get; set; }

        /// <summary>
        /// The numeric suffix of every suffixed node, in order.
        /// </summary>
        public int[] NumericSuffix { get; set; }
    }
}
