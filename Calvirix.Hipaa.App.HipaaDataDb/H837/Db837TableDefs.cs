/*
 * Holds the SQL Server CREATE TABLE statements of the 837 claim database as one static list of
 * strings. Edi837 rows own BillingProviders, which own Subscribers; Patients name a People row and
 * may name a Subscriber. Claims belong to Patients, and DiagnosticCodes, ClaimSegments,
 * ClaimNotes, ServiceLines and OtherSubscribers belong to Claims, with segments, notes and
 * adjudications in turn under ServiceLines. People, Providers and Payers are shared tables that
 * other rows reference by ID, and the 835 list takes its Providers and Payers statements from here
 * by position.
 */
namespace Calvirix.Hipaa.App.HipaaDataDb.H837 {
	/// <summary>
	/// Referencing columns come in two kinds. Those declared with FOREIGN KEY, such as
	/// Claims.PatientID and all provider columns of OtherSubscribers, are checked by SQL Server.
	/// The provider ID columns of Claims and ServiceLines, Edi837's SubmitterID and ReceiverID, and
	/// the ParentTable and ParentTableID pair of PmtAdjustments are plain ints that the database
	/// does not check, so the code writing them must keep them consistent itself.
	/// </summary>
	internal class Db837TableDefs {
		/// <summary>
		/// Builds nothing; HipaaTables is static and is initialized once with the class, not per
		/// instance.
		/// </summary>
		public Db837TableDefs() {
			
		}
		#region Table definitions
		/// <summary>
		/// Order matters twice. Element 0 is People, 1 Providers and 2 Payers, and the 835 list
		/// reads elements 1 and 2 by index, so inserting or moving an entry before Payers changes
		/// what that list creates. And every foreign key names a table that appears earlier here
		/// (OtherSubscribers.MiaID, for one, needs EdiSegments, placed before it), so running the
		/// statements front to back satisfies each reference, except Edi837.GSId, which needs an
		/// EdiGS table to exist beforehand. The field is internal, static and not readonly, so any
		/// code in the assembly can change the list.
		/// </summary>
		internal static System.Collections.Generic.List<string> HipaaTables = new System.Collections.Generic.List<string>(new string[] {
				#region 1..6 //=======================================================================================
#region T1:People
				 @"CREATE TABLE [dbo].[People](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK__People] PRIMARY KEY CLUSTERED ([ID] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
					[LastName] [varchar](50) NULL,
					[FirstName] [varchar](50) NULL,
					[MiddleName] [varchar](50) NULL,
					[SuffixName] [varchar](50) NULL,
					[Address] [varchar](50) NULL,
					[Address2] [varchar](50) NULL,
					[City] [varchar](50) NULL,
					[State] [char](2) NULL,
					[Zip] [char](9) NULL,
					[IDQualifier] [varchar](10) NULL,
					[IDCode] [varchar](50) NULL,
					[DOB] [datetime] NULL,
					[DOD] [datetime] NULL,
					[Gender] [char](1) NULL,
					[SSN] [char](9) NULL,
					[Pregnant] [char](1) NULL,
					[Weight] [decimal](18, 2) NULL,
					[Created] [datetime] NOT NULL CONSTRAINT [DF_People_Created]  DEFAULT (getdate())					
				) ON [PRIMARY]"
#endregion
#region T2:Providers
				,@"CREATE TABLE [dbo].[Providers](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK__Providers] PRIMARY KEY CLUSTERED ([ID] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
					[EntityID] [varchar](4) NOT NULL,
					[EntityType] [char](1) NOT NULL,
					[LastName] [varchar](50) NULL,
					[FirstName] [varchar](50) NULL,
					[MiddleName] [varchar](50) NULL,
					[SuffixName] [varchar](50) NULL,
					[NPIQualifier] [varchar](10) NULL,
					[NPI] [varchar](50) NULL,
					[SecondaryIDs] [varchar](50) NULL,
					[Address] [varchar](50) NULL,
					[Address2] [varchar](50) NULL,
					[City] [varchar](50) NULL,
					[State] [char](2) NULL,
					[Zip] [char](9) NULL,
					[TINQualifier] [char](3) NULL,
					[TIN] [varchar](50) NULL,
					[Contact] [varchar](150) NULL,
					[TaxonomyCode] [varchar](50) NULL,
					[Created] [datetime] NOT NULL CONSTRAINT [DF_Providers_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
#endregion
#region T3:Payers
				,@"CREATE TABLE [dbo].[Payers](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Payers] PRIMARY KEY CLUSTERED ([ID] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
					[Name] [varchar](100) NULL,
					[PayerIdQualifier] [varchar](10) NULL,
					[PayerID] [varchar](50) NULL,
					[SecondaryIDs] [varchar](250) NULL,
					[Address] [varchar](100) NULL,
					[Address2] [varchar](100) NULL,
					[City] [varchar](100) NULL,
					[State] [char](2) NULL,
					[Zip] [char](9) NULL,
					[Created] [datetime] NOT NULL CONSTRAINT [DF__Payers__Created__4AB81AF0]  DEFAULT (getdate())
				) ON [PRIMARY]"
#endregion
				#endregion
				#region Edi835 ne

#region T4:Edi837
				,@"CREATE TABLE [dbo].[Edi837](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Edi837] PRIMARY KEY CLUSTERED ([ID] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
					[GSId] [int] NOT NULL CONSTRAINT [FK_Edi835_EdiGS_ID] FOREIGN KEY REFERENCES EdiGS(ID),

					[TSIdCode] [char](3) NOT NULL,
					[TSControlNo] [varchar](9) NOT NULL,
					[TSConventionReference] [char](35) NOT NULL,
					[TSSegmentCount] [int] NOT NULL,

					[StructureCode] [char](4) NOT NULL,
					[PurposeCode] [char](2) NOT NULL,
					[BatchReferenceNo] [char](50) NOT NULL,
					[BatchDateTime] [datetime] NULL,
					[TypeCode] [char](2) NOT NULL,

					[SubmitterID] [int] NOT NULL,
					[ReceiverID] [int] NOT NULL,
					[Created] [datetime] NOT NULL CONSTRAINT [DF_Edi837_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
#endregion
#region T5:BillingProviders
				,@"CREATE TABLE [dbo].[BillingProviders] (
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_BillingProviders] PRIMARY KEY CLUSTERED ([ID] ASC),
					[Edi837ID] [int] NOT NULL CONSTRAINT [FK_BillingProvider_Edi837_ID] FOREIGN KEY REFERENCES Edi837(ID),
					[ProviderID] [int] NOT NULL Constraint [FK_BillingProviders_Providers] Foreign Key References Providers(ID),
					[PayToID] [int] NULL Constraint [FK_BillingProvidersPayTo_Providers] Foreign Key References Providers(ID),
					[PayToPlanID] [int] NULL Constraint [FK_BillingProvidersPayToPlan_Providers] Foreign Key References Providers(ID),
					[Created] [datetime] NOT NULL CONSTRAINT [DF_BillingProviders_Created] DEFAULT (getdate())
				) ON [PRIMARY]"
#endregion
#region T6:Subscribers
				,@"CREATE TABLE [dbo].[Subscribers](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_Subscribers] PRIMARY KEY CLUSTERED ([ID] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
					[BillingProviderID] [int] NOT NULL Constraint [FK_Subscribers_BillingProviders] Foreign Key References BillingProviders(ID),
					[PersonID] [int] NOT NULL Constraint [FK_Subscribers_People] Foreign Key References People(ID),
					[PayerID] [int] NOT NULL Constraint [FK_Subscribers_Payers] Foreign Key References Payers(ID),
					[PayerResponsibilityCode] [char](1) NULL,
					[PatientRelationCode] [char](2) NULL,
					[GroupPolicyNumber] [varchar](50) NULL,
					[GroupPolicyName] [varchar](50) NULL,
					[InsuranceType] [varchar](10) NULL,
					[ClaimFilingCode] [varchar](10) NULL,
					[CasualtyClaimNo] [varchar](50) NULL,
					[CasualtyClaimContact] [varchar](200) NULL,
					[Created] [datetime] NOT NULL CONSTRAINT [DF_Subscribers_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
#endregion
#region T7: Patients
				,@"CREATE TABLE [dbo].[Patients] (
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK__Patients] PRIMARY KEY CLUSTERED ([ID] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
					[PersonID] [int] NOT NULL Constraint [FK_Patients_People] Foreign Key References People(ID),
					[SubscriberID] [int] NULL Constraint [FK_Patients_Subscribers] Foreign Key References Subscribers(ID),
					[RelationshipCode] [char](2) NULL,
					[DOD] [datetime] NULL,
					[Pregnant] [char](1) NULL,
					[Weight] [decimal](18, 2) NULL,
					[CasualtyClaimNo] [varchar](50) NULL,
					[CasualtyClaimContact] [varchar](200) NULL,
					[Created] [datetime] NOT NULL CONSTRAINT [DF_Patients_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
				#endregion
				#region T8: Claims
				,@"CREATE TABLE [dbo].[Claims] (
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK__Claims] PRIMARY KEY CLUSTERED ([Id] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
					[PatientID] [int] NOT NULL Constraint [FK_Claims_Patients] Foreign Key References Patients(ID),
					
					[PatientControlNo] [varchar](50) NOT NULL,
					[TotalCharge] [money] NULL,
					[FacilityCodeQualifier] [char](2) NULL,
					[FacilityCode] [char](2) NULL,
					[ClaimFrequency] [char](1) NULL,
					[ProviderSignature] [varchar](50) NULL,
					[ProviderAcceptAssigment] [varchar](50) NULL,
					[BenefitAssignment] [varchar](50) NULL,
					[ROI] [varchar](50) NULL,
					[PatientSignature] [varchar](50) NULL,
					[RelatedCauseCode1] [varchar](10) NULL,
					[RelatedCauseCode2] [varchar](10) NULL,
					[RelatedCauseCode3] [varchar](10) NULL,
					[AutoAccidentStateCode] [varchar](50) NULL,
					[AutoAccidentCountryCode] [varchar](50) NULL,
					[SpecialProgram] [varchar](50) NULL,
					[DelayReason] [varchar](50) NULL,

					[CurrentDate] [datetime] NULL,
					[DisabledFromDate] [datetime] NULL,
					[DisableToDate] [datetime] NULL,
					[HospitalizationFromDate] [datetime] NULL,
					[HospitalizationToDate] [datetime] NULL,
					[PatientPaid] [money] NULL,

					[StatementBeginDate] [datetime] NULL,
					[StatementEndDate] [datetime] NULL,

					[DischargedDateTimeFormat] [char](2) NULL,
					[DischargedDateTime] [datetime] NULL,
					[AdmissionDateTimeFormat] [char](2) NULL,
					[AdmissionDateTime] [datetime] NULL,
					[RepricerDate] [datetime] NULL,

					[MedicalRecordNo] [varchar](80) NULL,
					[AutoAccidentState] [varchar](50) NULL,

					[AdmissionTypeCode] [char](1) NULL,
					[AdmissionSourceCode] [char](1) NULL,
					[PatientStatusCode] [char](2) NULL,
					
					[ReferringProviderID] [int] NULL,
					[ReferringPrimaryCareID] [int] NULL,
					[RenderingProviderID] [int] NULL,
					[ServiceFacilityID] [int] NULL,
					[SupervisingProviderID] [int] NULL,
					[AmbulancePickupLocationID] [int] NULL,
					[AmbulanceDropoffLocationID] [int] NULL,
					[AttendingProviderID] [int] NULL,
					[OperatingPhysicianID] [int] NULL,
					[OtherOperatingPhysicianID] [int] NULL,
					
					[Created] [datetime] NOT NULL CONSTRAINT [DF_Claims_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
				#endregion
#region T9:DiagnosticCodes
				,@"CREATE TABLE [dbo].[DiagnosticCodes](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_DiagnosticCodes] PRIMARY KEY CLUSTERED ([ID] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
					[ClaimID] [int] NOT NULL Constraint [FK_DiagnosticCodes_Claims] Foreign Key References Claims(ID),
					[nth] [int] NOT NULL,
					[Qualifier] [varchar](4) NULL,
					[Code] [varchar](50) NULL,
					[DateTimeQualifier] [varchar](4) NULL,
					[FromDate] [datetime] NULL,
					[ToDate] [datetime] NULL,
					[Amount] [money] NULL,
					[Quantity] [decimal](12,4) NULL,
					[Version] [varchar](30) NULL,
					[IndustryCode] [varchar](30) NULL,
					[YesNo] [varchar](1) NULL,
					[Created] [datetime] NOT NULL CONSTRAINT [DF_DiagnosticCodes_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"
#endregion
#region T10:ClaimSegments
				,@"CREATE TABLE [dbo].[ClaimSegments](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_ClaimSegments] PRIMARY KEY CLUSTERED (ID ASC),
					[ClaimID] [int] NOT NULL Constraint [FK_ClaimSegments_Claims] Foreign Key References Claims(ID),
					[SegmentID] char(3) NOT NULL,
					[DEs] varchar(1024) NULL,
					[CompDelimiter] char(1) NULL
				) ON [PRIMARY]"
#endregion
#region T11:ClaimNotes
				,@"CREATE TABLE [dbo].[ClaimNotes](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_ClaimNotes] PRIMARY KEY CLUSTERED ([ID] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
					[ClaimID] [int] NOT NULL Constraint [FK_ClaimNotes_Claims] Foreign Key References Claims(ID),
					[RefCode] [char](3) NOT NULL,
					[Description] [varchar](80) NULL
				) ON [PRIMARY]"
				#endregion
#region T12:ServiceLines
				,@"CREATE TABLE [dbo].[ServiceLines](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK__ServiceLines] PRIMARY KEY CLUSTERED ([ID] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
					[ClaimID] [int] NOT NULL Constraint [FK_ServiceLines_Claims] Foreign Key References Claims(ID),

					[LineNumber] [int] NOT NULL,

					[Charge] [money] NULL,
					[NonCoveredCharge] [money] NULL,
					[UoMCode] [char](2) NULL,
					[Quantity] [decimal](12,4) NULL,

					[NUBC] [varchar](50) NULL,
					
					[ProcedureCodeQualifier] [char](2) NULL,
					[ProcedureCode] [varchar](48) NULL,
					[ProcedureCodeModifiers] [varchar](16) NULL,
					[ProcedureCodeDescription] [varchar](80) NULL,

					[ServiceDateFormat] [varchar](4) NULL,
					[ServiceDate] [datetime] NULL,
					[ServiceEndDate] [datetime] NULL,

					[LineItemControlNo] [varchar](50) NULL,
					[RepricedLineItemRefNo] [varchar](50) NULL,
					[AdjustedRepricedLineItemRefNo] [varchar](50) NULL,

					[ServiceTax] [money] NULL,
					[FacilityTax] [money] NULL,

					[NDC] [varchar](20) NULL,
					[DrugUnitCount] [decimal](12,4) NULL,
					[DrugUOM] [varchar](10) NULL,
					[PrescriptionNo] [varchar](30) NULL,

					[NoteTPO] [varchar](80) NULL,
					[NotePro] [varchar](80) NULL,
					
					[RenderingProviderID] [int] NULL,
					[PurchasedServiceProviderID] [int] NULL,
					[ServiceFacilityID] [int] NULL,
					[SupervisingProviderID] [int] NULL,
					[OrderingProviderID] [int] NULL,
					[ReferringProviderID] [int] NULL,
					[ReferringPrimaryCareID] [int] NULL,
					[AmbulancePickupLocationID] [int] NULL,
					[AmbulanceDropoffLocationID] [int] NULL,
					[OperatingPhysicianID] [int] NULL,
					[OtherOperatingPhysicianID] [int] NULL,
					[Created] [datetime] NOT NULL CONSTRAINT [DF_ServiceLines_Created]  DEFAULT (getdate())
				) ON [PRIMARY]"

				#endregion

#region T13
				,@"CREATE TABLE [dbo].[EdiSegments](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_EdiSegments] PRIMARY KEY CLUSTERED (ID ASC),
					[SegmentID] char(3) NOT NULL,
					[DEs] varchar(1024) NULL,
					[CompDelimiter] char(1) NULL
				) ON [PRIMARY]"
#endregion
#region T14
				,@"CREATE TABLE [dbo].[ServiceLineSegments](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_ServiceLineSegments] PRIMARY KEY CLUSTERED (ID ASC),
					[ServiceLineID] [int] NOT NULL Constraint [FK_SLSegments_ServiceLines] Foreign Key References ServiceLines(ID),
					[SegmentID] char(3) NOT NULL,
					[DEs] varchar(1024) NULL,
					[CompDelimiter] char(1) NULL
				) ON [PRIMARY]"
#endregion
#region T15
				,@"CREATE TABLE [dbo].[ServiceLineNotes](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_ServiceLineNotes] PRIMARY KEY CLUSTERED ([ID] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
					[ServiceLineID] [int] NOT NULL Constraint [FK_ServiceLineNotes_ServiceLines] Foreign Key References ServiceLines(ID),
					[RefCode] [char](3) NOT NULL,
					[Description] [varchar](80) NULL
				) ON [PRIMARY]"
