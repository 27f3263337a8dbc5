/*
 * Shows a double-contact switch test in three stacked views: a text picture of the instrument with
 * live readings, a chart of the block curve with a line at each switch action, and a table of
 * actions with the pass mark. A one-second timer refreshes the picture while it is visible.
 * DrawPoint adds to the chart until StopDrawing is called, and ClearGraphView starts it again.
 * DrawRunningTable rebuilds the table from the action lists and sets the mark that GetIsPassed
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Core.Module;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components.DLoggerChart;
using SYLAVIO.UI.Documenting.Test.Channels;
using SYLAVIO.Windows.Forms;
using SYLAVIO.Windows.Forms.Chart;

namespace SYLAVIO.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// The view of the double-contact switch test: before the run the instrument and the live
    /// readings (block, contact A, contact B), while it runs the block curve with a line at each
    /// switch action, and the table of the actions found (per repeat: open and close of each
    /// contact) with the pass mark.
    /// </summary>
    public class ucDoubleContactSwitchTestView : Control
    {
        private readonly TestForm form;
        private readonly RefTestChannel refChannel;
        private readonly SwitchTestChannel channelA, channelB;
        private readonly ucLabel lblPicture = new ucLabel();
        private readonly ucLogChart chart = new ucLogChart();
        private readonly Timer timer = new Timer();
        private ucTable table;
        private bool isPassed;
        /// <summary>
        /// StopDrawing clears this so later points are ignored; ClearGraphView sets it again.
        /// </summary>
        private bool drawing = true;

        public ucDoubleContactSwitchTestView(TestForm form, RefTestChannel refChannel, SwitchTestChannel channelA, SwitchTestChannel channelB)
        {
            this.form = form;
            this.refChannel = refChannel;
            this.channelA = channelA;
            this.channelB = channelB;
            Size = new Size(540, 480);
            // The picture and the chart fill the same area; which one shows depends on the
            // visibility calls.
            lblPicture.Bounds = chart.Bounds = new Rectangle(0, 0, 540, 480);
            lblPicture.Font = new Font("Arial", 16F, FontStyle.Regular);
            lblPicture.Alignment = Alignment.MiddleCenter;
            Controls.Add(lblPicture);
            Controls.Add(chart);
            ClearGraphView();
            // This must run before any SetTableVisible call, since table is null until
            // DrawRunningTable first creates it.
            ClearTableView();
            timer.Interval = 1000;
            timer.Tick += delegate { ShowReadings(); };
            timer.Start();
            ShowReadings();
        }

        private DoubleContactSwitchInstrument Instrument
        {
            // Read on every use, so it follows the running task. The cast fails if the first
            // instrument is not a DoubleContactSwitchInstrument.
            get { return (DoubleContactSwitchInstrument)form.RunningInfo.Task.Instruments[0]; }
        }

        private void ShowReadings()
        {
            // Skips the text work while the picture is hidden, since the timer keeps ticking.
            if (!lblPicture.Visible) return;
            DoubleContactSwitchInstrument instrument = Instrument;
            lblPicture.Text = string.Format("{0}\n{1} {2}\n\n{3}\nA: {4}    B: {5}", instrument.Name,
                instrument.InputInfo, instrument.SecondInputInfo, refChannel.PVText, channelA.PVText, channelB.PVText);
        }

        #region Views
        public void SetPictureVisible(bool visible)
        {
            lblPicture.Visible = visible;
            // Refreshes at once rather than waiting up to a second for the timer.
            ShowReadings();
        }

        public void SetGraphVisible(bool visible)
        {
            chart.Visible = visible;
        }

        public void SetTableVisible(bool visible)
        {
            table.Visible = visible;
        }
        #endregion

        #region Graph
        public void ClearGraphView()
        {
            chart.Clear();
            DoubleContactSwitchInstrument instrument = Instrument;
            // For example, setpoint lowers 40 and 50 and a block PV of 23.4 give low 23.4, and
            // uppers 60 and 70 give high 70, so the Y axis runs from 18 to 75.
            double low = Math.Min(Math.Min(instrument.SetpointLower, instrument.SecondSetpointLower), PVForAxis(false));
            double high = Math.Max(Math.Max(instrument.SetpointUpper, instrument.SecondSetpointUpper), PVForAxis(true));
            chart.XAxis = new DAxis("s", chart.GridArea.Width, 5, 0, 300, 0);
            chart.YAxisLeft = new DAxis(instrument.InputInfo.UnitText, chart.GridArea.Height, 6, Math.Floor(low - 5), Math.Ceiling(high + 5), 0);
            drawing = true;
            chart.Invalidate();
        }

        private static double PVForAxis(bool upper)
        {
            double pv = SYLAVIO.Module.Controller.Controller.Entity.PV;
            // A NaN reading returns the value that loses the Min or Max, so the axis then rests on
            // the setpoint ranges alone.
            return double.IsNaN(pv) ? (upper ? double.MinValue : double.MaxValue) : pv;
        }

        /// <summary>
        /// A reading of the block at t seconds after the start.
        /// </summary>
        public void DrawPoint(double t, double pv, bool adjusted)
        {
            // Points after StopDrawing are dropped until ClearGraphView turns drawing back on.
            if (!drawing) return;
            chart.AddPoint("PV", new DPoint(t, pv), ThemesManager.Theme.TextClr, 2, true);
            chart.Invalidate();
        }

        /// <summary>
        /// A switch action: a line at its time.
        /// </summary>
        public void DrawMarker(Marker marker, bool isAdjust)
        {
            // Markers are drawn even after StopDrawing.
            chart.AddSplitLine(new DPoint(marker.Time, marker.Value));
            chart.Invalidate();
        }

        public void StopDrawing()
        {
            drawing = false;
        }
        #endregion

        #region Table
        public void ClearTableView()
        {
            // Empty lists give a table with headers only, no pass row and isPassed false.
            DrawRunningTable(new List<ActionPoint>(), new List<ActionPoint>(), new List<ActionPoint>(), new List<ActionPoint>(), true, null, null, SwitchType.NO, 0);
        }

        /// <summary>
        /// The actions by repeat: open and close of contact A, then of contact B; the last row
        /// says whether both contacts are within their setpoint error and deadband.
        /// </summary>
        public void DrawRunningTable(List<ActionPoint> firstOpen, List<ActionPoint> firstClose, List<ActionPoint> secondOpen, List<ActionPoint> secondClose,
            bool isNormallyOpen, TContactResultPointList first, TContactResultPointList second, SwitchType switchType, int repeats)
        {
            // Keeps the old table's visibility across rebuilds; the first table starts hidden.
            bool visible = table != null && table.Visible;
            if (table != null)
            {
                Controls.Remove(table);
                // The old table is removed and disposed before its replacement is built.
                table.Dispose();
            }
            table = new ucTable();
            table.Visible = visible;
            string open = StringsManager.GetString("DRADETO_Task_SwitchTest_Open"), close = StringsManager.GetString("DRADETO_Task_SwitchTest_Close");
            table.AddColumn(StringsManager.GetString("DRADETO_Task_Repeats"), 100);
            foreach (string head in new[] { "A " + open, "A " + close, "B " + open, "B " + close })
                table.AddColumn(head, 108);
            // The row count follows the longest list, and shorter lists leave blank cells. For
            // example, 3 A opens and 2 A closes give 3 rows, with the third A close empty.
            int rows = Math.Max(Math.Max(firstOpen.Count, firstClose.Count), Math.Max(secondOpen.Count, secondClose.Count));
            for (int i = 0; i < rows; i++)
                table.AddRow((i + 1).ToString(), ActionValueText(firstOpen, i), ActionValueText(firstClose, i), ActionValueText(secondOpen, i), ActionValueText(secondClose, i));
            // Both contacts must pass, each checked against its own error info and switch type
            // from the instrument, and at least one row must exist.
            isPassed = rows > 0 && first != null && second != null && IsPassed(Instrument.ErrorInfo, first, Instrument.SwitchType)
                && IsPassed(Instrument.SecondErrorInfo, second, Instrument.SecondSwitchType);
            if (rows > 0)
                table.AddRow(string.Empty, StringsManager.GetString(isPassed ? "DRADETO_Task_Passed" : "DRADETO_Task_NotPassed"));
            table.Bounds = new Rectangle(0, 0, 540, 480);
            Controls.Add(table);
            table.BringToFront();
        }

        private static string ActionValueText(List<ActionPoint> points, int index)
        {
            return index < points.Count ? points[index].ActionValue.ToString() : string.Empty;
        }

        private static bool IsPassed(IError error, TContactResultPointList list, SwitchType switchType)
        {
            // A missing error info or an empty result list counts as not passed.
            if (error == null || list.Count == 0) return false;
            SwitchErrorResults results = error.CalculateSwitchErrors(list.List, switchType);
            return !results.SetpointError.IsOver && !results.Deadband.IsOver;
        }

        /// <summary>
        /// Both contacts acted within their setpoint error and deadband.
        /// </summary>
        public bool GetIsPassed()
        {
            return isPassed;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
