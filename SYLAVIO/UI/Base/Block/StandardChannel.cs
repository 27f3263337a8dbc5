namespace SYLAVIO.UI.Base.Block
{
    /// <summary>
    /// The values 0 and 1 follow declaration order, so reordering the members changes any stored or
    /// compared integers.
    /// </summary>
    internal enum StandardChannel
    {
        CH1,
        CH2,
    }
}
