/*
 * Stores 837 claims together with their providers, child records and raw EDI segments, and reads
 * claim rows back. For each claim, Post first posts the providers that belong to its subclass,
 * ClaimP or ClaimI, to obtain their IDs. It then inserts one Claims row holding the common fields,
 * the subclass-specific fields and all ten provider ID columns. The new claim ID is passed to the
 * other-subscriber, diagnosis-code and service-line posts. It also keys the segment rows in
 * ClaimSegments and the note rows in ClaimNotes. Segments carried by only one subclass are written
 * last by post837P or post837I. Retrieval builds queries from integer keys and hands them to
 * DbReflection with a shared static field list.
 */
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data.Segment;
using System;
using System.Collections.Generic;
using System.Data;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837 {
    public class DbClaim {
        /// <summary>
        /// Shared by both retrieval methods and passed by reference to DbReflection, so whatever it
        /// stores persists across calls for this class.
        /// </summary>
        static List<DbRefField> _DbFields;

        public int ID { get; set; }
        public int PatientID { get; set; }
        /// <summary>
        /// Each nullable ID refers to a provider row created by DbProvider.Post while the claim is
        /// posted. Which ones can be set depends on whether the claim is a ClaimP or a ClaimI.
        /// </summary>
        public int? ReferringProviderID { get; set; }
        public int? ReferringPrimaryCareID { get; set; }
        public int? RenderingProviderID { get; set; }
        public int? ServiceFacilityID { get; set; }
        public int? SupervisingProviderID { get; set; }
        public int? AmbulancePickUpLocationID { get; set; }
        public int? AmbulanceDropOffLocationID { get; set; }
        public int? AttendingProviderID { get; set; }
        public int? OperatingPhysicianID { get; set; }
        public int? OtherOperatingPhysicianID { get; set; }

        public string PatientControlNo { get; set; }
        /// <summary>
        /// TotalCharge and PatientPaid are written with SqlDbType.Money. PatientPaid is filled from
        /// the claim's PatientAmountPaid.
        /// </summary>
        public decimal? TotalCharge { get; set; }
        public string FacilityCodeQualifier { get; set; }
        public string FacilityCode { get; set; }
        public string ClaimFrequency { get; set; }
        public string ProviderSignature { get; set; }
        public string ProviderAcceptAssigment { get; set; }
        public string BenefitAssignment { get; set; }
        public string ROI { get; set; }
        public string PatientSignature { get; set; }
        public string RelatedCauseCode1 { get; set; }
        public string RelatedCauseCode2 { get; set; }
        public string RelatedCauseCode3 { get; set; }
        public string AutoAccidentStateCode { get; set; }
        public string AutoAccidentCountryCode { get; set; }
        public string SpecialProgram { get; set; }
        public string DelayReason { get; set; }
        public decimal? PatientPaid { get; set; }
        public string MedicalRecordNo { get; set; }
        public string AutoAccidentState { get; set; }
        public string AdmissionTypeCode { get; set; }
        public string AdmissionSourceCode { get; set; }
        public string PatientStatusCode { get; set; }
        public string DischargedDateTimeFormat { get; set; }
        public string AdmissionDateTimeFormat { get; set; }

        public DateTime? CurrentDate {get;set;}
        public DateTime? DisabledFromDate {get;set;}
        public DateTime? DisableToDate {get;set;}
        public DateTime? HospitalizationFromDate {get;set;}
        public DateTime? HospitalizationToDate {get;set;}
        public DateTime? StatementBeginDate {get;set;}
        public DateTime? StatementEndDate {get;set;}
        public DateTime? DischargedDateTime {get;set;}
        public DateTime? AdmissionDateTime {get;set;}
        public DateTime? RepricerDate { get; set; }
        public DateTime Created { get; set; }

        /// <summary>
        /// Post Claims 
        /// </summary>
        internal static void Post( int patientID, ICollection<Claim> Claims, DbCtx ctx ) {
            // Every claim is handled on its own with the same patient ID; an empty collection
            // writes nothing.
            foreach( Claim claim in Claims ) {

                // All ten provider IDs start null, so the columns a claim's type does not fill are
                // still sent, as NULL.
                int? ReferringProviderID = null;
                int? ReferringPrimaryCareID = null;
                int? RenderingProviderID = null;
                int? ServiceFacilityID = null;
                int? SupervisingProviderID = null;
                int? AmbulancePickUpLocationID = null;
                int? AmbulanceDropOffLocationID = null;
                int? AttendingProviderID = null;
                int? OperatingPhysicianID = null;
                int? OtherOperatingPhysicianID = null;

                // A ClaimP fills seven provider IDs and a ClaimI fills six. ReferringProviderID,
                // RenderingProviderID and ServiceFacilityID are shared by both. Any other Claim
                // leaves all ten null.
                if( claim is ClaimP ) {
                    ClaimP claimP = claim as ClaimP;
                    // Providers are posted before the claim row because that row stores their IDs.
                    // The results are not checked here, so a null from DbProvider.Post is stored
                    // as a NULL column rather than stopping the post.
                    ReferringProviderID = DbProvider.Post( claimP.ReferringProvider, ctx );
                    ReferringPrimaryCareID = DbProvider.Post( claimP.ReferringPrimaryCare, ctx );
                    RenderingProviderID = DbProvider.Post( claimP.RenderingProvider, ctx );
                    ServiceFacilityID = DbProvider.Post( claimP.ServiceFacility, ctx );
                    SupervisingProviderID = DbProvider.Post( claimP.SupervisingProvider, ctx );
                    AmbulancePickUpLocationID = DbProvider.Post( claimP.AmbulancePickUpLocation, ctx );
                    AmbulanceDropOffLocationID = DbProvider.Post( claimP.AmbulanceDropOffLocation, ctx );
                }
                else if( claim is ClaimI ) {
                    ClaimI claimI = claim as ClaimI;
                    AttendingProviderID = DbProvider.Post( claimI.AttendingProvider, ctx );
                    OperatingPhysicianID = DbProvider.Post( claimI.OperatingPhysician, ctx );
                    OtherOperatingPhysicianID = DbProvider.Post( claimI.OtherOperatingPhysician, ctx );
                    RenderingProviderID = DbProvider.Post( claimI.RenderingProvider, ctx );
                    ServiceFacilityID = DbProvider.Post( claimI.ServiceFacility, ctx );
                    ReferringProviderID = DbProvider.Post( claimI.ReferringProvider, ctx );
                }
                else {
                    // other type claim data
                }

                // These columns are written for every claim type; only PatientID is marked
                // non-nullable.
                List<DbField> fields = new List<DbField>();
                fields.Add( new DbField( "PatientID", patientID, SqlDbType.Int, false ) );
                fields.Add( new DbField( "PatientControlNo", claim.PatientControlNo, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "TotalCharge", claim.TotalCharge, SqlDbType.Money, true ) );
                fields.Add( new DbField( "FacilityCodeQualifier", claim.FacilityCodeQualifier, SqlDbType.Char, true ) );
                fields.Add( new DbField( "FacilityCode", claim.FacilityCode, SqlDbType.Char, true ) );
                fields.Add( new DbField( "ClaimFrequency", claim.ClaimFrequency, SqlDbType.Char, true ) );
                fields.Add( new DbField( "ProviderSignature", claim.ProviderSignature, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "ProviderAcceptAssigment", claim.ProviderAcceptAssigment, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "BenefitAssignment", claim.BenefitAssignment, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "ROI", claim.ROI, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "PatientSignature", claim.PatientSignature, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "DelayReason", claim.DelayReason, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "MedicalRecordNo", claim.MedicalRecordNo, SqlDbType.VarChar, true ) );
                fields.Add( new DbField( "PatientPaid", claim.PatientAmountPaid, SqlDbType.Money, true ) );
                fields.Add( new DbField( "DischargedDateTimeFormat", claim.DischargedDateTimeFormat, SqlDbType.Char, true ) );
                fields.Add( new DbField( "DischargedDateTime", claim.DischargedDateTime, SqlDbType.DateTime, true ) );
                fields.Add( new DbField( "AdmissionDateTimeFormat", claim.AdmissionDateTimeFormat, SqlDbType.Char, true ) );
                fields.Add( new DbField( "AdmissionDateTime", claim.AdmissionDateTime, SqlDbType.DateTime, true ) );
                fields.Add( new DbField( "RepricerDate", claim.RepricerDate, SqlDbType.DateTime, true ) );
                fields.Add( new DbField( "AutoAccidentState", claim.AutoAccidentState, SqlDbType.VarChar, true ) );

                // Subclass-specific columns are added only for the matching type, so a ClaimP
                // insert never lists the ClaimI columns and vice versa. The ClaimP values are read
                // through the base Claim reference.
                if( claim is ClaimP ) {
                    fields.Add( new DbField( "RelatedCauseCode1", claim.RelatedCauseCode1, SqlDbType.VarChar, true ) );
                    fields.Add( new DbField( "RelatedCauseCode2", claim.RelatedCauseCode2, SqlDbType.VarChar, true ) );
                    fields.Add( new DbField( "RelatedCauseCode3", claim.RelatedCauseCode3, SqlDbType.VarChar, true ) );
                    fields.Add( new DbField( "AutoAccidentStateCode", claim.AutoAccidentStateCode, SqlDbType.VarChar, true ) );
                    fields.Add( new DbField( "AutoAccidentCountryCode", claim.AutoAccidentCountryCode, SqlDbType.VarChar, true ) );
                    fields.Add( new DbField( "SpecialProgram", claim.SpecialProgram, SqlDbType.VarChar, true ) );
                }
                else if( claim is ClaimI ) {
                    ClaimI claimI = claim as ClaimI;
                    fields.Add( new DbField( "AdmissionTypeCode", claimI.AdmissionTypeCode, SqlDbType.Char, true ) );
                    fields.Add( new DbField( "AdmissionSourceCode", claimI.AdmissionSourceCode, SqlDbType.Char, true ) );
                    fields.Add( new DbField( "PatientStatusCode", claimI.PatientStatusCode, SqlDbType.Char, true ) );
                    fields.Add( new DbField( "StatementBeginDate", claimI.StatementBeginDate, SqlDbType.DateTime, true ) );
                    fields.Add( new DbField( "StatementEndDate", claimI.StatementEndDate, SqlDbType.DateTime, true ) );
                }

                // All ten provider ID columns are sent for every claim, with null for any that the
                // claim's type did not set.
                fields.Add( new DbField( "ReferringProviderID", ReferringProviderID, SqlDbType.Int, true ) );
                fields.Add( new DbField( "ReferringPrimaryCareID", ReferringPrimaryCareID, SqlDbType.Int, true ) );
                fields.Add( new DbField( "RenderingProviderID", RenderingProviderID, SqlDbType.Int, true ) );
                fields.Add( new DbField( "ServiceFacilityID", ServiceFacilityID, SqlDbType.Int, true ) );
                fields.Add( new DbField( "SupervisingProviderID", SupervisingProviderID, SqlDbType.Int, true ) );
                fields.Add( new DbField( "AmbulancePickUpLocationID", AmbulancePickUpLocationID, SqlDbType.Int, true ) );
                fields.Add( new DbField( "AmbulanceDropOffLocationID", AmbulanceDropOffLocationID, SqlDbType.Int, true ) );
                fields.Add( new DbField( "AttendingProviderID", AttendingProviderID, SqlDbType.Int, true ) );
                fields.Add( new DbField( "OperatingPhysicianID", OperatingPhysicianID, SqlDbType.Int, true ) );
                fields.Add( new DbField( "OtherOperatingPhysicianID", OtherOperatingPhysicianID, SqlDbType.Int, true ) );
                // The new claim ID is the parent key for everything posted below, so this insert
                // must precede those posts.
                int id = DAL.Insert( "Claims", fields, ctx );

                // Other subscribers, diagnosis codes and service lines are each stored under the
                // new claim ID.
                DbOtherSubscriber.Post( id, claim, ctx );
                DbDiagCode.Post( id, claim.DiagCodes, ctx );
                DbServiceLine.Post( id, claim.ServiceLines, ctx );

                // Each listed segment becomes a ClaimSegments row with the claim ID in its ClaimID
                // column. Single segments such as CN1 and HCP may be null; DbEdiSegment.Post then
                // returns without writing.
                foreach( DTP dtp in claim.DTPs ) {
                    DbEdiSegment.Post( "ClaimSegments", "ClaimID", id, dtp, ctx );
                }
                foreach( PWK pwk in claim.PWKs ) {
                    DbEdiSegment.Post( "ClaimSegments", "ClaimID", id, pwk, ctx );
                }
                DbEdiSegment.Post( "ClaimSegments", "ClaimID", id, claim.CN1, ctx );
                foreach( REF ref1 in claim.REFs ) {
                    DbEdiSegment.Post( "ClaimSegments", "ClaimID", id, ref1, ctx );
                }
                foreach( K3 k3 in claim.K3s ) {
                    DbEdiSegment.Post( "ClaimSegments", "ClaimID", id, k3, ctx );
                }
                // Each note code becomes its own ClaimNotes row keyed by the claim ID.
                foreach( QuoteCode code in claim.Notes.Codes ) {
                    DbNote.Post( "ClaimNotes", "ClaimID", id, code, ctx );
                }
                DbEdiSegment.Post( "ClaimSegments", "ClaimID", id, claim.HCP, ctx );

                // Segments present on only one subclass are posted last, once the claim row
                // exists.
                if( claim is ClaimP ) {
                    post837P( id, claim as ClaimP, ctx );
                }
                else if( claim is ClaimI ) {
                    post837I( id, claim as ClaimI, ctx );
                }
            }
        }

        /// <summary>
        /// Writes CR1 and CR2, each skipped by DbEdiSegment.Post when null, then one ClaimSegments
        /// row per CRC in the list.
        /// </summary>
        static void post837P( int ClaimID, ClaimP claim, DbCtx ctx ) {
            DbEdiSegment.Post( "ClaimSegments", "ClaimID", ClaimID, claim.CR1, ctx );
            DbEdiSegment.Post( "ClaimSegments", "ClaimID", ClaimID, claim.CR2, ctx );
            foreach( CRC crc in claim.CRCs ) {
                DbEdiSegment.Post( "ClaimSegments", "ClaimID", ClaimID, crc, ctx );
            }
        }

        /// <summary>
        /// A ClaimI carries a single CRC, posted the same way and skipped when null.
        /// </summary>
        static void post837I( int ClaimID, ClaimI claim, DbCtx ctx ) {
            DbEdiSegment.Post( "ClaimSegments", "ClaimID", ClaimID, claim.CRC, ctx );
        }

        public static DbClaim RetrieveOneByID( string ConnectionString, int ID ) {
            // Fetches the one Claims row with the given ID.
            string query = "Select * From Claims where ID=" + ID.ToString();
            return DbReflection.RetrieveOne<DbClaim>( ConnectionString, query, ref _DbFields );
        }

        /// <summary>
        /// Filters on PatientID, so it returns all claims posted for one patient.
        /// </summary>
        public static List<DbClaim> RetrieveClaimsByID( string ConnectionString, int PatientID ) {
            string query = "Select * From Claims where PatientID=" + PatientID.ToString();
            return DbReflection.RetrieveMany<DbClaim>( ConnectionString, query, ref _DbFields );
        }
    }
}
