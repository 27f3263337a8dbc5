/*
 * Keeps one metadata record per temperature-control logging run in the SQLite table
 * DataLoggingInfo, stored in a database file under the profiles folder. A single static connection
 * is opened on demand by the SqlConn getter through InitializeDatabase, which first creates the
 * folder, file and table if they are absent. The static constructor runs that setup once and then
 * closes the connection again. Records can be added, updated, deleted, paged newest-first or
 * loaded one by one, and most operations have an overload taking an explicit connection beside one
 * that uses the shared SqlConn.
 */
namespace SYLAVIO.Apps.TemperatureControlDataLogging
{
    using System;

    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Data.SQLite;
    using SelreFen.Data.SQLite;
    using System.Data;
    using System.Globalization;
    using System.IO;
using SelreFen.Application.Core;
    using SYLAVIO.Core;

    public class TemControlDataManager
    {
        /// <summary>
        /// Shared connection; reading it while the backing field is null calls InitializeDatabase,
        /// which opens a new connection and stores it back through this setter before the getter
        /// returns it.
        /// </summary>
        public static SQLiteConnection SqlConn
        {
            get
            {
                if (_SqlConn == null)
                    InitializeDatabase();

                return _SqlConn;
            }
            set
            {
                _SqlConn = value;
            }
        }

        /// <summary>
        /// Builds the ControlLogging data folder path under the storage card root.
        /// </summary>
        internal static readonly string DATAFILE_PATH = string.Format(@"{0}\Data\ControlLogging", @"\Storage_Card");
        internal static readonly string PROFILES_PATH = string.Format(@"{0}", FilePath.Profiles);
        /// <summary>
        /// The database file sits directly in the profiles folder, which InitializeDatabase creates
        /// if needed.
        /// </summary>
        internal static readonly string DBSource = string.Format(@"{0}\TemControlDataLogging.db", PROFILES_PATH);
        private static SQLiteConnection _SqlConn;

        /// <summary>
        /// Runs once before the first member is used, so the file and table exist early, then
        /// closes the connection so none stays open until SqlConn is next read.
        /// </summary>
        static TemControlDataManager()
        {
            TemControlDataManager.InitializeDatabase();
            TemControlDataManager.ConnectionClose();
        }

        /// <summary>
        /// Each call opens a new connection and replaces the stored one; the CREATE TABLE IF NOT
        /// EXISTS statement leaves an existing table and its rows as they are.
        /// </summary>
        public static void InitializeDatabase()
        {
            if (!File.Exists(TemControlDataManager.DBSource))
            {
                if (!Directory.Exists(TemControlDataManager.PROFILES_PATH))
                    Directory.CreateDirectory(TemControlDataManager.PROFILES_PATH);

                SQLiteConnection.CreateFile(TemControlDataManager.DBSource);
            }

            SqlConn = new SQLiteConnection("Data Source=" + DBSource + ";Pooling=true;FailIfMissing=false");
            SqlConn.Open();
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = SqlConn;
            cmd.CommandText = "CREATE TABLE IF NOT EXISTS DataLoggingInfo (Guid VARCHAR(30) PRIMARY KEY, Name VARCHAR(30), Operator VARCHAR(30),Notes VARCHAR(30), StartTime DATETIME, Path VARCHAR(30),ImagePath VARCHAR(30));";
            cmd.ExecuteNonQuery();

        }

        public static int GetCount()
        {
            return GetCount(SqlConn);
        }

        /// <summary>
        /// COUNT(*) comes back as a scalar object and is converted to int here.
        /// </summary>
        public static int GetCount(SQLiteConnection conn)
        {
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(conn, "SELECT COUNT(*) FROM DataLoggingInfo"));
        }

