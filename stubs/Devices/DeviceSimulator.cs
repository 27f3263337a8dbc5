// Stand-in for the calibrator's hardware: the heated/cooled block with its control board, the
// internal and external reference probes, an optional water triple-point cell in the well, the
// mains supply, and the unit under test on the two electrical channels (its sensor and its switch
// contacts). All values are computed from a small model; its inputs come from devices.ini
// (DeviceSettings). Time runs with the clock times [Simulation] TimeScale (0 stops it), and tests
// may advance it with Step().
using System;
using System.Threading;

namespace Stubs.Devices
{
    /// <summary>
    /// The simulated hardware, in °C, °C/min, V, Hz and seconds of simulated time.
    /// </summary>
    public static class DeviceSimulator
    {
        /// <summary>
        /// Real milliseconds between two ticks.
        /// </summary>
        public const int TickMilliseconds = 1000;

        private static readonly object state = new object();
        private static readonly object advancing = new object();
        private static Timer timer;

        private static double simTime;
        private static double block = double.NaN;
        private static bool controlling;
        private static double target;
        private static double rate;
        private static bool onExternal;
        private static double cell = double.NaN;
        private static double ice;
        private static readonly bool[] contacts = new bool[2];
        private static uint ticks;

        /// <summary>
        /// Raised after each step of at most one simulated second (not on the timer's lock).
        /// </summary>
        public static event Action Stepped;

        /// <summary>
        /// Raised once a tick, after its steps.
        /// </summary>
        public static event Action Ticked;

        /// <summary>
        /// Starts the clock (once).
        /// </summary>
        public static void Start()
        {
            lock (state)
            {
                Initialize();
                if (timer == null)
                    timer = new Timer(delegate(object o) { OnTimer(); }, null, TickMilliseconds, TickMilliseconds);
            }
        }

        /// <summary>
        /// Advances the simulated time by the given seconds at once (set TimeScale to 0 first so
        /// the clock does not run beside it).
        /// </summary>
        public static void Step(double seconds)
        {
            Advance(seconds);
        }

        #region Readings

        public static double SimTime { get { lock (state) return simTime; } }

        public static uint TickCounter { get { lock (state) return ticks; } }

        public static double Ambient { get { return DeviceSettings.GetDouble("Block", "Ambient", 23.0); } }

        /// <summary>
        /// Temperature of the block at the internal reference probe.
        /// </summary>
        public static double BlockTemperature { get { lock (state) { Initialize(); return block; } } }

        public static bool ExternalOnline
        {
            get { return CellPresent || DeviceSettings.GetBool("ExternalProbe", "Online", false); }
        }

        /// <summary>
        /// The external probe: in the cell when one is in the well, else in the block with its own
        /// small offset. NaN while it is unplugged.
        /// </summary>
        public static double ExternalTemperature
        {
            get
            {
                if (!ExternalOnline)
                    return double.NaN;
                lock (state)
                {
                    Initialize();
                    return CellPresent ? cell : block + DeviceSettings.GetDouble("ExternalProbe", "Offset", 0.05);
                }
            }
        }

        /// <summary>
        /// Fastest ramp of the block, °C/min.
        /// </summary>
        public static double MaxRate { get { return Math.Max(0.01, DeviceSettings.GetDouble("Controller", "MaxRate", 10.0)); } }

        /// <summary>
        /// Mains voltage with its slow swing; NaN when the reading is unavailable.
        /// </summary>
        public static double MainsVoltage
        {
            get
            {
                double t = SimTime;
                return DeviceSettings.GetDouble("Mains", "Voltage", 230.0)
                    + DeviceSettings.GetDouble("Mains", "VoltageSwing", 0.4) * Math.Sin(2 * Math.PI * t / 37.0);
            }
        }

        public static double MainsFrequency
        {
            get
            {
                double t = SimTime;
                return DeviceSettings.GetDouble("Mains", "Frequency", 50.0)
                    + DeviceSettings.GetDouble("Mains", "FrequencySwing", 0.03) * Math.Sin(2 * Math.PI * t / 53.0);
            }
        }

        /// <summary>
        /// Temperature of the unit under test on channel 0 (A) or 1 (B): the block plus its error.
        /// </summary>
        public static double UUTTemperature(int channel)
        {
            return BlockTemperature + DeviceSettings.GetDouble(ChannelSection(channel), "UUTOffset", 0.1);
        }

        /// <summary>
        /// The contact of the unit under test on channel 0 (A) or 1 (B).
        /// </summary>
        public static bool IsContactClosed(int channel)
        {
            lock (state)
                return contacts[channel];
        }

        public static string ChannelSection(int channel)
        {
            return channel == 0 ? "ChannelA" : "ChannelB";
        }

        /// <summary>
        /// Resistance of a Pt100 (IEC 60751) at the given temperature.
        /// </summary>
        public static double Pt100Resistance(double t)
        {
            const double A = 3.9083e-3, B = -5.775e-7, C = -4.183e-12;
            double r = 1 + A * t + B * t * t;
            if (t < 0)
                r += C * (t - 100) * t * t * t;
            return 100.0 * r;
        }

        #endregion

        #region Commands of the control board

