/*
 * Stores an X/Y pair of doubles as a value type that protobuf-net serializes, with X as field 1
 * and Y as field 2.
 */
namespace SYLAVIO.UI.Components.DLoggerChart
{
    [ProtoBuf.ProtoContract]
    public struct DPoint
    {
        double x, y;
        /// <summary>
        /// Changing either field number breaks reading points serialized with the old numbers.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public double X { get { return x; } set { x = value; } }
        [ProtoBuf.ProtoMember(2)]
        public double Y { get { return y; } set { y = value; } }
        public DPoint(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
