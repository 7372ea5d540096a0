/*
 * Writes the line-level adjudications of one service line to LineAdjudications, one row per
 * adjudication. The ID of each new row is then passed, together with the ServiceLineAdjudication
 * parent kind, to DbPmtAdjustment.Post, which stores that adjudication's line adjustments.
 */
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data.H837;
using System;
using System.Collections.Generic;
using System.Data;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837 {
    class DbLineAdjudication {
        public string OtherPayerID { get; set; }
        public decimal? PaidAmount { get; set; }
        public string ProcedureCodeQualifier { get; set; }
        public string ProcedureCode { get; set; }
        public string ProcedureCodeModifiers { get; set; }
        public string ProcedureCodeDescription { get; set; }
        public string NUBC { get; set; }
        public double? Quantity { get; set; }
        public int? BundledLineNo { get; set; }
        public DateTime? AdjudicationPaymentDate { get; set; }
        public decimal? RemainingPatientAmount { get; set; }

        /// <summary>
        /// Each adjudication is inserted before its adjustments, because the adjustments need the
        /// new row ID as their parent key.
        /// </summary>
        internal static void Post( int ServiceLineID, List<LineAdjudication> adjudications, DbCtx ctx ) {
            foreach( LineAdjudication adjudication in adjudications ) {

                List<DbField> fields = new List<DbField>();
                fields.Add( new DbField( "ServiceLineID", ServiceLineID, SqlDbType.Int, false ) );
                fields.Add( new DbField( "OtherPayerID", adjudication.OtherPayerID, SqlDbType.VarChar, true ) );
                // The procedure code is split into two columns, ProcCodeQualifier and ProcCode,
                // whose names differ from the matching properties of this class.
                fields.Add( new DbField( "ProcCodeQualifier", adjudication.ProcedureCode.Qualifier, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "ProcCode", adjudication.ProcedureCode.Code, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "PaidAmount", adjudication.PaidAmount, SqlDbType.Decimal, true ) );
                // The remaining patient amount is stored in the PatientAmount column, with
                // SqlDbType.Decimal rather than Money.
                fields.Add( new DbField( "PatientAmount", adjudication.RemainingPatientAmount, SqlDbType.Decimal, true ) ); 
                int Id = DAL.Insert( "LineAdjudications", fields, ctx );

                // DbAdjustmentParentTable.ServiceLineAdjudication tells DbPmtAdjustment that Id
                // refers to a LineAdjudications row.
                DbPmtAdjustment.Post( DbAdjustmentParentTable.ServiceLineAdjudication, Id, adjudication.LineAdjustments, ctx );
            }
        }
    }
}
