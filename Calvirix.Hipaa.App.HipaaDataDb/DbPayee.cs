//--------------------------------------------------------
// Payee can be many entity types that are receiving Hipaa 835 payment
// return PaeeID- Primardy ky of Payees table
//----------------------------------------------------------

using System.Collections.Generic;
//----
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.DbDAL;
//-----


namespace Calvirix.Hipaa.App.HipaaDataDb
{
    class DbPayee
    {
        /// <summary>
        /// Returns null for a null payee. The provider row is posted first and its key is stored in
        /// a ProviderID column. When DbProvider.Post gives no key, no payee row is written and null
        /// is returned; otherwise the result of DAL.Insert on Payees is returned.
        /// </summary>
        internal static int? Post(USPayee payee, DbCtx ctx)
        {
            int? PayeeID = null;

            if (payee != null)
            {
                Validate(payee);

                int? ProviderID = DbProvider.Post(payee.Provider, ctx);

                // Only USPayee properties of type decimal?, DateTime?, string or bool become
                // columns, since GetProperties maps only those types.
                if (ProviderID.HasValue)
                {
                    //writer                    
                    List<DbField> fields = ClassRefection.GetProperties(payee);
                    fields.Add(new DbField("ProviderID", ProviderID, System.Data.SqlDbType.Int, false));

                    PayeeID = DAL.Insert("Payees", fields, ctx);
                }
            }

            return PayeeID;
        }


        private static void Validate(USPayee payee)
        {
        }

    }
}
