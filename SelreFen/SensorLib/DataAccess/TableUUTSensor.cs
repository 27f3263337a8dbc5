/*
 * Stores temperature sensor records in the SQLite table UUTSensor. Each row holds the sensor's
 * Guid text, its SensorType as an integer and the whole object as JSON. The static constructor
 * creates the folder and the table before any member runs, and every method opens and disposes its
 * own connection. Reads go through GetSensorInfo, which loads every row in insertion order and
 * builds the class that each row's Type column selects. The counting, search and paging methods
 * filter that list in memory rather than in SQL.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SelreFen.Data.SQLite;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using SYLAVIO.Core;

namespace SelreFen.SensorLib.DataAccess
{
    /// <summary>
    /// The table of user sensors (units under test) in the sensor library database. Each row
    /// keeps the sensor's id and kind, and the whole record as JSON.
    /// </summary>
    public static class TableUUTSensor
    {
        /// <summary>
        /// Static field initializers run before the static constructor body, so the path is set
        /// when the constructor uses it.
        /// </summary>
        public static readonly string DBSource = Path.Combine(Path.Combine(FilePath.Profiles, "SensorLib"), "SensorLib.db");

        /// <summary>
        /// Creates the database and the table on first use.
        /// </summary>
        static TableUUTSensor()
        {
            // The connection creates the database file but not its folder, so the folder is
            // created first; this does nothing when the folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(DBSource));
            using (SQLiteConnection conn = Open())
            {
                // IF NOT EXISTS keeps the existing rows on every later start.
                SQLiteHelper.Execute(conn, "CREATE TABLE IF NOT EXISTS UUTSensor (Id VARCHAR(36) PRIMARY KEY, Type INTEGER, Data TEXT)");
            }
        }

        private static SQLiteConnection Open()
        {
            // The caller owns the open connection and disposes it.
            SQLiteConnection conn = new SQLiteConnection(string.Format("Data Source={0}", DBSource));
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Every stored sensor, in the order stored.
        /// </summary>
        public static List<TemperatureSensorInfo> GetSensorInfo()
        {
            List<TemperatureSensorInfo> infos = new List<TemperatureSensorInfo>();
            using (SQLiteConnection conn = Open())
            using (SQLiteCommand cmd = new SQLiteCommand("SELECT Type, Data FROM UUTSensor ORDER BY rowid", conn))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                // New rows get a rowid above every existing one, and an UPDATE keeps a row's
                // rowid, so the order, and with it each page, survives edits.
                while (reader.Read())
                    infos.Add(Deserialize((SensorType)reader.GetInt32(0), reader.GetString(1)));
            }
            return infos;
        }

        /// <summary>
        /// The sensor with this id, as the class of its kind (e.g. RTDCVDSensor), or null.
        /// </summary>
        public static TemperatureSensorInfo GetSensor(Guid id)
        {
            using (SQLiteConnection conn = Open())
            using (SQLiteCommand cmd = new SQLiteCommand("SELECT Type, Data FROM UUTSensor WHERE Id = @Id", conn))
            {
                // Guid.ToString() gives the lower-case hyphenated form, the same form AddSensor
                // writes, so the text comparison finds the row.
                cmd.Parameters.AddWithValue("@Id", id.ToString());
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                    return reader.Read() ? Deserialize((SensorType)reader.GetInt32(0), reader.GetString(1)) : null;
            }
        }

        public static void AddSensor(TemperatureSensorInfo info)
        {
            using (SQLiteConnection conn = Open())
            using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO UUTSensor (Id, Type, Data) VALUES (@Id, @Type, @Data)", conn))
            {
                cmd.Parameters.AddWithValue("@Id", info.Id.ToString());
                // Type is stored outside the JSON so a reader can pick the class before parsing
                // the data.
                cmd.Parameters.AddWithValue("@Type", (int)info.Type);
                cmd.Parameters.AddWithValue("@Data", JsonConvert.SerializeObject(info));
                // Adding the same Id twice breaks the primary key, and the insert throws.
                cmd.ExecuteNonQuery();
            }
        }

        internal static TemperatureSensorInfo Deserialize(SensorType type, string data)
        {
            // The kind names differ from the class names (RTDCurve reads as RTDSensor), so the
            // mapping is spelled out. Kinds not listed read as TemperatureSensorInfo.
            switch (type)
            {
                case SensorType.RTDCVD:
                    return JsonConvert.DeserializeObject<RTDCVDSensor>(data);
                case SensorType.RTDCurve:
                    return JsonConvert.DeserializeObject<RTDSensor>(data);
                case SensorType.ULNTCSL:
                    return JsonConvert.DeserializeObject<NTCSensor>(data);
                case SensorType.SteinhartHart2:
                    return JsonConvert.DeserializeObject<NTC_SH2Sensor>(data);
                case SensorType.WZPRTS:
                    return JsonConvert.DeserializeObject<SPRTSensor>(data);
                default:
                    return JsonConvert.DeserializeObject<TemperatureSensorInfo>(data);
            }
        }
    
        public static void UpdateSensor(TemperatureSensorInfo info)
        {
            using (SQLiteConnection conn = Open())
            using (SQLiteCommand cmd = new SQLiteCommand("UPDATE UUTSensor SET Type = @Type, Data = @Data WHERE Id = @Id", conn))
            {
                // With no row for this Id nothing changes and no error is raised. Type is
                // rewritten too, so a changed kind reads back as its new class.
                cmd.Parameters.AddWithValue("@Id", info.Id.ToString());
                cmd.Parameters.AddWithValue("@Type", (int)info.Type);
                cmd.Parameters.AddWithValue("@Data", JsonConvert.SerializeObject(info));
                cmd.ExecuteNonQuery();
            }
        }

        public static void DeleteSensors(string[] ids)
        {
            using (SQLiteConnection conn = Open())
            {
                foreach (string id in ids)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM UUTSensor WHERE Id = @Id", conn))
                    {
                        // Each id is trimmed and reformatted through Guid, so braces or upper case
                        // still match the stored text. A malformed id throws, and the ids before
                        // it stay deleted.
                        cmd.Parameters.AddWithValue("@Id", new Guid(id.Trim()).ToString());
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// The sensor of this kind with this name and serial number, a smart (read-only) one or
        /// not; null if none.
        /// </summary>
        public static TemperatureSensorInfo GetSensor(string name, string sn, SensorType type, bool isReadOnly)
        {
            // Loads every row; the first match in stored order is returned, and names and serial
            // numbers are compared case-sensitively.
            return GetSensorInfo().FirstOrDefault(x => x.Name == name && x.SN == sn && x.Type == type && x.IsReadOnly == isReadOnly);
        }

        public static int GetTotalCount()
        {
            // Counts by loading and deserializing every row.
            return GetSensorInfo().Count;
        }

        public static int GetTotalCount(SensorType type, bool isReadOnly)
        {
            return GetTotalCount(new List<SensorType> { type }, isReadOnly);
        }

        /// <summary>
        /// The number of sensors of these kinds that are smart (isReadOnly) or not.
        /// </summary>
        public static int GetTotalCount(List<SensorType> types, bool isReadOnly)
        {
            // An empty list of kinds gives 0.
            return GetSensorInfo().Count(x => types.Contains(x.Type) && x.IsReadOnly == isReadOnly);
        }

        /// <summary>
        /// The headers of the sensors at the indexes start..end (from 0, both included).
        /// </summary>
        public static List<SensorHeader> LoadSensorHeaders(int start, int end)
        {
            return Page(GetSensorInfo(), start, end);
        }

        public static List<SensorHeader> LoadSensorHeaders(SensorType type, bool isReadOnly, int start, int end)
        {
            return LoadSensorHeaders(new List<SensorType> { type }, isReadOnly, start, end);
        }

        public static List<SensorHeader> LoadSensorHeaders(List<SensorType> types, bool isReadOnly, int start, int end)
        {
            return Page(GetSensorInfo().Where(x => types.Contains(x.Type) && x.IsReadOnly == isReadOnly), start, end);
        }

        public static List<SensorHeader> LoadSensorHeaders(SearchCondition condition)
        {
            // Not paged: every stored sensor that the condition accepts is returned.
            return GetSensorInfo().Where(condition.IsMatch).Select(SensorHeader.Of).ToList();
        }

        private static List<SensorHeader> Page(IEnumerable<TemperatureSensorInfo> infos, int start, int end)
        {
            // A negative start counts as 0, and Take gets end - start + 1. Start 10 and end 19
            // give ten headers; an end below start gives none; an end past the last row stops at
            // the last row.
            return infos.Skip(Math.Max(0, start)).Take(Math.Max(0, end - Math.Max(0, start) + 1)).Select(SensorHeader.Of).ToList();
        }
    }
}
