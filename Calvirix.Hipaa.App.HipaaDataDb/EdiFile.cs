/*
 * Posts one HIPAA 835 or 837 EDI file to the database. Post checks that the file's standard
 * matches the requested kind, parses the file and passes the result to TrialRun.Scramble when
 * unlicensed. It then refuses 835 files already posted and writes the ISA, GS and ST levels under
 * one of three transaction scopes. Each posting method opens its own connection and carries it,
 * with the current transaction, in a DbCtx to EdiISA, EdiGS and DbTransactionSet, passing each
 * level's new key down to the level below.
 */
using System;
using System.Linq;
using System.Data.SqlClient;

using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    public class EdiFile
    {
        //-------------------------
         public static void Post(string file, string ConnectionString, PostTransactionLevel level, bool licensed, string hipaa)
         {
            CEdiFile edi = new CEdiFile(file);
            if (edi == null)
                throw new Exception("Invalid EDI file: " + file);

            switch (hipaa)
            {
                case "835":
                    if (edi.HipaaStd != HIPAA_STD.HIPAA_835 && edi.HipaaStd != HIPAA_STD.HIPAA_SNIP_835)
                        throw new Exception("Input file is not a HIPAA 835 file.");
                    break;

                case "837":
                    if (edi.HipaaStd != HIPAA_STD.HIPAA_837P2 && edi.HipaaStd != HIPAA_STD.HIPAA_SNIP_837P 
                        && edi.HipaaStd != HIPAA_STD.HIPAA_837I2 && edi.HipaaStd != HIPAA_STD.HIPAA_SNIP_837I)
                        throw new Exception("Input file is not a HIPAA 837P or 837I file.");
                    break;

                default:
                    throw new Exception("Illogic, input file is not a HIPAA 835 or 837 file.");
            }

            //Validation
            string sError = ParserAsync.Parse(file, out edi);  

            if (!string.IsNullOrEmpty(sError))
                throw new Exception("HIPAA file Paseing error: " + sError);

            // Runs before the duplicate check and the posting, so both see the parsed data as
            // Scramble leaves it.
            if (!licensed)
                TrialRun.Scramble(licensed, edi);

            if (hipaa == "835")
                checkDuplicate835File(edi, ConnectionString);

            // A level outside these three matches no case, so nothing is posted and no error is
            // raised.
            switch (level)
            {
                case PostTransactionLevel.File:
                    HipaaPostFile(edi, ConnectionString);
                    break;

                case PostTransactionLevel.ISA:
                    HipaaPostISA(edi, ConnectionString);
                    break;

                case PostTransactionLevel.ST:
                    HipaaPostST(edi, ConnectionString);
                    break;
            }

            return;
        }

        //-------------------------

        #region Post

        private static void checkDuplicate835File(CEdiFile edi, string conString)
        {
            // For each 835 transaction set, counts Edi835 rows with the same check or EFT number
            // and payer EIN, comparing null values as empty strings. The first match throws,
            // before any row is written. Sets whose payload is not C835 are skipped.
            using (SqlConnection con = new SqlConnection(conString))
            {
                DbCtx ctx = new DbCtx(con);
                ctx.con.Open();

                foreach (CISA cIsa in edi)
                {
                    foreach (CGS cGs in cIsa)
                    {
                        foreach (CST cSt in cGs)
                        {
                            C835 hipaa = cSt.HipaaData as C835;

                            if (hipaa != null)
                            {
                                // check for dup transactions
                                 string sSql = "Select count(*) from Edi835 where CheckOrEftNo = @CheckOrEftNo And PayerEIN = @PayerEIN";
                                 int nFound;
                                 using (SqlCommand cmd = new SqlCommand(sSql, con))
                                 {
                                     cmd.Parameters.AddWithValue("@CheckOrEftNo", hipaa.CheckOrEftNo ?? "");
                                     cmd.Parameters.AddWithValue("@PayerEIN", hipaa.PayerEIN ?? "");
                                     nFound = Convert.ToInt32(cmd.ExecuteScalar());
                                 }

                                 if (nFound > 0)
                                 {
                                     string sErr = "Transaction is posted already." + Environment.NewLine +
                                         "Check or EFT #: " + hipaa.CheckOrEftNo + " from payer EIN: " + hipaa.PayerEIN;
                                     throw new Exception(sErr);
                                 }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Posts the whole file in one transaction. If any post throws, Commit is never reached,
        /// and disposing the uncommitted transaction rolls everything back. Example: a file with
        /// two ISAs whose second one fails leaves no rows at all.
        /// </summary>
        private static void HipaaPostFile(CEdiFile edi, string conString)
        {
            using ( SqlConnection con = new SqlConnection(conString) )
            {
                DbCtx ctx = new DbCtx(con);
                ctx.con.Open();

                ctx.txn = con.BeginTransaction();
                using (SqlTransaction Txn = ctx.txn)
                {
                    foreach (CISA cIsa in edi)
                    {
                        int IsaID = EdiISA.Post(cIsa, ctx, edi.Name);

                        foreach (CGS cGs in cIsa)
                        {
                            int GsID = EdiGS.Post(cGs, IsaID, ctx);

                            foreach (CST cSt in cGs)
                            {
                                DbTransactionSet.PostTS(cSt, cGs.Hipaa_Std, GsID, ctx);
                            }
                        }
                    }

                    ctx.txn.Commit();
                }
            }

            return;
        }


       // -----------------
        private static void HipaaPostISA(CEdiFile edi, string conString)
        {
            // Uses one transaction per ISA. With two ISAs, a failure in the second rolls back only
            // its own rows and keeps the first, already committed.
            using (SqlConnection con = new SqlConnection(conString))
            {
                DbCtx ctx = new DbCtx(con);
                ctx.con.Open();

                foreach (CISA cIsa in edi)
                {
                    // separare transaction if file fails to post entirely
                    ctx.txn = con.BeginTransaction();
                    using (SqlTransaction Txn = ctx.txn)
                    {
                        int IsaID = EdiISA.Post(cIsa, ctx, edi.Name);

                        foreach (CGS cGs in cIsa)
                        {
                            int GsID = EdiGS.Post(cGs, IsaID, ctx);

                            foreach (CST cSt in cGs)
                            {
                                DbTransactionSet.PostTS(cSt, cGs.Hipaa_Std, GsID, ctx);
                            }
                        }

                        ctx.txn.Commit();
                    }
                }
            }

            return;
        }
 
        // -----------------
        private static void HipaaPostST(CEdiFile edi, string conString)
        {
            // Each ST gets its own transaction, while the ISA and GS rows are posted outside those
            // transactions. A failing ST rolls back only its own rows, and its exception stops the
            // remaining sets.
            using (SqlConnection con = new SqlConnection(conString))
            {
                DbCtx ctx = new DbCtx(con);
                ctx.con.Open();

                foreach (CISA cIsa in edi)
                {
                    int IsaID = EdiISA.Post(cIsa, ctx, edi.Name);

                    foreach (CGS cGs in cIsa)
                    {
                        int GsID = EdiGS.Post(cGs, IsaID, ctx);

                        foreach (CST cSt in cGs)
                        {
                            // separare transaction if St fails to post entirely
                            ctx.txn = con.BeginTransaction();
                            using (SqlTransaction Txn = ctx.txn)
                            {
                                DbTransactionSet.PostTS(cSt, cGs.Hipaa_Std, GsID, ctx);

                                ctx.txn.Commit();
                            }
                        }
                    }
                }
            }

            return;
        }

        #endregion
    }
}
