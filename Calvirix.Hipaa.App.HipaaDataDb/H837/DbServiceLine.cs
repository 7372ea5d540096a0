/*
 * Writes parsed 837 service lines into the ServiceLines table and its child tables. For each line,
 * Post first stores the related providers through DbProvider.Post to get their IDs. It then
 * inserts the line row through DAL.Insert and uses the returned ID as the key for line
 * adjudications, EDI segments and notes. Which provider, tax and note columns are filled depends
 * on whether the line is a professional (ServiceLineP) or institutional (ServiceLineI) subclass,
 * and any other kind throws. The same DbCtx is handed to every call.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837
{
    /// <summary>
    /// Properties mirror the columns Post writes to ServiceLines; Post reads from the parsed
    /// ServiceLine and never sets these properties.
    /// </summary>
    class DbServiceLine
    {
        public int ID { get; set; }
        public int ClaimID { get; set; }
        public int LineNumber { get; set; }
        public decimal? Charge { get; set; }
        public decimal? NonCoveredCharge { get; set; }
        public string UoMCode { get; set; }
        public double? Quantity { get; set; }

        public string NUBC { get; set; }
        public string ProcedureCodeQualifier { get; set; }
        public string ProcedureCode { get; set; }
        public string ProcedureCodeModifiers { get; set; }
        public string ProcedureCodeDescription { get; set; }

        public string ServiceDateFormat { get; set; }
        public DateTime? ServiceDate { get; set; }
        public DateTime? ServiceEndDate { get; set; }

        public string LineItemControlNo { get; set; }
        public string RepricedLineItemRefNo { get; set; }
        public string AdjustedRepricedLineItemRefNo { get; set; }

        /// <summary>
        /// Written only for 837I lines; 837P inserts leave both out of the parameter list.
        /// </summary>
        public decimal? ServiceTax { get; set; }
        public decimal? FacilityTax { get; set; }


        /// <summary>
        /// Omitted from the insert when the line has no Drug; PrescriptionNo is also omitted when
        /// it is null.
        /// </summary>
        public string NDC { get; set; }
        public double? DrugUnitCount { get; set; }
        public string DrugUOM { get; set; }
        public string PrescriptionNo { get; set; }

        /// <summary>
        /// NoteTPO is written for both line kinds, NotePro only for 837P.
        /// </summary>
        public string NoteTPO { get; set; }
        public string NotePro { get; set; }

        // Provider
        public int? RenderingProviderID { get; set; }
        /// <summary>
        /// Each holds the ID returned by DbProvider.Post, or null when the line's kind does not
        /// post that provider.
        /// </summary>
        public int? PurchasedServiceProviderID { get; set; }
        public int? ServiceFacilityID { get; set; }
        public int? SupervisingProviderID { get; set; }
        public int? OrderingProviderID { get; set; }
        public int? ReferringProviderID { get; set; }
        public int? ReferringPrimaryCareID { get; set; }
        public int? AmbulancePickupLocationID { get; set; }
        public int? AmbulanceDropoffLocationID { get; set; }
        public int? OperatingPhysicianID { get; set; }
        public int? OtherOperatingPhysicianID { get; set; }

        /// <summary>
        /// Post passes no Created value in its insert parameters.
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Lines are handled in list order; an unsupported subclass throws before any of its own
        /// providers are posted, but the inserts for earlier lines in the list have already been
        /// issued.
        /// </summary>
        internal static void Post(int ClaimID,
            List<ServiceLine> sls, DbCtx ctx)
        {
            foreach (ServiceLine sl in sls)
            {
                // Every provider ID starts as null and is still added as a nullable parameter, so
                // providers the line's kind does not use are passed as null.
                int? renderingProviderID = null;
                int? purchasedServiceProviderID = null;
                int? serviceFacilityID = null;
                int? supervisingProviderID = null;
                int? orderingProviderID = null;
                int? referringProviderID = null;
                int? referringPrimaryCareID = null;
                int? ambulancePickupLocationID = null;
                int? ambulanceDropoffLocationID = null;
                int? operatingPhysicianID = null;
                int? otherOperatingPhysicianID = null;

                ServiceLineP slP;
                ServiceLineI slI;
                // 837P lines post nine related parties; they are stored before the line row
                // because their IDs go into it.
                if (sl is ServiceLineP) // 837P
                {
                    slP = sl as ServiceLineP;
                    renderingProviderID = DbProvider.Post(slP.RenderingProvider, ctx);
                    purchasedServiceProviderID = DbProvider.Post(slP.PurchasedServiceProvider, ctx);
                    serviceFacilityID = DbProvider.Post(slP.ServiceFacility, ctx);
                    supervisingProviderID = DbProvider.Post(slP.SupervisingProvider, ctx);
                    orderingProviderID = DbProvider.Post(slP.OrderingProvider, ctx);
                    referringProviderID = DbProvider.Post(slP.ReferringProvider, ctx);
                    referringPrimaryCareID = DbProvider.Post(slP.ReferringPrimaryCare, ctx);
                    ambulancePickupLocationID = DbProvider.Post(slP.AmbulancePickUpLocation, ctx);
                    ambulanceDropoffLocationID = DbProvider.Post(slP.AmbulanceDropOffLocation, ctx);
                }
                else if (sl is ServiceLineI) // 837I
                {
                    // 837I lines post only four parties; the other seven IDs stay null.
                    slI = sl as ServiceLineI;
                    operatingPhysicianID = DbProvider.Post(slI.OperatingPhysician, ctx);
                    otherOperatingPhysicianID = DbProvider.Post(slI.OtherOperatingPhysician, ctx);

                    renderingProviderID = DbProvider.Post(slI.RenderingProvider, ctx);
                    referringProviderID = DbProvider.Post(slI.ReferringProvider, ctx);
                }
                else
                    throw new Exception("Only 837P or 837I are supported.");

                List<DbField> pms = new List<DbField>();
                pms.Add(new DbField("ClaimID", ClaimID, System.Data.SqlDbType.Int, false));
                pms.Add(new DbField("LineNumber", sl.LineNumber, System.Data.SqlDbType.Int, false));
                pms.Add(new DbField("NUBC", sl.NUBC, System.Data.SqlDbType.VarChar, true));

                // Without a procedure code, the four procedure columns are left out of the list
                // entirely rather than passed as null.
                if (sl.ProcedureCode != null)
                {
                    pms.Add(new DbField("ProcedureCodeQualifier", sl.ProcedureCode.Qualifier, System.Data.SqlDbType.VarChar, true));
                    pms.Add(new DbField("ProcedureCode", sl.ProcedureCode.Code, System.Data.SqlDbType.VarChar, true));
                    pms.Add(new DbField("ProcedureCodeModifiers", sl.ProcedureCode.Modifiers2String(), System.Data.SqlDbType.VarChar, true));
                    pms.Add(new DbField("ProcedureCodeDescription", sl.ProcedureCode.Description, System.Data.SqlDbType.VarChar, true));
                }

                pms.Add(new DbField("Charge", sl.Charged, System.Data.SqlDbType.Money, true));
                pms.Add(new DbField("NonCoveredCharge", sl.ChargedNotCovered, System.Data.SqlDbType.Money, true));
                pms.Add(new DbField("UoMCode", sl.UnitCode, System.Data.SqlDbType.Char, true));
                pms.Add(new DbField("Quantity", sl.Quantity, System.Data.SqlDbType.Decimal, true));

                pms.Add(new DbField("ServiceDateFormat", sl.ServiceDateFormat, System.Data.SqlDbType.VarChar, true));
                pms.Add(new DbField("ServiceDate", sl.ServiceDate, System.Data.SqlDbType.DateTime, true));
                pms.Add(new DbField("ServiceEndDate", sl.ServiceEndDate, System.Data.SqlDbType.DateTime, true));

                pms.Add(new DbField("LineItemControlNo", sl.LineItemControlNo, System.Data.SqlDbType.VarChar, true));
                pms.Add(new DbField("RepricedLineItemRefNo", sl.RepricedLineItemRefNo, System.Data.SqlDbType.VarChar, true));
                pms.Add(new DbField("AdjustedRepricedLineItemRefNo", sl.AdjustedRepricedLineItemRefNo, System.Data.SqlDbType.VarChar, true));


                pms.Add(new DbField("RenderingProviderID", renderingProviderID, System.Data.SqlDbType.Int, true));
                pms.Add(new DbField("PurchasedServiceProviderID", purchasedServiceProviderID, System.Data.SqlDbType.Int, true));
                pms.Add(new DbField("ServiceFacilityID", serviceFacilityID, System.Data.SqlDbType.Int, true));
                pms.Add(new DbField("SupervisingProviderID", supervisingProviderID, System.Data.SqlDbType.Int, true));
                pms.Add(new DbField("OrderingProviderID", orderingProviderID, System.Data.SqlDbType.Int, true));
                pms.Add(new DbField("ReferringProviderID", referringProviderID, System.Data.SqlDbType.Int, true));
                pms.Add(new DbField("ReferringPrimaryCareID", referringPrimaryCareID, System.Data.SqlDbType.Int, true));
                pms.Add(new DbField("AmbulancePickUpLocationID", ambulancePickupLocationID, System.Data.SqlDbType.Int, true));
                pms.Add(new DbField("AmbulanceDropOffLocationID", ambulanceDropoffLocationID, System.Data.SqlDbType.Int, true));
                pms.Add(new DbField("OperatingPhysicianID", operatingPhysicianID, System.Data.SqlDbType.Int, true));
                pms.Add(new DbField("OtherOperatingPhysicianID", otherOperatingPhysicianID, System.Data.SqlDbType.Int, true));

                // Same pattern as the procedure code: with no Drug, no drug parameters are added
                // at all.
                if (sl.Drug != null)
                {
                    pms.Add(new DbField("NDC", sl.Drug.NDC, System.Data.SqlDbType.VarChar, true));
                    pms.Add(new DbField("DrugUnitCount", sl.Drug.UnitCount, System.Data.SqlDbType.Decimal, true));
                    pms.Add(new DbField("DrugUOM", sl.Drug.UoM, System.Data.SqlDbType.VarChar, true));
                    // The prescription number is stored through ToString, so whatever type it has
                    // becomes text.
                    if (sl.Drug.PrescriptionNo != null)
                        pms.Add(new DbField("PrescriptionNo", sl.Drug.PrescriptionNo.ToString(), System.Data.SqlDbType.VarChar, true));
                }

                // 837P adds both note columns; 837I adds its two tax amounts and NoteTPO but never
                // NotePro.
                if (sl is ServiceLineP)
                {
                    pms.Add(new DbField("NoteTPO", getNoteTPO(sl), System.Data.SqlDbType.VarChar, true));
                    pms.Add(new DbField("NotePro", getNotePro(sl), System.Data.SqlDbType.VarChar, true));
                }
                else if (sl is ServiceLineI)
                {
                    slI = sl as ServiceLineI;
                    pms.Add(new DbField("ServiceTax", slI.ServiceTax, System.Data.SqlDbType.Money, true));
                    pms.Add(new DbField("FacilityTax", slI.FacilityTax, System.Data.SqlDbType.Money, true));
                    pms.Add(new DbField("NoteTPO", getNoteTPO(sl), System.Data.SqlDbType.VarChar, true));
                }

                // The returned ID is the new row's key and links every child row posted below to
                // this line, so the insert has to come before them.
                int serviceLineID = DAL.Insert("ServiceLines", pms, ctx);
                DbLineAdjudication.Post(serviceLineID, sl.LineAdjudications, ctx);

                // Segments go to ServiceLineSegments in the order PWK, DTP, REF, then HCP, then
                // the 837P-only segments.
                foreach (Calvirix.Hipaa.Data.Segment.PWK p in sl.PWKs)
                    DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", serviceLineID, p, ctx);
                foreach (Calvirix.Hipaa.Data.Segment.DTP d in sl.DTPs)
                    DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", serviceLineID, d, ctx);
                foreach (Calvirix.Hipaa.Data.Segment.REF r in sl.REFs)
                    DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", serviceLineID, r, ctx);
                // Every note code is also stored as its own row, including a TPO or ADD/DCP note
                // already copied into the NoteTPO or NotePro column.
                foreach (Calvirix.Hipaa.Data.QuoteCode n in sl.Notes.Codes)
                    DbNote.Post("ServiceLineNotes", "ServiceLineID", serviceLineID, n, ctx);

                DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", serviceLineID, sl.HCP, ctx);
                if (sl is ServiceLineP)
                    postServiceLineP(sl as ServiceLineP, serviceLineID, ctx);
            }
        }
        /// <summary>
        /// Posts the 837P-only segments for one line, the single CR1, CR3, CN1 and PS1 segments and
        /// the CRC, QTY, MEA and K3 lists, all under the same ServiceLineID.
        /// </summary>
        static private void postServiceLineP(ServiceLineP slP, int servicelineID, DbCtx ctx)
        {
            DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, slP.CR1, ctx);
            DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, slP.CR3, ctx);
            foreach (Calvirix.Hipaa.Data.Segment.CRC Crc in slP.CRCs)
                DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, Crc, ctx);
            foreach (Calvirix.Hipaa.Data.Segment.QTY Qty in slP.QTYs)
                DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, Qty, ctx);
            foreach (Calvirix.Hipaa.Data.Segment.MEA Mea in slP.MEAs)
                DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, Mea, ctx);
            DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, slP.CN1, ctx);
            foreach (Calvirix.Hipaa.Data.Segment.K3 k3 in slP.K3s)
                DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, k3, ctx);
            DbEdiSegment.Post("ServiceLineSegments", "ServiceLineID", servicelineID, slP.PS1, ctx);
        }
        /// <summary>
        /// Returns the Code of the first note whose Qualifier is exactly "TPO" (case-sensitive).
        /// For example, notes ADD:x, TPO:y, TPO:z give "y". A null line or no match gives null.
        /// </summary>
        static private string getNoteTPO(ServiceLine sl)
        {
            string noteTPO = null;
            if (sl != null)
            {
                foreach (Calvirix.Hipaa.Data.QuoteCode qc in sl.Notes.Codes)
                {
                    if (qc.Qualifier == "TPO")
                    {
                        noteTPO = qc.Code;
                        break;
                    }
                }
            }
            return noteTPO;
        }
        /// <summary>
        /// Returns the whole first ADD or DCP note through QuoteCode.ToString, not just its Code.
        /// For example, notes TPO:a, DCP:b, ADD:c select the DCP note. A null line or no match
        /// gives null.
        /// </summary>
        static private string getNotePro(ServiceLine sl)
        {
            string notePro = null;
            if (sl != null)
            {
                foreach (Calvirix.Hipaa.Data.QuoteCode qc in sl.Notes.Codes)
                {
                    if (qc.Qualifier == "ADD" || qc.Qualifier == "DCP")
                    {
                        notePro = qc.ToString();
                        break;
                    }
                }
            }
            return notePro;
        }


    }
}
