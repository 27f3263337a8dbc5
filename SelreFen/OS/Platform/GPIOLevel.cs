namespace SelreFen.OS.Platform
{
    /// <summary>
    /// The level of a GPIO pin.
    /// </summary>
    public enum GPIOLevel
    {
        Level_Low,
        Level_High
    }
}
