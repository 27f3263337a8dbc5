namespace SYLAVIO.Core.ControllerCalibration
{
    /// <summary>
    /// What a calibration record holds.
    /// </summary>
    public enum DataType : byte
    {
        Indication = 1,
        FieldTemperature = 2
    }
}