        /// <summary>
        /// The Guid is written as the primary key, so the database rejects a second insert with a
        /// Guid that already exists.
        /// </summary>
        public static void AddTestInfo(TemControlDataLoggingInfo info)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
            {
                SQLiteHelper.Insert(cmd, "DataLoggingInfo", GetLoggerInfoKeyValues(info, false));
            }
        }

        /// <summary>
        /// The row is matched by Guid, which is left out of the written values, so the key itself
        /// can never be changed through this method.
        /// </summary>
        public static void UpdateTestInfo(TemControlDataLoggingInfo info)
        {
            Dictionary<string, object> dicWhere = new Dictionary<string, object>();
            dicWhere.Add("Guid", info.Guid);
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
            {
                SQLiteHelper.Update(cmd, "DataLoggingInfo", GetLoggerInfoKeyValues(info, true), dicWhere);
            }
        }

        /// <summary>
        /// With isUpdate false the Guid is included for inserts; the model's Note property is
        /// stored in the Notes column.
        /// </summary>
        private static Dictionary<string, object> GetLoggerInfoKeyValues(TemControlDataLoggingInfo info, bool isUpdate)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!isUpdate)
            {
                values.Add("Guid", info.Guid);
            }
            values.Add("Name", info.Name);
            values.Add("Operator", info.Operator);
            values.Add("Notes", info.Note);
            // Formatted with the invariant culture so the stored text has the same layout whatever
            // the device culture is.
            values.Add("StartTime", info.StartTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            values.Add("Path", info.DataFilePath);
            values.Add("ImagePath", info.DataImagePath);

            return values;

        }

        public static void DeleteInfo(string id)
        {
            DeleteInfo(SqlConn, id);
        }

        /// <summary>
        /// Parameterised delete; a Guid that matches no row simply removes nothing.
        /// </summary>
        public static void DeleteInfo(SQLiteConnection conn, string id)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = conn;
            cmd.CommandText = "DELETE FROM DataLoggingInfo WHERE Guid=@guid;";
            cmd.Parameters.AddWithValue("@guid", id);
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// Newest-inserted rows come first; for example offset 20 and count 10 return the 21st to
        /// 30th most recently added rows. Table and column names go straight into the SQL text.
        /// </summary>
        public static DataSet GetPage(SQLiteConnection conn, string tableName, string columns, int offset, int count)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} order by rowid desc limit {2} offset {3}",
                               columns, tableName, count, offset);
            return SQLiteHelper.ExecuteDataSet(conn, strSql.ToString(), null);
        }

        public static List<TemControlDataLoggingInfo> LoadInfos(int offsetIndex, int count)
        {
            return LoadInfos(SqlConn, offsetIndex, count);
        }

        /// <summary>
        /// Text columns holding NULL become empty strings through Convert.ToString; the list is
        /// pre-sized to the number of rows returned.
        /// </summary>
        public static List<TemControlDataLoggingInfo> LoadInfos(SQLiteConnection conn, int offsetIndex, int count)
        {
            DataSet ds = GetPage(conn, "DataLoggingInfo", "Guid, Name, Operator, Notes, StartTime, Path,ImagePath", offsetIndex, count);
            List<TemControlDataLoggingInfo> infos = new List<TemControlDataLoggingInfo>(ds.Tables[0].Rows.Count);
            foreach (DataRow item in ds.Tables[0].Rows)
            {
                TemControlDataLoggingInfo info = new TemControlDataLoggingInfo();
                info.Guid = Convert.ToString(item["Guid"]);
                info.Name = Convert.ToString(item["Name"]);
                info.Operator = Convert.ToString(item["Operator"]);
                info.Note = Convert.ToString(item["Notes"]);
                info.StartTime = Convert.ToDateTime(item["StartTime"]);
                info.DataFilePath = Convert.ToString(item["Path"]);
                info.DataImagePath = Convert.ToString(item["ImagePath"]);
                infos.Add(info);
            }
            return infos;
        }

        public static TemControlDataLoggingInfo LoadInfo(string guid)
        {
            return LoadInfo(SqlConn, guid);
        }

        /// <summary>
        /// When no row matches, a freshly constructed info with unset fields is returned rather
        /// than null; since Guid is the primary key the loop reads at most one row.
        /// </summary>
        public static TemControlDataLoggingInfo LoadInfo(SQLiteConnection conn, string guid)
        {
            TemControlDataLoggingInfo info = new TemControlDataLoggingInfo();
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = conn;
            cmd.CommandText = "SELECT * FROM DataLoggingInfo WHERE Guid=@guid;";
            cmd.Parameters.AddWithValue("@guid", guid);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                info.Guid = reader["Guid"].ToString();
                info.StartTime = DateTime.Parse(reader["StartTime"].ToString());
                info.Name = reader["Name"].ToString();
                info.Operator = reader["Operator"].ToString();
                info.Note = reader["Notes"].ToString();
                info.DataFilePath = reader["Path"].ToString();
                info.DataImagePath = reader["ImagePath"].ToString();
            }
            reader.Dispose();
            cmd.Dispose();
            return info;
        }

        /// <summary>
        /// Goes through the SqlConn getter, so when no connection is open one is opened first and
        /// then disposed.
        /// </summary>
        public static void ConnectionClose()
        {
            ConnectionClose(SqlConn);
            // Cleared so that the next use of SqlConn opens the database again.
            _SqlConn = null;
        }

        /// <summary>
        /// Any exception from Dispose is swallowed, so closing never throws to the caller.
        /// </summary>
        public static void ConnectionClose(SQLiteConnection conn)
        {
            try
            {
                conn.Dispose();
            }
            catch { }
            finally
            {
                conn = null;
            }
        }

        /// <summary>
        /// Drops the whole table and then runs VACUUM to shrink the file; the table comes back only
        /// when InitializeDatabase runs again, for example on the next SqlConn read after
        /// ConnectionClose.
        /// </summary>
        public static void FactoryReset(Roles role)
        {
            // Roles below SYLAVIO_USER leave the data untouched without any error.
            if (role >= Roles.SYLAVIO_USER)
            {
                SQLiteHelper.DropTable(SqlConn, "DataLoggingInfo");
                SQLiteHelper.Execute(SqlConn, "VACUUM");
            }
        }


    }
}
