namespace SYLAVIO.Module.Electric.Enums
{
    /// <summary>
    /// The two electrical channels.
    /// </summary>
    public enum ChannelGroup
    {
        CHA = 0,
        CHB = 1
    }
}
