namespace SYLAVIO.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// The phase of the temperature-field calibration: 1 measures the set points, 2 checks them.
    /// </summary>
    public enum TempFieldCalPhase : byte
    {
        None = 0,
        PhaseOne = 1,
        PhaseTwo = 2
    }
}
