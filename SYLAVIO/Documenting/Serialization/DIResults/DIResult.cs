/*
 * Declares the protobuf contract for a whole result: run and type, operator and notes, time,
 * standards, the task record, the instrument record and the measured data. The TResult constructor
 * copies these, turning the instrument into its own record kind through ConvertToDIInstrument.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Serialization.DITasks;

namespace SYLAVIO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Stored form of a TResult: the task and the instrument as they were when measured, and the
    /// measured data. A result list carries these without the data.
    /// </summary>
    [ProtoContract()]
    public class DIResult
    {
        [ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoMember(2)]
        public Guid ExecutionId { get; set; }

        /// <summary>
        /// IsRequired writes the result type even when it is the enum's zero value.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public TResultType ResultType { get; set; }

        [ProtoMember(4)]
        public string TaskName { get; set; }

        [ProtoMember(5)]
        public string Operator { get; set; }

        [ProtoMember(6)]
        public string Notes { get; set; }

        [ProtoMember(7)]
        public DateTime ExecuteDateTime { get; set; }

        [ProtoMember(8)]
        public List<TStandard> Standards { get; set; }

        [ProtoMember(9)]
        public DITask Task { get; set; }

        /// <summary>
        /// Typed as the base record; DIInstrument's ProtoInclude tags carry the concrete kind.
        /// </summary>
        [ProtoMember(10)]
        public DIInstrument Instrument { get; set; }

        [ProtoMember(11)]
        public DIResultData ResultData { get; set; }

        /// <summary>
        /// protobuf-net builds the record through this parameterless constructor when reading.
        /// </summary>
        public DIResult()
        {
        }

        public DIResult(TResult result)
        {
            Id = result.Id;
            ExecutionId = result.ExecutionId;
            ResultType = result.ResultType;
            TaskName = result.TaskName;
            Operator = result.Operator;
            Notes = result.Notes;
            ExecuteDateTime = result.ExecuteDateTime;
            // The list is shared with the TResult, not copied.
            Standards = result.Standards;
            Task = result.Task;
            // A result without an instrument stores none, and AddResult then stores a NULL
            // InstrumentId.
            Instrument = result.DUTInstrument != null ? result.DUTInstrument.ConvertToDIInstrument() : null;
            ResultData = new DIResultData(result.ResultData);
        }
    }
}
