/*
 * Exposes the controller's internal reference temperature as a single shared channel. Entity
 * creates the instance on first use, and the constructor hooks the stability check onto each
 * simulator step. The reading, unit, decimals and over-range test are all read live from the
 * controller and its settings on every access.
 */
using SYLAVIO.Core.Module;
using Stubs.Devices;

namespace SYLAVIO.Module.Controller
{
    /// <summary>
    /// The controller's built-in reference probe in the block, read in the controller's unit.
    /// </summary>
    public class InternalReferenceChannel : BaseChannel
    {
        private static readonly object creating = new object();
        private static InternalReferenceChannel entity;

        public static InternalReferenceChannel Entity
        {
            get
            {
                // The lock is taken on every get, so two threads cannot each create an instance
                // and subscribe to the simulator twice.
                lock (creating)
                {
                    if (entity == null)
                        entity = new InternalReferenceChannel();
                    return entity;
                }
            }
        }

        /// <summary>
        /// Settled: within 0.1 degree for a minute.
        /// </summary>
        private InternalReferenceChannel()
            : base("INT", 60, 0.1)
        {
            DeviceSimulator.Stepped += delegate() { CheckStability(DeviceSimulator.SimTime, PV); };
            DeviceSimulator.Start();
        }

        public override double PV
        {
            get { return Controller.Entity.IntRefTemperature; }
        }

        public override string UnitName
        {
            get { return Controller.Entity.UnitName; }
        }

        public override int Decimals
        {
            get { return ControlConfigSettings.ControlResolution; }
        }

        public override bool IsPVOverRange
        {
            // The channel is over range when the reading falls below InnerLRV or above InnerURV;
            // the bounds themselves count as in range.
            get { return PV < Controller.Entity.InnerLRV || PV > Controller.Entity.InnerURV; }
        }
    }
}
