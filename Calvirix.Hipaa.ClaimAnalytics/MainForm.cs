/*
 * The Claim Analytics main window, a search screen over a posted HIPAA 837 database. Each search
 * button runs its SelectDb query and shows the rows in the grid, with the columns, captions and
 * formats of the matching GridColumns list; searches that have no list show the query's own
 * columns. A double-click on a row drills down: a billing provider's subscribers, a subscriber's
 * patients, a patient's claims, then a claim's service lines, with its diagnosis codes below. A
 * click on a cell of a linked column shows the record that the cell's ID names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Calvirix.Hipaa.App.SqlUtil;
using Calvirix.Hipaa.App.HipaaDataDb;
using Calvirix.Hipaa.App.HipaaDataDb.H837;

namespace Calvirix.Hipaa.ClaimAnalytics
{
    /// <summary>
    /// Showing is the form's one piece of navigation state: show sets it together with the grid's
    /// data, and drillDown reads it to decide what a double-click opens, so it must always describe
    /// the rows Grid currently holds.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// What the grid's rows are, and so what a double-click on one opens.
        /// </summary>
        internal enum Rows { Other, BillingProviders, Subscribers, Patients, Claims, ServiceLines }

        /// <summary>
        /// The search lambdas read these boxes when a button is clicked, not when the form is
        /// built, so each search uses whatever is typed at that moment.
        /// </summary>
        internal readonly TextBox LastName = new TextBox(), FirstName = new TextBox(), Number = new TextBox();
        internal readonly DateTimePicker From = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 100 },
            To = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 100 };
        internal readonly DataGridView Grid = new DataGridView(), DiagCodes = new DataGridView();
        internal readonly TextBox Record = new TextBox();
        /// <summary>
        /// Keyed by button caption; Dictionary.Add throws ArgumentException if two searches share a
        /// caption.
        /// </summary>
        internal readonly Dictionary<string, Button> Searches = new Dictionary<string, Button>();
        /// <summary>
        /// Starts as Rows.Other, the enum's default, so double-clicks do nothing until a search
        /// that supports drilling down has run.
        /// </summary>
        internal Rows Showing;

        public MainForm(string connectionString)
        {
            SelectDb.ConnectionString = connectionString;
            Text = "Claim Analytics";
            Width = 1100;
            Height = 700;

            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            bar.Controls.AddRange(new Control[] { new Label { Text = "Last name", AutoSize = true }, LastName,
                new Label { Text = "First name", AutoSize = true }, FirstName,
                new Label { Text = "Claim, batch # or payer", AutoSize = true }, Number,
                new Label { Text = "Batch date from", AutoSize = true }, From, new Label { Text = "to", AutoSize = true }, To });
            addSearch(bar, "Billing providers", () => show(SelectDb.BillingProviders(LastName.Text, FirstName.Text), GridColumns.ProviderTableGrid(), Rows.BillingProviders));
            addSearch(bar, "Persons", () => show(SelectDb.SearchPerson(LastName.Text, FirstName.Text), null, Rows.Other));
            addSearch(bar, "Payers", () => show(SelectDb.SearchPayers(Number.Text), null, Rows.Other));
            addSearch(bar, "Service providers", () => show(SelectDb.ServiceProviders(LastName.Text, FirstName.Text), null, Rows.Other));
            addSearch(bar, "Claims by claim #", () => showClaims(SelectDb.ClaimsOfPatientControlNumber(Number.Text)));
            addSearch(bar, "Claims by patient", () => showClaims(SelectDb.ClaimsOfPatient(FirstName.Text, LastName.Text)));
            addSearch(bar, "Claims by batch #", () => showClaims(SelectDb.ClaimsOfBatchNumber(Number.Text)));
            addSearch(bar, "Claims by batch date", () => showClaims(SelectDb.ClaimsOfDateRange(From.Value, To.Value)));

            // With AllowUserToAddRows off, every grid row comes from the bound table, which
            // drillDown relies on when it casts DataBoundItem to DataRowView.
            foreach (DataGridView grid in new[] { Grid, DiagCodes })
            {
                grid.ReadOnly = true;
                grid.AllowUserToAddRows = false;
            }
            Grid.Dock = DockStyle.Fill;
            Grid.CellDoubleClick += drillDown;
            // CellContentClick fires on a click on a cell's content, such as a link's text;
            // openLinked then ignores columns that are not linked.
            Grid.CellContentClick += openLinked;
            DiagCodes.Dock = DockStyle.Bottom;
            DiagCodes.Height = 130;
            Record.Dock = DockStyle.Bottom;
            Record.Multiline = true;
            Record.ReadOnly = true;
            Record.Height = 60;
            // Docking works from the last control in the collection to the first: bar takes the
            // top, Record the bottom edge, DiagCodes the strip above Record, and Grid, first in
            // the list, fills what is left.
            Controls.AddRange(new Control[] { Grid, DiagCodes, Record, bar });
        }

        void addSearch(FlowLayoutPanel bar, string caption, Action search)
        {
            var button = new Button { Text = caption, AutoSize = true };
            button.Click += delegate { search(); };
            bar.Controls.Add(button);
            Searches.Add(caption, button);
        }

        void showClaims(DataTable claims)
        {
            show(claims, GridColumns.ClaimTableGrid(), Rows.Claims);
        }

        void show(DataTable table, List<DbGridColumn> columns, Rows rows)
        {
            // The data source is detached before the columns are cleared, and AutoGenerateColumns
            // is set before the new table is bound, because columns are generated when DataSource
            // is assigned.
            Grid.DataSource = null;
            Grid.Columns.Clear();
            // With a list, only its columns appear, each bound by DataPropertyName to the table
            // column of the same name; with null, the grid makes one column per table column.
            Grid.AutoGenerateColumns = columns == null;
            if (columns != null)
                Grid.Columns.AddRange(gridColumns(columns));
            Grid.DataSource = table;
            // Clearing DiagCodes stops a previous claim's diagnosis codes from staying beside
            // unrelated rows; the Claims drill-down fills it again after calling show.
            DiagCodes.DataSource = null;
            Showing = rows;
        }

        static DataGridViewColumn[] gridColumns(List<DbGridColumn> columns)
        {
            var list = new List<DataGridViewColumn>();
            foreach (DbGridColumn c in columns)
            {
                DataGridViewColumn column = c.ColumnType == DbGridColumnType.LinkedColum ? new DataGridViewLinkColumn() : new DataGridViewTextBoxColumn();
                column.Name = c.Name;
                column.DataPropertyName = c.Name;
                column.HeaderText = c.Caption;
                column.DefaultCellStyle.Format = c.Format;
                // Tag keeps the DbGridColumn so openLinked can recover the linked record type from
                // a clicked column.
                column.Tag = c;
                list.Add(column);
            }
            return list.ToArray();
        }

        internal void drillDown(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a header click; Other and ServiceLines rows are where drilling
            // stops.
            if (e.RowIndex < 0 || Showing == Rows.Other || Showing == Rows.ServiceLines)
                return;
            // The ID is read from the bound row, not a grid cell, so the query must return an ID
            // column even when the column list hides it; a NULL ID makes Convert.ToInt32 throw
            // InvalidCastException.
            int id = Convert.ToInt32(((DataRowView)Grid.Rows[e.RowIndex].DataBoundItem)["ID"]);
            switch (Showing)
            {
                case Rows.BillingProviders:
                    show(SelectDb.SubscribersOfProvider(null, null, id), GridColumns.SubscriberTableGrid(), Rows.Subscribers);
                    break;
                case Rows.Subscribers:
                    show(SelectDb.PatientsOfSubscriber(null, null, id), GridColumns.PatientTableGrid(), Rows.Patients);
                    break;
                case Rows.Patients:
                    showClaims(SelectDb.ClaimsOfPatient(id));
                    break;
                case Rows.Claims:
                    // show runs first because it clears DiagCodes; filling DiagCodes before it
                    // would lose the claim's codes.
                    show(SelectDb.getSLines(id), GridColumns.SLTableGrid(), Rows.ServiceLines);
                    DiagCodes.AutoGenerateColumns = false;
                    DiagCodes.Columns.Clear();
                    DiagCodes.Columns.AddRange(gridColumns(GridColumns.DiagCodeTableGrid()));
                    DiagCodes.DataSource = SelectDb.getDiagCodes(id);
                    break;
            }
        }

        internal void openLinked(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            var column = Grid.Columns[e.ColumnIndex].Tag as DbGridColumn;
            object id = Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            // A SQL NULL arrives as DBNull, which Convert.ToInt32 would reject, so such clicks
            // leave Record unchanged, as do clicks on unlinked columns.
            if (column != null && column.ColumnType == DbGridColumnType.LinkedColum && id != null && !(id is DBNull))
                Record.Text = record(column.LinkedColumnType, Convert.ToInt32(id));
        }

        /// <summary>
        /// The record of a linked column's ID, as its DbName and DbAddress format it.
        /// </summary>
        internal static string record(DbGridLinkedColumnType type, int id)
        {
            // Each case returns the formatted record or breaks out to the message at the end; for
            // example Payer with ID 42 and no such row gives "No Payer record with ID 42".
            switch (type)
            {
                case DbGridLinkedColumnType.BillingProvider:
                    DbProvider provider = SelectDb.GetProviderByID(id);
                    if (provider != null)
                        return string.Format("{0}\r\n{1:0}\r\nNPI {2}", provider.Name, provider.Address, provider.NPI);
                    break;
                case DbGridLinkedColumnType.Payer:
                    DbPayer payer = SelectDb.GetPayerByID(id);
                    if (payer != null)
                        return string.Format("{0}\r\n{1:0}\r\nPayer ID {2}", payer.PayerName, payer.Address, payer.PayerID);
                    break;
                case DbGridLinkedColumnType.Patient:
                    DbPerson person = SelectDb.GetPersonByPatientID(id);
                    if (person != null)
                        return string.Format("{0}\r\n{1:0}\r\nBorn {2:d}", person.Name, person.Address, person.DOB);
                    break;
                case DbGridLinkedColumnType.Subscriber:
                    DbSubscriber subscriber = SelectDb.GetSubscriberByID(id);
                    // PersonID.Value throws if the subscriber has no person ID; the Subscribers
                    // table declares PersonID NOT NULL.
                    person = subscriber == null ? null : SelectDb.GetPersonByID(subscriber.PersonID.Value);
                    if (person != null)
                        return string.Format("{0}\r\n{1:0}\r\nBorn {2:d}", person.Name, person.Address, person.DOB);
                    break;
                case DbGridLinkedColumnType.BillingProviderLevel:
                    // The ID here is a BillingProviders row; its ProviderID is fed back into the
                    // BillingProvider case, so a failed provider lookup reports that ProviderID:
                    // row 7 with ProviderID 3, when GetProviderByID(3) returns null, gives "No
                    // BillingProvider record with ID 3".
                    DbBillingProvider billingProvider = DbBillingProvider.RetrieveOneByID(SelectDb.ConnectionString, id);
                    if (billingProvider != null)
                        return record(DbGridLinkedColumnType.BillingProvider, billingProvider.ProviderID);
                    break;
            }
            return "No " + type + " record with ID " + id;
        }
    }
}
