namespace SYLAVIO.Documenting.Types
{
    /// <summary>
    /// A search sweep (Continue) or a sweep back after a switch action (Switch).
    /// </summary>
    public enum SegmentType
    {
        Continue,
        Switch
    }
}
