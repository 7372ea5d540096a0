/*
 * Counts the rows a query returns by reading them one by one on the caller's connection and
 * transaction.
 */
using Calvirix.Hipaa.App.DbDAL.Properties;
using System.Data.SqlClient;

namespace Calvirix.Hipaa.App.DbDAL
{
    public static class DalSelect
    {
        /// <summary>
        /// this is a duplicate of Calvirix.Hipaa.App.DataAccessLayer.DataAccess.SelectCount, to avoid reference loop in the solution
        /// </summary>
        public static int Select(string sSql, DbCtx ctx) {
            int cnt = 0;
            using (SqlCommand cmd = new SqlCommand(sSql, ctx.con, ctx.txn))
            {
                using (SqlDataReader sdr = cmd.ExecuteReader())
                {
                    if (sdr.HasRows)
                    {
                        // Only the first result set is counted, and an empty result leaves the
                        // count at zero.
                        while (sdr.Read()) { cnt++; }
                    }
                }
            }
            return cnt;
        }
    }
}
