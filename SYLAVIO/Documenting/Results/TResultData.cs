using System.Collections.Generic;
using System.Linq;
using SYLAVIO.Documenting.Serialization.DIResults;

namespace SYLAVIO.Documenting.Results
{
    /// <summary>
    /// The measured data of a result: the process tests' point lists and the switch contacts'
    /// action lists. Neither list is ever null.
    /// </summary>
    public class TResultData
    {
        public TResultData(List<TProcessResultPointList> processResultPointLists, List<TContactResultPointList> contactResultPointLists)
        {
            ProcessResultPointLists = processResultPointLists ?? new List<TProcessResultPointList>();
            ContactResultPointLists = contactResultPointLists ?? new List<TContactResultPointList>();
        }

        /// <summary>
        /// The stored form leaves empty lists out; they come back empty.
        /// </summary>
        public TResultData(DIResultData resultData)
            : this(resultData.ProcessResultPointLists != null ? resultData.ProcessResultPointLists.Select(list => (TProcessResultPointList)list).ToList() : null,
                  resultData.ContactResultPointLists != null ? resultData.ContactResultPointLists.Select(list => (TContactResultPointList)list).ToList() : null)
        {
        }

        public List<TProcessResultPointList> ProcessResultPointLists { get; private set; }

        public List<TContactResultPointList> ContactResultPointLists { get; private set; }
    }
}
