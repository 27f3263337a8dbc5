/*
 * Runs one temperature-control logging test on a full-screen form. If a fixed start temperature is
 * set, it first drives the controller there and shows a waiting view. Then it logs every enabled
 * channel to a data file and a live chart at a fixed interval while the controller moves to the
 * end temperature. After arrival, each channel goes through a stabilisation wait, a dwell timer
 * and an optional fluctuation window that records min/max. When the controlling reference (INT or
 * EXT) finishes, StopLogging shows a result table and rewires the toolbar to Save or Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

using SelreFen.Application.Core;
using SelreFen.OS;
using SelreFen.Drawing;

using SYLAVIO.Core.Module;
using SYLAVIO.Module.Controller;
using SYLAVIO.Module.Electric;
using SYLAVIO.Windows.Forms;
using SYLAVIO.UI.Components;
using SYLAVIO.UI.Components.DLoggerChart;

using SYLAVIO.Resources;
using SYLAVIO.Apps.PowerQuality;

namespace SYLAVIO.Apps.TemperatureControlDataLogging
{
    public class RunningForm : ucForm
    {
        private ucTable _logTable;
        private ucToolBar toolBar;
        private ucLogChart liLogChart;
        private ucLogButton btnInt;
        private ucLogButton btnExt;
        private ucLogButton btnCH1;
        private ucLogButton btnCH2;
        private ucTemControlWaiting liTemControlWaiting;
        private ucLabel lblPrepare;
        private ucLabel lblInt;
        private ucLabel lblExt;
        private ucLabel lblCH1;
        private ucLabel lblCH2;
        private ucPanel pnlGraph;
        private ucPanel pnlTable;
        private ucPanel pnlButtons;

        /// <summary>
        /// Per-channel colours, used both for chart series and for the value text on the matching
        /// log button.
        /// </summary>
        private Color CH_INT_COLOR = Color.FromArgb(37, 90, 250);
        private Color CH_EXT_COLOR = Color.FromArgb(234, 112, 13);
        private Color CH_CH1_COLOR = Color.FromArgb(255, 255, 0);
        private Color CH_CH2_COLOR = Color.FromArgb(23, 232, 75);

        private TemControlDataLoggingProfile _Settings;
        /// <summary>
        /// These four lists are index-aligned, so entry i of each describes the same channel.
        /// InitialLogging fills them with INT first, then EXT, CH1 and CH2 where enabled, and that
        /// order sets the column order of the data file.
        /// </summary>
        private List<ucLogButton> logButtons = new List<ucLogButton>();
        private List<ucLabel> logLabels = new List<ucLabel>();
        private List<BaseChannel> logChannels = new List<BaseChannel>();
        private List<Color> logColors = new List<Color>();

        /// <summary>
        /// Fixed once in the constructor and read everywhere afterwards to decide which channels
        /// are logged, shown and reported.
        /// </summary>
        private bool _isEXTLog = false;
        private bool _isCh1Log = false;
        private bool _isCh2Log = false;
        /// <summary>
        /// True when the external reference drives the controller. It picks whether INT or EXT adds
        /// chart split lines and ends the test.
        /// </summary>
        private bool _isExtControl = false;
        /// <summary>
        /// False while the controller is still heading to the start temperature, and true from
        /// StartLogging on. It switches both the PV handler branch and what the Stop button does.
        /// </summary>
        private bool _isStart = false;
        private double _startTem;
        private double _endTem;
        private bool _isRise = true;

        /// <summary>
        /// Each time stays DateTime.MinValue until its event happens. A result computed from an
        /// unset time comes out negative and is shown as "---".
        /// </summary>
        private DateTime _startTime = DateTime.MinValue;
        private DateTime _controlArrivedTime = DateTime.MinValue;
        private DateTime _internalStabledTime = DateTime.MinValue;
        private DateTime _externalStabledTime = DateTime.MinValue;
        private DateTime _ch1StabledTime = DateTime.MinValue;
        private DateTime _ch2StabledTime = DateTime.MinValue;

        private TemControlDataLoggingInfo _dataInfo;
        private AutoDataLogger _dataLogger;
        private Guid _currentTestGuid;

        /// <summary>
        /// Initial timer instances. EndTem_OnTargetValueArrivedTick replaces a field with a new
        /// timer when its channel is already stable; otherwise the stabled-event handler configures
        /// the instance held here.
        /// </summary>
        private System.Windows.Forms.Timer _internalDwellTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer _externalDwellTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer _ch1DwellTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer _ch2DwellTimer = new System.Windows.Forms.Timer();

        private System.Windows.Forms.Timer _internalFluctuationTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer _externalFluctuationTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer _ch1FluctuationTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer _ch2FluctuationTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// While one of these flags is true, Entity_OnPVValueChanged widens that channel's min/max
        /// on every PV update.
        /// </summary>
        private bool _internalFluctuationStart = false;
        private bool _externalFluctuationStart = false;
        private bool _ch1FluctuationStart = false;
        private bool _ch2FluctuationStart = false;

        /// <summary>
        /// NaN means no sample has been taken yet. The first sample sets both min and max, and a
        /// window that never started leaves the result as NaN, shown as "---".
        /// </summary>
        private double _intMax = double.NaN;
        private double _intMin = double.NaN;
        private double _extMax = double.NaN;
        private double _extMin = double.NaN;
        private double _ch1Max = double.NaN;
        private double _ch1Min = double.NaN;
        private double _ch2Max = double.NaN;
        private double _ch2Min = double.NaN;

        /// <summary>
        /// Only redraws the chart at the logging interval; the points themselves are added by the
        /// logging thread.
        /// </summary>
        private System.Windows.Forms.Timer refreshChartTimer = new System.Windows.Forms.Timer();
        private Thread _loggingThread = null;
        private AutoResetEvent _LoggingExitEvent = new AutoResetEvent(false);
        /// <summary>
        /// X coordinate, in seconds, for chart points and split lines. The logging thread advances
        /// it and the UI-thread handlers read it.
        /// </summary>
        private int elapsedSeconds = 0;

        /// <summary>
        /// Arrival can be reported by the controller callback or by the overshoot check in the PV
        /// handler, and this flag lets only the first one take effect.
        /// </summary>
        private bool _isArrived = false;

        private IContainer components = null;

        /// <summary>
        /// RunningForm Constructor
        /// </summary>
        public RunningForm(TemControlDataLoggingProfile settings)
        {
            // Controls must exist before the toolbar, lists and chart below touch them.
            InitializeComponent();

            this.SuspendLayout();

            // DialogResult None keeps a tap from closing the form. Both buttons stop the test
            // until StopLogging swaps them to Cancel and Save.
            this.toolBar.TopButton.DialogResult = DialogResult.None;
            this.toolBar.TopButton.Tapped += btnStop_Click;
            this.toolBar.BottomButton.DialogResult = DialogResult.None;
            this.toolBar.BottomButton.Image = Resources.ImagesManager.Stop;
            this.toolBar.BottomButton.Tapped += btnStop_Click;

            _Settings = settings;
            // Without electricity support only the internal reference is logged, and control is
            // treated as internal.
            if (Electricity.Enabled)
            {
                _isEXTLog = ExternalReferenceChannel.Entity.IsOnline;
                _isCh1Log = !(Electricity.Entity.CHA.Item == CHA_ITEM.NONE);
                _isCh2Log = !(Electricity.Entity.CHB.Item == CHB_ITEM.NONE);
                _isExtControl = !Controller.Entity.IsInternalReference;
            }
            else
            {
                _isExtControl = _isCh2Log = _isCh1Log = _isEXTLog = false;
            }

            // The current PV is already in the controller's unit and is used as-is. Configured
            // start and end temperatures are converted from Celsius into that unit.
            _startTem = _Settings.IsStartTemUseCurrentValue ?
                    Controller.Entity.PV :
                    TemperatureUnit.ConvertFromCelsius(_Settings.StartTem, Controller.Entity.TemperatureUnit);
            _endTem = TemperatureUnit.ConvertFromCelsius(_Settings.EndTem, Controller.Entity.TemperatureUnit);
            // Equal start and end temperatures count as a drop, because the comparison is strict.
            _isRise = _startTem < _endTem;

            // InitialLogging must run first, because InitialLogButtons, InitialLogChart's axes and
            // StartLogging's header lines all read the lists it fills.
            InitialLogging();

            InitialLogButtons();

            InitialLogChart();

            if (_Settings.IsStartTemUseCurrentValue)
            {
                StartLogging();
            }
            else
            {
                // Waiting view: graph and table hidden, the start-temperature widget and
                // preparation label shown until the controller reports arrival.
                pnlGraph.Visible = false;
                pnlTable.Visible = false;
                pnlButtons.Visible = true;

                lblPrepare.Visible = true;
                liTemControlWaiting.Visible = true;
                liTemControlWaiting.SetTargetTemperature(_startTem);
                liTemControlWaiting.SetStartTemperature(Controller.Entity.PV);

                _isStart = false;

                // StartTem_OnTargetValueArrivedTick is invoked on arrival and begins logging. The
                // call for the end temperature in StartLogging passes the same arguments except 1
                // instead of 0.5 in the sixth place.
                Controller.Entity.SetTargetValue(
                    _startTem,
                    Controller.Entity.MaxControlSpeed,
                    0,
                    StartTem_OnTargetValueArrivedTick,
                    2,
                    0.5,
                    1);
            }

            // Subscribed on both paths. It is removed in StopLogging, or in btnStop_Click when the
            // test is cancelled before logging starts.
            Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);

            this.ResumeLayout();
        }

        /// <summary>
        /// Initial Logging
        /// </summary>
        private void InitialLogging()
        {
            // Cleared first so the lists hold exactly the channels chosen by the current flags.
            logButtons.Clear();
            logLabels.Clear();
            logChannels.Clear();
            logColors.Clear();

            // INT is added unconditionally, so the lists always hold at least one entry.
            logButtons.Add(btnInt);
            logLabels.Add(this.lblInt);
            logChannels.Add(InternalReferenceChannel.Entity);
            logColors.Add(CH_INT_COLOR);

            if (_isEXTLog)
            {
                logButtons.Add(btnExt);
                logLabels.Add(this.lblExt);
                logChannels.Add(ExternalReferenceChannel.Entity);
                logColors.Add(CH_EXT_COLOR);
            }
            if (_isCh1Log)
            {
                logButtons.Add(btnCH1);
                logLabels.Add(this.lblCH1);
                logChannels.Add(Electricity.Entity.CHA);
                logColors.Add(CH_CH1_COLOR);
            }
            if (_isCh2Log)
            {
                logButtons.Add(btnCH2);
                logLabels.Add(this.lblCH2);
                logChannels.Add(Electricity.Entity.CHB);
                logColors.Add(CH_CH2_COLOR);
            }
        }

        /// <summary>
        /// Initial Log Buttons
        /// </summary>
        private void InitialLogButtons()
        {
            // Only the enabled channels' labels and buttons are made visible. The rest stay hidden
            // as set in InitializeComponent.
            for (int i = 0; i < this.logButtons.Count; i++)
            {
                this.logLabels[i].Visible = true;
                this.logButtons[i].Visible = true;
                this.logButtons[i].Channel = this.logChannels[i];
                this.logButtons[i].ValueTextColor = this.logColors[i];
            }
        }

        /// <summary>
        /// Initial Log Chart
        /// </summary>
        private void InitialLogChart()
        {
            refreshChartTimer.Tick += new EventHandler(refreshChartTimer_Tick);
            // Interval is in seconds; for example 5 becomes a 5000 ms refresh.
            refreshChartTimer.Interval = 1000 * _Settings.Interval;

            liLogChart.Clear();

            liLogChart.Margins = new Margin(60, 25, 40, 25);
            // The X axis starts at 0 to 600 seconds, in the same unit as elapsedSeconds.
            liLogChart.XAxis = new DAxis("Time", liLogChart.GridArea.Width, 5, 0, 600, 1);
            // The Y axis always runs from the lower to the higher of the two temperatures; for
            // example a drop from 80 to 20 gives an axis of 20..80.
            double startMinValue = _isRise ? _startTem : _endTem;
            double startMaxValue = _isRise ? _endTem : _startTem;
            liLogChart.YAxisLeft = new DAxis(Controller.Entity.UnitName, liLogChart.GridArea.Height, 4, startMinValue, startMaxValue, 2);
            liLogChart.YAxisRightVisible = false;
            // Expected test length in minutes (dwell, plus fluctuation if enabled, plus 80), times
            // 60, divided by the interval gives the expected sample count, which is divided by 400
            // with integer arithmetic. For example, dwell 30, fluctuation 10 and interval 5 give
            // 120*60/5/400 = 3.
            liLogChart.FeatureSample = (_Settings.DwellTime + (_Settings.IsFluctuationEnable ? _Settings.FuctuationTime : 0) + 80) * 60 / _Settings.Interval / 400;
        }

        /// <summary>
        /// Redraws the chart so points added by the logging thread become visible.
        /// </summary>
        private void refreshChartTimer_Tick(object sender, EventArgs e)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                this.liLogChart.Refresh();
            });
        }

        /// <summary>
        /// Runs on each controller PV change, marshalled to the UI thread. It refreshes every log
        /// button, then either updates the waiting widget or does the logging-phase checks.
        /// </summary>
        private void Entity_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                for (int i = 0; i < logButtons.Count; i++)
                {
                    if (logButtons[i].Channel is ElectricalChannel)
                    {
                        // Electrical channels show their scaled value, rounded to ScaleDecimal,
                        // with ScaleUnit in the title. Temperature sensor channels that are
                        // temperature-convertible keep their existing title.
                        if (!(logButtons[i].Channel is TemperatureSensorChannel && (logButtons[i].Channel as TemperatureSensorChannel).IsTemperatureConvertible)
                            || !(logButtons[i].Channel is TemperatureSensorChannel))
                            logButtons[i].Title = string.Format("{0}{1}",
                                Math.Round((logButtons[i].Channel as ElectricalChannel).ScalePV,
                                (logButtons[i].Channel as ElectricalChannel).ScaleDecimal),
                                (logButtons[i].Channel as ElectricalChannel).ScaleUnit);
                    }
                    // The value line always shows the channel's PV text and unit, whatever the
                    // channel type.
                    logButtons[i].ValueText = string.Format("{0}{1}", logButtons[i].Channel.PVText, logButtons[i].Channel.UnitName);
                }

                if (!_isStart)
                {
                    liTemControlWaiting.SetCurrentTemperature(Controller.Entity.PV);
                }
                else
                {
                    //Logging
                    if (!_isArrived)
                    {
                        // Overshoot fallback: passing the end temperature by more than 2 units in
                        // the direction of travel counts as arrival. For example, on a rise to 100
                        // a PV of 102.5 triggers it; EndTem_OnTargetValueArrivedTick itself
                        // ignores repeats.
                        if ((_isRise && Controller.Entity.PV > _endTem + 2) || (!_isRise && Controller.Entity.PV < _endTem - 2))
                            EndTem_OnTargetValueArrivedTick(_endTem, 0);
                    }

                    // Min/max tracking runs only between a channel's dwell end and its fluctuation
                    // end. The four blocks are identical apart from the channel and fields they
                    // use.
                    if (_internalFluctuationStart)
                    {
                        if (double.IsNaN(_intMax))
                        {
                            _intMin = _intMax = InternalReferenceChannel.Entity.PV;
                        }
                        else
                        {
                            if (InternalReferenceChannel.Entity.PV > _intMax)
                                _intMax = InternalReferenceChannel.Entity.PV;

                            if (InternalReferenceChannel.Entity.PV < _intMin)
                                _intMin = InternalReferenceChannel.Entity.PV;
                        }
                    }
                    if (_externalFluctuationStart)
                    {
                        if (double.IsNaN(_extMax))
                        {
                            _extMin = _extMax = ExternalReferenceChannel.Entity.PV;
                        }
                        else
                        {
                            if (ExternalReferenceChannel.Entity.PV > _extMax)
                                _extMax = ExternalReferenceChannel.Entity.PV;

                            if (ExternalReferenceChannel.Entity.PV < _extMin)
                                _extMin = ExternalReferenceChannel.Entity.PV;
                        }
                    }
                    if (_ch1FluctuationStart)
                    {
                        if (double.IsNaN(_ch1Max))
                        {
                            _ch1Min = _ch1Max = Electricity.Entity.CHA.PV;
                        }
                        else
                        {
                            if (Electricity.Entity.CHA.PV > _ch1Max)
                                _ch1Max = Electricity.Entity.CHA.PV;

                            if (Electricity.Entity.CHA.PV < _ch1Min)
                                _ch1Min = Electricity.Entity.CHA.PV;
                        }
                    }
                    if (_ch2FluctuationStart)
                    {
                        if (double.IsNaN(_ch2Max))
                        {
                            _ch2Min = _ch2Max = Electricity.Entity.CHB.PV;
                        }
                        else
                        {
                            if (Electricity.Entity.CHB.PV > _ch2Max)
                                _ch2Max = Electricity.Entity.CHB.PV;

                            if (Electricity.Entity.CHB.PV < _ch2Min)
                                _ch2Min = Electricity.Entity.CHB.PV;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Start| temperature arrived
        /// </summary>
        private void StartTem_OnTargetValueArrivedTick(double targetValue, int delaySec)
        {
            // The controller callback is moved onto the UI thread because StartLogging changes
            // control visibility.
            UIHelper.UIThreadSafe(this, () =>
            {
                StartLogging();
            });

        }

        /// <summary>
        /// Start logging and end temperature control
        /// </summary>
        private void StartLogging()
        {
            // Set before anything else so the PV handler switches to its logging branch from the
            // next update.
            _isStart = true;

            lblPrepare.Visible = false;
            liTemControlWaiting.Visible = false;
            pnlButtons.Visible = true;
            pnlGraph.Visible = true;
            pnlTable.Visible = false;

            //Log Data logging info
            _startTime = DateTimeEx.Now;

            // One GUID identifies the test record, names the logger and names the screenshot file.
            _currentTestGuid = Guid.NewGuid();

            _dataLogger = new AutoDataLogger(_currentTestGuid.ToString());
            // Only the path is fixed here; the PNG itself is written in SaveData.
            string imgPath = string.Format("{0}\\{1}.png", TemControlDataManager.DATAFILE_PATH, _currentTestGuid.ToString());

            // Name, operator and note start empty and are filled from the save dialog in SaveData.
            _dataInfo = new TemControlDataLoggingInfo(
                _currentTestGuid.ToString(),
                "",
                "",
                "",
                _startTime,
                _dataLogger.DataFileFullPath,
                imgPath);

            // The record is registered at once; CancelButton_Click removes it again if the user
            // discards the test.
            TemControlDataManager.AddTestInfo(_dataInfo);

            // First header row: "Time" followed by each channel name, tab-separated, in list
            // order; for example "Time\t<INT name>\t<CH1 name>\t".
            string line = "Time\t";
            for (int i = 0; i < logChannels.Count; i++)
            {
                line += logChannels[i].Name + "\t";
            }
            _dataLogger.Add(line + "\n");

            // Second header row: the start date, then each label text joined with its channel
            // unit. Data rows carry only the time of day, so this is where the date lives.
            line = _startTime.ToString("yyyy-MM-dd") + "\t";
            for (int i = 0; i < logLabels.Count; i++)
            {
                line += logLabels[i].Text + logChannels[i].UnitName + "\t";
            }
            _dataLogger.Add(line + "\n");

            //Set End Tem
            Controller.Entity.SetTargetValue(
                _endTem,
                Controller.Entity.MaxControlSpeed,
                0,
                EndTem_OnTargetValueArrivedTick,
                2,
                1,
                1);

            //Start logging
            _loggingThread = new Thread(OnLogging);
            // A background thread does not keep the process alive if the form goes away without
            // StopLogging.
            _loggingThread.IsBackground = true;
            _loggingThread.Start();

            // Chart refreshing starts together with logging and stops in StopLogging.
            refreshChartTimer.Enabled = true;
        }

        /// <summary>
        /// Loops until StopLogging aborts the thread. Each pass adds one chart point per channel at
        /// elapsedSeconds and writes one tab-separated data line, then sleeps for the rest of the
        /// interval.
        /// </summary>
        private void OnLogging()
        {
            while (true)
            {
                int passStartTick = Environment.TickCount;

                // Time of day only; the date is in the second header row.
                string line = string.Format("{0}\t", DateTimeEx.Now.ToString("HH:mm:ss"));
                for (int i = 0; i < logChannels.Count; i++)
                {
                    // The chart plots the scaled value for non-convertible electrical channels,
                    // while the file always stores the raw PV. That is why value is reassigned from
                    // PV before it is written.
                    float value = (float)logChannels[i].PV;
                    if (logChannels[i] is ElectricalChannel)
                    {
                        if (!(logChannels[i] is TemperatureSensorChannel && (logChannels[i] as TemperatureSensorChannel).IsTemperatureConvertible)
                            || !(logChannels[i] is TemperatureSensorChannel))
                            value = (float)Math.Round((logChannels[i] as ElectricalChannel).ScalePV,
                                (logChannels[i] as ElectricalChannel).ScaleDecimal);
                    }
                    // Points are grouped into series by label text, so each channel keeps its own
                    // colour and line.
                    liLogChart.AddPoint(logLabels[i].Text, new DPoint(elapsedSeconds, value), logColors[i], 2, true);
                    value = (float)logChannels[i].PV;
                    line += string.Format("{0}\t", value.ToString());
                }
                line += "\n";
                _dataLogger.Add(line);

                // elapsedSeconds advances by the interval in seconds, matching the X axis unit.
                elapsedSeconds += _Settings.Interval;

                int tickAfterMs = Environment.TickCount;
                // Subtracts the pass's own duration so samples stay about one interval apart. For
                // example, with a 5 s interval and a 120 ms pass it sleeps 4880 ms; a pass longer
                // than the interval gets no sleep.
                int sleepms = 1000 * _Settings.Interval - (tickAfterMs - passStartTick);
                if (sleepms > 0)
                    Thread.Sleep(sleepms);
            }
        }

        /// <summary>
        /// End |temperature arrived event machine
        /// </summary>
        private void EndTem_OnTargetValueArrivedTick(double targetValue, int delaySec)
        {
            // Acts only on the first arrival. It records the arrival time, draws a split line and,
            // for each logged channel, starts its dwell timer at once if already stable or
            // subscribes to its stabled event otherwise.
            UIHelper.UIThreadSafe(this, () =>
            {
                if (!_isArrived)
                {
                    _isArrived = true;

                    _controlArrivedTime = DateTimeEx.Now;
                    Controller.Entity.SetTargetValue(_endTem);

                    // Arrival split line. The controlling reference adds another when it
                    // stabilises, so a channel already stable here gives two lines at the same X.
                    liLogChart.AddSplitLine(new DPoint(elapsedSeconds, 0));

                    // The internal and external references are checked through the controller's
                    // stabilised flags, while CH1 and CH2 use their own PVStabled.
                    if (Controller.Entity.IsIntRefStabled)
                    {
                        if (!_isExtControl)
                            liLogChart.AddSplitLine(new DPoint(elapsedSeconds, 0));

                        _internalStabledTime = DateTimeEx.Now;
                        _internalDwellTimer = new System.Windows.Forms.Timer();
                        // DwellTime is in minutes; for example 30 gives 30*60*1000 = 1,800,000 ms.
                        _internalDwellTimer.Interval = _Settings.DwellTime * 60 * 1000;
                        _internalDwellTimer.Tick += new EventHandler(_internalDwellTimer_Tick);
                        _internalDwellTimer.Enabled = true;
                    }
                    else
                        InternalReferenceChannel.Entity.OnPVStabledChanged += new OnPVStabledChangedEventHandler(IntEntity_OnPVStabledChanged);

                    if (_isEXTLog)
                    {
                        if (Controller.Entity.IsExtRefStabled)
                        {
                            if (_isExtControl)
                                liLogChart.AddSplitLine(new DPoint(elapsedSeconds, 0));

                            _externalStabledTime = DateTimeEx.Now;
                            _externalDwellTimer = new System.Windows.Forms.Timer();
                            _externalDwellTimer.Interval = _Settings.DwellTime * 60 * 1000;
                            _externalDwellTimer.Tick += new EventHandler(_externalDwellTimer_Tick);
                            _externalDwellTimer.Enabled = true;
                        }
                        else
                            ExternalReferenceChannel.Entity.OnPVStabledChanged += new OnPVStabledChangedEventHandler(ExtEntity_OnPVStabledChanged);
                    }
                    if (_isCh1Log)
                    {
                        if (Electricity.Entity.CHA.PVStabled)
                        {
                            _ch1StabledTime = DateTimeEx.Now;
                            _ch1DwellTimer = new System.Windows.Forms.Timer();
                            _ch1DwellTimer.Interval = _Settings.DwellTime * 60 * 1000;
                            _ch1DwellTimer.Tick += new EventHandler(_ch1DwellTimer_Tick);
                            _ch1DwellTimer.Enabled = true;
                        }
                        else
                            Electricity.Entity.CHA.OnPVStabledChanged += new OnPVStabledChangedEventHandler(CHA_OnPVStabledChanged);
                    }
                    if (_isCh2Log)
                    {
                        if (Electricity.Entity.CHB.PVStabled)
                        {
                            _ch2StabledTime = DateTimeEx.Now;
                            _ch2DwellTimer = new System.Windows.Forms.Timer();
                            _ch2DwellTimer.Interval = _Settings.DwellTime * 60 * 1000;
                            _ch2DwellTimer.Tick += new EventHandler(_ch2DwellTimer_Tick);
                            _ch2DwellTimer.Enabled = true;
                        }
                        else
                            Electricity.Entity.CHB.OnPVStabledChanged += new OnPVStabledChangedEventHandler(CHB_OnPVStabledChanged);
                    }
                }
            });

        }

        /// <summary>
        /// Reacts only to a change to stable. It unsubscribes so it runs once, stamps the
        /// stabilised time and starts the dwell timer; only the controlling reference draws a split
        /// line.
        /// </summary>
        private void IntEntity_OnPVStabledChanged(IChannel ch, bool bStabled)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                if (bStabled)
                {
                    if (!_isExtControl)
                        liLogChart.AddSplitLine(new DPoint(elapsedSeconds, 0));
                    InternalReferenceChannel.Entity.OnPVStabledChanged -= new OnPVStabledChangedEventHandler(IntEntity_OnPVStabledChanged);
                    _internalStabledTime = DateTimeEx.Now;
                    _internalDwellTimer.Interval = _Settings.DwellTime * 60 * 1000;
                    _internalDwellTimer.Tick += new EventHandler(_internalDwellTimer_Tick);
                    _internalDwellTimer.Enabled = true;
                }
            });
        }

        private void ExtEntity_OnPVStabledChanged(IChannel ch, bool bStabled)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                if (bStabled)
                {
                    if (_isExtControl)
                        liLogChart.AddSplitLine(new DPoint(elapsedSeconds, 0));
                    ExternalReferenceChannel.Entity.OnPVStabledChanged -= new OnPVStabledChangedEventHandler(ExtEntity_OnPVStabledChanged);
                    _externalStabledTime = DateTimeEx.Now;
                    _externalDwellTimer.Interval = _Settings.DwellTime * 60 * 1000;
                    _externalDwellTimer.Tick += new EventHandler(_externalDwellTimer_Tick);
                    _externalDwellTimer.Enabled = true;
                }
            });
        }

        /// <summary>
        /// Like the reference handlers but without split lines, since CH1 and CH2 never mark the
        /// chart.
        /// </summary>
        private void CHA_OnPVStabledChanged(IChannel ch, bool bStabled)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                if (bStabled)
                {
                    Electricity.Entity.CHA.OnPVStabledChanged -= new OnPVStabledChangedEventHandler(CHA_OnPVStabledChanged);
                    _ch1StabledTime = DateTimeEx.Now;
                    _ch1DwellTimer.Interval = _Settings.DwellTime * 60 * 1000;
                    _ch1DwellTimer.Tick += new EventHandler(_ch1DwellTimer_Tick);
                    _ch1DwellTimer.Enabled = true;
                }
            });
        }

        private void CHB_OnPVStabledChanged(IChannel ch, bool bStabled)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                if (bStabled)
                {
                    Electricity.Entity.CHB.OnPVStabledChanged -= new OnPVStabledChangedEventHandler(CHB_OnPVStabledChanged);
                    _ch2StabledTime = DateTimeEx.Now;
                    _ch2DwellTimer.Interval = _Settings.DwellTime * 60 * 1000;
                    _ch2DwellTimer.Tick += new EventHandler(_ch2DwellTimer_Tick);
                    _ch2DwellTimer.Enabled = true;
                }
            });
        }

        /// <summary>
        /// Disabling makes the timer one-shot. With fluctuation enabled the fluctuation window and
        /// min/max tracking start; otherwise, if INT is the controlling reference, the test ends
        /// here.
        /// </summary>
        private void _internalDwellTimer_Tick(object sender, EventArgs e)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                _internalDwellTimer.Enabled = false;
                if (_Settings.IsFluctuationEnable)
                {
                    if (!_isExtControl)
                        liLogChart.AddSplitLine(new DPoint(elapsedSeconds, 0));
                    _internalFluctuationTimer.Interval = _Settings.FuctuationTime * 60 * 1000;
                    _internalFluctuationTimer.Tick += new EventHandler(_internalFluctuationTimer_Tick);
                    _internalFluctuationTimer.Enabled = true;
                    _internalFluctuationStart = true;
                }
                else
                {
                    if (!_isExtControl)
                        StopLogging();
                }
            });
        }

        /// <summary>
        /// Mirror of the internal dwell handler; it ends the test or draws the split line only when
        /// EXT is the controlling reference.
        /// </summary>
        private void _externalDwellTimer_Tick(object sender, EventArgs e)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                _externalDwellTimer.Enabled = false;
                if (_Settings.IsFluctuationEnable)
                {
                    if (_isExtControl)
                        liLogChart.AddSplitLine(new DPoint(elapsedSeconds, 0));
                    _externalFluctuationTimer.Interval = _Settings.FuctuationTime * 60 * 1000;
                    _externalFluctuationTimer.Tick += new EventHandler(_externalFluctuationTimer_Tick);
                    _externalFluctuationTimer.Enabled = true;
                    _externalFluctuationStart = true;
                }
                else
                {
                    if (_isExtControl)
                        StopLogging();
                }
            });
        }

        /// <summary>
        /// The CH1 and CH2 dwell ends only open a fluctuation window and never end the test.
        /// </summary>
        private void _ch1DwellTimer_Tick(object sender, EventArgs e)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                _ch1DwellTimer.Enabled = false;
                if (_Settings.IsFluctuationEnable)
                {
                    _ch1FluctuationTimer.Interval = _Settings.FuctuationTime * 60 * 1000;
                    _ch1FluctuationTimer.Tick += new EventHandler(_ch1FluctuationTimer_Tick);
                    _ch1FluctuationTimer.Enabled = true;
                    _ch1FluctuationStart = true;
                }
            });
        }

        private void _ch2DwellTimer_Tick(object sender, EventArgs e)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                _ch2DwellTimer.Enabled = false;
                if (_Settings.IsFluctuationEnable)
                {
                    _ch2FluctuationTimer.Interval = _Settings.FuctuationTime * 60 * 1000;
                    _ch2FluctuationTimer.Tick += new EventHandler(_ch2FluctuationTimer_Tick);
                    _ch2FluctuationTimer.Enabled = true;
                    _ch2FluctuationStart = true;
                }
            });
        }

        /// <summary>
        /// Stops INT min/max tracking; when INT is the controlling reference, the end of its
        /// fluctuation window ends the test.
        /// </summary>
        private void _internalFluctuationTimer_Tick(object sender, EventArgs e)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                _internalFluctuationTimer.Enabled = false;
                _internalFluctuationStart = false;
                if (!_isExtControl)
                    StopLogging();
            });
        }

        /// <summary>
        /// Stops EXT min/max tracking and ends the test when EXT is the controlling reference.
        /// </summary>
        private void _externalFluctuationTimer_Tick(object sender, EventArgs e)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                _externalFluctuationTimer.Enabled = false;
                _externalFluctuationStart = false;
                if (_isExtControl)
                    StopLogging();
            });
        }

        /// <summary>
        /// Only freezes the channel's min/max; the test continues until the controlling reference
        /// finishes.
        /// </summary>
        private void _ch1FluctuationTimer_Tick(object sender, EventArgs e)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                _ch1FluctuationTimer.Enabled = false;
                _ch1FluctuationStart = false;
            });
        }

        private void _ch2FluctuationTimer_Tick(object sender, EventArgs e)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                _ch2FluctuationTimer.Enabled = false;
                _ch2FluctuationStart = false;
            });
        }

        /// <summary>
        /// Stop Logging
        /// </summary>
        private void StopLogging()
        {
            // The thread writes to _dataLogger, so it is stopped before the logger is flushed and
            // disposed.
            _loggingThread.Abort();
            _loggingThread = null;
            _dataLogger.Flush();
            _dataLogger.Dispose();

            // All timers are disabled so a pending dwell or fluctuation tick cannot start another
            // phase or call StopLogging again.
            refreshChartTimer.Enabled = false;
            _internalDwellTimer.Enabled = false;
            _externalDwellTimer.Enabled = false;
            _ch1DwellTimer.Enabled = false;
            _ch2DwellTimer.Enabled = false;
            _internalFluctuationTimer.Enabled = false;
            _externalFluctuationTimer.Enabled = false;
            _ch1FluctuationTimer.Enabled = false;
            _ch2FluctuationTimer.Enabled = false;

            // Removing a newly created delegate works because delegates compare by target and
            // method, and removing a handler that was never added changes nothing.
            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);
            InternalReferenceChannel.Entity.OnPVStabledChanged -= new OnPVStabledChangedEventHandler(IntEntity_OnPVStabledChanged);
            ExternalReferenceChannel.Entity.OnPVStabledChanged -= new Core.Module.OnPVStabledChangedEventHandler(ExtEntity_OnPVStabledChanged);
            Electricity.Entity.CHA.OnPVStabledChanged -= new OnPVStabledChangedEventHandler(CHA_OnPVStabledChanged);
            Electricity.Entity.CHB.OnPVStabledChanged -= new OnPVStabledChangedEventHandler(CHB_OnPVStabledChanged);

            _LoggingExitEvent.Set();
            // The same call is made when the test is cancelled before logging starts.
            Controller.Entity.SetMeasure();

            //Show Test Result
            pnlButtons.Visible = false;
            InitialResultTable();

            pnlTable.Visible = true;

            // From now on the top button discards the test and the bottom button saves it.
            this.toolBar.BottomButton.Image = Resources.ImagesManager.File_Save;
            this.toolBar.TopButton.Tapped -= btnStop_Click;
            this.toolBar.BottomButton.Tapped -= btnStop_Click;
            this.toolBar.BottomButton.Tapped += SaveButton_Click;
            this.toolBar.TopButton.Tapped += CancelButton_Click;
        }

        /// <summary>
        /// Initial Result Table
        /// </summary>
        private void InitialResultTable()
        {
            _logTable = new ucTable();
            _logTable.Location = new Point(5, 0);
            _logTable.Width = 530;
            _logTable.IsForwardingClickToParent = true;
            _logTable.ColumnHeadHeight = 0;
            _logTable.ColumnHeadAlwaysVisible = false;
            _logTable.Parent = pnlTable;

            TableRow head;
            int rowIndex;
            double time1, time2, diff;
            if (_Settings.IsFluctuationEnable)
            {
                _logTable.AddColumn(string.Empty, 80);
                _logTable.AddColumn(string.Empty, 150);
                _logTable.AddColumn(string.Empty, 150);
                _logTable.AddColumn(string.Empty, 150);
                head = _logTable.AddRow(40, "",
                    (_isRise ? StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_RiseTime") : StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_DropTime")) + "\nmin",
                    StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_StableTime") + "\nmin",
                    StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_Fluctuation"));
                TableRow temRow = _logTable.AddRow(35, "INT", "", "", "");
                // Row 0 is the header, so data rows start at index 1.
                rowIndex = 1;
                // Non-controlling channels merge the rise and stable columns into one showing
                // stabilised minus start. The controlling reference gets arrival minus start and
                // stabilised minus arrival; for example start 10:00, arrival 10:25 and stable
                // 10:31 give 25 and 6.
                if (_isExtControl)
                {
                    _logTable.MergeCells(temRow[1], 1, 2);

                    time1 = Math.Round((_internalStabledTime - _startTime).TotalMinutes, 2);
                    // Zero, negative or never-set times show "---".
                    _logTable.SetCellText(rowIndex, 2, time1 > 0 ? time1.ToString() : "---");

                    // Fluctuation is max minus min, rounded to ControlResolution digits. It is
                    // NaN, shown as "---", if the window never started.
                    diff = Math.Round(_intMax - _intMin, ControlConfigSettings.ControlResolution);
                    _logTable.SetCellText(rowIndex, 3, double.IsNaN(diff) ? "---" : diff.ToString());
                }
                else
                {
                    time1 = Math.Round((_controlArrivedTime - _startTime).TotalMinutes, 2);
                    time2 = Math.Round((_internalStabledTime - _controlArrivedTime).TotalMinutes, 2);
                    _logTable.SetCellText(rowIndex, 1, time1 > 0 ? time1.ToString() : "---");
                    _logTable.SetCellText(rowIndex, 2, time2 > 0 ? time2.ToString() : "---");

                    diff = Math.Round(_intMax - _intMin, ControlConfigSettings.ControlResolution);
                    _logTable.SetCellText(rowIndex, 3, double.IsNaN(diff) ? "---" : diff.ToString());
                }
                rowIndex++;

                if (_isEXTLog)
                {
                    temRow = _logTable.AddRow(35, "EXT", "", "", "");
                    if (_isExtControl == false)
                    {
                        _logTable.MergeCells(temRow[1], 1, 2);

                        time1 = Math.Round((_externalStabledTime - _startTime).TotalMinutes, 2);
                        _logTable.SetCellText(rowIndex, 2, time1 > 0 ? time1.ToString() : "---");

                        diff = Math.Round(_extMax - _extMin, ControlConfigSettings.ControlResolution);
                        _logTable.SetCellText(rowIndex, 3, double.IsNaN(diff) ? "---" : diff.ToString());
                    }
                    else
                    {
                        time1 = Math.Round((_controlArrivedTime - _startTime).TotalMinutes, 2);
                        time2 = Math.Round((_externalStabledTime - _controlArrivedTime).TotalMinutes, 2);
                        _logTable.SetCellText(rowIndex, 1, time1 > 0 ? time1.ToString() : "---");
                        _logTable.SetCellText(rowIndex, 2, time2 > 0 ? time2.ToString() : "---");

                        diff = Math.Round(_extMax - _extMin, ControlConfigSettings.ControlResolution);
                        _logTable.SetCellText(rowIndex, 3, double.IsNaN(diff) ? "---" : diff.ToString());
                    }
                    rowIndex++;
                }

                if (_isCh1Log)
                {
                    temRow = _logTable.AddRow(35, "CH1", "", "", "");
                    _logTable.MergeCells(temRow[1], 1, 2);

                    time1 = Math.Round((_ch1StabledTime - _startTime).TotalMinutes, 2);
                    _logTable.SetCellText(rowIndex, 2, time1 > 0 ? time1.ToString() : "---");

                    diff = Math.Round(_ch1Max - _ch1Min, ControlConfigSettings.ControlResolution);
                    _logTable.SetCellText(rowIndex, 3, double.IsNaN(diff) ? "---" : diff.ToString());
                    rowIndex++;
                }

                if (_isCh2Log)
                {
                    temRow = _logTable.AddRow(36, "CH2", "", "", "");
                    _logTable.MergeCells(temRow[1], 1, 2);

                    time1 = Math.Round((_ch2StabledTime - _startTime).TotalMinutes, 2);
                    _logTable.SetCellText(rowIndex, 2, time1 > 0 ? time1.ToString() : "---");

                    diff = Math.Round(_ch2Max - _ch2Min, ControlConfigSettings.ControlResolution);
                    _logTable.SetCellText(rowIndex, 3, double.IsNaN(diff) ? "---" : diff.ToString());
                    rowIndex++;
                }

                // rowIndex is one more than the number of data rows, so a table with fewer than
                // all four channels is moved 30 px down.
                if (rowIndex < 5)
                    _logTable.Location = new Point(5, 30);
            }
            else
            {
                _logTable.AddColumn(string.Empty, 80);
                _logTable.AddColumn(string.Empty, 225);
                _logTable.AddColumn(string.Empty, 225);
                head = _logTable.AddRow(40, "",
                    (_isRise ? StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_RiseTime") : StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_DropTime")) + "\nmin",
                    StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_StableTime") + "\nmin");
                TableRow temRow = _logTable.AddRow(35, "INT", "", "");
                rowIndex = 1;
                if (_isExtControl)
                {
                    _logTable.MergeCells(temRow[1], 1, 2);

                    time1 = Math.Round((_internalStabledTime - _startTime).TotalMinutes, 2);
                    _logTable.SetCellText(rowIndex, 2, time1 > 0 ? time1.ToString() : "---");
                }
                else
                {
                    time1 = Math.Round((_controlArrivedTime - _startTime).TotalMinutes, 2);
                    time2 = Math.Round((_internalStabledTime - _controlArrivedTime).TotalMinutes, 2);
                    _logTable.SetCellText(rowIndex, 1, time1 > 0 ? time1.ToString() : "---");
                    _logTable.SetCellText(rowIndex, 2, time2 > 0 ? time2.ToString() : "---");
                }
                rowIndex++;

                if (_isEXTLog)
                {
                    temRow = _logTable.AddRow(35, "EXT", "", "");
                    if (_isExtControl == false)
                    {
                        _logTable.MergeCells(temRow[1], 1, 2);

                        time1 = Math.Round((_externalStabledTime - _startTime).TotalMinutes, 2);
                        _logTable.SetCellText(rowIndex, 2, time1 > 0 ? time1.ToString() : "---");
                    }
                    else
                    {
                        time1 = Math.Round((_controlArrivedTime - _startTime).TotalMinutes, 2);
                        time2 = Math.Round((_externalStabledTime - _controlArrivedTime).TotalMinutes, 2);
                        _logTable.SetCellText(rowIndex, 1, time1 > 0 ? time1.ToString() : "---");
                        _logTable.SetCellText(rowIndex, 2, time2 > 0 ? time2.ToString() : "---");
                    }
                    rowIndex++;
                }

                if (_isCh1Log)
                {
                    temRow = _logTable.AddRow(35, "CH1", "", "");
                    _logTable.MergeCells(temRow[1], 1, 2);

                    time1 = Math.Round((_ch1StabledTime - _startTime).TotalMinutes, 2);
                    _logTable.SetCellText(rowIndex, 2, time1 > 0 ? time1.ToString() : "---");
                    rowIndex++;
                }

                if (_isCh2Log)
                {
                    temRow = _logTable.AddRow(35, "CH2", "", "");
                    _logTable.MergeCells(temRow[1], 1, 2);

                    time1 = Math.Round((_ch2StabledTime - _startTime).TotalMinutes, 2);
                    _logTable.SetCellText(rowIndex, 2, time1 > 0 ? time1.ToString() : "---");
                    rowIndex++;
                }

                if (rowIndex < 5)
                    _logTable.Location = new Point(5, 30);
            }

            // The table is sized to fit its rows.
            _logTable.Height = _logTable.TotalHeight;
        }

        /// <summary>
        /// Stop Test
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            if (!_isStart)
            {
                if (DialogResult.OK == IMessageBox.Show(
                    StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_AskToStopTest"),
                    StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Exclamation,
                    5000))
                {
                    // Before logging no stabled handlers have been added, so only the PV handler
                    // is removed.
                    Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);

                    Controller.Entity.SetMeasure();
                    // Called only on this cancel path, after SetMeasure.
                    Controller.Entity.RestoreControlParams();

                    this.DialogResult = DialogResult.Cancel;
                }
            }
            else
            {
                if (DialogResult.OK == IMessageBox.Show(
                StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_AskToStopTest"),
                StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Exclamation,
                5000))
                {
                    StopLogging();
                }
            }

        }

        /// <summary>
        /// Discarding removes the test record, the data file and the image file, then closes the
        /// form. File.Delete does nothing for a path that does not exist, so a missing screenshot
        /// does not stop it.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == IMessageBox.Show(
                StringsManager.GetString("DRADETO_Apps_TemperatureControlDataLogging_CancelSave"),
                StringsManager.GetString("DRADETO_Applications_TemperatureControlDataLogging"),
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Exclamation))
            {
                TemControlDataManager.DeleteInfo(_dataInfo.Guid);
                System.IO.File.Delete(_dataInfo.DataFilePath);
                System.IO.File.Delete(_dataInfo.DataImagePath);
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Save
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            SaveData();
        }

        private void SaveData()
        {
            // Captures the left 540x480 area, that is the chart and the result table without the
            // toolbar. It is written before the dialog, so the image exists even if saving is then
            // cancelled.
            Image screenshot = Graphic.ScreenShot(new Rectangle(0, 0, 540, 480));
            using (System.IO.Stream file = System.IO.File.Create(_dataInfo.DataImagePath))
                screenshot.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            screenshot.Dispose();

            bool isCanceled = false;
            SaveForm sf = new SaveForm(_dataInfo.Name, _dataInfo.Operator, _dataInfo.Note);
            sf.Title = StringsManager.GetString("DRADETO_Applications_SaveData");
            // Only on OK are name, operator and note copied into the record and persisted.
            if (sf.ShowDialog() == DialogResult.OK)
            {
                _dataInfo.Name = sf.DataName;
                _dataInfo.Operator = sf.Operator;
                _dataInfo.Note = sf.DataNote;
                TemControlDataManager.UpdateTestInfo(_dataInfo);
            }
            else
                isCanceled = true;

            sf.Dispose();
            // A cancelled dialog leaves the form open, so the user can still save or discard.
            if (isCanceled)
                return;

            this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout on a 640x480 client: content in the left 540 px and the toolbar at x 540.
        /// pnlButtons and pnlTable occupy the same area under the graph, and visibility decides
        /// which one shows.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.liLogChart = new ucLogChart();
            this.btnInt = new ucLogButton();
            this.btnExt = new ucLogButton();
            this.btnCH1 = new ucLogButton();
            this.btnCH2 = new ucLogButton();
            this.liTemControlWaiting = new ucTemControlWaiting();
            this.lblPrepare = new ucLabel();
            this.lblInt = new ucLabel();
            this.lblExt = new ucLabel();
            this.lblCH1 = new ucLabel();
            this.lblCH2 = new ucLabel();
            this.pnlGraph = new ucPanel();
            this.pnlTable = new ucPanel();
            this.pnlButtons = new ucPanel();
            this.pnlGraph.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Location = new Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.Top | TitleButtons.Bottom;
            // 
            // liLogChart
            // 
            this.liLogChart.FeatureSample = 400;
            this.liLogChart.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.liLogChart.ForeColor = Color.FromArgb(150, 150, 150);
            this.liLogChart.LeftAxisYForeColor = Color.FromArgb(150, 150, 150);
            this.liLogChart.Location = new Point(2, 0);
            this.liLogChart.Name = "liLogChart";
            this.liLogChart.RightAxisYForeColor = Color.FromArgb(150, 150, 150);
            this.liLogChart.Size = new Size(535, 300);
            this.liLogChart.TabIndex = 3;
            this.liLogChart.YAxisRightVisible = false;
            // 
            // btnInt
            // 
            this.btnInt.Channel = null;
            this.btnInt.Enabled = false;
            this.btnInt.Location = new Point(4, 75);
            this.btnInt.Name = "btnInt";
            this.btnInt.Size = new Size(130, 65);
            this.btnInt.TabIndex = 6;
            this.btnInt.Title = null;
            this.btnInt.TransParent = false;
            this.btnInt.ValueText = null;
            this.btnInt.Visible = false;
            // 
            // btnExt
            // 
            this.btnExt.Channel = null;
            this.btnExt.Enabled = false;
            this.btnExt.Location = new Point(138, 75);
            this.btnExt.Name = "btnExt";
            this.btnExt.Size = new Size(130, 65);
            this.btnExt.TabIndex = 9;
            this.btnExt.Title = null;
            this.btnExt.TransParent = false;
            this.btnExt.ValueText = null;
            this.btnExt.Visible = false;
            // 
            // btnCH1
            // 
            this.btnCH1.Channel = null;
            this.btnCH1.Enabled = false;
            this.btnCH1.Location = new Point(272, 75);
            this.btnCH1.Name = "btnCH1";
            this.btnCH1.Size = new Size(130, 65);
            this.btnCH1.TabIndex = 10;
            this.btnCH1.Title = null;
            this.btnCH1.TransParent = false;
            this.btnCH1.ValueText = null;
            this.btnCH1.Visible = false;
            // 
            // btnCH2
            // 
            this.btnCH2.Channel = null;
            this.btnCH2.Enabled = false;
            this.btnCH2.Location = new Point(406, 75);
            this.btnCH2.Name = "btnCH2";
            this.btnCH2.Size = new Size(130, 65);
            this.btnCH2.TabIndex = 11;
            this.btnCH2.Title = null;
            this.btnCH2.TransParent = false;
            this.btnCH2.ValueText = null;
            this.btnCH2.Visible = false;
            // 
            // liTemControlWaiting
            // 
            this.liTemControlWaiting.Location = new Point(60, 100);
            this.liTemControlWaiting.Name = "liTemControlWaiting";
            this.liTemControlWaiting.Size = new Size(170, 200);
            this.liTemControlWaiting.TabIndex = 12;
            this.liTemControlWaiting.Visible = false;
            // 
            // lblPrepare
            // 
            this.lblPrepare.Alignment = Alignment.MiddleLeft;
            this.lblPrepare.LocalizableTextKeyword = "DRADETO_Apps_TemperatureControlDataLogging_ControlPrepare";
            this.lblPrepare.Location = new Point(230, 110);
            this.lblPrepare.Name = "lblPrepare";
            this.lblPrepare.Size = new Size(250, 200);
            this.lblPrepare.TabIndex = 14;
            this.lblPrepare.Text = "Temperature control Preparation ...";
            this.lblPrepare.TextImageRelationStyle = TextImageRelationStyle.None;
            this.lblPrepare.Visible = false;
            // 
            // lblInt
            // 
            this.lblInt.Location = new Point(4, 40);
            this.lblInt.Name = "lblInt";
            this.lblInt.Size = new Size(130, 35);
            this.lblInt.TabIndex = 16;
            this.lblInt.Text = "INT";
            this.lblInt.TextImageRelationStyle = TextImageRelationStyle.None;
            this.lblInt.Visible = false;
            // 
            // lblExt
            // 
            this.lblExt.Location = new Point(138, 40);
            this.lblExt.Name = "lblExt";
            this.lblExt.Size = new Size(130, 35);
            this.lblExt.TabIndex = 16;
            this.lblExt.Text = "EXT";
            this.lblExt.TextImageRelationStyle = TextImageRelationStyle.None;
            this.lblExt.Visible = false;
            // 
            // lblCH1
            // 
            this.lblCH1.Location = new Point(272, 40);
            this.lblCH1.Name = "lblCH1";
            this.lblCH1.Size = new Size(130, 35);
            this.lblCH1.TabIndex = 16;
            this.lblCH1.Text = "CH1";
            this.lblCH1.TextImageRelationStyle = TextImageRelationStyle.None;
            this.lblCH1.Visible = false;
            // 
            // lblCH2
            // 
            this.lblCH2.Location = new Point(406, 40);
            this.lblCH2.Name = "lblCH2";
            this.lblCH2.Size = new Size(130, 35);
            this.lblCH2.TabIndex = 16;
            this.lblCH2.Text = "CH2";
            this.lblCH2.TextImageRelationStyle = TextImageRelationStyle.None;
            this.lblCH2.Visible = false;
            // 
            // pnlGraph
            // 
            this.pnlGraph.Controls.Add(this.liLogChart);
            this.pnlGraph.Location = new Point(0, 0);
            this.pnlGraph.Name = "pnlGraph";
            this.pnlGraph.Size = new Size(540, 300);
            // 
            // pnlTable
            // 
            this.pnlTable.Location = new Point(0, 300);
            this.pnlTable.Name = "pnlTable";
            this.pnlTable.Size = new Size(540, 180);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.lblInt);
            this.pnlButtons.Controls.Add(this.btnInt);
            this.pnlButtons.Controls.Add(this.lblExt);
            this.pnlButtons.Controls.Add(this.lblCH1);
            this.pnlButtons.Controls.Add(this.btnCH2);
            this.pnlButtons.Controls.Add(this.btnCH1);
            this.pnlButtons.Controls.Add(this.btnExt);
            this.pnlButtons.Controls.Add(this.lblCH2);
            this.pnlButtons.Location = new Point(0, 300);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(540, 180);
            // 
            // RunningForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlGraph);
            this.Controls.Add(this.liTemControlWaiting);
            this.Controls.Add(this.lblPrepare);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.pnlTable);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "RunningForm";
            this.Text = "DataLoggingRunningForm";
            this.pnlGraph.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
