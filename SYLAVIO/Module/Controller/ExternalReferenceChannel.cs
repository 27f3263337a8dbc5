using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Conversion;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SYLAVIO.Module.Electric;
using SYLAVIO.Core.Module;
using Stubs.Devices;

namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// The plug-in reference probe (a PRT), read in the controller's unit.
    /// </summary>
    public class ExternalReferenceChannel : BaseChannel
    {
        private static readonly object creating = new object();
        private static ExternalReferenceChannel entity;

        public static ExternalReferenceChannel Entity
        {
            get
            {
                lock (creating)
                {
                    if (entity == null)
                        entity = new ExternalReferenceChannel();
                    return entity;
                }
            }
        }

        /// <summary>
        /// Settled: within 0.05 degree for a minute.
        /// </summary>
        private ExternalReferenceChannel()
            : base("EXT", 60, 0.05)
        {
            DeviceSimulator.Stepped += delegate() { CheckStability(DeviceSimulator.SimTime, PV); };
            DeviceSimulator.Start();
        }

        public bool IsOnline
        {
            get { return DeviceSimulator.ExternalOnline; }
        }

        /// <summary>
        /// NaN while no probe is plugged in.
        /// </summary>
        public override double PV
        {
            get { return Controller.Entity.ExtRefTemperature; }
        }

        public override string UnitName
        {
            get { return Controller.Entity.UnitName; }
        }

        public override int Decimals
        {
            get { return ControlConfigSettings.ExternalResolution; }
        }

        public override bool IsPVOverRange
        {
            get
            {
                double pv = PV;
                return IsOnline && (pv < Controller.Entity.LRV || pv > Controller.Entity.URV);
            }
        }
    
        private ExternalRefTemperatureParams temperatureParams;

        /// <summary>
        /// A smart probe (devices.ini [ExternalProbe] Category=Smart) or a plain one (Device);
        /// None while no probe is plugged in.
        /// </summary>
        public ReferenceSensorCategory ReferenceCategory
        {
            get
            {
                if (!IsOnline)
                    return ReferenceSensorCategory.None;
                return DeviceSettings.GetString("ExternalProbe", "Category", "Device") == "Smart" ? ReferenceSensorCategory.BySmart : ReferenceSensorCategory.ByDevice;
            }
        }

        /// <summary>
        /// A probe is plugged in and known.
        /// </summary>
        public bool IsAvailable
        {
            get { return IsOnline && TemperatureParams.Sensor != null; }
        }

        /// <summary>
        /// The probe in use: the one chosen, or the one the smart probe describes, or a Pt100 with
        /// the name and number of devices.ini.
        /// </summary>
        public ExternalRefTemperatureParams TemperatureParams
        {
            get
            {
                lock (creating)
                {
                    if (temperatureParams == null)
                    {
                        SmartReferenceSensorInfo smart = null;
                        TemperatureSensor sensor;
                        if (ReferenceCategory == ReferenceSensorCategory.BySmart && SYLAVIO.Module.Electric.Electricity.Commands.GetPRTInfo(ref smart))
                            sensor = SensorInfosMgr.GetSensor(SensorInfosMgr.GetSensorInfo(smart));
                        else
                        {
                            sensor = new RTD(RTD.Pt100_385, 100, DeviceSettings.GetString("ExternalProbe", "Name", "PRT"), null, null, false);
                            sensor.Sn = DeviceSettings.GetString("ExternalProbe", "SN", "0001");
                        }
                        temperatureParams = new ExternalRefTemperatureParams(sensor);
                    }
                    // A plain probe is known by the library once its record is stored there.
                    TemperatureSensor probe = temperatureParams.Sensor;
                    if (probe != null && probe.BindingSensorInfo == null)
                        probe.BindingSensorInfo = TableUUTSensor.GetSensor(probe.Name, probe.Sn, SensorType.CVD, true);
                    return temperatureParams;
                }
            }
            set
            {
                lock (creating)
                    temperatureParams = value;
            }
        }

        /// <summary>
        /// Reads the probe's description again.
        /// </summary>
        public void RestartOnline()
        {
            lock (creating)
                temperatureParams = null;
        }

        /// <summary>
        /// The probe's resistance.
        /// </summary>
        public double SV
        {
            get
            {
                double t = DeviceSimulator.ExternalTemperature;
                return double.IsNaN(t) ? double.NaN : DeviceSimulator.Pt100Resistance(t);
            }
        }

        public Unit SVUnit
        {
            get { return ElectricUnit.Ohm; }
        }

        public string SVText
        {
            get { return TextConverter.Format(SV, 3); }
        }

        public Unit Unit
        {
            get { return Controller.Entity.TemperatureUnit; }
        }
    }
}
