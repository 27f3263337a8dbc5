using ProtoBuf;

namespace SYLAVIO.Documenting.Results
{
    /// <summary>
    /// A standard a result was measured with: its serial number and range text.
    /// </summary>
    [ProtoContract()]
    public class TStandard
    {
        public TStandard()
        {
        }

        public TStandard(string sn, string range)
        {
            Sn = sn;
            Range = range;
        }

        [ProtoMember(1)]
        public string Sn { get; set; }

        [ProtoMember(2)]
        public string Range { get; set; }
    }
}
