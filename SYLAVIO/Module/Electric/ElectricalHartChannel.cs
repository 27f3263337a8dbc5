using System.Globalization;
using DRADETO.FieldBus.HART;
using DRADETO.FieldBus.HART.Device;
using DRADETO.FieldBus.HARTDD.Parser.Common;
using SelreFen.Application.Core;
using SYLAVIO.Module.Electric.Enums;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// The HART channel: the HART modem on channel A, the field device connected over it and the
    /// value of the device it shows (ProcessItem).
    /// </summary>
    public class ElectricalHartChannel : ElectricalChannel
    {
        private readonly HartCommunicator hart = new HartCommunicator();
        private readonly object sync = new object();
        private bool reading;
        private HartProcessItem item = HartProcessItem.PV;

        internal ElectricalHartChannel(ChannelGroup group)
            : base(ElectricalChannelItem.HART测控, group, 0.05)
        {
        }

        public HartCommunicator HART
        {
            get { return hart; }
        }

        /// <summary>
        /// Polls the addresses start..end for field devices (the transmitters are on channel A's
        /// loop); reading stops meanwhile.
        /// </summary>
        public void StartToPollDevice(byte start, byte end)
        {
            lock (sync)
                reading = false;
            if (IsInCHAGroup)
                hart.Poll(start, end);
        }

        public void StopToReadHart()
        {
            lock (sync)
                reading = false;
        }

        public bool ConnectToHartDevice(HartUniversalDevice device, bool keepReading)
        {
            bool connected = device != null && hart.Connect(device);
            lock (sync)
                reading = connected && keepReading;
            return connected;
        }

        /// <summary>
        /// Starts reading the connected device.
        /// </summary>
        public void StartToReadHart()
        {
            lock (sync)
                reading = hart.OnlineHartDDDevice != null;
        }

        /// <summary>
        /// A device is connected, answers and is being read.
        /// </summary>
        public bool IsHartConnected
        {
            get
            {
                lock (sync)
                    return reading && hart.OnlineHartDDDevice != null && hart.OnlineHartDDDevice.Answers;
            }
        }

        public HartProcessItem ProcessItem
        {
            get { lock (sync) return item; }
        }

        public bool SetProcessItem(HartProcessItem processItem, bool save)
        {
            if (!IsHartConnected)
                return false;
            lock (sync)
                item = processItem;
            return true;
        }

        /// <summary>
        /// The value shown, read from the device; NaN while none is read.
        /// </summary>
        public override double PV
        {
            get
            {
                HartProcessItem shown = ProcessItem;
                return Read(shown == HartProcessItem.LoopCurrent ? HartProcessItem.PVAO : shown);
            }
        }

        /// <summary>
        /// The loop current in mA (the analogue output the device drives).
        /// </summary>
        public double LoopCurrent
        {
            get { return Read(HartProcessItem.PVAO); }
        }

        public override string UnitName
        {
            get
            {
                switch (ProcessItem)
                {
                    case HartProcessItem.PVAO:
                    case HartProcessItem.LoopCurrent:
                        return ElectricUnit.mA.Name;
                    case HartProcessItem.PercentOfRange:
                        return "%";
                }
                Param unit = IsHartConnected ? hart.OnlineHartDDDevice.FindParam("PVUnit") : null;
                return unit != null ? unit.ToString() : Controller.Controller.Entity.TemperatureUnit.Name;
            }
        }

        public override Unit Unit
        {
            get { return Unit.ParseText(UnitName) ?? Controller.Controller.Entity.TemperatureUnit; }
        }

        private double Read(HartProcessItem value)
        {
            if (!IsHartConnected)
                return double.NaN;
            Param param = hart.OnlineHartDDDevice.FindParam(value.ToString());
            double d;
            if (param == null || !hart.OnlineHartDDDevice.SendCommand(param.ReadCommand, null).IsNoError
                || !double.TryParse(param.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return double.NaN;
            return d;
        }
    }
}
