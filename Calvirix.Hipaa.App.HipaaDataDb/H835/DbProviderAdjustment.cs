/*
 * Inserts one provider adjustment's reflected fields plus its parent Edi835ID into
 * ProviderAdjustments and returns what DAL.Insert returns.
 */
using System.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
	static class DbProviderAdjustment
	{
		#region Insert
		internal static int Post(ProviderAdjustment adj, int Edi835ID, DbCtx ctx)
		{
			var fields = ClassRefection.GetProperties<ProviderAdjustment>(adj);
			fields.Add(new DbField("Edi835ID", Edi835ID, SqlDbType.Int, false));

			return DAL.Insert("ProviderAdjustments", fields, ctx);
		}
		#endregion Insert
	}
}
