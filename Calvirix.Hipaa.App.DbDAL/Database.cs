/*
 * Creates a SQL Server database and then its tables. CreateDb sends CREATE DATABASE over the
 * master connection that DbDef derives. CreateTables then runs each table script in list order on
 * a new connection to that database, so CreateDb must run first. Neither step uses a transaction,
 * so a failing script leaves the tables created before it in place.
 */
using System;
using System.Data.SqlClient;
using System.IO;

namespace Calvirix.Hipaa.App.DbDAL
{
    public static class Database
    {
        public static void CreateDb(DbDef def)
        {
            executeSQL(def.ConnectionStringMaster, createSqlDatabase(def));
        }
        public static void CreateTables(DbDef def)
        {
            using (SqlConnection connection = new SqlConnection(def.ConnectionString))
            {
                connection.Open();
                foreach (var sql in def.TableDefs)
                {
                    SqlCommand command = new SqlCommand(sql, connection);
                    command.ExecuteNonQuery();
                }
            }
        }
        private static string createSqlDatabase(DbDef def)
        {
            string str = "";
            if (!string.IsNullOrEmpty(def.DbFile))
            {
                // With DbFolder C:\Data and DbFile Rec, the files are C:\Data\Rec.mdf and
                // C:\Data\Rec_log.ldf; without DbFile the server uses its default locations.
                string mdf = Path.Combine(def.DbFolder, def.DbFile + ".mdf");
                string ldf = Path.Combine(def.DbFolder, def.DbFile + "_log.ldf");
                str = " ON (NAME=" + Quote(def.DbFile) + ", FILENAME=" + Quote(mdf) + ") "
                    + "LOG ON (NAME=" + Quote(def.DbFile + "_log") + ", FILENAME=" + Quote(ldf) + ")";
            }
            return "CREATE DATABASE " + QuoteName(def.DbName) + str;
        }
        /// <summary>
        /// Doubles single quotes, so a'b becomes 'a''b', and null becomes an empty literal.
        /// </summary>
        private static string Quote(string s) { return "'" + (s ?? "").Replace("'", "''") + "'"; }
        /// <summary>
        /// Escapes ], so a]b becomes [a]]b].
        /// </summary>
        private static string QuoteName(string s) { return string.IsNullOrEmpty(s) ? s : "[" + s.Replace("]", "]]") + "]"; }
        private static void executeSQL(string con, string cmd)
        {
            using (SqlConnection connection = new SqlConnection(con))
            {
                connection.Open();
                SqlCommand command = new SqlCommand(cmd, connection);
                command.ExecuteNonQuery();
            }
        }

    }

}
