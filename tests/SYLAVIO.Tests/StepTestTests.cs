/*
 * Drives the step test app against simulated devices. The first test runs a three-point sequence
 * in both directions and checks three things: the order of the step states, the single stored
 * record and its deletion. The second test keys step points on the keypad and checks that bad
 * entries are refused with an error sound. FormDriver pumps the UI until a condition holds or a
 * dialog appears, and the DeviceSettings overrides set here are cleared afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SYLAVIO.Apps.AppBase;
using SYLAVIO.Apps.StepTest;
using SYLAVIO.Core;
using SYLAVIO.Module.Controller;
using SYLAVIO.UI.Components;
using SYLAVIO.Windows.Forms;
using Stubs.Devices;
using Xunit;

namespace SYLAVIO.Tests
{
    public class StepTestTests
    {
        [Fact]
        public void BothWaysOverThreePointsStepsDownAndUpAndKeepsOneRecordForTheDataMembers()
        {
            // TimeScale 0 is set before the app and runner are built, so the whole run uses it;
            // the finally block removes the override even if an assertion fails.
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            IApplication app = new StepTestApp();
            // The count is taken before the run so the test checks that exactly one record is
            // added, whatever earlier tests left stored.
            int count = app.GetDatasCount();
            StepTestRunner runner = new StepTestRunner(new double[] { 50, 30, 70 }, 0, 1, 0);
            runner.Interval = 10;
            List<AutoStepProgress> states = new List<AutoStepProgress>();
            List<string> steps = new List<string>();
            // On each entry into Stepping, the handler records the controller's target value and
            // the direction, for example 70down.
            runner.Param.OnStepStateChanged += state =>
            {
                states.Add(state);
                if (state == AutoStepProgress.Stepping)
                    steps.Add(Controller.Entity.TargetValue + (runner.Param.IsUp ? "up" : "down"));
            };
            try
            {
                runner.Start();
                // Pumps the UI until the runner reports Completed, so the assertions below see the
                // finished run.
                FormDriver.RunUntil(() => runner.Param.State == AutoStepProgress.Completed);

                // The points, given as 50,30,70, are visited from the highest down and then back
                // up. So 30 is stepped twice, once in each direction, making six steps in all.
                Assert.Equal(new[] { "70down", "50down", "30down", "30up", "50up", "70up" }, steps);
                // Each of the six steps yields exactly Stepping then Stabilizing, which is twelve
                // states, and Completed is raised once at the end.
                Assert.Equal(Enumerable.Repeat(new[] { AutoStepProgress.Stepping, AutoStepProgress.Stabilizing }, 6)
                    .SelectMany(s => s).Concat(new[] { AutoStepProgress.Completed }), states);
                Assert.False(Controller.Entity.IsControlling);
                // The whole run adds one record, not one per step, while the runner's info holds
                // all six data entries.
                Assert.Equal(count + 1, app.GetDatasCount());
                // With count+1 records, index count is the one just added, and its config text
                // carries the run's Guid.
                string record = app.GetDataConfigInfo(count);
                Assert.Contains(runner.Info.Guid, record);
                Assert.Equal(6, runner.Info.Datas.Count);

                app.DeleteData(runner.Info.Guid);
                Assert.Equal(count, app.GetDatasCount());
                // After deletion that index lies past the end, and the app answers with an empty
                // string rather than throwing.
                Assert.Equal(string.Empty, app.GetDataConfigInfo(count));
            }
            finally
            {
                DeviceSettings.ClearOverrides();
            }
        }

        [Fact]
        public void StepPointsAreKeyedOnTheKeypadWhichHasNoCommaKeyAndAPointThatIsNoFiniteNumberIsRefused()
        {
            using (StepTestForm form = new StepTestForm())
            {
                form.Show();
                ucListItem points = FormDriver.Field<ucListItem>(form, "liPoints");
                // The handler is registered before the tap that opens the keypad. It types the
                // three points separated by Space, since the keypad has no comma key.
                FormDriver.WhenShown<KeypadBox>(pad =>
                {
                    pad.PadText = "";
                    FormDriver.Press(pad, "2", "0", "Space", "4", "0", "Space", "6", "0");
                    pad.DialogResult = DialogResult.OK;
                });
                FormDriver.Tap(points);

                // Space-separated entries are stored and shown as a comma-joined list.
                Assert.Equal("20,40,60", points.TailText);
                // A baseline for the error counter, so that each refused entry can be counted.
                int beeps = Sound.ErrorCount;
                // Each entry holds a token that is no finite number: 4x5 does not parse, 1e999 is
                // outside the double range and NaN is not finite.
                foreach (string entry in new[] { "30 4x5", "30 1e999", "NaN" })
                {
                    FormDriver.WhenShown<KeypadBox>(pad =>
                    {
                        pad.PadText = entry;
                        pad.DialogResult = DialogResult.OK;
                    });
                    FormDriver.Tap(points);
                }
                // Each refused entry leaves the earlier points unchanged and raises one error
                // sound, three in all.
                Assert.Equal("20,40,60", points.TailText);
                Assert.Equal(beeps + 3, Sound.ErrorCount);
            }
        }
    }
}
