/*
 * Stores power-quality test records in a SQLite file under the profiles folder and reads them
 * back. Each row keeps a few header columns for list pages plus the whole PowerInfo serialized
 * with protobuf-net in binaryData. LoadHeadPage builds light records from the columns, while
 * LoadInfo restores full ones from the blob. Public methods without a connection argument go
 * through the static SqlConn, which InitializeDatabase opens before creating the table. The static
 * constructor runs that once and closes the connection again, and the getter reopens it on the
 * next use after ConnectionClose.
 */
using ProtoBuf;
using SYLAVIO.Core;
using SYLAVIO.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Text;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Data.SQLite;

namespace SYLAVIO.Apps.PowerQuality
{
    public class PowerQualityDataManager
    {
        internal static readonly string PROFILES_PATH = string.Format("{0}\\Applications\\PowerQuality", FilePath.Profiles);
        /// <summary>
        /// The photo folder lives inside the PowerQuality profile folder, so creating it also
        /// creates the parent.
        /// </summary>
        internal static readonly string PROFILES_PHOTO_PATH = string.Format("{0}\\PowerQualityPhoto", PROFILES_PATH);
        internal static readonly string DBSource = $"{PROFILES_PATH}\\PowerQualityTest.db";

        internal static readonly string TableName = "PowerInfo_V1";//表名


        #region Database
        static SQLiteConnection _SqlConn;
        public static SQLiteConnection SqlConn 
        {
            get
            {
                // ConnectionClose() clears the field, so the next use opens the database again.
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
        /// Ensures the folders, the database file and the table exist before any other member is
        /// used, then releases the file until a caller needs it.
        /// </summary>
        static PowerQualityDataManager()
        {
            InitializeDatabase();
            ConnectionClose();
        }

        /// <summary>
        /// 判断数据库文件是否存在，不存在时自动创建
        /// </summary>
        public static void InitializeDatabase()
        {
            if (!Directory.Exists(PROFILES_PHOTO_PATH))
            {
                Directory.CreateDirectory(PROFILES_PHOTO_PATH);
            }
            if (!File.Exists(DBSource))
            {
                if (!Directory.Exists(PROFILES_PATH))
                    Directory.CreateDirectory(PROFILES_PATH);
                SQLiteConnection.CreateFile(DBSource);
            }
            // Assigning through the setter and then reading SqlConn does not recurse, because the
            // getter now finds the field set.
            SqlConn = new SQLiteConnection($"Data Source={DBSource};Pooling=true;FailIfMissing=false");
            SqlConn.Open();
            // The column set here must match the keys GetPowerInfoKeyValues produces. The column
            // is Notes, while the property is Note.
            SQLiteCommand cmd = new SQLiteCommand
            {
                Connection = SqlConn,
                CommandText = $"CREATE TABLE IF NOT EXISTS {TableName} (Guid VARCHAR(30) PRIMARY KEY, Name VARCHAR(30), Operator VARCHAR(30),Notes VARCHAR(30), StartTime DATETIME, IsPassed BOOL, binaryData BLOB);"
            };
            cmd.ExecuteNonQuery();
        }

        #region
        public static int GetCount()
        {
            return GetCount(SqlConn);
        }

        public static int GetCount(SQLiteConnection conn)
        {
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(conn, $"SELECT COUNT(*) FROM {TableName}"));
        }
        #endregion

        public static void AddPowerInfo(PowerInfo info)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
            {
                // An insert needs the full column set including Guid, hence isUpdate is false.
                SQLiteHelper.Insert(cmd, TableName, GetPowerInfoKeyValues(info, false));
            }
        }

        public static void UpdatePowerInfo(PowerInfo info)
        {
            // The Guid identifies the row. It is excluded from the SET values and used only as the
            // WHERE filter.
            Dictionary<string, object> where = new Dictionary<string, object>();
            where.Add("Guid", info.Guid);
            using (SQLiteCommand cmd = new SQLiteCommand(SqlConn))
            {
                SQLiteHelper.Update(cmd, TableName, GetPowerInfoKeyValues(info, true), where);
            }
        }

