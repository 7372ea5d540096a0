/*
 * Stores and reads rows of the Subscribers table for 837 claims. Post validates the subscriber's
 * person, stores the person and payer first to get their IDs, and inserts the subscriber row under
 * the given billing provider. It then posts each patient under the new subscriber ID. The read
 * methods build SQL from integer IDs and either read two columns by hand or map all columns
 * through DbReflection, sharing one cached field list.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data.H837;
using System.Data.SqlClient;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    public class DbSubscriber
    {
        public int ID { get; set; }

        public int BillingProviderID { get; set; }
        public int? PersonID { get; set; }
        public int? PayerID { get; set; }

        public string PayerResponsibilityCode { get; set; }
        public string PatientRelationCode { get; set; }

        public string GroupPolicyNumber { get; set; }
        public string GroupPolicyName { get; set; }
        public string InsuranceType { get; set; }
        public string ClaimFilingCode { get; set; }
        public string CasualtyClaimNo { get; set; }

        public string CasualtyClaimContact { get; set; }

        public DateTime Created { get; set; }


        /// <summary>
        /// Fills only PersonID and Created, and every other property keeps its default. Returns
        /// null when no row matches the ID.
        /// </summary>
        public static DbSubscriber RetrieveById(string ConnectionString, int ID)
        {
            DbSubscriber sub = null;
            string sqlStatement = "Select PersonID, Created From Subscribers where ID=" + ID.ToString();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand(sqlStatement, conn);
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.HasRows && dr.Read())
                    {
                        sub = new DbSubscriber();
                        sub.PersonID = Convert.ToInt32(dr["PersonID"]);
                        sub.Created = Util.C2DateTime(dr["Created"]).Value;
                    }
                }
            }
            return sub;
        }


        /// <summary>
        /// Validate runs before DbPerson.Post and DbPayer.Post, so it sees the subscriber before
        /// anything is written. Person and payer are posted before the subscriber because their IDs
        /// are columns of it.
        /// </summary>
        internal static void Post(int BillingProviderID, Subscriber sub, DbCtx ctx)
        {
            Validate(sub);

            // Person
            int PersonID = DbPerson.Post(sub.Person, ctx);

            // Payer
            int? PayerID = DbPayer.Post(sub.Payer, ctx);

            // The subscriber row is written only when DbPerson.Post returned a positive ID;
            // otherwise the payer call has already run but nothing further follows.
            if (PersonID > 0)
            {
                List<DbField> pms = new List<DbField>();

                pms.Add(new DbField("BillingProviderID", BillingProviderID, System.Data.SqlDbType.Int, false));
                pms.Add(new DbField("PersonID", PersonID, System.Data.SqlDbType.Int, false));
                pms.Add(new DbField("PayerID", PayerID, System.Data.SqlDbType.Int, false));

                pms.Add(new DbField("PayerResponsibilityCode", sub.PayerResponsibilityCode, System.Data.SqlDbType.Char, true));
                pms.Add(new DbField("PatientRelationCode", sub.PatientRelationCode, System.Data.SqlDbType.Char, true));

                pms.Add(new DbField("GroupPolicyNumber", sub.GroupPolicyNumber, System.Data.SqlDbType.VarChar, true));
                pms.Add(new DbField("GroupPolicyName", sub.GroupPolicyName, System.Data.SqlDbType.VarChar, true));
                pms.Add(new DbField("InsuranceType", sub.InsuranceType, System.Data.SqlDbType.VarChar, true));
                pms.Add(new DbField("ClaimFilingCode", sub.ClaimFilingCode, System.Data.SqlDbType.VarChar, true));

                pms.Add(new DbField("CasualtyClaimNo", sub.CasualtyClaimNo, System.Data.SqlDbType.VarChar, true));
                // The contact is stored as its ToString text and left out of the insert when null.
                if (sub.CasualtyClaimContact != null)
                {
                    pms.Add(new DbField("CasualtyClaimContact", sub.CasualtyClaimContact.ToString(), System.Data.SqlDbType.VarChar, true));
                }

                int subID = DAL.Insert("Subscribers", pms, ctx);
                // Patients are posted only after a positive insert ID, each keyed to this
                // subscriber.
                if (subID > 0)
                {
                    foreach (Patient pt in sub.Patients)
                    {
                        DbPatient.Post(subID, pt, ctx);
                    }
                }
            }
        }


        private static void Validate(Subscriber sub)
        {
            DbValidate.USPerson(sub.Person);
        }

        /// <summary>
        /// Shared by both DbReflection reads and passed by reference, so whatever field list
        /// DbReflection keeps there is reused across calls and methods.
        /// </summary>
        static List<DbRefField> _DbFields;

        public static DbSubscriber RetrieveOneByID(string ConnectionString, int ID)
        {
            string SqlStatement = "Select * From Subscribers where ID=" + ID.ToString();
            return DbReflection.RetrieveOne<DbSubscriber>(ConnectionString, SqlStatement, ref _DbFields);
        }

        /// <summary>
        /// Returns all Subscribers rows whose BillingProviderID matches, not rows matched by
        /// subscriber ID.
        /// </summary>
        public static List<DbSubscriber> RetrieveClaimsByID(string ConnectionString, int BillingProviderID)
        {
            string SqlStatement = "Select * From Subscribers where BillingProviderID=" + BillingProviderID.ToString();
            return DbReflection.RetrieveMany<DbSubscriber>(ConnectionString, SqlStatement, ref _DbFields);
        }
    }
}
