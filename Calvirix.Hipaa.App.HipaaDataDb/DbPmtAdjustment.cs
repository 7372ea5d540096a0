/*
 * Writes payment adjustments. Post adds one LineAdjustments row per item, each tied to the given
 * AdjudicationID. PostServiceLineAdjustment adds one PmtAdjustments row from the adjustment's
 * reflected properties plus its ServiceLinePmtID.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
	class DbPmtAdjustment
	{
		/// <summary>
		/// An empty list inserts nothing, and a null list throws when the loop starts. Each row is
		/// inserted separately through the same ctx.
		/// </summary>
		internal static void Post(int AdjudicationID, List<Calvirix.Hipaa.Data.PmtAdjustment> adjustments, DbCtx ctx)
		{
			foreach (var adj in adjustments)
			{
				var fields = new List<Calvirix.Hipaa.App.DbDAL.DbField>();

				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("AdjudicationID", AdjudicationID, SqlDbType.Int, false));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Group", adj.GroupCode, SqlDbType.VarChar, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Reason", adj.ReasonCode, SqlDbType.VarChar, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Amount", adj.Amount, SqlDbType.VarChar, true));

				DAL.Insert("LineAdjustments", fields, ctx);
			}
		}

		/// <summary>
		/// An 835 service line payment's adjustment (CAS).
		/// </summary>
		internal static void PostServiceLineAdjustment(Calvirix.Hipaa.Data.PmtAdjustment adj, int ServiceLinePmtID, DbCtx ctx)
		{
			var fields = ClassRefection.GetProperties(adj);
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("ServiceLinePmtID", ServiceLinePmtID, SqlDbType.Int, false));

			DAL.Insert("PmtAdjustments", fields, ctx);
		}
	}
}
