using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SYLAVIO.Core;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Tools;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Documenting.Common;
using SYLAVIO.UI.Documenting.Instrument.Profile;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.UI.Documenting.Instrument.Creation
{
    /// <summary>
    /// A creation form for an instrument judged over its range: the input range, the output range
    /// (when the output is in another unit than the input, e.g. Ω of an RTD, mA of a transmitter),
    /// the sensor curve (when the category has curves) and the tolerance ("± value unit" on the
    /// input side, or on the output side for ErrorMode.Output). The defaults of a new instrument are
    /// the JSON profile Profiles/&lt;category&gt;Profile.json, which a new instrument's save rewrites.
    /// </summary>
    public abstract class RangeInstrumentForm : InstrumentInfoForm
    {
        protected InstrumentProfile Profile = new InstrumentProfile();
        protected TRange range, outputRange;
        protected double tolerance;
        protected string xferFunctionName;
        protected ucListItem liRange, liOutputRange, liSensor, liTolerance;
        private readonly InstrumentCategory category;
        private readonly ErrorMode errorMode;
        private readonly string[] sensorNames;
        private int itemTop = 275;

        protected RangeInstrumentForm(string title, TInstrument instrument, CreationMode mode, string oldName,
            InstrumentCategory category, ErrorMode errorMode, string[] sensorNames)
            : base(title, instrument, mode)
        {
            this.category = category;
            this.errorMode = errorMode;
            this.sensorNames = sensorNames;
            if (File.Exists(ProfilePath))
                Profile = JsonConvert.DeserializeObject<InstrumentProfile>(File.ReadAllText(ProfilePath)) ?? Profile;

            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
                TaskName = instrument.Name;
            else if (CreationMode == CreationMode.Copy)
                TaskName = TaskHelper.GetCopyTaskName(oldName);
            else
                TaskName = TaskHelper.GenerateNameIncreasedByNumber(Profile.Name);
            liName.TailText = TaskName;
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Click;

            string[] tolerances;
            if (instrument != null)
            {
                range = instrument.InputInfo;
                outputRange = instrument.OutputInfo ?? range;
                TErrorDataInfo error = instrument.ErrorInfo != null ? instrument.ErrorInfo.ErrorDataInfo : null;
                tolerances = error != null ? error.ToleranceStrs : null;
                xferFunctionName = error != null ? error.XferFunctionName : null;
                liSN.TailText = instrument.SN;
                liLocation.TailText = instrument.Location;
                liNotes.TailText = instrument.Note;
                liOwner.TailText = instrument.Owner;
            }
            else
            {
                range = GetInputRange(Profile, TemperatureUnit.C);
                int decimals = TRange.GetDecimals(Profile.OutputDigits, Profile.OutputLRV, Profile.OutputURV);
                outputRange = Profile.OutputUnitId == 0 ? range : new TRange(new TValue(Profile.OutputLRV, decimals),
                    new TValue(Profile.OutputURV, decimals), Units.GetUnitById(Profile.OutputUnitId));
                tolerances = Profile.ToleranceStrs;
                xferFunctionName = sensorNames != null ? sensorNames[Math.Min(Profile.TransferFunctionCode, sensorNames.Length - 1)] : null;
            }
            tolerance = tolerances != null && tolerances.Length > 0 ? new TError(tolerances[0], null).Tolerance : 0;

            liRange = AddItem("DRADETO_Task_Range", NextTop(), liRange_Tapped);
            if (outputRange.UnitText != range.UnitText)
                liOutputRange = AddItem("DRADETO_Task_OutputRange", NextTop(), liOutputRange_Tapped);
            if (sensorNames != null)
                liSensor = AddItem("DRADETO_Task_Sensor", NextTop(), liSensor_Tapped);
            liTolerance = AddItem("DRADETO_Task_Tolerance", NextTop(), liTolerance_Tapped);
            ShowValues();
        }

        #region Properties
        public InstrumentCategory Category
        {
            get { return category; }
        }

        /// <summary>
        /// The range the tolerance is given in.
        /// </summary>
        protected TRange ErrorRange
        {
            get { return errorMode == ErrorMode.Output ? outputRange : range; }
        }

        /// <summary>
        /// The smallest step of the input range's readings.
        /// </summary>
        protected double Resolution
        {
            get { return Math.Pow(10, -range.Decimals); }
        }

        private string ProfilePath
        {
            get { return Path.Combine(FilePath.Profiles, GetType().Name.Replace("Form", "Profile") + ".json"); }
        }
        #endregion

        /// <summary>
        /// The top of the next item added below the ones there are.
        /// </summary>
        protected int NextTop()
        {
            itemTop += 55;
            return itemTop - 55;
        }

        protected virtual void ShowValues()
        {
            liRange.TailText = range.ToLowerUpperString();
            liRange.TailAdditionalText = range.UnitText;
            if (liOutputRange != null)
            {
                liOutputRange.TailText = outputRange.ToLowerUpperString();
                liOutputRange.TailAdditionalText = outputRange.UnitText;
            }
            if (liSensor != null)
                liSensor.TailText = xferFunctionName;
            liTolerance.TailText = "± " + TextConverter.Format(tolerance, ErrorRange.Decimals, false);
            liTolerance.TailAdditionalText = ErrorRange.UnitText;
        }

        #region Item handlers
        void liRange_Tapped(object sender, EventArgs e)
        {
            range = EditRange(range, liRange.HeadText);
            if (liOutputRange == null) outputRange = range;
            ShowValues();
        }

        void liOutputRange_Tapped(object sender, EventArgs e)
        {
            outputRange = EditRange(outputRange, liOutputRange.HeadText);
            ShowValues();
        }

        void liSensor_Tapped(object sender, EventArgs e)
        {
            using (RadioListForm select = new RadioListForm(liSensor.HeadText, sensorNames))
            {
                if (select.ShowDialog() != DialogResult.OK) return;
                xferFunctionName = sensorNames[select.SelectedIndex];
                ShowValues();
            }
        }

        protected void liTolerance_Tapped(object sender, EventArgs e)
        {
            tolerance = EditNumber(tolerance, liTolerance.HeadText, ErrorRange.Decimals, 0, Math.Abs(ErrorRange.Urv - ErrorRange.Lrv));
            ShowValues();
        }

        /// <summary>
        /// Edits a number within the limits; the old one on cancel.
        /// </summary>
        protected double EditNumber(double value, string title, int decimals, double low, double high)
        {
            using (NumericBox numeric = new NumericBox())
            {
                numeric.Value = Math.Round(value, decimals);
                numeric.Decimals = decimals;
                numeric.LowLimit = low;
                numeric.HighLimit = high;
                numeric.Title = string.Format("{0} ({1}~{2})", title, Math.Round(low, decimals), Math.Round(high, decimals));
                return numeric.ShowDialog() == DialogResult.OK ? numeric.Value : value;
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// The tolerance as the error data of the instrument.
        /// </summary>
        protected TErrorDataInfo GetErrorDataInfo(double value)
        {
            string text = string.Format("± {0} {1}", value, ErrorRange.UnitText);
            return new TErrorDataInfo(category, ErrorSegmentMethod.FullRange, errorMode, null, new string[] { text }, new string[] { text },
                ErrorType.TypeError, xferFunctionName);
        }

        /// <summary>
        /// The instrument with the values of the form.
        /// </summary>
        protected abstract TInstrument CreateInstrument(TErrorDataInfo error);

        /// <summary>
        /// The tolerances the profile keeps for the next new instrument.
        /// </summary>
        protected virtual string[] ProfileTolerances
        {
            get { return GetErrorDataInfo(tolerance).ToleranceStrs; }
        }

        /// <summary>
        /// Checks the values before a save; false (after telling the user) keeps the form open.
        /// </summary>
        protected virtual bool IsValid()
        {
            return true;
        }

        void BottomButton_Click(object sender, EventArgs e)
        {
            if (!IsValid() || IsNameEmpty()) return;
            TInstrument instrument = CreateInstrument(GetErrorDataInfo(tolerance));
            if (CreationMode == CreationMode.Edit || CreationMode == CreationMode.TaskEdit)
            {
                RefInstrument.Edit(instrument);
                InstrumentManager.Update(RefInstrument);
            }
            else
            {
                if (CreationMode == CreationMode.New)
                {
                    Profile.Name = TaskName;
                    Profile.InputLRV = range.Lrv;
                    Profile.InputURV = range.Urv;
                    Profile.InputDigits = range.Digits;
                    Profile.InputUnitId = range.Unit.Id;
                    Profile.OutputLRV = outputRange.Lrv;
                    Profile.OutputURV = outputRange.Urv;
                    Profile.OutputDigits = outputRange.Digits;
                    Profile.OutputUnitId = liOutputRange == null ? 0 : outputRange.Unit.Id;
                    Profile.TransferFunctionCode = sensorNames != null ? Math.Max(0, Array.IndexOf(sensorNames, xferFunctionName)) : 0;
                    Profile.ToleranceStrs = ProfileTolerances;
                    File.WriteAllText(ProfilePath, JsonConvert.SerializeObject(Profile, Formatting.Indented));
                }
                InstrumentManager.Add(instrument);
                RefInstrument = instrument;
            }
            DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
