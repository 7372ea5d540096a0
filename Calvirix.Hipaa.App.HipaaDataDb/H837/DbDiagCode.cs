/*
 * Writes the diagnosis codes of one claim to the DiagnosticCodes table, one row each, and reads
 * them back by claim ID. Each row takes the claim ID, the code's position, its qualifier and code,
 * and the three parts of its EDI date. The amount, quantity, version, industry code and yes/no
 * values follow. Retrieval shares one static field list with DbReflection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837 {
    public class DbDiagCode {
        /// <summary>
        /// Passed by reference to DbReflection on each retrieval, so whatever it stores is reused
        /// by later calls of this class.
        /// </summary>
        static List<DbRefField> _DbFields;

        public int ID { get; set; }
        /// <summary>
        /// Position of the code within its claim, taken from DiagCode.N and written as SmallInt.
        /// </summary>
        public int nth { get; set; }
        public int ClaimID { get; set; }
        public string Qualifier { get; set; }
        public string Code { get; set; }
        public string DateTimeQualifier { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public decimal? Amount { get; set; }
        public double? Quantity { get; set; }
        public string Version { get; set; }
        public string IndustryCode { get; set; }
        public string YesNo { get; set; }

        /// <summary>
        /// Validate runs over the whole list before any row is inserted. Every row then gets the
        /// same ClaimID, and nothing is returned.
        /// </summary>
        internal static void Post( int ClaimID, List<DiagCode> codes, DbCtx ctx ) {
            Validate( codes );

            List<DbField> fields;
            foreach( DiagCode code in codes ) {
                fields = new List<DbField>();
                fields.Add( new DbField( "ClaimID", ClaimID, SqlDbType.Int, false ) );
                fields.Add( new DbField( "nth", code.N, SqlDbType.SmallInt, false ) );
                fields.Add( new DbField( "Qualifier", code.Qualifier, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "Code", code.Code, SqlDbType.VarChar, true ) );
                // One EdiDate supplies three columns: its Format becomes DateTimeQualifier, Date
                // becomes FromDate, and EndDate becomes ToDate.
                fields.Add( new DbField( "DateTimeQualifier", code.EdiDate.Format, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "FromDate", code.EdiDate.Date, SqlDbType.DateTime, true ) );
                fields.Add( new DbField( "ToDate", code.EdiDate.EndDate, SqlDbType.DateTime, true ) );
                fields.Add( new DbField( "Amount", code.Amount, SqlDbType.Money, true ) );
                // Quantity is a double on the input but is written as SqlDbType.Decimal.
                fields.Add( new DbField( "Quantity", code.Quantity, SqlDbType.Decimal, true ) );
                fields.Add( new DbField( "Version", code.VersionID, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "IndustryCode", code.IndustryCode, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "YesNo", code.YesNo, SqlDbType.VarChar, true ) );
                DAL.Insert( "DiagnosticCodes", fields, ctx );
            }
        }

        static void Validate( List<DiagCode> codes ) {
        }

        public static List<DbDiagCode> RetrieveDiagCodesByClaimID( string ConnectionString, int ClaimID ) {
            // Returns every diagnostic row stored under the given claim.
            string query = "Select * From DiagnosticCodes where ClaimID=" + ClaimID.ToString();
            return DbReflection.RetrieveMany<DbDiagCode>( ConnectionString, query, ref _DbFields );
        }
    }
}
