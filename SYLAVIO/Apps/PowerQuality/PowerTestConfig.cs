/*
 * Describes the nominal voltage and frequency a test is judged against and derives two ranges from
 * them. The first is the ±10% pass limits used by PowerInfo.IsPassed, and the second is a
 * fixed-offset axis range for the charts. Only the two nominal values carry protobuf tags, so just
 * they are saved inside a PowerInfo blob. Every range is recomputed on read and left out of JSON.
 */
using Newtonsoft.Json;
using ProtoBuf;

namespace SYLAVIO.Apps.PowerQuality
{
    [ProtoContract]
    public class PowerTestConfig
    {
        public const string ACVoltUnitName = "V";
        public const string ACFrequencyUnitName = "Hz";


        float acVolt;
        float acFrequency;

        [ProtoMember(1)]
        public float ACVolt { get => acVolt; set => acVolt = value; }
        [ProtoMember(2)]
        public float ACFrequency { get => acFrequency; set => acFrequency = value; }

        [JsonIgnore]
        public float VoltLowerLimit
        {
            get
            {
                // Example: 230 V gives about 207 to 253 V. With the parameterless constructor
                // ACVolt stays 0, both limits are 0 and any positive sample fails.
                return ACVolt * 0.9f;
            }
        }
        [JsonIgnore]
        public float VoltUpperLimit
        {
            get
            {
                return ACVolt * 1.1f;
            }
        }
        [JsonIgnore]
        public float FrequencyLowerLimit
        {
            get
            {
                // Example: 50 Hz gives 45 to 55 Hz.
                return ACFrequency * 0.9f;
            }
        }
        [JsonIgnore]
        public float FrequencyUpperLimit
        {
            get
            {
                return ACFrequency * 1.1f;
            }
        }

        /// <summary>
        /// 电压图表下限
        /// </summary>
        [JsonIgnore]
        public float VoltDrawLower
        {
            get
            {
                // The chart range is asymmetric, so 220 V draws from 180 to 250 V. A NaN nominal
                // value yields NaN bounds.
                if (!float.IsNaN(ACVolt))
                {
                    return ACVolt - 40;
                }
                return float.NaN;
            }
        }
        /// <summary>
        /// 电压图表上限
        /// </summary>
        [JsonIgnore]
        public float VoltDrawUpper
        {
            get
            {
                if (!float.IsNaN(ACVolt))
                {
                    return ACVolt + 30;
                }
                return float.NaN;
            }
        }
        /// <summary>
        /// 频率图表下限
        /// </summary>
        [JsonIgnore]
        public float FrequencyDrawLower
        {
            get
            {
                if (!float.IsNaN(ACFrequency))
                {
                    // For 50 Hz the frequency axis spans 40 to 70 Hz.
                    return ACFrequency - 10;
                }
                return float.NaN;
            }
        }
        /// <summary>
        /// 频率图表上限
        /// </summary>
        [JsonIgnore]
        public float FrequencyDrawUpper
        {
            get
            {
                if (!float.IsNaN(ACFrequency))
                {
                    return ACFrequency + 20;
                }
                return float.NaN;
            }
        }

        public PowerTestConfig(float acVolt,
            float acFrequency)
        {
            ACVolt = acVolt;
            ACFrequency = acFrequency;
        }

        /// <summary>
        /// This constructor is needed by protobuf-net, and both values stay 0 until set.
        /// </summary>
        public PowerTestConfig()
        {

        }
    }

}
