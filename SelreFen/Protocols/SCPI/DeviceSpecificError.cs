namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Device-specific errors (-3xx).
    /// </summary>
    public enum DeviceSpecificError
    {
        Device_specific_error = -300
    }
}
