namespace SYLAVIO.Module.Electric.Enums
{
    /// <summary>
    /// Who calibrates the electrical module: the maker or the user in the field.
    /// </summary>
    public enum CalibrationRole
    {
        Field = 0,
        Factory = 1
    }
}
