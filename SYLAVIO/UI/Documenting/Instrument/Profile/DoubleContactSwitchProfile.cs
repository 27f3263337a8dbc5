/*
 * Holds the defaults for a new double-contact switch, with one set of properties per contact: the
 * first set is partly inherited from InstrumentProfile, and the second set uses the Second
 * properties. A new instance fills both sets with built-in values, and FILEPATH names the JSON
 * file under the profiles folder.
 */
using System.IO;
using SYLAVIO.Core;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Module.Electric.Enums;

namespace SYLAVIO.UI.Documenting.Instrument.Profile
{
    /// <summary>
    /// The defaults of a new double-contact switch: the values of the last one created, kept as
    /// JSON in FILEPATH; a new profile holds the built-in defaults (the contacts of the simulated
    /// channels A and B, devices.ini).
    /// </summary>
    public class DoubleContactSwitchProfile : InstrumentProfile
    {
        public static readonly string FILEPATH = Path.Combine(FilePath.Profiles, "DoubleContactSwitchProfile.json");

        /// <summary>
        /// Both contacts get the same scale settings: upper value 100, 4 digits and unit id 1.
        /// </summary>
        public DoubleContactSwitchProfile()
        {
            Name = "DCS-0";
            InputURV = SecondInputURV = 100;
            InputDigits = SecondInputDigits = 4;
            InputUnitId = SecondInputUnitId = 1;
            Accuracy = string.Empty;
        }

        public double Resolution { get; set; } = 0.1;
        /// <summary>
        /// Contact one acts at 50 and is searched in 40..60. Contact two acts at 60 and is searched
        /// in 50..70, so the two search ranges overlap by 10.
        /// </summary>
        public double FirstContactPoint { get; set; } = 50;
        public double SetpointError { get; set; } = 2;
        /// <summary>
        /// Both contacts default to a deadband of 2..8 and a setpoint error of 2.
        /// </summary>
        public double DeadBandMin { get; set; } = 2;
        public double DeadBandMax { get; set; } = 8;
        public double SetpointLower { get; set; } = 40;
        public double SetpointUpper { get; set; } = 60;
        public SwitchType SwitchType { get; set; }
        public SwitchCategory SwitchCatgory { get; set; } = SwitchCategory.RTD3;

        public double SecondInputLRV { get; set; }
        public double SecondInputURV { get; set; }
        public int SecondInputDigits { get; set; }
        public int SecondInputUnitId { get; set; }
        public double SecondResolution { get; set; } = 0.1;
        public double SecondSetpoint { get; set; } = 60;
        public double SecondSetpointError { get; set; } = 2;
        public double SecondDeadBandMin { get; set; } = 2;
        public double SecondDeadBandMax { get; set; } = 8;
        public double SecondSetpointLower { get; set; } = 50;
        public double SecondSetpointUpper { get; set; } = 70;
        public SwitchType SecondSwitchType { get; set; }
        public SwitchCategory SecondSwitchCatgory { get; set; } = SwitchCategory.RTD3;
    }
}
