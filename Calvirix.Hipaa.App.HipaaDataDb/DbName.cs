/*
 * Formats a person's name as first, middle initial and last, or as the last name alone.
 */
using System;


namespace Calvirix.Hipaa.App.HipaaDataDb
{
    public class DbName : IFormattable
    {

        public string Last { get; set; }

        public string First { get; set; }

        public string Middle { get; set; }

        public override string ToString()
        {
            // Example: First "Ann", Middle "B", Last "Lee" gives "Ann B. Lee". With no first or
            // middle name only Last comes back, which is null if Last is null too.
            if (string.IsNullOrEmpty(First) && string.IsNullOrEmpty(Middle))
                return Last;
            
            string s = First;

            if (!string.IsNullOrEmpty(Middle))
                s += " " + Middle + ".";

            if (!string.IsNullOrEmpty(Last))
                s += " " + Last;

            return s;
        }

        public string ToString(string format, IFormatProvider provider)
        {
            if (string.IsNullOrEmpty(format))
                return ToString();

            if ( format.ToUpper() == "LAST")
                return Last;

            return ToString();
        }

    }
}
