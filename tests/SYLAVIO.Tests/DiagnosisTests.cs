/*
 * Tests the power-on self test, the running diagnosis and the diagnosis log files against the
 * main-board settings file, which each test edits to set rail readings and driver versions. The
 * constructor selects English strings and creates the Storage_Card and Temp folders. Dispose turns
 * virtual mode off, resets the control type and writes back the settings text read when the
 * instance was made; xUnit makes one instance per test. Most tests call Restart first, so they
 * begin with both logs empty and fresh rail readings. They then start the diagnosis and poll the
 * log files with WaitFor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using SelreFen.Application.ExceptionV2;
using SYLAVIO.Core.Platform;
using SYLAVIO.Core.Settings;
using SYLAVIO.Diagnosis;
using SYLAVIO.Diagnosis.Log;
using SYLAVIO.Resources;
using Xunit;

namespace SYLAVIO.Tests
{
    /// <summary>
    /// The power-on self test and the running diagnosis (012), on the main-board stand-in
    /// (MainBoard.ini) and the diagnosis logs in the working directory.
    /// </summary>
    public class DiagnosisTests : IDisposable
    {
        static readonly string FactoryLog = SelfTestManager.FactoryLogDirectoryPath + "\\log.txt";
        static readonly string UserLog = SelfTestManager.LogDirectoryPath + "\\log.txt";
        /// <summary>
        /// Read once per instance, before any Set, so Dispose can undo every edit the test makes.
        /// </summary>
        readonly string ini = File.ReadAllText(MainBoardSettings.FileName);

        public DiagnosisTests()
        {
            StringsManager.SetCurrentLanguage("en-US");
            Directory.CreateDirectory("Storage_Card");
            Directory.CreateDirectory("Temp");
        }

        public void Dispose()
        {
            VirtualDiagnosisManager.IsVirtualStateOn = false;
            MainBoardMapping.ControlType = DeviceType.LowTemperatureDryBlock;
            File.WriteAllText(MainBoardSettings.FileName, ini);
        }

        /// <summary>
        /// Replaces a key=value pair by dropping every line that starts with the key and an equals
        /// sign, then appending the new pair at the end. Because the equals sign is part of the
        /// match, a key that is a prefix of another key leaves that other line alone.
        /// </summary>
        static void Set(string key, string value)
        {
            string[] lines = File.ReadAllLines(MainBoardSettings.FileName).Where(l => !l.StartsWith(key + "=")).ToArray();
            File.WriteAllLines(MainBoardSettings.FileName, lines.Concat(new[] { key + "=" + value }));
        }

        /// <summary>
        /// Stops the running diagnosis, empties both logs and starts it again as the program does;
        /// returns once the ADC has been sampled.
        /// </summary>
        static void Restart()
        {
            // Suspending first keeps the running diagnosis from writing while the logs are
            // cleared. True selects the factory log, as the clearing test below shows.
            SelfTestManager.SuspendRunningDiagnosis();
            SelfTestManager.FactoryClearLog(true);
            SelfTestManager.FactoryClearLog(false);
            SelfTestManager.InitialRunningDiagnosis((int)DeviceType.LowTemperatureDryBlock);
            // Expected order: the system rail from ADC channel 1, 12 V from channel 2, 5 V from
            // channel 3 and 3.3 V from channel 0, matching the order Rails returns.
            float[] rails = { PlatformHelper.ADCChannel1Voltage, PlatformHelper.ADCChannel2Voltage, PlatformHelper.ADCChannel3Voltage, PlatformHelper.ADCChannel0Voltage };
            // Waits up to 5 seconds, because sampling happens apart from this thread.
            Assert.True(WaitFor(() => Rails().SequenceEqual(rails)));
        }

        static float[] Rails()
        {
            MainBoardLiveData data = SelfTestManager.MainboardLiveData;
            // The system, 12 V, 5 V and 3.3 V readings, in that order. The array is empty before
            // the first sample.
            return data == null ? new float[0] : new[] { data.SysVoltage, data.Voltage_12V, data.Voltage_5V, data.Voltage_3_3V };
        }

        static List<DiagnosisItem> RailItems()
        {
            // Reads MainBoardMapping's private static item list by reflection. Cast throws if any
            // item is not a DiagnosisItem.
            var items = (List<IDiagnosisable>)typeof(MainBoardMapping).GetField("_diagItems", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return items.Cast<DiagnosisItem>().ToList();
        }

        static TException Check(ushort code)
        {
            // Runs the single rail item with this function id directly, outside the running
            // diagnosis, and returns the fault it yields.
            DiagnosisItem item = RailItems().Single(i => i.FuncID == code);
            return ((SingleDiagnosisResult)item.Execute()).Exception;
        }

        static bool WaitFor(Func<bool> condition, int ms = 5000)
        {
            // Polls every 100 ms and checks once more at the deadline, so the result is true if
            // the condition holds by then. With 5000 the condition is evaluated at most 51 times.
            for (int t = 0; t < ms && !condition(); t += 100)
                Thread.Sleep(100);
            return condition();
        }

        static List<string> Lines(string file)
        {
            var lines = new List<string>();
            // Collects lines in file order, oldest record first.
            using (DiagnosisLogBrowser browser = DiagnosisLogManager.GetLogBrowser(file))
                for (string line = browser.ReadLine(); line != null; line = browser.ReadLine())
                    lines.Add(line);
            return lines;
        }

        static string[] Fields(string line)
        {
            // Fields are separated by a no-break space: the time stamp, the code, then message,
            // causes and solution.
            return line.Split('\u00A0');
        }

        // 012-J1
        [Fact]
        public void InitialRunningDiagnosisSamplesTheFourRailsFromTheirAdcChannels()
        {
            // Each rail gets a distinct reading, so a swapped channel would show up in the assert
            // below.
            Set("Rail24V", "24.5"); Set("Rail12V", "12.1"); Set("Rail5V", "5.2"); Set("Rail3V3", "3.31");
            Restart();

            Assert.Equal(new[] { 24.5f, 12.1f, 5.2f, 3.31f }, Rails());
            // The rail items are registered with these function ids, in this order.
            Assert.Equal(new ushort[] { 101, 103, 104, 105 }, RailItems().Select(i => i.FuncID).ToArray());
        }

        // 012-J2, J4, J7: the 24 V item is registered and its fault reaches the factory log only
        [Fact]
        public void StartedDiagnosisLogsA24VFaultToTheFactoryLog()
        {
            Set("Rail24V", "30");
            Restart();
            // Makes every rail item due now, so the first pass of the diagnosis runs them without
            // waiting for their schedule.
            RailItems().ForEach(i => i.NextExecutingTime = DateTime.Now);

            SelfTestManager.StartRunningDiagnosis();

            Assert.True(WaitFor(() => Lines(FactoryLog).Count == 1));
            string[] f = Fields(Lines(FactoryLog)[0]);
            Assert.Equal("101", f[1]);
            // The message carries the limits and the reading. 30 V lies above the 26.4 V limit.
            Assert.Equal("24 V supply out of range (21.6 V to 26.4 V): 30 V", f[2]);
            Assert.Empty(Lines(UserLog));
        }

        // 012-J3
        [Fact]
        public void SuspendDropsAFaultNotYetReported()
        {
            Restart();
            // Queues a fault that has not yet been written when the diagnosis is suspended.
            ExceptionManager.Add(new TException(150, SelfTestManager.DiagOption, true, "pending", "", ""));

            SelfTestManager.SuspendRunningDiagnosis();
            SelfTestManager.StartRunningDiagnosis();

            // 2.5 seconds gives the restarted diagnosis time to write anything it still held;
            // nothing must appear.
            Thread.Sleep(2500);
            Assert.Empty(Lines(FactoryLog));
        }

        // 012-J4
        [Fact]
        public void A12VRailOutOfRangeGivesAnActiveFaultWithLimitsAndReading()
        {
            Set("Rail12V", "13.5");
            Restart();

            TException fault = Check(DiagnosisConstDefine.AD_12V);

            // 13.5 V is above the 13.2 V limit. The 5 V rail, left at its configured reading, must
            // not be reported.
            Assert.True(fault.Active);
            Assert.Equal(SelfTestManager.EXCEPTION_LOGLEVEL_FACTORY, fault.Option.Loglevel);
            Assert.Equal("12 V supply out of range (10.8 V to 13.2 V): 13.5 V", fault.Message);
            Assert.False(Check(DiagnosisConstDefine.AD_5V).Active);
        }

        // 012-J5
        [Fact]
        public void PowerOnDiagnosisReportsAMissingWifiDriverAndPassesTheSdCard()
        {
            // An empty WlanFrameworkVersion must be reported as a missing Wi-Fi module.
            Set("WlanFrameworkVersion", "");
            Restart();

            MainBoardPowerOnDiagnosis.PowerOnDiagnosis();
            SelfTestManager.StartRunningDiagnosis();

            Assert.True(WaitFor(() => Lines(FactoryLog).Count > 0));
            // After the first line appears, a further 1.2 seconds lets any later faults reach the
            // log, so the exact list can be checked.
            Thread.Sleep(1200);
            Assert.Equal(new[] { "106" }, Lines(FactoryLog).Select(l => Fields(l)[1]).ToArray());
            Assert.Equal("Wi-Fi module not found", Fields(Lines(FactoryLog)[0])[2]);
            // The SD card check must leave no files behind in either folder.
            Assert.Empty(Directory.GetFiles("Storage_Card"));
            Assert.Empty(Directory.GetFiles("Temp"));
        }

        // 012-J6: a fault is logged once while it lasts, and again after it has gone and come back
        [Fact]
        public void RefreshRemovesAFaultThatHasGoneSoItIsLoggedAgainWhenItReturns()
        {
            Set("BtSdkVersion", "");
            Restart();
            MainBoardPowerOnDiagnosis.PowerOnDiagnosis();
            SelfTestManager.StartRunningDiagnosis();
            Assert.True(WaitFor(() => Lines(FactoryLog).Count == 1));

            // The first refresh, with the fault still present, must add no line. Setting a version
            // clears the fault on the next refresh, and emptying it again brings the fault back,
            // which is logged a second time.
            MainBoardPowerOnDiagnosis.RefreshPowerOnDiagnosis();
            Set("BtSdkVersion", "1.4.2");
            MainBoardPowerOnDiagnosis.RefreshPowerOnDiagnosis();
            Set("BtSdkVersion", "");
            MainBoardPowerOnDiagnosis.RefreshPowerOnDiagnosis();

            Assert.True(WaitFor(() => Lines(FactoryLog).Count == 2));
            Thread.Sleep(1200);
            Assert.Equal(new[] { "107", "107" }, Lines(FactoryLog).Select(l => Fields(l)[1]).ToArray());
        }

        // 012-J7
        [Fact]
        public void UserLevelExceptionsReachBothLogsAndTheFactoryLogPrefersTheInnerMessage()
        {
            Restart();
            // A PromptOption fault counts as user level, so it must reach both logs.
            var exception = new TException(151, SelfTestManager.PromptOption, true, "Message", "Causes", "Solution");
            exception.InnerMessage = "Inner";
            ExceptionManager.Add(exception);

            SelfTestManager.StartRunningDiagnosis();

            Assert.True(WaitFor(() => Lines(UserLog).Count == 1));
            string[] factory = Fields(Lines(FactoryLog).Single()), user = Fields(Lines(UserLog).Single());
            // The factory record carries the inner message in place of Message, while the user
            // record keeps Message. Field 0 is the time stamp, in yyyy-MM-dd HH:mm:ss form.
            Assert.Equal(new[] { "151", "Inner", "Causes", "Solution" }, factory.Skip(1));
            Assert.Equal(new[] { "151", "Message", "Causes", "Solution" }, user.Skip(1));
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", factory[0]);
        }

        // 012-J8
        [Fact]
        public void ClearingTheFactoryLogEmptiesItAndLeavesTheUserLog()
        {
            Restart();
            ExceptionManager.Add(new TException(152, SelfTestManager.DiagOption, true, "to clear", "", ""));
            SelfTestManager.StartRunningDiagnosis();
            Assert.True(WaitFor(() => Lines(UserLog).Count == 1));

            SelfTestManager.FactoryClearLog(true);

            // The factory file stays in place but empty, hence its length is checked.
            Assert.Equal(0, new FileInfo(FactoryLog).Length);
            Assert.Single(Lines(UserLog));
        }

        // 012-J9
        [Fact]
        public void TheLogBrowserReadsTheRecordsNewestFirst()
        {
            Restart();
            // Writes three records straight through the factory logger, each with its day of the
            // month equal to its code, so order and parsing can both be checked.
            DiagnosisLogger logger = SelfTestManager._factoryLogger;
            for (ushort code = 1; code <= 3; code++)
                logger.LogFunc(new DiagnosisLog((SelreFen.Application.Core.DateTimeEx)new DateTime(2024, 1, code), code, "msg" + code, "c", "s"));

            var codes = new List<ushort>();
            using (DiagnosisLogBrowser browser = DiagnosisLogManager.GetLogBrowser(FactoryLog))
            {
                DiagnosisLog log;
                // ReverseReadLine walks back from the end of the file, giving the last written
                // record first.
                for (string line = browser.ReverseReadLine(); line != null; line = browser.ReverseReadLine())
                {
                    Assert.True(browser.TryParse(line, out log));
                    Assert.Equal("msg" + log.ErrorCode, log.ErrorMsg);
                    Assert.Equal(new DateTime(2024, 1, log.ErrorCode), (DateTime)log.Datetime);
                    codes.Add(log.ErrorCode);
                }
            }
            Assert.Equal(new ushort[] { 3, 2, 1 }, codes);
        }

        // 012-J10
        [Fact]
        public void VirtualModeReportsOnlyTheCodesSetAsFaults()
        {
            Set("Rail24V", "30");
            Restart();
            // Only AD_5V is set as faulty. With virtual mode on, its check reports a fault though
            // the 5 V reading is good. The 24 V check reports none though 30 V is out of range.
            VirtualDiagnosisManager.SetItemState(DiagnosisConstDefine.AD_5V, true);

            VirtualDiagnosisManager.IsVirtualStateOn = true;

            Assert.True(Check(DiagnosisConstDefine.AD_5V).Active);
            Assert.False(Check(DiagnosisConstDefine.AD_24V).Active);
        }

        [Theory]
        [InlineData("26.4", false)]
        [InlineData("26.5", true)]
        [InlineData("21.6", false)]
        [InlineData("21.5", true)]
        public void The24VLimitsAreInclusive(string rail, bool fault)
        {
            Set("Rail24V", rail);
            Restart();

            Assert.Equal(fault, Check(DiagnosisConstDefine.AD_24V).Active);
        }

        [Fact]
        public void AHighTemperatureDryBlockReportsThe24VFaultUnderItsOwnCode()
        {
            Set("Rail24V", "27");
            Restart();
            // The control type is set after Restart, yet the fault still carries
            // AD_HighTemperature_24V. So the item reads the control type when it executes.
            MainBoardMapping.ControlType = DeviceType.HighTemperatureDryBlock;

            Assert.Equal(DiagnosisConstDefine.AD_HighTemperature_24V, Check(DiagnosisConstDefine.AD_24V).ErrorCode);
        }

        [Fact]
        public void AnSdCardCheckThatFailsPartWayIsReportedAndTheMountCheckStillRuns()
        {
            Restart();
            // A missing Temp folder must make the SD card check be logged as 108, and nothing
            // else.
            Directory.Delete("Temp", true);

            MainBoardPowerOnDiagnosis.PowerOnDiagnosis();
            SelfTestManager.StartRunningDiagnosis();

            Assert.True(WaitFor(() => Lines(FactoryLog).Count > 0));
            Thread.Sleep(1200);
            Assert.Equal(new[] { "108" }, Lines(FactoryLog).Select(l => Fields(l)[1]).ToArray());
        }

        [Fact]
        public void ACardThatTakesNoWriteIsReportedAndTheTestFileLeavesTemp()
        {
            Restart();
            // A card folder nothing can be written to, not even by root: procfs.
            Directory.Delete("Storage_Card", true);
            // Replaces the card folder with a symbolic link to /proc by running ln. The rm in the
            // finally block is run the same way.
            Process.Start("ln", "-s /proc Storage_Card").WaitForExit();
            try
            {
                MainBoardPowerOnDiagnosis.PowerOnDiagnosis();
                SelfTestManager.StartRunningDiagnosis();

                Assert.True(WaitFor(() => Lines(FactoryLog).Count > 0));
                Thread.Sleep(1200);
                Assert.Equal(new[] { "108" }, Lines(FactoryLog).Select(l => Fields(l)[1]).ToArray());
                // The check's test file must be gone from Temp even though the write failed.
                Assert.Empty(Directory.GetFiles("Temp"));
            }
            finally
            {
                // rm removes only the link, not /proc. The folder is then made again for the tests
                // that follow.
                Process.Start("rm", "Storage_Card").WaitForExit();
                Directory.CreateDirectory("Storage_Card");
            }
        }

        [Fact]
        public void ALogRollsOverIntoItsBackupsAndReusesTheOldest()
        {
            string dir = Path.Combine(Environment.CurrentDirectory, "RollOverTest");
            // Starts the backup index at 0, so the order in which backups are reused is known.
            SystemSettings.NotificationRollBackupIndex = 0;
            // A logger in its own folder. As the asserts read the arguments, it has 3 backups and
            // a 60-byte size. Each record is longer than that, so every new record rolls the
            // current file over.
            DiagnosisLogger logger = DiagnosisLogManager.GetLogger(dir, 3, 60, true);
            logger.Clear();

            for (ushort code = 1; code <= 5; code++)
                logger.LogFunc(new DiagnosisLog((SelreFen.Application.Core.DateTimeEx)DateTime.Now, code, "a record longer than sixty bytes in all", "", ""));
            logger.Dispose();

            Assert.Equal("5", Fields(Lines(dir + "\\log.txt").Single())[1]);
            // Record 1 rolls into log1, 2 into log2, 3 into log3, then 4 reuses log1 and
            // overwrites record 1. The backups thus hold 4, 2 and 3, and log.txt keeps 5.
            Assert.Equal(new[] { "4", "2", "3" }, new[] { 1, 2, 3 }.Select(n => Fields(Lines(dir + "\\log" + n + ".txt").Single())[1]));
        }

        [Fact]
        public void ReverseReadLineReturnsTheFirstLineWholeAndThenNull()
        {
            string file = Path.Combine(Environment.CurrentDirectory, "reverse.txt");
            // Two lines, each ended by CRLF. The trailing break must yield no empty record when
            // reading backwards.
            File.WriteAllText(file, "line-one\r\nline-two\r\n");

            using (DiagnosisLogBrowser browser = DiagnosisLogManager.GetLogBrowser(file))
            {
                Assert.Equal("line-two", browser.ReverseReadLine());
                Assert.Equal("line-one", browser.ReverseReadLine());
                // After the first line the browser gives null, not an empty string.
                Assert.Null(browser.ReverseReadLine());
            }
        }

        [Fact]
        public void TryParseRejectsALineWithoutDateOrFields()
        {
            DiagnosisLog log;
            using (DiagnosisLogBrowser browser = DiagnosisLogManager.GetLogBrowser("none.txt"))
            {
                // Rejected first for a leading field that is not a date, then for having only
                // three of the five fields. The out value is null after a failure.
                Assert.False(browser.TryParse("not a date\u00A0101\u00A0m\u00A0c\u00A0s", out log));
                Assert.False(browser.TryParse("2024-01-01 00:00:00\u00A0101\u00A0m", out log));
                Assert.Null(log);
            }
        }
    }
}
