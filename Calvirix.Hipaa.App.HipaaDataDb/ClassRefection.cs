/*
 * Uses reflection over public properties for two jobs: turning an object's values into
 * DbDAL.DbField entries for database writes, and building a text report of the property types of
 * exported types in loaded assemblies whose full name contains "Calvirix.Hipaa.Data".
 * HipaaDataTypes walks those assemblies and calls getType for each exported type. getType formats
 * one line per property, using getGenericParameterType for the argument of generic properties. It
 * also adds each distinct type label to a list that the caller shares across all types and prints
 * at the end. GenerateSQL and isRdbTable inspect test1 and the RdbTable attribute in the same
 * reflective way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;


namespace Calvirix.Hipaa.App.HipaaDataDb
{
    public class ClassRefection
    {
        /// <summary>
        /// Properties are read from typeof(T), the compile-time type, so a derived object passed as
        /// its base type shows only the base properties. Example: a class with string Name,
        /// decimal? Amount and int Count gives Name (VarChar, nullable) and Amount (Decimal,
        /// nullable), in the order GetProperties returns them. Count is dropped.
        /// </summary>
        internal static List<DbDAL.DbField> GetProperties<T>(T HipaaObject)
        {
            List<DbDAL.DbField> r = new List<DbDAL.DbField>();

            Type type = typeof(T);
            PropertyInfo[] Props = type.GetProperties();

            foreach (PropertyInfo p in Props)
            {
               
                // Nullable<T> has exactly one generic argument, and that argument decides the SQL
                // type. Only decimal and DateTime produce a field here, so int?, bool? and other
                // nullables are dropped.
                if (p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    Type[] pTypes = p.PropertyType.GetGenericArguments();
                    if (pTypes.Length == 1)
                    {
                        if( pTypes[0] == typeof(decimal))
                        {
                            DbDAL.DbField f = new DbDAL.DbField(p.Name);
                            f.Value = p.GetValue(HipaaObject);
                            f.IsNullable = true;
                            f.FieldType = System.Data.SqlDbType.Decimal;
                            r.Add(f);
                        }
                        else if (pTypes[0] == typeof(System.DateTime))
                        {
                            DbDAL.DbField f = new DbDAL.DbField(p.Name);
                            f.Value = p.GetValue(HipaaObject);
                            f.IsNullable = true;
                            f.FieldType = System.Data.SqlDbType.DateTime;
                            r.Add(f);
                        }
                    }

                   
                }
                else 
                {
                    DbDAL.DbField f = null;
                    // Matches on the type's ToString, which for these non-generic types is the
                    // namespace-qualified name.
                    switch (p.PropertyType.ToString())
                    {
                        case "System.String":
                            f = new DbDAL.DbField(p.Name);
                            f.Value = p.GetValue(HipaaObject);
                            f.IsNullable = true;
                            f.FieldType = System.Data.SqlDbType.VarChar;
                            r.Add(f);
                            break;

                        case "System.Boolean":
                            f = new DbDAL.DbField(p.Name);
                            f.Value = p.GetValue(HipaaObject);
                            // Marked non-nullable because a plain bool cannot hold null; a bool?
                            // property takes the Nullable branch above and is dropped there.
                            f.IsNullable = false;
                            f.FieldType = System.Data.SqlDbType.Bit;
                            r.Add(f);
                            break;

                        // Any other type, such as int, decimal, DateTime or a List<string> whose
                        // ToString is a longer generic name, adds no field.
                        default:
                            break;
                    }

                }
            }
            return r;
        }



		//-----------------------------------------------------------------------

        public static string  HipaaDataTypes()
        { 

            StringBuilder buildr = new StringBuilder();

            List<string> alltypes = new List<string>();
			
			Calvirix.Hipaa.Data.TrialRun.Warn(true);

			Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
			
            foreach (Assembly asm in asms)
            {
                  // This is a plain substring test, so every loaded assembly with this text
                  // anywhere in its full name adds a section with its own header. Assemblies not
                  // yet loaded into the AppDomain are not reported.
                  if (asm.FullName.IndexOf("Calvirix.Hipaa.Data") >= 0)
                { 

                  buildr.Append("Calvirix.Hipaa.Data Assembly types:"+Environment.NewLine + Environment.NewLine);
                  foreach (Type T in asm.GetExportedTypes())
                  {
                         buildr.Append(Environment.NewLine);
                         buildr.Append(Environment.NewLine);
                          buildr.Append("Type:  ----------------------------------------------------- " + T.FullName + Environment.NewLine);

                         // getType returns the property lines for T and appends to alltypes any
                         // label it has not seen before, so the final list keeps first-seen order
                         // across all types.
                         buildr.Append(getType(T, alltypes));
                         
                      
                  }
                }
            }

			buildr.Append(Environment.NewLine + Environment.NewLine);
            buildr.Append("All types defined in this assembly:" + Environment.NewLine+ Environment.NewLine);
			foreach (string str in alltypes)
				buildr.Append(str + Environment.NewLine);


            return buildr.ToString();
            
        }
		//----------------------------------------------------------------------------

		private  static string getType(Type HipaaType, List<string> AllTypes)
		{
			 // Each property gives one line, "Name: label". Generic properties are labelled from
			 // their first type argument only: decimal? becomes "decimal?", List<DateTime> becomes
			 // "List<DateTime>", and any other generic gets the ??? marker. Non-generic properties
			 // use short names for six known types, and "??? " plus the type name otherwise.
			 StringBuilder buildr = new StringBuilder();

			PropertyInfo[] Props = HipaaType.GetProperties();
			foreach (PropertyInfo p in Props)
			{
				string s = p.Name + ": ";
				string sType = null;

				if( p.PropertyType.IsGenericType)
				{
					string X = getGenericParameterType(p.PropertyType.GetGenericArguments()[0]);
					Type G = p.PropertyType.GetGenericTypeDefinition();
					if(G == typeof(Nullable<>))
					{
						sType += X + "?";
					}
					else if(G == typeof(List<>))
					{
						sType += "List<"+ X + ">";
					}
					else
						sType += " is ??? Generic type parameter";
				}
				else
				{
					switch (p.PropertyType.FullName)
					{
						case "System.String":
							sType += "string";
							break;
                    
						case "System.Decimal":
							sType += "decimal";
							break;

						case "System.DateTime":
							sType += "DateTime";
							break;

						case "System.Int32":
							sType += "int";
							break;

						case "System.Boolean":
							sType += "boolean";
							break;

						case "System.Char":
							sType += "char";
							break;

						default:
							sType += " ??? " + p.PropertyType.ToString();
							break;     

					}
				}

				buildr.Append(s + sType + Environment.NewLine);

				// The comparison is on label text, so two decimal? properties anywhere in the
				// report add "decimal?" only once.
				if ( !AllTypes.Contains(sType) )
					AllTypes.Add(sType);
			}
			return buildr.ToString();
		}

		/// <summary>
		/// Gives short names for the same six types getType knows; any other argument type comes
		/// back as its full name, for example a custom class's namespace-qualified name.
		/// </summary>
		private static string getGenericParameterType(Type t)
		{
			switch (t.FullName)
			{
				case "System.String":
					return "string";

				case "System.Decimal":
					return "decimal";

				case "System.DateTime":
					return "DateTime";

				case "System.Int32":
					return "int";

				case "System.Boolean":
					return "boolean";

				case "System.Char":
					return "char";

				default:
					return t.FullName;
			}

		}


		//------------
		private static string  GenerateSQL()
            
    {
			// Produces one line per public property of test1, describing generic properties only
			// by their generic kind and not by their argument, each line followed by a newline.
			string result = null;
			Type T = typeof(test1);
			PropertyInfo[] Props = T.GetProperties();
			foreach (PropertyInfo p in Props)
			{
				string s = p.Name + ": ";
				if (p.PropertyType.IsGenericType)
				{
					Type G = p.PropertyType.GetGenericTypeDefinition();
					if (G == typeof(Nullable<>))
					{
						s += " is Nullable Generic type";
					}
					else if (G == typeof(List<>))
					{
						s += " is List Generic type";
					}
					else
						s += " is ??? Generic type";
				}
				else
				{
					switch (p.PropertyType.FullName)
					{
						case "System.Int32":
							s += "int";
							break;

						case "System.String":
							s += "string";
							break;

						case "System.Decimal":
							s += "decimal";
							break;

						case "System.Boolean":
							s = "boolean";
							break;

						case "System.Char":
							s = "char";
							break;

						default:
							s = p.Name + ": ??? " + p.PropertyType.ToString();
							break;

					}
				}

				result += s + Environment.NewLine;

			}

			return result;

}
//---------------------------------------------------------------------------------------

		private static bool isRdbTable( Type info)
		{
			object[] attr;
			// Passing true also returns inherited attributes. The loop returns true at the first
			// one that is RdbTable or derives from it, so test1 yields true.
			attr = info.GetCustomAttributes(true);
			foreach (object oAttr in attr)
			{
				RdbTable next = oAttr as RdbTable;

				if(next != null )
				{
					return true;
				}            
			}
			// If you get to hear no found attribute

			return false;
		}

//----------------------------------------------
		// not used at this point
		private static bool isNullable(Type type)
		{
			// Nullable<int>, Nullable<DateTimeOffset>, etc return true
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
				return true;
			return false;
		}
		//------------------------

    
    }

}
