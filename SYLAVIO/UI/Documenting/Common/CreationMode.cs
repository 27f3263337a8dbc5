namespace SYLAVIO.UI.Documenting.Common
{
    /// <summary>
    /// How a creation form treats its instrument: a new one, an edit of a stored one (from the
    /// instrument list or a task), or a copy stored as a new one.
    /// </summary>
    public enum CreationMode
    {
        New,
        Edit,
        TaskEdit,
        Copy
    }
}
