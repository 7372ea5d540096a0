/*
 * Each test builds its own database through TestDb, writes small 837P, 837I or 835 interchanges
 * into that database's folder, posts them with EdiFile.Post, and reads rows back through the Edi*,
 * Db* and SelectDb retrieval methods. The tests cover creating and clearing databases, posting at
 * File, ISA and ST level, refusing a duplicate 835, error texts for wrong input, and how much a
 * parse failure leaves unposted. No state is shared between tests except the static
 * SelectDb.ConnectionString, which relies on the assembly-wide xUnit setting in TestDb.cs that
 * runs tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Calvirix.Hipaa.App.HipaaDataDb;
using Calvirix.Hipaa.App.HipaaDataDb.H837;
using Calvirix.Hipaa.ClaimAnalytics;
using Xunit;

namespace Calvirix.Hipaa.Tests
{
    public class HipaaDataDbTests
    {
        /// <summary>
        /// These go into GS08 through TestDb.Write, which makes 835 sets only when the guide
        /// contains "X221" and otherwise writes 837 sets that repeat the guide in ST03.
        /// </summary>
        const string Guide837P = "005010X222A1", Guide837I = "005010X223A2", Guide835 = "005010X221A1";

        [Fact]
        public void CreateDb837MakesTheTablesOnceAndOnlyForAKnownKind()
        {
            using (var db = new TestDb())
            {
                // A null return means success, so this shows that the TestDb constructor already
                // made the 837 tables.
                Assert.Null(DbDatabase.ClearDb(db.Con, "837"));
                // CreateDb reports failure as a returned text rather than throwing; here the
                // catalog name clashes with the one the constructor created.
                Assert.Equal("SQL Exception: Database 'Db' already exists. Choose a different database name.", DbDatabase.CreateDb(db.Con, "837", null, null));
                // The catalog name "Other" is not taken yet, so this refusal comes from the
                // unknown kind "836".
                Assert.StartsWith("Exception: Illogic-HipaaDatabase.Create.", DbDatabase.CreateDb(db.Con.Replace("=Db", "=Other"), "836", null, null));
            }
        }

        [Fact]
        public void CreateDb835WithFolderAndFilePutsTheDatabaseThere()
        {
            // Passing null skips CreateDb in the constructor, so this test can call it with its
            // own folder and file name.
            using (var db = new TestDb(null))
            {
                string folder = Directory.CreateDirectory(Path.Combine(db.Folder, "data")).FullName;
                Assert.Null(DbDatabase.CreateDb(db.Con, "835", folder, "PayFile"));
                Assert.True(File.Exists(Path.Combine(folder, "PayFile.mdf")));
                // The payer of a freshly created database gets ID 1, which the next line looks up.
                db.Post(PostTransactionLevel.File, "835", Guide835, TestDb.R835);
                Assert.Equal("BIG PLAN", DbPayer.RetrieveById(db.Con, 1).PayerName);
            }
        }

        [Theory]
        [InlineData(PostTransactionLevel.File)]
        [InlineData(PostTransactionLevel.ISA)]
        [InlineData(PostTransactionLevel.ST)]
        public void Post837PAnd837IAtEachLevel(PostTransactionLevel level)
        {
            using (var db = new TestDb())
            {
                // Both files go into one database, so the claims and GS rows of the second post
                // follow those of the first.
                db.Post(level, "837", Guide837P, TestDb.P837);
                db.Post(level, "837", Guide837I, TestDb.I837);
                SelectDb.ConnectionString = db.Con;
                // Rows come back in posting order: PCN1 and PCN2 from the 837P body, then PCN3
                // from the 837I body.
                var claims = SelectDb.ClaimsOfPatient(0).Rows.Cast<System.Data.DataRow>().Select(r => r["PatientControlNo"]);
                Assert.Equal(new[] { "PCN1", "PCN2", "PCN3" }, claims);
                // The second post made GS row 2, whose Version is the GS08 guide that Write put
                // in.
                Assert.Equal(Guide837I, EdiGS.RetrieveOneByID(db.Con, 2).Version);
            }
        }

        [Fact]
        public void Post835RefusesASecondPostOfTheSameCheck()
        {
            using (var db = new TestDb("835"))
            {
                db.Post(PostTransactionLevel.ST, "835", Guide835, TestDb.R835);
                // Posting the same file again throws, and the message names EFT123, the trace
                // number from the TRN segment of R835.
                var e = Assert.Throws<Exception>(() => db.Post(PostTransactionLevel.ST, "835", Guide835, TestDb.R835));
                Assert.StartsWith("Transaction is posted already.", e.Message);
                Assert.Contains("EFT123", e.Message);
                // Provider 1 is the payee from the N1*PE segment, kept from the first post.
                Assert.Equal("RIVERSIDE CLINIC", DbProvider.RetrieveById(db.Con, 1).Name.Last);
            }
        }

        [Fact]
        public void ClearDbEmptiesTheTablesAndKeepsThem()
        {
            using (var db837 = new TestDb())
            using (var db835 = new TestDb("835"))
            {
                db837.Post837();
                db835.Post(PostTransactionLevel.File, "835", Guide835, TestDb.R835);

                // ClearDb is checked on both kinds; afterwards row 1 is gone from the ISA table
                // and from the payer table.
                Assert.Null(DbDatabase.ClearDb(db837.Con, "837"));
                Assert.Null(DbDatabase.ClearDb(db835.Con, "835"));
                Assert.Null(EdiISA.RetrieveOneByID(db837.Con, 1));
                Assert.Null(DbPayer.RetrieveById(db835.Con, 1));
                Assert.StartsWith("Exception: Illogic-HipaaDatabase.ClearDb.", DbDatabase.ClearDb(db837.Con, "836"));

                db837.Post837();
                db835.Post(PostTransactionLevel.File, "835", Guide835, TestDb.R835);
                // After clearing and reposting, the payer has ID 2, not 1, so IDs keep counting
                // across ClearDb.
                Assert.Equal("BIG PLAN", DbPayer.RetrieveById(db835.Con, 2).PayerName);
            }
        }

        [Fact]
        public void PostedRecordsReadBackById()
        {
            using (var db = new TestDb())
            {
                db.Post(PostTransactionLevel.File, "837", Guide837P, TestDb.P837);
                string con = db.Con;

                EdiISA isa = EdiISA.RetrieveOneByID(con, 1);
                Assert.Equal("000000001", isa.ControlNumber);
                // FolderName is the folder that holds the posted file, which Write always places
                // in db.Folder.
                Assert.Equal(db.Folder, isa.FolderName);
                EdiGS gs = EdiGS.RetrieveManyByISAId(con, isa.ID).Single();
                Db837 e837 = Db837.RetrieveManyByGSId(con, gs.ID).Single();
                Assert.Equal("B100", e837.BatchReferenceNo);
                // Built from the BHT date 20201231 and the BHT time 1200.
                Assert.Equal(new DateTime(2020, 12, 31, 12, 0, 0), Db837.RetrieveOneByID(con, e837.ID).BatchDateTime);

                // This lookup takes the ID of the 837 record, not the GS ID.
                DbBillingProvider bp = DbBillingProvider.RetrieveManyByGSId(con, e837.ID).Single();
                DbProvider provider = DbProvider.RetrieveById(con, bp.ProviderID);
                // NPI comes from NM1*85, TIN from REF*EI, taxonomy from PRV and the nine-digit zip
                // from the N4 of the billing provider loop.
                Assert.Equal(new[] { "1234567893", "371234567", "207Q00000X", "627011234" },
                    new[] { provider.NPI, provider.TIN, provider.TaxonomyCode, provider.Address.Zip });
                // PayToID points to the second provider row, made from the NM1*87 loop, whose N3
                // is the PO box.
                Assert.Equal("PO BOX 9", DbProvider.RetrieveById(con, DbBillingProvider.RetrieveOneByID(con, bp.ID).PayToID.Value).Address.Address1);

                // The first subscriber is SMITH JOHN; SBR02 "18" sets the relation codes checked
                // below for both the subscriber and the patient row.
                DbSubscriber sub = DbSubscriber.RetrieveClaimsByID(con, bp.ID).First();
                Assert.Equal("BIG PLAN", DbPayer.RetrieveById(con, sub.PayerID.Value).PayerName);
                Assert.Equal(sub.PersonID, DbSubscriber.RetrieveById(con, sub.ID).PersonID);
                Assert.Equal("18", DbSubscriber.RetrieveOneByID(con, sub.ID).PatientRelationCode);
                DbPatient patient = DbPatient.RetrieveManyByGSId(con, sub.ID).Single();
                Assert.Equal(patient.PersonID, DbPatient.RetrieveById(con, patient.ID).PersonID);
                Assert.Equal("18", DbPatient.RetrieveOneByID(con, patient.ID).RelationshipCode);
                DbPerson person = DbPerson.RetrieveById(con, patient.PersonID);
                Assert.Equal("12 ELM RD", person.Address.Address1);
                // DbAddress formats as "Address1, City, State Zip"; the next line shows that with
                // no state or zip, nothing follows the city.
                Assert.Equal("12 ELM RD, SPRINGFIELD, IL 62702", string.Format("{0}", person.Address));
                Assert.Equal("PO BOX 9, SPRINGFIELD", new DbAddress { Address1 = "PO BOX 9", City = "SPRINGFIELD" }.ToString());
                // The DMG birth date is 19700115; the test accepts anything within a year and a
                // day of it.
                Assert.InRange(person.DOB.Value, new DateTime(1969, 1, 14), new DateTime(1971, 1, 16));

                DbClaim claim = DbClaim.RetrieveClaimsByID(con, patient.ID).Single();
                // 150 is CLM02 and 20 is the AMT*F5 amount.
                Assert.Equal(new decimal?[] { 150, 20 }, new[] { claim.TotalCharge, DbClaim.RetrieveOneByID(con, claim.ID).PatientPaid });
                // The codes come from the two HI composites, in segment order.
                Assert.Equal(new[] { "J449", "R05" }, DbDiagCode.RetrieveDiagCodesByClaimID(con, claim.ID).Select(c => c.Code));
                DbOtherSubscriber other = DbOtherSubscriber.RetrieveOtherSubscribersByID(con, claim.ID).Single();
                // 90 is the AMT*D amount in the other-subscriber loop of claim PCN1.
                Assert.Equal(90, other.PayerPaidAmount);
                Assert.Equal("SECOND PLAN", DbPayer.RetrieveById(con, other.PayerID.Value).PayerName);
            }
        }

        [Fact]
        public void PostRefusesAWrongKindAMissingFileAndAMalformedFile()
        {
            using (var db = new TestDb())
            {
                string file = db.Write(Guide837P, TestDb.P837);
                // An unknown kind gives a general message; "835" on an 837 file and "837" on a
                // missing path each give the message for that kind.
                Assert.Equal("Illogic, input file is not a HIPAA 835 or 837 file.",
                    Assert.Throws<Exception>(() => EdiFile.Post(file, db.Con, PostTransactionLevel.File, false, "836")).Message);
                Assert.Equal("Input file is not a HIPAA 835 file.",
                    Assert.Throws<Exception>(() => EdiFile.Post(file, db.Con, PostTransactionLevel.File, false, "835")).Message);
                Assert.Equal("Input file is not a HIPAA 837P or 837I file.",
                    Assert.Throws<Exception>(() => EdiFile.Post(file + ".none", db.Con, PostTransactionLevel.File, false, "837")).Message);

                // Putting a 9 in front of each SE01 count makes the count wrong, so parsing fails.
                File.WriteAllText(file, File.ReadAllText(file).Replace("SE*", "SE*9"));
                Assert.StartsWith("HIPAA file Paseing error: ",
                    Assert.Throws<Exception>(() => EdiFile.Post(file, db.Con, PostTransactionLevel.File, false, "837")).Message);
                // No ISA row was written, so a parse failure at File level posts nothing.
                Assert.Null(EdiISA.RetrieveOneByID(db.Con, 1));
            }
        }

        [Fact]
        public void AnUnreadableTransactionTakesDownItsSetAtSTLevelAndTheFileAtFileLevel()
        {
            // "15x0" makes the CLM02 amount of the second body non-numeric.
            string bad = TestDb.I837.Replace("CLM*PCN3*1500", "CLM*PCN3*15x0");
            using (var st = new TestDb())
            using (var file = new TestDb())
            {
                // At ST level, set 0001 (the 837P body) is posted and set 0002 is rejected, with
                // Write's set number in the message.
                var e = Assert.Throws<Exception>(() => st.Post(PostTransactionLevel.ST, "837", Guide837P, TestDb.P837, bad));
                Assert.Equal("Parsing transaction 0002 failed.  This transaction is not posted.", e.Message);
                Assert.Single(Db837.RetrieveManyByGSId(st.Con, 1));

                // At File level the same bad set stops the whole file, and no ISA row is left.
                Assert.Throws<Exception>(() => file.Post(PostTransactionLevel.File, "837", Guide837P, TestDb.P837, bad));
                Assert.Null(EdiISA.RetrieveOneByID(file.Con, 1));
            }
        }
    }
}
