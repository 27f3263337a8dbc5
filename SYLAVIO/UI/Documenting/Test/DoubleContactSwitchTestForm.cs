/*
 * Runs an automatic two-contact switch test. The controller first drives the process value to the
 * lowest of the two contacts' setpoint limits, then sweeps it back and forth between the outermost
 * limits while switch events from channels A and B are recorded as open and close action points.
 * Running-state changes set the function buttons and view panels; Start begins a run, StopTest
 * ends it and Restart returns to Ready. Each accepted switch event updates the shared point lists,
 * rebuilds the result lists in RunningInfo, redraws the table and marker, and then stops the test,
 * reverses the sweep, or hops to the next inner limit. Controller arrivals, PV samples and switch
 * events come in through Controller.Entity and Electricity.Entity, and UI work is passed through
 * UIHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SYLAVIO.UI.Documenting.Test.Channels;
using SYLAVIO.UI.Documenting.Test.TestingViews;
using SelreFen.OS;
using SYLAVIO.Module.Electric;
using SYLAVIO.Documenting.Instruments;
using SYLAVIO.Documenting.Runtime;
using SYLAVIO.Core.Module;
using SYLAVIO.Module.Controller;
using SYLAVIO.Windows.Forms.Chart;
using SYLAVIO.Documenting.Types;
using SYLAVIO.UI.Components;
using SYLAVIO.Resources;

namespace SYLAVIO.UI.Documenting.Test
{
    public partial class DoubleContactSwitchTestForm : TestForm
    {
        /// <summary>
        /// The single testing view: a picture in Ready, a live graph while Running, and a table
        /// after the run.
        /// </summary>
        ucDoubleContactSwitchTestView _switchTestingView;
        /// <summary>
        /// Source of both contacts' switch types, ranges and setpoint windows, which Start reads
        /// again on every run.
        /// </summary>
        DoubleContactSwitchInstrument _instrument;
        TContactRunningPoint _runningPoint;
        /// <summary>
        /// Running points 0 and 1 of the first group; they own the result points written for
        /// contact A (result index 0) and contact B (result index 1).
        /// </summary>
        TContactRunningPoint _firstPoint,_secondPoint;
        ElectricalChannel _runningCH;

        TValue _firstSetpoint;
        TValue _secondSetpoint;

        SwitchType _firstSwitchType;
        double _firstRangeLow;
        double _firstRangeHigh;
        double _firstSetpointLower;   //第一路开关试验最小试验点
        /// <summary>
        /// With the lower bound above, forms contact A's window, which filters CHA events and feeds
        /// the sweep limits.
        /// </summary>
        double _firstSetpointUpper;

        SwitchType _secondSwitchType;
        double _secondRangeLow;
        double _secondRangeHigh;
        double _secondSetpointLower;   //第二路开关试验最小试验点
        /// <summary>
        /// With the lower bound above, forms contact B's window, which filters non-CHA events and
        /// feeds the sweep limits.
        /// </summary>
        double _secondSetpointUpper;

        /// <summary>
        /// Slew rate of the running point, used for the approach and carried by every sweep
        /// segment.
        /// </summary>
        double _maxRate;
        /// <summary>
        /// Required number of open/close cycles; it decides when the test stops and caps how many
        /// results are stored per list.
        /// </summary>
        int _repeats;
        /// <summary>
        /// GetTickCount milliseconds; elapsed time is scaled by 0.001 to give chart seconds.
        /// </summary>
        int _startTick;//开始试验前的时间戳
        /// <summary>
        /// Counts Continue sweeps, that is, sweeps made before any reversal; a second one that
        /// reaches its end ends the test.
        /// </summary>
        int _continueCount;//连续的次数

        /// <summary>
        /// One segment object for the whole run, changed in place for each new target, direction,
        /// rate and type.
        /// </summary>
        SwitchTestSegment _ctrlSegment = null;
        /// <summary>
        /// Action points per contact and status, in capture order; they are the single record that
        /// results, table and stop rule are built from.
        /// </summary>
        List<ActionPoint> _firstOpenPoints = new List<ActionPoint>();
        List<ActionPoint> _firstClosePoints = new List<ActionPoint>();
        List<ActionPoint> _secondOpenPoints = new List<ActionPoint>();
        List<ActionPoint> _secondClosePoints = new List<ActionPoint>();

        //start相关
        List<double> setpointLimits = null;
        /// <summary>
        /// True only when the two setpoint windows do not touch or overlap; it enables the
        /// inner-limit hop.
        /// </summary>
        bool isSetpointRangesApart = false;

        //自动校准相关
        bool isFirstPointAction = false;
        /// <summary>
        /// Together with isFirstPointAction, marks which contacts have acted on the current sweep;
        /// when both are set the sweep reverses and both are cleared.
        /// </summary>
        bool isSecondPointAction = false;

        /// <summary>
        /// Takes the instrument and running points from RunningInfo, builds the view, and
        /// subscribes to state changes before setting Ready so the handler can lay out the Ready
        /// buttons.
        /// </summary>
        public DoubleContactSwitchTestForm(string title, TRunningInfo runningInfo)
            : base(runningInfo)
        {
            InitializeComponent();

            // _instrument is dereferenced throughout, so the first instrument must be a
            // DoubleContactSwitchInstrument; the as-cast gives null otherwise.
            _instrument = RunningInfo.Task.Instruments[0] as DoubleContactSwitchInstrument;
            _runningPoint = RunningInfo.RunningPoints[0][0];
            _runningCH = _runningPoint.SWChannel as ElectricalChannel;
            _firstPoint = RunningInfo.RunningPoints[0][0];
            _secondPoint = RunningInfo.RunningPoints[0][1];
            int decimals = RunningInfo.Task.Instruments[0].InputInfo.Decimals;
            // Set values are rebuilt with each contact's input decimals. _runningPoint and
            // _firstPoint refer to the same running point.
            _firstPoint.SetValue = new TValue(_firstPoint.SetValue.Value, decimals);
            _secondPoint.SetValue = new TValue(_secondPoint.SetValue.Value, _instrument.SecondInputInfo.Decimals);
            _runningPoint.SetValue = new TValue(_runningPoint.SetValue.Value, decimals);

            // The view gets a reference channel plus switch channels for CHA and CHB, and becomes
            // the current testing view.
            RefTestChannel refVoltageChannel = new RefTestChannel(RunningInfo);
            SwitchTestChannel testChannelA = new SwitchTestChannel(RunningInfo, ElectricalChannel.CHA_Switch);
            SwitchTestChannel testChannelB = new SwitchTestChannel(RunningInfo, ElectricalChannel.CHB_Switch);
            _switchTestingView = new ucDoubleContactSwitchTestView(this, refVoltageChannel, testChannelA, testChannelB);
            this.TestingViewList.Add(_switchTestingView);
            CurrentTestingView = _switchTestingView;

            RunningInfo.OnRunningStateChanged += new RunningStateChangedHandle(SwitchTest_OnRunningStateChanged);
            RunningInfo.State = TRunningState.Ready;

        }

        /// <summary>
        /// Lays out the function buttons for each state on the UI thread; each button's Tag holds
        /// the EventHandler it runs. Buttons not touched in a state keep their earlier setup, so F1
        /// still offers exit while Running.
        /// </summary>
        void SwitchTest_OnRunningStateChanged(TRunningInfo sender, TRunningState state, TRunningState preState)
        {
            UIHelper.UIThread(this, () =>
            {
                switch (state)
                {
                    case TRunningState.Ready:
                        btnF1.Image = ImagesManager.Cancel;
                        btnF1.Tag = new EventHandler(ExitTest);
                        btnF1.Visible = true;

                        _switchTestingView.Visible = true;
                        _switchTestingView.SetGraphVisible(false);
                        _switchTestingView.SetTableVisible(false);
                        _switchTestingView.SetPictureVisible(true);

                        btnF2.Image = null;
                        btnF2.Tag = null;
                        btnF2.Visible = false;

                        btnF3.Image = null;
                        btnF3.Tag = null;
                        btnF3.Visible = false;

                        btnF4.Image = null;
                        btnF4.Tag = null;
                        btnF4.Visible = false;

                        btnF5.Image = null;
                        btnF5.Tag = null;
                        btnF5.Visible = false;

                        btnF6.Image = ImagesManager.AutoTest;
                        btnF6.Tag = new EventHandler(Start);
                        btnF6.Visible = true;
                        break;
                    case TRunningState.Running:
                        {
                            _switchTestingView.SetGraphVisible(true);
                            _switchTestingView.SetTableVisible(false);
                            _switchTestingView.SetPictureVisible(false);

                            btnF2.Image = ImagesManager.GraphicView;
                            btnF2.Tag = new EventHandler(SwitchDataView);
                            btnF2.Visible = true;

                            btnF6.Image = ImagesManager.Stop;
                            btnF6.Tag = new EventHandler(StopSwitchTest);
                            btnF6.Visible = true;
                        }
                        break;
                    case TRunningState.RunCompleted:
                        btnF5.Visible = true;
                        btnF5.Image = ImagesManager.Restart;
                        btnF5.Tag = new EventHandler(Restart);

                        if (_firstOpenPoints.Count > 0 || _firstClosePoints.Count > 0 || _secondOpenPoints.Count > 0 || _secondClosePoints.Count > 0)
                        {
                            btnF6.Image = ImagesManager.File_Save;
                            btnF6.Visible = true;
                            btnF6.Tag = new EventHandler(SaveToTask);
                        }
                        else btnF6.Visible = false;
                        break;
                }
            });
        }

        #region 根据试验点调整升降方向
        /// <summary>
        /// Sorts the four window bounds ascending, so setpointLimits[0] is the overall lowest and
        /// [3] the overall highest. Example: A 10..20 and B 40..50 give [10,20,40,50] with the
        /// ranges apart; A 10..30 and B 20..50 give [10,20,30,50], not apart, and the sweep then
        /// uses only [0] and [3].
        /// </summary>
        private void SetSetpointLimits(double firstRangeLow, double firstRangeHigh, double secondRangeLow, double secondRangeHigh)
        {
            setpointLimits = new List<double>() { 
               firstRangeLow,
               firstRangeHigh,
               secondRangeLow,
               secondRangeHigh

           };
            setpointLimits.Sort((x, y) =>
            {
                return x.CompareTo(y);
            });
            // The ranges count as separated only when one lies wholly above the other. Touching or
            // overlapping ranges leave isSetpointRangesApart false, and the plain end-to-end sweep is
            // used.
            if (firstRangeLow > secondRangeHigh || secondRangeLow > firstRangeHigh) isSetpointRangesApart = true;
            else isSetpointRangesApart = false;

        }
        #endregion

        #region 试验操作
        /// <summary>
        /// Copies the instrument settings into fields, so the run uses them as they stand at Start.
        /// It then resets points and flags and sends the controller to setpointLimits[0];
        /// StartAutoTest runs only when that target is reached.
        /// </summary>
        private void Start(object sender, EventArgs e)
        {
            _firstSwitchType = _instrument.SwitchType;
            _firstSetpoint = _instrument.FirstSetpoint;
            _firstRangeLow = _instrument.InputInfo.Lrv;
            _firstRangeHigh = _instrument.InputInfo.Urv;
            _firstSetpointLower = _instrument.SetpointLower;
            _firstSetpointUpper = _instrument.SetpointUpper;

            _secondSwitchType = _instrument.SecondSwitchType;
            _secondSetpoint = _instrument.SecondSetpoint;
            _secondRangeLow = _instrument.SecondInputInfo.Lrv;
            _secondRangeHigh = _instrument.SecondInputInfo.Urv;
            _secondSetpointLower = _instrument.SecondSetpointLower;
            _secondSetpointUpper = _instrument.SecondSetpointUpper;

            _maxRate = _runningPoint.SlewRate;
            _repeats = RunningInfo.Task.TestInfo.ProcessSetting.Repeats;

            RunningInfo.State = TRunningState.Running;

            _switchTestingView.ClearGraphView();
            _switchTestingView.ClearTableView();

            _firstOpenPoints.Clear();
            _firstClosePoints.Clear();
            _secondOpenPoints.Clear();
            _secondClosePoints.Clear();

            isFirstPointAction = false;
            isSecondPointAction = false;
            SetSetpointLimits(_firstSetpointLower, _firstSetpointUpper, _secondSetpointLower, _secondSetpointUpper);
            Controller.Entity.SetTargetValue(setpointLimits[0], _maxRate, 0, Start_OnTargetValueArrivedTick, 2, 0.5, 0.5);

            // The tick is taken after the approach begins and PV drawing starts now, so the chart
            // also shows the approach to the lowest limit.
            _startTick = Native.GetTickCount();
            Controller.Entity.OnPVValueChanged += new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);
        }

        void Start_OnTargetValueArrivedTick(double targetValue, int delaySec)
        {
            StartAutoTest();
        }
        /// <summary>
        /// Removing each handler before adding it keeps one subscription per channel when a run is
        /// started again after Restart; StopTest and ExitTest remove them.
        /// </summary>
        void StartAutoTest()
        {
            (Electricity.Entity.CHA as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(runningCH_OnSwitchStatusChanged);
            (Electricity.Entity.CHA as SwitchChannel).OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(runningCH_OnSwitchStatusChanged);

            (Electricity.Entity.CHB as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(runningCH_OnSwitchStatusChanged);
            (Electricity.Entity.CHB as SwitchChannel).OnSwitchStatusChanged += new OnSwitchStatusChangedEventHandler(runningCH_OnSwitchStatusChanged);

            // The first sweep is a Continue segment toward the highest limit, with its direction
            // taken from the current PV, normally Up after the approach to setpointLimits[0].
            _ctrlSegment = new SwitchTestSegment(setpointLimits[3], _maxRate, SegmentType.Continue, Controller.Entity.PV > setpointLimits[3] ? ProcessDirection.Down : ProcessDirection.Up);
            _ctrlSegment.TargetArrived = new SwitchTestSegment.TargetArrivedHandler(segment_TargetArrived);

            Controller.Entity.SetTargetValue(_ctrlSegment.Target, _ctrlSegment.Rate, 0, AutoRunning_OnTargetValueArrivedTick, 2, 0.5, 0.5);

            // This sweep is the first Continue pass; segment_TargetArrived allows one more before
            // giving up.
            _continueCount = 1;
        }

        /// <summary>
        /// Only events during Running count. A CHA event is kept when its value lies inside contact
        /// A's window, and an event from any other channel is checked against contact B's window.
        /// Example: with A at 10..20, a CHA opening at 22 is dropped.
        /// </summary>
        void runningCH_OnSwitchStatusChanged(object sender, ref SwitchAction swAction)
        {
            if (RunningInfo.State == TRunningState.Running)
            {
                BaseChannel ch = sender as BaseChannel;
                if (ch == ElectricalChannel.CHA_Switch)
                {
                    if (swAction.Value < _firstSetpointLower || swAction.Value > _firstSetpointUpper)
                        return;
                }
                else 
                {
                    if (swAction.Value < _secondSetpointLower || swAction.Value > _secondSetpointUpper)
                        return;
                }
                // _ctrlSegment is passed in, so segment and _ctrlSegment are the same object
                // inside the callee.
                segment_SwitchStatusChanged(ch, swAction, _ctrlSegment);
            }

        }
        /// <summary>
        /// Plots each PV sample against seconds since _startTick, so 12500 ms elapsed gives t =
        /// 12.5. The flag passed to DrawPoint turns true once either contact has both an open and a
        /// close point.
        /// </summary>
        private void Entity_OnPVValueChanged(IChannel ch, params double[] value)
        {
            double t = (Native.GetTickCount() - _startTick) * 0.001;
            UIHelper.UIThreadSafe(this, () =>
            {
                if ((_firstClosePoints.Count >= 1 && _firstOpenPoints.Count >= 1)
                    || (_secondClosePoints.Count >= 1 && _secondOpenPoints.Count >= 1))
                    _switchTestingView.DrawPoint(t, value[0], true); //这儿特殊处理
                else
                    _switchTestingView.DrawPoint(t, value[0], false);
            });
        }
        /// <summary>
        /// Forwards a controller arrival to the segment's TargetArrived delegate, which
        /// StartAutoTest sets to segment_TargetArrived.
        /// </summary>
        void AutoRunning_OnTargetValueArrivedTick(double targetValue, int delaySec)
        {
            if (_ctrlSegment.TargetArrived != null)
                _ctrlSegment.TargetArrived(_ctrlSegment);
        }

        /// <summary>
        /// Reached only after an inner-limit hop when the ranges are apart. The sweep goes on in
        /// the same direction to the outer end: [3] going up, [0] going down.
        /// </summary>
        void AutoRunning_OnDepartTargetValueArrivedTick(double targetValue, int delaySec)
        {
            if (_ctrlSegment.Direction == ProcessDirection.Up)
                _ctrlSegment.Target = setpointLimits[3];
            else _ctrlSegment.Target = setpointLimits[0];
            Controller.Entity.SetTargetValue(_ctrlSegment.Target, _ctrlSegment.Rate, 0, AutoRunning_OnTargetValueArrivedTick, 2, 0.5, 0.5);
        }
        /// <summary>
        /// Records one accepted action for the contact that sent it, refreshes results and drawing,
        /// then decides whether to stop, reverse or hop.
        /// </summary>
        void segment_SwitchStatusChanged(BaseChannel sender, SwitchAction action, SwitchTestSegment segment)
        {
            // isAdjust is false only for the first action of a run, when all four lists are still
            // empty; it is handed to DrawMarker.
            bool isAdjust = true;
            if (_firstOpenPoints.Count == 0 && _firstClosePoints.Count == 0 && _secondOpenPoints.Count == 0 && _secondClosePoints.Count == 0)
                isAdjust = false;
            Marker switchMarker = null;

            double t = (Native.GetTickCount() - _startTick) * 0.001;
            // Each contact is rounded with its own input's decimals.
            ActionPoint point = new ActionPoint(new TValue(action.Value, (sender == ElectricalChannel.CHA_Switch ? _instrument.InputInfo : _instrument.SecondInputInfo).Decimals), segment.Direction);
            if (action.Status == SwitchStatus.Open)
            {
                if (sender == ElectricalChannel.CHA_Switch)
                    _firstOpenPoints.Add(point);
                else
                    _secondOpenPoints.Add(point);
                switchMarker = new Marker(t, action.Value, MarkerStyle.Trigon, ThemesManager.Theme.SwitchChartOpenedClr);
            }
            else
            {
                if (sender == ElectricalChannel.CHA_Switch)
                    _firstClosePoints.Add(point);
                else
                    _secondClosePoints.Add(point);
                switchMarker = new Marker(t, action.Value, MarkerStyle.Trigon, ThemesManager.Theme.SwitchChartClosedClr);
            }

            // Marks the sending contact as having acted on this sweep; CHA is contact A and any
            // other channel is contact B.
            if (sender == ElectricalChannel.CHA_Switch)
                isFirstPointAction = true;
            else
                isSecondPointAction = true;

            // Results are rebuilt after every action, so the table drawn below always matches the
            // point lists.
            SetActionPointsToRunningResult(true);  //根据动作点设置runningResult中的ContactRunningResultPointListArray

            UIHelper.UIThreadSafe(this, () =>
                {
                    _switchTestingView.DrawRunningTable(_firstOpenPoints, _firstClosePoints, _secondOpenPoints, _secondClosePoints,
                        (_firstSwitchType == SwitchType.Normally_Open), RunningInfo.ContactRunningResultPointListArray[0].ConvertToContactResultPointList(),
                        RunningInfo.ContactRunningResultPointListArray[1].ConvertToContactResultPointList(), _firstSwitchType, _repeats);
                    _switchTestingView.DrawMarker(switchMarker, isAdjust);

                });


            // Stops once contact A's reference list reaches _repeats and all four lists have equal
            // length. The reference list is open points if A is normally open, else close points.
            // Example: with repeats 2, counts 2,2,2,2 stop the test, while a B close count of 1
            // keeps it going.
            if (((_firstSwitchType == SwitchType.Normally_Open ? _firstOpenPoints.Count >= _repeats : _firstClosePoints.Count >= _repeats) && (_firstOpenPoints.Count == _firstClosePoints.Count && _secondOpenPoints.Count == _secondClosePoints.Count && (_firstOpenPoints.Count == _secondClosePoints.Count))))  //满足重复次数，可以结束
            {
                StopTest();
            }
            else
                if (isFirstPointAction && isSecondPointAction)
                {
                    // Both contacts have acted, so the sweep heads for the opposite outer limit:
                    // [0] after an upward sweep, [3] after a downward one. Marking the segment
                    // Switch means that reaching this end without both actions ends the test.
                    if (segment.Direction == ProcessDirection.Up)
                        _ctrlSegment.Target = setpointLimits[0];
                    else 
                        _ctrlSegment.Target = setpointLimits[3];

                    _ctrlSegment.Direction = Controller.Entity.PV > _ctrlSegment.Target ? ProcessDirection.Down : ProcessDirection.Up;
                    _ctrlSegment.Rate = segment.Rate;
                    _ctrlSegment.Type = SegmentType.Switch;

                    Controller.Entity.SetTargetValue(_ctrlSegment.Target, _ctrlSegment.Rate, 0, AutoRunning_OnTargetValueArrivedTick, 2, 0.5, 0.5);
                    isFirstPointAction = false;
                    isSecondPointAction = false;
                }
                else
                    if (isSetpointRangesApart)
                    {
                        // Only one contact has acted and the ranges are apart, so the sweep
                        // retargets to the near edge of the other window: [2] going up, [1] going
                        // down. Example: [10,20,40,50] going up, A acts at 15, the target becomes
                        // 40 and then 50. With touching or overlapping ranges the current sweep
                        // just carries on.
                        _ctrlSegment.Rate = segment.Rate;
                        _ctrlSegment.Type = SegmentType.Switch;
                        if (segment.Direction == ProcessDirection.Up)
                            _ctrlSegment.Target = setpointLimits[2];
                        else _ctrlSegment.Target = setpointLimits[1];
                        Controller.Entity.SetTargetValue(_ctrlSegment.Target, _ctrlSegment.Rate, 0, AutoRunning_OnDepartTargetValueArrivedTick, 2, 0.5, 0.5);
                    }
        }

        /// <summary>
        /// An arrival means a whole sweep ended. A Continue sweep may run once more: the first
        /// arrival raises _continueCount from 1 to 2 and sweeps back, and the second warns that no
        /// action occurred and stops. A Switch sweep that reaches its end warns and stops at once.
        /// </summary>
        void segment_TargetArrived(SwitchTestSegment segment)
        {
            if (_ctrlSegment.Type == SegmentType.Continue)
            {
                if (_continueCount >= 2)
                {
                    UIHelper.UIThreadSafe(this, () =>
                    {
                        IMessageBox.Show(StringsManager.GetString("DRADETO_Task_SwitchTest_NoAction"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    });
                    StopTest();
                    return;
                }
                _continueCount++;

                // The search sweeps to the other end of the setpoint limits.
                if (_ctrlSegment.Target == setpointLimits[0])
                    _ctrlSegment.Target = setpointLimits[3];
                   
                else _ctrlSegment.Target = setpointLimits[0];
                // Direction is recomputed from the live PV rather than simply flipped.
                _ctrlSegment.Direction = Controller.Entity.PV > _ctrlSegment.Target ? ProcessDirection.Down : ProcessDirection.Up;
                Controller.Entity.SetTargetValue(_ctrlSegment.Target, _ctrlSegment.Rate, 0, AutoRunning_OnTargetValueArrivedTick, 2, 0.5, 0.5);
            }
            else
            {
                UIHelper.UIThreadSafe(this, () =>
                {
                    IMessageBox.Show(StringsManager.GetString("DRADETO_Task_SwitchTest_NoAction"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                });
                StopTest();
            }
        }

        /// <summary>
        /// Detaches the PV and switch handlers first so later events change nothing, then moves to
        /// RunCompleted and calls SetMeasure on the controller. It can be reached from a switch
        /// event, a target arrival or the Stop button.
        /// </summary>
        void StopTest()
        {
            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);
            (Electricity.Entity.CHA as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(runningCH_OnSwitchStatusChanged);
            (Electricity.Entity.CHB as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(runningCH_OnSwitchStatusChanged);

            RunningInfo.State = TRunningState.RunCompleted;

            Controller.Entity.SetMeasure();

            _switchTestingView.StopDrawing();
            // btnF2 gets the table image to match the table now shown, so the next SwitchDataView
            // press returns to the graph.
            UIHelper.UIThreadSafe(this, () =>  //演示图片切换到报告
            {
                btnF2.Image = ImagesManager.TableView;
                _switchTestingView.SetTableVisible(true);
                _switchTestingView.SetGraphVisible(false);
            });
        }
        private void StopSwitchTest(object sender, EventArgs e)
        {
            StopTest();
        }


        /// <summary>
        /// Toggles between graph and table; the button image records which one is shown, with
        /// GraphicView meaning the graph is visible.
        /// </summary>
        private void SwitchDataView(object sender, EventArgs e)
        {
            if (btnF2.Image == ImagesManager.GraphicView)
            {
                btnF2.Image = ImagesManager.TableView;
                _switchTestingView.SetTableVisible(true);
                _switchTestingView.SetGraphVisible(false);
            }
            else
            {
                btnF2.Image = ImagesManager.GraphicView;
                _switchTestingView.SetTableVisible(false);
                _switchTestingView.SetGraphVisible(true);
            }
        }

        /// <summary>
        /// Nothing happens unless the exit is confirmed; the handlers are then detached before any
        /// save prompt so no further points are added.
        /// </summary>
        private void ExitTest(object sender, EventArgs e)
        {
            if (DialogResult.Yes != IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToExit"), StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Question)) return;

            (Electricity.Entity.CHA as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(runningCH_OnSwitchStatusChanged);
            (Electricity.Entity.CHB as SwitchChannel).OnSwitchStatusChanged -= new OnSwitchStatusChangedEventHandler(runningCH_OnSwitchStatusChanged);
            Controller.Entity.OnPVValueChanged -= new OnPVValueChangedEventHandler(Entity_OnPVValueChanged);

            // Exiting after points were captured offers a save first; a save closes with OK, else
            // the form closes with Cancel.
            if (_firstOpenPoints.Count > 0 || _firstClosePoints.Count > 0 || _secondOpenPoints.Count > 0 || _secondClosePoints.Count > 0)
            {
                if (DialogResult.Yes == IMessageBox.Show(StringsManager.GetString("DRADETO_Task_Msg_AskToSaveBeforExit"),
                        StringsManager.GetString("DRADETO_Task_Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // The view's pass result goes to the save dialog as a one-element array.
                    bool[] passed_values = { _switchTestingView.GetIsPassed() };
                    using (SaveInfoForm saveInfoForm = new SaveInfoForm(RunningInfo, passed_values))
                    {

                        if (saveInfoForm.ShowDialog() == DialogResult.OK)
                        {
                            this.DialogResult = DialogResult.OK;
                            return;
                        }
                    }
                }
            }
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Clears the captured points, contact flags and both result lists, then returns to Ready;
        /// Start clears the graph and table later.
        /// </summary>
        private void Restart(object sender, EventArgs e)
        {
            _firstOpenPoints.Clear();
            _firstClosePoints.Clear();
            _secondOpenPoints.Clear();
            _secondClosePoints.Clear();
            isFirstPointAction = false;
            isSecondPointAction = false;
            RunningInfo.ContactRunningResultPointListArray[0].Clear();
            RunningInfo.ContactRunningResultPointListArray[1].Clear();
            RunningInfo.State = TRunningState.Ready;
        }
        #endregion

        /// <summary>
        /// Rebuilds both result lists from the point lists: index 0 is contact A with _firstPoint
        /// and index 1 is contact B with _secondPoint. Each slot is keyed by repeat index and
        /// switch status, and each point keeps its sweep direction.
        /// </summary>
        void SetActionPointsToRunningResult(bool isUpDirection)
        {
            RunningInfo.ContactRunningResultPointListArray[0].Clear();
            RunningInfo.ContactRunningResultPointListArray[1].Clear();
            // maxCount is the length of the longest of the four lists, and it picks which branch
            // fills the slots.
            int maxCount = Math.Max(Math.Max(_firstOpenPoints.Count, _firstClosePoints.Count), Math.Max(_secondOpenPoints.Count, _secondClosePoints.Count));
            if (maxCount > 0)
            {
                // While no list is longer than _repeats, entry i goes into slot i and shorter
                // lists leave later slots unwritten. Example: repeats 3 with A open 2 and B close
                // 1 fills A open slots 0 and 1 and B close slot 0.
                if (_repeats >= maxCount)
                {
                    for (int i = 0; i < maxCount; i++)
                    {
                        if (_secondOpenPoints.Count - 1 >= i)
                            RunningInfo.ContactRunningResultPointListArray[1][i, SwitchStatus.Open] =
                                new TRunningContactResultPoint(_secondPoint, SwitchStatus.Open, _secondOpenPoints[i].ActionValue, i, _secondOpenPoints[i].Direction);

                        if (_secondClosePoints.Count - 1 >= i)
                            RunningInfo.ContactRunningResultPointListArray[1][i, SwitchStatus.Closed] =
                                new TRunningContactResultPoint(_secondPoint, SwitchStatus.Closed, _secondClosePoints[i].ActionValue, i, _secondClosePoints[i].Direction);

                        if (_firstOpenPoints.Count - 1 >= i)
                            RunningInfo.ContactRunningResultPointListArray[0][i, SwitchStatus.Open] =
                                new TRunningContactResultPoint(_firstPoint, SwitchStatus.Open, _firstOpenPoints[i].ActionValue, i, _firstOpenPoints[i].Direction);

                        if (_firstClosePoints.Count - 1 >= i)
                            RunningInfo.ContactRunningResultPointListArray[0][i, SwitchStatus.Closed] =
                                new TRunningContactResultPoint(_firstPoint, SwitchStatus.Closed, _firstClosePoints[i].ActionValue, i, _firstClosePoints[i].Direction);

                    }
                }
                else  //动作点个数大于测试点个数
                {
                    // Otherwise only the last _repeats positions of the longest list are kept,
                    // with the offset maxCount - _repeats applied to every list. Example: repeats
                    // 3 and maxCount 5 give offset 2; a 5-entry list fills slots 0..2 with entries
                    // 2, 3 and 4, and a 4-entry list fills slots 0 and 1 with entries 2 and 3.
                    for (int i = 0; i < _repeats; i++)
                    {
                        if (maxCount - _repeats + i < _secondOpenPoints.Count)
                            RunningInfo.ContactRunningResultPointListArray[1][i, SwitchStatus.Open]
                                = new TRunningContactResultPoint(_secondPoint, SwitchStatus.Open, _secondOpenPoints[maxCount - _repeats + i].ActionValue, i,
                                _secondOpenPoints[maxCount - _repeats + i].Direction);

                        if (maxCount - _repeats + i < _secondClosePoints.Count)
                            RunningInfo.ContactRunningResultPointListArray[1][i, SwitchStatus.Closed]
                                = new TRunningContactResultPoint(_secondPoint, SwitchStatus.Closed, _secondClosePoints[maxCount - _repeats + i].ActionValue, i,
                                _secondClosePoints[maxCount - _repeats + i].Direction);

                        if (maxCount - _repeats + i < _firstOpenPoints.Count)
                            RunningInfo.ContactRunningResultPointListArray[0][i, SwitchStatus.Open]
                                = new TRunningContactResultPoint(_firstPoint, SwitchStatus.Open, _firstOpenPoints[maxCount - _repeats + i].ActionValue, i,
                                _firstOpenPoints[maxCount - _repeats + i].Direction);

                        if (maxCount - _repeats + i < _firstClosePoints.Count)
                            RunningInfo.ContactRunningResultPointListArray[0][i, SwitchStatus.Closed]
                                = new TRunningContactResultPoint(_firstPoint, SwitchStatus.Closed, _firstClosePoints[maxCount - _repeats + i].ActionValue, i,
                                _firstClosePoints[maxCount - _repeats + i].Direction);
                    }
                }

            }
        }
        /// <summary>
        /// Opens the save dialog with the view's pass result. Only an OK from it sets this form's
        /// DialogResult to OK; otherwise nothing changes here.
        /// </summary>
        protected override void SaveToTask(object sender, EventArgs e)
        {
            bool[] passed_values = { _switchTestingView.GetIsPassed() };
            using (SaveInfoForm saveInfoForm = new SaveInfoForm(RunningInfo, passed_values))
            {

                if (saveInfoForm.ShowDialog() == DialogResult.OK)
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        private void DoubleContactSwitchTestForm_Load(object sender, EventArgs e)
        {
        }
    }
}
