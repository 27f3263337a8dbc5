using SelreFen.Conversion;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Types;
using SYLAVIO.UI.Documenting.Common;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// A dial thermometer with an RTD inside: the RTD's ranges, curve and tolerance, and the
    /// tolerance of the dial (in temperature, read over the same range).
    /// </summary>
    public class RTDDialGaugeForm : RangeInstrumentForm
    {
        private readonly ucListItem liDialTolerance;
        private double dialTolerance;

        public RTDDialGaugeForm(string title, TInstrument instrument, CreationMode mode, string oldName)
            : base(title, instrument, mode, oldName, InstrumentCategory.CATEGORY_RTDDIALGAUGETHERMOMETER, ErrorMode.Input,
                  new string[] { "Pt100(385)", "Pt1000(385)" })
        {
            RTDDialGaugeInstrument dial = instrument as RTDDialGaugeInstrument;
            string[] tolerances = dial != null && dial.DialErrorInfo != null ? dial.DialErrorInfo.ErrorDataInfo.ToleranceStrs : Profile.ToleranceStrs;
            dialTolerance = tolerances != null && tolerances.Length > 0 ? new TError(tolerances[tolerances.Length - 1], null).Tolerance : 0;
            liDialTolerance = AddItem("DRADETO_Task_DialTolerance", NextTop(), delegate
            {
                dialTolerance = EditNumber(dialTolerance, liDialTolerance.HeadText, range.Decimals, 0, range.Urv - range.Lrv);
                ShowValues();
            });
            ShowValues();
        }

        protected override void ShowValues()
        {
            base.ShowValues();
            if (liDialTolerance == null) return;
            liDialTolerance.TailText = "± " + TextConverter.Format(dialTolerance, range.Decimals, false);
            liDialTolerance.TailAdditionalText = range.UnitText;
        }

        private TErrorDataInfo DialErrorDataInfo
        {
            get
            {
                string[] texts = { string.Format("± {0} {1}", dialTolerance, range.UnitText) };
                return new TErrorDataInfo(Category, ErrorSegmentMethod.FullRange, ErrorMode.Input, null, texts, texts, ErrorType.TypeError, null);
            }
        }

        protected override string[] ProfileTolerances
        {
            get { return new string[] { GetErrorDataInfo(tolerance).ToleranceStrs[0], DialErrorDataInfo.ToleranceStrs[0] }; }
        }

        protected override TInstrument CreateInstrument(TErrorDataInfo error)
        {
            return new RTDDialGaugeInstrument(Category, TaskName, liSN.TailText, liLocation.TailText, liOwner.TailText, liNotes.TailText,
                CreationFlag.Valid, range, outputRange, Profile.Accuracy, Resolution, error, range, DialErrorDataInfo, DialErrorDataInfo);
        }
    }
}
