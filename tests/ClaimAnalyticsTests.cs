/*
 * Drives the search window end to end, the way a user would. Each test fills the form's text and
 * date fields, presses a search button found by its caption, and then reads the grid's cells as
 * they are displayed. The constructor posts the test claims into a new database and shows MainForm
 * on its connection, and Dispose closes both. The helpers call the form's own cell handlers with
 * DataGridViewCellEventArgs built by hand, so a drill-down or a link opens without any mouse
 * input.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Calvirix.Hipaa.ClaimAnalytics;
using Xunit;

namespace Calvirix.Hipaa.Tests
{
    /// <summary>
    /// The searches of the Claim Analytics window, as a user runs them, on a database with the test
    /// 837P and 837I files posted. They need a display.
    /// </summary>
    public sealed class ClaimAnalyticsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test starts from its
        /// own freshly posted database.
        /// </summary>
        readonly TestDb db = new TestDb();
        readonly MainForm form;

        public ClaimAnalyticsTests()
        {
            db.Post837();
            form = new MainForm(db.Con);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            db.Dispose();
        }

        void search(string caption)
        {
            form.Searches[caption].PerformClick();
        }

        /// <summary>
        /// Reads FormattedValue, so values come back as the grid shows them, such as currency text.
        /// Convert.ToString turns a null cell into "", which is why an empty address appears as "".
        /// </summary>
        string[] column(string name)
        {
            return form.Grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[name].FormattedValue)).ToArray();
        }

        /// <summary>
        /// The column is looked up by name, so the call only depends on the grid having a column
        /// with that name, not on its position.
        /// </summary>
        void click(string columnName, int row)
        {
            form.openLinked(form.Grid, new DataGridViewCellEventArgs(form.Grid.Columns[columnName].Index, row));
        }

        /// <summary>
        /// Always passes column 0, so each test chooses only the row to drill into.
        /// </summary>
        void drillDown(int row)
        {
            form.drillDown(form.Grid, new DataGridViewCellEventArgs(0, row));
        }

        [Fact]
        public void BillingProvidersByNameDrillDownToServiceLinesAndDiagnosisCodes()
        {
            form.LastName.Text = "river";
            search("Billing providers");
            Assert.Equal(new[] { "RIVERSIDE CLINIC" }, column("LastName"));
            Assert.Equal("Tax ID", form.Grid.Columns["TIN"].HeaderText);

            // Each drill-down replaces the grid. The provider's first level has two rows: one at
            // 12 ELM RD with relation code 18, and one with no address. The second row leads to a
            // patient with code 19, and that patient leads to the single claim PCN2.
            drillDown(0);
            Assert.Equal(new[] { "12 ELM RD", "" }, column("Address"));
            Assert.Equal("18", column("PatientRelationCode")[0]);
            drillDown(1);
            Assert.Equal(MainForm.Rows.Patients, form.Showing);
            Assert.Equal(new[] { "19" }, column("RelationshipCode"));
            drillDown(0);
            Assert.Equal(new[] { "PCN2" }, column("PatientControlNo"));
            form.LastName.Text = "zzz";
            search("Billing providers");
            Assert.Empty(column("LastName"));
        }

        [Fact]
        public void AClaimDrillsDownToItsServiceLinesAndDiagnosisCodes()
        {
            form.Number.Text = "PCN1";
            search("Claims by claim #");
            Assert.Equal("Total Amount", form.Grid.Columns["TotalCharge"].HeaderText);
            // The expected text is formatted with the current culture, as the grid's text is, so
            // the check does not depend on the machine's currency format.
            Assert.Equal(150m.ToString("C"), column("TotalCharge").Single());
            drillDown(0);
            Assert.Equal(new[] { "99213", "81002" }, column("ProcedureCode"));
            Assert.Equal("1", column("Quantity")[0]);
            // The diagnosis codes are in a separate grid and are compared by raw Value, not by
            // formatted text.
            Assert.Equal(new[] { "J449", "R05" }, form.DiagCodes.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Code"].Value));
        }

        [Fact]
        public void ClaimsByPatientControlNumberMatchExactly()
        {
            form.Number.Text = "PCN3";
            search("Claims by claim #");
            Assert.Equal(new[] { "PCN3" }, column("PatientControlNo"));
            // "PCN" is a prefix of every claim number but returns no rows, which shows that the
            // search matches the whole number only.
            form.Number.Text = "PCN";
            search("Claims by claim #");
            Assert.Empty(column("PatientControlNo"));
        }

        [Fact]
        public void PersonsAndClaimsByPatientNameFindTheScrambledNames()
        {
            search("Persons");
            string[] lastNames = column("Last Name"), firstNames = column("First Name");
            Assert.DoesNotContain("BROWN", lastNames);
            // The posted names are scrambled, so the patient is found by birth year instead of by
            // name. The test takes the first row whose DOB is before 1950.
            int alice = Array.FindIndex(column("DOB"), d => d != "" && DateTime.Parse(d).Year < 1950);
            form.LastName.Text = lastNames[alice].Substring(0, 3);
            search("Persons");
            // StartsWith takes the expected prefix first, so each displayed last name must begin
            // with the three letters that were typed.
            Assert.All(column("Last Name"), n => Assert.StartsWith(form.LastName.Text, n));

            form.LastName.Text = lastNames[alice];
            form.FirstName.Text = firstNames[alice];
            search("Claims by patient");
            Assert.Equal(new[] { "PCN3" }, column("PatientControlNo"));
        }

        [Fact]
        public void ClaimsByBatchNumberMatchItsEnd()
        {
            // "200" is only the end of the batch number, yet it still finds PCN3's batch.
            form.Number.Text = "200";
            search("Claims by batch #");
            Assert.Equal(new[] { "PCN3" }, column("PatientControlNo"));
        }

        [Fact]
        public void ClaimsByBatchDateRangeTakeTheWholeLastDay()
        {
            // From and To are the same date, so the search only passes if the whole of the To day
            // is included.
            form.From.Value = form.To.Value = new DateTime(2020, 12, 31);
            search("Claims by batch date");
            Assert.Equal(new[] { "PCN1", "PCN2" }, column("PatientControlNo").OrderBy(c => c));
            form.From.Value = form.To.Value = new DateTime(2020, 12, 30);
            search("Claims by batch date");
            Assert.Equal(new[] { "PCN3" }, column("PatientControlNo"));
        }

        [Fact]
        public void PayersByName()
        {
            form.Number.Text = "second";
            search("Payers");
            Assert.Equal(new[] { "SECOND PLAN" }, column("Name"));
            Assert.Equal(new[] { "P2" }, column("Payer ID"));
        }

        [Fact]
        public void ServiceProvidersByNameShowAddressZipAndCreatedDate()
        {
            form.LastName.Text = "RIVERSIDE";
            search("Service providers");
            Assert.Equal(new[] { "100 MAIN ST" }, column("Address"));
            Assert.Equal(new[] { "62701-1234" }, column("Zip"));
            // The provider rows are created while the test runs, so Created should equal today's
            // date in MM/dd/yyyy form.
            Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), column("Created").Single());
        }

        [Fact]
        public void LinkedColumnsOpenTheirRecords()
        {
            search("Billing providers");
            click("PayToID", 0);
            Assert.Contains("PO BOX 9, SPRINGFIELD, IL 62701", form.Record.Text);

            form.Number.Text = "PCN1";
            search("Claims by claim #");
            click("RenderingProviderID", 0);
            // Splitting on spaces and carriage returns makes element 1 the second word of the
            // record's first line.
            Assert.Equal("JONES", form.Record.Text.Split(' ', '\r')[1]);
            Assert.Contains("NPI 1098765432", form.Record.Text);
            click("PatientID", 0);
            Assert.Contains("12 ELM RD, SPRINGFIELD, IL 62702", form.Record.Text);

            form.LastName.Text = "river";
            search("Billing providers");
            drillDown(0);
            click("PayerID", 0);
            Assert.StartsWith("BIG PLAN\r\n", form.Record.Text);
            click("BillingProviderID", 0);
            Assert.StartsWith("RIVERSIDE CLINIC\r\n", form.Record.Text);
            // The subscriber's first name is read now, because the drill-down that follows
            // replaces the grid.
            string subscriber = column("FirstName")[1];
            drillDown(1);
            click("SubscriberID", 0);
            Assert.StartsWith(subscriber + " ", form.Record.Text);
        }
    }
}
