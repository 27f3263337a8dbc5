/*
 * Declares the protobuf contract for one process reading and converts it both ways. The
 * constructor copies a TProcessResultPoint together with its repeat number, and
 * ConvertToTProcessResultPoint builds the runtime point again. Each value list is converted
 * element by element, and a secondary point nests as another record of this type, handled
 * recursively by the same code.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using SelreFen.Application.Core;
using SYLAVIO.Documenting.Results;

namespace SYLAVIO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Stored form of a TProcessResultPoint, with the repeat it belongs to.
    /// </summary>
    [ProtoContract()]
    public class DIProcessResultPoint
    {
        [ProtoMember(1)]
        public int Repeat { get; set; }

        [ProtoMember(2)]
        public DIValue SetValue { get; set; }

        [ProtoMember(3)]
        public DIValue InputValue { get; set; }

        [ProtoMember(4)]
        public DIValue OutputValue { get; set; }

        [ProtoMember(5)]
        public int ReadingCount { get; set; }

        [ProtoMember(6)]
        public List<DIValue> InputProcessValues { get; set; }

        [ProtoMember(7)]
        public List<DIValue> OutputProcessValues { get; set; }

        [ProtoMember(8)]
        public DIProcessResultPoint SecondlyResultPoint { get; set; }

        public DIProcessResultPoint()
        {
        }

        public DIProcessResultPoint(TProcessResultPoint point, int repeat)
        {
            Repeat = repeat;
            SetValue = point.SetValue;
            InputValue = point.InputValue;
            OutputValue = point.OutputValue;
            ReadingCount = point.ReadingCount;
            // A null list stays null and an empty one stays empty; each element goes through the
            // TValue to DIValue cast.
            InputProcessValues = point.InputProcessValues != null ? point.InputProcessValues.Select(v => (DIValue)v).ToList() : null;
            OutputProcessValues = point.OutputProcessValues != null ? point.OutputProcessValues.Select(v => (DIValue)v).ToList() : null;
            // The nested point gets the same repeat as its parent; the recursion stops at the
            // first point without a secondary one.
            SecondlyResultPoint = point.SecondlyResultPoint != null ? new DIProcessResultPoint(point.SecondlyResultPoint, repeat) : null;
        }

        public TProcessResultPoint ConvertToTProcessResultPoint()
        {
            // Repeat is not passed into the runtime point; the three values go through the
            // constructor and the rest through the initializer.
            return new TProcessResultPoint(SetValue, InputValue, OutputValue)
            {
                ReadingCount = ReadingCount,
                InputProcessValues = InputProcessValues != null ? InputProcessValues.Select(v => (TValue)v).ToList() : null,
                OutputProcessValues = OutputProcessValues != null ? OutputProcessValues.Select(v => (TValue)v).ToList() : null,
                SecondlyResultPoint = SecondlyResultPoint != null ? SecondlyResultPoint.ConvertToTProcessResultPoint() : null
            };
        }
    }
}
