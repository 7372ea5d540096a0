/*
 * Saves a claim's other-subscriber entries and reads them back. Post picks a branch by claim type,
 * and each branch inserts one OtherSubscribers row per subscriber. Before each insert it posts the
 * subscriber's person, payer and provider records so their returned IDs can go into the row. After
 * the insert it uses the new row ID to post that subscriber's payment adjustments. The two
 * branches differ in which provider roles they save and in how MiaID is filled.
 */
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
	public class DbOtherSubscriber
	{
		public int ID { get; set; }
		public int ClaimID { get; set; }
		public int? PayerID { get; set; }
		public int? PersonID { get; set; }
		public string PayerSequenceNo { get; set; }
		public string RelationshipCode { get; set; }
		public string GroupPolicyNumber { get; set; }
		public string InsuredGroupName { get; set; }
		public string InsuranceType { get; set; }
		public string ClaimFilingCode { get; set; }
		public string PriorAuthorizationNo { get; set; }
		public string PayerControlNo { get; set; }
		public decimal? PayerPaidAmount { get; set; }
		public decimal? NonCoveredAmount { get; set; }
		public decimal? RemainingPatientLiability { get; set; }
		public string BenefitAssignCertificateIndicator { get; set; }
		public string PatientSignatureSourceCode { get; set; }
		public string ROICode { get; set; }
		public int? MiaID { get; set; }
		public decimal? OAReimbursementRate { get; set; }
		public decimal? OAHCPCSPayableAmount { get; set; }
		public string OAPaymentRemarkCodes { get; set; }
		public decimal? OAEndStageRenalPayment { get; set; }
		public decimal? OANonPayableProfessionalAmount { get; set; }
		public int? AttendingProviderID { get; set; }
		public int? OperatingProviderID { get; set; }
		public int? OtherOperatingProviderID { get; set; }
		public int? ServiceFacilityID { get; set; }
		public int? RenderingProviderID { get; set; }
		public int? ReferringProviderID { get; set; }
		public int? ReferringPrimaryCareProviderID { get; set; }
		public int? SupervisingProviderID { get; set; }
		public int? BillingProviderID { get; set; }

		/// <summary>
		/// The two type checks are separate, so a claim that is neither ClaimP nor ClaimI posts no
		/// subscribers; a null claim returns at once.
		/// </summary>
		internal static void Post(int ClaimID, Claim claim, DbCtx ctx) {
			if (claim == null) return;

			var OtherSubs = claim.OtherSubscribers;

			if (claim is ClaimP) {
				OtherSubsP(ClaimID, OtherSubs, ctx);
			}

			if (claim is ClaimI) {
				OtherSubsI(ClaimID, OtherSubs, ctx);
			}
		}

		/// <summary>
		/// Professional branch: no MIA segment is saved here, so MiaID is written as null, and the
		/// attending and operating provider roles are not posted.
		/// </summary>
		private static void OtherSubsP(int ClaimID, List<OtherSubscriber> OtherSubs, DbCtx ctx) {
			int PersonID;
			int? PayerID;

			foreach (OtherSubscriber subscriber in OtherSubs) {
				PersonID = DbPerson.Post(subscriber.OtherSubscriberPerson, ctx);
				PayerID = DbPayer.Post(subscriber.OtherPayer, ctx);

				// The field list starts from what ClassRefection reads off the subscriber object,
				// and the keys below are appended to it, so each of them must be known before the
				// insert.
				List<DbField> dbFields = ClassRefection.GetProperties(subscriber);
				dbFields.Add(new DbField("ClaimID", ClaimID, SqlDbType.Int, false));
				dbFields.Add(new DbField("MiaID", null, SqlDbType.Int, true));
				dbFields.Add(new DbField("PersonID", PersonID, SqlDbType.Int, false));
				dbFields.Add(new DbField("PayerID", PayerID, SqlDbType.Int, true));

                // Each provider role is posted ahead of the insert so that its returned ID can be
                // stored in the row; the six results are kept as int? and added as such.
                int? ReferringProviderID = DbProvider.Post(subscriber.OtherPayerReferringProvider, ctx);
				int? ReferringPrimaryCareProviderID = DbProvider.Post(subscriber.OtherPayerReferringPrimaryCareProvider, ctx);
				int? RenderingProviderID = DbProvider.Post(subscriber.OtherPayerRenderingProvider, ctx);
				int? ServiceFacilityID = DbProvider.Post(subscriber.OtherPayerServiceFacility, ctx);
				int? SupervisingProviderID = DbProvider.Post(subscriber.OtherPayerSupervisingProvider, ctx);
				int? BillingProviderID = DbProvider.Post(subscriber.OtherPayerBillingProvider, ctx);

				dbFields.Add(new DbField("ReferringProviderID", ReferringProviderID, SqlDbType.Int, true));
				dbFields.Add(new DbField("ReferringPrimaryCareProviderID", ReferringPrimaryCareProviderID, SqlDbType.Int, true));
				dbFields.Add(new DbField("RenderingProviderID", RenderingProviderID, SqlDbType.Int, true));
				dbFields.Add(new DbField("ServiceFacilityID", ServiceFacilityID, SqlDbType.Int, true));
				dbFields.Add(new DbField("SupervisingProviderID", SupervisingProviderID, SqlDbType.Int, true));
				dbFields.Add(new DbField("BillingProviderID", BillingProviderID, SqlDbType.Int, true));

                // The insert returns the new row's ID, which then ties each adjustment to this
                // subscriber through the OtherSubscriber parent-table value.
                int OtherSubscriberID = DAL.Insert("OtherSubscribers", dbFields, ctx);
				DbPmtAdjustment.Post(DbAdjustmentParentTable.OtherSubscriber, OtherSubscriberID, subscriber.Adjustments, ctx);
			}
		}

		/// <summary>
		/// Institutional branch: unlike the professional one, it posts the subscriber's MIA segment
		/// and stores its ID. It saves attending, operating and other-operating providers in place
		/// of the referring primary care and supervising ones.
		/// </summary>
		private static void OtherSubsI(int ClaimID, List<OtherSubscriber> OtherSubs, DbCtx ctx) {
			int PersonID;
			int? PayerID;
            foreach (OtherSubscriber subscriber in OtherSubs) {
				PersonID = DbPerson.Post(subscriber.OtherSubscriberPerson, ctx);
				PayerID = DbPayer.Post(subscriber.OtherPayer, ctx);

				List<DbField> dbFields = ClassRefection.GetProperties(subscriber);
				dbFields.Add(new DbField("ClaimID", ClaimID, SqlDbType.Int, false));

				// The MIA segment is posted through DbEdiSegment so that the subscriber row can
				// point to it by MiaID.
				int? MiaID = DbEdiSegment.Post(subscriber.MIA, ctx);

				dbFields.Add(new DbField("MiaID", MiaID, SqlDbType.Int, false));
				dbFields.Add(new DbField("PersonID", PersonID, SqlDbType.Int, false));
				dbFields.Add(new DbField("PayerID", PayerID, SqlDbType.Int, true));

				int? AttendingProviderID = DbProvider.Post(subscriber.OtherPayerAttendingProvider, ctx);
				int? OperatingProviderID = DbProvider.Post(subscriber.OtherPayerOperatingProvider, ctx);
				int? OtherOperatingProviderID = DbProvider.Post(subscriber.OtherPayerOtherOperatingProvider, ctx);
				int? ServiceFacilityID = DbProvider.Post(subscriber.OtherPayerServiceFacility, ctx);
				int? RenderingProviderID = DbProvider.Post(subscriber.OtherPayerRenderingProvider, ctx);
				int? ReferringProviderID = DbProvider.Post(subscriber.OtherPayerReferringProvider, ctx);
				int? BillingProviderID = DbProvider.Post(subscriber.OtherPayerBillingProvider, ctx);

			
				dbFields.Add(new DbField("AttendingProviderID", AttendingProviderID, SqlDbType.Int, true));
				dbFields.Add(new DbField("OperatingProviderID", OperatingProviderID, SqlDbType.Int, true));
				dbFields.Add(new DbField("OtherOperatingProviderID", OtherOperatingProviderID, SqlDbType.Int, true));
				dbFields.Add(new DbField("ServiceFacilityID", ServiceFacilityID, SqlDbType.Int, true));
				dbFields.Add(new DbField("RenderingProviderID", RenderingProviderID, SqlDbType.Int, true));
				dbFields.Add(new DbField("ReferringProviderID", ReferringProviderID, SqlDbType.Int, true));
				dbFields.Add(new DbField("BillingProviderID", BillingProviderID, SqlDbType.Int, true));

                // The same insert-then-adjustments order as the professional branch, because the
                // adjustments need this row's ID.
                int OtherSubscriberID = DAL.Insert("OtherSubscribers", dbFields, ctx);
				DbPmtAdjustment.Post(DbAdjustmentParentTable.OtherSubscriber, OtherSubscriberID, subscriber.Adjustments, ctx);
			}
		}

		/// <summary>
		/// Joins the entries with tabs. The loop puts a tab before every entry, then the leading
		/// tab is cut: for entries A and B it builds tab, A, tab, B and returns A, tab, B. A null
		/// or empty list returns null.
		/// </summary>
		private static string MIAstring(List<string> mia) {
			string str = null;

			if (mia != null) {
				foreach (string e in mia) {
					// Appending to a null string treats it as empty, so the first pass gives a tab
					// followed by the entry.
					str += "\t" + e;
				}

				if (str != null && str.Length > 0 && str.Substring(0, 1) == "\t") {
					str = str.Substring(1, str.Length - 1);
				}
			}

			return str;
		}

        /// <summary>
        /// Field mapping shared by every call to RetrieveOtherSubscribersByID; it is passed by
        /// reference, so whatever DbReflection assigns to it stays for later calls.
        /// </summary>
        static List<DbRefField> _DbFields;
        /// <summary>
        /// Returns all subscriber rows of one claim, mapped onto this class's properties by
        /// DbReflection.
        /// </summary>
        public static List<DbOtherSubscriber> RetrieveOtherSubscribersByID(string ConnectionString, int ClaimID) {
            string sql = "Select * From OtherSubscribers where ClaimID=" + ClaimID.ToString();

            return DbReflection.RetrieveMany<DbOtherSubscriber>(ConnectionString, sql, ref _DbFields);
        }
	}
}
