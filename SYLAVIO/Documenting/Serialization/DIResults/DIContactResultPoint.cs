/*
 * Declares the protobuf contract for one switch contact reading: the set and action values, the
 * switch state and the process index, stored with their repeat number.
 */
using ProtoBuf;
using SYLAVIO.Core.Module;
using SYLAVIO.Documenting.Results;

namespace SYLAVIO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Stored form of a TContactResultPoint, with the repeat it belongs to.
    /// </summary>
    [ProtoContract()]
    public class DIContactResultPoint
    {
        [ProtoMember(1)]
        public int Repeat { get; set; }

        [ProtoMember(2)]
        public DIValue SetValue { get; set; }

        [ProtoMember(3)]
        public DIValue ActionValue { get; set; }

        /// <summary>
        /// IsRequired writes the state even when it is the enum's zero value.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public SwitchStatus SWState { get; set; }

        [ProtoMember(5)]
        public int ProcessIndex { get; set; }

        public DIContactResultPoint()
        {
        }

        public DIContactResultPoint(TContactResultPoint point, int repeat)
        {
            // The repeat comes from the caller, not from the point.
            Repeat = repeat;
            SetValue = point.SetValue;
            ActionValue = point.ActionValue;
            SWState = point.SWState;
            ProcessIndex = point.ProcessIndex;
        }
    }
}
