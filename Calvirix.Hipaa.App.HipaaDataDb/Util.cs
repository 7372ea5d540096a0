/*
 * Static helpers for joining segment lists, parsing loose date values and splitting
 * semicolon-separated contact strings.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    class Util
    {
        /// <summary>
        /// Joins each item's ToString with ';' and trims the trailing separator, so [A, B] gives
        /// "A;B". A null or empty list gives null, not an empty string.
        /// </summary>
        static internal string segment2String<T>(List<T> segments)
        {
            string s = null;
            if (segments != null && segments.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (T o in segments)
                {
                    sb.Append(o.ToString() + ";");
                }
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                s = sb.ToString();
            }
            return s;
        }

        /// <summary>
        /// Parses the value's string form with DateTime.TryParse under the current culture; null or
        /// unparseable input, such as DBNull's empty text, yields null.
        /// </summary>
        static internal DateTime? C2DateTime(Object p)
        {
            DateTime? dt = null;
            if (p != null)
            {
                string s = p.ToString();
                DateTime d;
                if (DateTime.TryParse(s, out d))
                {
                    dt = d;
                }
            }
            return dt;
        }

        /// <summary>
        /// Splits on ';' and keeps empty pieces, so "a;;b" gives three entries. Null or empty input
        /// gives an empty list.
        /// </summary>
        static internal List<string> Contacts2List(string contact)
        {
            List<string> l = new List<string>();
            if (!string.IsNullOrEmpty(contact))
            {
                string[] cs = contact.Split(';');
                foreach (string c in cs)
                {
                    l.Add(c);
                }
            }
            return l;
        }
    }
}
