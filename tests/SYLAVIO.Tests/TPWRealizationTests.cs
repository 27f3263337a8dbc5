/*
 * Checks the TPW realization app: the tile's enable rule against the controller's LRV, the refusal
 * when setpoint limits miss the supercooling point, and a full simulated run from self-check to
 * maintain. The run test zeroes the engine's plateau and melt times, shortens its interval and
 * records every status change. Afterwards it restores the handler, the interval and the overrides,
 * because TWPRealization.Entity is shared with later tests.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SYLAVIO.Apps.TPWRealization;
using SYLAVIO.Module.Controller;
using SYLAVIO.Resources;
using SYLAVIO.UI.Components;
using Stubs.Devices;
using Xunit;
using static SYLAVIO.Tests.FormDriver;

namespace SYLAVIO.Tests
{
    public class TPWRealizationTests
    {
        [Fact]
        public void TileIsEnabledOnlyWhenTheRangeSpansZero()
        {
            TPWRealizationApp app = new TPWRealizationApp();

            // -35 lies below zero, so the range spans zero. Neither 10 nor 0 does, which shows
            // that zero itself does not count.
            DeviceSettings.Set("Controller", "LRV", -35);
            Assert.True(app.Enable);
            DeviceSettings.Set("Controller", "LRV", 10);
            Assert.False(app.Enable);
            DeviceSettings.Set("Controller", "LRV", 0);
            Assert.False(app.Enable);
            DeviceSettings.ClearOverrides();
        }

        [Fact]
        public void OpenRefusesWithThePromptWhenTheLimitsMissSupercoolingAndGivesTheReferenceBack()
        {
            StringsManager.SetCurrentLanguage("en-US");
            // Limits are switched on with a lower limit of -5, which keeps the setpoint away from
            // supercooling.
            DeviceSettings.Set("Controller", "SetpointLimits", 1);
            DeviceSettings.Set("Controller", "SetpointLower", -5);
            // The reference is set to External before Open, so the test can check that the app
            // hands it back after refusing.
            Controller.Entity.RecoverControlTemperatureReference(true, TemperatureReference.External);
            List<string> shown = new List<string>();
            IMessageBox.AutoAnswer = text => { shown.Add(text); return DialogResult.OK; };
            try
            {
                new TPWRealizationApp().Open();

                // Exactly one prompt is shown, the out-of-range text.
                Assert.Equal(new[] { StringsManager.GetString("DRADETO_APP_TWPRealization_OutRangePrompt") }, shown);
                Assert.Equal(TemperatureReference.External, Controller.Entity.TempReference);
                Assert.True(ControlConfigSettings.IsAutoExtRefSource);
            }
            finally
            {
                IMessageBox.AutoAnswer = null;
                Controller.Entity.RecoverControlTemperatureReference(false, TemperatureReference.Internal);
                DeviceSettings.ClearOverrides();
            }
        }

        [Fact]
        public void RunGoesFromSupercoolingThroughTheFreezeAndTheInnerMeltToMaintain()
        {
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            DeviceSettings.Set("Cell", "Present", 1);
            TWPRealization engine = TWPRealization.Entity;
            // The config is reset first, then the plateau and melt times are zeroed so the stages
            // follow one another without waiting.
            engine.Config.InitializeConfig();
            engine.Config.PlateauTime = 0;
            engine.Config.AutoMeltTime = 0;
            engine.Interval = 10;
            List<TWPTestStatus> stages = new List<TWPTestStatus>();
            // Each add locks the list, so status events raised on another thread cannot
            // interleave.
            EventHandler record = (s, e) => { lock (stages) stages.Add(engine.Status); };
            engine.OnStatusChanged += record;
            try
            {
                using (TPWRealizationForm form = new TPWRealizationForm())
                {
                    Tap(((ucToolBar)form.Controls["toolBar"]).BottomButton);
                    RunUntil(() => engine.Status == TWPTestStatus.TPWMaintain);

                    // The exact sequence of eight statuses, each entered once and in this order.
                    Assert.Equal(string.Join(",", new[] { TWPTestStatus.SlefCheck, TWPTestStatus.Cooling, TWPTestStatus.Freezing,
                        TWPTestStatus.TPWRealization, TWPTestStatus.TPWMaintainPrepare, TWPTestStatus.MeltStart,
                        TWPTestStatus.MeltTargetArrived, TWPTestStatus.TPWMaintain }), string.Join(",", stages));
                    // At maintain, the target is the maintain temperature and the external
                    // reference reads the TPW temperature, both to six digits.
                    Assert.Equal(engine.Config.MaintainTem, Controller.Entity.TargetValue, 6);
                    Assert.Equal(engine.Config.TPWTem, Controller.Entity.ExtRefTemperature, 6);
                }
                // Leaving the form ends the run and the control.
                Assert.Equal(TWPTestStatus.Ready, engine.Status);
                Assert.False(Controller.Entity.IsControlling);
            }
            finally
            {
                engine.OnStatusChanged -= record;
                // The interval is set back to 1000 so later tests do not inherit the short one.
                engine.Interval = 1000;
                DeviceSettings.ClearOverrides();
            }
        }
    }
}
