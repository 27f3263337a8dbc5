using System.Collections.Generic;
using ProtoBuf;

namespace SYLAVIO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Stored form of a TProcessResultPointList: the number of repeats and every point, each
    /// marked with its repeat.
    /// </summary>
    [ProtoContract()]
    public class DIProcessResultPointList
    {
        [ProtoMember(1)]
        public int RepeatCount { get; set; }

        [ProtoMember(2)]
        public List<DIProcessResultPoint> Points { get; set; }
    }
}
