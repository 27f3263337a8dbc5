using ProtoBuf;
using SelreFen.Application.Core;

namespace SYLAVIO.Documenting.Serialization.DIResults
{
    /// <summary>
    /// Stored form of a TValue: the value and its decimals. The implicit operators map null to null.
    /// </summary>
    [ProtoContract()]
    public class DIValue
    {
        [ProtoMember(1)]
        public double Value { get; set; }

        [ProtoMember(2)]
        public int Decimals { get; set; }

        public static implicit operator DIValue(TValue value)
        {
            return value != null ? new DIValue { Value = value.Value, Decimals = value.Decimals } : null;
        }

        public static implicit operator TValue(DIValue value)
        {
            return value != null ? new TValue(value.Value, value.Decimals) : null;
        }
    }
}
