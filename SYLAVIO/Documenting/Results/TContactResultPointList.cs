using System.Collections.Generic;
using System.Linq;
using SelreFen.Application.Core;
using SYLAVIO.Core.Module;
using SYLAVIO.Documenting.Serialization.DIResults;

namespace SYLAVIO.Documenting.Results
{
    /// <summary>
    /// The actions of one switch contact: per repeat, the action of each state, keyed by the
    /// state's number.
    /// </summary>
    public class TContactResultPointList
    {
        public TContactResultPointList()
        {
            List = new List<Dictionary<int, TContactResultPoint>>();
        }

        public List<Dictionary<int, TContactResultPoint>> List { get; private set; }

        /// <summary>
        /// The number of repeats.
        /// </summary>
        public int Count
        {
            get { return List.Count; }
        }

        /// <summary>
        /// The action of a repeat that changed to the state; null when there is none. Setting one
        /// adds the repeats up to it.
        /// </summary>
        public TContactResultPoint this[int repeat, SwitchStatus state]
        {
            get
            {
                TContactResultPoint point;
                return repeat < List.Count && List[repeat].TryGetValue((int)state, out point) ? point : null;
            }
            set
            {
                while (List.Count <= repeat)
                    List.Add(new Dictionary<int, TContactResultPoint>());
                List[repeat][(int)state] = value;
            }
        }

        /// <summary>
        /// The set point of the actions; null when there is no action.
        /// </summary>
        public static TValue GetSetpointValue(List<Dictionary<int, TContactResultPoint>> list)
        {
            return list.SelectMany(points => points.Values).Select(point => point.SetValue).FirstOrDefault();
        }

        public static explicit operator DIContactResultPointList(TContactResultPointList list)
        {
            return new DIContactResultPointList
            {
                RepeatCount = list != null ? list.Count : 0,
                Points = list != null ? list.List.SelectMany((points, repeat) => points.Values.Select(p => new DIContactResultPoint(p, repeat))).ToList() : null
            };
        }

        public static explicit operator TContactResultPointList(DIContactResultPointList list)
        {
            TContactResultPointList result = new TContactResultPointList();
            while (result.Count < list.RepeatCount)
                result.List.Add(new Dictionary<int, TContactResultPoint>());
            foreach (DIContactResultPoint point in list.Points ?? new List<DIContactResultPoint>())
                result[point.Repeat, point.SWState] = new TContactResultPoint(point.SetValue, point.ActionValue, point.SWState, point.ProcessIndex);
            return result;
        }
    }
}
