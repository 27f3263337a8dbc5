using System.Collections.Generic;

namespace SYLAVIO.Apps.AppBase
{
    /// <summary>
    /// The registered applications, in the order the main window shows them.
    /// </summary>
    public static class Applications
    {
        private static readonly List<IApplication> apps = new List<IApplication>();

        public static IEnumerable<IApplication> Apps { get { return apps; } }

        public static void Register(IApplication app)
        {
            apps.Add(app);
        }
    }
}
