/*
 * Holds one instrument's input and output ranges, digit counts, unit ids, transfer function code,
 * accuracy text, and segment and tolerance arrays as plain get/set properties. Only the two digit
 * setters check their value; every other setter stores what it is given, and arrays are kept by
 * reference, so callers share them.
 */
using System;

namespace SYLAVIO.UI.Documenting.Instrument.Profile
{
    public class InstrumentProfile
    {
        /// <summary>
        /// The name starts empty, while the accuracy string and the three arrays start null until
        /// set.
        /// </summary>
        private String _name = String.Empty;
        private double _inputLRV;
        private double _inputURV;
        /// <summary>
        /// The digit counts start at 0, which their setters never accept, so 0 shows that no valid
        /// count was set.
        /// </summary>
        private int _inputDigits;
        private int _inputUnitId;
        private double _outputLRV;
        private double _outputURV;
        private int _outputDigits;
        private int _outputUnitId;
        private int _transferFunctionCode;
        private String _accuracy;
        /// <summary>
        /// The three arrays are set separately, and nothing here links their lengths.
        /// </summary>
        private double[] _segmentPoints;
        private String[] _toleranceStrs;
        private String[] _displayToleranceStrs;

        public InstrumentProfile()
        {
        }

        public String Name
        {
            set { _name = value; }
            get { return _name; }
        }

        /// <summary>
        /// The range ends are stored as given, with no check of lower against upper.
        /// </summary>
        public double InputLRV
        {
            set { _inputLRV = value; }
            get { return _inputLRV; }
        }

        public double InputURV
        {
            set { _inputURV = value; }
            get { return _inputURV; }
        }

        public int InputDigits
        {
            // A value outside 3..8 is silently ignored and the old value kept; for example,
            // setting 9 after 5 leaves 5.
            set { if (value >= 3 && value <= 8) _inputDigits = value; }
            get { return _inputDigits; }
        }

        public int InputUnitId
        {
            set { _inputUnitId = value; }
            get { return _inputUnitId; }
        }

        public double OutputLRV
        {
            set { _outputLRV = value; }
            get { return _outputLRV; }
        }

        public double OutputURV
        {
            set { _outputURV = value; }
            get { return _outputURV; }
        }

        public int OutputDigits
        {
            // Uses the same 3..8 rule as InputDigits.
            set { if (value >= 3 && value <= 8) _outputDigits = value; }
            get { return _outputDigits; }
        }

        public int OutputUnitId
        {
            set { _outputUnitId = value; }
            get { return _outputUnitId; }
        }

        public int TransferFunctionCode
        {
            set { _transferFunctionCode = value; }
            get { return _transferFunctionCode; }
        }

        public String Accuracy
        {
            set { _accuracy = value; }
            get { return _accuracy; }
        }

        public double[] SegmentPoints
        {
            set { _segmentPoints = value; }
            get { return _segmentPoints; }
        }

        public String[] ToleranceStrs
        {
            set { _toleranceStrs = value; }
            get { return _toleranceStrs; }
        }

        public String[] DisplayToleranceStrs
        {
            set { _displayToleranceStrs = value; }
            get { return _displayToleranceStrs; }
        }
    }
}
