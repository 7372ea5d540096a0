/*
 * Builds SQL WHERE fragments that match names by prefix, quoting each value by doubling its single
 * quotes, and writes the text from ClassRefection.HipaaDataTypes to a file in the user's Documents
 * folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Calvirix.Hipaa.App.HipaaDataDb;

namespace Calvirix.Hipaa.App.SqlUtil {
	public class SqlUtil {
		/// <summary>
		/// Returns null when both names are empty; e.g. last "O'Neil" and first "Ann" give " WHERE
		/// LastName like 'O''Neil%' AND FirstName like 'Ann%'".
		/// </summary>
		public static string SqlNameFilter(string last, string first) {
			string formattedCriteria = null;

			if (!string.IsNullOrEmpty(last)) {
				formattedCriteria = "LastName like " + Quote(last + "%");
			}

			if (!string.IsNullOrEmpty(first)) {
				if (!string.IsNullOrEmpty(formattedCriteria)) {
					formattedCriteria += " AND ";
				}

				formattedCriteria += "FirstName like " + Quote(first + "%");
			}

			if (!string.IsNullOrEmpty(formattedCriteria)) {
				formattedCriteria = " WHERE " + formattedCriteria;
			}

			return formattedCriteria;
		}

		public static string Quote(string s) {
			// Null or empty input yields an empty string, not a quoted ''.
			if (string.IsNullOrEmpty(s)) {
				return ("");
			}

			return ("'" + s.Replace("'", "''") + "'");
		}

		public static void TestingReflection() {
			string typeInfo = ClassRefection.HipaaDataTypes();

			// Detected no type info
			if (string.IsNullOrEmpty(typeInfo)) {
				MessageBox.Show("No type info was detected");
			} else {
				// Need to save the type info to a file
				string mydocs = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
				string testFile = Path.Combine(mydocs, "Test Reflection.txt");

				if (File.Exists(testFile)) {
					File.Delete(testFile);
				}

				File.WriteAllText(testFile, typeInfo);
			}

			// Shown in both branches, whether or not a file was written.
			MessageBox.Show("Done...");
		}
	}
}
