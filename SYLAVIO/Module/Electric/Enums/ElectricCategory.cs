namespace SYLAVIO.Module.Electric.Enums
{
    /// <summary>
    /// The kind of electrical module fitted: the normal one or the auxiliary one.
    /// </summary>
    public enum ElectricCategory
    {
        Normal = 0,
        Aux = 1
    }
}
