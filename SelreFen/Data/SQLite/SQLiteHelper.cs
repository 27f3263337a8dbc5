using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;

namespace SelreFen.Data.SQLite
{
    /// <summary>
    /// Small helpers over System.Data.SQLite. Values always travel as parameters; table and column
    /// names come from the calling code.
    /// </summary>
    public static class SQLiteHelper
    {
        public static object ExecuteScalar(SQLiteConnection conn, string sql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                return cmd.ExecuteScalar();
            }
        }

        public static int Execute(SQLiteConnection conn, string sql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Fills a DataSet from a query; the parameters may be left out or null.
        /// </summary>
        public static DataSet ExecuteDataSet(SQLiteConnection conn, string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                if (parameters != null)
                    cmd.Parameters.AddRange(parameters);
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
                {
                    DataSet ds = new DataSet();
                    adapter.Fill(ds);
                    return ds;
                }
            }
        }

        public static void DropTable(SQLiteConnection conn, string table)
        {
            Execute(conn, string.Format("DROP TABLE IF EXISTS {0}", table));
        }

        /// <summary>
        /// INSERT INTO table (k1, k2) VALUES (@k1, @k2) on the command's connection.
        /// </summary>
        public static int Insert(SQLiteCommand cmd, string table, Dictionary<string, object> values)
        {
            StringBuilder names = new StringBuilder();
            StringBuilder marks = new StringBuilder();
            cmd.Parameters.Clear();
            foreach (KeyValuePair<string, object> pair in values)
            {
                if (names.Length > 0)
                {
                    names.Append(", ");
                    marks.Append(", ");
                }
                names.Append(pair.Key);
                marks.Append("@").Append(pair.Key);
                cmd.Parameters.AddWithValue("@" + pair.Key, pair.Value ?? DBNull.Value);
            }
            cmd.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table, names, marks);
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// UPDATE table SET k1=@k1 WHERE w1=@w_w1 AND ...; the WHERE parameters have their own
        /// names, so a column may be set and matched at once.
        /// </summary>
        public static int Update(SQLiteCommand cmd, string table, Dictionary<string, object> values, Dictionary<string, object> where)
        {
            StringBuilder sets = new StringBuilder();
            StringBuilder conditions = new StringBuilder();
            cmd.Parameters.Clear();
            foreach (KeyValuePair<string, object> pair in values)
            {
                if (sets.Length > 0)
                    sets.Append(", ");
                sets.AppendFormat("{0}=@{0}", pair.Key);
                cmd.Parameters.AddWithValue("@" + pair.Key, pair.Value ?? DBNull.Value);
            }
            foreach (KeyValuePair<string, object> pair in where)
            {
                if (conditions.Length > 0)
                    conditions.Append(" AND ");
                conditions.AppendFormat("{0}=@w_{0}", pair.Key);
                cmd.Parameters.AddWithValue("@w_" + pair.Key, pair.Value ?? DBNull.Value);
            }
            cmd.CommandText = string.Format("UPDATE {0} SET {1}{2}", table, sets,
                conditions.Length > 0 ? " WHERE " + conditions : string.Empty);
            return cmd.ExecuteNonQuery();
        }
    }
}
