using SelreFen.Application.Core;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.UI.Documenting.Test
{
    /// <summary>
    /// A switch action seen in a test: the temperature it acted at and the way the block moved.
    /// </summary>
    public class ActionPoint
    {
        public ActionPoint(TValue actionValue, ProcessDirection direction)
        {
            ActionValue = actionValue;
            Direction = direction;
        }

        public TValue ActionValue { get; private set; }

        public ProcessDirection Direction { get; private set; }
    }
}
