/*
 * Holds the settings of a temperature control data logging run and the electrical channel ranges
 * used with it. TemControlDataLoggingProfile carries start and end temperature, interval, dwell
 * and fluctuation settings, an attached flag and one ChannelInfo per channel; its static
 * constructor fixes the JSON profile path under FilePath.Profiles and creates that folder, and its
 * instance constructor fills defaults. ChannelInfo keeps a range pair and a scale pair for each of
 * the MA, V, Om and MV groups. ElectricConfig holds one range and scale set per channel and can be
 * copied field by field.
 */
using SYLAVIO.Core;
using SYLAVIO.Module.Electric;
using System;
using System.IO;

namespace SYLAVIO.Apps.TemperatureControlDataLogging
{
    public class TemControlDataLoggingProfile
    {
        /// <summary>
        /// Set once by the static constructor and readable elsewhere in the assembly; this class
        /// itself never opens the file.
        /// </summary>
        internal static readonly String FILEPATH;

        private bool _isStartTemUseCurrentValue;
        private double _startTem;
        private double _endTem;
        private int _interval;
        private int _dwellTime;
        private bool _isFluctuationEnable;
        private int _fuctuationTime;
        private bool _isAttached;
        private ChannelInfo _ch1Info;
        private ChannelInfo _ch2Info;

        public bool IsStartTemUseCurrentValue
        {
            get { return _isStartTemUseCurrentValue; }
            set { _isStartTemUseCurrentValue = value; }
        }
        public double StartTem
        {
            get { return _startTem; }
            set { _startTem = value; }
        }
        public double EndTem
        {
            get { return _endTem; }
            set { _endTem = value; }
        }
        public int Interval
        {
            get { return _interval; }
            set { _interval = value; }
        }
        public int DwellTime
        {
            get { return _dwellTime; }
            set { _dwellTime = value; }
        }
        public bool IsFluctuationEnable
        {
            get { return _isFluctuationEnable; }
            set { _isFluctuationEnable = value; }
        }
        public int FuctuationTime
        {
            get { return _fuctuationTime; }
            set { _fuctuationTime = value; }
        }
        public bool IsAttached
        {
            get { return _isAttached; }
            set { _isAttached = value; }
        }
        public ChannelInfo Ch1Info
        {
            get { return _ch1Info; }
            set { _ch1Info = value; }
        }
        public ChannelInfo Ch2Info
        {
            get { return _ch2Info; }
            set { _ch2Info = value; }
        }

