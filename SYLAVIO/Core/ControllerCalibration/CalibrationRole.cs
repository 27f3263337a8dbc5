namespace SYLAVIO.Core.ControllerCalibration
{
    /// <summary>
    /// Who calibrates: the user (the user's table) or the manufacturer (the factory table).
    /// </summary>
    public enum CalibrationRole
    {
        Client,
        Manufactor
    }
}
