namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Runs a matched command; false when it failed.
    /// </summary>
    public delegate bool OnCommandEventHandler(CommandInfo commandInfo);
}
