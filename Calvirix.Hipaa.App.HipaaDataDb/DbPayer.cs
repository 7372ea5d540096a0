/*
 * Maps one payer between the Payers table and code. RetrieveById reads a row by ID into a DbPayer
 * whose address lives in a nested DbAddress. Post takes a parsed USPayer, normalizes its address
 * through DbValidate, and hands a list of column fields to DAL.Insert. The two paths share no
 * state.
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
	public class DbPayer
	{
		#region Properties
		public string PayerName { get; set; }
		public DbAddress Address { get; set; }
		public string PayerID { get; set; }
		public string PayerSecondaryIDs { get; set; }
		public DateTime? Created { get; set; }
		#endregion Properties

		/// <summary>
		/// Address is created up front so RetrieveById can assign its parts directly without a null
		/// check.
		/// </summary>
		public DbPayer()
		{
			Address = new DbAddress();
		}

		#region Select 
		/// <summary>
		/// Returns null when no Payers row has the given ID, and otherwise maps only the first row.
		/// Columns holding SQL NULL come back as empty strings, since DBNull.ToString() yields an
		/// empty string.
		/// </summary>
		public static DbPayer RetrieveById(string ConnectionString, int ID)
		{
			DbPayer pyr = null;
			string qry = "Select * From Payers where ID=" + ID.ToString();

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
							pyr = new DbPayer();

							pyr.PayerName = reader["Name"].ToString();
							pyr.PayerID = reader["PayerID"].ToString();
							pyr.PayerSecondaryIDs = reader["SecondaryIDs"].ToString();
							pyr.Address.Address1 = reader["Address"].ToString();
							pyr.Address.Address2 = reader["Address2"].ToString();
							pyr.Address.City = reader["City"].ToString();
							pyr.Address.State = reader["State"].ToString();
							pyr.Address.Zip = reader["Zip"].ToString();

							pyr.Created = Util.C2DateTime(reader["Created"]);
						}
					}
				}
			}
			return pyr;
		}
		#endregion Select

		#region Insert
		/// <summary>
		/// Returns null for a null payer, otherwise whatever DAL.Insert returns for the new Payers
		/// row; Db835 stores that value as the Edi835 PayerId. A null Name, IdCode, SecondaryIDs or
		/// Address leaves its columns out of the insert.
		/// </summary>
		internal static int? Post(USPayer payer, DbCtx ctx)
		{
			if (payer == null)
				return null;

			// Must run before the fields are built, because it rewrites payer.Address.Zip in place
			// and the Zip field below has to pick up the cleaned value.
			Validate(payer);

			List<Calvirix.Hipaa.App.DbDAL.DbField> fields = new List<Calvirix.Hipaa.App.DbDAL.DbField>();

			if (payer.Name != null)
			{
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Name", payer.Name.ToString(), SqlDbType.VarChar, true));
				if (payer.Name.IdCode != null)
				{
					fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("PayerIdQualifier", payer.Name.IdCode.Qualifier, SqlDbType.VarChar, true));
					fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("PayerID", payer.Name.IdCode.Code, SqlDbType.VarChar, true));
				}
			}
			if (payer.SecondaryIDs != null)
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("SecondaryIDs", payer.SecondaryIDs.ToString(), SqlDbType.VarChar, true));
			if (payer.Address != null)
			{
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Address", payer.Address.Address, SqlDbType.VarChar, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Address2", payer.Address.Address2, SqlDbType.VarChar, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("City", payer.Address.City, SqlDbType.VarChar, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("State", payer.Address.State, SqlDbType.VarChar, true));
				fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Zip", payer.Address.Zip, SqlDbType.VarChar, true));
			}

			return DAL.Insert("Payers", fields, ctx);
		}

		private static void Validate(USPayer payer)
		{
			DbValidate.USAddress(payer.Address);
		}
		#endregion Insert
	}
}
