/*
 * Maps a person between the People table and code. RetrieveById loads one row into a DbPerson with
 * nested DbName and DbAddress. Post checks a parsed USPerson and inserts it through DAL.Insert.
 * The check step changes the person it is given by defaulting a missing gender, so the caller's
 * object is altered before any field is read.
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
	public class DbPerson
	{
		#region Properties
		public DbName Name { get; set; }
		public DbAddress Address { get; set; }
		public string Sex { get; set; }
		public string SSN { get; set; }
		public DateTime? DOB { get; set; }
		public DateTime? DOD { get; set; }
		public DateTime? Created { get; set; }
		#endregion Properties

		/// <summary>
		/// Name and Address are built here so RetrieveById can fill their members without null
		/// checks.
		/// </summary>
		public DbPerson()
		{
			Name = new DbName();
			Address = new DbAddress();
		}

		#region Select 
		/// <summary>
		/// Returns null if no People row matches ID. The Gender column lands in Sex, and NULL text
		/// columns become empty strings because DBNull.ToString() is empty.
		/// </summary>
		public static DbPerson RetrieveById(string ConnectionString, int ID)
		{
			DbPerson person = null;
			string qry = "Select * From People where ID=" + ID.ToString();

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
							person = new DbPerson();

							person.Name.First = reader["FirstName"].ToString();
							person.Name.Last = reader["LastName"].ToString();
							person.Name.Middle = reader["MiddleName"].ToString();
							person.Address.Address1 = reader["Address"].ToString();
							person.Address.Address2 = reader["Address2"].ToString();
							person.Address.City = reader["City"].ToString();
							person.Address.State = reader["State"].ToString();
							person.Address.Zip = reader["Zip"].ToString();
							person.Sex = reader["Gender"].ToString();
							person.SSN = reader["SSN"].ToString();
							person.DOB = Util.C2DateTime(reader["DOB"]);
							person.DOD = Util.C2DateTime(reader["DOD"]);
							person.Created = Util.C2DateTime(reader["Created"]);
						}
					}
				}
			}
			return person;
		}
		#endregion Select

		#region Insert
		/// <summary>
		/// There is no null guard here, unlike the payer and provider versions. person,
		/// person.Name, person.Address and person.Name.IdCode must all be non-null, or building the
		/// fields throws. The result is whatever DAL.Insert returns for the new People row.
		/// </summary>
		internal static int Post(USPerson person, DbCtx ctx)
		{
			// Has to come before the field list, since it can replace a null Gender with "U" and
			// the Gender field then stores that value.
			valid(person);

			List<Calvirix.Hipaa.App.DbDAL.DbField> fields = new List<Calvirix.Hipaa.App.DbDAL.DbField>();

			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("LastName", person.Name.Last, SqlDbType.VarChar, false));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("FirstName", person.Name.First, SqlDbType.VarChar, true));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("MiddleName", person.Name.Middle, SqlDbType.VarChar, true));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("SuffixName", person.Name.Suffix, SqlDbType.VarChar, true));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Address", person.Address.Address, SqlDbType.VarChar, true));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Address2", person.Address.Address2, SqlDbType.VarChar, true));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("City", person.Address.City, SqlDbType.VarChar, true));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("State", person.Address.State, SqlDbType.VarChar, true));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Zip", person.Address.Zip, SqlDbType.VarChar, true));

			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("IDQualifier", person.Name.IdCode.Qualifier, SqlDbType.VarChar, true));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("IDCode", person.Name.IdCode.Code, SqlDbType.VarChar, true));

			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("DOB", person.DOB, SqlDbType.DateTime, true));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("Gender", person.Gender, SqlDbType.Char, true));
			fields.Add(new Calvirix.Hipaa.App.DbDAL.DbField("SSN", person.SSN, SqlDbType.Char, true));

			return DAL.Insert("People", fields, ctx);
		}

		/// <summary>
		/// Gender must be exactly one character after defaulting, so an empty string throws. SSN
		/// may be null, but when present it must be nine characters: "123456789" passes and
		/// "123-45-6789" (11 characters) throws.
		/// </summary>
		private static void valid(Calvirix.Hipaa.Data.USPerson person)
		{
			if (person.Gender == null) 
				person.Gender = "U";
			if (person.Gender.Length != 1)
				throw new Exception("Invalid gender:" + person.Gender);

			if (person.SSN != null && person.SSN.Length != 9)
				throw new Exception("Invalid SSN:" + person.SSN);
		}
		#endregion Insert
	}
}
