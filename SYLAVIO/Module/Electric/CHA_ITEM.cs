namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// Items of channel A.
    /// </summary>
    public static class CHA_ITEM
    {
        public const ElectricalChannelItem NONE = ElectricalChannelItem.无效;
    }
}
