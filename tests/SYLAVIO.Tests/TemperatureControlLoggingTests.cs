/*
 * Runs the temperature control data logging app end to end. It opens the app from the main window
 * and keeps the settings profile on disk. It also runs a live logging test, stops and discards
 * sessions, and views, deletes and remotely reads stored sessions before a factory restore. Each
 * test starts from an empty store, and every message box is answered OK with its text collected in
 * messages for exact assertions. Dispose calls SetMeasure on the controller, clears device
 * overrides and closes the data manager's connection. AddSession builds stored sessions with a
 * real data file and image, so that file removal can be checked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using SelreFen.Application.Core;
using Stubs.Devices;
using SYLAVIO.Apps.AppBase;
using SYLAVIO.Apps.PowerQuality;
using SYLAVIO.Apps.TemperatureControlDataLogging;
using SYLAVIO.Module.Controller;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Components.DLoggerChart;
using SYLAVIO.Windows.Forms;
using Xunit;
using static SYLAVIO.Tests.FormDriver;

namespace SYLAVIO.Tests
{
    /// <summary>
    /// The temperature control data logging app (017) against the controller stand-in; every test
    /// starts with no stored sessions.
    /// </summary>
    public class TemperatureControlLoggingTests : IDisposable
    {
        /// <summary>
        /// Texts are kept in the order shown; the tests assert the exact list, so any extra prompt
        /// fails them.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        public TemperatureControlLoggingTests()
        {
            StringsManager.SetCurrentLanguage("en-US");
            new TemControlDataLoggingApp().FactoryRestore(Roles.SYLAVIO_USER);
            IMessageBox.AutoAnswer = text => { messages.Add(text); return DialogResult.OK; };
        }

        public void Dispose()
        {
            IMessageBox.AutoAnswer = null;
            // Several tests start control through RunningForm, so SetMeasure is called on the
            // controller after every test.
            Controller.Entity.SetMeasure();
            DeviceSettings.ClearOverrides();
            TemControlDataManager.ConnectionClose();
        }

        [Fact]
        public void AppFromTheMainWindowOpensItsSettingsAndLeavesTheDatabaseUsable()
        {
            // Program.Start fills Applications.Apps, where the app is then found by its English
            // name.
            Program.Start();
            IApplication app = Applications.Apps.First(a => a.AppName == "Temperature Control Data Logging");
            string title = null;
            WhenShown<TemControlDataLoggingForm>(form =>
            {
                title = Field<ucTitleBar>(form, "titleBar").Title;
                form.DialogResult = DialogResult.Cancel;
            });

            app.Open();

            Assert.Equal("Temperature Control Data Logging", title);
            // Opening and cancelling the form leaves the database readable, with no sessions
            // stored.
            Assert.Equal(0, TemControlDataManager.GetCount());
        }

        [Fact]
        public void SettingsAreKeptWithinTheSetpointRangeAndStoredOnEveryChange()
        {
            // Without the profile file, the form starts from its default settings.
            File.Delete(TemControlDataLoggingProfile.FILEPATH);
            using (TemControlDataLoggingForm form = new TemControlDataLoggingForm())
            {
                WhenShown<NumericBox>(box =>
                {
                    // 150 is refused and the box stays open with DialogResult None; then 60 is
                    // accepted.
                    Press(box, "C", "1", "5", "0", "OK");
                    Assert.Equal(DialogResult.None, box.DialogResult);
                    Press(box, "C", "6", "0", "OK");
                });
                Call(form, "liEndTem_Click", form, EventArgs.Empty);
                // The file already holds 60 while the form is still open, so the profile is
                // written on each change.
                Assert.Equal(60, JsonConvert.DeserializeObject<TemControlDataLoggingProfile>(File.ReadAllText(TemControlDataLoggingProfile.FILEPATH)).EndTem);
                Field<ucListOptionsItem>(form, "liFluctuation").SelectedIndex = 1;
                // Switching fluctuation off at index 1 hides the row for its time.
                Assert.False(Field<ucListItem>(form, "liFluctuationTime").Visible);
            }

            TemControlDataLoggingProfile saved = JsonConvert.DeserializeObject<TemControlDataLoggingProfile>(File.ReadAllText(TemControlDataLoggingProfile.FILEPATH));
            Assert.Equal(60, saved.EndTem);
            Assert.False(saved.IsFluctuationEnable);
            using (TemControlDataLoggingForm form = new TemControlDataLoggingForm())
                Assert.Equal("60.00", Field<ucListItem>(form, "liEndTem").TailText);
        }

        [Fact]
        public void ATestTowards50LogsRisingReadingsUntilStopAndIsSaved()
        {
            // The block first cools back to the room, then the clock runs ten times fast.
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            DeviceSimulator.Step(6000);
            DeviceSettings.Set("Simulation", "TimeScale", 10);
            // The start PV is read after cooling; the logged readings must begin near it.
            double startPV = Controller.Entity.PV;
            DialogResult result;
            using (RunningForm running = new RunningForm(Profile(50)))
            {
                // Stop, naming and save run from a delayed callback inside the dialog, because
                // ShowDialog blocks until the save closes it with OK.
                WhenShown<RunningForm>(form => After(4500, () =>
                {
                    Call(form, "btnStop_Click", form, EventArgs.Empty);
                    WhenShown<SaveForm>(save =>
                    {
                        // The keypad handler is queued before liName_Click opens the keypad.
                        WhenShown<KeypadBox>(pad => { Press(pad, "r", "u", "n"); pad.DialogResult = DialogResult.OK; });
                        Call(save, "liName_Click", save, EventArgs.Empty);
                        Call(save, "BottomButton_Click", save, EventArgs.Empty);
                    });
                    Call(form, "SaveButton_Click", form, EventArgs.Empty);
                }));
                result = running.ShowDialog();
            }

            Assert.Equal(DialogResult.OK, result);
            // The stop confirmation is the only prompt of the whole run.
            Assert.Equal(new[] { "Stop the test?" }, messages);
            TemControlDataLoggingInfo info = TemControlDataManager.LoadInfos(0, 10).Single();
            Assert.Equal("run", info.Name);
            Assert.True(File.Exists(info.DataImagePath));
            string[] lines = File.ReadAllLines(info.DataFilePath);
            // INT first; a channel an earlier test left loaded on the electrical module follows.
            Assert.StartsWith("Time\tINT\t", lines[0]);
            List<double> readings = Readings(lines);
            // Four to six rows allow for timing spread between the once-a-second logging and the
            // delayed stop.
            Assert.InRange(readings.Count, 4, 6);
            // The first reading is no more than 0.5 below the start PV, and the readings never
            // fall while heading towards 50.
            Assert.True(readings.First() >= startPV - 0.5);
            for (int i = 1; i < readings.Count; i++)
                Assert.True(readings[i] >= readings[i - 1]);
            // The total rise is at least 3 and at most the gap to 50. For example, a first reading
            // of 25 allows a rise of 3 to 25.
            Assert.InRange(readings.Last() - readings.First(), 3, 50 - readings.First());
        }

        [Fact]
        public void StopBeforeTheStartTemperatureIsReachedKeepsNoSession()
        {
            TemControlDataLoggingProfile profile = Profile(50);
            profile.IsStartTemUseCurrentValue = false;
            // A start temperature 10 above the PV is not reached before stop, so nothing is
            // logged.
            profile.StartTem = Controller.Entity.PV + 10;
            using (RunningForm running = new RunningForm(profile))
            {
                Assert.True(Controller.Entity.IsControlling);
                Call(running, "btnStop_Click", running, EventArgs.Empty);
                // A stop before logging begins closes the running form with Cancel.
                Assert.Equal(DialogResult.Cancel, running.DialogResult);
            }

            Assert.False(Controller.Entity.IsControlling);
            Assert.Equal(0, TemControlDataManager.GetCount());
        }

        [Fact]
        public void EachChannelsFluctuationIsTrackedOnlyUntilItsFluctuationTimeEnds()
        {
            TemControlDataLoggingProfile profile = Profile(50);
            profile.IsFluctuationEnable = true;
            using (RunningForm running = new RunningForm(profile))
            {
                foreach (string ch in new[] { "ch1", "ch2" })
                {
                    // For each channel, the dwell tick starts fluctuation tracking and the
                    // fluctuation tick ends it, on that channel's own timers.
                    Call(running, "_" + ch + "DwellTimer_Tick", running, EventArgs.Empty);
                    Assert.True(Field<bool>(running, "_" + ch + "FluctuationStart"));
                    Call(running, "_" + ch + "FluctuationTimer_Tick", running, EventArgs.Empty);
                    Assert.False(Field<bool>(running, "_" + ch + "FluctuationStart"));
                }
                Call(running, "btnStop_Click", running, EventArgs.Empty);
                // Stop followed by cancel discards the session.
                Call(running, "CancelButton_Click", running, EventArgs.Empty);
            }
        }

        [Fact]
        public void DiscardingAStoppedTestRemovesItsRecordAndFiles()
        {
            TemControlDataLoggingInfo info;
            using (RunningForm running = new RunningForm(Profile(50)))
            {
                // A session record already exists once the running form is built, before any stop.
                info = TemControlDataManager.LoadInfos(0, 1).Single();
                Call(running, "btnStop_Click", running, EventArgs.Empty);
                Call(running, "CancelButton_Click", running, EventArgs.Empty);
                Assert.Equal(DialogResult.Cancel, running.DialogResult);
            }

            Assert.Equal(0, TemControlDataManager.GetCount());
            // Discarding removes the data file as well as the record.
            Assert.False(File.Exists(info.DataFilePath));
        }

        [Fact]
        public void AListedSessionOpensWithTheLoggedPoints()
        {
            // Three readings for old and four for new. The list shows newest first, so row 0 opens
            // new.
            AddSession("old", 23.5, 24.25, 25);
            AddSession("new", 30, 31.5, 33.125, 34);
            List<DPoint> points = null;
            string name = null;
            using (SYLAVIO.Apps.TemperatureControlDataLogging.ResultsForm form = new SYLAVIO.Apps.TemperatureControlDataLogging.ResultsForm())
            {
                ucListBox list = Field<ucListBox>(form, "_listBox");
                list.Update();
                WhenShown<Form>(detail =>
                {
                    name = Field<ucListItem>(detail, "liName").TailText;
                    points = Lines(Field<ucLogChart>(detail, "loggerChart")).Single().Data;
                    detail.DialogResult = DialogResult.Cancel;
                });
                Call(form, "OnItemClicked", Rows(list)[0]);
            }

            Assert.Equal("new", name);
            // Y holds the readings as written through float. Each value here is exact in float, so
            // they compare equal; X counts seconds from the first reading, 0 to 3.
            Assert.Equal(new[] { 30, 31.5, 33.125, 34 }, points.Select(p => p.Y));
            Assert.Equal(new double[] { 0, 1, 2, 3 }, points.Select(p => p.X));
        }

        [Fact]
        public void DeletingTheTickedSessionsRemovesThemWithTheirFiles()
        {
            TemControlDataLoggingInfo a = AddSession("a", 1);
            TemControlDataLoggingInfo b = AddSession("b", 2);
            TemControlDataLoggingInfo c = AddSession("c", 3);
            using (SYLAVIO.Apps.TemperatureControlDataLogging.ResultsForm form = new SYLAVIO.Apps.TemperatureControlDataLogging.ResultsForm())
            {
                ucListBox list = Field<ucListBox>(form, "_listBox");
                // Delete mode makes item clicks tick rows instead of opening them.
                Call(form, "btnDeleteMgr_Tapped", form, EventArgs.Empty);
                List<LBItem> rows = Rows(list);
                Call(form, "OnItemClicked", rows[0]);
                Call(form, "OnItemClicked", rows[1]);
                Call(form, "OnItemClicked", rows[2]);
                // A row loaded again keeps its tick, and a tick set and taken back is not deleted.
                list.Update();
                rows = Rows(list);
                Assert.Same(ImagesManager.List_Checked, rows[0].TailImage);
                // Rows list newest first (c, b, a), so this unticks b and leaves a and c to be
                // deleted.
                Call(form, "OnItemClicked", rows[1]);
                Call(form, "BottomButton_Tapped", form, EventArgs.Empty);
                // After the delete, the list holds only the kept row.
                Assert.Equal(1, list.TotalItemCount);
            }

            Assert.Equal("b", TemControlDataManager.LoadInfos(0, 10).Single().Name);
            // The files of a and c are gone, while b keeps its data file.
            Assert.False(File.Exists(a.DataFilePath) || File.Exists(c.DataImagePath));
            Assert.True(File.Exists(b.DataFilePath));
            // One confirmation is asked before the delete.
            Assert.Equal(new[] { "Delete the selected items?" }, messages);
        }

        [Fact]
        public void RemoteCallsCountReadAndDeleteSessions()
        {
            AddSession("old", 1);
            TemControlDataLoggingInfo added = AddSession("new", 2);
            TemControlDataLoggingApp app = new TemControlDataLoggingApp();

            Assert.Equal(2, app.GetDatasCount());
            // Index 0 gives the newest session as JSON that deserializes back to the stored info.
            TemControlDataLoggingInfo read = JsonConvert.DeserializeObject<TemControlDataLoggingInfo>(app.GetDataConfigInfo(0));
            Assert.Equal(added.Guid, read.Guid);
            Assert.Equal(added.DataFilePath, read.DataFilePath);

            app.DeleteData(added.Guid);
            Assert.Equal("old", TemControlDataManager.LoadInfos(0, 10).Single().Name);
            // A remote delete removes the data file as well.
            Assert.False(File.Exists(added.DataFilePath));
        }

        [Fact]
        public void FactoryRestoreEmptiesTheList()
        {
            TemControlDataLoggingInfo info = AddSession("a", 1);
            TemControlDataManager.ConnectionClose();

            new TemControlDataLoggingApp().FactoryRestore(Roles.SYLAVIO_USER);

            // The remote count finds the emptied table before the app is opened again.
            Assert.Equal(0, new TemControlDataLoggingApp().GetDatasCount());
            using (SYLAVIO.Apps.TemperatureControlDataLogging.ResultsForm form = new SYLAVIO.Apps.TemperatureControlDataLogging.ResultsForm())
                Assert.Equal(0, Field<ucListBox>(form, "_listBox").TotalItemCount);
            // The restore also deletes the session's data file.
            Assert.False(File.Exists(info.DataFilePath));
        }

        #region helpers

        /// <summary>
        /// Logging from the current PV towards endTem, once a second.
        /// </summary>
        private static TemControlDataLoggingProfile Profile(double endTem)
        {
            // Only the start-at-current flag and the end temperature are set; everything else
            // keeps the profile's defaults.
            TemControlDataLoggingProfile profile = new TemControlDataLoggingProfile();
            profile.IsStartTemUseCurrentValue = true;
            profile.EndTem = endTem;
            return profile;
        }

        /// <summary>
        /// A stored session whose data file holds the INT readings, one a second.
        /// </summary>
        private static TemControlDataLoggingInfo AddSession(string name, params double[] readings)
        {
            // Writes the two header rows a logged file begins with, then one row per reading, one
            // second apart.
            AutoDataLogger logger = new AutoDataLogger(Guid.NewGuid().ToString());
            logger.Add("Time\tINT\t\n");
            logger.Add("2026-01-02\tINT°C\t\n");
            DateTime t = new DateTime(2026, 1, 2, 10, 0, 0);
            foreach (double r in readings)
            {
                // The readings are formatted as float in the current culture, which Readings uses
                // to parse them back.
                logger.Add(string.Format("{0}\t{1}\t\n", t.ToString("HH:mm:ss"), ((float)r).ToString()));
                t = t.AddSeconds(1);
            }
            logger.Dispose();
            // The Guid is the data file's name. Backslashes become slashes so
            // GetFileNameWithoutExtension splits the path on any platform.
            string guid = Path.GetFileNameWithoutExtension(logger.DataFileFullPath.Replace('\\', '/'));
            TemControlDataLoggingInfo info = new TemControlDataLoggingInfo(guid, name, "op", "n", DateTime.Now, logger.DataFileFullPath,
                TemControlDataManager.DATAFILE_PATH + "\\" + guid + ".png");
            // A one-byte image file is written so the tests can check that deletion removes it.
            File.WriteAllBytes(info.DataImagePath, new byte[] { 1 });
            TemControlDataManager.AddTestInfo(info);
            return info;
        }

        private static List<double> Readings(string[] lines)
        {
            // Skips the two header rows and parses the second tab-separated field, the INT
            // reading, in the current culture.
            return lines.Skip(2).Select(l => double.Parse(l.Split('\t')[1], CultureInfo.CurrentCulture)).ToList();
        }

        private static List<DLine> Lines(ucLogChart chart)
        {
            // Reads the chart's private lines field through FormDriver.
            return Field<List<DLine>>(chart, "lines");
        }

        #endregion
    }
}
