/*
 * Builds the column lists that describe each search result grid, with one static factory per kind
 * of record: billing provider, subscriber, patient, claim, service line and diagnosis code. Every
 * factory allocates and returns a new List<DbGridColumn> on each call, so a caller may add, drop
 * or reorder entries without affecting later calls. Each entry pairs a field name with an optional
 * caption. Money fields also carry the "C" argument, and ID fields that refer to another record
 * are marked as linked columns naming the kind of record they point to.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.SqlUtil;

namespace Calvirix.Hipaa.ClaimAnalytics
{
	/// <summary>
	/// Holds no state. Each member is a static factory whose entries are added in a fixed order, so
	/// moving an Add call moves that entry in the list the caller receives.
	/// </summary>
	internal class GridColumns
	{
		#region Static Colums Definitions
		/// <summary>
		/// Provider grid: name, NPI, address, tax and taxonomy fields come first, then the two
		/// pay-to references, with the creation stamp last. Entries with one argument pass only the
		/// field name, while entries with two supply a caption such as "Tax ID" for TIN.
		/// </summary>
		internal static List<DbGridColumn> ProviderTableGrid()
		{
			List<DbGridColumn> gcList = new List<DbGridColumn>();
			gcList.Add( new DbGridColumn("LastName", "Last Name") );
			gcList.Add( new DbGridColumn("FirstName", "First Name") );
			gcList.Add( new DbGridColumn("NPI") );
			gcList.Add( new DbGridColumn("Address") );
			gcList.Add( new DbGridColumn("Address2"));
			gcList.Add( new DbGridColumn("City"));
			gcList.Add( new DbGridColumn("State"));
			gcList.Add( new DbGridColumn("Zip"));
			gcList.Add( new DbGridColumn("TIN", "Tax ID"));
			gcList.Add( new DbGridColumn("TaxonomyCode"));
			gcList.Add( new DbGridColumn("Contact"));
			// Both pay-to IDs are marked LinkedColum with BillingProvider as the target type. A
			// new reference column uses the same four-argument form: field, caption, column type
			// and target.
			gcList.Add(new DbGridColumn("PayToID", "Pay To", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("PayToPlanID", "Pay To Plan", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("Created", "Created On"));
			
			return gcList;
		}
		
		/// <summary>
		/// Subscriber grid: person and address fields, then relation, payer responsibility, group
		/// policy, insurance type, filing code and casualty claim details, then two linked IDs and
		/// the creation stamp.
		/// </summary>
		internal static List<DbGridColumn> SubscriberTableGrid()
		{
			List<DbGridColumn> gcList = new List<DbGridColumn>();
			gcList.Add( new DbGridColumn("LastName", "Last Name") );
			gcList.Add( new DbGridColumn("FirstName", "First Name") );
			gcList.Add( new DbGridColumn("MiddleName", "Initial") );
			gcList.Add( new DbGridColumn("Address") );
			gcList.Add( new DbGridColumn("Address2"));
			gcList.Add( new DbGridColumn("City"));
			gcList.Add( new DbGridColumn("State"));
			gcList.Add( new DbGridColumn("Zip"));
			gcList.Add( new DbGridColumn("Gender", "Sex"));
			gcList.Add( new DbGridColumn("DOB"));
			gcList.Add( new DbGridColumn("PatientRelationCode", "Relation"));
			gcList.Add( new DbGridColumn("PayerResponsibilityCode", "Payer Resp"));
			gcList.Add( new DbGridColumn("GroupPolicyName", "Group Policy"));
			gcList.Add( new DbGridColumn("GroupPolicyNumber", "Group #"));
			gcList.Add( new DbGridColumn("InsuranceType", "Ins type"));
			gcList.Add( new DbGridColumn("ClaimFilingCode", "Filing code"));
			gcList.Add( new DbGridColumn("CasualtyClaimNo", "Casualty Claim"));
			gcList.Add( new DbGridColumn("CasualtyClaimContact", "Casualty Contact"));
			// PayerID is the only entry in this file whose link target is Payer, and BillingProviderID
			// the only one whose target is BillingProviderLevel.
			gcList.Add(new DbGridColumn("PayerID", "Payer", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.Payer));
			gcList.Add(new DbGridColumn("BillingProviderID", "Billing Provider", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProviderLevel));
			gcList.Add(new DbGridColumn("Created", "Created On"));

			return gcList;
		}
		
		/// <summary>
		/// Patient grid: the same person and address fields as the subscriber grid, plus DOD,
		/// Weight and Pregnant. The policy fields are dropped, and a single linked column is added
		/// before the creation stamp.
		/// </summary>
		internal static List<DbGridColumn> PatientTableGrid()
		{
			List<DbGridColumn> gcList = new List<DbGridColumn>();
			gcList.Add( new DbGridColumn("LastName", "Last Name") );
			gcList.Add( new DbGridColumn("FirstName", "First Name") );
			gcList.Add( new DbGridColumn("MiddleName", "Initial") );
			gcList.Add( new DbGridColumn("Address") );
			gcList.Add( new DbGridColumn("Address2"));
			gcList.Add( new DbGridColumn("City"));
			gcList.Add( new DbGridColumn("State"));
			gcList.Add( new DbGridColumn("Zip"));
			gcList.Add( new DbGridColumn("Gender", "Sex"));
			gcList.Add( new DbGridColumn("DOB"));
			gcList.Add( new DbGridColumn("DOD"));
			gcList.Add( new DbGridColumn("RelationshipCode", "Relation"));
			gcList.Add( new DbGridColumn("Weight"));
			gcList.Add( new DbGridColumn("Pregnant"));
			gcList.Add( new DbGridColumn("CasualtyClaimNo", "Casualty Claim"));
			gcList.Add( new DbGridColumn("CasualtyClaimContact", "Casualty Contact"));
			// SubscriberID is declared as a linked column with DbGridLinkedColumnType.Subscriber as
			// its target type.
			gcList.Add(new DbGridColumn("SubscriberID", "Subscriber", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.Subscriber));
			gcList.Add(new DbGridColumn("Created", "Created On"));
			
			return gcList;
		}
		
		/// <summary>
		/// Claim grid: the linked PatientID comes first, then the claim number, two money fields,
		/// the claim codes and signature flags, and then eleven provider and location IDs. All
		/// eleven of those IDs link to BillingProvider.
		/// </summary>
		internal static List<DbGridColumn> ClaimTableGrid()
		{
			List<DbGridColumn> gcList = new List<DbGridColumn>();
			gcList.Add( new DbGridColumn("PatientID", "Patient", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.Patient));
			gcList.Add( new DbGridColumn("PatientControlNo", "Claim Number") );
			// The third argument "C" is given only to money fields: TotalCharge and PatientPaid
			// here, Charge and NonCoveredCharge for service lines, and Amount for diagnosis codes.
			gcList.Add( new DbGridColumn("TotalCharge", "Total Amount", "C") );
			gcList.Add( new DbGridColumn("PatientPaid", "Patient Paid", "C") );
			gcList.Add( new DbGridColumn("FacilityCode", "Facility Code"));
			gcList.Add( new DbGridColumn("ClaimFrequency", "Claim Frequency"));
			gcList.Add( new DbGridColumn("ProviderSignature", "Provider Sig"));
			gcList.Add( new DbGridColumn("ProviderAcceptAssigment", "Provider Accept Assigment"));
			gcList.Add( new DbGridColumn("BenefitAssignment", "Benefit Assignment"));
			gcList.Add( new DbGridColumn("ROI"));
			gcList.Add( new DbGridColumn("PatientSignature", "Patient Sig"));
			// Referring, rendering, facility, supervising, ambulance and operating entries all
			// share the BillingProvider target type, even though they name different roles on the
			// claim.
			gcList.Add(new DbGridColumn("ReferringProviderID", "Referring Provider", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("ReferringPrimaryCareID", "Referring Primary Care", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("RenderingProviderID", "Rendering", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("ServiceFacilityID", "Service Facility", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("SupervisingProviderID", "Supervising", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("AmbulancePickupLocationID", "Ambulance Pickup", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("AmbulanceDropoffLocationID", "Ambulance Dropoff", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("AttendingProviderID", "Attending", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("OperatingPhysicianID", "Operating Physician", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("OtherOperatingPhysicianID", "Other Operating Phy", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("Created", "Created On"));
			
			return gcList;
		}
		
		/// <summary>
		/// Service line grid: line number, charges, procedure code details, units, service dates,
		/// drug details and prescription, followed by eleven provider and location links. It has no
		/// "Created" entry, unlike the provider, subscriber, patient and claim grids.
		/// </summary>
		internal static List<DbGridColumn> SLTableGrid()
		{
			List<DbGridColumn> gcList = new List<DbGridColumn>();
			gcList.Add( new DbGridColumn("LineNumber", "Line #") );
			gcList.Add( new DbGridColumn("Charge", "Charge", "C") );
			gcList.Add( new DbGridColumn("NonCoveredCharge", "Not Covered", "C") );
			gcList.Add( new DbGridColumn("ProcedureCodeQualifier", "Qualifier") );
			gcList.Add( new DbGridColumn("ProcedureCode", "Proc. Code"));
			gcList.Add( new DbGridColumn("ProcedureCodeModifiers", "Modifiers"));
			gcList.Add( new DbGridColumn("UoMCode", "UoM"));
			gcList.Add( new DbGridColumn("Quantity", "Count"));
			gcList.Add( new DbGridColumn("ServiceDate", "Service Date"));
			gcList.Add( new DbGridColumn("ServiceEndDate", "End Date"));
			gcList.Add( new DbGridColumn("NUBC"));
			gcList.Add( new DbGridColumn("LineItemControlNo", "Line Control #"));
			gcList.Add( new DbGridColumn("NDC"));
			gcList.Add( new DbGridColumn("DrugUOM", "Drug UoM"));
			gcList.Add( new DbGridColumn("DrugUnitCount", "Drug Count"));
			gcList.Add( new DbGridColumn("PrescriptionNo", "Prescription"));
			gcList.Add(new DbGridColumn("RenderingProviderID", "Rendering Provider", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			// PurchasedServiceProviderID and OrderingProviderID appear only in this grid. The
			// other links repeat the claim grid's fields, with some captions worded differently.
			gcList.Add(new DbGridColumn("PurchasedServiceProviderID", "Purchased Svc", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("ServiceFacilityID", "Service Facility", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("SupervisingProviderID", "Supervising", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("OrderingProviderID", "Ordering", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("ReferringProviderID", "Referring", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("ReferringPrimaryCareID", "Referring PrimaryCare", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));			
			gcList.Add(new DbGridColumn("AmbulancePickupLocationID", "Ambulance Pickup", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("AmbulanceDropoffLocationID", "Ambulance Dropoff", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("OperatingPhysicianID", "Operating Phy", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));
			gcList.Add(new DbGridColumn("OtherOperatingPhysicianID", "Other Operating Phy", DbGridColumnType.LinkedColum, DbGridLinkedColumnType.BillingProvider));

			return gcList;
		}
		
		/// <summary>
		/// Diagnosis code grid: ten plain fields and no linked columns. Only Amount carries the "C"
		/// argument.
		/// </summary>
		internal static List<DbGridColumn> DiagCodeTableGrid()
		{
			List<DbGridColumn> gcList = new List<DbGridColumn>();
			gcList.Add( new DbGridColumn("Nth") );
			gcList.Add( new DbGridColumn("Qualifier") );
			gcList.Add( new DbGridColumn("Code") );
			gcList.Add( new DbGridColumn("FromDate", "From") );
			gcList.Add( new DbGridColumn("ToDate", "To") );
			gcList.Add( new DbGridColumn("Amount", "Amount", "C") );
			gcList.Add( new DbGridColumn("Quantity") );
			gcList.Add( new DbGridColumn("Version") );
			gcList.Add( new DbGridColumn("IndustryCode", "Industry Code"));
			// The YesNo field is shown under the caption "Resp Y/N".
			gcList.Add( new DbGridColumn("YesNo", "Resp Y/N"));
			
			return gcList;
		}
		#endregion
		
	}
}
