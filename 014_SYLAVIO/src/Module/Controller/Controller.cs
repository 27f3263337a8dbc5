using System;
using System.Collections.Generic;
using System.Globalization;
using SelreFen.Application.Core;
using SYLAVIO.Core.Module;
using SYLAVIO.Module.Controller.LiveData;
using Stubs.Devices;
using SYLAVIO.Core.Settings;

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
            get { return FromCelsius(DeviceSimulator.BlockTemperature); }
        }

        public double ExtRefTemperature
        {
            get { return FromCelsius(DeviceSimulator.ExternalTemperature); }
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
                Unit unit = Unit.ParseText(DeviceSettings.GetString("Controller", "Unit", "°C"));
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
        /// The range end kept in the host profile (DIAGnostic:RANGe), else the board's, in °C.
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
                return DeviceSettings.GetBool("Controller", "SetpointLimits", false)
                    ? FromCelsius(DeviceSettings.GetDouble("Controller", "SetpointLower", DeviceSettings.GetDouble("Controller", "LRV", -35)))
                    : LRV;
            }
        }

        public double SetpointUpper
        {
            get
            {
                return DeviceSettings.GetBool("Controller", "SetpointLimits", false)
                    ? FromCelsius(DeviceSettings.GetDouble("Controller", "SetpointUpper", DeviceSettings.GetDouble("Controller", "URV", 140)))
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
            lock (sync)
                rate = double.IsNaN(speedCelsius) ? MaxControlSpeed : RateFromCelsius(speedCelsius);
            SetTargetValue(target, rate, 0, null, (int)(arrival.WindowSeconds / 60), arrivedBand, arrival.Band);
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
                arrival.Clear();
            }
            DeviceSimulator.SetMeasure();
        }

        /// <summary>
        /// Puts the rate and the arrival rule back to the controller's defaults.
        /// </summary>
        public void RestoreControlParams()
        {
            lock (sync)
            {
                speedCelsius = DeviceSimulator.MaxRate;
                arrivedBand = DefaultArrivedBand;
                arrival.WindowSeconds = DefaultStableMinutes * 60;
                arrival.Band = DefaultStableBand;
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
    }
}
