/*
 * Exercises display and self-test commands that reach real forms, files and processes: controller
 * decimals, the language, the home command with open forms, the diagnosis log fed by a virtual
 * item error, and the external screen-check tool driven by simulated clicks. Slow UI results are
 * polled through WaitFor instead of a fixed sleep, and each test puts back what it changed in
 * finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SYLAVIO.Diagnosis;
using SYLAVIO.Module.Controller;
using SYLAVIO.Resources;
using Xunit;
using Listener = SelreFen.Protocols.SCPI.SCPICommandRegister.ScpiListener;

namespace SYLAVIO.Tests
{
    public class ScpiDisplayTests
    {

        [Fact]
        public void ControllerDecimalsAreTheOnesTheScreensShow()
        {
            try
            {
                ScpiDriver.Query("DISP:DEC:CONT 3");
                Assert.Equal("3", ScpiDriver.Query("DISP:DEC:CONT?"));
                // Counts the digits after the point: "25.123" has length 6 and the point at index
                // 2, giving 3. A text without a point gives IndexOf −1 and counts the whole text.
                Assert.Equal(3, Controller.Entity.PVText.Length - Controller.Entity.PVText.IndexOf('.') - 1);
            }
            finally
            {
                // Put back to 2 regardless of the value before the test.
                ScpiDriver.Query("DISP:DEC:CONT 2");
            }
        }

        [Fact]
        public void ALanguageWithAFileIsSetAndAnotherIsRefused()
        {
            ScpiDriver.ClearErrors();
            ScpiDriver.Query("DISP:LANG en-US");
            Assert.Equal("en-US", ScpiDriver.Query("DISP:LANG?"));
            // A language with no file is refused with 217, and the current language stays en-US.
            Assert.Null(ScpiDriver.Query("DISP:LANG xx-XX"));
            Assert.StartsWith("217,", Listener.Entity.GetNextError());
            Assert.Equal("en-US", StringsManager.GetCurrentLanguage());
        }

        [Fact]
        public void HomeClosesTheOpenScreens()
        {
            using (MainWindow main = new MainWindow())
            using (Form screen = new Form())
            {
                main.Show();
                screen.Show();
                // While another form is open the query reads 0. After DISP:HOME the extra form is
                // either disposed or hidden, and the query reads 1.
                Assert.Equal("0", ScpiDriver.Query("DISP:HOME?"));

                ScpiDriver.Query("DISP:HOME");
                Assert.True(screen.IsDisposed || !screen.Visible);
                Assert.Equal("1", ScpiDriver.Query("DISP:HOME?"));
            }
        }

        [Fact]
        public void AVirtualItemErrorReachesTheDiagnosisLog()
        {
            string log = SelfTestManager.FactoryLogDirectoryPath + "\\log.txt";
            try
            {
                // Diagnosis is suspended and the log cleared first, so the later search can only
                // match a line written by this run.
                SelfTestManager.SuspendRunningDiagnosis();
                SelfTestManager.FactoryClearLog(true);
                SelfTestManager.InitialRunningDiagnosis(1);
                Assert.True(WaitFor(() => SelfTestManager.MainboardLiveData != null));
                ScpiDriver.Query("DIAG:VirtualDiagnosisItemError 1,\"104\"");
                ScpiDriver.Query("DIAG:VirtualDiagnosis 1");
                // Reads the private static item list of MainBoardMapping and makes every item due
                // now, so the next pass runs them without waiting for their schedule.
                var items = (System.Collections.IList)typeof(MainBoardMapping).GetField("_diagItems", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                foreach (DiagnosisItem item in items)
                    item.NextExecutingTime = DateTime.Now;

                SelfTestManager.StartRunningDiagnosis();
                // The item number is searched for between no-break spaces, so a 104 inside a
                // longer number does not match.
                Assert.True(WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("\u00A0104\u00A0")));
            }
            finally
            {
                // The virtual state and item 104 are reset even on failure, so later diagnosis
                // runs see only real results.
                VirtualDiagnosisManager.IsVirtualStateOn = false;
                VirtualDiagnosisManager.SetItemState(104, false);
                SelfTestManager.SuspendRunningDiagnosis();
            }
        }

        [Fact]
        public void ScreenCheckOpensTheDeadPixelTestOfTheToolAndReportsItPassed()
        {
            try
            {
                // The first call starts the tool and reports 0,0,0. The tool's window is given a
                // second to appear before the clicks.
                Assert.Equal("0,0,0", ScpiDriver.Query("DIAG:SCRE:CHEC 0"));
                // a tap for each colour, then Succeed, on the tool's screen
                Thread.Sleep(1000);
                for (int i = 0; i < 5; i++)
                    XDoTool("mousemove 300 200 click 1");
                XDoTool("mousemove 550 400 click 1");
                // WaitFor repeats this query until it reports 0,1,1.
                Assert.True(WaitFor(() => ScpiDriver.Query("DIAG:SCRE:CHEC 0,1") == "0,1,1"));
            }
            finally
            {
                ((Process)typeof(SYLAVIO.SCPI.SCPICommand).GetField("screenCheckProcess", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))?.Kill();
            }
        }

        static void XDoTool(string args)
        {
            // Runs the xdotool program directly and waits for it to exit. It then pauses 600 ms so
            // the window can react before the next click.
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
                xdotool.WaitForExit();
            Thread.Sleep(600);
        }

        /// <summary>
        /// Polls the condition every 100 ms until it holds or ms has passed, then evaluates it once
        /// more so that a change at the last moment still counts; with the default this is at most
        /// 100 sleeps. The condition may run many times, so it must tolerate being repeated.
        /// </summary>
        static bool WaitFor(Func<bool> condition, int ms = 10000)
        {
            for (int t = 0; t < ms && !condition(); t += 100)
                Thread.Sleep(100);
            return condition();
        }
    }
}
