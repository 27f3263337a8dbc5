/*
 * Drives the dehumidification window against the simulated device. It checks that a finished cycle
 * and a cancelled one both leave the controller measuring, and that a factory restore puts the
 * settings back. Dehumidification.Entity, Controller.Entity and the settings are shared static
 * state. So the first two tests override the simulation's TimeScale to 0 and shorten the cycle
 * Interval from 1000 to 10, then put everything back in finally blocks, where later tests cannot
 * see it.
 */
using System;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SYLAVIO.Apps.Dehumidification;
using SYLAVIO.Module.Controller;
using SYLAVIO.UI.Base;
using SYLAVIO.UI.Base.Application.Dehumidification;
using SYLAVIO.UI.Components;
using Stubs.Devices;
using Xunit;
using static SYLAVIO.Tests.FormDriver;

namespace SYLAVIO.Tests
{
    public class DehumidificationTests
    {
        [Fact]
        public void OpeningRunsTheCycleToItsEndAndLeavesTheControllerMeasuring()
        {
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            // The target 60 set here is what the controller must show as its target once the
            // window opens.
            DehumidificationSettings.Temperature = 60;
            DehumidificationSettings.Time = 0;
            Dehumidification.Entity.Interval = 10;
            try
            {
                using (DehumidificationForm form = new DehumidificationForm(1))
                {
                    form.Show();
                    Assert.True(Dehumidification.Entity.IsRunning);
                    Assert.Equal(60, Controller.Entity.TargetValue);
                    // Waits until the window has set a DialogResult of its own. OK and a Progress
                    // of 100 then show the cycle ran to its end.
                    RunUntil(() => form.DialogResult != DialogResult.None);

                    Assert.Equal(DialogResult.OK, form.DialogResult);
                    Assert.Equal(100, Dehumidification.Entity.Progress);
                    Assert.False(Controller.Entity.IsControlling);
                }
            }
            finally
            {
                Dehumidification.Entity.Interval = 1000;
                DehumidificationSettings.FactoryRestore();
                DeviceSettings.ClearOverrides();
            }
        }

        [Fact]
        public void CancellingStopsTheCycleAndLeavesTheControllerMeasuring()
        {
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            Dehumidification.Entity.Interval = 10;
            // Every message box is answered OK, so any confirmation the cancel asks for is
            // accepted without a user.
            IMessageBox.AutoAnswer = text => DialogResult.OK;
            try
            {
                using (DehumidificationForm form = new DehumidificationForm(1))
                {
                    form.Show();
                    // Advances the simulator 30 steps, so the cycle is under way but unfinished
                    // when it is cancelled.
                    DeviceSimulator.Step(30);
                    Tap(((ucToolBar)form.Controls["toolBar"]).TopButton);
                    RunUntil(() => form.DialogResult != DialogResult.None);

                    Assert.Equal(DialogResult.Cancel, form.DialogResult);
                    Assert.False(Dehumidification.Entity.IsRunning);
                    Assert.True(Dehumidification.Entity.Progress < 100);
                    Assert.False(Controller.Entity.IsControlling);
                }
            }
            finally
            {
                IMessageBox.AutoAnswer = null;
                Dehumidification.Entity.Interval = 1000;
                DeviceSettings.ClearOverrides();
            }
        }

        [Fact]
        public void FactoryRestorePutsTheSettingsBack()
        {
            DehumidificationSettings.Temperature = 60;
            DehumidificationSettings.Time = 5;

            // Load reads the stored settings back into the static properties, so the asserts see
            // what the restore stored rather than the values set above.
            new DehumidificationApp().FactoryRestore(Roles.SYLAVIO_USER);
            DehumidificationSettings.Load();

            Assert.Equal(DehumidificationSettings.DEFAULT_TEMPERATURE, DehumidificationSettings.Temperature);
            Assert.Equal(DehumidificationSettings.DEFAULT_TIME, DehumidificationSettings.Time);
        }
    }
}
