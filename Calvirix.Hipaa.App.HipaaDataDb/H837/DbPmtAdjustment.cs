/*
 * Inserts a list of payment adjustments, each tied to a parent record by a parent-table code and
 * that record's ID, so one table holds adjustments for different kinds of parent.
 */
using Calvirix.Hipaa.App.DbDAL;
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using System.Data;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837 {
	public class DbPmtAdjustment {
		public int ID { get; set; }
		public int ParentTable { get; set; }
		public int ParentTableID { get; set; }
		public string GroupCode { get; set; }
		public string ReasonCode { get; set; }
		public decimal? Amount { get; set; }
		public double? Quantity { get; set; }

        public static void Post(DbAdjustmentParentTable ParentTable, int ParentTableID, List<PmtAdjustment> adjustments, DbCtx ctx) {
            // A null list writes nothing, and null entries inside the list are skipped.
            if (adjustments == null) return;
            List<DbField> dbFields;
            foreach (var pmt in adjustments) {
                if (pmt != null) {
                    dbFields = ClassRefection.GetProperties(pmt);
                    // The enum is stored as its underlying integer value.
                    dbFields.Add(new DbField("ParentTable", Convert.ToInt32(ParentTable), SqlDbType.Int, true));
                    dbFields.Add(new DbField("ParentTableID", ParentTableID, SqlDbType.Int, true));
                    DAL.Insert("PmtAdjustments", dbFields, ctx);
                }
            }
        }
	}
}
