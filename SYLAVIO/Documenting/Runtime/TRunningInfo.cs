using System.Collections.Generic;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Tasks;
using SYLAVIO.Module.Electric;

namespace SYLAVIO.Documenting.Runtime
{
    /// <summary>
    /// A run of a task's test: the points to test for each instrument (for a double-contact switch
    /// its two contacts, read on the switch inputs of channel A and B), the actions found for each
    /// contact, and the state of the run.
    /// </summary>
    public class TRunningInfo
    {
        private TRunningState state = TRunningState.Ready;

        public TRunningInfo(TTask task)
        {
            Task = task;
            RunningPoints = new List<List<TContactRunningPoint>>();
            ContactRunningResultPointListArray = new TContactRunningResultPointList[] { new TContactRunningResultPointList(), new TContactRunningResultPointList() };
            double rate = task.TestInfo != null && task.TestInfo.StandardSettings != null ? task.TestInfo.StandardSettings.ControllerSlewRateCelsius : 0;
            foreach (TInstrument instrument in task.Instruments)
            {
                DoubleContactSwitchInstrument dcs = instrument as DoubleContactSwitchInstrument;
                if (dcs != null)
                    RunningPoints.Add(new List<TContactRunningPoint>
                    {
                        new TContactRunningPoint(ElectricalChannel.CHA_Switch, dcs.FirstSetpoint, rate, 0),
                        new TContactRunningPoint(ElectricalChannel.CHB_Switch, dcs.SecondSetpoint, rate, 1)
                    });
            }
        }

        public event RunningStateChangedHandle OnRunningStateChanged;

        public TTask Task { get; private set; }

        public List<List<TContactRunningPoint>> RunningPoints { get; private set; }

        public TContactRunningResultPointList[] ContactRunningResultPointListArray { get; private set; }

        /// <summary>
        /// Setting it raises OnRunningStateChanged with the state before.
        /// </summary>
        public TRunningState State
        {
            get { return state; }
            set
            {
                TRunningState preState = state;
                state = value;
                RunningStateChangedHandle handler = OnRunningStateChanged;
                if (handler != null)
                    handler(this, value, preState);
            }
        }
    }
}
