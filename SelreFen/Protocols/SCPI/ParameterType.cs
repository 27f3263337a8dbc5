namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// The kind of a received parameter.
    /// </summary>
    public enum ParameterType
    {
        Empty,
        Numeric,
        Boolean,
        Character,
        String,
        UnquotedString
    }
}
