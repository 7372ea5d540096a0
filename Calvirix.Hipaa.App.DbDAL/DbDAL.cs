/*
 * Inserts one row and returns its new identity. Insert builds the statement text from the field
 * list, binds each field as a typed parameter named after it, and runs both on the connection and
 * transaction held in DbCtx, so the row commits or rolls back with that transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Calvirix.Hipaa.App.DbDAL
{
    /// <summary>
    /// Carries the connection and transaction that every command here joins.
    /// </summary>
    public class DbCtx
    {
        public SqlConnection con { get; set; }
        public SqlTransaction txn { get; set; }
        public DbCtx(SqlConnection c, SqlTransaction t)
        {
            con = c;
            txn = t;
        }
        public DbCtx(SqlConnection c)
        {
            con = c;
        }
    }
    public static class DAL
    {
        /// <summary>
        /// prefix all input fields parameters with @ for sql injection preventation
        /// insert sql string shall return
        /// inserted id is in the return value
        /// </summary>
        public static int Insert(string table, List<DbField> fields, DbCtx ctx)
        {
            SqlCommand cmd = new SqlCommand(buildSqlInsertString(table, fields), ctx.con, ctx.txn);
            foreach (var v in fields) {
                SqlParameter p = new SqlParameter("@" + v.Name, v.Value);
                p.IsNullable = v.IsNullable;
                p.SqlDbType = v.FieldType;
                cmd.Parameters.Add(p);
            }
            // SCOPE_IDENTITY comes back as a decimal, so it is converted to int.
            return Convert.ToInt32(cmd.ExecuteScalar());
        }
        private static string buildSqlInsertString(string table, List<DbField> fields)
        {
            var sbCols = new StringBuilder("(");
            var sbValues = new StringBuilder("(");
            foreach (var v in fields) {
                sbCols.Append("[" + v.Name + "],");
                sbValues.Append("@" + v.Name + ",");
            }
            sbCols.Remove(sbCols.Length - 1, 1);
            sbCols.Append(")");
            sbValues.Remove(sbValues.Length - 1, 1);
            sbValues.Append(")");
            return "Insert Into " + table + " " + sbCols.ToString() + " values " + sbValues.ToString() + ";SELECT SCOPE_IDENTITY()";
        }
    }
}
