using System;
using System.Collections.Generic;
using System.Globalization;
using SelreFen.Application.Core;
using SYLAVIO.Core.Module;
using SYLAVIO.Module.Controller.LiveData;
using Stubs.Devices;
using SYLAVIO.Core.Settings;
using SYLAVIO.Core.ControllerCalibration;

namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// The temperature controller module. Temperatures, ranges and rates are in its temperature
    /// unit (rates per minute). A target counts as reached when the controlled reading has stayed
    /// within the arrival band of it, and within the stability band of itself, for the stability
    /// time.
    /// </summary>
    public class Controller : BaseChannel
    {
        #region Singleton

        private static readonly object creating = new object();
        private static Controller entity;

        public static Controller Entity
        {
            get
            {
                lock (creating)
                {
                    if (entity == null)
                        entity = new Controller();
                    return entity;
                }
            }
        }

        #endregion

        private const int DefaultStableMinutes = 2;
        private const double DefaultArrivedBand = 0.5;
        private const double DefaultStableBand = 0.5;

        private readonly object sync = new object();
        private readonly ControllerLiveData livedata = new ControllerLiveData();
        private readonly InternalReferenceChannel intRef;
        private readonly ExternalReferenceChannel extRef;
        private readonly StabilityMonitor arrival = new StabilityMonitor(DefaultStableMinutes * 60, DefaultStableBand);

        private TemperatureReference tempReference = TemperatureReference.Internal;
        private bool isControlling;
        // Kept in °C and °C/min, so a change of the unit does not change them.
        private double targetCelsius = double.NaN;
        private double speedCelsius = double.NaN;
        private double arrivedBand = DefaultArrivedBand;
        private bool targetArrived;
        private OnTargetValueArrivedTickHandler arrivedCallback;
        private int arrivedDelay;
        private double arrivedAt = double.NaN;

        private Controller()
            : base("Controller", 60, 0.1)
        {
            DeviceSimulator.Stepped += OnStepped;
            DeviceSimulator.Ticked += OnTicked;
            DeviceSimulator.Start();
            // The reference channels follow their probes from the start.
            intRef = InternalReferenceChannel.Entity;
            extRef = ExternalReferenceChannel.Entity;
            LoadSetup();
        }

        /// <summary>
        /// Raised about once a second with the controlled reading.
        /// </summary>
        public event OnPVValueChangedEventHandler OnPVValueChanged;

        #region Readings

        /// <summary>
        /// The controlled reading: the internal or the external reference.
        /// </summary>
        public override double PV
        {
            get { return IsInternalReference ? IntRefTemperature : ExtRefTemperature; }
        }

        public double IntRefTemperature
        {
            get { return FromCelsius(ControllerBoardCalibration.Correct(DeviceSimulator.BlockTemperature)); }
        }

        public double ExtRefTemperature
        {
            get { return FromCelsius(DeviceSimulator.ExternalTemperature); }
        }

        public double SV
        {
            get { return TargetValue; }
        }

        /// <summary>
        /// The last target given; NaN before the first.
        /// </summary>
        public double TargetValue
        {
            get { lock (sync) return FromCelsius(targetCelsius); }
        }

        public bool IsControlling
        {
            get { lock (sync) return isControlling; }
        }

        /// <summary>
        /// While controlling: the target has been reached and the reading is still settled there.
        /// </summary>
        public bool TargetArrived
        {
            get { lock (sync) return isControlling && targetArrived; }
        }

        public TemperatureUnit TemperatureUnit
        {
            get
            {
                Unit unit = SelreFen.Application.Core.Unit.ParseText(DeviceSettings.GetString("Controller", "Unit", "°C"));
                if (unit == null)
                {
                    if (SystemTemperatureUnit != null)
                        return SystemTemperatureUnit;
                    switch (DeviceSettings.GetString("Controller", "Unit", "C").Trim().ToUpperInvariant())
                    {
                        case "F": return TemperatureUnit.F;
                        case "K": return TemperatureUnit.K;
                    }
                }
                return SystemTemperatureUnit ?? unit as TemperatureUnit ?? TemperatureUnit.C;
            }
        }

        /// <summary>
        /// The system unit set remotely (UNIT:TEMPerature, kept in the host profile), which wins over
        /// the board's; null when none was set.
        /// </summary>
        private static TemperatureUnit SystemTemperatureUnit
        {
            get { return SelreFen.Application.Core.Unit.ParseText(DRADETOHost.Get("TemperatureUnit")) as TemperatureUnit; }
        }

        public override string UnitName
        {
            get { return TemperatureUnit.Name; }
        }

        public override int Decimals
        {
            get { return ControlConfigSettings.ControlResolution; }
        }

        /// <summary>
        /// The controlled reading lies outside the controller's range.
        /// </summary>
        public override bool IsPVOverRange
        {
            get
            {
                double pv = PV;
                return double.IsNaN(pv) || pv < LRV || pv > URV;
            }
        }

        public double LRV
        {
            get { return FromCelsius(HostRange("RangeLRV", DeviceSettings.GetDouble("Controller", "LRV", -35))); }
        }

        public double URV
        {
            get { return FromCelsius(HostRange("RangeURV", DeviceSettings.GetDouble("Controller", "URV", 140))); }
        }

        /// <summary>
        /// A number kept in the host profile (the range ends of DIAGnostic:RANGe in °C, the remote
        /// set-up), else the board's.
        /// </summary>
        private static double HostRange(string name, double board)
        {
            double value;
            return double.TryParse(DRADETOHost.Get(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : board;
        }

        /// <summary>
        /// The range of the internal reference (the controller's range unless set apart).
        /// </summary>
        public float InnerLRV
        {
            get { return (float)FromCelsius(DeviceSettings.GetDouble("Controller", "InnerLRV", DeviceSettings.GetDouble("Controller", "LRV", -35))); }
        }

        public float InnerURV
        {
            get { return (float)FromCelsius(DeviceSettings.GetDouble("Controller", "InnerURV", DeviceSettings.GetDouble("Controller", "URV", 140))); }
        }

        /// <summary>
        /// Lowest target the controller takes: the user's limit when the limits are on, else LRV.
        /// </summary>
        public double SetpointLower
        {
            get
            {
                return SetpointLimitsEnabled
                    ? SetpointLimits[0]
                    : LRV;
            }
        }

        public double SetpointUpper
        {
            get
            {
                return SetpointLimitsEnabled
                    ? SetpointLimits[1]
                    : URV;
            }
        }

        /// <summary>
        /// Fastest ramp, per minute.
        /// </summary>
        public double MaxControlSpeed
        {
            get { return RateFromCelsius(DeviceSimulator.MaxRate); }
        }

        public bool IsIntRefStabled
        {
            get { return intRef.PVStabled; }
        }

        public bool IsExtRefStabled
        {
            get { return extRef.PVStabled; }
        }

        public ControllerLiveData Livedata
        {
            get { return livedata; }
        }

        public TemperatureUnit Unit
        {
            get { return TemperatureUnit; }
        }

        /// <summary>
        /// The user's set-point limits.
        /// </summary>
        public ControlOptions CtrlOptions
        {
            get { return new ControlOptions(SetpointLimitsEnabled); }
        }

        /// <summary>
        /// Duty of the heater/cooler output: what holds the block away from the room plus what
        /// drives it towards the target; 0 while only measuring.
        /// </summary>
        public double OutputPowerPercent
        {
            get
            {
                double block = DeviceSimulator.BlockTemperature;
                lock (sync)
                    return isControlling ? Math.Min(100, Math.Abs(block - DeviceSimulator.Ambient) * 0.5 + Math.Abs(targetCelsius - block) * 10) : 0;
            }
        }

        /// <summary>
        /// The fan runs with the output power, and at full speed while the block is hotter than
        /// 50 °C above the room.
        /// </summary>
        public double FanSpeedPercent
        {
            get { return DeviceSimulator.BlockTemperature - DeviceSimulator.Ambient > 50 ? 100 : OutputPowerPercent; }
        }

        #endregion

        #region Board service

        /// <summary>
        /// The control board's supply; switching it off stops the control.
        /// </summary>
        public bool BoardPowerEnabled
        {
            get { return ControllerBoard.Powered; }
            set
            {
                if (!value)
                    SetMeasure();
                ControllerBoard.Powered = value;
            }
        }

        /// <summary>
        /// Sends a service command line ("R:SN", "W:TAG=x" ...) to the control board: its answer,
        /// "ERR" for a command it does not know, null while it is off.
        /// </summary>
        public string SendBoardCommand(string command)
        {
            return ControllerBoard.Request(command);
        }

        #endregion

        #region Reference

        public TemperatureReference TempReference
        {
            get { lock (sync) return tempReference; }
        }

        public bool IsInternalReference
        {
            get { return TempReference == TemperatureReference.Internal; }
        }

        /// <summary>
        /// Controls on the internal reference, and keeps it so (the automatic switch to an
        /// external probe is turned off).
        /// </summary>
        public void SetControlTemperatureReferenceIntForce()
        {
            ControlConfigSettings.IsAutoExtRefSource = false;
            SetReference(TemperatureReference.Internal);
        }

        /// <summary>
        /// Puts back the reference and the automatic switch saved before a forced internal one.
        /// </summary>
        public void RecoverControlTemperatureReference(bool isAutoExtRefSource, TemperatureReference previous)
        {
            ControlConfigSettings.IsAutoExtRefSource = isAutoExtRefSource;
            SetReference(previous);
        }

        private void SetReference(TemperatureReference reference)
        {
            bool restart;
            double target, speed;
            lock (sync)
            {
                restart = tempReference != reference && isControlling;
                tempReference = reference;
                target = targetCelsius;
                speed = speedCelsius;
            }
            if (restart)
                DeviceSimulator.SetControl(target, speed, reference == TemperatureReference.External);
        }

        #endregion

        #region Control

        /// <summary>
        /// Controls to the target (kept within the set-point limits) at the given rate. Once the
        /// reading has stayed within arrivedBand of the target and within stableBand of itself for
        /// stableMinutes, and delaySec more seconds have passed, onArrived is called once.
        /// </summary>
        public void SetTargetValue(double target, double rate, int delaySec, OnTargetValueArrivedTickHandler onArrived,
            int stableMinutes, double arrivedBand, double stableBand)
        {
            bool external;
            lock (sync)
            {
                targetCelsius = ToCelsius(Math.Max(SetpointLower, Math.Min(SetpointUpper, target)));
                speedCelsius = RateToCelsius(rate > 0 ? Math.Min(rate, MaxControlSpeed) : MaxControlSpeed);
                this.arrivedBand = arrivedBand;
                arrival.WindowSeconds = Math.Max(0, stableMinutes) * 60;
                arrival.Band = stableBand;
                arrival.Clear();
                targetArrived = false;
                arrivedCallback = onArrived;
                arrivedDelay = Math.Max(0, delaySec);
                arrivedAt = double.NaN;
                isControlling = true;
                external = tempReference == TemperatureReference.External;
                target = targetCelsius;
                rate = speedCelsius;
            }
            DeviceSimulator.SetControl(target, rate, external);
        }

        /// <summary>
        /// Controls to the target with the present rate and arrival rule; a callback given before
        /// is dropped.
        /// </summary>
        public void SetTargetValue(double target)
        {
            double rate;
            double window;
            lock (sync)
            {
                rate = double.IsNaN(speedCelsius) ? MaxControlSpeed : RateFromCelsius(speedCelsius);
                window = arrival.WindowSeconds;
            }
            SetTargetValue(target, rate, 0, null, (int)(window / 60), arrivedBand, arrival.Band);
            // The window is kept to the second, not only in whole minutes.
            lock (sync)
                arrival.WindowSeconds = window;
        }

        /// <summary>
        /// Stops controlling and only measures; a pending callback is dropped.
        /// </summary>
        public void SetMeasure()
        {
            lock (sync)
            {
                isControlling = false;
                targetArrived = false;
                arrivedCallback = null;
                manualMode = 0;
                arrival.Clear();
            }
            DeviceSimulator.SetMeasure();
        }

        /// <summary>
        /// Puts the rate and the arrival rule back to the kept set-up (TEMPerature:SLEW, TARTolerance,
        /// STABility), else to the controller's defaults.
        /// </summary>
        public void RestoreControlParams()
        {
            lock (sync)
            {
                speedCelsius = SlewRateLimited ? HostRange("ControllerSlew", DeviceSimulator.MaxRate) : DeviceSimulator.MaxRate;
                arrivedBand = HostRange("ControllerTargetTolerance", DefaultArrivedBand);
                arrival.WindowSeconds = HostRange("ControllerStabilitySeconds", DefaultStableMinutes * 60);
                arrival.Band = HostRange("ControllerStabilityBand", DefaultStableBand);
            }
        }

        #endregion

        private void OnStepped()
        {
            double time = DeviceSimulator.SimTime;
            double pv = PV;
            CheckStability(time, pv);

            OnTargetValueArrivedTickHandler callback = null;
            double target = double.NaN;
            int delay = 0;
            lock (sync)
            {
                if (!isControlling)
                    return;
                if (double.IsNaN(pv) || Math.Abs(pv - FromCelsius(targetCelsius)) > arrivedBand)
                {
                    arrival.Clear();
                    targetArrived = false;
                }
                else
                {
                    targetArrived = arrival.Add(time, pv);
                }
                if (targetArrived && double.IsNaN(arrivedAt))
                    arrivedAt = time;
                if (arrivedCallback != null && !double.IsNaN(arrivedAt) && time - arrivedAt >= arrivedDelay)
                {
                    callback = arrivedCallback;
                    arrivedCallback = null;
                    target = FromCelsius(targetCelsius);
                    delay = arrivedDelay;
                }
            }
            if (callback != null)
                callback(target, delay);
        }

        private void OnTicked()
        {
            livedata.TickCounter = DeviceSimulator.TickCounter;
            OnPVValueChangedEventHandler handler = OnPVValueChanged;
            if (handler != null)
                handler(this, PV);
        }

        #region Units

        private double FromCelsius(double celsius)
        {
            return TemperatureUnit.ConvertFromCelsius(celsius);
        }

        private double ToCelsius(double value)
        {
            return TemperatureUnit.ConvertToCelsius(value);
        }

        private double RateFromCelsius(double rate)
        {
            return TemperatureUnit.ConvertFromCelsius(rate) - TemperatureUnit.ConvertFromCelsius(0);
        }

        private double RateToCelsius(double rate)
        {
            return rate / RateFromCelsius(1);
        }

        #endregion

        #region Remote set-up

        // The set-up of the TEMPerature commands is kept in the host profile (DRADETOHost) so that it
        // survives a restart: rates and set-point limits in °C, bands in the controller's unit.
        private static readonly double[] DefaultControlParams = { 8, 120, 30, 8, 120, 30, 100, 100 };
        private double dwellMinutes;
        private double nextCelsius = double.NaN;
        private int manualMode;
        private double manualUntil = double.NaN;
        private bool semiAutoVisible;
        private bool timeOutEnabled;
        private double timeOutMinutes = 30;
        private int timeOutAction;
        private double controlSince = double.NaN;
        private double controlFor = double.NaN;
        private bool timedOut;

        /// <summary>
        /// The controller board answers (devices.ini [Controller] Online).
        /// </summary>
        public bool IsOnline
        {
            get { return ControllerBoard.Powered && DeviceSettings.GetBool("Controller", "Online", true); }
        }

        /// <summary>
        /// 0 measuring, 1 controlling towards the target, 2 stable at the target, 3 stable for the
        /// dwell time, 4 the target not reached within the time-out, 5 manual output, 6 semi-automatic.
        /// </summary>
        public int ControlStatus
        {
            get
            {
                double time = DeviceSimulator.SimTime;
                lock (sync)
                {
                    if (!isControlling)
                        return manualMode == 0 ? 0 : manualMode == 1 ? 5 : 6;
                    if (targetArrived)
                        return time - arrivedAt >= dwellMinutes * 60 ? 3 : 2;
                    return timedOut ? 4 : 1;
                }
            }
        }

        /// <summary>
        /// The first set point of the next stage (TEMPerature:STATus:CONTrol); NaN when none.
        /// </summary>
        public double NextTargetValue
        {
            get { lock (sync) return FromCelsius(nextCelsius); }
        }

        public double StabilityBand
        {
            get { lock (sync) return arrival.Band; }
        }

        public double StabilitySeconds
        {
            get { lock (sync) return arrival.WindowSeconds; }
        }

        public double ArrivedBand
        {
            get { lock (sync) return arrivedBand; }
        }

        public double DwellMinutes
        {
            get { lock (sync) return dwellMinutes; }
        }

        /// <summary>
        /// The kept ramp rate per minute (TEMPerature:SLEW); the controller uses it while
        /// SlewRateLimited, else it ramps at the fastest.
        /// </summary>
        public double Slew
        {
            get { return Math.Min(MaxControlSpeed, RateFromCelsius(HostRange("ControllerSlew", DeviceSimulator.MaxRate))); }
        }

        public bool SlewRateLimited
        {
            get { return DRADETOHost.Get("ControllerSlewLimited") == bool.TrueString; }
        }

        /// <summary>
        /// The user's set-point limits are on: as kept by TEMPerature:SLIMit, else as the board has them.
        /// </summary>
        public bool SetpointLimitsEnabled
        {
            get
            {
                string kept = DRADETOHost.Get("SetpointLimits");
                return string.IsNullOrEmpty(kept) ? DeviceSettings.GetBool("Controller", "SetpointLimits", false) : kept == bool.TrueString;
            }
        }

        /// <summary>
        /// The user's set-point limits, low and high, whether they are on or not.
        /// </summary>
        public double[] SetpointLimits
        {
            get
            {
                return new double[]
                {
                    FromCelsius(HostRange("SetpointLower", DeviceSettings.GetDouble("Controller", "SetpointLower", DeviceSettings.GetDouble("Controller", "LRV", -35)))),
                    FromCelsius(HostRange("SetpointUpper", DeviceSettings.GetDouble("Controller", "SetpointUpper", DeviceSettings.GetDouble("Controller", "URV", 140))))
                };
            }
        }

        /// <summary>
        /// What the controller regulates on: 0 the internal reference, 1 the external probe, 2 the
        /// external probe when one is plugged in (chosen when set; kept as IsAutoExtRefSource).
        /// </summary>
        public int MeasureConfig
        {
            get { return ControlConfigSettings.IsAutoExtRefSource ? 2 : IsInternalReference ? 0 : 1; }
        }

        /// <summary>
        /// The board's low-level control parameters: heating P, I, D, cooling P, I, D, heating and
        /// cooling output limits (%).
        /// </summary>
        public double[] ControlParams
        {
            get
            {
                string[] kept = (DRADETOHost.Get("ControllerParams") ?? string.Empty).Split(',');
                return kept.Length == DefaultControlParams.Length
                    ? Array.ConvertAll(kept, k => double.Parse(k, CultureInfo.InvariantCulture))
                    : (double[])DefaultControlParams.Clone();
            }
            set { DRADETOHost.Set("ControllerParams", string.Join(",", Array.ConvertAll(value, v => v.ToString("R", CultureInfo.InvariantCulture)))); }
        }

        /// <summary>
        /// The time-out of a control: on (1/0), minutes, action (0 report it in the status, 1 stop
        /// controlling and only measure).
        /// </summary>
        public double[] TimeOut
        {
            get { lock (sync) return new double[] { timeOutEnabled ? 1 : 0, timeOutMinutes, timeOutAction }; }
        }

        /// <summary>
        /// The semi-automatic control panel is shown (SENSe:CONTrol:SEMiauto1); hiding it ends a
        /// manual or semi-automatic output.
        /// </summary>
        public bool SemiAutoVisible
        {
            get { lock (sync) return semiAutoVisible; }
            set
            {
                bool end;
                lock (sync)
                {
                    semiAutoVisible = value;
                    end = !value && manualMode != 0;
                }
                if (end)
                    SetMeasure();
            }
        }

        public void SetStability(double band, double seconds)
        {
            lock (sync)
            {
                arrival.Band = band;
                arrival.WindowSeconds = seconds;
            }
            Keep("ControllerStabilityBand", band);
            Keep("ControllerStabilitySeconds", seconds);
        }

        public void SetArrivedBand(double band)
        {
            lock (sync)
                arrivedBand = band;
            Keep("ControllerTargetTolerance", band);
        }

        public void SetDwellMinutes(double minutes)
        {
            lock (sync)
                dwellMinutes = minutes;
            Keep("ControllerDwellMinutes", minutes);
        }

        /// <summary>
        /// Keeps the ramp rate per minute and limits the ramp to it (limited), or lets it run at the
        /// fastest; a running control takes it at once.
        /// </summary>
        public void SetSlew(double rate, bool limited)
        {
            Keep("ControllerSlew", RateToCelsius(rate));
            DRADETOHost.Set("ControllerSlewLimited", limited.ToString());
            bool restart, external;
            double target, speed;
            lock (sync)
            {
                speedCelsius = limited ? RateToCelsius(rate) : DeviceSimulator.MaxRate;
                restart = isControlling;
                external = tempReference == TemperatureReference.External;
                target = targetCelsius;
                speed = speedCelsius;
            }
            if (restart)
                DeviceSimulator.SetControl(target, speed, external);
        }

        public void SetSetpointLimits(bool enabled, double lower, double upper)
        {
            DRADETOHost.Set("SetpointLimits", enabled.ToString());
            Keep("SetpointLower", ToCelsius(lower));
            Keep("SetpointUpper", ToCelsius(upper));
        }

        public void SetMeasureConfig(int config)
        {
            ControlConfigSettings.IsAutoExtRefSource = config == 2;
            SetReference(config == 1 || (config == 2 && DeviceSimulator.ExternalOnline) ? TemperatureReference.External : TemperatureReference.Internal);
            DRADETOHost.Set("IsAutoExtRefSource", config == 2 ? "1" : "0");
            if (config != 2)
                DRADETOHost.Set("ControllerReference", config.ToString(CultureInfo.InvariantCulture));
        }

        public void SetTimeOut(bool enabled, double minutes, int action)
        {
            lock (sync)
            {
                timeOutEnabled = enabled;
                timeOutMinutes = minutes;
                timeOutAction = action;
            }
            DRADETOHost.Set("ControllerTimeOut", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", enabled ? 1 : 0, minutes, action));
        }

        /// <summary>
        /// Controls to the target with the kept set-up and keeps the next stage's first set point;
        /// with goOn the controller moves on to it once the target has been stable for the dwell
        /// minutes.
        /// </summary>
        public void ControlTo(double target, double next, bool goOn)
        {
            double rate, window;
            int delay;
            lock (sync)
            {
                nextCelsius = ToCelsius(next);
                rate = double.IsNaN(speedCelsius) ? MaxControlSpeed : RateFromCelsius(speedCelsius);
                window = arrival.WindowSeconds;
                delay = (int)Math.Round(dwellMinutes * 60);
            }
            SetTargetValue(target, rate, delay, goOn ? (OnTargetValueArrivedTickHandler)((t, d) => SetTargetValue(NextTargetValue)) : null,
                (int)(window / 60), ArrivedBand, StabilityBand);
            lock (sync)
                arrival.WindowSeconds = window;
        }

        /// <summary>
        /// Manual output (factory diagnostic): the block heads for the temperature that the net power
        /// (heating minus cooling, %) holds it at, the fan (%) speeding the cooling; after the minutes
        /// (0: until changed) the controller only measures again.
        /// </summary>
        public void SetManual(double heat, double cool, double fan, double minutes)
        {
            double ambient = DeviceSimulator.Ambient;
            double net = (heat - cool) / 100.0;
            double hold = ambient + net * (net >= 0 ? DeviceSettings.GetDouble("Controller", "URV", 140) - ambient : ambient - DeviceSettings.GetDouble("Controller", "LRV", -35));
            StartOutput(1, hold, DeviceSimulator.MaxRate * Math.Max(0.01, Math.Abs(net)) * (net < 0 ? 0.5 + fan / 200.0 : 1), minutes);
        }

        /// <summary>
        /// Semi-automatic control (factory diagnostic): to the target with the output held to the
        /// percent of the fastest ramp, the fan (%) speeding the cooling.
        /// </summary>
        public void SetSemiAuto(double target, double output, double fan)
        {
            double celsius = ToCelsius(target);
            StartOutput(2, celsius, DeviceSimulator.MaxRate * Math.Max(0.01, output / 100.0) * (celsius < DeviceSimulator.BlockTemperature ? 0.5 + fan / 200.0 : 1), 0);
        }

        private void StartOutput(int mode, double celsius, double rate, double minutes)
        {
            lock (sync)
            {
                isControlling = false;
                targetArrived = false;
                arrivedCallback = null;
                arrival.Clear();
                manualMode = mode;
                manualUntil = minutes > 0 ? DeviceSimulator.SimTime + minutes * 60 : double.NaN;
            }
            DeviceSimulator.SetControl(celsius, rate, false);
        }

        private void LoadSetup()
        {
            RestoreControlParams();
            dwellMinutes = HostRange("ControllerDwellMinutes", 0);
            string[] timeOut = (DRADETOHost.Get("ControllerTimeOut") ?? string.Empty).Split(',');
            if (timeOut.Length == 3)
                SetTimeOut(timeOut[0] == "1", double.Parse(timeOut[1], CultureInfo.InvariantCulture), int.Parse(timeOut[2], CultureInfo.InvariantCulture));
            int reference;
            if (DRADETOHost.Get("IsAutoExtRefSource") == "1")
                SetMeasureConfig(2);
            else if (int.TryParse(DRADETOHost.Get("ControllerReference"), out reference))
                SetMeasureConfig(reference);
            DeviceSimulator.Stepped += OnSetupStepped;
        }

        // Ends a timed manual output, and watches the time-out of a control.
        private void OnSetupStepped()
        {
            double time = DeviceSimulator.SimTime;
            bool stop = false;
            lock (sync)
            {
                if (isControlling)
                    manualMode = 0;
                if (manualMode != 0 && time >= manualUntil)
                    stop = true;
                if (!isControlling || targetCelsius != controlFor)
                {
                    controlSince = time;
                    controlFor = isControlling ? targetCelsius : double.NaN;
                    timedOut = false;
                }
                else if (timeOutEnabled && !targetArrived && !timedOut && time - controlSince >= timeOutMinutes * 60)
                {
                    timedOut = true;
                    stop = timeOutAction == 1;
                }
            }
            if (stop)
                SetMeasure();
        }

        private static void Keep(string name, double value)
        {
            DRADETOHost.Set(name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        #endregion

        #region Calibration

        private static readonly ControllerCommands commands = new ControllerCommands();

        /// <summary>
        /// The control board's calibration commands.
        /// </summary>
        public static ControllerCommands Commands
        {
            get { return commands; }
        }

        /// <summary>
        /// The internal reference before the board's correction.
        /// </summary>
        public double IntRefRawTemperature
        {
            get { return FromCelsius(DeviceSimulator.BlockTemperature); }
        }

        /// <summary>
        /// Writes the temperature-field (axial) table of the role to the board.
        /// </summary>
        public bool SetAxialTempCorrectionAbsolute(TemperatureFieldCalibrationData data, CalibrationRole role)
        {
            return Commands.SetTempFieldCalibration(data, role);
        }

        /// <summary>
        /// The set points of the temperature-field calibration, and the ones of them that are
        /// calibration points; kept in the host profile.
        /// </summary>
        public void ResetTempFieldCalSetpoints(float[] actuals, int[] calIndex)
        {
            DRADETOHost.Set("TempFieldSetpoints", string.Join(",", Array.ConvertAll(actuals, a => a.ToString(CultureInfo.InvariantCulture))));
            DRADETOHost.Set("TempFieldCalIndex", string.Join(",", Array.ConvertAll(calIndex, a => a.ToString(CultureInfo.InvariantCulture))));
        }

        /// <summary>
        /// The set points of the temperature-field calibration: those set, else the inner range's
        /// ends and middle.
        /// </summary>
        public float[] TempFieldCalSetpoints
        {
            get
            {
                string text = DRADETOHost.Get("TempFieldSetpoints");
                return string.IsNullOrEmpty(text)
                    ? new float[] { InnerLRV, (InnerLRV + InnerURV) / 2, InnerURV }
                    : Array.ConvertAll(text.Split(','), t => float.Parse(t, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The indexes of the set points that are calibration points (all unless set).
        /// </summary>
        public int[] TempFieldCalIndex
        {
            get
            {
                string text = DRADETOHost.Get("TempFieldCalIndex");
                if (!string.IsNullOrEmpty(text))
                    return Array.ConvertAll(text.Split(','), t => int.Parse(t, CultureInfo.InvariantCulture));
                int[] all = new int[TempFieldCalSetpoints.Length];
                for (int i = 0; i < all.Length; i++)
                    all[i] = i;
                return all;
            }
        }

        #endregion
    }
}
