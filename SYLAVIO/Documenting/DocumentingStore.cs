using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using ProtoBuf;
using SelreFen.Data.SQLite;
using SYLAVIO.Core;

namespace SYLAVIO.Documenting
{
    /// <summary>
    /// The documenting store: one SQLite file holding the instruments, tasks and results, each
    /// row carrying the record's protobuf form (Data) and the columns it is listed and searched
    /// by. The tables are made on first use.
    /// </summary>
    internal static class DocumentingStore
    {
        public static readonly string DBSource = Path.Combine(Path.Combine(FilePath.Profiles, "Documenting"), "Documenting.db");

        static DocumentingStore()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(DBSource));
            using (SQLiteConnection conn = Open())
            {
                SQLiteHelper.Execute(conn, "CREATE TABLE IF NOT EXISTS Instrument (Id VARCHAR(36) PRIMARY KEY, Name TEXT, SN TEXT, Category INTEGER, Type TEXT, Data BLOB)");
                SQLiteHelper.Execute(conn, "CREATE TABLE IF NOT EXISTS Task (Id VARCHAR(36) PRIMARY KEY, CreationFlag INTEGER, Name TEXT, Notes TEXT, CreateTime INTEGER, " +
                    "UpdateTime INTEGER, IsExecuted INTEGER, UutNames TEXT, UutSNs TEXT, UutIDs TEXT, Category INTEGER, Data BLOB)");
                SQLiteHelper.Execute(conn, "CREATE TABLE IF NOT EXISTS Result (Id VARCHAR(36) PRIMARY KEY, TaskId VARCHAR(36), InstrumentId VARCHAR(36), " +
                    "ExecutionId VARCHAR(36), ResultType INTEGER, TaskName TEXT, Data BLOB)");
            }
        }

        private static SQLiteConnection Open()
        {
            SQLiteConnection conn = new SQLiteConnection(string.Format("Data Source={0};Pooling=true;FailIfMissing=false", DBSource));
            conn.Open();
            return conn;
        }

        #region Records
        public static byte[] Serialize(object record)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, record);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Bytes that are no record of the type throw ProtoException, cut-off bytes
        /// EndOfStreamException.
        /// </summary>
        public static T Deserialize<T>(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
                return Serializer.Deserialize<T>(stream);
        }
        #endregion

        #region Queries
        public static List<DataRow> Query(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection conn = Open())
                return SQLiteHelper.ExecuteDataSet(conn, sql, parameters).Tables[0].Rows.Cast<DataRow>().ToList();
        }

        /// <summary>
        /// The first column of the first row as bytes; null when no row matches.
        /// </summary>
        public static byte[] QueryData(string sql, params SQLiteParameter[] parameters)
        {
            List<DataRow> rows = Query(sql, parameters);
            return rows.Count > 0 ? rows[0][0] as byte[] : null;
        }

        public static int Count(string sql, params SQLiteParameter[] parameters)
        {
            return System.Convert.ToInt32(Query(sql, parameters)[0][0]);
        }

        public static int Execute(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection conn = Open())
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Adds the row with this Id, or updates it.
        /// </summary>
        public static void Save(string table, bool add, string id, Dictionary<string, object> values)
        {
            using (SQLiteConnection conn = Open())
            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                if (add)
                {
                    values["Id"] = id;
                    SQLiteHelper.Insert(cmd, table, values);
                }
                else
                    SQLiteHelper.Update(cmd, table, values, new Dictionary<string, object> { { "Id", id } });
            }
        }
        #endregion
    }
}
