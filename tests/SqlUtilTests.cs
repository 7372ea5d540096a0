/*
 * Checks that SqlUtil builds prefix-match name filters with quoted literals, and that
 * TestingReflection writes a report of the data types to a text file while a timer closes the
 * dialogs it opens.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calvirix.Hipaa.App.SqlUtil;
using Xunit;

namespace Calvirix.Hipaa.Tests
{
    public class SqlUtilTests
    {
        [Fact]
        public void SqlNameFilterQuotesPrefixPatterns()
        {
            // The single quote in O'Hara is doubled, % is appended for a prefix match, and both
            // names are joined with AND.
            Assert.Equal(" WHERE LastName like 'O''Hara%' AND FirstName like 'Jo%'", SqlUtil.SqlNameFilter("O'Hara", "Jo"));
            Assert.Equal(" WHERE FirstName like 'Jo%'", SqlUtil.SqlNameFilter(null, "Jo"));
            // With no names the filter is null, not an empty string, while Quote(null) gives an
            // empty string.
            Assert.Null(SqlUtil.SqlNameFilter("", null));
            Assert.Equal("", SqlUtil.Quote(null));
        }

        /// <summary>
        /// Needs a display: a timer closes the message boxes that the report shows.
        /// </summary>
        [Fact]
        public void TestingReflectionWritesTheReportOfTheHipaaDataTypes()
        {
            // The report is read back from the user's Personal folder after TestingReflection
            // returns.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Test Reflection.txt");
            int boxes = 0;
            using (var timer = new Timer { Interval = 200 })
            {
                // Each 200 ms tick closes every open form and counts it; the test expects exactly
                // one close.
                timer.Tick += delegate
                {
                    // ToList takes a copy, because closing a form changes Application.OpenForms
                    // during the loop.
                    foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                    {
                        box.Close();
                        boxes++;
                    }
                };
                timer.Start();
                SqlUtil.TestingReflection();
            }
            string report = File.ReadAllText(file);
            Assert.StartsWith("Calvirix.Hipaa.Data Assembly types:", report);
            Assert.Contains("Type:  ----------------------------------------------------- Calvirix.Hipaa.Data.H837.C837", report);
            Assert.Contains("BatchDateTime: DateTime?", report);
            Assert.Equal(1, boxes);
        }
    }
}
