namespace SelreFen.OS
{
    /// <summary>
    /// Window message numbers, as the window procedure receives them.
    /// </summary>
    public enum WM
    {
        /// <summary>
        /// Another process passes data to the window: lParam points to a COPYDATASTRUCT.
        /// </summary>
        WM_COPYDATA = 0x004A
    }
}
