using SelreFen.Conversion;

namespace SYLAVIO.Core.Module
{
    /// <summary>
    /// Common part of the channels: the reading, its text and whether it has settled.
    /// </summary>
    public abstract class BaseChannel : IChannel
    {
        private readonly StabilityMonitor stability;

        /// <summary>
        /// The reading counts as settled when it stays within the band (in its own unit) for the
        /// window (in seconds).
        /// </summary>
        protected BaseChannel(string name, double stableWindowSeconds, double stableBand)
        {
            Name = name;
            stability = new StabilityMonitor(stableWindowSeconds, stableBand);
        }

        public event OnPVStabledChangedEventHandler OnPVStabledChanged;

        public string Name { get; protected set; }

        public abstract string UnitName { get; }

        public abstract double PV { get; }

        public virtual int Decimals
        {
            get { return 2; }
        }

        /// <summary>
        /// The reading with its decimals; "---" when there is none.
        /// </summary>
        public virtual string PVText
        {
            get
            {
                double pv = PV;
                if (double.IsNaN(pv) || double.IsInfinity(pv))
                    return "---";
                return TextConverter.Format(pv, Decimals);
            }
        }

        public virtual bool IsPVOverRange
        {
            get { return false; }
        }

        public bool PVStabled
        {
            get { return stability.Stabled; }
        }

        /// <summary>
        /// Feeds the reading at the given time (seconds) to the settling check and raises
        /// OnPVStabledChanged when the state changes.
        /// </summary>
        protected void CheckStability(double time, double pv)
        {
            bool before = stability.Stabled;
            bool now = stability.Add(time, pv);
            if (now != before)
            {
                OnPVStabledChangedEventHandler handler = OnPVStabledChanged;
                if (handler != null)
                    handler(this, now);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
