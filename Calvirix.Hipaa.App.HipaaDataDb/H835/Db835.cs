/*
 * Writes one parsed 835 remittance in a fixed order. Payer and payee rows go in first, then the
 * Edi835 row carrying their IDs and the group's GSId. Each claim payment group and provider-level
 * adjustment is then keyed to the new Edi835 ID.
 */
using System.Data;
using System.Data.SqlClient;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
	static class Db835
	{
		#region Insert
		internal static int Post(C835 c835, int GSId, DbCtx ctx)
		{
			Validate(c835);

			int? nPayerID = DbPayer.Post(c835.Payer, ctx);
			int? nPayeeID = DbPayee.Post(c835.Payee, ctx);

			var fields = ClassRefection.GetProperties<C835>(c835);
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("GSId", GSId, SqlDbType.Int, false));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("TSSegmentCount", c835.TSSegmentCount, SqlDbType.Int, false));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("PayerId", nPayerID, SqlDbType.Int, false));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("PayeeId", nPayeeID, SqlDbType.Int, false));

			int nId = DAL.Insert("Edi835", fields, ctx);
			// ClaimPmtGroups and ProviderLevelAdjustments must be non-null; an empty collection
			// just adds no child rows.
			foreach (var cpg in c835.ClaimPmtGroups)
				DbClaimPmtGroup.Post(cpg, nId, ctx);

			foreach(var adj in c835.ProviderLevelAdjustments)
				DbProviderAdjustment.Post(adj, nId, ctx);

			return nId;
		}

		private static void Validate(C835 c835)
		{
		}
		#endregion Insert
	}
}
