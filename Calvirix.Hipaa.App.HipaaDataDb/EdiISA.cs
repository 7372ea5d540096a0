/*
 * Stores and reads EDI interchange (ISA) headers. Post inserts one EdiISA row built from the
 * parsed CISA's reflected properties plus values taken from its source file. RetrieveOneByID maps
 * a row back into an EdiISA through DbReflection, using a static field list shared across calls.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
	public class EdiISA
	{
		public int ID { get; set; }

		public string FolderName { get; set; }
		public string FileName { get; set; }
		public string AuthorInfoQualifier { get; set; }
		public string AuthorInfo { get; set; }
		public string SecurityInfoQualifier { get; set; }
		public string SecurityInfo { get; set; }
		public string SenderQualifier { get; set; }
		public string Sender { get; set; }
		public string ReceiverQualifier { get; set; }
		public string Receiver { get; set; }
		public string Date { get; set; }
		public string Time { get; set; }
		public string Standard { get; set; }
		public string Version { get; set; }
		public string ControlNumber { get; set; }
		public string AckRequired { get; set; }
		public string Usage { get; set; }
		public string DataElementSeparator { get; set; }
		public string ComponentSeparator { get; set; }
		public int GSCount { get; set; }

		public DateTime Created { get; set; }

		/// <summary>
		/// A per-class field list handed by ref to DbReflection on each retrieval.
		/// </summary>
		private static List<DbRefField> _DbFields;

		#region Database processing
		/// <summary>
		/// Needs isa.EdiFile to be set, because the file name and both separators are read from it.
		/// EdiGS rows reference this row's ID through their ISAId column.
		/// </summary>
		internal static int Post(CISA isa, DbCtx ctx, string file=null)
		{
			Validate(isa);

			var fields = ClassRefection.GetProperties<CISA>(isa);
			// The path is split into two columns: C:\in\claims.edi gives FolderName C:\in and
			// FileName claims.edi.
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("FolderName", System.IO.Path.GetDirectoryName(isa.EdiFile.Name), SqlDbType.VarChar, true));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("FileName", System.IO.Path.GetFileName(isa.EdiFile.Name), SqlDbType.VarChar, true));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("GSCount", isa.GsCount, SqlDbType.Int, false));
			// Each separator fills a char(1) NOT NULL column in the EdiISA table.
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("DataElementSeparator", isa.EdiFile.DeDelimiter, SqlDbType.Char, false));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("ComponentSeparator", isa.EdiFile.ComponentDeDelimiter, SqlDbType.Char, false));

			return DAL.Insert("EdiISA", fields, ctx);
		}

		private static void Validate(CISA isa)
		{
		}
		#endregion Database processing

		#region Retrieval
		public static EdiISA RetrieveOneByID(string ConnectionString, int ID)
		{
			string qry = "Select * From EdiISA where ID=" + ID.ToString();

			return DbReflection.RetrieveOne<EdiISA>(ConnectionString, qry, ref _DbFields);
		}
		#endregion Retrieval
	}
}
