/*
 * Holds one power-quality test record: identifying text, a start time, the test configuration, an
 * optional screen image path and two sampled series, voltage and frequency. Every stored value
 * carries a protobuf tag, so PowerQualityDataManager can serialize the whole record into one blob.
 * The statistics and the pass flag are computed from the lists on each read and are kept out of
 * JSON. IsPassed checks the extremes of both series against the limits in TestConfig. When either
 * series or the configuration is missing, as in the header rows loaded for list pages, it falls
 * back to a stored flag.
 */
using Newtonsoft.Json;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVIO.Apps.PowerQuality
{
    /// <summary>
    /// The ProtoMember numbers below are the wire tags of records already saved as blobs, so
    /// changing or reusing one makes older rows deserialize into the wrong property or lose the
    /// value.
    /// </summary>
    [ProtoContract]
    public class PowerInfo
    {
        string _guid;
        string _name;
        string _operator;
        string _note;
        DateTime _startTime;
        PowerTestConfig _testConfig;

        [ProtoMember(1)]
        public string Guid { get => _guid; set => _guid = value; }
        [ProtoMember(2)]
        public string Name { get => _name; set => _name = value; }
        [ProtoMember(3)]
        public string Operator { get => _operator; set => _operator = value; }
        [ProtoMember(4)]
        public string Note { get => _note; set => _note = value; }
        [ProtoMember(5)]
        public DateTime StartTime { get => _startTime; set => _startTime = value; }
        [ProtoMember(6)]
        public PowerTestConfig TestConfig { get => _testConfig; set => _testConfig = value; }

        string screenImagePath = null;
        [ProtoMember(7)]
        public string ScreenImagePath { get => screenImagePath; set => screenImagePath = value; }

        /// <summary>
        /// Raw voltage samples are null after the parameterless constructor and empty after the
        /// full one. Each statistic below scans the whole list again on every read.
        /// </summary>
        List<float> _voltData;
        [ProtoMember(8)]
        public List<float> VoltData { get => _voltData; set => _voltData = value; }
        [JsonIgnore]
        public bool IsHasVoltData
        {
            get
            {
                return VoltData != null && VoltData.Count > 0;
            }
        }
        [JsonIgnore]
        public float VoltMax
        {
            get
            {
                if (IsHasVoltData)
                    return VoltData.Max();
                // Returning NaN keeps a record with no samples distinct from a real 0 V reading.
                return float.NaN;
            }
        }
        [JsonIgnore]
        public float VoltMin
        {
            get
            {
                if (IsHasVoltData)
                    return VoltData.Min();
                return float.NaN;
            }
        }
        [JsonIgnore]
        public float VoltAvg
        {
            get
            {
                if (IsHasVoltData)
                    return VoltData.Average();
                return float.NaN;
            }
        }
        [JsonIgnore]
        public float VoltPeakToPeak
        {
            get
            {
                // Example: the samples 228, 231.5 and 226 give 231.5 - 226 = 5.5.
                if (IsHasVoltData)
                    return Math.Abs(VoltData.Max() - VoltData.Min());
                return float.NaN;
            }
        }


        List<float> _frequencyData;//交流频率
        [ProtoMember(9)]
        public List<float> FrequencyData { get => _frequencyData; set => _frequencyData = value; }
        [JsonIgnore]
        public bool IsHasFrequencyData
        {
            get
            {
                return FrequencyData != null && FrequencyData.Count > 0;
            }
        }
        [JsonIgnore]
        public float FrequencyMax
        {
            get
            {
                if (IsHasFrequencyData)
                    return FrequencyData.Max();
                return float.NaN;
            }
        }
        [JsonIgnore]
        public float FrequencyMin
        {
            get
            {
                if (IsHasFrequencyData)
                    return FrequencyData.Min();
                return float.NaN;
            }
        }
        [JsonIgnore]
        public float FrequencyAvg
        {
            get
            {
                if (IsHasFrequencyData)
                    return FrequencyData.Average();
                return float.NaN;
            }
        }
        [JsonIgnore]
        public float FrequencyPeakToPeak
        {
            get
            {
                if (IsHasFrequencyData)
                    return Math.Abs(FrequencyData.Max() - FrequencyData.Min());
                return float.NaN;
            }

        }



        /// <summary>
        /// This flag is used only when the computed check cannot run. It has no protobuf tag, so it
        /// travels through the IsPassed database column rather than the blob.
        /// </summary>
        bool isPassed = false;

        public bool IsPassed
        {
            get
            {
                // Example with ACVolt 220 and ACFrequency 50: the limits are 198 to 242 V and 45
                // to 55 Hz, so a single voltage peak of 243 fails the record even if every other
                // sample is inside. The setter's value is ignored whenever this branch runs.
                if (IsHasFrequencyData && IsHasVoltData && TestConfig != null)
                {
                    if (VoltMax > TestConfig.VoltUpperLimit || VoltMin < TestConfig.VoltLowerLimit ||
                        FrequencyMax > TestConfig.FrequencyUpperLimit || FrequencyMin < TestConfig.FrequencyLowerLimit)
                    {
                        return false;
                    }
                    return true;
                }
                return isPassed;
            }
            set
            {
                isPassed = value;
            }
        }

        /// <summary>
        /// This constructor is used by protobuf-net and by the header loader, and the lists stay
        /// null until assigned.
        /// </summary>
        public PowerInfo()
        {

        }
        public PowerInfo(string id, string name, string operatePerson,
            string note, DateTime startTime, PowerTestConfig testConfig)
        {
            Guid = id;
            Name = name;
            Operator = operatePerson;
            Note = note;
            StartTime = startTime;
            TestConfig = testConfig;
            VoltData = new List<float>();
            FrequencyData = new List<float>();
        }
    }
}
