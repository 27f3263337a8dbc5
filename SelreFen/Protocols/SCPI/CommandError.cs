namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Command errors (-1xx).
    /// </summary>
    public enum CommandError
    {
        Parameter_Not_Allowed = -108
    }
}
