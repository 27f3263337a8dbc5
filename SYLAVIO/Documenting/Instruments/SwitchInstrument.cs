using SelreFen.Application.Core;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Module.Electric.Enums;

namespace SYLAVIO.Documenting.Instruments
{
    /// <summary>
    /// A temperature switch: its contact should switch at FirstSetpoint, within SetpointLower ~
    /// SetpointUpper, and reset within the dead band DeadBandMin ~ DeadBandMax. Input and output
    /// share one range.
    /// </summary>
    public class SwitchInstrument : TInstrument
    {
        public SwitchInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange range, string accuracy, double setpoint, double setpointError, TErrorDataInfo errorDataInfo,
            SwitchType switchType, double setpointLower, double setpointUpper, SwitchCategory switchCategory,
            double deadBandMin, double deadBandMax, double resolution)
            : base(category, name, sn, location, owner, note, creationFlag, range, range, accuracy, resolution, errorDataInfo)
        {
            SetContact(switchType, setpoint, setpointError, setpointLower, setpointUpper, switchCategory, deadBandMin, deadBandMax);
        }

        public SwitchInstrument(DIInstrumentSwitch instrument)
            : base(instrument)
        {
            SetContact(instrument.SwitchType, instrument.FirstSetpoint, instrument.SetpointError, instrument.SetpointLower,
                instrument.SetpointUpper, instrument.SwitchCatgory, instrument.DeadBandMin, instrument.DeadBandMax);
        }

        /// <summary>
        /// Only the values every instrument stores; the caller sets the contact.
        /// </summary>
        protected SwitchInstrument(DIInstrument instrument)
            : base(instrument)
        {
        }

        #region Properties
        public SwitchType SwitchType { get; set; }

        public TValue FirstSetpoint { get; set; }

        public double SetpointError { get; set; }

        public double SetpointLower { get; set; }

        public double SetpointUpper { get; set; }

        public SwitchCategory SwitchCatgory { get; set; }

        public double DeadBandMin { get; set; }

        public double DeadBandMax { get; set; }
        #endregion

        /// <summary>
        /// Sets the contact; the set point takes the range's decimals.
        /// </summary>
        protected void SetContact(SwitchType switchType, double setpoint, double setpointError, double setpointLower, double setpointUpper,
            SwitchCategory switchCategory, double deadBandMin, double deadBandMax)
        {
            SwitchType = switchType;
            FirstSetpoint = new TValue(setpoint, InputInfo.Decimals);
            SetpointError = setpointError;
            SetpointLower = setpointLower;
            SetpointUpper = setpointUpper;
            SwitchCatgory = switchCategory;
            DeadBandMin = deadBandMin;
            DeadBandMax = deadBandMax;
            SetDeadBand(ErrorInfo, deadBandMin, deadBandMax);
        }

        /// <summary>
        /// The contact's errors judge its dead band against these limits.
        /// </summary>
        protected static void SetDeadBand(IError error, double deadBandMin, double deadBandMax)
        {
            TErrorInfo info = error as TErrorInfo;
            if (info != null)
            {
                info.DeadBandMin = deadBandMin;
                info.DeadBandMax = deadBandMax;
            }
        }

        public override DIInstrument ConvertToDIInstrument()
        {
            return new DIInstrumentSwitch(this);
        }
    }
}
