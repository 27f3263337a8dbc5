/*
 * Protobuf contract for test results that holds the process and contact result point lists, each
 * converted element by element from a TResultData.
 */
using System.Linq;
using System.Collections.Generic;
using ProtoBuf;
using SYLAVIO.Documenting.Results;
using SYLAVIO.Module.Electric;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting.Serialization.DIResults
{
    [ProtoContract()]
    public class DIResultData
    {
        private List<DIProcessResultPointList> _ProcessResultPointLists;
        [ProtoMember(1)]
        public List<DIProcessResultPointList> ProcessResultPointLists
        {
            get { return _ProcessResultPointLists; }
            set { _ProcessResultPointLists = value; }
        }

        private List<DIContactResultPointList> _ContactResultPointLists;
        [ProtoMember(2)]
        public List<DIContactResultPointList> ContactResultPointLists
        {
            get { return _ContactResultPointLists; }
            set { _ContactResultPointLists = value; }
        }

        /// <summary>
        /// Both lists stay null unless the stream holds entries for them.
        /// </summary>
        public DIResultData()
        {
        }

        public DIResultData(TResultData resultData)
        {
            // Wandler

            if (resultData.ProcessResultPointLists != null && resultData.ProcessResultPointLists.Count > 0)
            {
                // Only a non-null, non-empty source list is converted, so an empty list in
                // TResultData stays null here. Each element is cast to its DI form, and ToList
                // builds a new list that is independent of the source list.
                ProcessResultPointLists = resultData.ProcessResultPointLists.Select(source => (DIProcessResultPointList)source).ToList();
            }

            if (resultData.ContactResultPointLists != null && resultData.ContactResultPointLists.Count > 0)
            {
                // The same rule applies to contact results: a task with no contact lists leaves
                // this property null.
                ContactResultPointLists = resultData.ContactResultPointLists.Select(source => (DIContactResultPointList)source).ToList();
            }
        }
    }
}
