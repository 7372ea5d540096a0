/*
 * Writes a claim payment group and everything under it through one DbCtx, inserting each parent
 * first so that the ID DAL.Insert returns can fill its children's parent-ID column.
 */
using System.Collections.Generic;
using System.Data;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
	static class DbClaimPmtGroup
	{
		#region Insert
		/// <summary>
		/// Posts the group (LX), its claim payments, their names and their service line payments.
		/// </summary>
		internal static int Post(ClaimPmtGroup group, int Edi835ID, DbCtx ctx)
		{
			var fields = ClassRefection.GetProperties<ClaimPmtGroup>(group);
			fields.Add(new DbField("Edi835ID", Edi835ID, SqlDbType.Int, false));
			int nId = DAL.Insert("ClaimPmtGroups", fields, ctx);

			foreach (ClaimPmt claim in group.ClaimPmts)
			{
				fields = ClassRefection.GetProperties<ClaimPmt>(claim);
				fields.Add(new DbField("ClaimPmtGroupID", nId, SqlDbType.Int, false));
				int nClaimId = DAL.Insert("ClaimPmts", fields, ctx);

				foreach (EntityName name in claim.Names)
				{
					fields = ClassRefection.GetProperties<EntityName>(name);
					fields.Add(new DbField("ClaimPmtID", nClaimId, SqlDbType.Int, false));
					// IDQualifier and IDCode are read from the nested IdCode object, so
					// name.IdCode must not be null here.
					fields.Add(new DbField("IDQualifier", name.IdCode.Qualifier, SqlDbType.VarChar, true));
					fields.Add(new DbField("IDCode", name.IdCode.Code, SqlDbType.VarChar, true));
					DAL.Insert("EntityNames", fields, ctx);
				}

				foreach (ServiceLinePmt line in claim.ServiceLinePmts)
					DbServiceLinePmt.Post(line, nClaimId, ctx);
			}

			// Only the group's ID is returned; the claim payment IDs serve just as parent keys
			// inside the loop.
			return nId;
		}
		#endregion Insert
	}
}
