using System.Windows.Forms;

namespace SYLAVIO.Windows
{
    /// <summary>
    /// Locks the touch screen and the keys while a remote client operates the instrument: while
    /// Locked, the taps and key presses of every screen are dropped.
    /// </summary>
    public class ScreenLocker : IMessageFilter
    {
        private const int WM_KEYFIRST = 0x0100;
        private const int WM_KEYLAST = 0x0109;
        private const int WM_MOUSEFIRST = 0x0200;
        private const int WM_MOUSELAST = 0x020E;

        private static readonly object creating = new object();
        private static ScreenLocker entity;

        /// <summary>
        /// The locker; the first use puts it in front of the messages of the thread it is made on,
        /// so it is made on the UI thread at the start.
        /// </summary>
        public static ScreenLocker Entity
        {
            get
            {
                lock (creating)
                {
                    if (entity == null)
                    {
                        entity = new ScreenLocker();
                        Application.AddMessageFilter(entity);
                    }
                    return entity;
                }
            }
        }

        private ScreenLocker()
        {
        }

        public bool Locked { get; set; }

        /// <summary>
        /// Drops a tap, a move of the pen or a key while locked.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            return Locked && (m.Msg >= WM_KEYFIRST && m.Msg <= WM_KEYLAST || m.Msg >= WM_MOUSEFIRST && m.Msg <= WM_MOUSELAST);
        }
    }
}
