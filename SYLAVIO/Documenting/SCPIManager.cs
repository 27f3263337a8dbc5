/*
 * Static gateway between the remote commands and DocumentingStore's Instrument, Task and Result
 * tables. Each record is written as protobuf bytes in a Data column, next to a few plain columns
 * (the Id as text, Name, Category, TaskName and the like) that counting, paging and searching read
 * without deserializing. Ids always travel as Guid.ToString() text through IdParameter, names
 * through NameLike, and pages through Page, which appends the rowid order, the limit and the
 * offset. Instrument and task headers are rebuilt from the plain columns; result headers are
 * deserialized from Data and then stripped of their ResultData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using ProtoBuf;
using SYLAVIO.Documenting.Serialization.DIInstruments;
using SYLAVIO.Documenting.Serialization.DIResults;
using SYLAVIO.Documenting.Serialization.DITasks;
using SYLAVIO.Documenting.Types;

namespace SYLAVIO.Documenting
{
    /// <summary>
    /// The documenting store as the remote commands (TASK:*) see it: counts, pages (index from 0,
    /// in the order stored), searches by name (names containing the text, any case), records in
    /// their stored forms, and deletes. Result lists leave out the measured data.
    /// </summary>
    public static class SCPIManager
    {
        #region Instruments
        public static int GetInstrumentCount()
        {
            return DocumentingStore.Count("SELECT COUNT(*) FROM Instrument");
        }

        public static int GetInstrumentCountByCondition(string name)
        {
            // NameLike wraps the text in %, so this count matches the rows
            // LoadInstrumentSearchPage pages through for the same name.
            return DocumentingStore.Count("SELECT COUNT(*) FROM Instrument WHERE Name LIKE @Name", NameLike(name));
        }

        public static List<DIInstrumentHeader> LoadInstrumentHeaders(int index, int count)
        {
            // An empty where clause pages over all instruments.
            return LoadInstrumentHeaders(string.Empty, index, count);
        }

        public static List<DIInstrumentHeader> LoadInstrumentSearchPage(int index, int count, string name)
        {
            return LoadInstrumentHeaders("WHERE Name LIKE @Name", index, count, NameLike(name));
        }

        private static List<DIInstrumentHeader> LoadInstrumentHeaders(string where, int index, int count, params SQLiteParameter[] parameters)
        {
            // Columns come back as SQLite values: the Id is the stored Guid text, and Category is
            // a stored integer that Convert.ToInt32 narrows before the cast to the enum.
            return Page("SELECT Id, Name, SN, Category, Type FROM Instrument " + where, index, count, parameters)
                .Select(row => new DIInstrumentHeader(new Guid((string)row[0]), row[1] as string, row[2] as string,
                    (InstrumentCategory)Convert.ToInt32(row[3]), row[4] as string)).ToList();
        }

        /// <summary>
        /// The instrument with this Id, as the record type it was stored as; null when there is none.
        /// </summary>
        public static DIInstrument LoadInstrument(Guid id)
        {
            return Load<DIInstrument>("Instrument", id);
        }

        /// <summary>
        /// An instrument record from its type name (e.g. DIInstrumentGauge) and protobuf bytes. A
        /// name that is no instrument record type throws ArgumentException, bytes that are no
        /// such record ProtoException (cut off: EndOfStreamException).
        /// </summary>
        public static DIInstrument LoadDIInstrument(string typeName, byte[] data)
        {
            // The type is looked up in DIInstrument's assembly and namespace, so typeName is the
            // bare class name that SaveInstrument writes into the Type column. IsSubclassOf is
            // false for DIInstrument itself, so the abstract base is refused along with unrelated
            // types.
            Type type = typeof(DIInstrument).Assembly.GetType(typeof(DIInstrument).Namespace + "." + typeName);
            if (type == null || !type.IsSubclassOf(typeof(DIInstrument)))
                throw new ArgumentException(string.Format("{0} is no instrument record", typeName));
            using (MemoryStream stream = new MemoryStream(data))
                return (DIInstrument)Serializer.NonGeneric.Deserialize(type, stream);
        }

        public static bool InstrumentExists(Guid id)
        {
            return Exists("Instrument", id);
        }

        public static void AddInstrument(DIInstrument instrument)
        {
            SaveInstrument(instrument, true);
        }

        public static void UpdateInstrument(DIInstrument instrument)
        {
            SaveInstrument(instrument, false);
        }

        private static void SaveInstrument(DIInstrument instrument, bool add)
        {
            // Category is stored as its int value and Type as the record's class name, the name
            // LoadDIInstrument accepts. Data holds the full protobuf record that LoadInstrument
            // reads back. AddInstrument and UpdateInstrument differ only in the add flag.
            DocumentingStore.Save("Instrument", add, instrument.Id.ToString(), new Dictionary<string, object> {
                { "Name", instrument.Name }, { "SN", instrument.SN }, { "Category", (int)instrument.Category },
                { "Type", instrument.GetType().Name }, { "Data", DocumentingStore.Serialize(instrument) } });
        }

        public static int GetInstrumentResultCount(Guid id)
        {
            // Results keep the instrument's Id in their own InstrumentId column, written by
            // AddResult; a result stored without an instrument has NULL there and is never counted
            // for any instrument.
            return DocumentingStore.Count("SELECT COUNT(*) FROM Result WHERE InstrumentId = @Id", IdParameter(id));
        }

        public static List<DIResult> LoadInstrumentResultHeaders(Guid id, int index, int count)
        {
            return LoadResultHeaders("WHERE InstrumentId = @Id", index, count, IdParameter(id));
        }

        public static void DeleteInstrumentAllResult(Guid id)
        {
            // Only results are removed; the instrument row stays.
            DocumentingStore.Execute("DELETE FROM Result WHERE InstrumentId = @Id", IdParameter(id));
        }

        public static void DeleteInstruments(string[] ids)
        {
            // Only the instrument rows go; their results remain until DeleteInstrumentAllResult
            // removes them.
            Delete("Instrument", ids);
        }

        public static void DeleteAllInstruments()
        {
            DocumentingStore.Execute("DELETE FROM Instrument");
        }
        #endregion

        #region Tasks
        public static int GetTaskCount()
        {
            return DocumentingStore.Count("SELECT COUNT(*) FROM Task");
        }

        public static int GetTaskCountByCondition(string name)
        {
            return DocumentingStore.Count("SELECT COUNT(*) FROM Task WHERE Name LIKE @Name", NameLike(name));
        }

        /// <summary>
        /// A task record from its protobuf bytes; bytes that are no task throw ProtoException, cut-off bytes
        /// EndOfStreamException.
        /// </summary>
        public static DITask LoadDITask(byte[] data)
        {
            return DocumentingStore.Deserialize<DITask>(data);
        }

        public static bool TaskExists(Guid id)
        {
            return Exists("Task", id);
        }

        public static void AddTask(DITask task)
        {
            SaveTask(task, true);
        }

        public static void UpdateTask(DITask task)
        {
            SaveTask(task, false);
        }

        private static void SaveTask(DITask task, bool add)
        {
            // Times are stored as Ticks and the Uut columns as the strings the task holds, so
            // LoadTaskHeaders can rebuild a header without reading Data.
            DocumentingStore.Save("Task", add, task.Id.ToString(), new Dictionary<string, object> {
                { "CreationFlag", (int)task.CreationFlag }, { "Name", task.Name }, { "Notes", task.Notes },
                { "CreateTime", task.CreateTime.Ticks }, { "UpdateTime", task.UpdateTime.Ticks }, { "IsExecuted", task.IsExecuted },
                { "UutNames", task.UutNames }, { "UutSNs", task.UutSNs }, { "UutIDs", task.UutIDs },
                { "Category", (int)task.Category }, { "Data", DocumentingStore.Serialize(task) } });
        }

        /// <summary>
        /// The tasks' headers: each task without its test info.
        /// </summary>
        public static List<DITask> LoadTaskHeaders(int index, int count)
        {
            return LoadTaskHeaders(string.Empty, index, count);
        }

        public static List<DITask> LoadTaskSearchPage(int index, int count, string name)
        {
            return LoadTaskHeaders("WHERE Name LIKE @Name", index, count, NameLike(name));
        }

        private static List<DITask> LoadTaskHeaders(string where, int index, int count, params SQLiteParameter[] parameters)
        {
            // Columns are read in the order of this SELECT, row[0] to row[10], and passed in that
            // order to DITask's header constructor, so a new column must take the same position on
            // both sides. new DateTime(ticks) gives a time of kind Unspecified, whatever kind the
            // stored time had.
            return Page("SELECT Id, CreationFlag, Name, Notes, CreateTime, UpdateTime, IsExecuted, UutNames, UutSNs, UutIDs, Category FROM Task " + where,
                index, count, parameters)
                .Select(row => new DITask(new Guid((string)row[0]), Convert.ToUInt16(row[1]), row[2] as string, row[3] as string,
                    new DateTime(Convert.ToInt64(row[4])), new DateTime(Convert.ToInt64(row[5])), Convert.ToBoolean(row[6]),
                    row[7] as string, row[8] as string, row[9] as string, (InstrumentCategory)Convert.ToInt32(row[10]))).ToList();
        }

        public static DITask LoadTask(Guid id)
        {
            return Load<DITask>("Task", id);
        }

        public static int GetTaskResultCount(Guid id)
        {
            // As with instruments, results saved without a task carry a NULL TaskId and never
            // match.
            return DocumentingStore.Count("SELECT COUNT(*) FROM Result WHERE TaskId = @Id", IdParameter(id));
        }

        public static List<DIResult> LoadTaskResultHeaders(Guid id, int index, int count)
        {
            return LoadResultHeaders("WHERE TaskId = @Id", index, count, IdParameter(id));
        }

        public static void DeleteTaskAllResult(Guid id)
        {
            DocumentingStore.Execute("DELETE FROM Result WHERE TaskId = @Id", IdParameter(id));
        }

        public static void DeleteTasks(string[] ids)
        {
            // Task rows only; their results are kept.
            Delete("Task", ids);
        }

        public static void DeleteAllTasks()
        {
            DocumentingStore.Execute("DELETE FROM Task");
        }
        #endregion

        #region Results
        /// <summary>
        /// A result record from its protobuf bytes; bytes that are no result throw ProtoException, cut-off bytes
        /// EndOfStreamException.
        /// </summary>
        public static DIResult LoadDIResult(byte[] data)
        {
            return DocumentingStore.Deserialize<DIResult>(data);
        }

        /// <summary>
        /// Stores a result under the task and instrument it names; an Id stored already throws.
        /// </summary>
        public static void AddResult(DIResult result)
        {
            // Task and instrument Ids go into their own columns so the per-task and per-instrument
            // queries can find the result; a missing task or instrument stores NULL. TaskName is
            // the one column that the result search matches against.
            DocumentingStore.Save("Result", true, result.Id.ToString(), new Dictionary<string, object> {
                { "TaskId", result.Task != null ? result.Task.Id.ToString() : null },
                { "InstrumentId", result.Instrument != null ? result.Instrument.Id.ToString() : null },
                { "ExecutionId", result.ExecutionId.ToString() }, { "ResultType", (int)result.ResultType },
                { "TaskName", result.TaskName }, { "Data", DocumentingStore.Serialize(result) } });
        }

        public static int GetResultCount()
        {
            return DocumentingStore.Count("SELECT COUNT(*) FROM Result");
        }

        /// <summary>
        /// Results are found by their task's name.
        /// </summary>
        public static int GetResultCountByCondition(string name)
        {
            return DocumentingStore.Count("SELECT COUNT(*) FROM Result WHERE TaskName LIKE @Name", NameLike(name));
        }

        public static List<DIResult> LoadResultHeaders(int index, int count)
        {
            return LoadResultHeaders(string.Empty, index, count);
        }

        public static List<DIResult> LoadResultSearchPage(int index, int count, string name)
        {
            return LoadResultHeaders("WHERE TaskName LIKE @Name", index, count, NameLike(name));
        }

        private static List<DIResult> LoadResultHeaders(string where, int index, int count, params SQLiteParameter[] parameters)
        {
            // Each row's Data is the full record, so a page deserializes everything and then drops
            // the measured data; LoadResult returns the record with it.
            List<DIResult> results = Page("SELECT Data FROM Result " + where, index, count, parameters)
                .Select(row => DocumentingStore.Deserialize<DIResult>((byte[])row[0])).ToList();
            results.ForEach(result => result.ResultData = null);
            return results;
        }

        public static DIResult LoadResult(Guid id)
        {
            return Load<DIResult>("Result", id);
        }

        public static void DeleteResults(string[] ids)
        {
            Delete("Result", ids);
        }

        public static void DeleteAllResults()
        {
            DocumentingStore.Execute("DELETE FROM Result");
        }
        #endregion

        #region Helpers
        private static SQLiteParameter IdParameter(Guid id)
        {
            // Guid.ToString() gives the hyphenated lower-case form that every Save call stores as
            // Id, so lookups compare equal text.
            return new SQLiteParameter("@Id", id.ToString());
        }

        private static SQLiteParameter NameLike(string name)
        {
            // The text is matched anywhere in the name: "PT" becomes "%PT%" and matches "PT100".
            // An empty or null name becomes "%%", which matches every row whose column is not
            // NULL.
            return new SQLiteParameter("@Name", "%" + name + "%");
        }

        private static List<DataRow> Page(string sql, int index, int count, SQLiteParameter[] parameters)
        {
            // index is a row offset, not a page number: index 20 with count 10 skips 20 rows in
            // rowid order and returns up to the next 10. A negative count sets no limit in SQLite.
            return DocumentingStore.Query(sql + " ORDER BY rowid LIMIT @Count OFFSET @Index",
                parameters.Concat(new[] { new SQLiteParameter("@Count", count), new SQLiteParameter("@Index", index) }).ToArray());
        }

        private static T Load<T>(string table, Guid id) where T : class
        {
            // A null from QueryData is returned as a null record instead of being deserialized.
            byte[] data = DocumentingStore.QueryData(string.Format("SELECT Data FROM {0} WHERE Id = @Id", table), IdParameter(id));
            return data != null ? DocumentingStore.Deserialize<T>(data) : null;
        }

        private static bool Exists(string table, Guid id)
        {
            return DocumentingStore.Count(string.Format("SELECT COUNT(*) FROM {0} WHERE Id = @Id", table), IdParameter(id)) > 0;
        }

        /// <summary>
        /// Deletes the rows of the ids; blanks around an id are ignored, text that is no Guid
        /// deletes nothing.
        /// </summary>
        private static void Delete(string table, string[] ids)
        {
            Guid id;
            foreach (string text in ids)
            {
                // TryParse also takes the braced and hyphen-less forms, and IdParameter rewrites
                // the parsed Guid in the stored hyphenated form, so those still find their row.
                // Each valid id runs its own DELETE.
                if (Guid.TryParse(text.Trim(), out id))
                    DocumentingStore.Execute(string.Format("DELETE FROM {0} WHERE Id = @Id", table), IdParameter(id));
            }
        }
        #endregion
    }
}
