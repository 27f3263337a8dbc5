using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature.RTDS;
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

        private ExternalRefTemperatureParams temperatureParams = new ExternalRefTemperatureParams(RTD.Pt100_385);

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
        /// The probe's sensor (a Pt100 until another is set).
        /// </summary>
        public ExternalRefTemperatureParams TemperatureParams
        {
            get { return temperatureParams; }
            set { temperatureParams = value ?? new ExternalRefTemperatureParams(RTD.Pt100_385); }
        }

        /// <summary>
        /// The probe's electrical reading (resistance) from its sensor's curve.
        /// </summary>
        public double SV
        {
            get { return TemperatureParams.Sensor.ConvertToElectrical(DeviceSimulator.ExternalTemperature); }
        }

        public Unit SVUnit
        {
            get { return Units.GetUnitById(TemperatureParams.Sensor.ElectricalUnitId); }
        }

        public string SVText
        {
            get { return TextConverter.Format(SV, 3); }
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
    }
}
