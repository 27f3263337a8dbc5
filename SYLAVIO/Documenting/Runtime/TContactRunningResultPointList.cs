using System.Collections.Generic;
using SYLAVIO.Core.Module;
using SYLAVIO.Documenting.Results;

namespace SYLAVIO.Documenting.Runtime
{
    /// <summary>
    /// The actions of one contact found so far, by repeat and state.
    /// </summary>
    public class TContactRunningResultPointList
    {
        private readonly Dictionary<int, TRunningContactResultPoint> points = new Dictionary<int, TRunningContactResultPoint>();

        public TRunningContactResultPoint this[int repeat, SwitchStatus state]
        {
            get
            {
                TRunningContactResultPoint point;
                return points.TryGetValue(repeat * 2 + (int)state, out point) ? point : null;
            }
            set { points[repeat * 2 + (int)state] = value; }
        }

        public void Clear()
        {
            points.Clear();
        }

        /// <summary>
        /// The actions as a result's contact list (set point, action value, state, contact index).
        /// </summary>
        public TContactResultPointList ConvertToContactResultPointList()
        {
            TContactResultPointList list = new TContactResultPointList();
            foreach (TRunningContactResultPoint point in points.Values)
                list[point.RepeatIndex, point.Status] = new TContactResultPoint(point.Point.SetValue, point.ActionValue, point.Status, point.Point.ProcessIndex);
            return list;
        }
    }
}
