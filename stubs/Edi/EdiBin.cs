/*
 * STAND-IN for the maker's EDI / HIPAA data library (namespaces Calvirix.Edi.Bin, Calvirix.Hipaa.Data,
 * .H837, .H835 and .Segment), which cannot be had. Written from its callers in this project: a real
 * X12 reader for 837P, 837I and 835 files, with only the types and members that the project uses.
 *
 * This file: the X12 envelopes. CEdiFile reads a file's ISA/GS/ST envelopes, taking the delimiters
 * from the ISA segment, checks their trailers and counts, and has each transaction set read into
 * its HIPAA data (H837.cs, H835.cs).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Edi.Bin
{
    /// <summary>
    /// File level (HIPAA_837P2, HIPAA_SNIP_837P, ...) and group level (HIPAA_5010_837P, ...) standards.
    /// </summary>
    public enum HIPAA_STD
    {
        Unknown,
        HIPAA_837P2, HIPAA_837I2, HIPAA_835, HIPAA_SNIP_837P, HIPAA_SNIP_837I, HIPAA_SNIP_835,
        HIPAA_5010_837D, HIPAA_5010_837I, HIPAA_5010_837P, HIPAA_4010_837D, HIPAA_4010_837I, HIPAA_4010_837P,
        HIPAA_5010_835, HIPAA_4010_835, HIPAA_5010_270, HIPAA_5010_271, HIPAA_5010_276, HIPAA_5010_277,
        X221_278, NCPDP_5100_D01, X298_A7_820, X174_824, ASC_X12_834, ASC_X12_835, X214_999, X230_997,
        X231_998, NCPDP_5100_B2, NCPDP_5100_E1, NCPDP_5100_N1
    }

    public static class ParserAsync
    {
        /// <summary>
        /// Reads the whole file; returns what is wrong with it, or null when it is well formed.
        /// </summary>
        public static string Parse(string file, out CEdiFile edi)
        {
            edi = new CEdiFile(file);
            return edi.Error;
        }
    }

    public class CEdiFile : IEnumerable<CISA>
    {
        static readonly string[] envelopes = { "ISA", "GS", "ST", "GE", "IEA" };
        readonly List<CISA> isas = new List<CISA>();
        internal string Error;

        public string Name { get; private set; }
        public char DeDelimiter { get; private set; }
        public char ComponentDeDelimiter { get; private set; }
        public HIPAA_STD HipaaStd { get; private set; }

        /// <summary>
        /// A file that can't be read or isn't well formed keeps its error in Error; HipaaStd is
        /// then what the envelopes read so far tell, or Unknown.
        /// </summary>
        public CEdiFile(string file)
        {
            Name = file;
            try
            {
                read(File.ReadAllText(file));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is FormatException)
            {
                Error = e.Message;
            }
        }

        void read(string text)
        {
            if (text.Length < 106 || !text.StartsWith("ISA"))
                throw new FormatException("The file does not begin with an ISA segment.");
            DeDelimiter = text[3];
            ComponentDeDelimiter = text[104];
            CISA isa = null;
            CGS gs = null;
            CST st = null;
            int n = 0;
            foreach (string segment in text.Split(text[105]))
            {
                string[] s = segment.Trim().Split(DeDelimiter);
                if (s[0] == "")
                    continue;
                n++;
                string where = "Segment " + n + " (" + s[0] + "): ";
                bool inPlace = st != null ? Array.IndexOf(envelopes, s[0]) < 0
                    : gs != null ? s[0] == "ST" || s[0] == "GE"
                    : isa != null ? s[0] == "GS" || s[0] == "IEA"
                    : s[0] == "ISA";
                if (!inPlace)
                    throw new FormatException(where + "out of its envelope.");
                switch (s[0])
                {
                    case "ISA":
                        if (s.Length != 17)
                            throw new FormatException(where + "an ISA segment has 16 elements.");
                        isa = new CISA(this, s);
                        isas.Add(isa);
                        break;
                    case "GS":
                        gs = new CGS(s);
                        isa.Groups.Add(gs);
                        if (HipaaStd == HIPAA_STD.Unknown)
                            HipaaStd = fileStd(gs.Hipaa_Std);
                        break;
                    case "ST":
                        st = new CST(s);
                        gs.Sets.Add(st);
                        break;
                    case "SE":
                        st.Segments.Add(s);
                        check(where, s, st.Segments.Count, st.ControlNumber);
                        st.Read(gs.Hipaa_Std, ComponentDeDelimiter);
                        st = null;
                        break;
                    case "GE":
                        check(where, s, gs.Sets.Count, gs.ControlNumber);
                        gs.TsCountInGE = gs.Sets.Count;
                        gs = null;
                        break;
                    case "IEA":
                        check(where, s, isa.Groups.Count, isa.ControlNumber);
                        isa = null;
                        break;
                    default:
                        st.Segments.Add(s);
                        break;
                }
            }
            if (isa != null)
                throw new FormatException("The file ends before its IEA segment.");
        }

        // A trailer holds the count of what it closes and the control number of its header.
        static void check(string where, string[] s, int count, string controlNumber)
        {
            int n;
            if (s.Length < 3 || !int.TryParse(s[1], out n) || n != count || s[2].Trim() != controlNumber.Trim())
                throw new FormatException(where + "expected count " + count + " and control number " + controlNumber.Trim() + ".");
        }

        static HIPAA_STD fileStd(HIPAA_STD groupStd)
        {
            switch (groupStd)
            {
                case HIPAA_STD.HIPAA_5010_837P: return HIPAA_STD.HIPAA_837P2;
                case HIPAA_STD.HIPAA_5010_837I: return HIPAA_STD.HIPAA_837I2;
                case HIPAA_STD.HIPAA_5010_835: return HIPAA_STD.HIPAA_835;
                case HIPAA_STD.HIPAA_4010_837P: return HIPAA_STD.HIPAA_SNIP_837P;
                case HIPAA_STD.HIPAA_4010_837I: return HIPAA_STD.HIPAA_SNIP_837I;
                case HIPAA_STD.HIPAA_4010_835: return HIPAA_STD.HIPAA_SNIP_835;
                default: return HIPAA_STD.Unknown;
            }
        }

        public IEnumerator<CISA> GetEnumerator() { return isas.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class CISA : IEnumerable<CGS>
    {
        internal readonly List<CGS> Groups = new List<CGS>();

        internal CISA(CEdiFile file, string[] s)
        {
            EdiFile = file;
            AuthorInfoQualifier = s[1];
            AuthorInfo = s[2];
            SecurityInfoQualifier = s[3];
            SecurityInfo = s[4];
            SenderQualifier = s[5];
            Sender = s[6];
            ReceiverQualifier = s[7];
            Receiver = s[8];
            Date = s[9];
            Time = s[10];
            Standard = s[11];
            Version = s[12];
            ControlNumber = s[13];
            AckRequired = s[14];
            Usage = s[15];
        }

        public CEdiFile EdiFile { get; private set; }
        public int GsCount { get { return Groups.Count; } }
        public string AuthorInfoQualifier { get; private set; }
        public string AuthorInfo { get; private set; }
        public string SecurityInfoQualifier { get; private set; }
        public string SecurityInfo { get; private set; }
        public string SenderQualifier { get; private set; }
        public string Sender { get; private set; }
        public string ReceiverQualifier { get; private set; }
        public string Receiver { get; private set; }
        public string Date { get; private set; }
        public string Time { get; private set; }
        public string Standard { get; private set; }
        public string Version { get; private set; }
        public string ControlNumber { get; private set; }
        public string AckRequired { get; private set; }
        public string Usage { get; private set; }

        public IEnumerator<CGS> GetEnumerator() { return Groups.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class CGS : IEnumerable<CST>
    {
        // The implementation guide's code in GS08 (005010X222A1) names the transaction set's standard.
        static readonly Dictionary<string, HIPAA_STD> guides = new Dictionary<string, HIPAA_STD> {
            { "X222", HIPAA_STD.HIPAA_5010_837P }, { "X223", HIPAA_STD.HIPAA_5010_837I }, { "X224", HIPAA_STD.HIPAA_5010_837D },
            { "X221", HIPAA_STD.HIPAA_5010_835 }, { "X098", HIPAA_STD.HIPAA_4010_837P }, { "X096", HIPAA_STD.HIPAA_4010_837I },
            { "X097", HIPAA_STD.HIPAA_4010_837D }, { "X091", HIPAA_STD.HIPAA_4010_835 } };
        internal readonly List<CST> Sets = new List<CST>();

        internal CGS(string[] s)
        {
            if (s.Length < 9)
                throw new FormatException("A GS segment has 8 elements.");
            FunctionID = s[1];
            SenderAppCode = s[2];
            ReceiverAppCode = s[3];
            Date = s[4];
            Time = s[5];
            ControlNumber = s[6];
            AgencyCode = s[7];
            Version = s[8];
            HIPAA_STD std;
            if (Version.Length >= 10 && guides.TryGetValue(Version.Substring(6, 4), out std))
                Hipaa_Std = std;
        }

        public HIPAA_STD Hipaa_Std { get; private set; }
        public int TsCountInGE { get; internal set; }
        public string FunctionID { get; private set; }
        public string SenderAppCode { get; private set; }
        public string ReceiverAppCode { get; private set; }
        public string Date { get; private set; }
        public string Time { get; private set; }
        public string ControlNumber { get; private set; }
        public string AgencyCode { get; private set; }
        public string Version { get; private set; }

        public IEnumerator<CST> GetEnumerator() { return Sets.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class CST
    {
        internal readonly List<string[]> Segments = new List<string[]>();

        internal CST(string[] s)
        {
            Segments.Add(s);
            ControlNumber = s.Length > 2 ? s[2] : "";
            InvalidSegmentPosition = -1;
        }

        public string ControlNumber { get; private set; }
        /// <summary>
        /// The position in the set of the first segment that could not be read, or -1.
        /// </summary>
        public int InvalidSegmentPosition { get; private set; }
        /// <summary>
        /// A C837 or a C835.
        /// </summary>
        public object HipaaData { get; private set; }

        internal void Read(HIPAA_STD std, char componentDelimiter)
        {
            X12Reader reader;
            switch (std)
            {
                case HIPAA_STD.HIPAA_5010_837P:
                case HIPAA_STD.HIPAA_4010_837P:
                    reader = new Reader837(false);
                    break;
                case HIPAA_STD.HIPAA_5010_837I:
                case HIPAA_STD.HIPAA_4010_837I:
                    reader = new Reader837(true);
                    break;
                case HIPAA_STD.HIPAA_5010_835:
                case HIPAA_STD.HIPAA_4010_835:
                    reader = new Reader835();
                    break;
                default:
                    return;
            }
            InvalidSegmentPosition = reader.Read(Segments, componentDelimiter);
            HipaaData = reader.Result;
        }
    }
}
