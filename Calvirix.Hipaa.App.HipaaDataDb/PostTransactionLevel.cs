/*
 * Lists the four posting levels File, ISA, ST and BillingProvider, declared in that order.
 */
namespace Calvirix.Hipaa.App.HipaaDataDb
{
    public enum PostTransactionLevel { File, ISA, ST, BillingProvider }
}
