using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Newtonsoft.Json;
using SelreFen.Application.Core;
using SelreFen.Data.SQLite;
using SYLAVIO.Core;

namespace SYLAVIO.Apps.SwitchTest
{
    /// <summary>
    /// Static store for switch test results in a local SQLite file. The members without a
    /// connection go through one shared connection; the others use the one they are given.
    /// </summary>
    public class SwitchTestDataManager
    {
        internal static readonly string PROFILES_PATH = string.Format("{0}\\Applications\\SwitchTest", FilePath.Profiles);
        internal static readonly string DBSource = string.Format("{0}\\SwitchTest.db", PROFILES_PATH);

        /// <summary>
        /// The whole record is kept as JSON text in jsonData; the other columns copy the header
        /// fields for the list pages.
        /// </summary>
        internal static readonly string TableName = "SwitchInfo_V1";

        #region Database

        static SQLiteConnection _SqlConn;
        public static SQLiteConnection SqlConn
        {
            get
            {
                if (_SqlConn == null)
                {
                    InitializeDatabase();
                }
                return _SqlConn;
            }
            set
            {
                _SqlConn = value;
            }
        }

        /// <summary>
        /// Runs the setup once so the folder, file and table exist even for callers that open
        /// their own connection (the SCPI data commands), then closes the connection.
        /// </summary>
        static SwitchTestDataManager()
        {
            InitializeDatabase();
            ConnectionClose();
        }

        /// <summary>
        /// Creates the folder, the file and the table when they are missing and opens the shared
        /// connection.
        /// </summary>
        public static void InitializeDatabase()
        {
            if (!File.Exists(DBSource))
            {
                if (!Directory.Exists(PROFILES_PATH))
                    Directory.CreateDirectory(PROFILES_PATH);
                SQLiteConnection.CreateFile(DBSource);
            }
            SqlConn = new SQLiteConnection(string.Format("Data Source={0};Pooling=true;FailIfMissing=false", DBSource));
            SqlConn.Open();
            SQLiteCommand cmd = new SQLiteCommand
            {
                Connection = SqlConn,
                CommandText = string.Format("CREATE TABLE IF NOT EXISTS {0} (Guid VARCHAR(36) PRIMARY KEY, Name VARCHAR(30), Operator VARCHAR(30), Notes VARCHAR(30), StartTime DATETIME, jsonData TEXT);", TableName)
            };
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        public static int GetCount()
        {
            return GetCount(SqlConn);
        }

        public static int GetCount(SQLiteConnection conn)
        {
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(conn, string.Format("SELECT COUNT(*) FROM {0}", TableName)));
        }

        /// <summary>
        /// The caller sets info.Guid first; a Guid that is already stored is refused by the key.
        /// </summary>
        public static void AddInfo(SwitchInfo info)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("Guid", info.Guid);
            values.Add("Name", info.Name);
            values.Add("Operator", info.Operator);
            values.Add("Notes", info.Note);
            // Fixed 24-hour text, so the DATETIME column sorts and reads back the same.
            values.Add("StartTime", info.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
            values.Add("jsonData", JsonConvert.SerializeObject(info));
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
            {
                SQLiteHelper.Insert(cmd, TableName, values);
            }
        }

        public static void DeleteInfo(string id)
        {
            DeleteInfo(SqlConn, id);
        }

        public static void DeleteInfo(SQLiteConnection conn, string id)
        {
            SQLiteCommand cmd = new SQLiteCommand
            {
                Connection = conn,
                CommandText = string.Format("DELETE FROM {0} WHERE Guid=@guid;", TableName)
            };
            cmd.Parameters.AddWithValue("@guid", id);
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        public static List<SwitchInfo> LoadHeadPage(int offsetIndex, int count)
        {
            return LoadHeadPage(SqlConn, offsetIndex, count);
        }

        /// <summary>
        /// Newest first (descending rowid): offset 0 with count 1 is the last saved result. The
        /// items carry the header only; TestConfig and TestData stay null.
        /// </summary>
        public static List<SwitchInfo> LoadHeadPage(SQLiteConnection conn, int offsetIndex, int count)
        {
            List<SwitchInfo> list = new List<SwitchInfo>();
            SQLiteCommand cmd = new SQLiteCommand
            {
                Connection = conn,
                CommandText = string.Format("SELECT Guid, Name, Operator, Notes, StartTime FROM {0} ORDER BY rowid DESC LIMIT @count OFFSET @offset;", TableName)
            };
            cmd.Parameters.AddWithValue("@count", count);
            cmd.Parameters.AddWithValue("@offset", offsetIndex);
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    list.Add(new SwitchInfo
                    {
                        Guid = Convert.ToString(reader["Guid"]),
                        Name = Convert.ToString(reader["Name"]),
                        Operator = Convert.ToString(reader["Operator"]),
                        Note = Convert.ToString(reader["Notes"]),
                        StartTime = Convert.ToDateTime(reader["StartTime"])
                    });
                }
            }
            cmd.Dispose();
            return list;
        }

        public static SwitchInfo LoadInfo(string guid)
        {
            return LoadInfo(SqlConn, guid);
        }

        /// <summary>
        /// The full record; null when no row has that Guid.
        /// </summary>
        public static SwitchInfo LoadInfo(SQLiteConnection conn, string guid)
        {
            SQLiteCommand cmd = new SQLiteCommand
            {
                Connection = conn,
                CommandText = string.Format("SELECT jsonData FROM {0} WHERE Guid=@guid;", TableName)
            };
            cmd.Parameters.AddWithValue("@guid", guid);
            object json = cmd.ExecuteScalar();
            cmd.Dispose();
            return json == null ? null : JsonConvert.DeserializeObject<SwitchInfo>(Convert.ToString(json));
        }

        /// <summary>
        /// Closes the shared connection; the next member that needs it opens it again.
        /// </summary>
        public static void ConnectionClose()
        {
            ConnectionClose(_SqlConn);
            _SqlConn = null;
        }

        /// <summary>
        /// Any exception while disposing is ignored.
        /// </summary>
        public static void ConnectionClose(SQLiteConnection conn)
        {
            try
            {
                conn.Dispose();
            }
            catch
            {

            }
        }

        #endregion

        /// <summary>
        /// The caller has deleted every result already; an Administrator or higher reset also
        /// gives the freed pages back to the file system.
        /// </summary>
        public static void FactoryReset(Roles role)
        {
            if (role >= Roles.Administrator)
            {
                SQLiteHelper.Execute(SqlConn, "VACUUM");
            }
        }
    }
}
