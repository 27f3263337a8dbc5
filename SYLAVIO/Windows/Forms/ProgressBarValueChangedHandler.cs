namespace SYLAVIO.Windows.Forms
{
    /// <summary>
    /// Raised by ucProgressBar when its Value changes, by a tap or from code.
    /// </summary>
    public delegate void ProgressBarValueChangedHandler(float value);
}
