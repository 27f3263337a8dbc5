/*
 * Holds the settings of one switch test step (target, rate, segment type and direction) as
 * read-write properties, plus two callback fields for switch changes and target arrival.
 */
namespace SYLAVIO.UI.Documenting.Test
{
    #region Using Directives

    using System;
    using SYLAVIO.Core.Module;
    using SYLAVIO.Documenting.Collections;
    using SYLAVIO.Documenting.Types;

    #endregion

    public class SwitchTestSegment
    {
        /// <summary>
        /// Passes the segment along with the channel and action, so one handler can serve several
        /// segments.
        /// </summary>
        public delegate void SwitchStatusChangedHandler(BaseChannel sender, SwitchAction action, SwitchTestSegment seg);

        public delegate void TargetArrivedHandler(SwitchTestSegment seg);

        private ProcessDirection _direction;
        private double _rate;
        private double _target;

        private SegmentType _type;

        /// <summary>
        /// Stores the arguments as given with no range check, so zero or negative values are kept.
        /// </summary>
        public SwitchTestSegment(double target, double rate, SegmentType type, ProcessDirection direction)
        {
            _rate = rate;
            _target = target;
            _type = type;
            _direction = direction;
        }

        /// <summary>
        /// These are plain public fields rather than events, so they stay null until assigned and
        /// any caller invoking them must test for null first.
        /// </summary>
        public TargetArrivedHandler TargetArrived = null;
        public SwitchStatusChangedHandler SwitchStatusChanged = null;

        public SegmentType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public ProcessDirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public double Rate
        {
            get { return _rate; }
            set { _rate = value; }
        }

        public double Target
        {
            get { return _target; }
            set { _target = value; }
        }
    }
}
