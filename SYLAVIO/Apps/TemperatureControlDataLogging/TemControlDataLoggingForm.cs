using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SYLAVIO.Module.Controller;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;

namespace SYLAVIO.Apps.TemperatureControlDataLogging
{
    /// <summary>
    /// Settings screen of a logging test: the ramp from the start to the end temperature (in °C),
    /// the logging interval, the dwell and the fluctuation phase. The profile is saved on every
    /// change; Start runs the test, the results button opens the stored sessions.
    /// </summary>
    public partial class TemControlDataLoggingForm : ucForm
    {
        private TemControlDataLoggingProfile _profile;

        public TemControlDataLoggingForm()
        {
            InitializeComponent();

            SuspendLayout();

            toolBar.BottomButton.DialogResult = DialogResult.None;
            // The bottom button runs the test without closing this form.
            toolBar.BottomButton.Tapped += new EventHandler(OnStart_Click);
            toolBar.BottomButton.Image = ImagesManager.Start;

            titleBar.Title = StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging");

            btnResults.Image = ImagesManager.ResultView;

            _profile = LoadProfile();
            // Index 0 of the on/off rows is "ON".
            liUseCurrentValue.SelectedIndex = _profile.IsStartTemUseCurrentValue ? 0 : 1;
            liFluctuation.SelectedIndex = _profile.IsFluctuationEnable ? 0 : 1;
            ShowProfile();

            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// A missing or unreadable settings file gives the factory defaults.
        /// </summary>
        internal static TemControlDataLoggingProfile LoadProfile()
        {
            try
            {
                if (File.Exists(TemControlDataLoggingProfile.FILEPATH))
                {
                    TemControlDataLoggingProfile profile = JsonConvert.DeserializeObject<TemControlDataLoggingProfile>(File.ReadAllText(TemControlDataLoggingProfile.FILEPATH));
                    if (profile != null)
                        return profile;
                }
            }
            catch
            {
            }
            return new TemControlDataLoggingProfile();
        }

        private void SaveProfile()
        {
            File.WriteAllText(TemControlDataLoggingProfile.FILEPATH, JsonConvert.SerializeObject(_profile, Formatting.Indented));
        }

        private void ShowProfile()
        {
            liStartTem.TailText = TextConverter.Format(_profile.StartTem, 2);
            liStartTem.TailAdditionalText = TemperatureUnit.C.Name;
            liEndTem.TailText = TextConverter.Format(_profile.EndTem, 2);
            liEndTem.TailAdditionalText = TemperatureUnit.C.Name;
            liInterval.TailText = _profile.Interval.ToString();
            liInterval.TailAdditionalText = "s";
            liDwellTime.TailText = _profile.DwellTime.ToString();
            liDwellTime.TailAdditionalText = "min";
            liFluctuationTime.TailText = _profile.FuctuationTime.ToString();
            liFluctuationTime.TailAdditionalText = "min";

            // The start row is hidden while the current PV is the start, and the fluctuation time
            // while the phase is off; the rows below move up.
            liStartTem.Visible = !_profile.IsStartTemUseCurrentValue;
            liEndTem.Top = _profile.IsStartTemUseCurrentValue ? liUseCurrentValue.Bottom : liStartTem.Bottom;
            liInterval.Top = liEndTem.Bottom;
            liDwellTime.Top = liInterval.Bottom;
            liFluctuation.Top = liDwellTime.Bottom;
            liFluctuationTime.Top = liFluctuation.Bottom;
            liFluctuationTime.Visible = _profile.IsFluctuationEnable;
        }

        /// <summary>
        /// Opens a number box on the range; returns NaN when it is cancelled.
        /// </summary>
        private double EditValue(string title, double value, double low, double high, int decimals, string unit)
        {
            using (NumericBox box = new NumericBox())
            {
                box.Title = title;
                if (decimals == 0)
                    box.Style = TextStyle.Int;
                box.Decimals = decimals;
                box.LowLimit = low;
                box.HighLimit = high;
                box.Value = Math.Min(Math.Max(value, low), high);
                box.Message = String.Format("({0}~{1}){2}", box.LowLimit, box.HighLimit, unit);
                box.TextSelected = true;
                if (box.ShowDialog() == DialogResult.OK)
                    return box.Value;
            }
            return double.NaN;
        }

        /// <summary>
        /// The set-point range of the controller, in °C.
        /// </summary>
        private double EditTemperature(string title, double value)
        {
            double low = Math.Round(TemperatureUnit.ConvertToCelsius(Controller.Entity.SetpointLower, Controller.Entity.TemperatureUnit), 2);
            double high = Math.Round(TemperatureUnit.ConvertToCelsius(Controller.Entity.SetpointUpper, Controller.Entity.TemperatureUnit), 2);
            return EditValue(title, value, low, high, 2, TemperatureUnit.C.Name);
        }

        private void liStartTem_Click(object sender, EventArgs e)
        {
            double v = EditTemperature(liStartTem.HeadText, _profile.StartTem);
            if (!double.IsNaN(v))
            {
                _profile.StartTem = v;
                SaveProfile();
                ShowProfile();
            }
        }

        private void liEndTem_Click(object sender, EventArgs e)
        {
            double v = EditTemperature(liEndTem.HeadText, _profile.EndTem);
            if (!double.IsNaN(v))
            {
                _profile.EndTem = v;
                SaveProfile();
                ShowProfile();
            }
        }

        private void liInterval_Click(object sender, EventArgs e)
        {
            double v = EditValue(liInterval.HeadText, _profile.Interval, 1, 10, 0, "s");
            if (!double.IsNaN(v))
            {
                _profile.Interval = (int)v;
                SaveProfile();
                ShowProfile();
            }
        }

        /// <summary>
        /// The times are whole minutes of at least 1: the running form turns them into timer
        /// intervals, which must not be 0.
        /// </summary>
        private void liDwellTime_Click(object sender, EventArgs e)
        {
            double v = EditValue(liDwellTime.HeadText, _profile.DwellTime, 1, 120, 0, "min");
            if (!double.IsNaN(v))
            {
                _profile.DwellTime = (int)v;
                SaveProfile();
                ShowProfile();
            }
        }

        private void liFluctuationTime_Click(object sender, EventArgs e)
        {
            double v = EditValue(liFluctuationTime.HeadText, _profile.FuctuationTime, 1, 120, 0, "min");
            if (!double.IsNaN(v))
            {
                _profile.FuctuationTime = (int)v;
                SaveProfile();
                ShowProfile();
            }
        }

        private void liUseCurrentValue_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            _profile.IsStartTemUseCurrentValue = (0 == liUseCurrentValue.SelectedIndex);
            SaveProfile();
            ShowProfile();
        }

        private void liFluctuation_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            _profile.IsFluctuationEnable = (0 == liFluctuation.SelectedIndex);
            SaveProfile();
            ShowProfile();
        }

        private void OnStart_Click(object sender, EventArgs e)
        {
            using (RunningForm rf = new RunningForm(_profile))
            {
                if (rf.ShowDialog() == DialogResult.OK)
                {
                    // A saved test goes straight to the results list.
                    btnResults_Click(sender, e);
                }
            }
        }

        private void btnResults_Click(object sender, EventArgs e)
        {
            using (ResultsForm rf = new ResultsForm())
            {
                rf.ShowDialog();
            }
        }
    }
}
