/*
 * Describes one column value for Insert, and Convert fills a list of such fields from the public
 * properties of an object that share their names.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Calvirix.Hipaa.App.DbDAL
{
    public class DbField
    {
        public string Name { get; set; }
        public object Value { 
            get { return _value; }
            // Null is ignored, so an unset or null value stays DBNull.Value and is sent as SQL
            // NULL.
            set { if (value != null) { _value = value; } }
        }
        // this object serves as sql parameter directly, need some transformation to get the real sqlparameter object.
        public SqlDbType FieldType { get; set; }
        public bool IsNullable { get; set; }
        private object _value = DBNull.Value;
        public DbField(string name) {
            Name = name;
        }
        public DbField(string name, object v, SqlDbType t, bool nullable) {
            Name = name;
            Value = v;
            FieldType = t;
            IsNullable = nullable;
        }
        public static void Convert<T>(T HipaaObject, List<DbField> Params) {
            Type t = typeof(T);
            foreach (var p in Params)
            {
                // Takes the first public member with the field's name and expects it to be a
                // property.
                System.Reflection.MemberInfo[] msf = t.GetMember(p.Name);
                System.Reflection.PropertyInfo pi = msf[0] as System.Reflection.PropertyInfo;
                p.Name = pi.Name;
                p.Value = pi.GetValue(HipaaObject);
                // Only string properties get a type here (VarChar); other fields keep the
                // FieldType they already had.
                switch (pi.PropertyType.ToString())
                {
                    case "System.String":
                        p.FieldType = SqlDbType.VarChar;
                        break;
                }
                p.IsNullable = true;
            }
        }
    }
}
