using ProtoBuf;
using SelreFen.Application.Core;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// Stored form of a TRange: the two range values with their decimals, the unit by its id, the
    /// IO type and the resolution. The implicit operators convert both ways and map null to null.
    /// </summary>
    [ProtoContract()]
    public class DIRange
    {
        [ProtoMember(1)]
        public double Lrv { get; set; }

        [ProtoMember(2)]
        public int LrvDecimals { get; set; }

        [ProtoMember(3)]
        public double Urv { get; set; }

        [ProtoMember(4)]
        public int UrvDecimals { get; set; }

        [ProtoMember(5)]
        public int UnitId { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public IOType IOType { get; set; }

        [ProtoMember(7)]
        public double Resolution { get; set; }

        public DIRange()
        {
        }

        public DIRange(TRange range)
        {
            Lrv = range.Lrv.Value;
            LrvDecimals = range.Lrv.Decimals;
            Urv = range.Urv.Value;
            UrvDecimals = range.Urv.Decimals;
            UnitId = range.Unit != null ? range.Unit.Id : 0;
            IOType = range.IOType;
            Resolution = range.Resolution;
        }

        public static implicit operator DIRange(TRange range)
        {
            return range != null ? new DIRange(range) : null;
        }

        /// <summary>
        /// A unit id the program does not know gives a range without a unit.
        /// </summary>
        public static implicit operator TRange(DIRange range)
        {
            return range != null ? new TRange(range.IOType, range.Resolution, new TValue(range.Lrv, range.LrvDecimals),
                new TValue(range.Urv, range.UrvDecimals), Units.GetUnitById(range.UnitId)) : null;
        }
    }
}
