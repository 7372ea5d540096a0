/*
 * Copies SQL query results into new objects by reflection. GetDbFields maps each public property
 * of a type to a value kind, CreateDbFields adds the column ordinal found by the property's name,
 * and GetDbValue reads a column the way its kind needs. RetrieveOne and RetrieveMany open their
 * own connection, run the SQL and fill objects. Their ref field list is built from the first
 * non-empty result when it is passed as null and is handed back, so callers can keep it and skip
 * the mapping on later calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Reflection;

using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    class DbReflection
    {


        ////////////////////////////////////////////////////////////////////////////////////////////////
        // -------------------------
        //  mess of code to create classes for reading/writing db-data
        //  Here memebers get mapped to DB type and order.  This "mapping" only needs to occur once
        //  per each type of class   Save the created field defs for each type in a List
        // --------------
        internal static List<DbRefField> CreateDbFields(SqlDataReader rd, Type T)
        {
            List<DbRefField> fields = GetDbFields(T);
            foreach(DbRefField f in fields)
            {
                try 
	            {
		           f.DbOrdinal = rd.GetOrdinal(f.PI.Name);
	            }
	            catch (Exception e)
	            {
                     throw e;
	            }
            }

            return fields;
        }
        

        // --------------
        private static List<DbRefField> GetDbFields(Type t)
        {
            // Types must match exactly, and any property type not listed throws. A class is usable
            // only if all its public properties are string, int, DateTime, decimal or double, or
            // the nullable forms of the last four. For test1, Age through NullableDouble map, but
            // Codes, a List<string>, throws.
            List<DbRefField> r = new List<DbRefField>();

            PropertyInfo[] members = t.GetProperties();

            foreach (PropertyInfo m in members)
            {
                DbRefField def = new DbRefField();
                def.DbOrdinal = -1; // place holder
                def.PI = m;

                if (m.PropertyType == typeof(string))
                {
                    def.FieldType = DbFieldType.DbString;
                    def.PI = m;
                }
                else if (m.PropertyType == typeof(int))
                {
                    def.FieldType = DbFieldType.DbInt32;
                }
                else if (m.PropertyType == typeof(int?))
                {
                    def.FieldType = DbFieldType.DbInt32Nullable;
                }
                else if (m.PropertyType == typeof(DateTime))
                {
                    def.FieldType = DbFieldType.DbDateTime;
                }
                else if (m.PropertyType == typeof(DateTime?))
                {
                    def.FieldType = DbFieldType.DbDateTimeNullable;
                }
                else if (m.PropertyType == typeof(decimal))
                {
                    def.FieldType = DbFieldType.DbDecimal;
                }
                else if (m.PropertyType == typeof(decimal?))
                {
                    def.FieldType = DbFieldType.DbDecimalNullable;
                }
                else if (m.PropertyType == typeof(double))
                {
                    def.FieldType = DbFieldType.DbDouble;
                }
                else if (m.PropertyType == typeof(double?))
                {
                    def.FieldType = DbFieldType.DbDoubleNullable;
                }
                else
                {
                    throw new Exception("unknown DB type: " + m.PropertyType.ToString());
                }

                r.Add(def);
            }

            return r;
        }

        //------------------------------------

        internal static object GetDbValue(SqlDataReader rd, DbRefField def)
        {
            object obj = null;

            int nCol = def.DbOrdinal;

            // Nullable kinds go through helpers that turn DBNull into null. Non-nullable kinds are
            // read directly, so a NULL in such a column makes the reader throw instead of giving a
            // default.
            switch (def.FieldType)
            {
                case DbFieldType.DbString:
                    obj = GetString(rd, nCol);
                    break;
                case DbFieldType.DbInt32Nullable:
                    obj = GetInt(rd, nCol);
                    break;
                case DbFieldType.DbDateTimeNullable:
                    obj = GetDateTime(rd, nCol);
                    break;
                case DbFieldType.DbDecimalNullable:
                    obj = GetDecimal(rd, nCol);
                    break;
                case DbFieldType.DbDoubleNullable:
                    obj = GetDouble(rd, nCol);
                    break;

                case DbFieldType.DbInt32:
                    obj = rd.GetInt32(nCol);
                    break;
                case DbFieldType.DbDateTime:
                    obj = rd.GetDateTime(nCol);
                    break;
                case DbFieldType.DbDecimal:
                    // Decimals are read as SqlMoney, so the column is expected to be of SQL money
                    // type.
                    obj = rd.GetSqlMoney(nCol).ToDecimal();
                    break;
                case DbFieldType.DbDouble:
                    // Doubles are read as SQL decimal and converted, so the column is expected to
                    // be decimal rather than float.
                    obj = Convert.ToDouble( rd.GetDecimal(nCol) );
                    break;

                default:
                    throw new Exception("GetDbValue encountered unknown DB type: " + def.PI.PropertyType.ToString());
            }


            return obj;
        }

        //--------------------------


        private static string GetString(SqlDataReader rd, int nCol)
        {
            // Each helper below checks for DBNull first and returns null for it, otherwise the
            // typed value.
            if (!rd.IsDBNull(nCol))
                return rd.GetString(nCol);

            return null;
        }

        //------------------------------------

        internal static int? GetInt(SqlDataReader rd, int nCol)
        {
            if (!rd.IsDBNull(nCol))
                return rd.GetInt32(nCol);

            return null;
        }

        //------------------------------------

        internal static DateTime? GetDateTime(SqlDataReader rd, int nCol)
        {
            if (!rd.IsDBNull(nCol))
                return rd.GetDateTime(nCol);

            return null;
        }
        //------------------------------------

        internal static decimal? GetDecimal(SqlDataReader rd, int nCol)
        {
            if (!rd.IsDBNull(nCol))
                return rd.GetSqlMoney(nCol).ToDecimal();

            return null;
        }
        //------------------------------------

        internal static double? GetDouble(SqlDataReader rd, int nCol)
        {
            if (!rd.IsDBNull(nCol))
                return Convert.ToDouble( rd.GetDecimal(nCol) );

            return null;
        }

        /// <summary>
        /// Reads only the first row, and returns default(T), which is null for a class, when the
        /// query gives no rows. The field list is built only when rows exist, so an empty result
        /// leaves a null DbFields null. A reused list carries the ordinals of its first query, so
        /// it fits only queries that return the same columns in the same order.
        /// </summary>
        internal static T RetrieveOne<T>(string ConnectionString, string sSql, ref List<DbRefField> DbFields) where T : new() 
        {
            T r = default(T);

            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                con.Open();

                SqlCommand cmd = new SqlCommand(sSql, con);
                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    if (rd.HasRows)
                    {
                        if(DbFields == null)
                            DbFields = CreateDbFields(rd, typeof(T));

                        if (rd.Read())
                        {
                            r = new T();

                            foreach (DbRefField f in DbFields)
                            {
                                f.PI.SetValue(r, GetDbValue(rd, f));
                            }
                        }                         
                    }                  
                }
            }

            return r;
        }

        //----------------------

        internal static List<T> RetrieveMany<T>(string ConnectionString, string sSql, ref List<DbRefField> DbFields) where T : new()
        {
            // Works like RetrieveOne but builds one object per row, and returns an empty list
            // rather than null when there are no rows.
            List<T> r = new List<T>();

            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                con.Open();

                SqlCommand cmd = new SqlCommand(sSql, con);
                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    if (rd.HasRows)
                    {
                        if (DbFields == null)
                            DbFields = CreateDbFields(rd, typeof(T));

                        while (rd.Read())
                        {
                            T item = new T();

                            foreach (DbRefField f in DbFields)
                            {
                                f.PI.SetValue(item, GetDbValue(rd, f));
                            }

                            r.Add(item);
                        }
                    }
                }
            }

            return r;
        }
 
        //----------------
        internal static object GetDbValue<T>(SqlDataReader rd, int nCol)
        {
            if (rd.IsDBNull(nCol))
                return null;

            return "a";
        }
    }
}
