/*
 * STAND-IN for the maker's HIPAA data library (see EdiBin.cs). This file: an 837P or 837I claim
 * transaction set, and its reader: billing providers (2000A), subscribers (2000B), patients (2000C,
 * or the subscriber when the claim hangs under 2000B), claims (2300) with their providers (2310),
 * other subscribers (2320/2330), service lines (2400), drugs (2410), line providers (2420) and
 * line adjudications (2430).
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.Data.H837
{
    public class C837
    {
        public string TSIdCode { get; internal set; }
        public string TSControlNo { get; internal set; }
        public string TSConventionReference { get; internal set; }
        public string StructureCode { get; internal set; }
        public string PurposeCode { get; internal set; }
        public string BatchReferenceNo { get; internal set; }
        public DateTime? BatchDateTime { get; internal set; }
        public string TypeCode { get; internal set; }
        public int TSSegmentCount { get; internal set; }
        public USProvider Submitter { get; internal set; }
        public USPayer Receiver { get; internal set; }
        public List<BillingProvider> BillingProviders { get; } = new List<BillingProvider>();
    }

    public class BillingProvider
    {
        public USProvider Provider { get; internal set; }
        public USProvider PayTo { get; internal set; }
        public USProvider PayToPlan { get; internal set; }
        public List<Subscriber> Subscribers { get; } = new List<Subscriber>();
    }

    /// <summary>
    /// A subscriber or patient loop: the person and a property and casualty claim.
    /// </summary>
    public abstract class PersonLoop
    {
        public USPerson Person { get; internal set; }
        public string CasualtyClaimNo { get; internal set; }
        public QuoteCodes CasualtyClaimContact { get; internal set; }
    }

    public class Subscriber : PersonLoop
    {
        public USPayer Payer { get; internal set; }
        public string PayerResponsibilityCode { get; internal set; }
        public string PatientRelationCode { get; internal set; }
        public string GroupPolicyNumber { get; internal set; }
        public string GroupPolicyName { get; internal set; }
        public string InsuranceType { get; internal set; }
        public string ClaimFilingCode { get; internal set; }
        public List<Patient> Patients { get; } = new List<Patient>();
    }

    public class Patient : PersonLoop
    {
        public string RelationshipCode { get; internal set; }
        public DateTime? DOD { get; internal set; }
        public string Pregnant { get; internal set; }
        public decimal? Weight { get; internal set; }
        public List<Claim> Claims { get; } = new List<Claim>();
    }

    public abstract class Claim
    {
        public string PatientControlNo { get; internal set; }
        public decimal? TotalCharge { get; internal set; }
        public string FacilityCodeQualifier { get; internal set; }
        public string FacilityCode { get; internal set; }
        public string ClaimFrequency { get; internal set; }
        public string ProviderSignature { get; internal set; }
        public string ProviderAcceptAssigment { get; internal set; }
        public string BenefitAssignment { get; internal set; }
        public string ROI { get; internal set; }
        public string PatientSignature { get; internal set; }
        public string RelatedCauseCode1 { get; internal set; }
        public string RelatedCauseCode2 { get; internal set; }
        public string RelatedCauseCode3 { get; internal set; }
        public string AutoAccidentStateCode { get; internal set; }
        public string AutoAccidentCountryCode { get; internal set; }
        public string AutoAccidentState { get; internal set; }
        public string SpecialProgram { get; internal set; }
        public string DelayReason { get; internal set; }
        public string MedicalRecordNo { get; internal set; }
        public decimal? PatientAmountPaid { get; internal set; }
        public string DischargedDateTimeFormat { get; internal set; }
        public DateTime? DischargedDateTime { get; internal set; }
        public string AdmissionDateTimeFormat { get; internal set; }
        public DateTime? AdmissionDateTime { get; internal set; }
        public DateTime? RepricerDate { get; internal set; }
        public List<OtherSubscriber> OtherSubscribers { get; } = new List<OtherSubscriber>();
        public List<DiagCode> DiagCodes { get; } = new List<DiagCode>();
        public List<ServiceLine> ServiceLines { get; } = new List<ServiceLine>();
        public List<DTP> DTPs { get; } = new List<DTP>();
        public List<PWK> PWKs { get; } = new List<PWK>();
        public List<REF> REFs { get; } = new List<REF>();
        public List<K3> K3s { get; } = new List<K3>();
        public GenericSegment CN1 { get; internal set; }
        public GenericSegment HCP { get; internal set; }
        public QuoteCodes Notes { get; } = new QuoteCodes();
    }

    public class ClaimP : Claim
    {
        public USProvider ReferringProvider { get; internal set; }
        public USProvider ReferringPrimaryCare { get; internal set; }
        public USProvider RenderingProvider { get; internal set; }
        public USProvider ServiceFacility { get; internal set; }
        public USProvider SupervisingProvider { get; internal set; }
        public USProvider AmbulancePickUpLocation { get; internal set; }
        public USProvider AmbulanceDropOffLocation { get; internal set; }
        public GenericSegment CR1 { get; internal set; }
        public GenericSegment CR2 { get; internal set; }
        public List<CRC> CRCs { get; } = new List<CRC>();
    }

    public class ClaimI : Claim
    {
        public USProvider AttendingProvider { get; internal set; }
        public USProvider OperatingPhysician { get; internal set; }
        public USProvider OtherOperatingPhysician { get; internal set; }
        public USProvider RenderingProvider { get; internal set; }
        public USProvider ServiceFacility { get; internal set; }
        public USProvider ReferringProvider { get; internal set; }
        public string AdmissionTypeCode { get; internal set; }
        public string AdmissionSourceCode { get; internal set; }
        public string PatientStatusCode { get; internal set; }
        public DateTime? StatementBeginDate { get; internal set; }
        public DateTime? StatementEndDate { get; internal set; }
        public CRC CRC { get; internal set; }
    }

    /// <summary>
    /// 2320/2330: another payer of the claim. Its scalar properties are the columns of OtherSubscribers.
    /// </summary>
    public class OtherSubscriber
    {
        public string PayerSequenceNo { get; internal set; }
        public string RelationshipCode { get; internal set; }
        public string GroupPolicyNumber { get; internal set; }
        public string InsuredGroupName { get; internal set; }
        public string InsuranceType { get; internal set; }
        public string ClaimFilingCode { get; internal set; }
        public string PriorAuthorizationNo { get; internal set; }
        public string PayerControlNo { get; internal set; }
        public decimal? PayerPaidAmount { get; internal set; }
        public decimal? NonCoveredAmount { get; internal set; }
        public decimal? RemainingPatientLiability { get; internal set; }
        public string BenefitAssignCertificateIndicator { get; internal set; }
        public string PatientSignatureSourceCode { get; internal set; }
        public string ROICode { get; internal set; }
        public decimal? OAReimbursementRate { get; internal set; }
        public decimal? OAHCPCSPayableAmount { get; internal set; }
        public string OAPaymentRemarkCodes { get; internal set; }
        public decimal? OAEndStageRenalPayment { get; internal set; }
        public decimal? OANonPayableProfessionalAmount { get; internal set; }
        public USPerson OtherSubscriberPerson { get; internal set; }
        public USPayer OtherPayer { get; internal set; }
        public USProvider OtherPayerReferringProvider { get; internal set; }
        public USProvider OtherPayerReferringPrimaryCareProvider { get; internal set; }
        public USProvider OtherPayerRenderingProvider { get; internal set; }
        public USProvider OtherPayerServiceFacility { get; internal set; }
        public USProvider OtherPayerSupervisingProvider { get; internal set; }
        public USProvider OtherPayerBillingProvider { get; internal set; }
        public USProvider OtherPayerAttendingProvider { get; internal set; }
        public USProvider OtherPayerOperatingProvider { get; internal set; }
        public USProvider OtherPayerOtherOperatingProvider { get; internal set; }
        public GenericSegment MIA { get; internal set; }
        public List<PmtAdjustment> Adjustments { get; } = new List<PmtAdjustment>();
    }

    public abstract class ServiceLine
    {
        public int LineNumber { get; internal set; }
        public string NUBC { get; internal set; }
        public ProcedureCode ProcedureCode { get; internal set; }
        public decimal? Charged { get; internal set; }
        public decimal? ChargedNotCovered { get; internal set; }
        public string UnitCode { get; internal set; }
        public decimal? Quantity { get; internal set; }
        public string ServiceDateFormat { get; internal set; }
        public DateTime? ServiceDate { get; internal set; }
        public DateTime? ServiceEndDate { get; internal set; }
        public string LineItemControlNo { get; internal set; }
        public string RepricedLineItemRefNo { get; internal set; }
        public string AdjustedRepricedLineItemRefNo { get; internal set; }
        public Drug Drug { get; internal set; }
        public List<PWK> PWKs { get; } = new List<PWK>();
        public List<DTP> DTPs { get; } = new List<DTP>();
        public List<REF> REFs { get; } = new List<REF>();
        public QuoteCodes Notes { get; } = new QuoteCodes();
        public GenericSegment HCP { get; internal set; }
        public List<LineAdjudication> LineAdjudications { get; } = new List<LineAdjudication>();
    }

    public class ServiceLineP : ServiceLine
    {
        public USProvider RenderingProvider { get; internal set; }
        public USProvider PurchasedServiceProvider { get; internal set; }
        public USProvider ServiceFacility { get; internal set; }
        public USProvider SupervisingProvider { get; internal set; }
        public USProvider OrderingProvider { get; internal set; }
        public USProvider ReferringProvider { get; internal set; }
        public USProvider ReferringPrimaryCare { get; internal set; }
        public USProvider AmbulancePickUpLocation { get; internal set; }
        public USProvider AmbulanceDropOffLocation { get; internal set; }
        public GenericSegment CR1 { get; internal set; }
        public GenericSegment CR3 { get; internal set; }
        public GenericSegment CN1 { get; internal set; }
        public GenericSegment PS1 { get; internal set; }
        public List<CRC> CRCs { get; } = new List<CRC>();
        public List<QTY> QTYs { get; } = new List<QTY>();
        public List<MEA> MEAs { get; } = new List<MEA>();
        public List<K3> K3s { get; } = new List<K3>();
    }

    public class ServiceLineI : ServiceLine
    {
        public USProvider OperatingPhysician { get; internal set; }
        public USProvider OtherOperatingPhysician { get; internal set; }
        public USProvider RenderingProvider { get; internal set; }
        public USProvider ReferringProvider { get; internal set; }
        public decimal? ServiceTax { get; internal set; }
        public decimal? FacilityTax { get; internal set; }
    }

    public class Drug
    {
        public string NDC { get; internal set; }
        public decimal? UnitCount { get; internal set; }
        public string UoM { get; internal set; }
        public string PrescriptionNo { get; internal set; }
    }

    /// <summary>
    /// 2430: what another payer paid on the line.
    /// </summary>
    public class LineAdjudication
    {
        public string OtherPayerID { get; internal set; }
        public decimal? PaidAmount { get; internal set; }
        public ProcedureCode ProcedureCode { get; internal set; }
        public decimal? RemainingPatientAmount { get; internal set; }
        public List<PmtAdjustment> LineAdjustments { get; } = new List<PmtAdjustment>();
    }

    internal class Reader837 : X12Reader
    {
        // The property that an NM1 entity code fills, by the type of the loop that it is read in.
        static readonly Dictionary<string, string> parties = new Dictionary<string, string> {
            { "C837.41", "Submitter" }, { "C837.40", "Receiver" },
            { "BillingProvider.85", "Provider" }, { "BillingProvider.87", "PayTo" }, { "BillingProvider.PE", "PayToPlan" },
            { "Subscriber.IL", "Person" }, { "Subscriber.PR", "Payer" }, { "Patient.QC", "Person" },
            { "ClaimP.DN", "ReferringProvider" }, { "ClaimP.P3", "ReferringPrimaryCare" }, { "ClaimP.82", "RenderingProvider" },
            { "ClaimP.77", "ServiceFacility" }, { "ClaimP.DQ", "SupervisingProvider" }, { "ClaimP.PW", "AmbulancePickUpLocation" },
            { "ClaimP.45", "AmbulanceDropOffLocation" },
            { "ClaimI.71", "AttendingProvider" }, { "ClaimI.72", "OperatingPhysician" }, { "ClaimI.ZZ", "OtherOperatingPhysician" },
            { "ClaimI.82", "RenderingProvider" }, { "ClaimI.77", "ServiceFacility" }, { "ClaimI.DN", "ReferringProvider" },
            { "OtherSubscriber.IL", "OtherSubscriberPerson" }, { "OtherSubscriber.PR", "OtherPayer" },
            { "OtherSubscriber.DN", "OtherPayerReferringProvider" }, { "OtherSubscriber.P3", "OtherPayerReferringPrimaryCareProvider" },
            { "OtherSubscriber.82", "OtherPayerRenderingProvider" }, { "OtherSubscriber.77", "OtherPayerServiceFacility" },
            { "OtherSubscriber.DQ", "OtherPayerSupervisingProvider" }, { "OtherSubscriber.85", "OtherPayerBillingProvider" },
            { "OtherSubscriber.71", "OtherPayerAttendingProvider" }, { "OtherSubscriber.72", "OtherPayerOperatingProvider" },
            { "OtherSubscriber.ZZ", "OtherPayerOtherOperatingProvider" },
            { "ServiceLineP.82", "RenderingProvider" }, { "ServiceLineP.QB", "PurchasedServiceProvider" },
            { "ServiceLineP.77", "ServiceFacility" }, { "ServiceLineP.DQ", "SupervisingProvider" }, { "ServiceLineP.DK", "OrderingProvider" },
            { "ServiceLineP.DN", "ReferringProvider" }, { "ServiceLineP.P3", "ReferringPrimaryCare" },
            { "ServiceLineP.PW", "AmbulancePickUpLocation" }, { "ServiceLineP.45", "AmbulanceDropOffLocation" },
            { "ServiceLineI.72", "OperatingPhysician" }, { "ServiceLineI.ZZ", "OtherOperatingPhysician" },
            { "ServiceLineI.82", "RenderingProvider" }, { "ServiceLineI.DN", "ReferringProvider" } };

        readonly bool institutional;
        readonly C837 c837 = new C837();
        object loop;
        BillingProvider bp;
        Subscriber sub;
        Patient pat;
        Claim claim;
        OtherSubscriber os;
        ServiceLine sl;
        LineAdjudication adj;
        string taxonomy;
        int nth;

        internal Reader837(bool institutional)
        {
            this.institutional = institutional;
            loop = c837;
        }

        internal override object Result { get { return c837; } }

        protected override void Segment()
        {
            switch (s[0])
            {
                case "ST":
                    c837.TSIdCode = E(1);
                    c837.TSControlNo = E(2);
                    c837.TSConventionReference = E(3);
                    break;
                case "BHT":
                    c837.StructureCode = E(1);
                    c837.PurposeCode = E(2);
                    c837.BatchReferenceNo = E(3);
                    c837.BatchDateTime = Date(E(4) + E(5));
                    c837.TypeCode = E(6);
                    break;
                case "SE":
                    c837.TSSegmentCount = int.Parse(E(1));
                    break;
                case "HL":
                    hl();
                    break;
                case "NM1":
                    name();
                    break;
                case "SBR":
                    sbr();
                    break;
                case "PAT":
                    Patient p = pat ?? self();
                    p.RelationshipCode = E(1) ?? p.RelationshipCode;
                    p.DOD = Dates(E(5), E(6)).Date;
                    p.Weight = Dec(E(8));
                    p.Pregnant = E(9);
                    break;
                case "CLM":
                    clm();
                    break;
                case "LX":
                    sl = institutional ? (ServiceLine)new ServiceLineI() : new ServiceLineP();
                    sl.LineNumber = int.Parse(E(1));
                    claim.ServiceLines.Add(sl);
                    os = null;
                    adj = null;
                    entity = null;
                    break;
                case "SVD":
                    adj = new LineAdjudication { OtherPayerID = E(1), PaidAmount = Dec(E(2)), ProcedureCode = Proc(C(3)) };
                    sl.LineAdjudications.Add(adj);
                    entity = null;
                    break;
                default:
                    if (personLoopSegment() || otherPayerRef() || PartySegment())
                        break;
                    if (adj != null)
                        adjudicationSegment();
                    else if (sl != null)
                        lineSegment();
                    else if (os != null)
                        otherSubscriberSegment();
                    else if (claim != null)
                        claimSegment();
                    else if (s[0] == "PRV")
                        taxonomy = E(3); // 2000A: the billing provider's, whose NM1 follows
                    break;
            }
        }

        void hl()
        {
            claim = null;
            os = null;
            sl = null;
            adj = null;
            entity = null;
            switch (E(3))
            {
                case "20":
                    loop = bp = new BillingProvider();
                    c837.BillingProviders.Add(bp);
                    break;
                case "22":
                    loop = sub = new Subscriber();
                    bp.Subscribers.Add(sub);
                    pat = null;
                    break;
                case "23":
                    loop = pat = new Patient();
                    sub.Patients.Add(pat);
                    break;
                default:
                    throw new FormatException("Unknown HL level " + E(3));
            }
        }

        // The subscriber as the patient, when claims hang under the subscriber's loop.
        Patient self()
        {
            if (pat == null)
            {
                pat = new Patient { RelationshipCode = sub.PatientRelationCode };
                sub.Patients.Add(pat);
            }
            if (pat.Person == null)
                pat.Person = sub.Person;
            return pat;
        }

        void name()
        {
            object target = (object)sl ?? (object)os ?? (object)claim ?? loop;
            string property;
            entity = null;
            if (!parties.TryGetValue(target.GetType().Name + "." + E(1), out property))
                return;
            PropertyInfo pi = target.GetType().GetProperty(property);
            var party = (USEntity)Activator.CreateInstance(pi.PropertyType);
            pi.SetValue(target, Name(party));
            var provider = party as USProvider;
            if (provider != null && target == bp)
            {
                provider.TaxonomyCode = taxonomy;
                taxonomy = null;
            }
        }

        void sbr()
        {
            entity = null;
            if (claim == null)
            {
                sub.PayerResponsibilityCode = E(1);
                sub.PatientRelationCode = E(2);
                sub.GroupPolicyNumber = E(3);
                sub.GroupPolicyName = E(4);
                sub.InsuranceType = E(5);
                sub.ClaimFilingCode = E(9);
                return;
            }
            os = new OtherSubscriber { PayerSequenceNo = E(1), RelationshipCode = E(2), GroupPolicyNumber = E(3),
                InsuredGroupName = E(4), InsuranceType = E(5), ClaimFilingCode = E(9) };
            claim.OtherSubscribers.Add(os);
        }

        void clm()
        {
            Patient p = loop is Patient ? pat : self();
            claim = institutional ? (Claim)new ClaimI() : new ClaimP();
            p.Claims.Add(claim);
            os = null;
            sl = null;
            adj = null;
            entity = null;
            nth = 0;
            string[] facility = C(5), causes = C(11);
            claim.PatientControlNo = E(1);
            claim.TotalCharge = Dec(E(2));
            claim.FacilityCode = At(facility, 0);
            claim.FacilityCodeQualifier = At(facility, 1);
            claim.ClaimFrequency = At(facility, 2);
            claim.ProviderSignature = E(6);
            claim.ProviderAcceptAssigment = E(7);
            claim.BenefitAssignment = E(8);
            claim.ROI = E(9);
            claim.PatientSignature = E(10);
            claim.RelatedCauseCode1 = At(causes, 0);
            claim.RelatedCauseCode2 = At(causes, 1);
            claim.RelatedCauseCode3 = At(causes, 2);
            claim.AutoAccidentStateCode = claim.AutoAccidentState = At(causes, 3);
            claim.AutoAccidentCountryCode = At(causes, 4);
            claim.SpecialProgram = E(12);
            claim.DelayReason = E(20);
        }

        // 2010BA/2010CA: the property and casualty claim number and contact.
        bool personLoopSegment()
        {
            var holder = loop as PersonLoop;
            if (holder == null || claim != null || entity == null || entity != holder.Person)
                return false;
            if (s[0] == "REF" && E(1) == "Y4")
                holder.CasualtyClaimNo = E(2);
            else if (s[0] == "PER")
                holder.CasualtyClaimContact = Codes(1);
            else
                return false;
            return true;
        }

        // 2330B: the other payer's prior authorization and claim control numbers.
        bool otherPayerRef()
        {
            if (os == null || entity != os.OtherPayer || s[0] != "REF")
                return false;
            if (E(1) == "G1")
                os.PriorAuthorizationNo = E(2);
            else if (E(1) == "F8")
                os.PayerControlNo = E(2);
            else
                return false;
            return true;
        }

        void claimSegment()
        {
            var p = claim as ClaimP;
            var i = claim as ClaimI;
            switch (s[0])
            {
                case "DTP":
                    claim.DTPs.Add(Seg<DTP>());
                    EdiDate d = Dates(E(2), E(3));
                    if (E(1) == "096")
                    {
                        claim.DischargedDateTimeFormat = E(2);
                        claim.DischargedDateTime = d.Date;
                    }
                    else if (E(1) == "435")
                    {
                        claim.AdmissionDateTimeFormat = E(2);
                        claim.AdmissionDateTime = d.Date;
                    }
                    else if (E(1) == "050")
                        claim.RepricerDate = d.Date;
                    else if (E(1) == "434" && i != null)
                    {
                        i.StatementBeginDate = d.Date;
                        i.StatementEndDate = d.EndDate ?? d.Date;
                    }
                    break;
                case "PWK":
                    claim.PWKs.Add(Seg<PWK>());
                    break;
                case "CN1":
                    claim.CN1 = Seg<GenericSegment>();
                    break;
                case "AMT":
                    if (E(1) == "F5")
                        claim.PatientAmountPaid = Dec(E(2));
                    break;
                case "REF":
                    claim.REFs.Add(Seg<REF>());
                    if (E(1) == "EA")
                        claim.MedicalRecordNo = E(2);
                    break;
                case "K3":
                    claim.K3s.Add(Seg<K3>());
                    break;
                case "NTE":
                    claim.Notes.Codes.Add(new QuoteCode(E(1), E(2)));
                    break;
                case "HI":
                    for (int k = 1; E(k) != null; k++)
                    {
                        string[] c = C(k);
                        claim.DiagCodes.Add(new DiagCode { N = ++nth, Qualifier = At(c, 0), Code = At(c, 1), EdiDate = Dates(At(c, 2), At(c, 3)),
                            Amount = Dec(At(c, 4)), Quantity = Dec(At(c, 5)), VersionID = At(c, 6), IndustryCode = At(c, 7), YesNo = At(c, 8) });
                    }
                    break;
                case "HCP":
                    claim.HCP = Seg<GenericSegment>();
                    break;
                case "CL1":
                    i.AdmissionTypeCode = E(1);
                    i.AdmissionSourceCode = E(2);
                    i.PatientStatusCode = E(3);
                    break;
                case "CR1":
                    p.CR1 = Seg<GenericSegment>();
                    break;
                case "CR2":
                    p.CR2 = Seg<GenericSegment>();
                    break;
                case "CRC":
                    if (p != null)
                        p.CRCs.Add(Seg<CRC>());
                    else
                        i.CRC = Seg<CRC>();
                    break;
            }
        }

        void otherSubscriberSegment()
        {
            switch (s[0])
            {
                case "CAS":
                    os.Adjustments.AddRange(Cas());
                    break;
                case "AMT":
                    if (E(1) == "D")
                        os.PayerPaidAmount = Dec(E(2));
                    else if (E(1) == "A8")
                        os.NonCoveredAmount = Dec(E(2));
                    else if (E(1) == "EAF")
                        os.RemainingPatientLiability = Dec(E(2));
                    break;
                case "OI":
                    os.BenefitAssignCertificateIndicator = E(3);
                    os.PatientSignatureSourceCode = E(4);
                    os.ROICode = E(6);
                    break;
                case "MIA":
                    os.MIA = Seg<GenericSegment>();
                    break;
                case "MOA":
                    os.OAReimbursementRate = Dec(E(1));
                    os.OAHCPCSPayableAmount = Dec(E(2));
                    os.OAPaymentRemarkCodes = string.Join(";", new[] { E(3), E(4), E(5), E(6), E(7) }).Trim(';');
                    os.OAEndStageRenalPayment = Dec(E(8));
                    os.OANonPayableProfessionalAmount = Dec(E(9));
                    break;
            }
        }

        void lineSegment()
        {
            var p = sl as ServiceLineP;
            var i = sl as ServiceLineI;
            switch (s[0])
            {
                case "SV1":
                    sl.ProcedureCode = Proc(C(1));
                    sl.Charged = Dec(E(2));
                    sl.UnitCode = E(3);
                    sl.Quantity = Dec(E(4));
                    break;
                case "SV2":
                    sl.NUBC = E(1);
                    if (E(2) != null)
                        sl.ProcedureCode = Proc(C(2));
                    sl.Charged = Dec(E(3));
                    sl.UnitCode = E(4);
                    sl.Quantity = Dec(E(5));
                    sl.ChargedNotCovered = Dec(E(7));
                    break;
                case "PWK":
                    sl.PWKs.Add(Seg<PWK>());
                    break;
                case "DTP":
                    sl.DTPs.Add(Seg<DTP>());
                    if (E(1) == "472")
                    {
                        EdiDate d = Dates(E(2), E(3));
                        sl.ServiceDateFormat = E(2);
                        sl.ServiceDate = d.Date;
                        sl.ServiceEndDate = d.EndDate;
                    }
                    break;
                case "REF":
                    if (E(1) == "XZ" && sl.Drug != null)
                    {
                        sl.Drug.PrescriptionNo = E(2);
                        break;
                    }
                    sl.REFs.Add(Seg<REF>());
                    if (E(1) == "6R")
                        sl.LineItemControlNo = E(2);
                    else if (E(1) == "9B")
                        sl.RepricedLineItemRefNo = E(2);
                    else if (E(1) == "9D")
                        sl.AdjustedRepricedLineItemRefNo = E(2);
                    break;
                case "AMT":
                    if (i != null && E(1) == "GT")
                        i.ServiceTax = Dec(E(2));
                    else if (i != null && E(1) == "N8")
                        i.FacilityTax = Dec(E(2));
                    break;
                case "NTE":
                    sl.Notes.Codes.Add(new QuoteCode(E(1), E(2)));
                    break;
                case "HCP":
                    sl.HCP = Seg<GenericSegment>();
                    break;
                case "LIN":
                    sl.Drug = new Drug { NDC = E(3) };
                    break;
                case "CTP":
                    sl.Drug.UnitCount = Dec(E(4));
                    sl.Drug.UoM = At(C(5), 0);
                    break;
                case "CR1":
                    p.CR1 = Seg<GenericSegment>();
                    break;
                case "CR3":
                    p.CR3 = Seg<GenericSegment>();
                    break;
                case "CN1":
                    p.CN1 = Seg<GenericSegment>();
                    break;
                case "PS1":
                    p.PS1 = Seg<GenericSegment>();
                    break;
                case "CRC":
                    p.CRCs.Add(Seg<CRC>());
                    break;
                case "QTY":
                    p.QTYs.Add(Seg<QTY>());
                    break;
                case "MEA":
                    p.MEAs.Add(Seg<MEA>());
                    break;
                case "K3":
                    p.K3s.Add(Seg<K3>());
                    break;
            }
        }

        void adjudicationSegment()
        {
            if (s[0] == "CAS")
                adj.LineAdjustments.AddRange(Cas());
            else if (s[0] == "AMT" && E(1) == "EAF")
                adj.RemainingPatientAmount = Dec(E(2));
        }
    }
}