#endregion
#region T16:OtherSubscribers
				,@"CREATE TABLE [dbo].[OtherSubscribers](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK__OtherSubscribers] PRIMARY KEY CLUSTERED ([ID] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON),
					[ClaimID] int NOT NULL Constraint [FK_OtherSubscribers] Foreign Key References Claims(ID),
					[PayerID] [int] NULL Constraint [FK_OtherSubscribers_Payers] Foreign Key References Payers(ID),
					[PersonID] [int] NULL Constraint [FK_OtherSubscribers_People] Foreign Key References People(ID),

					[PayerSequenceNo] char(1) NULL,
					[RelationshipCode] char(2) NULL,
					[GroupPolicyNumber] varchar(60) NULL,
					[InsuredGroupName] varchar(60) NULL,
					[InsuranceType] char(3) NULL,
					[ClaimFilingCode] char(2) NULL,

					[PriorAuthorizationNo] varchar(60) NULL,
					[PayerControlNo] varchar(60) NULL,

					[PayerPaidAmount] [money] NULL,
					[NonCoveredAmount] [money] NULL,
					[RemainingPatientLiability] [money] NULL,

					[BenefitAssignCertificateIndicator] char(1) NULL,
					[PatientSignatureSourceCode] char(1) NULL,
					[ROICode] char(1) NULL,

					[MiaID] [int] NULL Constraint [FK_OtherSubscribers_EdiSegments] Foreign Key References EdiSegments(ID),

					[OAReimbursementRate] money NULL,
					[OAHCPCSPayableAmount] money NULL, 
					[OAPaymentRemarkCodes] varchar(256) NULL,
					[OAEndStageRenalPayment] money NULL,
					[OANonPayableProfessionalAmount] money NULL,

					[AttendingProviderID] int NULL Constraint [FK_OS_AttendingProvider_Providers] Foreign Key References Providers(ID),
					[OperatingProviderID] int NULL Constraint [FK_OS_OperatingProvider_Providers] Foreign Key References Providers(ID),
					[OtherOperatingProviderID] int NULL Constraint [FK_OS_OtherOperatingProvider_Providers] Foreign Key References Providers(ID),
					[ServiceFacilityID] int NULL Constraint [FK_OS_ServiceFacility_Providers] Foreign Key References Providers(ID),
					[RenderingProviderID] int NULL Constraint [FK_OS_RenderingProvider_Providers] Foreign Key References Providers(ID),
					[ReferringProviderID] int NULL Constraint [FK_OS_ReferringProvider_Providers] Foreign Key References Providers(ID),
					[ReferringPrimaryCareProviderID] int NULL Constraint [FK_OS_ReferringPrimaryCareProvider_Providers] Foreign Key References Providers(ID),
					[SupervisingProviderID] int NULL Constraint [FK_OS_SupervisingProvider_Providers] Foreign Key References Providers(ID),
					[BillingProviderID] int NULL Constraint [FK_OS_BillingProvider_Providers] Foreign Key References Providers(ID)

				) ON [PRIMARY]"
