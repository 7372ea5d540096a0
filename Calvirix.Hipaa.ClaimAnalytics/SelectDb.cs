/*
 * Runs the read-only queries behind the search screens and returns each result as a DataTable.
 * Every query goes through createDataTable, which opens a connection from the shared
 * ConnectionString, fills a named table and disposes the connection. Name searches combine
 * SqlUtil.SqlNameFilter with a fixed SELECT. Claim searches bind their values as SqlParameters,
 * and the ID lookups append an int. The GetXByID helpers pass the same connection string to the
 * record classes' RetrieveById methods, so ConnectionString must be set before any method here is
 * called.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using Calvirix.Hipaa.App.SqlUtil;
using Calvirix.Hipaa.App.HipaaDataDb;
using Calvirix.Hipaa.App.HipaaDataDb.H837;

namespace Calvirix.Hipaa.ClaimAnalytics
{
    internal static class SelectDb
    {
    	#region Fields
    	/// <summary>
    	/// This is the single connection string read by createDataTable and by every RetrieveById
    	/// call. It is not validated here.
    	/// </summary>
    	public static string ConnectionString { get; set; }

    	/// <summary>
    	/// These values are used only as DataTable names, not as database table names.
    	/// </summary>
    	const string _serviceProviders = "serviceProviders";
        const string _subscribers = "subscribers";
        const string _patients = "patients";
        const string _claims = "Claims";
        const string _svcLines = "SvcLines";
        const string _diagCodes = "DiagCodes";
        const string _people   = "people";       
        const string _payers = "payers";
        const string _providers = "providers";
        #endregion

        internal static DataTable BillingProviders(string last, string first)
        {
            // Any text the filter returns is joined on with no separator, so it must bring its own
            // leading space and WHERE clause.
            string filter = SqlUtil.SqlNameFilter(last, first);

            string sql = "Select bp.*, p.* From billingProviders bp Inner join providers p on bp.ProviderID = P.ID";

            sql += filter;

            return createDataTable(sql, _serviceProviders);

        }

        internal static DataTable SubscribersOfProvider(string last, string first, int providerID)
        {   
            string filter = SqlUtil.SqlNameFilter(last, first);
            string sql = "Select s.*, p.* From Subscribers s Inner join people p on s.PersonID = p.ID";

            // Only a positive ID filters, and the name filter built above is then ignored. With an
            // ID of 12 the statement ends in " where BillingProviderID=12". Zero or a negative ID
            // falls back to the name search.
            if (providerID > 0)
                sql += " where BillingProviderID=" + providerID.ToString();
            else
                sql += filter;

            return createDataTable(sql, _subscribers);
        }

        internal static DataTable PatientsOfSubscriber(string last, string first, int subID)
        {
            string sql = "Select pa.*, p.* From patients pa Inner join people p on pa.PersonID = P.ID";

            // This follows the same rule: a positive subscriber ID wins over the name filter.
            if (subID > 0)
                sql += " where SubscriberID=" + subID.ToString();
            else
                sql += SqlUtil.SqlNameFilter(last, first);

            return createDataTable(sql, _patients);
        }

        internal static DataTable ClaimsOfPatient(int patientID)
        {
            string sql = "Select p.* From Claims p";

            // An ID of zero or less adds no WHERE, so every claim is returned.
            if (patientID > 0)
                sql += " where PatientID=" + patientID.ToString();

            return createDataTable(sql, _claims);
        }
        
        internal static DataTable ClaimsOfPatientControlNumber(string patientCtrlNo)
        {   
            string sql = "Select * From Claims where PatientControlNo= @patientCtrlNo";

            // This is an exact match; null is sent as an empty string.
            return createDataTable(sql, _claims, new SqlParameter("@patientCtrlNo", patientCtrlNo ?? string.Empty));
        }

        /// <summary>
        /// The argument order here is (first, last), the reverse of the name searches above.
        /// </summary>
        internal static DataTable ClaimsOfPatient(string first, string last)
		{
			string sql = @"Select C.* From Patients Pat Inner Join People P on Pat.PersonID=P.ID
				Inner Join Claims C on C.PatientID = Pat.ID
				WHERE P.FirstName like @first And P.LastName like @last";
			
			// Both values become prefix patterns. For example, first "Jo" and last null bind as
			// "Jo%" and "%", because C# turns null + "%" into "%".
			return createDataTable(sql, _claims,
				new SqlParameter("@first", first + "%"),
				new SqlParameter("@last", last + "%"));
		}
        
        internal static DataTable ClaimsOfBatchNumber(string BatchNo)
        {   
        	// Claims are reached only through the chain batch, billing provider, subscriber,
        	// patient and claim, so a claim outside that chain never matches.
        	string sql = @"Select C.* From Edi837 E837
				Inner join BillingProviders Bp On Bp.Edi837ID = E837.ID
				Inner Join Subscribers Sub On Sub.BillingProviderID = Bp.ID
				Inner Join Patients Pat On Pat.SubscriberID = Sub.ID
				Inner Join Claims C On C.PatientID = Pat.ID
				Where E837.BatchReferenceNo like '%' + @batchNo";
				
			return createDataTable(sql, _claims, new SqlParameter("@batchNo", BatchNo ?? string.Empty));
        }
        
        internal static DataTable ClaimsOfDateRange(DateTime dtFrom, DateTime dtTo)
        {   
        	string sql = @"Select C.* From Edi837 E837
				Inner join BillingProviders Bp On Bp.Edi837ID = E837.ID
				Inner Join Subscribers Sub On Sub.BillingProviderID = Bp.ID
				Inner Join Patients Pat On Pat.SubscriberID = Sub.ID
				Inner Join Claims C On C.PatientID = Pat.ID
				Where E837.BatchDateTime Between @dtFrom and @dtTo";
				
			// .Date drops the time of day, and BETWEEN is inclusive. @dtTo is the last instant that a
			// DateTime column holds on the dtTo day, 23:59:59.997, so a batch of any time that day is found.
			return createDataTable(sql, _claims,
				new SqlParameter("@dtFrom", SqlDbType.DateTime) { Value = dtFrom.Date },
				new SqlParameter("@dtTo", SqlDbType.DateTime) { Value = dtTo.Date.AddDays(1).AddMilliseconds(-3) });
        }
        
        internal static DataTable getSLines(int claimID)
        {
	        string sql = "Select * From ServiceLines ";
	        
	        // A claimID of zero or less returns every service line.
	        if (claimID > 0)
	        	sql += " where ClaimID=" + claimID.ToString();
	        
	        return createDataTable(sql, _svcLines);
        }
        
        internal static DataTable getDiagCodes(int ClaimID)
        {
            // This query has no ID guard, so an ID is always applied.
            string sql = "Select Nth, Qualifier, Code from DiagnosticCodes where ClaimID=" + ClaimID.ToString();
            return createDataTable(sql, "DiagCode");
        }

        #region Retrieving Person, Business Entity, Payers by Querying
        internal static DataTable SearchPerson(string last, string first)
        {
            return createDataTable(SqlPerson(last, first), _people);
        }

        private static string SqlPerson(string last, string first)
        {
            string sqlFilter = SqlUtil.SqlNameFilter(last, first);

            // addressParams ends with a comma, so the Gender column can follow it directly.
            string sql1 = @"Select  
				p.Lastname as [Last Name],
				p.Firstname as [First Name]," + addressParams() +
				@"p.Gender as Sex,
				p.DOB,
				p.Created as [Created on]
					From people p";

            return sql1 + sqlFilter;
        }
        
        internal static DataTable SearchPayers(string name)
        {
            string sql = SqlPayer(name);
            // The parameter is added only when SqlPayer adds the WHERE that uses it. Both checks
            // test the same condition and must stay in step.
            if (!string.IsNullOrEmpty(name))
                return createDataTable(sql, _payers, new SqlParameter("@name", name + "%"));
            return createDataTable(sql, _payers);
        }
        
        private static string SqlPayer(string name)
        {
            string sql1 = @"Select  
				p.Name,"
				+ addressParams() +
				@"p.PayerIDQualifier as [Payer ID Q],
				p.PayerID as [Payer ID],
				p.SecondaryIDs as [other IDs],
				p.Created as [Created on]
					From Payers p";

            string filter = null;
            if (!string.IsNullOrEmpty(name))
                filter = " WHERE p.Name like @name";

            return sql1 + filter;
        }

        internal static DataTable ServiceProviders(string last, string first)
        {
            return createDataTable(sqlServiceProviders(last, first), _providers);
        }

        private static string sqlServiceProviders(string last, string first)
        {
            string sqlfilter = SqlUtil.SqlNameFilter(last, first);

            string sql1 = @"Select 
				bp.ID,
				p.Lastname as [Last Name],
				p.Firstname as [First Name]," + addressParams() +
				@"p.NPI,
				Convert(varchar, bp.Created, 101) as Created
					From billingProviders bp
					Inner join providers p on bp.ProviderID = P.ID";

            return sql1 + sqlfilter;

        }
        #endregion

        /// <summary>
        /// Fill opens the connection and closes it again, and the using block disposes it. The
        /// returned DataTable lives in memory, so it is still usable after the connection is gone.
        /// </summary>
        private static DataTable createDataTable(string sSql, string table, params SqlParameter[] parameters)
        {
            using (SqlConnection dbconn = new SqlConnection(ConnectionString))
            {
                SqlCommand dbcmd = new SqlCommand(sSql, dbconn);
                if (parameters != null && parameters.Length > 0)
                    dbcmd.Parameters.AddRange(parameters);
                SqlDataAdapter adp = new SqlDataAdapter(dbcmd);
                DataSet ds = new DataSet();
                // The table is added under the given name before Fill so that the result can be
                // looked up by that name.
                ds.Tables.Add(table);
                adp.Fill(ds, table);
                return ds.Tables[table];
            }
        }

        /// <summary>
        /// Builds the shared address column list, always ending with a trailing comma.
        /// </summary>
        private static string addressParams()
        {
            StringBuilder sb = new StringBuilder(120);
            sb.Append("coalesce(Address + ', ' + Address2, Address) as Address,");
            sb.Append("City, ");
            sb.Append("State, ");
            // A value longer than five characters is split into a 5-4 form, so "123456789" becomes
            // "12345-6789". Shorter values pass through unchanged, and NULL becomes empty text.
            sb.Append("CASE WHEN len(coalesce(Zip,'')) > 5 THEN left(coalesce(Zip,''),5) + '-' + right(coalesce(Zip,''), 4) ELSE coalesce(Zip,'') END as Zip,");

            return sb.ToString();
        }

        /// <summary>
        /// These lookups pass the current ConnectionString straight to each record class's
        /// RetrieveById.
        /// </summary>
        public static DbPerson GetPersonByID( int ID )
        {
        	return DbPerson.RetrieveById( ConnectionString, ID );
        }
        
        public static DbProvider GetProviderByID( int ID )
       	{
        	return DbProvider.RetrieveById( ConnectionString, ID );
        }
        
        public static DbPayer GetPayerByID( int ID )
        {
        	return DbPayer.RetrieveById( ConnectionString, ID );
        }
        
        public static DbSubscriber GetSubscriberByID( int ID )
        {
        	return DbSubscriber.RetrieveById( ConnectionString, ID );
        }
        
        public static DbPatient GetPatientByID( int ID )
        {
        	return DbPatient.RetrieveById( ConnectionString, ID );
        }

        /// <summary>
        /// This takes two lookups and returns null when no patient has the given ID.
        /// </summary>
        public static DbPerson GetPersonByPatientID(int ID)
        {
            DbPerson p = null;
            DbPatient pt = GetPatientByID(ID);
            
            if( pt != null )
                p = GetPersonByID(pt.PersonID);

            return p;
        }
        
        
    }
}
