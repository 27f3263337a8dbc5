/*
 * Checks the documenting store and calculations without screens. Instruments, tasks and results
 * are added through InstrumentManager, SCPIManager and ResultManager and read back by id, by
 * case-insensitive search text, as headers and as protobuf records, and also over SCPI via
 * ScpiDriver. The constructor empties the store so every count is absolute. Fixed helpers build
 * the switch, task and result, and Bytes serializes a record with protobuf-net so two records
 * compare byte for byte. The later region checks malformed records, duplicate results, point,
 * process and switch errors, and the transfer functions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ProtoBuf;
using SelreFen.Application.Core;
using SYLAVIO.Core.Module;
using SYLAVIO.Documenting;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Serialization.DITasks;
using SYLAVIO.Documenting.Tasks;
using SYLAVIO.Documenting.TxFunctions;
using SYLAVIO.Documenting.Types;
using SYLAVIO.Module.Electric.Enums;
using Xunit;

namespace SYLAVIO.Tests
{
    public class DocumentingTests
    {
        public DocumentingTests()
        {
            SCPIManager.DeleteAllResults();
            SCPIManager.DeleteAllTasks();
            SCPIManager.DeleteAllInstruments();
        }

        private static TRange Range(double lrv, double urv, Unit unit)
        {
            // Every range uses AO and 0.1 and values with one decimal, which is why a range prints
            // as "(0.0 ~ 150.0)°C".
            return new TRange(IOType.AO, 0.1, new TValue(lrv, 1), new TValue(urv, 1), unit);
        }

        private static TErrorDataInfo Tolerance(string tolerance, ErrorMode mode = ErrorMode.UC)
        {
            // The same text is given for both tolerance arrays, and the category is
            // DoubleContactSwitch even when the tolerance is used for a transmitter.
            return new TErrorDataInfo(InstrumentCategory.DoubleContactSwitch, ErrorSegmentMethod.FullRange, mode, null,
                new[] { tolerance }, new[] { tolerance }, ErrorType.TypeError, null);
        }

        /// <summary>
        /// A double-contact switch as its creation form makes it.
        /// </summary>
        private static DoubleContactSwitchInstrument Switch(string name)
        {
            // First contact: setpoint 50 on 0 to 100 °C, ± 0.5 °C, NO. Second contact: setpoint 80
            // on 0 to 150 °C, ± 1 °C, NC.
            return new DoubleContactSwitchInstrument(InstrumentCategory.DoubleContactSwitch, name, "SN-1", "Lab", "Ann", "note",
                CreationFlag.Valid, Range(0, 100, TemperatureUnit.C), "", 50, 0.5, Tolerance("± 0.5 °C"), SwitchType.NO, 40, 60,
                SwitchCategory.DryContact, 1, 5, 0.1, Range(0, 150, TemperatureUnit.C), 80, 1, Tolerance("± 1 °C"), SwitchType.NC,
                70, 90, SwitchCategory.WetContact, 2, 6, 0.1);
        }

        private static TTask Task(string name, TInstrument instrument)
        {
            // The 3 passed to TProcessSetting comes back as Repeats, and 23.5 comes back as
            // Temperature.
            return new TTask(name, "notes", new TTestInfo(23.5, TemperatureUnit.C, 45, new TProcessSetting(3),
                new TStandardSettings(1, 0.1f, 60, 0.2f, 5, false, 0.05f, 30)), new List<TInstrument> { instrument });
        }

        private static TResult Result(TTask task, TResultType type, Guid executionId)
        {
            TProcessResultPointList process = new TProcessResultPointList();
            // One process point reading 50.4 at setpoint 50, and one close action at 50.3 for
            // contact 0.
            process.Lists.Add(new List<TProcessResultPoint> { new TProcessResultPoint(new TValue(50, 1), new TValue(50.1, 2), new TValue(50.4, 1)) });
            TContactResultPointList contact = new TContactResultPointList();
            contact[0, SwitchStatus.Close] = new TContactResultPoint(new TValue(50, 1), new TValue(50.3, 1), SwitchStatus.Close, 0);
            return new TResult(task, task.Instruments[0], new TResultData(new List<TProcessResultPointList> { process },
                new List<TContactResultPointList> { contact }), type, executionId, "Bob", "", new List<TStandard> { new TStandard("R1", "(-35 ~ 140)°C") });
        }

        private static byte[] Bytes(object record)
        {
            // Serializes into memory and returns a copy of the bytes, so records are compared by
            // their protobuf-net encoding.
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, record);
                return stream.ToArray();
            }
        }

        #region Jobs

        [Fact]
        public void AnInstrumentAddedIsCountedListedFoundAndLoadsBackEqual()
        {
            DoubleContactSwitchInstrument instrument = Switch("Oven switch");
            InstrumentManager.Add(instrument);

            Assert.Equal(1, SCPIManager.GetInstrumentCount());
            // The search ignores case: "oven" matches "Oven switch" and "bath" matches nothing.
            Assert.Equal(1, SCPIManager.GetInstrumentCountByCondition("oven"));
            Assert.Equal(0, SCPIManager.GetInstrumentCountByCondition("bath"));
            DIInstrumentHeader header = SCPIManager.LoadInstrumentSearchPage(0, 10, "switch").Single();
            Assert.Equal("DIIstrumentDoubleContactSwitch", header.TypeName);
            DoubleContactSwitchInstrument loaded = (DoubleContactSwitchInstrument)InstrumentManager.Load(instrument.Id);
            // Equal bytes show that every serialized field survived the round trip.
            Assert.Equal(Bytes(instrument.ConvertToDIInstrument()), Bytes(loaded.ConvertToDIInstrument()));
            Assert.Equal("80.0", loaded.SecondSetpoint.ToString());
            Assert.Equal("(0.0 ~ 150.0)°C", loaded.SecondInputInfo.ToString());
        }

        [Fact]
        public void AnInstrumentSentOverScpiIsStoredOnceComesBackByteEqualAndIsDeleted()
        {
            TransmitterInstrument transmitter = new TransmitterInstrument(InstrumentCategory.CATEGORY_TRANSMITTER, "TT-101", "7", "", "", "",
                CreationFlag.Local, Range(0, 100, TemperatureUnit.C), Range(4, 20, ElectricUnit.mA), "", 0.01, Tolerance("± 0.05 mA", ErrorMode.Output),
                TransmitterType.Analog, HartProcessType.PV);
            // The instrument record is base64-encoded so it fits on the SCPI command line.
            string sent = Convert.ToBase64String(Bytes(transmitter.ConvertToDIInstrument()));
            // Clears the error queue so the SYST:ERR? replies below come from these commands.
            ScpiDriver.ClearErrors();

            ScpiDriver.Query("TASK:ADD:INST DIInstrumentTransmitter," + sent);
            // Sent twice with the same id, yet counted once.
            ScpiDriver.Query("TASK:ADD:INST DIInstrumentTransmitter," + sent);
            Assert.Equal("1", ScpiDriver.Query("TASK:INST:COUN?"));
            // "TT-1" matches "TT-101" as part of the name.
            Assert.Equal("1", ScpiDriver.Query("TASK:INST:SEAR:COUN? \"TT-1\""));
            // The reply begins with the type name and the same base64, followed by further fields.
            Assert.StartsWith("DIInstrumentTransmitter," + sent + ",", ScpiDriver.Query("TASK:INST:INF? " + transmitter.Id));

            // "@@@" is not base64, and the next error reply starts with -200.
            ScpiDriver.Query("TASK:ADD:INST DIInstrumentTransmitter,@@@");
            Assert.StartsWith("-200,", ScpiDriver.Query("SYST:ERR?"));
            // An unknown record type is refused with a message naming it.
            ScpiDriver.Query("TASK:ADD:INST DIFoo," + sent);
            Assert.EndsWith("DIFoo is no instrument record\"", ScpiDriver.Query("SYST:ERR?"));
            ScpiDriver.Query("TASK:DEL INST," + transmitter.Id);
            Assert.Equal("0", ScpiDriver.Query("TASK:INST:COUN?"));
        }

        [Fact]
        public void ATaskOfAStoredInstrumentLoadsBackWithItsInstrumentAndTestInfo()
        {
            DoubleContactSwitchInstrument instrument = Switch("DCS");
            InstrumentManager.Add(instrument);
            TTask task = Task("Weekly check", instrument);
            SCPIManager.AddTask(task);

            DITask header = SCPIManager.LoadTaskHeaders(0, 10).Single();
            // With one instrument, UutIDs is just that instrument's id as text.
            Assert.Equal(instrument.Id.ToString(), header.UutIDs);
            Assert.Equal(InstrumentCategory.DoubleContactSwitch, header.Category);
            // "WEEKLY" matches "Weekly check", since the search ignores case.
            Assert.Equal(1, SCPIManager.GetTaskCountByCondition("WEEKLY"));
            TTask loaded = SCPIManager.LoadTask(task.Id);
            Assert.Equal("DCS", Assert.IsType<DoubleContactSwitchInstrument>(loaded.Instruments.Single()).Name);
            Assert.Equal(3, loaded.TestInfo.ProcessSetting.Repeats);
            Assert.Equal("°C", loaded.TestInfo.TemperatureUnit.Name);
            Assert.False(loaded.TestInfo.StandardSettings.IsDUTCh1);
        }

        [Fact]
        public void ATaskWhoseInstrumentIsGoneKeepsItsNameAndSnInAPlaceholder()
        {
            // The instrument is never added, so the loaded task can only fill in an
            // EmptyInstrument.
            SCPIManager.AddTask(Task("T", Switch("Gone")));

            TTask loaded = SCPIManager.LoadTask(SCPIManager.LoadTaskHeaders(0, 1)[0].Id);

            EmptyInstrument placeholder = Assert.IsType<EmptyInstrument>(loaded.Instruments.Single());
            Assert.Equal("Gone", placeholder.Name);
            Assert.Equal("SN-1", placeholder.SN);
        }

        [Fact]
        public void AResultOfATaskIsCountedUnderTheTaskAndInstrumentAndFindsItsCounterpart()
        {
            DoubleContactSwitchInstrument instrument = Switch("DCS");
            InstrumentManager.Add(instrument);
            TTask task = Task("Run", instrument);
            SCPIManager.AddTask(task);
            // The shared execution id ties the actual and standard results together.
            Guid execution = Guid.NewGuid();
            TResult actual = Result(task, TResultType.Actual, execution);
            TResult standard = Result(task, TResultType.Standard, execution);
            ResultManager.Add(actual);
            ResultManager.Add(standard);

            Assert.Equal(2, SCPIManager.GetTaskResultCount(task.Id));
            Assert.Equal(2, SCPIManager.GetInstrumentResultCount(instrument.Id));
            Assert.Equal(2, SCPIManager.GetResultCountByCondition("run"));
            // Headers are loaded without their result data.
            Assert.Null(SCPIManager.LoadTaskResultHeaders(task.Id, 0, 10)[0].ResultData);
            // Given the actual result's id and type, this returns the other result of the same
            // execution: the standard one.
            TResult other = ResultManager.LoadOtherResult(actual.Id, TResultType.Actual, execution);
            Assert.Equal(standard.Id, other.Id);
            Assert.Equal(50.4, other.ResultData.ProcessResultPointLists[0][0][0].OutputValue.Value);
            Assert.Equal("50.3", other.ResultData.ContactResultPointLists[0][0, SwitchStatus.Close].ActionValue.ToString());
            Assert.Equal("R1", other.Standards[0].Sn);
            Assert.Equal(23.5, other.Task.TestInfo.Temperature);
        }

        [Fact]
        public void DeletesTakeIdListsWithBlanksAndClearResultsOfATask()
        {
            DoubleContactSwitchInstrument a = Switch("A"), b = Switch("B");
            InstrumentManager.Add(a);
            InstrumentManager.Add(b);
            TTask task = Task("T", a);
            // The task itself is never added, yet its result is stored and counted.
            ResultManager.Add(Result(task, TResultType.Actual, Guid.NewGuid()));

            // "x" matches no instrument, and b's id is matched despite the leading blank, so only
            // a remains.
            SCPIManager.DeleteInstruments(new[] { "x", " " + b.Id });
            SCPIManager.DeleteTaskAllResult(task.Id);

            Assert.Equal("A", SCPIManager.LoadInstrumentHeaders(0, 10).Single().Name);
            Assert.Equal(0, SCPIManager.GetResultCount());
        }

        #endregion

        #region Rules and error paths

        [Fact]
        public void RecordsThatAreNoRecordsAreRefused()
        {
            byte[] gauge = Bytes(new GaugeInstrument(InstrumentCategory.CATEGORY_BIMETALLICTHERMOMETER, "G", "", "", "", "", CreationFlag.Local,
                Range(0, 100, TemperatureUnit.C), Range(0, 100, TemperatureUnit.C), "", 1, null, 0).ConvertToDIInstrument());

            // The record is loaded by its type name and ScaleInterval comes back as 0.
            Assert.Equal(0.0, ((DIInstrumentGauge)SCPIManager.LoadDIInstrument("DIInstrumentGauge", gauge)).ScaleInterval);
            // A type name that is no instrument record is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => SCPIManager.LoadDIInstrument("DITask", gauge));
            // Malformed task and result bytes raise the exceptions shown instead of returning a
            // record.
            Assert.Throws<ProtoException>(() => SCPIManager.LoadDITask(new byte[] { 0x08, 0x01 }));
            Assert.Throws<EndOfStreamException>(() => SCPIManager.LoadDITask(new byte[] { 0x0A, 0xFF }));
            Assert.Throws<ProtoException>(() => SCPIManager.LoadDIResult(Convert.FromBase64String("CAE=")));
            TResult result = Result(Task("T", Switch("S")), TResultType.Actual, Guid.NewGuid());
            ResultManager.Add(result);
            // Adding the same result a second time makes the database refuse it with an
            // SQLiteException.
            Assert.Throws<System.Data.SQLite.SQLiteException>(() => ResultManager.Add(result));
        }

        [Fact]
        public void PointErrorsAreJudgedOnTheOutputSideAbsoluteOrInPercentOfSpan()
        {
            // The output range is 4 to 20 mA with three decimals.
            TRange input = Range(0, 100, TemperatureUnit.C), output = new TRange(new TValue(4, 3), new TValue(20, 3), ElectricUnit.mA);

            // At 50 % of the input span the nominal output is 4 + 16 × 0.5 = 12 mA; a reading of
            // 12.1 gives 0.100, beyond ± 0.05, so the point is over.
            ErrorResult absolute = new TErrorInfo(Tolerance("± 0.05 mA", ErrorMode.Output), input, output).CalculateError(new TValue(50, 1), new TValue(50, 1), new TValue(12.1, 3));
            TErrorInfo percent = new TErrorInfo(Tolerance("± 0.75 %", ErrorMode.Output), input, output);
            // The same 0.1 mA is 0.1 / 16 = 0.625 % of span, within ± 0.75 %, so the point is not
            // over.
            ErrorResult inPercent = percent.CalculateError(new TValue(50, 1), new TValue(50, 1), new TValue(12.1, 3));

            Assert.Equal("0.100", absolute.AbsErrorValue.ToString());
            Assert.True(absolute.IsOver);
            Assert.Equal("0.625", inPercent.ResultErrorValueText);
            Assert.False(inPercent.IsOver);
            Assert.Equal("%", percent.ResultErrorUnitText);
        }

        [Fact]
        public void ProcessSummaryGivesLargestErrorHysteresisAndRepeatability()
        {
            TErrorInfo error = new TErrorInfo(Tolerance("± 0.3 °C", ErrorMode.Input), Range(0, 100, TemperatureUnit.C), Range(0, 100, TemperatureUnit.C));
            TProcessResultPointList list = new TProcessResultPointList();
            // Two lists of readings at setpoint 50: 50.2 and 50.5, then 50.1 and 50.2.
            foreach (double[] readings in new[] { new[] { 50.2, 50.5 }, new[] { 50.1, 50.2 } })
                list.Lists.Add(readings.Select(r => new TProcessResultPoint(new TValue(50, 1), new TValue(50, 1), new TValue(r, 1))).ToList());

            MultiErrorResults results = error.CalculateErrors(list);

            // The largest reading, 50.5, is 0.5 off, beyond ± 0.3 °C.
            Assert.Equal("0.5", results.MaxError.ResultErrorText);
            Assert.True(results.MaxError.IsOver);
            Assert.Equal("± 0.3 °C", results.MaxError.Error.ToString());
            // Both 0.3 figures equal 50.5 − 50.2, which is the spread within the first list and
            // also between the lists' second readings.
            Assert.Equal("0.3", results.MaxHysteresis.ResultErrorText);
            Assert.Equal("0.3", results.RepeatabilityError.ResultErrorText);
        }

        [Fact]
        public void SwitchSummaryTakesTheActionOfItsTypeAndJudgesTheDeadBand()
        {
            DoubleContactSwitchInstrument instrument = Switch("S");
            TContactResultPointList contact = new TContactResultPointList();
            // Contact 0 closes at 50.4 and opens at 44.0; contact 1 closes at 50.1.
            contact[0, SwitchStatus.Close] = new TContactResultPoint(new TValue(50, 1), new TValue(50.4, 1), SwitchStatus.Close, 0);
            contact[0, SwitchStatus.Open] = new TContactResultPoint(new TValue(50, 1), new TValue(44.0, 1), SwitchStatus.Open, 0);
            contact[1, SwitchStatus.Close] = new TContactResultPoint(new TValue(50, 1), new TValue(50.1, 1), SwitchStatus.Close, 0);

            SwitchErrorResults no = instrument.ErrorInfo.CalculateSwitchErrors(contact.List, SwitchType.NO);
            SwitchErrorResults found = instrument.ErrorInfo.CalculateContactErrors(contact.List);

            // For NO the close value is taken: 50.4 − 50 = 0.4, within ± 0.5.
            Assert.Equal("0.4", no.SetpointError.ResultErrorText);
            Assert.Equal("± 0.5 °C", no.SetpointError.ToleranceText);
            Assert.False(no.SetpointError.IsOver);
            // Deadband 50.4 − 44.0 = 6.4, which is reported as over.
            Assert.Equal("6.4", no.Deadband.ResultErrorText);
            Assert.True(no.Deadband.IsOver);
            // Repeatability 50.4 − 50.1 = 0.3 across the two close actions.
            Assert.Equal("0.3", no.RepeatabilityError.ResultErrorText);
            Assert.Equal("0.4", found.SetpointError.ResultErrorText);
            // For NC the open value is taken: 44.0 − 50 = −6.0.
            Assert.Equal("-6.0", instrument.ErrorInfo.CalculateSwitchErrors(contact.List, SwitchType.NC).SetpointError.ResultErrorText);
        }

        [Fact]
        public void TransferFunctionsFollowTheSensorCurvesAndTheSquareRoot()
        {
            TRange temperature = Range(0, 200, TemperatureUnit.C), ohm = Range(100, 175.86, ElectricUnit.Ohm);

            // The Pt100(385) and K curves are checked at 100 °C to four and three places.
            Assert.Equal(138.5055, TXferFunction.Create("Pt100(385)", temperature, ohm).GetNominalOutput(new TValue(100, 1)), 4);
            Assert.Equal(4.096, TXferFunction.Create("K", temperature, ohm).GetNominalOutput(new TValue(100, 1)), 3);
            TXferFunction root = TXferFunction.Create("SquareRoot", Range(0, 100, TemperatureUnit.C), Range(4, 20, ElectricUnit.mA));
            // 25 is a quarter of the span and √0.25 = 0.5, so the output is 4 + 16 × 0.5 = 12 mA;
            // GetNominalInput inverts this back to 25.
            Assert.Equal(12, root.GetNominalOutput(new TValue(25, 1)), 9);
            Assert.Equal(25, root.GetNominalInput(new TValue(12, 1)), 9);
        }

        #endregion
    }
}
