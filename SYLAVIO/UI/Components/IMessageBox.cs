using System;
using System.Windows.Forms;

namespace SYLAVIO.UI.Components
{
    /// <summary>
    /// Shows a message as a modal MessageBoxForm and returns the answer.
    /// </summary>
    public static class IMessageBox
    {
        /// <summary>
        /// When set, Show asks it instead of showing a box (the text is passed); for runs without a
        /// user, e.g. tests.
        /// </summary>
        public static Func<string, DialogResult> AutoAnswer;

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(text, caption, buttons, icon, 0);
        }

        /// <summary>
        /// A box left unanswered for timeoutMs milliseconds (0: never) closes with Cancel.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int timeoutMs)
        {
            if (AutoAnswer != null)
                return AutoAnswer(text);
            using (MessageBoxForm box = new MessageBoxForm(text, caption, icon, GetAnswers(buttons)))
            using (Timer timer = new Timer())
            {
                if (timeoutMs > 0)
                {
                    timer.Interval = timeoutMs;
                    timer.Tick += (s, e) => { timer.Stop(); box.DialogResult = DialogResult.Cancel; };
                    timer.Start();
                }
                return box.ShowDialog();
            }
        }

        private static DialogResult[] GetAnswers(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                default: return new[] { DialogResult.OK };
            }
        }
    }
}
