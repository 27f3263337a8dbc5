/*
 * Gives TErrorDataInfo a protobuf-net contract and converts both ways by explicit casts that copy
 * each field. The arrays are assigned, not cloned, so a converted object shares them with its
 * source.
 */
using ProtoBuf;
using SYLAVIO.Documenting.Errors;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.DIErrors
{
    /// <summary>
    /// Stored form of a TErrorDataInfo. Both conversions map null to null; empty arrays are not
    /// written and read back as null.
    /// </summary>
    [ProtoContract()]
    public class DITErrorDataInfo
    {
        /// <summary>
        /// IsRequired makes protobuf-net write the member even when it holds its default value; the
        /// member numbers fix the stored layout, so changing them breaks reading data stored
        /// earlier.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public InstrumentCategory Category { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ErrorSegmentMethod SegmentMethod { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public ErrorMode Mode { get; set; }

        [ProtoMember(4)]
        public double[] SegmentPoints { get; set; }

        [ProtoMember(5)]
        public string[] ToleranceStrs { get; set; }

        [ProtoMember(6)]
        public string[] DisplayToleranceStrs { get; set; }

        [ProtoMember(7, IsRequired = true)]
        public ErrorType ErrorType { get; set; }

        [ProtoMember(8)]
        public string XferFunctionName { get; set; }

        public static explicit operator DITErrorDataInfo(TErrorDataInfo info)
        {
            return info == null ? null : new DITErrorDataInfo
            {
                Category = info.Category,
                SegmentMethod = info.SegmentMethod,
                Mode = info.Mode,
                SegmentPoints = info.SegmentPoints,
                ToleranceStrs = info.ToleranceStrs,
                DisplayToleranceStrs = info.DisplayToleranceStrs,
                ErrorType = info.ErrorType,
                XferFunctionName = info.XferFunctionName
            };
        }

        public static explicit operator TErrorDataInfo(DITErrorDataInfo info)
        {
            // The constructor takes the fields in member order; a null here gives null, so stored
            // instruments without error data get no error info when they cast it.
            return info == null ? null : new TErrorDataInfo(info.Category, info.SegmentMethod, info.Mode, info.SegmentPoints,
                info.ToleranceStrs, info.DisplayToleranceStrs, info.ErrorType, info.XferFunctionName);
        }
    }
}
