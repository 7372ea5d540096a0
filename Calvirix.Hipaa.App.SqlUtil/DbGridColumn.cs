namespace Calvirix.Hipaa.App.SqlUtil {
	public enum DbGridColumnType { Text, LinkedColum }

	/// <summary>
	/// The kind of record that a linked column's ID opens. BillingProvider names a Providers row,
	/// BillingProviderLevel a BillingProviders row and Subscriber a Subscribers row.
	/// </summary>
	public enum DbGridLinkedColumnType { None, BillingProvider, Payer, Patient, Subscriber, BillingProviderLevel }

	/// <summary>
	/// One column of a search result grid: the field it shows, its caption and format, and for a
	/// linked column the kind of record that it opens.
	/// </summary>
	public class DbGridColumn {
		public string Name { get; private set; }
		public string Caption { get; private set; }
		public string Format { get; private set; }
		public DbGridColumnType ColumnType { get; private set; }
		public DbGridLinkedColumnType LinkedColumnType { get; private set; }

		public DbGridColumn(string name) : this(name, name) {
		}

		public DbGridColumn(string name, string caption) : this(name, caption, null) {
		}

		public DbGridColumn(string name, string caption, string format) {
			Name = name;
			Caption = caption;
			Format = format;
		}

		public DbGridColumn(string name, string caption, DbGridColumnType columnType, DbGridLinkedColumnType linkedColumnType) : this(name, caption) {
			ColumnType = columnType;
			LinkedColumnType = linkedColumnType;
		}
	}
}
