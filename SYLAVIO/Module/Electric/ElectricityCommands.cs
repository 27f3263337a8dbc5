using SelreFen.SensorLib;
using Stubs.Devices;

namespace SYLAVIO.Module.Electric
{
    /// <summary>
    /// The commands the electrical module's firmware takes beside the channel set-up: the data of a
    /// smart reference probe, the lead resistances of the resistance inputs, the R0 of the
    /// cold-junction sensors, the test mode. The module keeps what is written to it while it runs.
    /// </summary>
    public class ElectricityCommands
    {
        private readonly object sync = new object();
        private SmartReferenceSensorInfo prtInfo;
        // R0 of the cold-junction sensors by code: 0/1 channel A/B (factory), 2/3 channel A/B
        // (field), 4/5 the external junction (factory/field).
        private readonly float[] cjcR0 = { 1000, 1000, 1000, 1000, 1000, 1000 };
        private int testMode;

        internal ElectricityCommands()
        {
        }

        /// <summary>
        /// Reads the data of the smart probe on the reference input: what was last written to it, or
        /// the probe of devices.ini ([ExternalProbe] Name, SN, a Pt100 curve).
        /// </summary>
        public bool GetPRTInfo(ref SmartReferenceSensorInfo info)
        {
            if (!Electricity.Entity.IsOnline)
                return false;
            lock (sync)
            {
                info = prtInfo ?? new SmartReferenceSensorInfo
                {
                    Name = DeviceSettings.GetString("ExternalProbe", "Name", "PRT"),
                    SN = DeviceSettings.GetString("ExternalProbe", "SN", "0001"),
                    SensorType = 1,
                    TMin = -200,
                    TMax = 660,
                    R0_Rtp = 100,
                    A = 3.9083e-3,
                    B = -5.775e-7,
                    C = -4.183e-12
                };
            }
            return true;
        }

        /// <summary>
        /// Writes the data of the smart probe on the reference input.
        /// </summary>
        public bool SetPRTInfo(SmartReferenceSensorInfo info)
        {
            if (!Electricity.Entity.IsOnline || info == null)
                return false;
            lock (sync)
                prtInfo = info;
            return true;
        }

        /// <summary>
        /// The lead resistances (Ω) the three-wire inputs measure on channel A and B ([ChannelA],
        /// [ChannelB] LeadRa, LeadRb of devices.ini).
        /// </summary>
        public bool GetThreeWireMeasureRaRb(ref float raA, ref float rbA, ref float raB, ref float rbB)
        {
            if (!Electricity.Entity.IsOnline)
                return false;
            raA = (float)DeviceSettings.GetDouble("ChannelA", "LeadRa", 0.1);
            rbA = (float)DeviceSettings.GetDouble("ChannelA", "LeadRb", 0.1);
            raB = (float)DeviceSettings.GetDouble("ChannelB", "LeadRa", 0.1);
            rbB = (float)DeviceSettings.GetDouble("ChannelB", "LeadRb", 0.1);
            return true;
        }

        /// <summary>
        /// The R0 (field) of the cold-junction sensors of channel A, B and the external junction,
        /// the reference resistor, and the factory R0 of channel A and B.
        /// </summary>
        public bool GetCJCRTDR0(out float cjc1, out float cjc2, out float cjc3, out float rtd, out float intCjc1, out float intCjc2)
        {
            lock (sync)
            {
                cjc1 = cjcR0[2];
                cjc2 = cjcR0[3];
                cjc3 = cjcR0[5];
                rtd = cjcR0[4];
                intCjc1 = cjcR0[0];
                intCjc2 = cjcR0[1];
            }
            return Electricity.Entity.IsOnline;
        }

        public bool SetCJCRTDR0(byte code, float r0)
        {
            if (!Electricity.Entity.IsOnline || code >= cjcR0.Length || !(r0 > 0))
                return false;
            lock (sync)
                cjcR0[code] = r0;
            return true;
        }

        /// <summary>
        /// The R0 (field) of the cold-junction sensor of channel 0 (A), 1 (B) or 2 (external).
        /// </summary>
        internal float GetCJCR0(int channel)
        {
            lock (sync)
                return cjcR0[channel == 2 ? 5 : channel + 2];
        }

        /// <summary>
        /// Puts the module into test mode code (0: normal measuring).
        /// </summary>
        public bool SetTestMode(int code)
        {
            if (!Electricity.Entity.IsOnline || code < 0 || code > 255)
                return false;
            lock (sync)
                testMode = code;
            return true;
        }

        public int TestMode
        {
            get { lock (sync) return testMode; }
        }
    }
}
