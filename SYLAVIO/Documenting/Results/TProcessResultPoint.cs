using System.Collections.Generic;
using SelreFen.Application.Core;

namespace SYLAVIO.Documenting.Results
{
    /// <summary>
    /// One point of a process test: the set value, the reference (input) and the instrument's
    /// reading (output). With several readings a point keeps each of them, the input and output
    /// values being their result. A second indication of the same point (e.g. the dial of an RTD
    /// dial gauge) is a point of its own.
    /// </summary>
    public class TProcessResultPoint
    {
        public TProcessResultPoint(TValue setValue, TValue inputValue, TValue outputValue)
        {
            SetValue = setValue;
            InputValue = inputValue;
            OutputValue = outputValue;
            ReadingCount = 1;
        }

        public TValue SetValue { get; set; }

        public TValue InputValue { get; set; }

        public TValue OutputValue { get; set; }

        public int ReadingCount { get; set; }

        public List<TValue> InputProcessValues { get; set; }

        public List<TValue> OutputProcessValues { get; set; }

        public TProcessResultPoint SecondlyResultPoint { get; set; }
    }
}
