/*
 * Maps a provider between the Providers table and code. RetrieveById reads one row into a
 * DbProvider and turns the stored Contact text into a list through Util.Contacts2List. Post
 * flattens a parsed USProvider into column fields for DAL.Insert after DbValidate has cleaned its
 * address. Contacts are written through provider.Contact.ToString() and read back through
 * Contacts2List, so the text one produces is what the other parses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
	public class DbProvider
	{
		#region Properties
		public string EntityID { get; set; }
		public DbName Name { get; set; }
		public DbAddress Address { get; set; }
		public string NPI { get; set; }
		public string TIN { get; set; }
		public string TaxonomyCode { get; set; }
		public List<string> Contacts { get; set; }
		public DateTime? Created { get; set; }
		#endregion Properties

		/// <summary>
		/// Name and Address exist from construction so RetrieveById can set their parts directly;
		/// Contacts stays null until a row is read.
		/// </summary>
		public DbProvider()
		{
			Name = new DbName();
			Address = new DbAddress();
		}

		#region Select 
		/// <summary>
		/// Returns null when no Providers row has this ID. Otherwise it maps the first row, reading
		/// NULL text columns as empty strings.
		/// </summary>
		public static DbProvider RetrieveById(string ConnectionString, int ID)
		{
			DbProvider pvd = null;
			string qry = "Select * From Providers where ID=" + ID.ToString();

			using (SqlConnection cnn = new SqlConnection(ConnectionString))
			{
				cnn.Open();

				SqlCommand dbcmd = new SqlCommand(qry, cnn);
				using (SqlDataReader reader = dbcmd.ExecuteReader())
				{
					if (reader.HasRows)
					{
						if (reader.Read())
						{
							pvd = new DbProvider();
							
							pvd.Name.First = reader["EntityType"].ToString();
							pvd.Name.First = reader["FirstName"].ToString();
							pvd.Name.Last = reader["LastName"].ToString();
							pvd.Name.Middle = reader["MiddleName"].ToString();
							pvd.Address.Address1 = reader["Address"].ToString();
							pvd.Address.Address2 = reader["Address2"].ToString();
							pvd.Address.City = reader["City"].ToString();
							pvd.Address.State = reader["State"].ToString();
							pvd.Address.Zip = reader["Zip"].ToString();
							pvd.NPI = reader["NPI"].ToString();
							pvd.TIN = reader["TIN"].ToString();
							pvd.EntityID = reader["EntityID"].ToString();
							pvd.Contacts = Util.Contacts2List(reader["Contact"].ToString());
							pvd.TaxonomyCode = reader["TaxonomyCode"].ToString();

							pvd.Created = Util.C2DateTime(reader["Created"]);
						}
					}
				}
			}
			return pvd;
		}
		#endregion Select

		#region Insert
		/// <summary>
		/// Returns null for a null provider, otherwise what DAL.Insert returns for the new
		/// Providers row. A null Name, IdCode, TaxID, OtherIDs, Contact or Address drops its
		/// columns from the insert. TaxonomyCode is always sent, even when it is null.
		/// </summary>
		internal static int? Post(USProvider provider, DbCtx ctx)
		{
			List<Calvirix.Hipaa.App.DbDAL.DbField> fields = new List<Calvirix.Hipaa.App.DbDAL.DbField>();

			if (provider == null)
				return null;

			// Runs before any address field is added, because it rewrites provider.Address.Zip in
			// place; for example, "23456-0001" becomes "234560001".
			Validate(provider);

			if (provider.Name != null)
			{
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("EntityID", provider.Name.EntityID, SqlDbType.VarChar, false));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("EntityType", provider.Name.EntityType, SqlDbType.VarChar, false));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("LastName", provider.Name.Last, SqlDbType.VarChar, false));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("FirstName", provider.Name.First, SqlDbType.VarChar, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("MiddleName", provider.Name.Middle, SqlDbType.VarChar, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("SuffixName", provider.Name.Suffix, SqlDbType.VarChar, true));
				if (provider.Name.IdCode != null)
				{
					// The name's IdCode supplies the NPI pair, while the TIN pair comes from the
					// separate TaxID below.
					fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("NPIQualifier", provider.Name.IdCode.Qualifier, SqlDbType.VarChar, true));
					fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("NPI", provider.Name.IdCode.Code, SqlDbType.VarChar, true));
				}
			}
			if (provider.TaxID != null)
			{
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("TINQualifier", provider.TaxID.Qualifier, SqlDbType.Char, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("TIN", provider.TaxID.Code, SqlDbType.VarChar, true));
			}
			if (provider.OtherIDs != null)
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("SecondaryIDs", provider.OtherIDs.ToString(), SqlDbType.VarChar, true)); 
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("TaxonomyCode", provider.TaxonomyCode, SqlDbType.VarChar, true)); 
			// Stored as a single text value, which RetrieveById later reads back through
			// Util.Contacts2List.
			if (provider.Contact != null)
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Contact", provider.Contact.ToString(), SqlDbType.VarChar, true));
			if (provider.Address != null)
			{
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Address", provider.Address.Address, SqlDbType.VarChar, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Address2", provider.Address.Address2, SqlDbType.VarChar, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("City", provider.Address.City, SqlDbType.VarChar, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("State", provider.Address.State, SqlDbType.VarChar, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Zip", provider.Address.Zip, SqlDbType.VarChar, true));
			}

			return DAL.Insert("Providers", fields, ctx);
		}

		private static void Validate(USProvider provider)
		{
			DbValidate.USAddress(provider.Address);
		}
		#endregion Insert
	}
}
