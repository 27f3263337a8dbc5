namespace SYLAVIO.Documenting.Errors
{
    /// <summary>
    /// FullRange: one tolerance for the whole range. Segments: the segment points split the range
    /// and each segment has its own tolerance.
    /// </summary>
    public enum ErrorSegmentMethod
    {
        FullRange = 0,
        Segments = 1
    }
}
