/*
 * Test data: a database of its own for each test, in a temporary folder, made by DbDatabase.CreateDb,
 * and the small 837P, 837I and 835 files that the tests write into that folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Calvirix.Hipaa.App.HipaaDataDb;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calvirix.Hipaa.Tests
{
    /// <summary>
    /// Each instance owns a new temporary folder and a database named Db in it; Dispose deletes the
    /// folder.
    /// </summary>
    sealed class TestDb : IDisposable
    {
        /// <summary>
        /// Only the segments between ST and SE, which Write adds; Write splits on '~' and trims, so
        /// the line breaks and indentation do not matter.
        /// </summary>
        internal const string P837 = @"BHT*0019*00*B100*20201231*1200*CH~
            NM1*41*2*BILLING SERVICE*****46*S1~ NM1*40*2*BIG PLAN*****46*R1~
            HL*1**20*1~ PRV*BI*PXC*207Q00000X~
            NM1*85*2*RIVERSIDE CLINIC*****XX*1234567893~ N3*100 MAIN ST~ N4*SPRINGFIELD*IL*627011234~ REF*EI*371234567~
            NM1*87*2~ N3*PO BOX 9~ N4*SPRINGFIELD*IL*62701~
            HL*2*1*22*0~ SBR*P*18*G1*ACME*****CI~
            NM1*IL*1*SMITH*JOHN****MI*M111~ N3*12 ELM RD~ N4*SPRINGFIELD*IL*62702~ DMG*D8*19700115*M~
            NM1*PR*2*BIG PLAN*****PI*P1~
            CLM*PCN1*150***11:B:1*Y*A*Y*Y~ AMT*F5*20~ HI*ABK:J449*ABF:R05~
            NM1*82*1*JONES*MARY****XX*1098765432~
            SBR*S*01*G2*OTHER*****CI~ CAS*CO*45*10~ AMT*D*90~
            NM1*IL*1*SMITH*JANE****MI*M222~ NM1*PR*2*SECOND PLAN*****PI*P2~
            LX*1~ SV1*HC:99213:25*100*UN*1***1~ DTP*472*D8*20201215~ SVD*P2*90*HC:99213**1~ CAS*CO*45*10~
            LX*2~ SV1*HC:81002*50*UN*1***1~
            HL*3*1*22*1~ SBR*P**G1*ACME*****CI~ NM1*IL*1*DOE*ROBERT****MI*M333~ NM1*PR*2*BIG PLAN*****PI*P1~
            HL*4*3*23*0~ PAT*19~ NM1*QC*1*DOE*EMILY~ DMG*D8*20100520*F~
            CLM*PCN2*80***11:B:1*Y*A*Y*Y~ HI*ABK:J069~ LX*1~ SV1*HC:99212*80*UN*1***1~";

        /// <summary>
        /// One claim, PCN3, which AnUnreadableTransaction test alters.
        /// </summary>
        internal const string I837 = @"BHT*0019*00*B200*20201230*0900*CH~
            NM1*41*2*BILLING SERVICE*****46*S1~ NM1*40*2*MEDICARE*****46*R2~
            HL*1**20*1~ NM1*85*2*GENERAL HOSPITAL*****XX*1112223334~ N3*1 HOSPITAL DR~ N4*SPRINGFIELD*IL*62704~
            HL*2*1*22*0~ SBR*P*18*******MB~ NM1*IL*1*BROWN*ALICE****MI*M444~ DMG*D8*19400101*F~
            NM1*PR*2*MEDICARE*****PI*MC1~
            CLM*PCN3*1500***11:A:1**A*Y*Y~ DTP*434*RD8*20201201-20201203~ CL1*1*7*01~ HI*ABK:I10~
            NM1*71*1*GREEN*PAUL****XX*1231231231~
            LX*1~ SV2*0300*HC:80053*500*UN*1~";

        /// <summary>
        /// An 835 body with one payer, one payee and one claim.
        /// </summary>
        internal const string R835 = @"BPR*I*150*C*ACH*CCP*01*999999999*DA*123456*1512345678**01*999988880*DA*98765*20210110~
            TRN*1*EFT123*1512345678~
            N1*PR*BIG PLAN~ N1*PE*RIVERSIDE CLINIC*XX*1234567893~ REF*TJ*371234567~
            LX*1~ CLP*PCN1*1*150*130*20*12*CTL1*11*1~ NM1*QC*1*SMITH*JOHN****MI*M111~
            SVC*HC:99213:25*100*90**1~ DTM*472*20201215~ CAS*CO*45*10~ LQ*HE*N130~
            PLB*1234567893*20211231*CV:CP1*-20~";

        internal readonly string Folder, Con;

        internal TestDb(string hipaa = "837")
        {
            Folder = Path.Combine(Path.GetTempPath(), "hipaa-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // The catalog name is written as "=Db" so a test can swap it for another name.
            Con = "Data Source=" + Folder + ";Initial Catalog=Db";
            // With null, no tables are made, and the caller creates them itself.
            if (hipaa != null)
                Assert.Null(DbDatabase.CreateDb(Con, hipaa, null, null));
        }

        /// <summary>
        /// Writes an interchange of one group (GS08 guide) holding a transaction set for each body.
        /// </summary>
        internal string Write(string guide, params string[] bodies)
        {
            string id = guide.Contains("X221") ? "835" : "837";
            // The ISA control number is fixed at 000000001, which PostedRecordsReadBackById reads
            // back.
            var sb = new StringBuilder("ISA*00*          *00*          *ZZ*SUBMITTERID    *ZZ*RECEIVERID     *201231*1200*^*00501*000000001*0*T*:~\n");
            sb.Append("GS*HC*SUBMITTERID*RECEIVERID*20201231*1200*1*X*" + guide + "~\n");
            for (int i = 0; i < bodies.Length; i++)
            {
                // Dropping empty strings keeps the trailing '~' and blank lines from becoming
                // segments.
                string[] segments = bodies[i].Split('~').Select(s => s.Trim()).Where(s => s != "").ToArray();
                // Sets are numbered 0001, 0002 and so on; error messages quote these numbers.
                string number = (i + 1).ToString("0000");
                sb.Append("ST*" + id + "*" + number + (id == "837" ? "*" + guide : "") + "~\n");
                foreach (string segment in segments)
                    sb.Append(segment + "~\n");
                // SE01 counts the body segments plus ST and SE; a body of 8 segments gives SE*10.
                sb.Append("SE*" + (segments.Length + 2) + "*" + number + "~\n");
            }
            // GE01 is the number of sets, and the IEA control matches the fixed ISA one.
            sb.Append("GE*" + bodies.Length + "*1~\nIEA*1*000000001~\n");
            // A new GUID name for each file lets several writes share one folder.
            string file = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".edi");
            File.WriteAllText(file, sb.ToString());
            return file;
        }

        internal void Post(PostTransactionLevel level, string hipaa, string guide, params string[] bodies)
        {
            EdiFile.Post(Write(guide, bodies), Con, level, false, hipaa);
        }

        internal void Post837()
        {
            // The 837P file is posted first, so its rows take the lower IDs.
            Post(PostTransactionLevel.File, "837", "005010X222A1", P837);
            Post(PostTransactionLevel.File, "837", "005010X223A2", I837);
        }

        public void Dispose()
        {
            // Deletes the folder recursively, including the posted files.
            Directory.Delete(Folder, true);
        }
    }
}
