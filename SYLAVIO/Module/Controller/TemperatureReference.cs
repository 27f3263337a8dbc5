namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// The probe the controller controls on.
    /// </summary>
    public enum TemperatureReference
    {
        Internal = 0,
        External = 1
    }
}
