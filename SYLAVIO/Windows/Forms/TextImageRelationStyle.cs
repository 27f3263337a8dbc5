namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// How the text of a label stands to its image; a label without an image places its text by
    /// Alignment alone.
    /// </summary>
    public enum TextImageRelationStyle
    {
        None,
        Default,
        Overlay,
        CenterText,
        TextBesideImage,
        VerticalTextImage
    }
}
