/*
 * Holds the SQL Server CREATE TABLE statements for storing 835 payment data, as one static list of
 * strings. The list reuses the 837 list's Providers and Payers statements. It then adds payees,
 * transactions, claim payment groups, claim payments, entity names, service line payments and two
 * kinds of adjustment. Every table gets an identity ID as its clustered primary key, and child
 * rows point to their parent through an int column. So one Edi835 row owns its ClaimPmtGroups,
 * each group its ClaimPmts, each claim payment its ServiceLinePmts and each service line payment
 * its PmtAdjustments.
 */
namespace Calvirix.Hipaa.App.HipaaDataDb.H835 {
	/// <summary>
	/// Has no instance state; its one member is the static HipaaTables list, which callers read
	/// directly without creating an object of this class.
	/// </summary>
	internal class Db835TableDefs {
		#region Table definitions
		/// <summary>
		/// The first two entries are taken by position from the 837 list, whose element 0 is
		/// People, so [1] yields its Providers statement and [2] its Payers statement; reordering
		/// that list silently changes what is created here. Every foreign key names either a table
		/// earlier in this list or EdiGS, so running the statements front to back satisfies each
		/// reference once an EdiGS table exists. EntityNames.ClaimPmtID has no foreign key, so the
		/// database does not check it. The field is internal, static and not readonly, so any code
		/// in the assembly can replace or edit the list.
		/// </summary>
		internal static System.Collections.Generic.List<string> HipaaTables = new System.Collections.Generic.List<string>(new string[] {
				// Providers and Payers are the tables of an 837 database.
				H837.Db837TableDefs.HipaaTables[1]
				,H837.Db837TableDefs.HipaaTables[2]
#region Payees
				,@"CREATE TABLE [dbo].[Payees](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Payees] PRIMARY KEY CLUSTERED ([ID] ASC),
					[ProviderID] [int] NOT NULL Constraint [FK_Payees_Providers] Foreign Key References Providers(ID),
					[Created] [datetime] NOT NULL CONSTRAINT [DF_Payees_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
#endregion
#region Edi835
				,@"CREATE TABLE [dbo].[Edi835](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Edi835] PRIMARY KEY CLUSTERED ([ID] ASC),
					[GSId] [int] NOT NULL CONSTRAINT [FK_Edi835_EdiGS] FOREIGN KEY REFERENCES EdiGS(ID),
					[TSIdCode] [char](3) NOT NULL,
					[TSControlNo] [varchar](9) NOT NULL,
					[TSConventionReference] [varchar](35) NULL,
					[TSSegmentCount] [int] NOT NULL,
					[HandlingCode] [char](2) NULL,
					[TotalPaymentAmount] [money] NULL,
					[CreditDebitFlag] [char](1) NULL,
					[PaymentMethod] [char](3) NULL,
					[PaymentFormat] [varchar](10) NULL,
					[PaymentDate] [datetime] NULL,
					[CheckOrEftNo] [varchar](50) NULL,
					[PayerEIN] [varchar](10) NULL,
					[ProductionDate] [datetime] NULL,
					[PayerId] [int] NULL Constraint [FK_Edi835_Payers] Foreign Key References Payers(ID),
					[PayeeId] [int] NULL Constraint [FK_Edi835_Payees] Foreign Key References Payees(ID),
					[Created] [datetime] NOT NULL CONSTRAINT [DF_Edi835_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
#endregion
#region ClaimPmtGroups
				,@"CREATE TABLE [dbo].[ClaimPmtGroups](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_ClaimPmtGroups] PRIMARY KEY CLUSTERED ([ID] ASC),
					[Edi835ID] [int] NOT NULL Constraint [FK_ClaimPmtGroups_Edi835] Foreign Key References Edi835(ID),
					[AssignedNumber] [varchar](6) NULL,
					[Created] [datetime] NOT NULL CONSTRAINT [DF_ClaimPmtGroups_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
#endregion
#region ClaimPmts
				,@"CREATE TABLE [dbo].[ClaimPmts](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_ClaimPmts] PRIMARY KEY CLUSTERED ([ID] ASC),
					[ClaimPmtGroupID] [int] NOT NULL Constraint [FK_ClaimPmts_ClaimPmtGroups] Foreign Key References ClaimPmtGroups(ID),
					[PatientControlNo] [varchar](50) NULL,
					[StatusCode] [varchar](2) NULL,
					[ChargeAmount] [money] NULL,
					[PaidAmount] [money] NULL,
					[PatientResponsibility] [money] NULL,
					[ClaimFilingCode] [varchar](2) NULL,
					[PayerControlNo] [varchar](50) NULL,
					[FacilityCode] [varchar](2) NULL,
					[FrequencyCode] [char](1) NULL,
					[Created] [datetime] NOT NULL CONSTRAINT [DF_ClaimPmts_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
#endregion
#region EntityNames
				,@"CREATE TABLE [dbo].[EntityNames](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_EntityNames] PRIMARY KEY CLUSTERED ([ID] ASC),
					[ClaimPmtID] [int] NOT NULL,
					[EntityID] [varchar](3) NOT NULL,
					[EntityType] [char](1) NULL,
					[Last] [varchar](60) NULL,
					[First] [varchar](35) NULL,
					[Middle] [varchar](25) NULL,
					[Suffix] [varchar](10) NULL,
					[IDQualifier] [varchar](3) NULL,
					[IDCode] [varchar](80) NULL
				) ON [PRIMARY]"
#endregion
#region ServiceLinePmts
				,@"CREATE TABLE [dbo].[ServiceLinePmts](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_ServiceLinePmts] PRIMARY KEY CLUSTERED ([ID] ASC),
					[ClaimPmtId] [int] NOT NULL Constraint [FK_ServiceLinePmts_ClaimPmts] Foreign Key References ClaimPmts(ID),
					[ChargeAmount] [money] NULL,
					[PaidAmount] [money] NULL,
					[RevenueCode] [varchar](48) NULL,
					[UnitsPaid] [decimal](12,4) NULL,
					[OriginalUnits] [decimal](12,4) NULL,
					[ServiceDate] [datetime] NULL,
					[ServiceEndDate] [datetime] NULL,
					[AdjudicatedPC_Qualifier] [char](2) NULL,
					[AdjudicatedPC_Code] [varchar](48) NULL,
					[AdjudicatedPC_Modifier1] [char](2) NULL,
					[AdjudicatedPC_Modifier2] [char](2) NULL,
					[AdjudicatedPC_Modifier3] [char](2) NULL,
					[AdjudicatedPC_Modifier4] [char](2) NULL,
					[AdjudicatedPC_Description] [varchar](80) NULL,
					[OriginalPC_Qualifier] [char](2) NULL,
					[OriginalPC_Code] [varchar](48) NULL,
					[OriginalPC_Modifier1] [char](2) NULL,
					[OriginalPC_Modifier2] [char](2) NULL,
					[OriginalPC_Modifier3] [char](2) NULL,
					[OriginalPC_Modifier4] [char](2) NULL,
					[OriginalPC_Description] [varchar](80) NULL,
					[RemarkCodes] [varchar](256) NULL,
					[REFs] [varchar](1024) NULL,
					[AMTs] [varchar](256) NULL,
					[QTYs] [varchar](256) NULL,
					[Created] [datetime] NOT NULL CONSTRAINT [DF_ServiceLinePmts_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
#endregion
#region PmtAdjustments
				,@"CREATE TABLE [dbo].[PmtAdjustments](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_PmtAdjustments] PRIMARY KEY CLUSTERED (ID ASC),
					[ServiceLinePmtID] [int] NOT NULL Constraint [FK_PmtAdjustments_ServiceLinePmts] Foreign Key References ServiceLinePmts(ID),
					[GroupCode] [char](2) NULL,
					[ReasonCode] [char](5) NULL,
					[Amount] [money] NULL,
					[Quantity] [decimal](18, 2) NULL
				) ON [PRIMARY]"
#endregion
#region ProviderAdjustments
				,@"CREATE TABLE [dbo].[ProviderAdjustments](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_ProviderAdjustments] PRIMARY KEY CLUSTERED ([ID] ASC),
					[Edi835ID] [int] NOT NULL Constraint [FK_ProviderAdjustments_Edi835] Foreign Key References Edi835(ID),
					[ProviderID] [varchar](50) NULL,
					[FiscalPeriodDate] [datetime] NULL,
					[ReasonCode] [varchar](2) NULL,
					[ReferenceID] [varchar](50) NULL,
					[Amount] [money] NULL,
					[Created] [datetime] NOT NULL CONSTRAINT [DF_ProviderAdjustments_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
#endregion
			});
		#endregion
	}
}
