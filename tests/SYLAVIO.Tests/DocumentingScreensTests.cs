/*
 * Drives the documenting screens end to end through the FormDriver helpers. Each test starts with
 * an empty store and with every message box answering Yes while its text is recorded. Tests then
 * create instruments through CategoryForm and reopen them in their creation forms, run a
 * double-contact switch task from the task list, and export and print its result. Because screens
 * are modal, a WhenShown handler is always registered before the Tap that opens its form, and it
 * runs while the form is shown. Values seen inside handlers leave through the messages and
 * closedWith fields or through captured locals. Dispose resets the message-box answer and the
 * device settings so the next test starts clean.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;
using Stubs.Devices;
using SYLAVIO.Core.Module;
using SYLAVIO.Documenting;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Documenting.Runtime;
using SYLAVIO.Documenting.Tasks;
using SYLAVIO.Documenting.Types;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Documenting;
using SYLAVIO.UI.Documenting.Common;
using SYLAVIO.UI.Documenting.Instrument.Creation;
using SYLAVIO.UI.Documenting.Print;
using SYLAVIO.UI.Documenting.Results;
using SYLAVIO.UI.Documenting.Test;
using SYLAVIO.Windows.Forms;
using Xunit;
using static SYLAVIO.Tests.FormDriver;

namespace SYLAVIO.Tests
{
    public class DocumentingScreensTests : IDisposable
    {
        /// <summary>
        /// Every message-box text shown during a test, appended by the AutoAnswer set in the
        /// constructor, so tests can assert that a warning appeared without any dialog being
        /// answered by hand.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// The switch test form's DialogResult, captured inside RunSwitchTask's handler while the
        /// form is still open and read by the test after RunSwitchTask returns.
        /// </summary>
        private DialogResult closedWith;

        public DocumentingScreensTests()
        {
            // Fixes the language so that asserted texts such as "Setpoint Out Range" and "The
            // printer is not online." match.
            SYLAVIO.Resources.StringsManager.SetCurrentLanguage("en-US");
            // Empties results, tasks and instruments so that counts such as GetInstrumentCount
            // start from zero in every test.
            SCPIManager.DeleteAllResults();
            SCPIManager.DeleteAllTasks();
            SCPIManager.DeleteAllInstruments();
            // Every confirmation is answered Yes, so actions such as Delete go ahead, and each
            // text is kept for assertions.
            IMessageBox.AutoAnswer = text => { messages.Add(text); return DialogResult.Yes; };
            // Removes any double-contact switch profile file left at FILEPATH by an earlier test;
            // File.Delete does nothing when the file is absent.
            File.Delete(SYLAVIO.UI.Documenting.Instrument.Profile.DoubleContactSwitchProfile.FILEPATH);
        }

        public void Dispose()
        {
            // Drops the handler so later tests do not append to this instance's messages list.
            IMessageBox.AutoAnswer = null;
            // Clears the device values that RunSwitchTask and the print test set (time scale,
            // contacts, printer online) so they do not carry over.
            DeviceSettings.ClearOverrides();
        }

        /// <summary>
        /// Taps the item and types the text into the keypad it opens.
        /// </summary>
        private static void Type(Control item, string text)
        {
            // The handler is registered before the tap because Tap shows the keypad modally. Each
            // character is pressed as its own key, so "dcs7" presses "d", "c", "s", "7", and OK
            // then closes the keypad.
            WhenShown<KeypadBox>(k => { Press(k, text.Select(c => c.ToString()).ToArray()); k.DialogResult = DialogResult.OK; });
            Tap(item);
        }

        private static ucToolButton SaveButton(Form form)
        {
            // The save button is the bottom button of the form's first toolbar. The same lookup
            // serves creation, save-info and preview forms.
            return form.Controls.OfType<ucToolBar>().First().BottomButton;
        }

        /// <summary>
        /// New → the category's item in CategoryForm; fill runs on the creation form it opens.
        /// </summary>
        private static TInstrument Create(string categoryItem, Action<InstrumentInfoForm> fill)
        {
            using (CategoryForm category = new CategoryForm())
            {
                // Registered first because tapping the category item opens the creation form
                // modally, and Tap returns only after it closes.
                WhenShown<InstrumentInfoForm>(fill);
                Tap(Field<ucListItem>(category, categoryItem));
                // Read after the creation form has closed, so it holds the instrument that fill's
                // Save produced.
                return category.NewInstrument;
            }
        }

        private static TInstrument DefaultSwitch()
        {
            // Saves with every creation-form default untouched; the first test shows such a switch
            // listed as "DCS-1".
            return Create("liDoubleContactSwitch", f => Tap(SaveButton(f)));
        }

        /// <summary>
        /// The cells' texts of the report rows that the PrintManager builder makes.
        /// </summary>
        private static List<string[]> ReportRows(string builder, params object[] args)
        {
            // The builder is a non-public static PrintManager method found by name. The args must
            // match its parameters, or Invoke throws, and its return value must be a
            // List<LineInfo> for the cast to succeed.
            var rows = (List<PrintManager.LineInfo>)typeof(PrintManager).GetMethod(builder, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            // Reduces each line to its cells' Txt so rows compare as plain string arrays.
            return rows.Select(r => r.LineStrings.Select(c => c.Txt).ToArray()).ToList();
        }

        [Fact]
        public void TheTileOpensTheListsOfTheStore()
        {
            // Stored before the program starts, so the documenting list has exactly one entry to
            // show.
            DefaultSwitch();
            Program.Start();
            DocumentingApp app = SYLAVIO.Apps.AppBase.Applications.Apps.OfType<DocumentingApp>().First();
            List<string> listed = null;
            WhenShown<DocumentingForm>(f =>
            {
                // Reads the head texts of the first tab's list items, then cancels so app.Open
                // returns.
                listed = f.Controls.OfType<ucTabControl>().Single().TabPages[0].Controls.OfType<ucListItem>().Select(i => i.HeadText).ToList();
                f.DialogResult = DialogResult.Cancel;
            });
            app.Open();
            Assert.Equal(new[] { "DCS-1" }, listed);
        }

        [Fact]
        public void ADoubleContactSwitchRefusesASetpointOutsideItsSetpointRangeAndReopensWithItsValues()
        {
            TInstrument created = Create("liDoubleContactSwitch", f =>
            {
                // 65 is entered first and Save is tapped: it is refused with a message and nothing
                // is stored. Then 52 is accepted.
                Enter(Field<ucListItem>(f, "liFirstSetpoint"), "65");
                Tap(SaveButton(f));
                Assert.Equal(0, SCPIManager.GetInstrumentCount());
                Enter(Field<ucListItem>(f, "liFirstSetpoint"), "52");
                Type(Field<ucListItem>(f, "liSN"), "dcs7");
                // Index 1 is chosen so the reopened form can show that the second switch type was
                // stored.
                Field<ucListOptionsItem>(f, "liSecondSwitchType").SelectedIndex = 1;
                Tap(SaveButton(f));
            });

            Assert.Contains("Setpoint Out Range", messages);
            // Reloads from the store by Id rather than reusing the created object, so the fields
            // checked below come from storage.
            using (InstrumentInfoForm form = CategoryForm.CreateCreationForm(InstrumentManager.Load(created.Id), CreationMode.Edit))
            {
                Assert.IsType<DoubleContactSwitchForm>(form);
                // Stored as entered but shown with one decimal.
                Assert.Equal("52.0", Field<ucListItem>(form, "liFirstSetpoint").TailText);
                Assert.Equal("dcs7", Field<ucListItem>(form, "liSN").TailText);
                Assert.Equal(1, Field<ucListOptionsItem>(form, "liSecondSwitchType").SelectedIndex);
            }
        }

        [Fact]
        public void AnRTDIsStoredAndReopensWithItsValues()
        {
            TInstrument created = Create("liRTD", f =>
            {
                Type(Field<ucListItem>(f, "liSN"), "r42");
                Enter(Field<ucListItem>(f, "liTolerance"), "0.15");
                Tap(SaveButton(f));
            });

            TInstrument stored = InstrumentManager.Load(created.Id);
            Assert.IsType<SensorInstrument>(stored);
            using (InstrumentInfoForm form = CategoryForm.CreateCreationForm(stored, CreationMode.Edit))
            {
                Assert.IsType<RTDForm>(form);
                Assert.Equal("r42", Field<ucListItem>(form, "liSN").TailText);
                Assert.Equal("± 0.15", Field<ucListItem>(form, "liTolerance").TailText);
                // Output range and sensor were never entered, so these are the form's default
                // values.
                Assert.Equal("(100.000 ~ 138.510)", Field<ucListItem>(form, "liOutputRange").TailText);
                Assert.Equal("Pt100(385)", Field<ucListItem>(form, "liSensor").TailText);
            }
        }

        [Fact]
        public void EveryCategoryStoresItsDefaultInstrumentAndReopensItInItsForm()
        {
            // Each name must be a ucListItem field of CategoryForm, or Field fails to find it.
            string[] items = { "liRTD", "liTC", "liThermistor", "liTransmitter", "liSwitch", "liLiquidInGlassThermometer",
                "liTemperatureController", "liBimetallicThermometer", "liFilledSystemThermometer", "liThermometersForTransformerWindings",
                "liSurfaceThermometer", "liDigitalThermometer", "liDoubleContactSwitch", "liRTDDialGauge" };
            foreach (string item in items)
            {
                Type formType = null;
                // Records the form type each category opened, then saves its defaults.
                TInstrument created = Create(item, f => { formType = f.GetType(); Tap(SaveButton(f)); });
                // Reopening in Copy mode must yield the same form type, so each stored instrument
                // maps back to the form that made it.
                using (InstrumentInfoForm form = CategoryForm.CreateCreationForm(InstrumentManager.Load(created.Id), CreationMode.Copy))
                    Assert.Equal(formType, form.GetType());
            }
            // One instrument per category: none lost and none stored twice.
            Assert.Equal(items.Length, SCPIManager.GetInstrumentCount());
        }

        [Fact]
        public void DeleteInTheEditFormRemovesTheInstrument()
        {
            TInstrument created = DefaultSwitch();
            using (InstrumentInfoForm form = CategoryForm.CreateCreationForm(created, CreationMode.Edit))
                Tap(Field<ucToolButton>(form, "btnDelete"));
            Assert.Equal(0, SCPIManager.GetInstrumentCount());
        }

        /// <summary>
        /// A task of the default double-contact switch made in the task list, run to the end with
        /// the simulated contacts (A closes at 50 and opens at 45, B at 60 and 55, or as contactB
        /// says) and saved with the button named close.
        /// </summary>
        private TResult RunSwitchTask(List<int> rows, string contactB = "Auto", string close = "btnF6")
        {
            // All device values are written before any form is built; Dispose clears them again.
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            DeviceSettings.Set("Electric", "Fitted", 1);
            DeviceSettings.Set("Electric", "Online", 1);
            // Both channels are set to Auto first, then channel B is set to contactB, so "Open"
            // keeps B from ever acting.
            foreach (string channel in new[] { "ChannelA", "ChannelB" })
                DeviceSettings.Set(channel, "Contact", "Auto");
            DeviceSettings.Set("ChannelA", "SwitchClose", 50);
            DeviceSettings.Set("ChannelA", "SwitchOpen", 45);
            DeviceSettings.Set("ChannelB", "SwitchClose", 60);
            DeviceSettings.Set("ChannelB", "SwitchOpen", 55);
            DeviceSettings.Set("ChannelB", "Contact", contactB);
            DefaultSwitch();
            using (DocumentingForm list = new DocumentingForm())
            {
                ucTabControl tabs = list.Controls.OfType<ucTabControl>().Single();
                // Tab 1 is the task list.
                tabs.SelectedIndex = 1;
                // Tapping New opens a RadioListForm whose first row is picked; the second
                // RadioListForm that this opens is cancelled. The keypad then takes "t1" as the
                // task name, which the export test later finds in the CSV file name.
                WhenShown<RadioListForm>(r =>
                {
                    WhenShown<RadioListForm>(next => next.DialogResult = DialogResult.Cancel);
                    Tap(Field<ucListItem[]>(r, "rows")[0]);
                });
                // The New button is found by its image.
                Type(list.Controls.OfType<ucToolBar>().Single().Controls.OfType<ucToolButton>().First(b => b.Image == SYLAVIO.Resources.ImagesManager.File_New), "t1");

                // Runs when the task is tapped at the end of the list handling: F6 starts the run,
                // the run is waited out, the action points of each list are counted, and the save
                // form is confirmed before the close button is tapped.
                WhenShown<DoubleContactSwitchTestForm>(test =>
                {
                    Tap(Field<ucToolButton>(test, "btnF6"));
                    RunUntil(() => test.RunningInfo.State == TRunningState.RunCompleted);
                    foreach (string points in new[] { "_firstOpenPoints", "_firstClosePoints", "_secondOpenPoints", "_secondClosePoints" })
                        rows.Add(Field<List<ActionPoint>>(test, points).Count);
                    WhenShown<SaveInfoForm>(save => Tap(SaveButton(save)));
                    Tap(Field<ucToolButton>(test, close));
                    closedWith = test.DialogResult;
                });
                // The tab holds only the task just made; tapping it opens its test form.
                Tap(tabs.TabPages[1].Controls.OfType<ucListItem>().Single());
            }
            // The store was emptied in the constructor, so the one header returned is this run's
            // result.
            return ResultManager.Load(SCPIManager.LoadResultHeaders(0, 1).Single().Id);
        }

        [Fact]
        public void ATaskWithTheSwitchRunsItsTestToTheEndAndIsSaved()
        {
            List<int> rows = new List<int>();
            TResult result;
            try
            {
                // Moves the program's clock 400 days ahead. The finally block restores it even if
                // the run throws, so later tests see the normal clock.
                DateTimeEx.Offset = TimeSpan.FromDays(400);
                result = RunSwitchTask(rows);
            }
            finally
            {
                DateTimeEx.Offset = TimeSpan.Zero;
            }

            // Each of the four lists (A open, A close, B open, B close) got exactly one action
            // point.
            Assert.Equal(new[] { 1, 1, 1, 1 }, rows);
            Assert.True(SCPIManager.LoadTask(result.Task.Id).IsExecuted);
            // saved at the program's clock
            Assert.True(SCPIManager.LoadTask(result.Task.Id).UpdateTime > DateTime.Now.AddDays(300));
            TContactResultPointList first = result.ResultData.ContactResultPointLists[0], second = result.ResultData.ContactResultPointLists[1];
            // Each value must lie near its channel's configured threshold (50, 45, 60, 55), with
            // one unit of room on the side the sweep approaches from.
            Assert.InRange((double)first[0, SwitchStatus.Close].ActionValue, 49.5, 51);
            Assert.InRange((double)first[0, SwitchStatus.Open].ActionValue, 44, 45.5);
            Assert.InRange((double)second[0, SwitchStatus.Close].ActionValue, 59.5, 61);
            Assert.InRange((double)second[0, SwitchStatus.Open].ActionValue, 54, 55.5);
        }

        [Fact]
        public void ASecondContactThatNeverActsGetsASweepBackDownBeforeTheWarningAndExitSavesWithOK()
        {
            List<int> rows = new List<int>();
            // Channel B is held open and the form is closed with F1 instead of F6.
            RunSwitchTask(rows, "Open", "btnF1");

            // A closed on the way up to 70 and opened on the way back down to 40
            Assert.Equal(new[] { 1, 1, 0, 0 }, rows);
            Assert.Contains(SYLAVIO.Resources.StringsManager.GetString("DRADETO_Task_SwitchTest_NoAction"), messages);
            // Exiting with F1 after the warning still saves, and the form returns OK.
            Assert.Equal(DialogResult.OK, closedWith);
        }

        [Fact]
        public void TheResultExportsItsCsvAndPrintsItsPagesOrSaysThePrinterIsOffLine()
        {
            TResult result = RunSwitchTask(new List<int>());
            // The print folder is cleared so its PNG count can only come from this print.
            if (Directory.Exists(PrintHelper.Folder)) Directory.Delete(PrintHelper.Folder, true);
            // The CSV export writes into this relative folder.
            Directory.CreateDirectory("Hard Disk");
            int pages = 0;
            using (ResultInfoForm form = new ResultInfoForm(result))
            {
                // The event handlers are invoked by name through Call rather than by tapping.
                Call(form, "btnExport_Tapped", null, EventArgs.Empty);
                WhenShown<PrintPreviewForm>(preview =>
                {
                    pages = preview.PageCount;
                    Tap(SaveButton(preview));
                    preview.DialogResult = DialogResult.Cancel;
                });
                Call(form, "btnPrint_Tapped", null, EventArgs.Empty);
                // With the printer offline, the second print shows the offline message instead of
                // a preview.
                DeviceSettings.Set("Printer", "Online", 0);
                Call(form, "btnPrint_Tapped", null, EventArgs.Empty);
            }

            // The file name is the task name, any middle part, then the execution id.
            string csv = Directory.GetFiles("Hard Disk", "t1_*_" + result.ExecutionId + ".csv").Single();
            // The setpoints of both contacts appear with one decimal, separated by an empty cell.
            Assert.Contains("Setpoint °C,50.0, ,60.0", File.ReadAllText(csv));
            // each contact's open and close under its own set point's Open and Close
            TContactResultPointList first = result.ResultData.ContactResultPointLists[0], second = result.ResultData.ContactResultPointLists[1];
            List<string[]> rows = ReportRows("GetSwitchContactLinesInfo", result, 1);
            // Each row holds the cycle number, then the open and close values under the columns of
            // its own contact, leaving the other contact's cells empty.
            Assert.Contains(new[] { "1", first[0, SwitchStatus.Open].ActionValue.ToString(), first[0, SwitchStatus.Close].ActionValue.ToString(), "", "" }, rows);
            Assert.Contains(new[] { "1", "", "", second[0, SwitchStatus.Open].ActionValue.ToString(), second[0, SwitchStatus.Close].ActionValue.ToString() }, rows);
            Assert.True(pages > 0);
            // Saving the preview wrote one PNG per page.
            Assert.Equal(pages, Directory.GetFiles(PrintHelper.Folder, "*.png").Length);
            Assert.Contains("The printer is not online.", messages);
        }

        [Fact]
        public void AReadingToleranceTransmitterPrintsAndExportsItsErrorsUnderTheirHeadersAndAnEmptyFirstListStillPrints()
        {
            // A tolerance of ± 1 % on the output side, judged as a reading error.
            TErrorDataInfo tolerance = new TErrorDataInfo(InstrumentCategory.CATEGORY_TRANSMITTER, ErrorSegmentMethod.FullRange, ErrorMode.Output, null,
                new[] { "± 1 %" }, new[] { "± 1 %" }, ErrorType.ReadingError, null);
            TransmitterInstrument tx = new TransmitterInstrument(InstrumentCategory.CATEGORY_TRANSMITTER, "TT-9", "9", "", "", "", CreationFlag.Local,
                new TRange(IOType.AO, 0.1, new TValue(0, 1), new TValue(100, 1), TemperatureUnit.C),
                new TRange(IOType.AO, 0.1, new TValue(4, 3), new TValue(20, 3), ElectricUnit.mA), "", 0.001, tolerance, TransmitterType.Analog, HartProcessType.PV);
            TTask task = new TTask("tx", "", new TTestInfo(23.5, TemperatureUnit.C, 45, new TProcessSetting(1),
                new TStandardSettings(1, 0.1f, 60, 0.2f, 5, false, 0.05f, 30)), new List<TInstrument> { tx });
            // A single point: set 0, input 0.05, output 4.012 mA.
            TProcessResultPoint point = new TProcessResultPoint(new TValue(0, 1), new TValue(0.05, 2), new TValue(4.012, 3));
            TProcessResultPointList list = new TProcessResultPointList();
            list.Lists.Add(new List<TProcessResultPoint> { point });
            TResult result = new TResult(task, tx, new TResultData(new List<TProcessResultPointList> { list }, null), TResultType.Actual, Guid.NewGuid(), "Ann", "", null);

            // setpoint, corrected, indication, absolute error, result error: as the header says
            ErrorResult error = tx.ErrorInfo.CalculateError(point.SetValue, point.InputValue, point.OutputValue);
            // Built from CalculateError, so the expected cells follow whatever the error
            // calculation gives.
            string[] cells = { point.SetValue.ToString(), point.InputValue.ToString(), point.OutputValue.ToString(), error.AbsErrorValue.ToString(), error.ResultErrorValueText };
            // The data row is the last line, after the header lines.
            Assert.Equal(cells, ReportRows("GetGeneralResultDataLineInfo", result, 1, tx.ErrorInfo, list, "°C", "mA").Last());
            // The CSV holds the same cells joined by commas and ending in "\n".
            Assert.Contains(string.Join(",", cells) + "\n", ResultInfoForm.CreateResultDataTableCsv(result, tx.ErrorInfo, list, "°C", "mA"));

            // The first point list is null, yet InitializePages must still return a page.
            TResult empty = new TResult(task, tx, new TResultData(new List<TProcessResultPointList> { null }, null), TResultType.Actual, Guid.NewGuid(), "Ann", "", null);
            List<Bitmap> pages = PrintManager.InitializePages(empty, 1, 1, new Size(800, 1100));
            Assert.Single(pages);
            // The page bitmaps are disposed here because the test owns them.
            pages.ForEach(p => p.Dispose());
        }
    }
}
