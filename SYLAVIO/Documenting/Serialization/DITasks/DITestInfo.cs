/*
 * Maps a TTestInfo onto a flat record that protobuf-net can store and read back. Object references
 * such as the temperature unit and the process setting are reduced to plain numbers.
 */
using ProtoBuf;
using SYLAVIO.Documenting.Tasks;

namespace SYLAVIO.Documenting.Serialization.DITasks
{
    /// <summary>
    /// Stored form of a TTestInfo; the temperature unit is kept by its id.
    /// </summary>
    [ProtoContract()]
    public class DITestInfo
    {
        /// <summary>
        /// The ProtoMember numbers identify each field in stored data, so they must not be
        /// renumbered or reused.
        /// </summary>
        [ProtoMember(1)]
        public double Temperature { get; set; }

        [ProtoMember(2)]
        public int TemperatureUnitId { get; set; }

        [ProtoMember(3)]
        public double Humidity { get; set; }

        [ProtoMember(4)]
        public int Repeats { get; set; }

        [ProtoMember(5)]
        public DIStandardSettings StandardSettings { get; set; }

        public DITestInfo()
        {
        }

        public DITestInfo(TTestInfo testInfo)
        {
            Temperature = testInfo.Temperature;
            // A missing unit is stored as id 0, and a missing process setting as 0 repeats.
            TemperatureUnitId = testInfo.TemperatureUnit != null ? testInfo.TemperatureUnit.Id : 0;
            Humidity = testInfo.Humidity;
            Repeats = testInfo.ProcessSetting != null ? testInfo.ProcessSetting.Repeats : 0;
            StandardSettings = testInfo.StandardSettings;
        }
    }
}