#endregion
#region T17: PmtAdjustments
				,@"CREATE TABLE [dbo].[PmtAdjustments](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_PmtAdjustments] PRIMARY KEY CLUSTERED (ID ASC),
					[ParentTable] [int] NOT NULL,
					[ParentTableID] [int] NOT NULL,

					[GroupCode] [char](2) NULL,
					[ReasonCode] [char](5) NULL,
					[Amount] [money] NULL,
					[Quantity] [decimal](18, 2) NULL
				) ON [PRIMARY]"
				#endregion
#region T18: LineAdjudications
				,@"CREATE TABLE [dbo].[LineAdjudications](
					[ID] [int] IDENTITY(1,1) NOT NULL CONSTRAINT [PK_LineAdjudications] PRIMARY KEY CLUSTERED (ID ASC),
					[ServiceLineID] [int] NOT NULL Constraint [FK_LineAdjudications_ServiceLines] Foreign Key References ServiceLines(ID),
					[OtherPayerID] [varchar](80) NULL,
					[ProcCodeQualifier] [char](2) NULL,
					[ProcCode] [varchar](48) NULL,
					[PaidAmount] [money] NULL,
					[PatientAmount] [money] NULL
				) ON [PRIMARY]"
#endregion
#endregion
			});


		#endregion
	}
}
