using System;
using System.Data.SQLite;
using SYLAVIO.Documenting.Serialization.DIResults;

namespace SYLAVIO.Documenting.Results
{
    /// <summary>
    /// The results in the documenting store (the same records SCPIManager serves).
    /// </summary>
    public static class ResultManager
    {
        /// <summary>
        /// The result with this Id, or null.
        /// </summary>
        public static TResult Load(Guid id)
        {
            return SCPIManager.LoadResult(id);
        }

        public static void Add(TResult result)
        {
            SCPIManager.AddResult(result);
        }

        /// <summary>
        /// The counterpart of a result: another result of the same run (executionId) whose type
        /// differs from resultType; null when there is none.
        /// </summary>
        public static TResult LoadOtherResult(Guid id, TResultType resultType, Guid executionId)
        {
            byte[] data = DocumentingStore.QueryData("SELECT Data FROM Result WHERE ExecutionId = @ExecutionId AND Id <> @Id AND ResultType <> @ResultType LIMIT 1",
                new SQLiteParameter("@ExecutionId", executionId.ToString()), new SQLiteParameter("@Id", id.ToString()),
                new SQLiteParameter("@ResultType", (int)resultType));
            return data != null ? DocumentingStore.Deserialize<DIResult>(data) : null;
        }
    }
}
