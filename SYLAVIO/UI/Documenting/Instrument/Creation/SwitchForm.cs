/*
 * Creates or edits a single-contact switch on top of the range, tolerance and identity items that
 * RangeInstrumentForm provides. The constructor seeds the set point, its search range and the
 * deadband from an existing SwitchInstrument or from the range, then adds three tap items and an
 * NO/NC option. Each tap edits a field through EditNumber or EditPair and ends in ShowValues,
 * which writes every field into the item texts. IsValid checks the set point order before
 * CreateInstrument packs the fields into a SwitchInstrument.
 */
using System;
using System.Windows.Forms;
using SelreFen.Conversion;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Documenting.Common;
using SYLAVIO.Windows.Forms;
using SYLAVIO.Module.Electric.Enums;

namespace SYLAVIO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// A temperature switch with one contact: its range, set point, the range the set point is
    /// searched in, the set point error (the tolerance), NO/NC and the allowed deadband. A new
    /// switch starts with its set point in the middle of the range.
    /// </summary>
    public class SwitchForm : RangeInstrumentForm
    {
        private readonly ucListItem liSetpoint, liSetpointRange, liDeadband;
        private readonly ucListOptionsItem liSwitchType = new ucListOptionsItem();
        /// <summary>
        /// Working copies of the switch values: the tap handlers change them and CreateInstrument
        /// reads them.
        /// </summary>
        private double setpoint, setpointLower, setpointUpper, deadbandMin, deadbandMax;

        public SwitchForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.CATEGORY_SWITCH, ErrorMode.UC, null)
        {
            SwitchInstrument inst = instrument as SwitchInstrument;
            // A null or non-switch instrument gets the defaults. For example, range 0..200 gives
            // set point 100, search range 0..200 and deadband 0..20, which is a tenth of the span.
            setpoint = inst != null ? (double)inst.FirstSetpoint : (range.Lrv + range.Urv) / 2;
            setpointLower = inst != null ? inst.SetpointLower : range.Lrv;
            setpointUpper = inst != null ? inst.SetpointUpper : range.Urv;
            deadbandMin = inst != null ? inst.DeadBandMin : 0;
            deadbandMax = inst != null ? inst.DeadBandMax : Math.Abs(range.Urv - range.Lrv) / 10;

            liSetpoint = AddItem("DRADETO_Task_SwitchSetpoint", NextTop(), delegate
            {
                // The limits are taken with Min and Max, so a range entered high to low, such as
                // 100..0, still gives the limits 0..100.
                setpoint = EditNumber(setpoint, liSetpoint.HeadText, range.Decimals, Math.Min(range.Lrv, range.Urv), Math.Max(range.Lrv, range.Urv));
                ShowValues();
            });
            liSetpointRange = AddItem("DRADETO_Task_SetpointRange", NextTop(), delegate
            {
                // Passing the fields by ref lets EditPair store the new pair straight into them.
                EditPair(liSetpointRange.HeadText, ref setpointLower, ref setpointUpper, Math.Min(range.Lrv, range.Urv), Math.Max(range.Lrv, range.Urv));
            });
            liDeadband = AddItem("DRADETO_Task_Deadband", NextTop(), delegate
            {
                double span = Math.Abs(range.Urv - range.Lrv);
                // The deadband may reach one span either way: a span of 200 allows -200..200.
                EditPair(liDeadband.HeadText, ref deadbandMin, ref deadbandMax, -span, span);
            });
            liSwitchType.LocalizableHeadTextKeyword = "DRADETO_Task_SwitchTypes";
            liSwitchType.LocalizableOptionsTextKeywords = new string[] { "DRADETO_SwitchTypes_NO", "DRADETO_SwitchTypes_NC" };
            liSwitchType.Location = new System.Drawing.Point(4, NextTop());
            liSwitchType.Size = new System.Drawing.Size(530, 55);
            // The option index is used as the SwitchType value here and in CreateInstrument, so
            // the order NO, NC must match the enum values.
            liSwitchType.SelectedIndex = inst != null ? (int)inst.SwitchType : 0;
            pnlInfo.Controls.Add(liSwitchType);
            ShowValues();
        }

        /// <summary>
        /// Edits a lower and upper value, stored ascending.
        /// </summary>
        private void EditPair(string title, ref double lower, ref double upper, double low, double high)
        {
            using (NumericRangeBox numeric = new NumericRangeBox())
            {
                numeric.Unit = range.Unit;
                numeric.Decimals = range.Decimals;
                numeric.LowLimit = low;
                numeric.HighLimit = high;
                numeric.Values = new double[] { lower, upper };
                numeric.Title = title;
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    // Entering 60 and then 40 stores lower 40 and upper 60.
                    lower = Math.Min(numeric.Lower, numeric.Upper);
                    upper = Math.Max(numeric.Lower, numeric.Upper);
                }
            }
            // On cancel the pair is left as it was, but the texts are still refreshed.
            ShowValues();
        }

        protected override void ShowValues()
        {
            base.ShowValues();
            // liDeadband is the last of the three items assigned in the constructor body. Until
            // then, including during the base constructor, which runs first, only the base values
            // are shown.
            if (liDeadband == null) return;
            liSetpoint.TailText = TextConverter.Format(setpoint, range.Decimals, false);
            liSetpointRange.TailText = string.Format("({0} ~ {1})", TextConverter.Format(setpointLower, range.Decimals, false),
                TextConverter.Format(setpointUpper, range.Decimals, false));
            liDeadband.TailText = string.Format("({0}~{1})", TextConverter.Format(deadbandMin, range.Decimals, false),
                TextConverter.Format(deadbandMax, range.Decimals, false));
            liSetpoint.TailAdditionalText = liSetpointRange.TailAdditionalText = liDeadband.TailAdditionalText = range.UnitText;
        }

        /// <summary>
        /// Lrv &lt;= setpoint lower &lt;= setpoint &lt;= setpoint upper &lt;= Urv.
        /// </summary>
        protected override bool IsValid()
        {
            // With range 0..100, the values 40 <= 50 <= 60 pass. A set point of 70 with an upper
            // of 60 fails and shows the out-of-range message.
            if (setpointLower >= Math.Min(range.Lrv, range.Urv) && setpointLower <= setpoint && setpoint <= setpointUpper
                && setpointUpper <= Math.Max(range.Lrv, range.Urv))
                return true;
            IMessageBox.Show(StringsManager.GetString("DRADETO_Task_SetpointOutRange"), StringsManager.GetString("DRADETO_Task_Title"),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        protected override TInstrument CreateInstrument(TErrorDataInfo error)
        {
            // The contact is always DryContact; tolerance and Resolution come from the base form.
            return new SwitchInstrument(Category, TaskName, liSN.TailText, liLocation.TailText, liOwner.TailText, liNotes.TailText,
                CreationFlag.Valid, range, Profile.Accuracy, setpoint, tolerance, error, (SwitchType)liSwitchType.SelectedIndex,
                setpointLower, setpointUpper, SwitchCategory.DryContact, deadbandMin, deadbandMax, Resolution);
        }
    }
}
