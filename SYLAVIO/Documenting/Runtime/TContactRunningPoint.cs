using SelreFen.Application.Core;
using SYLAVIO.Core.Module;

namespace SYLAVIO.Documenting.Runtime
{
    /// <summary>
    /// A switch contact to test: the channel reading it, its set point, the rate the block moves
    /// at while it is searched, and its index among the instrument's contacts.
    /// </summary>
    public class TContactRunningPoint
    {
        public TContactRunningPoint(BaseChannel swChannel, TValue setValue, double slewRate, int processIndex)
        {
            SWChannel = swChannel;
            SetValue = setValue;
            SlewRate = slewRate;
            ProcessIndex = processIndex;
        }

        public BaseChannel SWChannel { get; private set; }

        public TValue SetValue { get; set; }

        public double SlewRate { get; private set; }

        public int ProcessIndex { get; private set; }
    }
}
