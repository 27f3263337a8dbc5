namespace SYLAVIO.Core.Module
{
    /// <summary>
    /// A measuring channel of a module.
    /// </summary>
    public interface IChannel
    {
        string Name { get; }

        string UnitName { get; }

        double PV { get; }

        string PVText { get; }
    }
}
