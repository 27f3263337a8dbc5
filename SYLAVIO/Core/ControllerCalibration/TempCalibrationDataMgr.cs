/*
 * Stores calibration records in one SQLite table, one row per Guid. Every public method takes the
 * shared lock, opens a fresh connection through Open, runs one statement and disposes the
 * connection. Open makes the file and the table when they are absent. Writes go through
 * UpdateOtherCalDataInfo as an insert-or-replace keyed by Id. Reads go through Read, which returns
 * all rows in rowid order or the single row matching an Id.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;

namespace SYLAVIO.Core.ControllerCalibration
{
    /// <summary>
    /// The controller's calibration records (the calibration periods): the factory record and one
    /// for each user calibration, in TempCalibrationData.db of the profiles folder.
    /// </summary>
    public static class TempCalibrationDataMgr
    {
        /// <summary>
        /// Serialises every database access in this process, so no two calls here work on the file
        /// at once.
        /// </summary>
        private static readonly object sync = new object();

        /// <summary>
        /// Built on each use, so it follows the current value of FilePath.Profiles.
        /// </summary>
        private static string DBSource
        {
            get { return Path.Combine(FilePath.Profiles, "TempCalibrationData.db"); }
        }

        /// <summary>
        /// FailIfMissing=false creates the file on first use and CREATE TABLE IF NOT EXISTS makes
        /// the table, so no setup call is needed; the caller owns the returned open connection and
        /// must dispose it.
        /// </summary>
        private static SQLiteConnection Open()
        {
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + DBSource + ";FailIfMissing=false");
            conn.Open();
            using (SQLiteCommand cmd = new SQLiteCommand("CREATE TABLE IF NOT EXISTS CalibrationData (Id VARCHAR(36) PRIMARY KEY, DataType INTEGER, Name VARCHAR(30), Operator VARCHAR(30), Note VARCHAR(60), CalibrateDate DATETIME, IndicationData BLOB, IndicationShowData BLOB, TempFieldData BLOB)", conn))
                cmd.ExecuteNonQuery();
            return conn;
        }

        /// <summary>
        /// Writes the record over the one with the given id (made if there is none).
        /// </summary>
        public static void UpdateOtherCalDataInfo(CalibrationDataInfo info, Guid id)
        {
            lock (sync)
                using (SQLiteConnection conn = Open())
                using (SQLiteCommand cmd = new SQLiteCommand("INSERT OR REPLACE INTO CalibrationData VALUES (@Id, @DataType, @Name, @Operator, @Note, @CalibrateDate, @IndicationData, @IndicationShowData, @TempFieldData)", conn))
                {
                    // Id is the primary key, so a second write with the same Guid replaces the
                    // row; SQLite's replace deletes and reinserts it, giving it a new rowid and
                    // moving it to the end of the read order.
                    cmd.Parameters.AddWithValue("@Id", id.ToString());
                    cmd.Parameters.AddWithValue("@DataType", (int)info.DataType);
                    // Null texts and arrays are stored as empty values, so Read's GetString never
                    // meets a null in rows written here.
                    cmd.Parameters.AddWithValue("@Name", info.Name ?? string.Empty);
                    cmd.Parameters.AddWithValue("@Operator", info.Operator ?? string.Empty);
                    cmd.Parameters.AddWithValue("@Note", info.Note ?? string.Empty);
                    // Stored as invariant text to the second; fractions of a second are lost on
                    // the round trip.
                    cmd.Parameters.AddWithValue("@CalibrateDate", info.CalibrateDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    cmd.Parameters.AddWithValue("@IndicationData", info.IndicationData ?? new byte[0]);
                    cmd.Parameters.AddWithValue("@IndicationShowData", info.IndicationShowData ?? new byte[0]);
                    cmd.Parameters.AddWithValue("@TempFieldData", info.TempFieldData ?? new byte[0]);
                    cmd.ExecuteNonQuery();
                }
        }

        /// <summary>
        /// Adds a record under its own id; gives its row.
        /// </summary>
        public static int AddCalDataInfo(CalibrationDataInfo info)
        {
            UpdateOtherCalDataInfo(info, info.Id);
            lock (sync)
                using (SQLiteConnection conn = Open())
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT rowid FROM CalibrationData WHERE Id = @Id", conn))
                {
                    cmd.Parameters.AddWithValue("@Id", info.Id.ToString());
                    // The rowid of the row just written; ExecuteScalar gives it as a long,
                    // narrowed here to an int.
                    return Convert.ToInt32(cmd.ExecuteScalar());
                }
        }

        public static int GetTotalCount()
        {
            lock (sync)
                using (SQLiteConnection conn = Open())
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*) FROM CalibrationData", conn))
                    return Convert.ToInt32(cmd.ExecuteScalar());
        }

        public static List<CalibrationHeader> GetCalibrationDataHeaders()
        {
            List<CalibrationHeader> headers = new List<CalibrationHeader>();
            // Reads every full record, blobs included, and keeps each one as a header, in rowid
            // order.
            foreach (CalibrationDataInfo info in Read(null))
                headers.Add(info);
            return headers;
        }

        /// <summary>
        /// The record with the id; null if there is none.
        /// </summary>
        public static CalibrationDataInfo GetCalDataInfo(Guid id)
        {
            List<CalibrationDataInfo> infos = Read(id);
            return infos.Count > 0 ? infos[0] : null;
        }

        private static List<CalibrationDataInfo> Read(Guid? id)
        {
            List<CalibrationDataInfo> infos = new List<CalibrationDataInfo>();
            lock (sync)
                using (SQLiteConnection conn = Open())
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT Id, DataType, Name, Operator, Note, CalibrateDate, IndicationData, IndicationShowData, TempFieldData FROM CalibrationData" +
                    (id.HasValue ? " WHERE Id = @Id" : " ORDER BY rowid"), conn))
                {
                    if (id.HasValue)
                        cmd.Parameters.AddWithValue("@Id", id.Value.ToString());
                    // Column indexes follow the SELECT list, but the constructor takes the three
                    // blobs before the date, so column 5 is passed last. The date goes through
                    // invariant text, so it parses whether the provider returns a string or a
                    // DateTime.
                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                        while (reader.Read())
                            infos.Add(new CalibrationDataInfo(new Guid(reader.GetString(0)), (DataType)reader.GetInt32(1),
                                reader.GetString(2), reader.GetString(3), reader.GetString(4), reader[6] as byte[], reader[7] as byte[],
                                reader[8] as byte[], DateTime.Parse(Convert.ToString(reader[5], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)));
                }
            return infos;
        }
    }
}
