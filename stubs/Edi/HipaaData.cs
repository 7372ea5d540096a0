/*
 * STAND-IN for the maker's HIPAA data library (see EdiBin.cs). This file: the types that 837 and
 * 835 data share, the base of their readers, the segment classes, and TrialRun, which keeps an
 * unlicensed run a trial: every post of an unlicensed run scrambles the personal data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.Data
{
    /// <summary>
    /// A segment kept as it was read: DataElement[0] is its ID.
    /// </summary>
    public class GenericSegment
    {
        public List<string> DataElement { get; internal set; }
        public char ComponentDeDelimiter { get; internal set; }

        public override string ToString() { return string.Join("*", DataElement); }
    }

    public class QuoteCode
    {
        public QuoteCode(string qualifier, string code)
        {
            Qualifier = qualifier;
            Code = code;
        }

        public string Qualifier { get; private set; }
        public string Code { get; internal set; }

        public override string ToString() { return Qualifier + " " + Code; }
    }

    /// <summary>
    /// Qualified codes: notes (NTE), secondary IDs (REF), contacts (PER), remark codes (LQ).
    /// </summary>
    public class QuoteCodes
    {
        public List<QuoteCode> Codes { get; } = new List<QuoteCode>();

        public override string ToString() { return string.Join(";", Codes); }
    }

    /// <summary>
    /// An NM1 or N1 name.
    /// </summary>
    public class EntityName
    {
        public string EntityID { get; internal set; }
        public string EntityType { get; internal set; }
        public string Last { get; internal set; }
        public string First { get; internal set; }
        public string Middle { get; internal set; }
        public string Suffix { get; internal set; }
        public QuoteCode IdCode { get; internal set; }

        public override string ToString()
        {
            return string.Join(" ", new[] { First, Middle, Last, Suffix }.Where(n => !string.IsNullOrEmpty(n)));
        }
    }

    public class USAddress
    {
        public string Address { get; internal set; }
        public string Address2 { get; internal set; }
        public string City { get; internal set; }
        public string State { get; internal set; }
        public string Zip { get; set; }
    }

    /// <summary>
    /// A named party with its address; REF segments read after its name land by qualifier.
    /// </summary>
    public abstract class USEntity
    {
        public EntityName Name { get; internal set; }
        public USAddress Address { get; } = new USAddress();

        internal abstract void AddRef(string qualifier, string code);
    }

    public class USPerson : USEntity
    {
        public DateTime? DOB { get; internal set; }
        public string Gender { get; set; }
        public string SSN { get; internal set; }

        internal override void AddRef(string qualifier, string code)
        {
            if (qualifier == "SY")
                SSN = code;
        }
    }

    public class USProvider : USEntity
    {
        public QuoteCode TaxID { get; private set; }
        public QuoteCodes OtherIDs { get; } = new QuoteCodes();
        public string TaxonomyCode { get; internal set; }
        public QuoteCodes Contact { get; internal set; }

        internal override void AddRef(string qualifier, string code)
        {
            if (qualifier == "EI" || qualifier == "SY" || qualifier == "TJ")
                TaxID = new QuoteCode(qualifier, code);
            else
                OtherIDs.Codes.Add(new QuoteCode(qualifier, code));
        }
    }

    public class USPayer : USEntity
    {
        public QuoteCodes SecondaryIDs { get; } = new QuoteCodes();

        internal override void AddRef(string qualifier, string code) { SecondaryIDs.Codes.Add(new QuoteCode(qualifier, code)); }
    }

    public class ProcedureCode
    {
        public string Qualifier { get; internal set; }
        public string Code { get; internal set; }
        public string Modifier1 { get; internal set; }
        public string Modifier2 { get; internal set; }
        public string Modifier3 { get; internal set; }
        public string Modifier4 { get; internal set; }
        public string Description { get; internal set; }

        public string Modifiers2String()
        {
            return string.Join(",", new[] { Modifier1, Modifier2, Modifier3, Modifier4 }).TrimEnd(',');
        }
    }

    /// <summary>
    /// A date or date range as qualified in the file: D8 (CCYYMMDD), RD8 (CCYYMMDD-CCYYMMDD), DT.
    /// </summary>
    public class EdiDate
    {
        public string Format { get; internal set; }
        public DateTime? Date { get; internal set; }
        public DateTime? EndDate { get; internal set; }
    }

    /// <summary>
    /// One entry of an HI segment: a diagnosis, condition, occurrence or value code.
    /// </summary>
    public class DiagCode
    {
        public int N { get; internal set; }
        public string Qualifier { get; internal set; }
        public string Code { get; internal set; }
        public EdiDate EdiDate { get; internal set; }
        public decimal? Amount { get; internal set; }
        public decimal? Quantity { get; internal set; }
        public string VersionID { get; internal set; }
        public string IndustryCode { get; internal set; }
        public string YesNo { get; internal set; }
    }

    /// <summary>
    /// One reason of a CAS segment.
    /// </summary>
    public class PmtAdjustment
    {
        public string GroupCode { get; internal set; }
        public string ReasonCode { get; internal set; }
        public decimal? Amount { get; internal set; }
        public decimal? Quantity { get; internal set; }
    }

    public static class TrialRun
    {
        static readonly Random random = new Random();

        public static void Warn(bool trial)
        {
            if (trial)
                Console.Error.WriteLine("TRIAL RUN: not licensed. Personal data is scrambled when a file is posted.");
        }

        /// <summary>
        /// Unless licensed, scrambles the names, identifiers and birth dates of every subscriber and
        /// patient in the file.
        /// </summary>
        public static void Scramble(bool licensed, CEdiFile edi)
        {
            if (licensed)
                return;
            foreach (CISA isa in edi)
                foreach (CGS gs in isa)
                    foreach (CST st in gs)
                    {
                        var c837 = st.HipaaData as C837;
                        var c835 = st.HipaaData as C835;
                        if (c837 != null)
                            foreach (BillingProvider bp in c837.BillingProviders)
                                foreach (Subscriber sub in bp.Subscribers)
                                {
                                    person(sub.Person);
                                    foreach (Patient pat in sub.Patients)
                                    {
                                        if (pat.Person != sub.Person)
                                            person(pat.Person);
                                        foreach (Claim claim in pat.Claims)
                                            foreach (OtherSubscriber os in claim.OtherSubscribers)
                                                person(os.OtherSubscriberPerson);
                                    }
                                }
                        if (c835 != null)
                            foreach (ClaimPmtGroup group in c835.ClaimPmtGroups)
                                foreach (ClaimPmt claim in group.ClaimPmts)
                                    foreach (EntityName name in claim.Names)
                                        if (name.EntityID == "QC" || name.EntityID == "IL" || name.EntityID == "74")
                                            scramble(name);
                    }
        }

        static void person(USPerson p)
        {
            if (p == null)
                return;
            scramble(p.Name);
            p.SSN = scramble(p.SSN);
            if (p.DOB.HasValue)
                p.DOB = p.DOB.Value.AddDays(random.Next(-365, 366));
        }

        static void scramble(EntityName n)
        {
            n.Last = scramble(n.Last);
            n.First = scramble(n.First);
            n.Middle = scramble(n.Middle);
            n.IdCode.Code = scramble(n.IdCode.Code);
        }

        static string scramble(string s)
        {
            if (s == null)
                return null;
            char[] c = s.ToCharArray();
            for (int i = 0; i < c.Length; i++)
                if (char.IsDigit(c[i]))
                    c[i] = (char)('0' + random.Next(10));
                else if (char.IsLetter(c[i]))
                    c[i] = (char)((char.IsLower(c[i]) ? 'a' : 'A') + random.Next(26));
            return new string(c);
        }
    }

    /// <summary>
    /// Reads one transaction set into its HIPAA data. The readers keep the loop they are in and the
    /// party that N3, N4, REF, PER, DMG and PRV apply to.
    /// </summary>
    internal abstract class X12Reader
    {
        protected string[] s;
        protected char comp;
        protected USEntity entity;

        internal abstract object Result { get; }

        protected abstract void Segment();

        /// <summary>
        /// Returns the position of the first segment that could not be read, or -1.
        /// </summary>
        internal int Read(List<string[]> segments, char componentDelimiter)
        {
            comp = componentDelimiter;
            for (int i = 0; i < segments.Count; i++)
            {
                s = segments[i];
                try
                {
                    Segment();
                }
                catch (Exception e) when (e is FormatException || e is OverflowException || e is NullReferenceException)
                {
                    return i;
                }
            }
            return -1;
        }

        protected string E(int i) { return i < s.Length && s[i] != "" ? s[i] : null; }
        protected string[] C(int i) { return E(i) == null ? new string[0] : s[i].Split(comp); }
        protected static string At(string[] c, int i) { return i < c.Length && c[i] != "" ? c[i] : null; }

        protected static decimal? Dec(string v)
        {
            return v == null ? (decimal?)null : decimal.Parse(v, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        protected static DateTime? Date(string v)
        {
            string[] formats = { "yyyyMMdd", "yyyyMMddHHmm", "yyyyMMddHHmmss", "yyMMdd" };
            return v == null ? (DateTime?)null : DateTime.ParseExact(v, formats, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        protected static EdiDate Dates(string format, string value)
        {
            var d = new EdiDate { Format = format };
            if (format == "TM" || value == null)
                return d;
            string[] range = format == "RD8" ? value.Split('-') : new[] { value };
            d.Date = Date(range[0]);
            d.EndDate = range.Length > 1 ? Date(range[1]) : null;
            return d;
        }

        protected T Seg<T>() where T : GenericSegment, new()
        {
            return new T { DataElement = new List<string>(s), ComponentDeDelimiter = comp };
        }

        protected ProcedureCode Proc(string[] c)
        {
            return new ProcedureCode { Qualifier = At(c, 0), Code = At(c, 1), Modifier1 = At(c, 2), Modifier2 = At(c, 3),
                Modifier3 = At(c, 4), Modifier4 = At(c, 5), Description = At(c, 6) };
        }

        protected QuoteCodes Codes(int from)
        {
            var codes = new QuoteCodes();
            for (int i = from; i < s.Length; i += 2)
                if (E(i) != null || E(i + 1) != null)
                    codes.Codes.Add(new QuoteCode(E(i), E(i + 1)));
            return codes;
        }

        /// <summary>
        /// A CAS segment: a group code, then reason, amount and quantity up to six times.
        /// </summary>
        protected List<PmtAdjustment> Cas()
        {
            var list = new List<PmtAdjustment>();
            for (int i = 2; E(i) != null; i += 3)
                list.Add(new PmtAdjustment { GroupCode = E(1), ReasonCode = E(i), Amount = Dec(E(i + 1)), Quantity = Dec(E(i + 2)) });
            return list;
        }

        /// <summary>
        /// Reads NM1 (or N1) into a new party, which the following segments then fill.
        /// </summary>
        protected USEntity Name(USEntity e)
        {
            e.Name = NameOf();
            entity = e;
            return e;
        }

        protected EntityName NameOf()
        {
            if (s[0] == "N1")
                return new EntityName { EntityID = E(1), EntityType = "2", Last = E(2), IdCode = new QuoteCode(E(3), E(4)) };
            return new EntityName { EntityID = E(1), EntityType = E(2), Last = E(3), First = E(4), Middle = E(5),
                Suffix = E(7), IdCode = new QuoteCode(E(8), E(9)) };
        }

        /// <summary>
        /// Applies a segment of a party's loop to the current party; false when it is not one.
        /// </summary>
        protected bool PartySegment()
        {
            var person = entity as USPerson;
            var provider = entity as USProvider;
            if (entity == null)
                return false;
            switch (s[0])
            {
                case "N3":
                    entity.Address.Address = E(1);
                    entity.Address.Address2 = E(2);
                    return true;
                case "N4":
                    entity.Address.City = E(1);
                    entity.Address.State = E(2);
                    entity.Address.Zip = E(3);
                    return true;
                case "REF":
                    entity.AddRef(E(1), E(2));
                    return true;
                case "DMG":
                    if (person == null)
                        return false;
                    person.DOB = Date(E(2));
                    person.Gender = E(3);
                    return true;
                case "PER":
                case "PRV":
                    if (provider == null)
                        return false;
                    if (s[0] == "PER")
                        provider.Contact = Codes(1);
                    else
                        provider.TaxonomyCode = E(3);
                    return true;
                default:
                    return false;
            }
        }
    }
}

namespace Calvirix.Hipaa.Data.Segment
{
    public class DTP : GenericSegment { }
    public class PWK : GenericSegment { }
    public class REF : GenericSegment { }
    public class K3 : GenericSegment { }
    public class CRC : GenericSegment { }
    public class QTY : GenericSegment { }
    public class MEA : GenericSegment { }
}