        private static Dictionary<string, object> GetPowerInfoKeyValues(PowerInfo info, bool isUpdate)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!isUpdate)
            {
                values.Add("Guid", info.Guid);
            }
            values.Add("Name", info.Name);
            values.Add("Operator", info.Operator);
            values.Add("Notes", info.Note);
            // The start time is stored as text in a fixed 24-hour format that does not depend on
            // the current culture.
            values.Add("StartTime", info.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));

            // The blob holds every tagged property, including both sample lists, the configuration
            // and the image path. IsPassed has no tag, so it is stored beside the blob as its own
            // column, evaluated at save time.
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize<PowerInfo>(ms, info);
            values.Add("IsPassed", info.IsPassed);
            values.Add("binaryData", ms.ToArray());
            ms.Close();
            ms.Dispose();
            return values;
        }

        /// <summary>
        /// Writes 4 bytes per float through IBitConverter, using the same flag that
        /// BytesToListFloat reads with, so the two methods are inverses.
        /// </summary>
        private static byte[] ListFloatGetBytes(List<float> data)
        {
            List<byte> result = new List<byte>();
            foreach (var item in data)
            {
                result.AddRange(IBitConverter.GetBytes(item, true));
            }
            return result.ToArray();
        }

        private static List<float> BytesToListFloat(byte[] datas)
        {
            List<float> r = new List<float>();
            // A length that is not a multiple of 4 yields an empty list rather than a partial one.
            // For example, 10 bytes return nothing and 8 bytes return two values.
            if (datas.Length % 4 != 0)
            {
                return r;
            }
            for (int i = 0; i < datas.Length / 4; i++)
            {
                r.Add(IBitConverter.ToSingle(datas, i * 4, true));
            }
            return r;
        }

        public static void DeleteInfo(string id)
        {
            DeleteInfo(SqlConn, id);
        }

        public static void DeleteInfo(SQLiteConnection conn, string id)
        {
            // For an unknown id, LoadInfo returns an empty record whose ScreenImagePath is null.
            // File.Exists(null) is false, so only the row delete runs, and it matches nothing.
            PowerInfo info = LoadInfo(conn, id);
            if(File.Exists(info.ScreenImagePath))
            {
                File.Delete(info.ScreenImagePath);
            }
            SQLiteCommand cmd = new SQLiteCommand
            {
                Connection = conn,
                CommandText = $"DELETE FROM {TableName} WHERE Guid=@guid;"
            };
            cmd.Parameters.AddWithValue("@guid", id);
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }


        public static DataSet GetPage(SQLiteConnection conn, string tableName, string columns, int offset, int count)
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Rows come newest-inserted first by rowid, so an offset of 20 with a count of 10
            // returns the 21st to 30th most recent rows. The column list and the table name are
            // placed into the SQL text as given.
            stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM {1} order by rowid desc limit {2} offset {3}", columns, tableName, count, offset);

            DataSet dataSet = SQLiteHelper.ExecuteDataSet(conn, stringBuilder.ToString());
            return dataSet;
        }

        public static List<PowerInfo> LoadHeadPage(int offsetIndex, int count)
        {
            return LoadHeadPage(SqlConn, offsetIndex, count);
        }

        public static List<PowerInfo> LoadHeadPage(SQLiteConnection conn, int offsetIndex, int count)
        {
            // Only header columns are read and the blob is skipped. The returned records therefore
            // have null sample lists and a null TestConfig, and their IsPassed getter falls back
            // to the stored column value.
            DataSet dataSet = GetPage(conn, TableName, "Guid, Name, Operator, Notes, StartTime, IsPassed", offsetIndex, count);
            List<PowerInfo> list = new List<PowerInfo>(dataSet.Tables[0].Rows.Count);
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                PowerInfo item = new PowerInfo
                {
                    Guid = Convert.ToString(row["Guid"]),
                    Name = Convert.ToString(row["Name"]),
                    Operator = Convert.ToString(row["Operator"]),
                    Note = Convert.ToString(row["Notes"]),
                    StartTime = Convert.ToDateTime(row["StartTime"]),
                    IsPassed = Convert.ToBoolean(row["IsPassed"])
                };
                list.Add(item);
            }
            return list;
        }

        private static Stream GetStream(SQLiteDataReader reader, int columnIndx)
        {
            // Copies the BLOB in 256-byte chunks until GetBytes returns 0. For example, a 600-byte
            // field is read as 256, 256 and 88 bytes.
            const int CHUNK_SIZE = 256;
            byte[] buffer = new byte[CHUNK_SIZE];
            long bytesRead;
            long fieldOffset = 0;
            MemoryStream ms = new MemoryStream();
            while ((bytesRead = reader.GetBytes(columnIndx, fieldOffset, buffer, 0, buffer.Length)) > 0)
            {
                ms.Write(buffer, 0, (int)bytesRead);
                fieldOffset += bytesRead;
            }
            ms.Position = 0; // reset position before returning the stream
            return ms;
        }

        public static PowerInfo LoadInfo(string guid)
        {
            return LoadInfo(SqlConn, guid);
        }

        public static PowerInfo LoadInfo(SQLiteConnection conn, string guid)
        {
            PowerInfo info = new PowerInfo();
            SQLiteCommand cmd = new SQLiteCommand
            {
                Connection = conn,
                CommandText = $"SELECT binaryData FROM {TableName} WHERE Guid=@guid;"
            };
            cmd.Parameters.AddWithValue("@guid", guid);
            SQLiteDataReader reader = cmd.ExecuteReader();
            // Guid is the primary key, so at most one row matches. When none matches, or
            // deserialization throws, the fresh empty PowerInfo is returned, never null.
            while (reader.Read())
            {
                Stream stream = null;
                try
                {
                    stream = GetStream(reader, reader.GetOrdinal("binaryData"));
                    info = Serializer.Deserialize<PowerInfo>(stream);
                }
                catch
                {

                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                        stream.Dispose();
                    }
                }
            }
            reader.Dispose();
            cmd.Dispose();
            return info;
        }

        public static void ConnectionClose()
        {
            ConnectionClose(SqlConn);
            // The overload below only disposes the connection, so clearing the field here is what
            // makes the SqlConn getter reopen it later. If the field is already null, reading
            // SqlConn first opens the database and this call then closes it.
            _SqlConn = null;
        }

        public static void ConnectionClose(SQLiteConnection conn)
        {
            try
            {
                conn.Dispose();
            }
            catch
            {

            }
            finally
            {
                // This only clears the local parameter, and the caller's reference is unchanged.
                conn = null;
            }
        }
        #endregion

        public static void FactoryReset(Roles role)
        {
            // The check compares enum values, so every role ordered at or above Administrator may
            // reset.
            if (role >= Roles.Administrator)
            {
                if (Directory.Exists(PROFILES_PHOTO_PATH))
                {
                    Directory.Delete(PROFILES_PHOTO_PATH, true);
                }
                // The table is created again, empty, the next time InitializeDatabase runs its
                // CREATE TABLE IF NOT EXISTS. VACUUM then shrinks the file after the drop.
                SQLiteHelper.DropTable(SqlConn, TableName);
                SQLiteHelper.Execute(SqlConn, "VACUUM");
            }
        }
    }
}
