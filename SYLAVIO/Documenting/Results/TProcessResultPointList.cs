using System.Collections.Generic;
using System.Linq;
using SYLAVIO.Documenting.Serialization.DIResults;

namespace SYLAVIO.Documenting.Results
{
    /// <summary>
    /// The points of a process test, one list per repeat.
    /// </summary>
    public class TProcessResultPointList
    {
        public TProcessResultPointList()
        {
            Lists = new List<List<TProcessResultPoint>>();
        }

        /// <summary>
        /// A list of the same shape holding the same points, whose points may be replaced without
        /// touching the original.
        /// </summary>
        public TProcessResultPointList(TProcessResultPointList list)
            : this()
        {
            foreach (List<TProcessResultPoint> points in list.Lists)
                Lists.Add(new List<TProcessResultPoint>(points));
        }

        public List<List<TProcessResultPoint>> Lists { get; private set; }

        /// <summary>
        /// The number of repeats.
        /// </summary>
        public int Count
        {
            get { return Lists.Count; }
        }

        public List<TProcessResultPoint> this[int repeat]
        {
            get { return Lists[repeat]; }
        }

        /// <summary>
        /// Points left out (null) are not stored; a null list is stored without repeats.
        /// </summary>
        public static explicit operator DIProcessResultPointList(TProcessResultPointList list)
        {
            return new DIProcessResultPointList
            {
                RepeatCount = list != null ? list.Count : 0,
                Points = list != null ? list.Lists.SelectMany((points, repeat) => points.Where(p => p != null).Select(p => new DIProcessResultPoint(p, repeat))).ToList() : null
            };
        }

        public static explicit operator TProcessResultPointList(DIProcessResultPointList list)
        {
            TProcessResultPointList result = new TProcessResultPointList();
            for (int repeat = 0; repeat < list.RepeatCount; repeat++)
                result.Lists.Add(list.Points == null ? new List<TProcessResultPoint>()
                    : list.Points.Where(p => p.Repeat == repeat).Select(p => p.ConvertToTProcessResultPoint()).ToList());
            return result;
        }
    }
}
