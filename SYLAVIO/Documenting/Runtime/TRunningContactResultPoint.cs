using SelreFen.Application.Core;
using SYLAVIO.Core.Module;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Runtime
{
    /// <summary>
    /// A switch action found in a run: the contact, open or closed, the temperature it acted at,
    /// the repeat and the way the block moved.
    /// </summary>
    public class TRunningContactResultPoint
    {
        public TRunningContactResultPoint(TContactRunningPoint point, SwitchStatus status, TValue actionValue, int repeatIndex, ProcessDirection direction)
        {
            Point = point;
            Status = status;
            ActionValue = actionValue;
            RepeatIndex = repeatIndex;
            Direction = direction;
        }

        public TContactRunningPoint Point { get; private set; }

        public SwitchStatus Status { get; private set; }

        public TValue ActionValue { get; private set; }

        public int RepeatIndex { get; private set; }

        public ProcessDirection Direction { get; private set; }
    }
}
