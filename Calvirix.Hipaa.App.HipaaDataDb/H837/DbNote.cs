/*
 * Writes one quote code as a note row under a parent record. The caller picks both the table and
 * the column that holds the parent key, so this one method can fill either note table.
 */
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using System;
using System.Data;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837 {
	class DbNote {
		public int ID { get; set; }
		public int ClaimID { get; set; }
		public string RefCode { get; set; }
		public string Description { get; set; }

		/// <param name="table">Notes or PatientNotes</param>
		/// <param name="ParentIdField">ClaimID or PatientID</param>
		/// <param name="ParentID">ClaimID or PatientID</param>
		internal static int Post(string table, string ParentIdField, int ParentID, QuoteCode note, DbCtx ctx) {
			// A null note writes nothing and returns 0 in place of a row ID.
			if (note == null) return 0;

			var dbFields = new System.Collections.Generic.List<DbField>();

			dbFields.Add(new DbField(ParentIdField, ParentID, SqlDbType.Int, false));
			dbFields.Add(new DbField("RefCode", note.Qualifier, SqlDbType.Char, false));
			dbFields.Add(new DbField("Description", note.Code, SqlDbType.VarChar, true));
            return DAL.Insert(table, dbFields, ctx);
        }
	}
}
