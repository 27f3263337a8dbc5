using System;
using System.Runtime.InteropServices;
using SelreFen.OS;

namespace SYLAVIO.UI.Base
{
    /// <summary>
    /// A form with its window procedure subclassed: every message of the window, and every WM_COPYDATA that another
    /// process sends to it by its window text, goes to DefWndProc first. An override handles what it needs and
    /// passes the rest on with Native.CallWindowProc(prevWndProc, ...).
    /// </summary>
    public class ucWndProcForm : SYLAVIO.Windows.Forms.ucForm
    {
        #region - Fields -

        /// <summary>
        /// The window procedure the form had before it was subclassed.
        /// </summary>
        protected IntPtr prevWndProc;

        // Kept so that the procedure behind prevWndProc stays alive as long as the form.
        private WndProcDelegate baseWndProc;
        private CopyDataReceiver copyDataReceiver;

        #endregion
        #region - Constructor -

        public ucWndProcForm()
        {
            baseWndProc = new WndProcDelegate(BaseWndProc);
            prevWndProc = Marshal.GetFunctionPointerForDelegate(baseWndProc);
        }

        #endregion
        #region - Override Methods -

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            copyDataReceiver = new CopyDataReceiver(this, Text, DefWndProc);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (copyDataReceiver != null)
            {
                copyDataReceiver.Dispose();
                copyDataReceiver = null;
            }
            base.OnHandleDestroyed(e);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            m.Result = DefWndProc(m.HWnd, (WM)m.Msg, m.WParam, m.LParam);
        }

        /// <summary>
        /// The subclassed window procedure.
        /// </summary>
        protected virtual IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            return Native.CallWindowProc(prevWndProc, hWnd, msg, wParam, lParam);
        }

        #endregion
        #region - Private Methods -

        private IntPtr BaseWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            System.Windows.Forms.Message m = System.Windows.Forms.Message.Create(hWnd, (int)msg, wParam, lParam);
            base.WndProc(ref m);
            return m.Result;
        }

        #endregion
    }
}
