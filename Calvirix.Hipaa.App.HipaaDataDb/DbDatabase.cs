/*
 * Creates or empties a HIPAA database for one of two transaction kinds, "835" or "837", chosen by
 * a string code. CreateDb picks the matching table definitions, then builds the database, the EDI
 * control tables and finally the HIPAA tables. ClearDb deletes every row from a fixed list of
 * tables for that kind. Both catch any exception and return its message with a prefix, or null on
 * success, so callers must check the returned string rather than expect a throw.
 */
using System;
using System.Linq;
using System.Data.SqlClient;

using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.App.HipaaDataDb.H835;
using Calvirix.Hipaa.App.HipaaDataDb.H837;




namespace Calvirix.Hipaa.App.HipaaDataDb
{
    public class DbDatabase
    {
        public static string CreateDb(string sCon, string hipaa, string folder, string file)
       { 
            string sErr = null;
            try
            {
                DbDef db = new DbDef();
                db.ConnectionString = sCon;
                db.DbFolder = folder;
                db.DbFile = file;

                switch (hipaa)
                {
                    case "835":
                        db.TableDefs = Db835TableDefs.HipaaTables;
                        break;

                    case "837":
                        db.TableDefs = Db837TableDefs.HipaaTables;
                        break;

                    default:
                        // Thrown inside the try, so an unknown code reaches the caller as an
                        // "Exception: " message instead of propagating.
                        throw new Exception("Illogic-HipaaDatabase.Create.  Please Contact CALVIRIX Computing Support.");
                }

                // database and Non Hipaa Tables
                Database.CreateDb(db);
                // Runs with only the connection string, between creating the database and creating
                // its HIPAA tables. A failure at any step skips the steps after it but leaves
                // whatever earlier steps made.
                EdiTableDefs.CreateEdiControlTables(db.ConnectionString); // main Hipaa Edi file tables

                //Hipaa Tables
                Database.CreateTables(db);

            }
            catch (SqlException e)
            {
                // SqlException derives from Exception, so its catch must come first to be reached.
                sErr = "SQL Exception: " + e.Message;
            }
            catch (Exception e)
            {
                sErr = "Exception: " + e.Message;
            }

            return sErr;
        }
//--------------------------------------

        public static string ClearDb(string ConnectionString, string hipaa)
        {
            string sRetVal = null;

            try
            {
                switch (hipaa)
                {
                    case "835":
                        Clear835Tables(ConnectionString);
                        break;

                    case "837":
                      Clear837Tables(ConnectionString);
                        break;

                    default:
                        throw new Exception("Illogic-HipaaDatabase.ClearDb.  Please Contact CALVIRIX Computing Support.");
                }

            }
            catch (SqlException e)
            {
                sRetVal = "SQL Exception: " + e.Message;
            }
            catch (Exception e)
            {
                sRetVal = "Exception: " + e.Message;
            }

            return sRetVal;
        }

        // 
        // Delete from information in HIPAA DB, but leave the table definitions & EdiControl tables & import history
        // This is so users can reset the hipaa DB to start fresh for testing etc.
        // -----------------------------
        private static void Clear837Tables(string ConnectionString)
        {
        
            // Each delete runs as its own command with no transaction. A failure partway through
            // leaves the earlier tables already emptied and the later ones untouched.
            using(SqlConnection con = new SqlConnection(ConnectionString))
            {
                con.Open();
                DbCtx ctx = new DbCtx(con);

                //order maters
                deleteAllTableRows("PmtAdjustments", con);
                deleteAllTableRows("LineAdjudications", con);
                deleteAllTableRows("ServiceLineNotes", con);
                deleteAllTableRows("ServiceLineSegments", con);
                deleteAllTableRows("ClaimNotes", con);
                deleteAllTableRows("ClaimSegments", con);
                deleteAllTableRows("OtherSubscribers", con);
                deleteAllTableRows("EdiSegments", con);
                deleteAllTableRows("DiagnosticCodes", con);
                deleteAllTableRows("ServiceLines", con);
                deleteAllTableRows("Claims", con);

                deleteAllTableRows("Patients", con);
                deleteAllTableRows("Subscribers", con);
                deleteAllTableRows("BillingProviders", con);
                deleteAllTableRows("People", con);
                deleteAllTableRows("Providers", con);
                deleteAllTableRows("Payers", con);

                // The EDI envelope tables are emptied last, after every claim, party and payer
                // table.
                deleteAllTableRows("Edi837", con);
                deleteAllTableRows("EdiGS", con);
                deleteAllTableRows("EdiISA", con);
            }

        }
        // -----------------------------
        private static void Clear835Tables(string ConnectionString)
        {

            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                con.Open();
                DbCtx ctx = new DbCtx(con);

                //order maters
                deleteAllTableRows("PmtAdjustments", con); 
                // PmtAdjustments, EdiGS, EdiISA, Payers and Providers appear in both this list and
                // the 837 list.
                deleteAllTableRows("ServiceLinePmts", con);
                deleteAllTableRows("ClaimPmts", con);
                deleteAllTableRows("EntityNames", con);
                deleteAllTableRows("ClaimPmtGroups", con);
                deleteAllTableRows("ProviderAdjustments", con);
                deleteAllTableRows("Edi835", con);                

                deleteAllTableRows("EdiGS", con);
                deleteAllTableRows("EdiISA", con);
                deleteAllTableRows("Payees", con);
                deleteAllTableRows("Payers", con);
                deleteAllTableRows("Providers", con);

            }

        }
        // -----------------------------
        private static void deleteAllTableRows(string table, SqlConnection con)
        {
            // A DELETE with no WHERE removes every row. The table name is joined into the SQL
            // text, and every caller here passes a fixed literal name.
            SqlCommand cmd = new SqlCommand("Delete from " + table, con);
            cmd.ExecuteNonQuery();
        }



    }
}
