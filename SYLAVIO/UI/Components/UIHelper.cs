using System.Windows.Forms;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// Runs code on the thread that owns a control.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// Runs action on the control's thread and waits for it; from that thread (or before the
        /// control has a window) it runs at once.
        /// </summary>
        public static void UIThread(Control control, MethodInvoker action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }

        /// <summary>
        /// As UIThread, but does nothing for a control that is already disposed (e.g. a form
        /// closed while a timer or device event was on its way).
        /// </summary>
        public static void UIThreadSafe(Control control, MethodInvoker action)
        {
            if (control == null || control.IsDisposed || control.Disposing)
                return;
            try
            {
                UIThread(control, action);
            }
            catch (System.ObjectDisposedException)
            {
            }
        }
    }
}
