using System.Windows.Forms;

namespace SYLAVIO.Windows.ScreenLocker
{
    /// <summary>
    /// Holds the touch screen and the keys to the lock: while Entity.Locked, the taps and key presses
    /// of every screen are dropped. Put in front of the messages of the UI thread at the start.
    /// </summary>
    public class InputFilter : IMessageFilter
    {
        private const int WM_KEYFIRST = 0x0100;
        private const int WM_KEYLAST = 0x0109;
        private const int WM_MOUSEFIRST = 0x0200;
        private const int WM_MOUSELAST = 0x020E;

        public bool PreFilterMessage(ref Message m)
        {
            return Entity.Locked && (m.Msg >= WM_KEYFIRST && m.Msg <= WM_KEYLAST || m.Msg >= WM_MOUSEFIRST && m.Msg <= WM_MOUSELAST);
        }
    }
}
