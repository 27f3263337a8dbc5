using System.Globalization;
using SelreFen.Protocols.SCPI;

namespace SYLAVIO.SCPI
{
    /// <summary>
    /// The forward form: shown, filled and locked by a remote client.
    /// </summary>
    public partial class SCPICommand : SCPICommandRegister
    {
        private static ForwardForm forwardForm;
        private static bool isForwardLocked = false;

        private static bool ShowForwardForm(CommandInfo commandInfo)
        {
            bool show = commandInfo.ParamInfo[0].Value == "1";
            string title = TrimQuoteStr(commandInfo.ParamInfo[1].Value);
            if (!OnUIThread(commandInfo, true, () =>
            {
                if (forwardForm != null)
                {
                    forwardForm.Locked = false;
                    forwardForm.Close();
                    forwardForm = null;
                }
                if (show)
                {
                    forwardForm = new ForwardForm(title) { Locked = isForwardLocked };
                    forwardForm.FormClosed += (s, e) => { isForwardShow = false; forwardForm = null; };
                    forwardForm.Show();
                }
            }))
                return false;
            isForwardShow = show;
            return true;
        }

        private static bool QueryForwardForm(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(isForwardShow ? "1" : "0");
            return true;
        }

        /// <summary>
        /// Shows a value on line &lt;index&gt; of the forward form.
        /// </summary>
        private static bool SetForwardFormValue(CommandInfo commandInfo)
        {
            int index;
            if (!int.TryParse(commandInfo.ParamInfo[0].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out index) || index < 0)
            {
                AddMessageToErrorQueue(ExecutionError.Illegal_parameter_value, commandInfo);
                return false;
            }
            if (!isForwardShow)
            {
                AddMessageToErrorQueue(ExecutionError.Execution_Error, commandInfo);
                return false;
            }
            valueBuffer = commandInfo.ParamInfo[1].Value;
            string value = valueBuffer;
            return OnUIThread(commandInfo, true, () => forwardForm.SetValue(index, value));
        }

        private static bool LockForwardForm(CommandInfo commandInfo)
        {
            isForwardLocked = commandInfo.ParamInfo[0].Value == "1";
            if (forwardForm != null)
                forwardForm.Locked = isForwardLocked;
            return true;
        }
    }
}
