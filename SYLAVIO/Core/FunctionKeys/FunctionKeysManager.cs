using System.Windows.Forms;
using SYLAVIO.Core.Snapshot;

namespace SYLAVIO.Core.FunctionKeys
{
    /// <summary>
    /// The function keys of the instrument, taken from the messages of every screen: the snapshot
    /// key (VK_SNAPSHOT, Print Screen on a keyboard) saves the screen.
    /// </summary>
    public class FunctionKeysManager : IMessageFilter
    {
        /// <summary>
        /// The snapshot key comes as a key-up only (no key-down on Windows).
        /// </summary>
        private const int WM_KEYUP = 0x0101;

        /// <summary>
        /// Starts watching the keys; called once at the start.
        /// </summary>
        public static void Start()
        {
            Application.AddMessageFilter(new FunctionKeysManager());
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_KEYUP && ((Keys)(int)m.WParam & Keys.KeyCode) == Keys.PrintScreen)
            {
                SnapshotManager.Capture();
                return true;
            }
            return false;
        }
    }
}
