namespace SYLAVIO.Settings
{
    /// <summary>
    /// The feature switches of the host profile as the remote interface names them
    /// (Settings.DRADETOHost); they are kept by SYLAVIO.Core.Settings.DRADETOHost.
    /// </summary>
    public static class DRADETOHost
    {
        public static bool HARTEnable
        {
            get { return SYLAVIO.Core.Settings.DRADETOHost.HARTEnable; }
            set { SYLAVIO.Core.Settings.DRADETOHost.HARTEnable = value; }
        }

        public static bool TASKEnable
        {
            get { return SYLAVIO.Core.Settings.DRADETOHost.TASKEnable; }
            set { SYLAVIO.Core.Settings.DRADETOHost.TASKEnable = value; }
        }
    }
}
