/*
 * Stores and reads EDI functional group (GS) headers. Post inserts one EdiGS row from a parsed
 * CGS, linked to its interchange through ISAId. The two retrieval methods load rows back into
 * EdiGS objects through DbReflection.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
	public class EdiGS
	{
		public int ID { get; set; }

		public int ISAId { get; set; }
		public string FunctionID { get; set; }
		public string SenderAppCode { get; set; }
		public string ReceiverAppCode { get; set; }
		public string Date { get; set; }
		public string Time { get; set; }
		public string ControlNumber { get; set; }
		public string AgencyCode { get; set; }
		public string Version { get; set; }
		public int TSNo { get; set; }

		public DateTime Created { get; set; }

		/// <summary>
		/// Shared by every retrieval in this class and passed by ref, so whatever DbReflection
		/// keeps there persists across calls.
		/// </summary>
		static List<DbRefField> _DbFields;

		#region Database processing
		internal static int Post(CGS gs, int IsaID, DbCtx ctx)
		{
			Validate(gs);

			var fields = ClassRefection.GetProperties<CGS>(gs);
			// The EdiGS table's foreign key on ISAId requires the EdiISA row to be inserted first.
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("ISAId", IsaID, SqlDbType.Int, false));
			// TSNo takes the transaction set count carried by the group.
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("TSNo", gs.TsCountInGE, SqlDbType.Int, false));

			return DAL.Insert("EdiGS", fields, ctx);
		}

		private static void Validate(CGS gs)
		{
		}
		#endregion Database processing

		#region Retrieval
		public static EdiGS RetrieveOneByID(string ConnectionString, int ID)
		{
			string qry = "Select * From EdiGS where ID=" + ID.ToString();

			return DbReflection.RetrieveOne<EdiGS>(ConnectionString, qry, ref _DbFields);
		}

		public static List<EdiGS> RetrieveManyByISAId(string ConnectionString, int ISAId)
		{
			string qry = "Select * From EdiGS where ISAId=" + ISAId.ToString();

			return DbReflection.RetrieveMany<EdiGS>(ConnectionString, qry, ref _DbFields);
		}
		#endregion Retrieval
	}
}
