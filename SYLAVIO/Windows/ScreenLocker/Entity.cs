namespace SYLAVIO.Windows.ScreenLocker
{
    /// <summary>
    /// The lock of the device's touch screen (e.g. while it is operated remotely).
    /// </summary>
    public static class Entity
    {
        /// <summary>
        /// The screen takes no touch input.
        /// </summary>
        public static bool Locked { get; set; }
    }
}
