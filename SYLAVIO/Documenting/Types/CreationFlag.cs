namespace SYLAVIO.Documenting.Types
{
    /// <summary>
    /// Where a record comes from: made on this instrument (Local) or defined and checked (Valid).
    /// Stored as a ushort.
    /// </summary>
    public enum CreationFlag : ushort
    {
        Local = 0,
        Valid = 1
    }
}
