using SelreFen.Application.Core;

namespace SYLAVIO.Core.Module
{
    /// <summary>
    /// One change of a switch contact: the new state and the temperature of the block at that
    /// moment.
    /// </summary>
    public struct SwitchAction
    {
        public SwitchAction(SwitchStatus status, double value, Unit unit)
            : this()
        {
            Status = status;
            Value = value;
            Unit = unit;
        }

        public SwitchStatus Status { get; set; }

        public double Value { get; set; }

        public Unit Unit { get; set; }
    }
}
