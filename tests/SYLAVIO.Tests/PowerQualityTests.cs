/*
 * Drives the power quality screens by calling their private handlers through the FormDriver
 * helpers, then checks what PowerQualityDataManager stored and which files exist. The constructor
 * sets English strings, restores the app as Administrator (which empties the stored results) and
 * sets the mains to 230 V and 50 Hz in DeviceSettings. It also makes every message box answer OK
 * and records its text; Dispose undoes all of this and closes the data connection. Each WhenShown
 * callback is registered before the call that brings up its form. NewInfo builds results that
 * carry a real PNG screenshot, so the delete tests can check that the file is removed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.OS;
using Stubs.Devices;
using SYLAVIO.Apps.AppBase;
using SYLAVIO.Apps.PowerQuality;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using Xunit;
using static SYLAVIO.Tests.FormDriver;

namespace SYLAVIO.Tests
{
    /// <summary>
    /// The power quality app (009): its screens driven through their handlers, against the mains
    /// of the device stand-in; every test starts with no stored results.
    /// </summary>
    public class PowerQualityTests : IDisposable
    {
        /// <summary>
        /// Holds every message box text in the order it appeared; tests compare the whole list, so
        /// any extra dialog makes them fail.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        public PowerQualityTests()
        {
            StringsManager.SetCurrentLanguage("en-US");
            // Starting each test from a restore keeps the counts exact: the limit test expects
            // exactly 100 results, the paging tests exactly 10.
            new PowerQualityApp().FactoryRestore(Roles.Administrator);
            DeviceSettings.Set("Mains", "Voltage", 230);
            DeviceSettings.Set("Mains", "Frequency", 50);
            // Tests that need a different answer replace AutoAnswer inside their own handlers.
            IMessageBox.AutoAnswer = text => { messages.Add(text); return DialogResult.OK; };
        }

        public void Dispose()
        {
            // Without this reset, a later dialog would still be answered and recorded into this
            // instance's list.
            IMessageBox.AutoAnswer = null;
            DeviceSettings.ClearOverrides();
            // The next constructor restores from a closed connection, the same order the
            // FactoryRestore test uses.
            PowerQualityDataManager.ConnectionClose();
        }

        [Fact]
        public void AppFromTheMainWindowPrefillsTheMainsAndLeavesTheDatabaseUsable()
        {
            // Program.Start runs first so that the app list searched on the next line is filled.
            Program.Start();
            IApplication app = Applications.Apps.First(a => a.AppName == "Power Quality");
            string volt = null, hz = null;
            // Reads both prefilled fields, then cancels so the form closes and app.Open returns.
            WhenShown<PowerQualityForm>(form =>
            {
                volt = Field<ucListItem>(form, "liACVolt").TailText;
                hz = Field<ucListItem>(form, "liACFrequency").TailText;
                form.DialogResult = DialogResult.Cancel;
            });

            app.Open();

            // The 230 and 50 set in the constructor appear with two decimals.
            Assert.Equal("230.00", volt);
            Assert.Equal("50.00", hz);
            // The connection the app closed is opened again on the next use.
            Assert.Equal(0, PowerQualityDataManager.GetCount());
        }

        [Fact]
        public void NominalValuesOutsideTheirRangesAreNotTaken()
        {
            using (PowerQualityForm form = new PowerQualityForm())
            {
                string message = null;
                // 260 lies outside the 90 to 254 range given in the prompt, so the box stays open
                // (DialogResult None). The 240 typed next is accepted and closes it.
                WhenShown<NumericBox>(box =>
                {
                    message = box.Message;
                    Press(box, "C", "2", "6", "0", "OK");
                    Assert.Equal(DialogResult.None, box.DialogResult);
                    Press(box, "C", "2", "4", "0", "OK");
                });
                Call(form, "liACVolt_Click", form, EventArgs.Empty);
                Assert.Equal("(90~254)V", message);
                Assert.Equal("240.00", Field<ucListItem>(form, "liACVolt").TailText);

                WhenShown<NumericBox>(box =>
                {
                    // 70 Hz is refused in the same way; the cancel then closes the box without
                    // taking a value.
                    Press(box, "C", "7", "0", "OK");
                    Assert.Equal(DialogResult.None, box.DialogResult);
                    box.DialogResult = DialogResult.Cancel;
                });
                Call(form, "liACFrequency_Click", form, EventArgs.Empty);
                // The empty field shows that the refused 70 was never taken.
                Assert.Equal("", Field<ucListItem>(form, "liACFrequency").TailText);
            }
        }

        [Fact]
        public void NoTestStartsWithoutMainsReadingsOrAtOneHundredResults()
        {
            using (PowerQualityForm form = new PowerQualityForm())
            {
                // A reading of "NaN" makes the first start attempt stop with "Invalid value".
                DeviceSettings.Set("Mains", "Voltage", "NaN");
                Call(form, "OnGoTest_Click", form, EventArgs.Empty);
                DeviceSettings.Set("Mains", "Voltage", 230);
                // 100 stored results is the limit, so the second attempt stops with the over-limit
                // message and adds nothing; the count stays at 100.
                for (int i = 0; i < 100; i++)
                    PowerQualityDataManager.AddPowerInfo(NewInfo("r" + i, 0));
                Call(form, "OnGoTest_Click", form, EventArgs.Empty);
            }

            Assert.Equal(new[] { "Invalid value", "The value is over the limit." }, messages);
            Assert.Equal(100, PowerQualityDataManager.GetCount());
        }

        [Fact]
        public void ATestSavesTheMainsSamplesWithTheScreenshotAndShowsTheResults()
        {
            int listed = -1;
            using (PowerQualityForm form = new PowerQualityForm())
            {
                form.Show();
                // Ending the run after 3.5 s is what gives the 3 to 5 samples accepted below.
                WhenShown<TestRunningForm>(running => After(3500, () => Call(running, "BottomButton_Click", running, EventArgs.Empty)));
                WhenShown<SaveForm>(save =>
                {
                    // The keypad enters the name "run1", and the save button stores the result
                    // before the results list appears.
                    WhenShown<KeypadBox>(pad => { Press(pad, "r", "u", "n", "1"); pad.DialogResult = DialogResult.OK; });
                    Call(save, "liName_Click", save, EventArgs.Empty);
                    Call(save, "BottomButton_Click", save, EventArgs.Empty);
                });
                WhenShown<ResultsForm>(results =>
                {
                    listed = Field<ucListBox>(results, "_listBox").TotalItemCount;
                    results.DialogResult = DialogResult.Cancel;
                });
                Call(form, "OnGoTest_Click", form, EventArgs.Empty);
            }

            Assert.Equal(1, listed);
            // LoadHeadPage gives the summary row, including IsPassed; LoadInfo by its Guid gives
            // the full record with samples, settings and screenshot path.
            PowerInfo head = PowerQualityDataManager.LoadHeadPage(0, 1).Single();
            PowerInfo info = PowerQualityDataManager.LoadInfo(head.Guid);
            Assert.Equal("run1", info.Name);
            Assert.Equal(230f, info.TestConfig.ACVolt);
            Assert.Equal(50f, info.TestConfig.ACFrequency);
            Assert.InRange(info.VoltData.Count, 3, 5);
            Assert.Equal(info.VoltData.Count, info.FrequencyData.Count);
            // The samples must lie within 0.5 V and 0.05 Hz of the 230 V and 50 Hz set in the
            // constructor.
            Assert.All(info.VoltData, v => Assert.InRange(v, 229.5f, 230.5f));
            Assert.All(info.FrequencyData, f => Assert.InRange(f, 49.95f, 50.05f));
            Assert.True(head.IsPassed);
            // Reading the bytes into a MemoryStream first means the Image keeps no lock on the
            // file.
            using (Image shot = Image.FromStream(new MemoryStream(File.ReadAllBytes(info.ScreenImagePath))))
                Assert.Equal(new Size(540, 425), shot.Size);
        }

        [Fact]
        public void AbortingATestAsksFirstAndStoresNothing()
        {
            DialogResult result = DialogResult.None;
            bool stayedOpen = false;
            // The running form is built directly with 230 V and 50 Hz, without going through the
            // app's main form.
            using (TestRunningForm running = new TestRunningForm(new PowerTestConfig(230, 50)))
            {
                WhenShown<TestRunningForm>(form =>
                {
                    // A Cancel answer to the confirmation keeps the run going (DialogResult stays
                    // None). The OK given next ends it, and ShowDialog returns Cancel.
                    IMessageBox.AutoAnswer = text => DialogResult.Cancel;
                    Call(form, "TopButton_Click", form, EventArgs.Empty);
                    stayedOpen = form.DialogResult == DialogResult.None;
                    IMessageBox.AutoAnswer = text => DialogResult.OK;
                    Call(form, "TopButton_Click", form, EventArgs.Empty);
                });
                result = running.ShowDialog();
            }

            Assert.True(stayedOpen);
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(0, PowerQualityDataManager.GetCount());
        }

        [Fact]
        public void TheResultsListPagesNewestFirst()
        {
            // r0 is stored first and r9 last.
            for (int i = 0; i < 10; i++)
                PowerQualityDataManager.AddPowerInfo(NewInfo("r" + i, 1));
            using (ResultsForm form = new ResultsForm(true))
            {
                ucListBox list = Field<ucListBox>(form, "_listBox");
                list.Update();
                // The first page holds six rows, newest first.
                Assert.Equal(new[] { "r9", "r8", "r7", "r6", "r5", "r4" }, Names(list));

                // The last page ends with the oldest result.
                list.ScrollerPos = 6;
                // With 10 items and 6 rows, position 6 would leave only four rows. The page shown
                // is the last full six, starting at index 4 (r5).
                list.Update();
                Assert.Equal(new[] { "r5", "r4", "r3", "r2", "r1", "r0" }, Names(list));
            }
        }

        [Fact]
        public void DeletingTwoTickedResultsLeavesTheRest()
        {
            for (int i = 0; i < 5; i++)
                PowerQualityDataManager.AddPowerInfo(NewInfo("r" + i, 1));
            // The second-newest result is r3, one of the two ticked and deleted below; its
            // screenshot must be gone afterwards.
            string photo = PowerQualityDataManager.LoadInfo(PowerQualityDataManager.LoadHeadPage(1, 1)[0].Guid).ScreenImagePath;
            using (ResultDeleteForm form = new ResultDeleteForm())
            {
                ucListBox list = Field<ucListBox>(form, "lbItems");
                list.Update();
                List<LBItem> rows = Rows(list);
                // Ticked, unticked and ticked again: only r3 and r1 stay ticked.
                foreach (int i in new[] { 1, 3, 2, 2 })
                    Call(form, "OnItemClicked", rows[i]);
                // Row 1 (r3) was clicked once, so it is ticked; row 2 (r2) was clicked twice, so
                // it is unticked.
                Assert.Same(ImagesManager.List_Checked, rows[1].TailImage);
                Assert.Same(ImagesManager.List_UnChecked, rows[2].TailImage);

                // Of the five results only the unticked r4, r2 and r0 remain.
                Call(form, "OnDelete_Click", form, EventArgs.Empty);
                Assert.Equal(3, list.TotalItemCount);
            }

            Assert.Equal(new[] { "r4", "r2", "r0" }, PowerQualityDataManager.LoadHeadPage(0, 10).Select(i => i.Name));
            Assert.False(File.Exists(photo));
        }

        [Fact]
        public void ATickedResultStaysTickedWhenItsRowIsLoadedAgainAndCanBeUnticked()
        {
            for (int i = 0; i < 3; i++)
                PowerQualityDataManager.AddPowerInfo(NewInfo("r" + i, 1));
            using (ResultDeleteForm form = new ResultDeleteForm())
            {
                ucListBox list = Field<ucListBox>(form, "lbItems");
                list.Update();
                // Ticks the newest row, r2. After the reload, the new row object for r2 must still
                // show the tick.
                Call(form, "OnItemClicked", Rows(list)[0]);
                list.Update();
                LBItem row = Rows(list)[0];
                Assert.Same(ImagesManager.List_Checked, row.TailImage);

                // Unticking leaves nothing selected, so the delete removes nothing and all three
                // rows remain.
                Call(form, "OnItemClicked", row);
                Call(form, "OnDelete_Click", form, EventArgs.Empty);
                Assert.Equal(3, list.TotalItemCount);
            }
        }

        [Fact]
        public void DetailShowsTheStoredReadingsAndAResultWithoutSamplesOpens()
        {
            // "full" gets all three samples and "empty" gets none. Since "empty" is stored last,
            // heads[0] is "empty".
            PowerQualityDataManager.AddPowerInfo(NewInfo("full", 3));
            PowerQualityDataManager.AddPowerInfo(NewInfo("empty", 0));
            List<PowerInfo> heads = PowerQualityDataManager.LoadHeadPage(0, 2);

            // A tap on the older row of the results list opens it.
            string[] shown = null;
            using (ResultsForm results = new ResultsForm(true))
            {
                ucListBox list = Field<ucListBox>(results, "_listBox");
                list.Update();
                WhenShown<ResultDetailForm>(form =>
                {
                    shown = new[] { Field<ucListItem>(form, "liName").TailText, Field<ucLabel>(form, "lblVoltMax").Text,
                        Field<ucLabel>(form, "lblVoltMin").Text, Field<ucLabel>(form, "lblFreAvg").Text };
                    form.DialogResult = DialogResult.Cancel;
                });
                // Row 1 is the older result, "full". Its maximum is 230.4 and its minimum 229.8
                // from Volts, and its frequency average is (50.02 + 50 + 50.01) / 3 = 50.01.
                Call(results, "OnItemClicked", Rows(list)[1]);
            }
            Assert.Equal(new[] { "full", "Max:230.4", "Min:229.8", "Avg:50.01" }, shown);
            PowerInfo empty = PowerQualityDataManager.LoadInfo(heads[0].Guid);
            // A result stored without samples loads with VoltData null, yet its detail form still
            // opens and shows Max:NaN.
            Assert.Null(empty.VoltData);
            using (ResultDetailForm form = new ResultDetailForm(empty))
                Assert.Equal("Max:NaN", Field<ucLabel>(form, "lblVoltMax").Text);
        }

        [Fact]
        public void DeletingFromTheDetailRemovesTheRowAndItsScreenshot()
        {
            PowerQualityDataManager.AddPowerInfo(NewInfo("keep", 1));
            PowerQualityDataManager.AddPowerInfo(NewInfo("gone", 1));
            // The newest head is "gone", the result deleted from its detail form.
            PowerInfo info = PowerQualityDataManager.LoadInfo(PowerQualityDataManager.LoadHeadPage(0, 1)[0].Guid);
            using (ResultDetailForm form = new ResultDetailForm(info))
            {
                Call(form, "btnDelete_Tapped", form, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            Assert.Equal("keep", PowerQualityDataManager.LoadHeadPage(0, 10).Single().Name);
            Assert.False(File.Exists(info.ScreenImagePath));
        }

        [Fact]
        public void ExportWritesTheScreenshotAndOneCsvRowPerSampleToTheUsbDisk()
        {
            // A unique name keeps files left on the disk by other runs from clashing with this
            // test's files.
            string name = "x" + Guid.NewGuid().ToString("N").Substring(0, 8);
            PowerInfo info = NewInfo(name, 3);
            info.Operator = "op";
            // Records whether the disk folder existed beforehand, so that the finally block
            // removes only a folder this test created.
            bool attached = Directory.Exists(DeviceMonitor.DiskPath);
            Directory.CreateDirectory(DeviceMonitor.DiskPath);
            // The file names are built from the name, the operator and the "n" that NewInfo passes
            // as the fourth constructor argument.
            string png = DeviceMonitor.DiskPath + "\\" + name + "_op_n.png";
            string csv = DeviceMonitor.DiskPath + "\\" + name + "_op_n.csv";
            try
            {
                using (ExportUForm form = new ExportUForm(info))
                    Assert.Equal(DialogResult.OK, form.ShowDialog());

                Assert.Equal(File.ReadAllBytes(info.ScreenImagePath), File.ReadAllBytes(png));
                // The CSV is UTF-16 (Encoding.Unicode), with a tab after every column and '\n'
                // ending every line; the final '\n' leaves an empty last element. Values are
                // written in shortest form, so 50f appears as "50".
                string[] lines = File.ReadAllText(csv, Encoding.Unicode).Split('\n');
                Assert.Equal(new[] { "Volt\tFrequency\t", "230.4\t50.02\t", "229.8\t50\t", "230\t50.01\t", "" }, lines);
                Assert.Equal(new[] { "Export succeeded." }, messages);
            }
            finally
            {
                File.Delete(png);
                File.Delete(csv);
                File.Delete(info.ScreenImagePath);
                if (!attached)
                    Directory.Delete(DeviceMonitor.DiskPath);
            }
        }

        [Fact]
        public void AResultWithSamplesButNoTestSettingsIsSavedWithItsOwnVerdict()
        {
            // A null PowerTestConfig gives a result with no test settings.
            PowerInfo info = new PowerInfo(Guid.NewGuid().ToString(), "a", "", "", DateTime.Now, null);
            info.VoltData.Add(230f);
            info.FrequencyData.Add(50f);

            PowerQualityDataManager.AddPowerInfo(info);

            // Even with in-range samples the stored verdict is failed, since there are no settings
            // to judge them against.
            Assert.False(PowerQualityDataManager.LoadHeadPage(0, 1).Single().IsPassed);
        }

        [Fact]
        public void FactoryRestoreEmptiesTheResultsForAnAdministratorOnly()
        {
            PowerInfo info = NewInfo("a", 1);
            PowerQualityDataManager.AddPowerInfo(info);
            // The connection is closed before each restore, as the app would have it when a
            // restore is called.
            PowerQualityDataManager.ConnectionClose();
            PowerQualityApp app = new PowerQualityApp();

            // A restore called with the user role leaves the stored result in place.
            app.FactoryRestore(Roles.SYLAVIO_USER);
            Assert.Equal(1, PowerQualityDataManager.GetCount());
            PowerQualityDataManager.ConnectionClose();

            app.FactoryRestore(Roles.Administrator);
            Assert.False(File.Exists(info.ScreenImagePath));
            // The remote count finds the emptied table before the app is opened again.
            Assert.Equal(0, app.GetDatasCount());
        }

        [Fact]
        public void RemoteCallsCountReadAndDeleteResultsOnTheirOwnConnection()
        {
            // "new" is stored last with two samples, so it is index 0 in the calls below.
            PowerQualityDataManager.AddPowerInfo(NewInfo("old", 1));
            PowerQualityDataManager.AddPowerInfo(NewInfo("new", 2));
            PowerQualityApp app = new PowerQualityApp();

            Assert.Equal(2, app.GetDatasCount());
            // GetDataConfigInfo(0) returns the newest result as JSON; an index past the count (5
            // of 2) returns an empty string.
            Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.Linq.JObject.Parse(app.GetDataConfigInfo(0));
            Assert.Equal("new", (string)json["Name"]);
            Assert.Equal(new[] { 230.4f, 229.8f }, json["VoltData"].Select(v => (float)v));
            Assert.Equal(230f, (float)json["TestConfig"]["ACVolt"]);
            Assert.Equal(string.Empty, app.GetDataConfigInfo(5));

            // The Guid taken from the JSON is what DeleteData uses to find the result.
            app.DeleteData((string)json["Guid"]);
            Assert.Equal("old", PowerQualityDataManager.LoadHeadPage(0, 10).Single().Name);
        }

        #region helpers

        /// <summary>
        /// Sample values used by the tests: maximum 230.4, minimum 229.8, frequency average 50.01.
        /// </summary>
        private static readonly float[] Volts = { 230.4f, 229.8f, 230f };
        private static readonly float[] Hertz = { 50.02f, 50f, 50.01f };

        /// <summary>
        /// A result with the first samples of Volts/Hertz and a screenshot file.
        /// </summary>
        private static PowerInfo NewInfo(string name, int samples)
        {
            // Makes sure the photo folder exists before the screenshot is written into it.
            Directory.CreateDirectory(PowerQualityDataManager.PROFILES_PHOTO_PATH);
            PowerInfo info = new PowerInfo(Guid.NewGuid().ToString(), name, "", "n", DateTime.Now, new PowerTestConfig(230, 50));
            info.VoltData.AddRange(Volts.Take(samples));
            info.FrequencyData.AddRange(Hertz.Take(samples));
            info.ScreenImagePath = PowerQualityDataManager.PROFILES_PHOTO_PATH + "\\" + info.Guid + ".png";
            // A 4×4 PNG is enough for the screenshot files that the tests copy and delete.
            using (Bitmap bmp = new Bitmap(4, 4))
            using (Stream file = File.Create(info.ScreenImagePath))
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            return info;
        }

        private static IEnumerable<string> Names(ucListBox list)
        {
            // Each row's BindingContext holds the PowerInfo it shows.
            return Rows(list).Select(r => ((PowerInfo)r.BindingContext).Name);
        }

        #endregion
    }
}
