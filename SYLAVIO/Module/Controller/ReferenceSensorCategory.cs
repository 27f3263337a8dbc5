namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// How the reference probe on the external input is known: it describes itself (smart
    /// probe, its data kept in the probe) or it is a plain probe chosen from the sensor library.
    /// </summary>
    public enum ReferenceSensorCategory
    {
        None = 0,
        BySmart = 1,
        ByDevice = 2
    }
}
