using System.Threading;
using System.Windows.Forms;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// Shows a message while a job runs in the background, and returns the job's answer once it
    /// has finished.
    /// </summary>
    public static class IWaitingMessageBox
    {
        /// <summary>
        /// The job; it runs off the user interface thread and gets the box that waits for it.
        /// </summary>
        public delegate DialogResult BackgroundCallback(MessageBoxForm box);

        /// <summary>
        /// Blocks until callback has returned. cancelable adds a Cancel button that stops the
        /// waiting (not the job) and returns Cancel.
        /// </summary>
        public static DialogResult Show(string text, string caption, bool cancelable, BackgroundCallback callback)
        {
            DialogResult result = DialogResult.Cancel;
            using (MessageBoxForm box = cancelable
                ? new MessageBoxForm(text, caption, MessageBoxIcon.Information, DialogResult.Cancel)
                : new MessageBoxForm(text, caption, MessageBoxIcon.Information))
            {
                bool done = false;
                box.Shown += (s, e) =>
                {
                    Thread worker = new Thread(() =>
                    {
                        result = callback(box);
                        done = true;
                        try
                        {
                            box.BeginInvoke(new MethodInvoker(() => box.DialogResult = DialogResult.OK));
                        }
                        catch (System.InvalidOperationException)
                        {
                            // The box was cancelled and is gone already.
                        }
                    });
                    worker.IsBackground = true;
                    worker.Start();
                };
                box.ShowDialog();
                return done ? result : DialogResult.Cancel;
            }
        }
    }
}
