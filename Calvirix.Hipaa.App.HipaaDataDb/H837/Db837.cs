/*
 * Stores an 837 transaction set header in the Edi837 table and reads it back. Post first posts the
 * submitter and receiver to get their keys. It then inserts the header with those keys and the
 * parent GS key, and posts every billing provider under the new header key. The two retrieve
 * methods build a select on ID or GSId and map the rows into Db837 through DbReflection. Both
 * share the cached _DbFields list.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    public class Db837
    {
        public int ID { get; set; }
        public int GSId { get; set; }
        public string TSIdCode { get; set; }
        public string TSControlNo { get; set; }
        public string TSConventionReference { get; set; }
        public int TSSegmentCount { get; set; }
        public string StructureCode { get; set; }
        public string PurposeCode { get; set; }
        public string BatchReferenceNo { get; set; }
        public DateTime BatchDateTime { get; set; }
        public string TypeCode { get; set; }
        public int SubmitterID { get; set; }
        public int ReceiverID { get; set; }
        public DateTime Created { get; set; }

        /// <summary>
        /// The order is required. Submitter and receiver keys must exist before the header insert
        /// that stores them, and billing providers need the header's key. Returns that key to the
        /// caller.
        /// </summary>
        internal static int Post(C837 c837, int GSId, DbCtx ctx)
        {
            Validate(c837);

            int? submitterId = DbProvider.Post(c837.Submitter, ctx);
            int? receiverId = DbPayer.Post(c837.Receiver, ctx);

            List<DbField> fields = ClassRefection.GetProperties(c837);
            fields.Add(new DbField("GSId", GSId, SqlDbType.Int, false));
            fields.Add(new DbField("TSSegmentCount", c837.TSSegmentCount, SqlDbType.Int, false));
            fields.Add(new DbField("SubmitterID", submitterId, SqlDbType.Int, false));
            fields.Add(new DbField("ReceiverID", receiverId, SqlDbType.Int, false));

            int pk = DAL.Insert("Edi837", fields, ctx);

            foreach (var bp in c837.BillingProviders)
                DbBillingProvider.Post(pk, bp, ctx);

            return pk;
        }

        private static void Validate(C837 c837)
        {
        }

        /// <summary>
        /// Shared by both retrieval methods and passed by ref, so the same list is reused across
        /// calls of either one.
        /// </summary>
        private static List<DbRefField> _DbFields;
        public static Db837 RetrieveOneByID(string ConnectionString, int ID)
        {
            // ID is an int, so the query holds only its digits. For example, ID 42 gives "Select *
            // From Edi837 where ID=42".
            string sql = "Select * From Edi837 where ID=" + ID.ToString();
            return DbReflection.RetrieveOne<Db837>(ConnectionString, sql, ref _DbFields);
        }
        public static List<Db837> RetrieveManyByGSId(string ConnectionString, int GSId)
        {
            string sql = "Select * From Edi837 where GSId=" + GSId.ToString();
            return DbReflection.RetrieveMany<Db837>(ConnectionString, sql, ref _DbFields);
        }
    }
}
