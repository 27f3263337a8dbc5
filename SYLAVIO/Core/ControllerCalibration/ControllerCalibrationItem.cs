namespace SYLAVIO.Core.ControllerCalibration
{
    /// <summary>
    /// What a factory reset of the controller's calibration puts back.
    /// </summary>
    public enum ControllerCalibrationItem : byte
    {
        Indication = 1,
        TemperatureField = 2,
        All = 3
    }
}
