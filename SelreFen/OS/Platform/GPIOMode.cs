namespace SelreFen.OS.Platform
{
    /// <summary>
    /// How a GPIO pin is driven.
    /// </summary>
    public enum GPIOMode
    {
        GPIOMode_In_Floating,
        GPIOMode_Out_PushPull,
        GPIOMode_Out_OpenDrain
    }
}
