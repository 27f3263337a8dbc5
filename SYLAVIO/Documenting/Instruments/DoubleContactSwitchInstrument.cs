/*
 * Adds a second contact to SwitchInstrument. The first contact's settings go to the base class.
 * The second contact's settings are held in the Second properties and set only through SetSecond,
 * which also builds its TErrorInfo and hands its dead band limits on. The stored-form constructor
 * re-applies the first contact's fields through SetContact before filling in the second.
 */
using SelreFen.Application.Core;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Module.Electric.Enums;

namespace SYLAVIO.Documenting.Instruments
{
    /// <summary>
    /// A switch with two contacts. The first contact is the switch's own; the second has its own
    /// range, resolution and errors.
    /// </summary>
    public class DoubleContactSwitchInstrument : SwitchInstrument
    {
        public DoubleContactSwitchInstrument(InstrumentCategory category, string name, string sn, string location, string owner, string note,
            CreationFlag creationFlag, TRange range, string accuracy, double firstSetpoint, double setpointError, TErrorDataInfo firstErrorDataInfo,
            SwitchType switchType, double setpointLower, double setpointUpper, SwitchCategory switchCategory,
            double deadBandMin, double deadBandMax, double resolution,
            TRange secondRange, double secondSetpoint, double secondSetpointError, TErrorDataInfo secondErrorDataInfo,
            SwitchType secondSwitchType, double secondSetpointLower, double secondSetpointUpper, SwitchCategory secondSwitchCategory,
            double secondDeadBandMin, double secondDeadBandMax, double secondResolution)
            : base(category, name, sn, location, owner, note, creationFlag, range, accuracy, firstSetpoint, setpointError, firstErrorDataInfo,
                  switchType, setpointLower, setpointUpper, switchCategory, deadBandMin, deadBandMax, resolution)
        {
            // Runs after the base constructor, so the first contact is complete before the second
            // is set.
            SetSecond(secondRange, secondSetpoint, secondSetpointError, secondErrorDataInfo, secondSwitchType, secondSetpointLower,
                secondSetpointUpper, secondSwitchCategory, secondDeadBandMin, secondDeadBandMax, secondResolution);
        }

        public DoubleContactSwitchInstrument(DIIstrumentDoubleContactSwitch instrument)
            : base(instrument)
        {
            // Takes the first contact's switch type, setpoint, setpoint error and limits, category
            // and dead band from the stored instrument.
            SetContact(instrument.SwitchType, instrument.FirstSetpoint, instrument.SetpointError, instrument.SetpointLower,
                instrument.SetpointUpper, instrument.SwitchCatgory, instrument.DeadBandMin, instrument.DeadBandMax);
            // The cast maps stored null error data to null, which leaves SecondErrorInfo null.
            SetSecond(instrument.SecondInputInfo, instrument.SecondSetpoint, instrument.SecondSetpointError, (TErrorDataInfo)instrument.SecondErrorDataInfo,
                instrument.SecondSwitchType, instrument.SecondSetpointLower, instrument.SecondSetpointUpper, instrument.SecondSwitchCatgory,
                instrument.SecondDeadBandMin, instrument.SecondDeadBandMax, instrument.SecondResolution);
        }

        private void SetSecond(TRange range, double setpoint, double setpointError, TErrorDataInfo errorDataInfo, SwitchType switchType,
            double setpointLower, double setpointUpper, SwitchCategory switchCategory, double deadBandMin, double deadBandMax, double resolution)
        {
            SecondInputInfo = range;
            // range must not be null; the setpoint takes the range's decimals.
            SecondSetpoint = new TValue(setpoint, range.Decimals);
            SecondSetpointError = setpointError;
            SecondSwitchType = switchType;
            SecondSetpointLower = setpointLower;
            SecondSetpointUpper = setpointUpper;
            SecondSwitchCatgory = switchCategory;
            SecondDeadBandMin = deadBandMin;
            SecondDeadBandMax = deadBandMax;
            SecondResolution = resolution;
            // The second range is both the input and the output range, so this contact's errors
            // are judged in the units of that range alone.
            SecondErrorInfo = errorDataInfo != null ? new TErrorInfo(errorDataInfo, range, range) : null;
            // SecondErrorInfo is set first because SetDeadBand receives it; it may be null.
            SetDeadBand(SecondErrorInfo, deadBandMin, deadBandMax);
        }

        #region Properties
        /// <summary>
        /// Assigning a new range later does not rebuild SecondErrorInfo or the setpoint's decimals;
        /// only SetSecond keeps them in step.
        /// </summary>
        public TRange SecondInputInfo { get; set; }

        public TValue SecondSetpoint { get; set; }

        public double SecondSetpointError { get; set; }

        public SwitchType SecondSwitchType { get; set; }

        public double SecondSetpointLower { get; set; }

        public double SecondSetpointUpper { get; set; }

        public SwitchCategory SecondSwitchCatgory { get; set; }

        public double SecondDeadBandMin { get; set; }

        public double SecondDeadBandMax { get; set; }

        public double SecondResolution { get; set; }

        public IError SecondErrorInfo { get; protected set; }
        #endregion

        public override DIInstrument ConvertToDIInstrument()
        {
            // Gives the stored form, which the second constructor reads back.
            return new DIIstrumentDoubleContactSwitch(this);
        }
    }
}
