/*
 * Holds what one instrument produced in one task run, built either fresh after a measurement or
 * from a stored DIResult. The fresh constructor gives a new Id and takes the execution time at
 * construction. The DIResult constructor keeps the stored Id and time, rebuilds the instrument
 * through its record's ConvertToTInstrument, and wraps the stored data.
 */
using System;
using System.Collections.Generic;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Serialization.DIResults;
using SYLAVIO.Documenting.Tasks;

namespace SYLAVIO.Documenting.Results
{
    /// <summary>
    /// The result of one instrument in one run of a task. The results of one run share the
    /// ExecutionId. The instrument is kept as it was when measured. DIResult is the stored form;
    /// the implicit operators convert between the two and map null to null.
    /// </summary>
    public class TResult
    {
        public TResult(TTask task, TInstrument dutInstrument, TResultData resultData, TResultType resultType, Guid executionId,
            string @operator, string notes, List<TStandard> standards)
        {
            Id = Guid.NewGuid();
            Task = task;
            // task is read here, so it must not be null; TaskName is copied so that results can be
            // searched by task name without the task.
            TaskName = task.Name;
            DUTInstrument = dutInstrument;
            ResultData = resultData;
            ResultType = resultType;
            ExecutionId = executionId;
            Operator = @operator;
            Notes = notes;
            // Standards is never null afterwards: a null list becomes an empty one, here and when
            // loading.
            Standards = standards ?? new List<TStandard>();
            ExecuteDateTime = SelreFen.Application.Core.DateTimeEx.Now;
        }

        public TResult(DIResult result)
        {
            Id = result.Id;
            Task = result.Task;
            TaskName = result.TaskName;
            DUTInstrument = result.Instrument != null ? result.Instrument.ConvertToTInstrument() : null;
            // A record loaded as a list header has its ResultData cleared, so it comes back with
            // an empty TResultData(null, null) rather than null.
            ResultData = result.ResultData != null ? new TResultData(result.ResultData) : new TResultData(null, null);
            ResultType = result.ResultType;
            ExecutionId = result.ExecutionId;
            Operator = result.Operator;
            Notes = result.Notes;
            Standards = result.Standards ?? new List<TStandard>();
            ExecuteDateTime = result.ExecuteDateTime;
        }

        #region Properties
        public Guid Id { get; private set; }

        public TTask Task { get; private set; }

        public string TaskName { get; private set; }

        public TInstrument DUTInstrument { get; private set; }

        public TResultData ResultData { get; private set; }

        public TResultType ResultType { get; private set; }

        public Guid ExecutionId { get; private set; }

        public string Operator { get; set; }

        public string Notes { get; set; }

        public List<TStandard> Standards { get; private set; }

        public DateTime ExecuteDateTime { get; private set; }
        #endregion

        public static implicit operator DIResult(TResult result)
        {
            return result != null ? new DIResult(result) : null;
        }

        public static implicit operator TResult(DIResult result)
        {
            return result != null ? new TResult(result) : null;
        }
    }
}
