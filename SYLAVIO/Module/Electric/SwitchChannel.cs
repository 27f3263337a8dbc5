using SYLAVIO.Core.Module;
using SYLAVIO.Module.Electric.Enums;
using SYLAVIO.Module.Electric.Parameters;
using SYLAVIO.Resources;
using Stubs.Devices;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// An electrical channel reading the switch contact of the unit under test. While the channel
    /// is in use, each opening or closing raises OnSwitchStatusChanged with the controller's
    /// reading at that moment.
    /// </summary>
    public class SwitchChannel : ElectricalChannel
    {
        private readonly object sync = new object();
        private SwitchStatus status;
        private readonly System.Collections.Generic.List<SwitchAction> actions = new System.Collections.Generic.List<SwitchAction>();

        internal SwitchChannel(ChannelGroup group)
            : base(ElectricalChannelItem.开关量测量, group, 0.5)
        {
            status = DeviceSimulator.IsContactClosed(ChannelIndex) ? SwitchStatus.Close : SwitchStatus.Open;
            DeviceSimulator.Stepped += OnStepped;
        }

        public event OnSwitchStatusChangedEventHandler OnSwitchStatusChanged;

        /// <summary>
        /// The setup the channel was loaded with (dry contact, three wires, before any).
        /// </summary>
        public SwitchParams SwitchParams
        {
            get
            {
                return ChannelParams as SwitchParams
                    ?? new SwitchParams(IsInCHAGroup ? ChannelGroup.CHA : ChannelGroup.CHB, Wires.Three, SwitchCategory.DryContact);
            }
        }

        /// <summary>
        /// The state of the contact.
        /// </summary>
        public SwitchStatus SwitchStatus
        {
            get { lock (sync) return status; }
        }

        /// <summary>
        /// 1 while the contact is closed, 0 while open; NaN while the module is off line.
        /// </summary>
        public override double PV
        {
            get { return !Electricity.Entity.IsOnline ? double.NaN : SwitchStatus == SwitchStatus.Close ? 1 : 0; }
        }

        public override string PVText
        {
            get { return StringsManager.GetString(SwitchStatus == SwitchStatus.Close ? "DRADETO_Task_SwitchTest_Close" : "DRADETO_Task_SwitchTest_Open"); }
        }

        public override string UnitName
        {
            get { return string.Empty; }
        }

        private void OnStepped()
        {
            SwitchStatus now = DeviceSimulator.IsContactClosed(ChannelIndex) ? SwitchStatus.Close : SwitchStatus.Open;
            bool changed;
            lock (sync)
            {
                changed = now != status;
                status = now;
            }
            if (!changed || !IsLoaded)
                return;
            Controller.Controller controller = Controller.Controller.Entity;
            SwitchAction action = new SwitchAction(now, controller.PV, controller.TemperatureUnit);
            lock (sync)
            {
                if (actions.Count == 2)
                    actions.RemoveAt(0);
                actions.Add(action);
            }
            OnSwitchStatusChangedEventHandler handler = OnSwitchStatusChanged;
            if (handler != null)
                handler(this, ref action);
        }
    
        /// <summary>
        /// How many of the last two openings or closings are kept: 0, 1 or 2.
        /// </summary>
        public int GetSwitchValueCount()
        {
            lock (sync) return actions.Count;
        }

        /// <summary>
        /// The earlier of the last two openings or closings while the channel was in use; an empty
        /// action (no unit) before.
        /// </summary>
        public SwitchAction GetSwitchActionFirst()
        {
            lock (sync)
                return actions.Count > 0 ? actions[0] : new SwitchAction();
        }

        /// <summary>
        /// The later of the last two openings or closings; an empty action before there are two.
        /// </summary>
        public SwitchAction GetSwitchActionSecond()
        {
            lock (sync)
                return actions.Count > 1 ? actions[1] : new SwitchAction();
        }

        /// <summary>
        /// Forgets the openings and closings seen so far.
        /// </summary>
        public void ClearSwitchActions()
        {
            lock (sync)
                actions.Clear();
        }
    }
}
