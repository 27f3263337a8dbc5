/*
 * Exercises the switch test app: opening its form over the SQLite results store, and the tile's
 * dependence on the electric module. It also covers the stored-result calls (count, newest-first
 * JSON by index, delete and factory restore), the channel setup and delete screens, and a full
 * simulated run on channel A that is saved and listed. Tests that touch storage first empty it
 * with ClearStore and then add results with Save, so counts and order do not depend on earlier
 * tests. Dialogs are answered ahead of time through WhenShown handlers and IMessageBox.AutoAnswer,
 * and AutoAnswer is reset in finally so a later test does not inherit the answer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using SelreFen.Application.Core;
using Stubs.Devices;
using SYLAVIO.Apps.SwitchTest;
using SYLAVIO.Apps.SwitchTest.Model;
using SYLAVIO.Core.Module;
using SYLAVIO.Module.Electric;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using Xunit;
using static SYLAVIO.Tests.FormDriver;
using SaveForm = SYLAVIO.Apps.PowerQuality.SaveForm;

namespace SYLAVIO.Tests
{
    public class SwitchTestTests
    {
        public SwitchTestTests()
        {
            // Fixes the UI language for every test, since the assertions compare English texts
            // such as Dry Contact and the start refusal message.
            SYLAVIO.Resources.StringsManager.SetCurrentLanguage("en-US");
        }

        [Fact]
        public void OpenShowsTheSwitchTestFormOnAnOpenDatabaseAndClosesItAfter()
        {
            SQLiteConnection conn = null;
            ConnectionState during = ConnectionState.Closed;
            // The handler runs while the form is shown, so it captures the connection and its
            // state during the dialog; Cancel then closes the form.
            WhenShown<SwitchTestForm>(f =>
            {
                conn = SwitchTestDataManager.SqlConn;
                during = conn.State;
                f.DialogResult = DialogResult.Cancel;
            });

            new SwitchTestApp().Open();

            Assert.Equal(ConnectionState.Open, during);
            // Once Open has returned the connection is disposed, which Open on it proves by
            // throwing.
            Assert.Throws<ObjectDisposedException>(() => conn.Open());
        }

        [Fact]
        public void TheTileIsEnabledOnlyWithTheElectricModule()
        {
            SwitchTestApp app = new SwitchTestApp();
            // The same app instance is read after each change, so Enable follows the current
            // Fitted setting rather than a value read at construction.
            DeviceSettings.Set("Electric", "Fitted", 0);
            Assert.False(app.Enable);
            DeviceSettings.Set("Electric", "Fitted", 1);
            Assert.True(app.Enable);
        }

        [Fact]
        public void FactoryRestoreDeletesEveryResult()
        {
            ClearStore();
            Save("a");
            Save("b");

            // Restoring as Administrator empties the store, just as ClearStore does with the user
            // role.
            new SwitchTestApp().FactoryRestore(Roles.Administrator);

            Assert.Equal(0, new SwitchTestApp().GetDatasCount());
        }

        [Fact]
        public void DataCountIsTheNumberOfStoredResults()
        {
            ClearStore();
            Save("a");
            Save("b");
            Assert.Equal(2, new SwitchTestApp().GetDatasCount());
        }

        [Fact]
        public void DataByIndexIsTheWholeRecordAsJsonNewestFirst()
        {
            ClearStore();
            Save("old");
            Save("new");
            SwitchTestApp app = new SwitchTestApp();

            // Index 0 is the result saved last. Its JSON carries the name, the config and the
            // nested action list that Save wrote.
            JObject json = JObject.Parse(app.GetDataConfigInfo(0));
            Assert.Equal("new", (string)json["Name"]);
            Assert.True((bool)json["TestConfig"]["ChaSwitchEnable"]);
            Assert.Equal(1.5, (double)json["TestData"]["ChaActions"][0]["Seconds"]);
            Assert.Equal("old", (string)JObject.Parse(app.GetDataConfigInfo(1))["Name"]);
            // With two stored results, index 2 is past the end and gives an empty string.
            Assert.Equal(string.Empty, app.GetDataConfigInfo(2));
        }

        [Fact]
        public void DeleteDataRemovesTheResultWithThatId()
        {
            ClearStore();
            string guid = Save("a");
            Save("b");

            new SwitchTestApp().DeleteData(guid);

            // Only the result with the given Guid is removed; the other is left in place.
            Assert.Equal(new[] { "b" }, SwitchTestDataManager.LoadHeadPage(0, 10).Select(i => i.Name));
        }

        [Fact]
        public void ChannelSetupReturnsTheTypeItShowsOrTheOnePicked()
        {
            // Built for channel A, three wires and dry contact, passing true. Confirming with
            // nothing changed returns OK, enabled and the same type.
            using (ChSwitchSetupForm form = new ChSwitchSetupForm(new SwitchParams(ChannelGroup.CHA, Wires.Three, SwitchCategory.DryContact), true))
            {
                ucListItem type = Field<ucListItem>(form, "liSwitchType");
                Assert.Equal("Dry Contact", type.TailText);
                Tap(BottomButton(form));
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.True(form.IsEnable);
                Assert.Equal(SwitchCategory.DryContact, form.ChSwitchType);

                // Picking the third row of the radio list sets the type to On/Off, and option
                // index 1 of liChannelOpen turns IsEnable off.
                WhenShown<RadioListForm>(f => Tap(Field<ucListItem[]>(f, "rows")[2]));
                Tap(type);
                Field<ucListOptionsItem>(form, "liChannelOpen").SelectedIndex = 1;
                Assert.Equal("On/Off", type.TailText);
                Assert.Equal(SwitchCategory.ON_OFF, form.ChSwitchType);
                Assert.False(form.IsEnable);
            }
        }

        [Fact]
        public void DeleteScreenDeletesTheTickedResultsAfterYes()
        {
            ClearStore();
            Save("keep");
            Save("drop");
            // Every confirmation is answered Yes, so the delete proceeds without a real dialog.
            IMessageBox.AutoAnswer = text => DialogResult.Yes;
            try
            {
                using (ResultDeleteForm form = new ResultDeleteForm())
                {
                    ucListBox list = Field<ucListBox>(form, "lbItems");
                    // Update loads the rows first; the press and tap then tick the top row.
                    // Results list newest first, so that row is drop.
                    list.Update();
                    Raise(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
                    Tap(list);
                    // A row loaded again keeps its tick, and a tick set and taken back is not deleted.
                    Call(form, "OnItemClicked", Rows(list)[1]);
                    list.Update();
                    // After the rows are reloaded, the top row still shows the checked image.
                    Assert.Same(SYLAVIO.Resources.ImagesManager.List_Checked, Rows(list)[0].TailImage);
                    // Clicking the keep row a second time takes its tick back, so only drop is
                    // deleted.
                    Call(form, "OnItemClicked", Rows(list)[1]);
                    Tap(BottomButton(form));
                }
            }
            finally
            {
                IMessageBox.AutoAnswer = null;
            }
            // Checked after the form is disposed, against what the data manager returns.
            Assert.Equal(new[] { "keep" }, SwitchTestDataManager.LoadHeadPage(0, 10).Select(i => i.Name));
        }

        [Fact]
        public void StartRefusesWhileBothChannelsAreOff()
        {
            // With both channels set to none, the start check finds nothing to run.
            Electricity.Entity.LoadChannels(ElectricalChannel.CHA_None, null);
            Electricity.Entity.LoadChannels(ElectricalChannel.CHB_None, null);
            string message = null;
            IMessageBox.AutoAnswer = text => { message = text; return DialogResult.OK; };
            try
            {
                using (SwitchTestForm form = new SwitchTestForm())
                    Tap(BottomButton(form));
            }
            finally
            {
                IMessageBox.AutoAnswer = null;
            }
            // The refusal arrives as a message box whose text AutoAnswer captured.
            Assert.Equal("Switch on CH A or CH B first.", message);
        }

        /// <summary>
        /// Channel A is switched on as a dry contact, the contact of the unit under test closes,
        /// opens and closes during the test, Stop saves it under a name and the list shows it.
        /// </summary>
        [Fact]
        public void ATestOnChannelARecordsTheContactActionsAndSavesThem()
        {
            ClearStore();
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            // The contact starts open, and one simulator step applies that state before the run
            // begins.
            DeviceSettings.Set("ChannelA", "Contact", "Open");
            DeviceSimulator.Step(1);
            // Loading the switch and then CHA_None leaves channel A off. The later assertion that
            // CHA is CHA_Switch therefore shows that the setup dialog switched it back on.
            Electricity.Entity.LoadChannels(ElectricalChannel.CHA_Switch, new SwitchParams(ChannelGroup.CHA, Wires.Three, SwitchCategory.DryContact));
            Electricity.Entity.LoadChannels(ElectricalChannel.CHA_None, null);
            Electricity.Entity.LoadChannels(ElectricalChannel.CHB_None, null);
            string shown = null;
            int listed = -1;

            // Handlers are queued for the dialogs in the order they appear: channel setup, the
            // running screen, the save prompt, then the results list.
            WhenShown<ChSwitchSetupForm>(f =>
            {
                Field<ucListOptionsItem>(f, "liChannelOpen").SelectedIndex = 0;
                Tap(BottomButton(f));
            });
            // Each contact change is applied with one simulator step, so the running test sees
            // close, open and close before the bottom button stops it.
            WhenShown<TestRunningForm>(f =>
            {
                foreach (string contact in new[] { "Closed", "Open", "Closed" })
                {
                    DeviceSettings.Set("ChannelA", "Contact", contact);
                    DeviceSimulator.Step(1);
                }
                Tap(BottomButton(f));
            });
            WhenShown<SaveForm>(f =>
            {
                f.DataName = "run 1";
                Tap(BottomButton(f));
            });
            WhenShown<ResultsForm>(f =>
            {
                // Counted while the results list is open after saving; one stored result is
                // expected.
                listed = Field<ucListBox>(f, "_listBox").TotalItemCount;
                f.DialogResult = DialogResult.Cancel;
            });
            using (SwitchTestForm form = new SwitchTestForm())
            {
                // Queued for the form shown by ShowDialog below. Tapping liChA opens the setup
                // handled above, reading TailText shows the chosen type, and the bottom button
                // starts the run.
                WhenShown<SwitchTestForm>(f =>
                {
                    Tap(Field<ucListItem>(f, "liChA"));
                    shown = Field<ucListItem>(f, "liChA").TailText;
                    Tap(BottomButton(f));
                    f.DialogResult = DialogResult.Cancel;
                });
                form.ShowDialog();
            }
            // Sets the contact setting to Auto for the tests that follow.
            DeviceSettings.Set("ChannelA", "Contact", "Auto");

            Assert.Equal("Dry Contact", shown);
            Assert.Same(ElectricalChannel.CHA_Switch, Electricity.Entity.CHA);
            Assert.Equal(1, listed);
            SwitchInfo info = SwitchTestDataManager.LoadInfo(SwitchTestDataManager.LoadHeadPage(0, 1)[0].Guid);
            Assert.Equal("run 1", info.Name);
            Assert.Equal(SwitchCategory.DryContact, info.TestConfig.ChaSwitchType);
            // Channel B was off, so its action list is null, not empty.
            Assert.Null(info.TestData.ChbActions);
            Assert.Equal(new[] { SwitchStatus.Close, SwitchStatus.Open, SwitchStatus.Close }, info.TestData.ChaActions.Select(a => a.Status).ToArray());
        }

        #region helpers

        private static void ClearStore()
        {
            // A factory restore with the user role removes every stored result.
            new SwitchTestApp().FactoryRestore(Roles.SYLAVIO_USER);
        }

        /// <summary>
        /// Stores a result of channel A with one close action; returns its Guid.
        /// </summary>
        private static string Save(string name)
        {
            // ChaSwitchEnable is true, with one close action at 1.5 seconds; the JSON test reads
            // both values back.
            SwitchInfo info = new SwitchInfo(Guid.NewGuid().ToString(), name, "op", string.Empty, DateTime.Now, new SwitchTestConfig { ChaSwitchEnable = true });
            info.TestData.ChaActions.Add(new SwitchActionRecord { Seconds = 1.5, Status = SwitchStatus.Close, Value = 23, UnitName = "°C" });
            SwitchTestDataManager.AddInfo(info);
            return info.Guid;
        }

        private static ucToolButton BottomButton(Form form)
        {
            // Every form here takes its confirm or start action from the bottom button of its
            // toolBar.
            return Field<ucToolBar>(form, "toolBar").BottomButton;
        }

        #endregion
    }
}
