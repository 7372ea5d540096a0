/*
 * Routes one parsed transaction set to the writer for its standard and refuses any set whose parse
 * stopped at a bad segment. Sets in the 837 family go to Db837 and 835 remittances go to Db835,
 * both tagged with the owning group's gsID. Every other standard is accepted and written nowhere.
 */
using System;
using System.Data.SqlClient;
using Calvirix.Hipaa.Data;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
	internal static class DbTransactionSet
	{
		internal static void PostTS(Calvirix.Edi.Bin.CST st, Calvirix.Edi.Bin.HIPAA_STD std, int gsID, Calvirix.Hipaa.App.DbDAL.DbCtx ctx)
		{
			// A position of zero or more marks a parse failure, so nothing from this set is
			// inserted and the exception reports its control number instead.
			if (st.InvalidSegmentPosition >= 0)
				throw new Exception("Parsing transaction " + st.ControlNumber + " failed.  This transaction is not posted.");


			switch (std)
			{
				case Calvirix.Edi.Bin.HIPAA_STD.HIPAA_5010_837D:
				case Calvirix.Edi.Bin.HIPAA_STD.HIPAA_5010_837I:
				case Calvirix.Edi.Bin.HIPAA_STD.HIPAA_5010_837P:
				case Calvirix.Edi.Bin.HIPAA_STD.HIPAA_4010_837D:
				case Calvirix.Edi.Bin.HIPAA_STD.HIPAA_4010_837I:
				case Calvirix.Edi.Bin.HIPAA_STD.HIPAA_4010_837P:
					// The as cast yields null when HipaaData is not a C837, and that null is what
					// Db837.Post receives.
					H837.Db837.Post(st.HipaaData as Calvirix.Hipaa.Data.H837.C837, gsID, ctx);
					break;

				case Calvirix.Edi.Bin.HIPAA_STD.HIPAA_5010_835:
				case Calvirix.Edi.Bin.HIPAA_STD.HIPAA_4010_835:
					H835.Db835.Post(st.HipaaData as Calvirix.Hipaa.Data.H835.C835, gsID, ctx);
					break;
				case Calvirix.Edi.Bin.HIPAA_STD.HIPAA_5010_270:
				case Calvirix.Edi.Bin.HIPAA_STD.HIPAA_5010_271:
				case Calvirix.Edi.Bin.HIPAA_STD.HIPAA_5010_276:
				case Calvirix.Edi.Bin.HIPAA_STD.HIPAA_5010_277:
				case Calvirix.Edi.Bin.HIPAA_STD.X221_278:
				case Calvirix.Edi.Bin.HIPAA_STD.NCPDP_5100_D01:
				case Calvirix.Edi.Bin.HIPAA_STD.X298_A7_820:
				case Calvirix.Edi.Bin.HIPAA_STD.X174_824:
				case Calvirix.Edi.Bin.HIPAA_STD.ASC_X12_834:
				case Calvirix.Edi.Bin.HIPAA_STD.ASC_X12_835:
				case Calvirix.Edi.Bin.HIPAA_STD.X214_999:
				case Calvirix.Edi.Bin.HIPAA_STD.X230_997:
				case Calvirix.Edi.Bin.HIPAA_STD.X231_998:
				case Calvirix.Edi.Bin.HIPAA_STD.NCPDP_5100_B2:
				case Calvirix.Edi.Bin.HIPAA_STD.NCPDP_5100_E1:
				case Calvirix.Edi.Bin.HIPAA_STD.NCPDP_5100_N1:
					break;
				default:
					break;
			}
		}
	}
}
