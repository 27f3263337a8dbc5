using System;
using ProtoBuf;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// A line of an instrument list: the instrument's Id, name, SN, category and the name of its
    /// record type (the type TASK:INSTrument:INFo? answers with).
    /// </summary>
    [ProtoContract()]
    public class DIInstrumentHeader
    {
        [ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        public string SN { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public InstrumentCategory Category { get; set; }

        [ProtoMember(5)]
        public string TypeName { get; set; }

        public DIInstrumentHeader()
        {
        }

        public DIInstrumentHeader(Guid id, string name, string sn, InstrumentCategory category, string typeName)
        {
            Id = id;
            Name = name;
            SN = sn;
            Category = category;
            TypeName = typeName;
        }
    }
}
