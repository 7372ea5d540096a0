/*
 * Holds the CREATE TABLE statements for the interchange (EdiISA) and functional group (EdiGS)
 * control tables and runs them in list order on one connection. Both tables get identity IDs and a
 * Created column that defaults to the server's current time. EdiGS points at EdiISA through a
 * foreign key.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Calvirix.Hipaa.App.HipaaDataDb
{
	internal class EdiTableDefs
	{
		/// <summary>
		/// EdiISA must stay ahead of EdiGS, because the EdiGS ISAId foreign key references EdiISA
		/// and cannot be created before that table exists.
		/// </summary>
		internal static List<string> EdiTables = new List<string>() {
			#region EdiISA
			@"CREATE TABLE [dbo].[EdiISA](
				[ID] [int] IDENTITY(1,1) NOT NULL,
				[FolderName] [varchar](1024) NULL,
				[FileName] [varchar](256) NULL,
				[AuthorInfoQualifier] [char](2) NOT NULL,
				[AuthorInfo] [char](10) NOT NULL,
				[SecurityInfoQualifier] [char](2) NOT NULL,
				[SecurityInfo] [char](10) NOT NULL,
				[SenderQualifier] [char](2) NOT NULL,
				[Sender] [char](15) NOT NULL,
				[ReceiverQualifier] [char](2) NOT NULL,
				[Receiver] [char](15) NOT NULL,
				[Date] [char](6) NOT NULL,
				[Time] [char](4) NOT NULL,
				[Standard] [char](1) NOT NULL,
				[Version] [char](5) NOT NULL,
				[ControlNumber] [char](9) NOT NULL,
				[AckRequired] [char](1) NOT NULL,
				[Usage] [char](1) NOT NULL,
				[DataElementSeparator] [char](1) NOT NULL,
				[ComponentSeparator] [char](1) NOT NULL,
				[GSCount] [int] NOT NULL,
				[Created] [datetime] NOT NULL CONSTRAINT [DF_EdiISA_Created]  DEFAULT (getdate()),
				CONSTRAINT [PK_EdiISA] PRIMARY KEY CLUSTERED ([Id] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
			) ON [PRIMARY]",
			#endregion EdiISA

			#region EdiGS
			@"CREATE TABLE [dbo].[EdiGS](
				[ID] [int] IDENTITY(1,1) NOT NULL,
				[ISAId] [int] NOT NULL CONSTRAINT [FK_EdiGS_EdiISA] FOREIGN KEY References EdiISA(Id),
				[FunctionID] [char](2) NOT NULL,
				[SenderAppCode] [varchar](15) NOT NULL,
				[ReceiverAppCode] [varchar](15) NOT NULL,
				[Date] [char](8) NOT NULL,
				[Time] [varchar](8) NOT NULL,
				[ControlNumber] [varchar](9) NOT NULL,
				[AgencyCode] [char](2) NOT NULL,
				[Version] [varchar](12) NOT NULL,
				[TSNo] [int] NOT NULL,
				[Created] [datetime] NOT NULL CONSTRAINT [DF_EdiGS_Created]  DEFAULT (getdate()),
				CONSTRAINT [PK_EdiGS] PRIMARY KEY CLUSTERED ([Id] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
			) ON [PRIMARY]",
			#endregion EdiGS
		};

		/// <summary>
		/// Each statement runs on its own. When a table already exists, SQL Server rejects its
		/// CREATE with an exception, and tables created by earlier statements remain.
		/// </summary>
		internal static void CreateEdiControlTables(string conString)
		{
			using (SqlConnection cn = new SqlConnection(conString))
			{
				cn.Open();

				foreach (string t in EdiTables)
				{
					// Each command is disposed after running, while the connection stays open for
					// the next statement.
					using (var dbCmd = new SqlCommand(t, cn))
						dbCmd.ExecuteNonQuery();
				}
			}
		}
	}
}
