namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// Items of channel B.
    /// </summary>
    public static class CHB_ITEM
    {
        public const ElectricalChannelItem NONE = ElectricalChannelItem.无效;
    }
}
