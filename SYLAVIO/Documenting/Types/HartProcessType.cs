namespace SYLAVIO.Documenting.Types
{
    /// <summary>
    /// The process value a transmitter is checked on: its analog output or a HART variable.
    /// </summary>
    public enum HartProcessType
    {
        AO = 0,
        PV = 1,
        SV = 2,
        TV = 3,
        QV = 4
    }
}
