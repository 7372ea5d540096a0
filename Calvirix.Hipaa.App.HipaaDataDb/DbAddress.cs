/*
 * Holds a postal address and formats it whole or in parts, with clean removing the stray commas
 * and spaces left by empty parts.
 */
using System;
using System.Data.SqlClient;
using Calvirix.Hipaa.App.DbDAL;


namespace Calvirix.Hipaa.App.HipaaDataDb
{
    public class DbAddress : IFormattable // for Database
    {

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }

        public override string ToString()
        {
            return entire();
        }

        public string ToString(string format, IFormatProvider provider)
        {
            // A null format means "0". Codes are case-insensitive, so "c" gives city, state and
            // zip, and any unknown code gives the whole address.
            switch ( (format ?? "0").ToUpper() )
            {
                case "0":
                    return entire();

                case "1":
                    return Address1;

                case "2":
                    return Address2;

                case "C":
                    return cityStateZip();

                default:
                    return entire();

            }
        }

        private string entire()
        {
            string s =Address1;
            if (!string.IsNullOrEmpty(Address2))
                s += ", " + Address2;

            string csz = cityStateZip();
            if (!string.IsNullOrEmpty(csz))
                s += ", " + csz;

            return clean(s);
        }
        
        private string cityStateZip()
        {
            string s = City;
            if (!string.IsNullOrEmpty(s))
                s += ", ";

            // State is upper-cased, with null treated as empty. With no city, " IL 62701" is
            // trimmed by clean to "IL 62701".
            s += (State ?? "").ToUpper() + " " + Zip; 

            return clean(s);
        }

        /// <summary>
        /// Returns null for null or empty input; otherwise it trims and drops one leading and one
        /// trailing comma. Example: Address1 null and Address2 "Apt 4" builds ", Apt 4", which
        /// comes back as "Apt 4".
        /// </summary>
        private string clean(string s)
        {
            if ( string.IsNullOrEmpty(s) )
                return null;

            s = s.Trim();
            if (s.Length > 0 && s.Substring(0, 1) == ",")
                s = s.Substring(1, s.Length - 1);

            if (s.Length > 0 && s.Substring(s.Length - 1, 1) == ",")
                s = s.Substring(0, s.Length - 1);

            return s.Trim();
        }

    }
}
