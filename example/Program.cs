/*
 * Example of the HipaaDataDb and SqlUtil libraries, doing a caller's part and no more. Every post is
 * unlicensed: the trial stays in force and the personal data of the posted file is scrambled.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.HipaaDataDb;
using Calvirix.Hipaa.App.HipaaDataDb.H837;

namespace Calvirix.Hipaa.Example
{
    /// <summary>
    /// Runs the one library call that the verb in the first argument names, and turns its outcome
    /// into an exit code: 0 on success, 1 when the call returns or throws an error, and 2 for bad
    /// usage.
    /// </summary>
    static class Program
    {
        const string usage = @"Usage:
  HipaaExample.exe create <connection string> <837|835> [<folder> <file>]
  HipaaExample.exe post <EDI file> <connection string> <File|ISA|ST> <837|835>
  HipaaExample.exe clear <connection string> <837|835>
  HipaaExample.exe show <connection string of an 837 database> <EdiISA ID>
  HipaaExample.exe reflect";
        /// <summary>
        /// The fewest arguments each verb needs, counting the verb itself. Extra arguments are
        /// accepted, and create uses its fourth and fifth when they are given.
        /// </summary>
        static readonly Dictionary<string, int> argumentCount = new Dictionary<string, int> {
            { "create", 3 }, { "post", 5 }, { "clear", 3 }, { "show", 3 }, { "reflect", 1 } };

        static int Main(string[] args)
        {
            int count;
            // No arguments, an unknown verb or too few arguments all print the usage. For example,
            // "post a.edi conn File" has 4 arguments of the 5 needed, so it is refused.
            if (args.Length == 0 || !argumentCount.TryGetValue(args[0], out count) || args.Length < count)
            {
                Console.WriteLine(usage);
                return 2;
            }
            try
            {
                switch (args[0])
                {
                    case "create":
                        // CreateDb gives back its error text, or null on success, and report turns
                        // that into the exit code. A folder or file left off is passed as null.
                        return report(DbDatabase.CreateDb(args[1], args[2], args.Length > 3 ? args[3] : null, args.Length > 4 ? args[4] : null));
                    case "post":
                        // The parse ignores case, so "isa" is taken as ISA. A name that is not in
                        // the enum throws ArgumentException, which the catch below reports with
                        // exit code 1.
                        var level = (PostTransactionLevel)Enum.Parse(typeof(PostTransactionLevel), args[3], true);
                        // Only an exception from Post counts as an error here. If the call
                        // returns, the post is reported as done.
                        EdiFile.Post(args[1], args[2], level, false, args[4]);
                        return report(null);
                    case "clear":
                        return report(DbDatabase.ClearDb(args[1], args[2]));
                    case "show":
                        // A non-numeric ID makes int.Parse throw FormatException, which is
                        // reported like any other failure.
                        show(args[1], int.Parse(args[2]));
                        return 0;
                    default:
                        // Only "reflect" reaches this branch, because the check above admits just
                        // the five verbs in argumentCount.
                        Calvirix.Hipaa.App.SqlUtil.SqlUtil.TestingReflection();
                        return 0;
                }
            }
            catch (Exception e)
            {
                // All failures end here, from argument parsing as well as from the library. Only
                // the message is printed, and the exit code is 1.
                return report(e.Message);
            }
        }

        static int report(string error)
        {
            // A null error prints "Done." and gives 0. Any other value is printed and gives 1.
            Console.WriteLine(error ?? "Done.");
            return error == null ? 0 : 1;
        }

        /// <summary>
        /// Prints what one interchange posted, read back through the retrieval calls.
        /// </summary>
        static void show(string con, int isaID)
        {
            // Reads the interchange first, then walks down through GS, 837, billing provider,
            // subscriber and patient. Each level is fetched by its parent's ID.
            EdiISA isa = EdiISA.RetrieveOneByID(con, isaID);
            if (isa == null)
                throw new Exception("No EdiISA with ID " + isaID);
            Console.WriteLine("ISA {0}: {1}, control number {2}, posted {3}", isa.ID, isa.FileName, isa.ControlNumber, isa.Created);
            foreach (EdiGS gs in EdiGS.RetrieveManyByISAId(con, isa.ID))
            {
                Console.WriteLine("  GS {0}: {1}, {2} transaction sets", gs.ID, gs.Version, gs.TSNo);
                foreach (Db837 e837 in Db837.RetrieveManyByGSId(con, gs.ID))
                {
                    Console.WriteLine("    837 {0}: batch {1} of {2}", e837.ID, e837.BatchReferenceNo, e837.BatchDateTime);
                    // This call is given the 837 row's ID, not the GS ID, even though the method's
                    // name says GSId.
                    foreach (DbBillingProvider bp in DbBillingProvider.RetrieveManyByGSId(con, e837.ID))
                    {
                        // The billing provider row holds only ProviderID, so the name, address and
                        // NPI come from a separate lookup.
                        DbProvider provider = DbProvider.RetrieveById(con, bp.ProviderID);
                        Console.WriteLine("      Billing provider {0}: {1}, {2:0}, NPI {3}", bp.ID, provider.Name, provider.Address, provider.NPI);
                        foreach (DbSubscriber sub in DbSubscriber.RetrieveClaimsByID(con, bp.ID))
                        {
                            // PersonID and PayerID are nullable here. If either is null, .Value
                            // throws InvalidOperationException, which ends show and is reported
                            // through Main's catch.
                            Console.WriteLine("        Subscriber {0}: {1}, payer {2}", sub.ID,
                                DbPerson.RetrieveById(con, sub.PersonID.Value).Name, DbPayer.RetrieveById(con, sub.PayerID.Value).PayerName);
                            // Patients are fetched by the subscriber's ID.
                            foreach (DbPatient patient in DbPatient.RetrieveManyByGSId(con, sub.ID))
                                showPatient(con, patient);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prints one patient and, under each of its claims, the claim's diagnosis codes and other
        /// payers.
        /// </summary>
        static void showPatient(string con, DbPatient patient)
        {
            DbPerson person = DbPerson.RetrieveById(con, patient.PersonID);
            // {2:d} prints the birth date in the current culture's short date form.
            Console.WriteLine("          Patient {0}: {1}, born {2:d}, relationship {3}", patient.ID, person.Name, person.DOB, patient.RelationshipCode);
            foreach (DbClaim claim in DbClaim.RetrieveClaimsByID(con, patient.ID))
            {
                Console.WriteLine("            Claim {0}: {1}, charge {2:0.00}", claim.ID, claim.PatientControlNo, claim.TotalCharge);
                foreach (DbDiagCode code in DbDiagCode.RetrieveDiagCodesByClaimID(con, claim.ID))
                    Console.WriteLine("              Diagnosis {0}: {1} {2}", code.nth, code.Qualifier, code.Code);
                // PayerID is read through .Value here as well, so a null PayerID on any
                // other-subscriber row throws.
                foreach (DbOtherSubscriber other in DbOtherSubscriber.RetrieveOtherSubscribersByID(con, claim.ID))
                    Console.WriteLine("              Other payer {0}: paid {1:0.00}", DbPayer.RetrieveById(con, other.PayerID.Value).PayerName, other.PayerPaidAmount);
            }
        }
    }
}
