using SelreFen.Application.Core;
using SYLAVIO.Core.Module;

namespace SYLAVIO.Documenting.Results
{
    /// <summary>
    /// One action of a switch contact: the set point it belongs to, the reference value when the
    /// contact changed, the state it changed to, and which contact it was (0 first, 1 second).
    /// </summary>
    public class TContactResultPoint
    {
        public TContactResultPoint(TValue setValue, TValue actionValue, SwitchStatus state, int processIndex)
        {
            SetValue = setValue;
            ActionValue = actionValue;
            SWState = state;
            ProcessIndex = processIndex;
        }

        public TValue SetValue { get; set; }

        public TValue ActionValue { get; set; }

        public SwitchStatus SWState { get; set; }

        public int ProcessIndex { get; set; }
    }
}
