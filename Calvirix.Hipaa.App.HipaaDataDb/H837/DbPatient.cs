/*
 * Saves a patient under a subscriber and reads patient rows back. Post validates first, posts the
 * patient's person to get its ID and inserts the Patients row. It then passes the new patient ID
 * on so the claims are saved beneath it. The reads either map columns by hand or go through
 * DbReflection with a shared field list.
 */
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data;
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837 {
	public class DbPatient {

        /// <summary>
        /// Field mapping shared by RetrieveOneByID and RetrieveManyByGSId, passed by reference so
        /// that whatever DbReflection assigns lasts across calls.
        /// </summary>
        static List<DbRefField> _DbFields;

        public int ID { get; set; }
		public int PersonID { get; set; }
		public int SubscriberID { get; set; }
		public string RelationshipCode { get; set; }
		public DateTime? DOD { get; set; }
		public string Pregnant { get; set; }
		public double? Weight { get; set; }
		public string CasualtyClaimNo { get; set; }
		public string CasualtyClaimContact { get; set; }
		public DateTime Created { get; set; }

		/// <summary>
		/// Reads the first matching row by hand and copies only PersonID and Created; returns null
		/// when no row matches.
		/// </summary>
		public static DbPatient RetrieveById(string ConnectionString, int ID) {
            DbPatient patient = null;
            string sql = "Select * From Patients where ID=" + ID.ToString();
			using (SqlConnection cnn = new SqlConnection(ConnectionString)) {
                cnn.Open();
                SqlCommand cmd = new SqlCommand(sql, cnn);
                using (SqlDataReader rdr = cmd.ExecuteReader()) {
                    if (rdr.HasRows && rdr.Read()) {
                        patient = new DbPatient();
                        patient.PersonID = (int)rdr["PersonID"];
                        patient.Created = Util.C2DateTime(rdr["Created"]).Value;
                    }
                }
			}
            return patient;
		}

		internal static void Post(int SubscriberID, Patient patient, DbCtx ctx) {
			// Validation runs before any insert, so invalid input throws before the person or the
			// patient is written.
			Validate(patient);
			int PersonID = DbPerson.Post(patient.Person, ctx);

			var dbFields = new List<DbField>();

			dbFields.Add(new DbField("SubscriberID", SubscriberID, SqlDbType.Int, true));
			dbFields.Add(new DbField("PersonID", PersonID, SqlDbType.Int, true));
			dbFields.Add(new DbField("RelationshipCode", patient.RelationshipCode, SqlDbType.Char, true));
			dbFields.Add(new DbField("DOD", patient.DOD, SqlDbType.DateTime, true));
			dbFields.Add(new DbField("Pregnant", patient.Pregnant, SqlDbType.Char, true));
			dbFields.Add(new DbField("Weight", patient.Weight, SqlDbType.Decimal, true));
			dbFields.Add(new DbField("CasualtyClaimNo", patient.CasualtyClaimNo, SqlDbType.VarChar, true));
			// The contact column is added only when a contact exists, and it is stored as its
			// ToString text.
			if (patient.CasualtyClaimContact != null) {
				dbFields.Add(new DbField("CasualtyClaimContact", patient.CasualtyClaimContact.ToString(), SqlDbType.VarChar, true));
			}
            int PatientID = DAL.Insert("Patients", dbFields, ctx);

			// Claims need the new patient ID, so they are posted only after the Patients row
			// exists.
			DbClaim.Post(PatientID, patient.Claims, ctx);
		}

		private static void Validate(Patient patient) {
			DbValidate.USPerson(patient.Person);
			// Null, empty and one-character pregnant codes pass; for example "Y" passes and "YN"
			// throws.
			if (patient.Pregnant != null && patient.Pregnant.Length > 1) {
				throw new Exception("Invalid patient pregnant code:" + patient.Pregnant);
			}
		}

        public static DbPatient RetrieveOneByID(string ConnectionString, int ID) {
            string sql = "Select * From Patients where ID=" + ID.ToString();

            return DbReflection.RetrieveOne<DbPatient>(ConnectionString, sql, ref _DbFields);
        }

        public static List<DbPatient> RetrieveManyByGSId(string ConnectionString, int SubscriberID) {
            string sql = "Select * From Patients where SubscriberID=" + SubscriberID.ToString();

            return DbReflection.RetrieveMany<DbPatient>(ConnectionString, sql, ref _DbFields);
        }

    }
}
