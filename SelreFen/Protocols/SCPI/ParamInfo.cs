namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// One parameter slot of a received command; an absent optional slot holds "".
    /// </summary>
    public class ParamInfo
    {
        /// <summary>
        /// The text of the parameter (a string keeps its quotes; a literal is given in the pattern's spelling).
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The kind of the parameter.
        /// </summary>
        public ParameterType Type { get; set; }
    }
}
