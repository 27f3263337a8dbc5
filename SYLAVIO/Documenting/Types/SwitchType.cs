namespace SYLAVIO.Documenting.Types
{
    /// <summary>
    /// The rest state of a switch contact; the values are the option indexes of the screens.
    /// </summary>
    public enum SwitchType
    {
        NO = 0,
        NC = 1,
        Normally_Open = NO,
        Normally_Closed = NC
    }
}
