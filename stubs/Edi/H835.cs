/*
 * STAND-IN for the maker's HIPAA data library (see EdiBin.cs). This file: an 835 payment
 * transaction set and its reader: the payment (BPR, TRN), payer and payee (1000A/B), claim payment
 * groups (LX, 2000), claim payments with their names (2100), service line payments (2110) and
 * provider level adjustments (PLB).
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.Data.H835
{
    /// <summary>
    /// Its scalar properties are the columns of Edi835.
    /// </summary>
    public class C835
    {
        public string TSIdCode { get; internal set; }
        public string TSControlNo { get; internal set; }
        public string TSConventionReference { get; internal set; }
        public string HandlingCode { get; internal set; }
        public decimal? TotalPaymentAmount { get; internal set; }
        public string CreditDebitFlag { get; internal set; }
        public string PaymentMethod { get; internal set; }
        public string PaymentFormat { get; internal set; }
        public DateTime? PaymentDate { get; internal set; }
        public string CheckOrEftNo { get; internal set; }
        public string PayerEIN { get; internal set; }
        public DateTime? ProductionDate { get; internal set; }
        public int TSSegmentCount { get; internal set; }
        public USPayer Payer { get; internal set; }
        public USPayee Payee { get; internal set; }
        public List<ClaimPmtGroup> ClaimPmtGroups { get; } = new List<ClaimPmtGroup>();
        public List<ProviderAdjustment> ProviderLevelAdjustments { get; } = new List<ProviderAdjustment>();
    }

    public class USPayee
    {
        public USProvider Provider { get; internal set; }
    }

    public class ClaimPmtGroup
    {
        public string AssignedNumber { get; internal set; }
        public List<ClaimPmt> ClaimPmts { get; } = new List<ClaimPmt>();
    }

    public class ClaimPmt
    {
        public string PatientControlNo { get; internal set; }
        public string StatusCode { get; internal set; }
        public decimal? ChargeAmount { get; internal set; }
        public decimal? PaidAmount { get; internal set; }
        public decimal? PatientResponsibility { get; internal set; }
        public string ClaimFilingCode { get; internal set; }
        public string PayerControlNo { get; internal set; }
        public string FacilityCode { get; internal set; }
        public string FrequencyCode { get; internal set; }
        public List<EntityName> Names { get; } = new List<EntityName>();
        public List<ServiceLinePmt> ServiceLinePmts { get; } = new List<ServiceLinePmt>();
    }

    public class ServiceLinePmt
    {
        public decimal? ChargeAmount { get; internal set; }
        public decimal? PaidAmount { get; internal set; }
        public string RevenueCode { get; internal set; }
        public decimal? UnitsPaid { get; internal set; }
        public decimal? OriginalUnits { get; internal set; }
        public DateTime? ServiceDate { get; internal set; }
        public DateTime? ServiceEndDate { get; internal set; }
        public ProcedureCode AdjudicatedPC { get; internal set; }
        public ProcedureCode OriginalPC { get; internal set; }
        public QuoteCodes RemarkCodes { get; } = new QuoteCodes();
        public List<REF> REFs { get; } = new List<REF>();
        public List<GenericSegment> AMTs { get; } = new List<GenericSegment>();
        public List<QTY> QTYs { get; } = new List<QTY>();
        public List<PmtAdjustment> Adjustments { get; } = new List<PmtAdjustment>();
    }

    public class ProviderAdjustment
    {
        public string ProviderID { get; internal set; }
        public DateTime? FiscalPeriodDate { get; internal set; }
        public string ReasonCode { get; internal set; }
        public string ReferenceID { get; internal set; }
        public decimal? Amount { get; internal set; }
    }

    internal class Reader835 : X12Reader
    {
        readonly C835 c835 = new C835();
        ClaimPmtGroup group;
        ClaimPmt claim;
        ServiceLinePmt line;

        internal override object Result { get { return c835; } }

        protected override void Segment()
        {
            switch (s[0])
            {
                case "ST":
                    c835.TSIdCode = E(1);
                    c835.TSControlNo = E(2);
                    c835.TSConventionReference = E(3);
                    break;
                case "BPR":
                    c835.HandlingCode = E(1);
                    c835.TotalPaymentAmount = Dec(E(2));
                    c835.CreditDebitFlag = E(3);
                    c835.PaymentMethod = E(4);
                    c835.PaymentFormat = E(5);
                    c835.PaymentDate = Date(E(16));
                    break;
                case "TRN":
                    c835.CheckOrEftNo = E(2);
                    c835.PayerEIN = E(3);
                    break;
                case "N1":
                    entity = null;
                    if (E(1) == "PR")
                        c835.Payer = (USPayer)Name(new USPayer());
                    else if (E(1) == "PE")
                        c835.Payee = new USPayee { Provider = (USProvider)Name(new USProvider()) };
                    break;
                case "LX":
                    group = new ClaimPmtGroup { AssignedNumber = E(1) };
                    c835.ClaimPmtGroups.Add(group);
                    claim = null;
                    line = null;
                    entity = null;
                    break;
                case "CLP":
                    if (group == null)
                        c835.ClaimPmtGroups.Add(group = new ClaimPmtGroup());
                    claim = new ClaimPmt { PatientControlNo = E(1), StatusCode = E(2), ChargeAmount = Dec(E(3)), PaidAmount = Dec(E(4)),
                        PatientResponsibility = Dec(E(5)), ClaimFilingCode = E(6), PayerControlNo = E(7), FacilityCode = E(8), FrequencyCode = E(9) };
                    group.ClaimPmts.Add(claim);
                    line = null;
                    entity = null;
                    break;
                case "NM1":
                    claim.Names.Add(NameOf());
                    break;
                case "SVC":
                    line = new ServiceLinePmt { AdjudicatedPC = Proc(C(1)), ChargeAmount = Dec(E(2)), PaidAmount = Dec(E(3)), RevenueCode = E(4),
                        UnitsPaid = Dec(E(5)), OriginalPC = Proc(C(6)), OriginalUnits = Dec(E(7)) };
                    claim.ServiceLinePmts.Add(line);
                    break;
                case "DTM":
                    if (claim == null && E(1) == "405")
                        c835.ProductionDate = Date(E(2));
                    else if (line != null && (E(1) == "472" || E(1) == "150"))
                        line.ServiceDate = Date(E(2));
                    else if (line != null && E(1) == "151")
                        line.ServiceEndDate = Date(E(2));
                    break;
                case "PLB":
                    for (int i = 3; E(i) != null; i += 2)
                    {
                        string[] c = C(i);
                        c835.ProviderLevelAdjustments.Add(new ProviderAdjustment { ProviderID = E(1), FiscalPeriodDate = Date(E(2)),
                            ReasonCode = At(c, 0), ReferenceID = At(c, 1), Amount = Dec(E(i + 1)) });
                    }
                    break;
                case "SE":
                    c835.TSSegmentCount = int.Parse(E(1));
                    break;
                default:
                    if (line != null)
                        lineSegment();
                    else if (claim == null)
                        PartySegment();
                    break;
            }
        }

        void lineSegment()
        {
            switch (s[0])
            {
                case "CAS":
                    line.Adjustments.AddRange(Cas());
                    break;
                case "REF":
                    line.REFs.Add(Seg<REF>());
                    break;
                case "AMT":
                    line.AMTs.Add(Seg<GenericSegment>());
                    break;
                case "QTY":
                    line.QTYs.Add(Seg<QTY>());
                    break;
                case "LQ":
                    line.RemarkCodes.Codes.Add(new QuoteCode(E(1), E(2)));
                    break;
            }
        }
    }
}
