namespace SYLAVIO.Module.Electric.Enums
{
    /// <summary>
    /// How many wires connect the unit under test.
    /// </summary>
    public enum Wires
    {
        Two = 2,
        Three = 3,
        Four = 4
    }
}