        /// <summary>
        /// Runs once before the type is first used, so the Profiles folder exists by the time any
        /// code reads FILEPATH. Formatting with "{0}" alone just yields FilePath.Profiles as a
        /// string, and the file name is joined with a backslash, so a Profiles value of C:\Data
        /// gives C:\Data\TemControlLoggingProfile.json.
        /// </summary>
        static TemControlDataLoggingProfile()
        {
            FILEPATH = string.Format(@"{0}\TemControlLoggingProfile.json", FilePath.Profiles);
            if (!Directory.Exists(string.Format(@"{0}", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format(@"{0}", FilePath.Profiles));
        }
        /// <summary>
        /// Defaults: a fixed start of 50 rather than the current value, an end of 100, interval,
        /// dwell and fluctuation time of 1 with fluctuation on, and not attached. IsScale is never
        /// set on either channel, so it stays false.
        /// </summary>
        public TemControlDataLoggingProfile()
        {
            IsStartTemUseCurrentValue = false;
            StartTem = 50;
            EndTem = 100;
            Interval = 1;
            DwellTime = 1;
            IsFluctuationEnable = true;
            FuctuationTime = 1;
            IsAttached = false;
            // Both channels start on ElectricalChannelItem.na300 with the same ranges: MA 4–20
            // scaled 50–100, V 4–12 scaled 50–100, Om 0–100 and MV 4–20 scaled 50–100.
            Ch1Info = new ChannelInfo();
            Ch1Info.ChItem= ElectricalChannelItem.na300;
            Ch1Info.MALrv = 4;
            Ch1Info.MAUrv=20;
            Ch1Info.MAScaleLrv=50;
            Ch1Info.MAScaleUrv=100;
            Ch1Info.VLrv=4;
            Ch1Info.VUrv=12;
            Ch1Info.VScaleLrv=50;
            Ch1Info.VScaleUrv=100;
            Ch1Info.OmLrv = 0;
            Ch1Info.OmUrv=100;
            Ch1Info.OmScaleLrv=50;
            Ch1Info.OmScaleUrv=100;
            Ch1Info.MVLrv = 4;
            Ch1Info.MVUrv=20;
            Ch1Info.MVScaleLrv=50;
            Ch1Info.MVScaleUrv=100;
            Ch2Info = new ChannelInfo();
            Ch2Info.ChItem = ElectricalChannelItem.na300;
            Ch2Info.MALrv = 4;
            Ch2Info.MAUrv = 20;
            Ch2Info.MAScaleLrv = 50;
            Ch2Info.MAScaleUrv = 100;
            Ch2Info.VLrv = 4;
            Ch2Info.VUrv = 12;
            Ch2Info.VScaleLrv = 50;
            Ch2Info.VScaleUrv = 100;
            Ch2Info.OmLrv = 0;
            Ch2Info.OmUrv = 100;
            // Ch2's OmScaleLrv is 30 where Ch1 uses 50; it is the only default in which the two
            // channels differ.
            Ch2Info.OmScaleLrv = 30;
            Ch2Info.OmScaleUrv = 100;
            Ch2Info.MVLrv = 4;
            Ch2Info.MVUrv = 20;
            Ch2Info.MVScaleLrv = 50;
            Ch2Info.MVScaleUrv = 100;
        }
    }

    /// <summary>
    /// Settings holder for one channel: ChItem picks the channel item, IsScale is a flag, and each
    /// of the MA, V, Om and MV groups has an Lrv/Urv pair and a ScaleLrv/ScaleUrv pair. No checks
    /// are made, so a lower value above its upper one is stored as given.
    /// </summary>
    public class ChannelInfo
    {
        /// <summary>
        /// Fields start at 0, false and the enum's zero value; TemControlDataLoggingProfile sets
        /// all of them except _isScale.
        /// </summary>
        private ElectricalChannelItem _chItem;
        private bool _isScale;
        private double _mALrv;
        private double _mAUrv;
        private double _mAScaleLrv;
        private double _mAScaleUrv;
        private double _VLrv;
        private double _VUrv;
        private double _VScaleLrv;
        private double _VScaleUrv;
        private double _OmLrv;
        private double _OmUrv;
        private double _OmScaleLrv;
        private double _OmScaleUrv;
        private double _mVLrv;
        private double _mVUrv;
        private double _mVScaleLrv;
        private double _mVScaleUrv;
        public ElectricalChannelItem ChItem
        {
            get { return _chItem; }
            set { _chItem = value; }
        }
        public bool IsScale
        {
            get { return _isScale; }
            set { _isScale = value; }
        }
        public double MALrv
        {
            get { return _mALrv; }
            set { _mALrv = value; }
        }
        public double MAUrv
        {
            get { return _mAUrv; }
            set { _mAUrv = value; }
        }
        public double MAScaleLrv
        {
            get { return _mAScaleLrv; }
            set { _mAScaleLrv = value; }
        }
        public double MAScaleUrv
        {
            get { return _mAScaleUrv; }
            set { _mAScaleUrv = value; }
        }
        public double VLrv
        {
            get { return _VLrv; }
            set { _VLrv = value; }
        }
        public double VUrv
        {
            get { return _VUrv; }
            set { _VUrv = value; }
        }
        public double VScaleLrv
        {
            get { return _VScaleLrv; }
            set { _VScaleLrv = value; }
        }
        public double VScaleUrv
        {
            get { return _VScaleUrv; }
            set { _VScaleUrv = value; }
        }
        public double OmLrv
        {
            get { return _OmLrv; }
            set { _OmLrv = value; }
        }
        public double OmUrv
        {
            get { return _OmUrv; }
            set { _OmUrv = value; }
        }
        public double OmScaleLrv
        {
            get { return _OmScaleLrv; }
            set { _OmScaleLrv = value; }
        }
        public double OmScaleUrv
        {
            get { return _OmScaleUrv; }
            set { _OmScaleUrv = value; }
        }
        public double MVLrv
        {
            get { return _mVLrv; }
            set { _mVLrv = value; }
        }
        public double MVUrv
        {
            get { return _mVUrv; }
            set { _mVUrv = value; }
        }
        public double MVScaleLrv
        {
            get { return _mVScaleLrv; }
            set { _mVScaleLrv = value; }
        }
        public double MVScaleUrv
        {
            get { return _mVScaleUrv; }
            set { _mVScaleUrv = value; }
        }
    }
    /// <summary>
    /// Flat per-channel description: Ch1 and Ch2 each have an ElectricalChannel value, a scale
    /// flag, an Lrv/Urv pair and a ScaleLrv/ScaleUrv pair, and one IsAttached flag covers both.
    /// </summary>
    public class ElectricConfig
    {
        private bool _isAttached;
        private ElectricalChannel _ch1;
        private ElectricalChannel _ch2;
        private bool _isCh1Scale;
        private double _ch1Lrv;
        private double _ch1Urv;
        private double _ch1ScaleLrv;
        private double _ch1ScaleUrv;
        private bool _isCh2Scale;
        private double _ch2Lrv;
        private double _ch2Urv;
        private double _ch2ScaleLrv;
        private double _ch2ScaleUrv;
        public bool IsAttached
        {
            get { return _isAttached; }
            set { _isAttached = value; }
        }
        public ElectricalChannel Ch1
        {
            get { return _ch1; }
            set { _ch1 = value; }
        }
        public ElectricalChannel Ch2
        {
            get { return _ch2; }
            set { _ch2 = value; }
        }
        public bool IsCh1Scale
        {
            get { return _isCh1Scale; }
            set { _isCh1Scale = value; }
        }
        public double Ch1Lrv
        {
            get { return _ch1Lrv; }
            set { _ch1Lrv = value; }
        }
        public double Ch1Urv
        {
            get { return _ch1Urv; }
            set { _ch1Urv = value; }
        }
        public double Ch1ScaleLrv
        {
            get { return _ch1ScaleLrv; }
            set { _ch1ScaleLrv = value; }
        }
        public double Ch1ScaleUrv
        {
            get { return _ch1ScaleUrv; }
            set { _ch1ScaleUrv = value; }
        }

        public bool IsCh2Scale
        {
            get { return _isCh2Scale; }
            set { _isCh2Scale = value; }
        }
        public double Ch2Lrv
        {
            get { return _ch2Lrv; }
            set { _ch2Lrv = value; }
        }
        public double Ch2Urv
        {
            get { return _ch2Urv; }
            set { _ch2Urv = value; }
        }
        public double Ch2ScaleLrv
        {
            get { return _ch2ScaleLrv; }
            set { _ch2ScaleLrv = value; }
        }
        public double Ch2ScaleUrv
        {
            get { return _ch2ScaleUrv; }
            set { _ch2ScaleUrv = value; }
        }

        /// <summary>
        /// Reads every property of config into this instance's fields, so both hold the same
        /// settings; Ch1 and Ch2 are assigned as they are. A null config throws a
        /// NullReferenceException on the first read.
        /// </summary>
        public ElectricConfig(ElectricConfig config)
        {
            _isAttached = config.IsAttached;
            _isCh1Scale = config.IsCh1Scale;
            _ch1 = config.Ch1;
            _ch1Lrv = config.Ch1Lrv;
            _ch1Urv = config.Ch1Urv;
            _ch1ScaleLrv = config.Ch1ScaleLrv;
            _ch1ScaleUrv = config.Ch1ScaleUrv;
            _isCh2Scale = config.IsCh2Scale;
            _ch2 = config.Ch2;
            _ch2Lrv = config.Ch2Lrv;
            _ch2Urv = config.Ch2Urv;
            _ch2ScaleLrv = config.Ch2ScaleLrv;
            _ch2ScaleUrv = config.Ch2ScaleUrv;
        }
        /// <summary>
        /// Leaves every field at its default: false, 0 and the default of ElectricalChannel.
        /// </summary>
        public ElectricConfig()
        {
        }
    }
}
