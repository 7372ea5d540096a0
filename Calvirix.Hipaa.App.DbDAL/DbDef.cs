/*
 * Holds the settings for creating a database. Setting ConnectionString parses it, takes the
 * database name from its catalog, and builds a second string aimed at master for the CREATE
 * DATABASE step.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Calvirix.Hipaa.App.DbDAL
{
    public class DbDef
    {
        private SqlConnectionStringBuilder _ssb;
        private string _conString;
        public string Error { get; set; }
        public string ConnectionStringMaster { get; private set; }
        public string ConnectionString { 
            get { return _conString; }
            set {
                // A malformed string is stored anyway and its message goes to Error, while DbName
                // and the master string keep their earlier values.
                try
                {
                    _conString = value;
                    _ssb = new SqlConnectionStringBuilder(_conString);
                    // For Server=s;Database=Rec this gives DbName Rec and the master string Data
                    // Source=s;Initial Catalog=master.
                    SqlConnectionStringBuilder ssb = new SqlConnectionStringBuilder(value);
                    DbName = ssb.InitialCatalog;
                    ssb.InitialCatalog = "master";
                    ConnectionStringMaster = ssb.ConnectionString;
                }
                catch (Exception e) { Error = e.Message; }
            } 
        }
        public string DbName { get; private set; }
        public string DbFolder { get; set; }
        public string DbFile { get; set; }
        public List<string> TableDefs { get; set; }
        /// <summary>
        /// this class parses the connection string to get database name seperated from database creation connection string
        /// </summary>
        public DbDef() { }
    }
}
