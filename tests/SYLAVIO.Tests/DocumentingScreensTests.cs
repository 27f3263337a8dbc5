using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;
using Stubs.Devices;
using SYLAVIO.Core.Module;
using SYLAVIO.Documenting;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Documenting.Runtime;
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
        private readonly List<string> messages = new List<string>();

        public DocumentingScreensTests()
        {
            SYLAVIO.Resources.StringsManager.SetCurrentLanguage("en-US");
            SCPIManager.DeleteAllResults();
            SCPIManager.DeleteAllTasks();
            SCPIManager.DeleteAllInstruments();
            IMessageBox.AutoAnswer = text => { messages.Add(text); return DialogResult.Yes; };
            File.Delete(SYLAVIO.UI.Documenting.Instrument.Profile.DoubleContactSwitchProfile.FILEPATH);
        }

        public void Dispose()
        {
            IMessageBox.AutoAnswer = null;
            DeviceSettings.ClearOverrides();
        }

        /// <summary>
        /// Taps the item and types the text into the keypad it opens.
        /// </summary>
        private static void Type(Control item, string text)
        {
            WhenShown<KeypadBox>(k => { Press(k, text.Select(c => c.ToString()).ToArray()); k.DialogResult = DialogResult.OK; });
            Tap(item);
        }

        private static ucToolButton SaveButton(Form form)
        {
            return form.Controls.OfType<ucToolBar>().First().BottomButton;
        }

        /// <summary>
        /// New → the category's item in CategoryForm; fill runs on the creation form it opens.
        /// </summary>
        private static TInstrument Create(string categoryItem, Action<InstrumentInfoForm> fill)
        {
            using (CategoryForm category = new CategoryForm())
            {
                WhenShown<InstrumentInfoForm>(fill);
                Tap(Field<ucListItem>(category, categoryItem));
                return category.NewInstrument;
            }
        }

        private static TInstrument DefaultSwitch()
        {
            return Create("liDoubleContactSwitch", f => Tap(SaveButton(f)));
        }

        [Fact]
        public void TheTileOpensTheListsOfTheStore()
        {
            DefaultSwitch();
            Program.Start();
            DocumentingApp app = SYLAVIO.Apps.AppBase.Applications.Apps.OfType<DocumentingApp>().First();
            List<string> listed = null;
            WhenShown<DocumentingForm>(f =>
            {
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
                Enter(Field<ucListItem>(f, "liFirstSetpoint"), "65");
                Tap(SaveButton(f));
                Assert.Equal(0, SCPIManager.GetInstrumentCount());
                Enter(Field<ucListItem>(f, "liFirstSetpoint"), "52");
                Type(Field<ucListItem>(f, "liSN"), "dcs7");
                Tap(SaveButton(f));
            });

            Assert.Contains("Setpoint Out Range", messages);
            using (InstrumentInfoForm form = CategoryForm.CreateCreationForm(InstrumentManager.Load(created.Id), CreationMode.Edit))
            {
                Assert.IsType<DoubleContactSwitchForm>(form);
                Assert.Equal("52.0", Field<ucListItem>(form, "liFirstSetpoint").TailText);
                Assert.Equal("dcs7", Field<ucListItem>(form, "liSN").TailText);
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
                Assert.Equal("(100.000 ~ 138.510)", Field<ucListItem>(form, "liOutputRange").TailText);
                Assert.Equal("Pt100(385)", Field<ucListItem>(form, "liSensor").TailText);
            }
        }

        [Fact]
        public void EveryCategoryStoresItsDefaultInstrumentAndReopensItInItsForm()
        {
            string[] items = { "liRTD", "liTC", "liThermistor", "liTransmitter", "liSwitch", "liLiquidInGlassThermometer",
                "liTemperatureController", "liBimetallicThermometer", "liFilledSystemThermometer", "liThermometersForTransformerWindings",
                "liSurfaceThermometer", "liDigitalThermometer", "liDoubleContactSwitch", "liRTDDialGauge" };
            foreach (string item in items)
            {
                Type formType = null;
                TInstrument created = Create(item, f => { formType = f.GetType(); Tap(SaveButton(f)); });
                using (InstrumentInfoForm form = CategoryForm.CreateCreationForm(InstrumentManager.Load(created.Id), CreationMode.Copy))
                    Assert.Equal(formType, form.GetType());
            }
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
        /// the simulated contacts (A closes at 50 and opens at 45, B at 60 and 55) and saved.
        /// </summary>
        private static TResult RunSwitchTask(List<int> rows)
        {
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            DeviceSettings.Set("Electric", "Fitted", 1);
            DeviceSettings.Set("Electric", "Online", 1);
            foreach (string channel in new[] { "ChannelA", "ChannelB" })
                DeviceSettings.Set(channel, "Contact", "Auto");
            DeviceSettings.Set("ChannelA", "SwitchClose", 50);
            DeviceSettings.Set("ChannelA", "SwitchOpen", 45);
            DeviceSettings.Set("ChannelB", "SwitchClose", 60);
            DeviceSettings.Set("ChannelB", "SwitchOpen", 55);
            DefaultSwitch();
            using (DocumentingForm list = new DocumentingForm())
            {
                ucTabControl tabs = list.Controls.OfType<ucTabControl>().Single();
                tabs.SelectedIndex = 1;
                WhenShown<RadioListForm>(r =>
                {
                    WhenShown<RadioListForm>(next => next.DialogResult = DialogResult.Cancel);
                    Tap(Field<ucListItem[]>(r, "rows")[0]);
                });
                Type(list.Controls.OfType<ucToolBar>().Single().Controls.OfType<ucToolButton>().First(b => b.Image == SYLAVIO.Resources.ImagesManager.File_New), "t1");

                WhenShown<DoubleContactSwitchTestForm>(test =>
                {
                    Tap(Field<ucToolButton>(test, "btnF6"));
                    RunUntil(() => test.RunningInfo.State == TRunningState.RunCompleted);
                    foreach (string points in new[] { "_firstOpenPoints", "_firstClosePoints", "_secondOpenPoints", "_secondClosePoints" })
                        rows.Add(Field<List<ActionPoint>>(test, points).Count);
                    WhenShown<SaveInfoForm>(save => Tap(SaveButton(save)));
                    Tap(Field<ucToolButton>(test, "btnF6"));
                });
                Tap(tabs.TabPages[1].Controls.OfType<ucListItem>().Single());
            }
            return ResultManager.Load(SCPIManager.LoadResultHeaders(0, 1).Single().Id);
        }

        [Fact]
        public void ATaskWithTheSwitchRunsItsTestToTheEndAndIsSaved()
        {
            List<int> rows = new List<int>();
            TResult result;
            try
            {
                DateTimeEx.Offset = TimeSpan.FromDays(400);
                result = RunSwitchTask(rows);
            }
            finally
            {
                DateTimeEx.Offset = TimeSpan.Zero;
            }

            Assert.Equal(new[] { 1, 1, 1, 1 }, rows);
            Assert.True(SCPIManager.LoadTask(result.Task.Id).IsExecuted);
            // saved at the program's clock
            Assert.True(SCPIManager.LoadTask(result.Task.Id).UpdateTime > DateTime.Now.AddDays(300));
            TContactResultPointList first = result.ResultData.ContactResultPointLists[0], second = result.ResultData.ContactResultPointLists[1];
            Assert.InRange((double)first[0, SwitchStatus.Close].ActionValue, 49.5, 51);
            Assert.InRange((double)first[0, SwitchStatus.Open].ActionValue, 44, 45.5);
            Assert.InRange((double)second[0, SwitchStatus.Close].ActionValue, 59.5, 61);
            Assert.InRange((double)second[0, SwitchStatus.Open].ActionValue, 54, 55.5);
        }

        [Fact]
        public void TheResultExportsItsCsvAndPrintsItsPagesOrSaysThePrinterIsOffLine()
        {
            TResult result = RunSwitchTask(new List<int>());
            if (Directory.Exists(PrintHelper.Folder)) Directory.Delete(PrintHelper.Folder, true);
            Directory.CreateDirectory("Hard Disk");
            int pages = 0;
            using (ResultInfoForm form = new ResultInfoForm(result))
            {
                Call(form, "btnExport_Tapped", null, EventArgs.Empty);
                WhenShown<PrintPreviewForm>(preview =>
                {
                    pages = preview.PageCount;
                    Tap(SaveButton(preview));
                    preview.DialogResult = DialogResult.Cancel;
                });
                Call(form, "btnPrint_Tapped", null, EventArgs.Empty);
                DeviceSettings.Set("Printer", "Online", 0);
                Call(form, "btnPrint_Tapped", null, EventArgs.Empty);
            }

            string csv = Directory.GetFiles("Hard Disk", "t1_*_" + result.ExecutionId + ".csv").Single();
            Assert.Contains("Setpoint °C,50.0, ,60.0", File.ReadAllText(csv));
            Assert.True(pages > 0);
            Assert.Equal(pages, Directory.GetFiles(PrintHelper.Folder, "*.png").Length);
            Assert.Contains("The printer is not online.", messages);
        }
    }
}
