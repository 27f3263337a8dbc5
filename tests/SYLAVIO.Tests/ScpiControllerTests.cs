/*
 * Drives the temperature controller through SCPI text commands against the simulated device and
 * checks the replies, the listener's error queue and the controller state. Every test runs inside
 * OnStoppedClock, which sets the simulation TimeScale to 0, settles the device at 25 with 600
 * steps, and afterwards empties the profile keys and overrides that the commands may have written.
 * Replies are comma-separated lists parsed by Numbers. A refused command answers null and leaves a
 * code such as -222 at the head of the error queue, so each test starts with an empty queue.
 */
using System;
using System.Globalization;
using SYLAVIO.Core.Settings;
using SYLAVIO.Module.Controller;
using Stubs.Devices;
using Xunit;
using Listener = SelreFen.Protocols.SCPI.SCPICommandRegister.ScpiListener;

namespace SYLAVIO.Tests
{
    public class ScpiControllerTests
    {

        /// <summary>
        /// Parses a comma-separated reply with the invariant culture, so a decimal point reads the
        /// same on any machine; "1,37.2,50,1" gives [1, 37.2, 50, 1]. A null reply or a non-numeric
        /// field throws, which fails the calling test.
        /// </summary>
        private static double[] Numbers(string reply)
        {
            return Array.ConvertAll(reply.Split(','), s => double.Parse(s, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Runs the test on a stopped simulated clock and forgets the kept set-up afterwards.
        /// </summary>
        private static void OnStoppedClock(Action test)
        {
            // The order matters: the target and 600 steps bring the block to 25 before SetMeasure
            // leaves control, and ClearErrors runs last so that only the test's own refusals are
            // in the queue.
            DeviceSettings.Set("Simulation", "TimeScale", 0);
            Controller.Entity.SetTargetValue(25);
            DeviceSimulator.Step(600);
            Controller.Entity.SetMeasure();
            ScpiDriver.ClearErrors();
            try
            {
                test();
            }
            finally
            {
                // The reset runs in finally, so a failed assertion still leaves the controller
                // with no dwell, no timeout and no measure configuration for the next test.
                Controller.Entity.SetMeasure();
                Controller.Entity.SetDwellMinutes(0);
                Controller.Entity.SetTimeOut(false, 30, 0);
                Controller.Entity.SetMeasureConfig(0);
                // These host-profile keys are emptied before RestoreControlParams, so the restore
                // reads no values the test stored. ClearOverrides runs last and drops device
                // settings such as the Online switches.
                foreach (string key in new[] { "ControllerStabilityBand", "ControllerStabilitySeconds", "ControllerTargetTolerance", "ControllerDwellMinutes",
                    "ControllerSlew", "ControllerSlewLimited", "SetpointLimits", "SetpointLower", "SetpointUpper", "ControllerParams", "ControllerTimeOut", "ControllerReference", "IsAutoExtRefSource" })
                    DRADETOHost.Set(key, string.Empty);
                Controller.Entity.RestoreControlParams();
                DeviceSettings.ClearOverrides();
            }
        }

        [Fact]
        public void ATargetIsReachedAndTurnsStable()
        {
            OnStoppedClock(() =>
            {
                // TEMP:TARG takes the target and a second value, and TEMP:TARG? returns both
                // unchanged.
                ScpiDriver.Query("TEMP:TARG 50,1");
                Assert.Equal("50,1", ScpiDriver.Query("TEMP:TARG?"));
                DeviceSimulator.Step(30);
                // After 30 steps the MEAS? reply holds 1, then a process value still between the
                // start of 25 and the target (24 to 49), then the target 50 and 1.
                double[] info = Numbers(ScpiDriver.Query("MEAS?"));
                Assert.Equal(1, info[0]);
                Assert.InRange(info[1], 24, 49);
                Assert.Equal(50, info[2]);
                Assert.Equal(1, info[3]);
                DeviceSimulator.Step(600);
                // Another 600 steps let the value settle, so the state reads 3 and the controlled
                // reading rounds to 50 at one decimal. TEMP:STAT:MEAS then drops the state to 0.
                Assert.Equal("3", ScpiDriver.Query("TEMP:STAT?"));
                Assert.Equal(50, Numbers(ScpiDriver.Query("MEAS:CONT?"))[0], 1);
                Assert.True(Controller.Entity.TargetArrived);
                ScpiDriver.Query("TEMP:STAT:MEAS");
                Assert.Equal("0", ScpiDriver.Query("TEMP:STAT?"));
            });
        }

        [Fact]
        public void TheStabilityIsKeptBeyondTheRunOfAnApp()
        {
            OnStoppedClock(() =>
            {
                // A band of 0.05 over 60 set through SCPI must survive SetTargetValue with its own
                // seven arguments followed by RestoreControlParams. It is stored in the host
                // profile as the text "0.05".
                ScpiDriver.Query("TEMP:STAB 0.05,60");
                Controller.Entity.SetTargetValue(30, 10, 0, null, 5, 1, 1);
                Controller.Entity.RestoreControlParams();
                Assert.Equal("0.05,60", ScpiDriver.Query("TEMP:STAB?"));
                Assert.Equal("0.05", DRADETOHost.Get("ControllerStabilityBand"));
                // A second value of 0 is refused with -222.
                Assert.Null(ScpiDriver.Query("TEMP:STAB 0.05,0"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
            });
        }

        [Fact]
        public void ATargetOutsideTheSetpointLimitsIsRefused()
        {
            OnStoppedClock(() =>
            {
                // Limits of 0 to 60 read back with ON as 1 and set SetpointUpper. Targets of 80
                // and 150 lie above the upper limit and give -222, while a target of 20 lies
                // inside the limits but has a second value of 7 and gives 211.
                ScpiDriver.Query("TEMP:SLIM ON,0,60");
                Assert.Equal("1,0,60", ScpiDriver.Query("TEMP:SLIM?"));
                Assert.Equal(60, Controller.Entity.SetpointUpper);
                Assert.Null(ScpiDriver.Query("TEMP:TARG 80,1"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
                Assert.Null(ScpiDriver.Query("TEMP:TARG 150,2"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
                Assert.Null(ScpiDriver.Query("TEMP:TARG 20,7"));
                Assert.StartsWith("211,", Listener.Entity.GetNextError());
                // A lower limit above the upper one is refused even with the limits switched off.
                // None of the refused targets started control.
                Assert.Null(ScpiDriver.Query("TEMP:SLIM OFF,70,60"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
                Assert.False(Controller.Entity.IsControlling);
            });
        }

        [Fact]
        public void TheSlewLimitsTheRamp()
        {
            OnStoppedClock(() =>
            {
                // Sent as 3.6 with a second value of 2, the slew reads back as "2,1" and
                // TEMP:PERS? reads 20. Traced: after 60 steps toward 100 the value has risen by
                // 1.9 to 2.01, so the ramp follows the 2 that is reported, not the 3.6 that was
                // sent.
                ScpiDriver.Query("TEMP:SLEW 3.6,2");
                Assert.Equal("2,1", ScpiDriver.Query("TEMP:SLEW?"));
                Assert.Equal("20", ScpiDriver.Query("TEMP:PERS?"));
                double start = Controller.Entity.PV;
                ScpiDriver.Query("TEMP:TARG 100,1");
                DeviceSimulator.Step(60);
                Assert.InRange(Controller.Entity.PV - start, 1.9, 2.01);
                // A TEMP:PERS of 0 is refused.
                Assert.Null(ScpiDriver.Query("TEMP:PERS 0"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
            });
        }

        [Fact]
        public void TheNextStageFollowsAfterTheDwell()
        {
            OnStoppedClock(() =>
            {
                // A tolerance sent as 0.9,2 reads back as 0.5,1, so TEMP:TART does not simply echo
                // its input.
                ScpiDriver.Query("TEMP:TART 0.9,2");
                Assert.Equal("0.5,1", ScpiDriver.Query("TEMP:TART?"));
                Controller.Entity.SetTargetValue(30);
                DeviceSimulator.Step(600);
                // After the controller settles at 30, TEMP:STAT:CONT sets a next stage of 35 with
                // a dwell of 2, which TEMP:DWEL? reports. After 180 more steps the state is still
                // 2; by 300 the target has moved to 35.
                ScpiDriver.Query("TEMP:STAT:CONT 30,35,1,2");
                Assert.Equal("2", ScpiDriver.Query("TEMP:DWEL?"));
                DeviceSimulator.Step(180);
                Assert.Equal("2", ScpiDriver.Query("TEMP:STAT?"));
                DeviceSimulator.Step(120);
                Assert.Equal(35, Controller.Entity.TargetValue);
                // A next-stage value of 500 is refused with -222.
                Assert.Null(ScpiDriver.Query("TEMP:STAT:CONT 30,500"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
            });
        }

        [Fact]
        public void ATimedOutControlStops()
        {
            OnStoppedClock(() =>
            {
                // OUTT 1,1,1 reads back unchanged. With TEMP:PERS 1 and a target of 60, the state
                // is 1 after 30 steps and 0 after 70. A second value of 10 with a third of 2 is
                // refused.
                ScpiDriver.Query("TEMP:CONA:OUTT 1,1,1");
                Assert.Equal("1,1,1", ScpiDriver.Query("TEMP:CONA:OUTT?"));
                ScpiDriver.Query("TEMP:PERS 1");
                ScpiDriver.Query("TEMP:TARG 60,1");
                DeviceSimulator.Step(30);
                Assert.Equal("1", ScpiDriver.Query("TEMP:STAT?"));
                DeviceSimulator.Step(40);
                Assert.Equal("0", ScpiDriver.Query("TEMP:STAT?"));
                Assert.Null(ScpiDriver.Query("TEMP:CONA:OUTT 1,10,2"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
            });
        }

        [Fact]
        public void TheOptionsAreTheWholeSetUp()
        {
            OnStoppedClock(() =>
            {
                // The ten TEMP:OPT values come back as eleven, with ON as 1 and a 1 appended. The
                // sixth value (4) also shows in TEMP:SLEW?, the fourth (5) in TEMP:DWEL?, and the
                // last matches TEMP:CONF?.
                ScpiDriver.Query("TEMP:OPT 0.1,30,0.2,5,1,4,ON,-10,90,0");
                Assert.Equal("0.1,30,0.2,5,1,4,1,-10,90,0,1", ScpiDriver.Query("TEMP:OPT?"));
                Assert.Equal("4,1", ScpiDriver.Query("TEMP:SLEW?"));
                Assert.Equal("0", ScpiDriver.Query("TEMP:CONF?"));
                // Configuration 1 is refused with 240 whether it comes through TEMP:OPT or
                // TEMP:CONF. With the external probe set online, configuration 2 is accepted and
                // the process value becomes the external reference temperature.
                Assert.Null(ScpiDriver.Query("TEMP:OPT 0.1,30,0.2,5,1,4,ON,-10,90,1"));
                Assert.StartsWith("240,", Listener.Entity.GetNextError());
                Assert.Null(ScpiDriver.Query("TEMP:CONF 1"));
                Assert.StartsWith("240,", Listener.Entity.GetNextError());
                Assert.Equal("5", ScpiDriver.Query("TEMP:DWEL?"));
                DeviceSettings.Set("ExternalProbe", "Online", 1);
                ScpiDriver.Query("TEMP:CONF 2");
                Assert.Equal("2", ScpiDriver.Query("TEMP:CONF?"));
                Assert.Equal(Controller.Entity.ExtRefTemperature, Controller.Entity.PV);
            });
        }

        [Fact]
        public void TheControlParametersAreKeptAndCheckedByTheBoard()
        {
            OnStoppedClock(() =>
            {
                // The eight control parameters read back as sent. Changing only the last one to
                // 180 is refused with 243.
                ScpiDriver.Query("TEMP:CONP 1,2,3,4,5,6,70,80");
                Assert.Equal("1,2,3,4,5,6,70,80", ScpiDriver.Query("TEMP:CONP?"));
                Assert.Null(ScpiDriver.Query("TEMP:CONP 1,2,3,4,5,6,70,180"));
                Assert.StartsWith("243,", Listener.Entity.GetNextError());
                // With the controller offline, both the parameter query and MEAS? answer null with
                // 300, so the offline check covers reads as well as writes.
                DeviceSettings.Set("Controller", "Online", 0);
                Assert.Null(ScpiDriver.Query("TEMP:CONP?"));
                Assert.StartsWith("300,", Listener.Entity.GetNextError());
                Assert.Null(ScpiDriver.Query("MEAS?"));
                Assert.StartsWith("300,", Listener.Entity.GetNextError());
            });
        }

        [Fact]
        public void ManualOutputHeatsForItsMinutesAndHidingThePanelEndsSemiAuto()
        {
            OnStoppedClock(() =>
            {
                double start = Controller.Entity.PV;
                // A manual output of 50 with a last value of 1 puts the state at 5 and raises the
                // value by more than 1 within 50 steps. Twenty steps later the state is back to 0.
                ScpiDriver.Query("SENS:CONT:STAT:MAN 50,0,0,1");
                Assert.Equal("5", ScpiDriver.Query("TEMP:STAT?"));
                DeviceSimulator.Step(50);
                Assert.True(Controller.Entity.PV > start + 1);
                DeviceSimulator.Step(20);
                Assert.Equal("0", ScpiDriver.Query("TEMP:STAT?"));

                // With SEM1 sent first, SEMIA gives state 6, and SEM0 returns the state to 0. A
                // manual output of 150 is refused with -222.
                ScpiDriver.Query("SENS:CONT:SEM1");
                ScpiDriver.Query("SENS:CONT:STAT:SEMIA 10,50,100");
                Assert.Equal("6", ScpiDriver.Query("TEMP:STAT?"));
                ScpiDriver.Query("SENS:CONT:SEM0");
                Assert.Equal("0", ScpiDriver.Query("TEMP:STAT?"));
                Assert.Null(ScpiDriver.Query("SENS:CONT:STAT:MAN 150,0,0,0"));
                Assert.StartsWith("-222,", Listener.Entity.GetNextError());
            });
        }
    }
}
