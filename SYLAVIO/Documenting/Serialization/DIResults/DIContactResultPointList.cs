using System.Collections.Generic;
using ProtoBuf;

namespace SYLAVIO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Stored form of a TContactResultPointList: the number of repeats and every action, each
    /// marked with its repeat.
    /// </summary>
    [ProtoContract()]
    public class DIContactResultPointList
    {
        [ProtoMember(1)]
        public int RepeatCount { get; set; }

        [ProtoMember(2)]
        public List<DIContactResultPoint> Points { get; set; }
    }
}