        /// <summary>
        /// Controls the block (or, with onExternalProbe, the external probe) to the target at the
        /// given rate.
        /// </summary>
        public static void SetControl(double targetCelsius, double rateCelsiusPerMinute, bool onExternalProbe)
        {
            lock (state)
            {
                Initialize();
                controlling = true;
                target = targetCelsius;
                rate = rateCelsiusPerMinute > 0 ? Math.Min(rateCelsiusPerMinute, MaxRate) : MaxRate;
                onExternal = onExternalProbe;
            }
        }

        /// <summary>
        /// Stops controlling; the block drifts to room temperature.
        /// </summary>
        public static void SetMeasure()
        {
            lock (state)
            {
                controlling = false;
            }
        }

        #endregion

        private static bool CellPresent
        {
            get { return DeviceSettings.GetBool("Cell", "Present", false); }
        }

        private static void Initialize()
        {
            if (double.IsNaN(block))
            {
                block = DeviceSettings.GetDouble("Block", "Start", Ambient);
                cell = block;
                ice = 0;
            }
        }

        private static void OnTimer()
        {
            double scale = DeviceSettings.GetDouble("Simulation", "TimeScale", 1.0);
            if (scale > 0 && Monitor.TryEnter(advancing))
            {
                try
                {
                    Advance(scale * TickMilliseconds / 1000.0);
                }
                finally
                {
                    Monitor.Exit(advancing);
                }
            }
        }

        private static void Advance(double seconds)
        {
            lock (advancing)
            {
                while (seconds > 1e-9)
                {
                    double dt = Math.Min(1.0, seconds);
                    seconds -= dt;
                    lock (state)
                    {
                        Initialize();
                        StepModel(dt);
                    }
                    Action stepped = Stepped;
                    if (stepped != null)
                        stepped();
                }
                lock (state)
                    ticks++;
                Action ticked = Ticked;
                if (ticked != null)
                    ticked();
            }
        }

        private static void StepModel(double dt)
        {
            simTime += dt;
            double tau = Math.Max(0.1, DeviceSettings.GetDouble("Block", "TimeConstant", 20.0));
            bool cellPresent = CellPresent;
            if (controlling && ControllerBoard.Powered)
            {
                // The board moves the controlled probe towards the target: first order, but no
                // faster than the rate.
                double offset = onExternal && !cellPresent ? DeviceSettings.GetDouble("ExternalProbe", "Offset", 0.05) : 0.0;
                double controlled = onExternal && cellPresent ? cell : block + offset;
                // On the internal reference it controls on its corrected reading (its calibration).
                double goal = onExternal ? target : ControllerBoardCalibration.Uncorrect(target);
                double change = (goal - controlled) * (1 - Math.Exp(-dt / tau));
                double limit = rate * dt / 60.0;
                block += Math.Max(-limit, Math.Min(limit, change));
            }
            else
            {
                block += (Ambient - block) * (1 - Math.Exp(-dt / Math.Max(1.0, DeviceSettings.GetDouble("Block", "DriftTimeConstant", 600.0))));
            }

            if (cellPresent)
                StepCell(dt);
            else
            {
                cell = block;
                ice = 0;
            }

            for (int i = 0; i < 2; i++)
            {
                string section = ChannelSection(i);
                string mode = DeviceSettings.GetString(section, "Contact", "Auto");
                if (string.Equals(mode, "Closed", StringComparison.OrdinalIgnoreCase) || string.Equals(mode, "Close", StringComparison.OrdinalIgnoreCase))
                    contacts[i] = true;
                else if (string.Equals(mode, "Open", StringComparison.OrdinalIgnoreCase))
                    contacts[i] = false;
                else
                {
                    // A thermostat-like unit under test: closes when it warms past SwitchClose and
                    // opens when it cools below SwitchOpen.
                    double t = block + DeviceSettings.GetDouble(section, "UUTOffset", 0.1);
                    if (t >= DeviceSettings.GetDouble(section, "SwitchClose", 50.0))
                        contacts[i] = true;
                    else if (t <= DeviceSettings.GetDouble(section, "SwitchOpen", 45.0))
                        contacts[i] = false;
                }
            }
        }

        // A water triple-point cell: liquid water follows the block and can supercool down to
        // FreezeAt; then part of it freezes at once and the cell stays at 0.01 °C while ice and
        // water are both present (the block's heat flow grows or melts the ice).
        private static void StepCell(double dt)
        {
            const double tpw = 0.01;
            const double latent = 80.0; // latent heat over heat capacity of water, K
            double cellTau = Math.Max(1.0, DeviceSettings.GetDouble("Cell", "TimeConstant", 120.0));
            double follow = 1 - Math.Exp(-dt / cellTau);
            if (ice <= 0)
            {
                cell += (block - cell) * follow;
                if (cell <= DeviceSettings.GetDouble("Cell", "FreezeAt", -5.0))
                {
                    // The heat set free also warms the block a little (BlockJump of the cell's jump).
                    ice = (tpw - cell) / latent;
                    block += (tpw - cell) * DeviceSettings.GetDouble("Cell", "BlockJump", 0.2);
                    cell = tpw;
                }
            }
            else if (ice < 1)
            {
                cell = tpw;
                ice += (tpw - block) * dt / (cellTau * latent);
                if (ice <= 0)
                    ice = 0;
                else if (ice >= 1)
                    ice = 1;
            }
            else
            {
                cell += (block - cell) * follow;
                if (cell > tpw)
                {
                    cell = tpw;
                    ice = 0.999;
                }
            }
        }
    }
}
