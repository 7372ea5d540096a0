/*
 * Persists a billing provider and everything under it, and reads billing provider rows back. Post
 * validates and inserts the main provider, then the optional PayTo and PayToPlan providers, and
 * stores their IDs in one BillingProviders row. The ID of that row then becomes the parent key for
 * each subscriber. All inserts go through the same DbCtx handed in by the caller. Both retrieval
 * methods build a query from an integer key and share one static field list with DbReflection.
 */
using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using System;
using System.Collections.Generic;
using System.Data;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837 {
    public class DbBillingProvider {
        /// <summary>
        /// Shared by both retrieval methods and passed by reference to DbReflection, so whatever
        /// the helper stores here is kept for later retrievals of this class.
        /// </summary>
        static List<DbRefField> _DbFields;

        public int ID { get; set; }
        public int Edi837ID { get; set; }
        public int ProviderID { get; set; }
        public int? PayToID  { get; set; }
        public int? PayToPlanID  { get; set; }
        public DateTime Created { get; set; }

        /// <summary>
        /// Post Billing Provider 
        /// </summary>
        /// <param name="Edi837ID">Edi 837 ID</param>
        /// <param name="bp">Billing Provider Instances from Industry Lib</param>
        /// <param name="ctx">DB Context</param>
        /// <returns>Billing Provider ID</returns>
        internal static int Post( int Edi837ID, BillingProvider bp, DbCtx ctx ) {
            // The main provider is validated and posted first. A null ID from DbProvider.Post
            // counts as failure and stops the post with an exception before any BillingProviders
            // row is written.
            DbValidate.USProvider( bp.Provider );
            int? ProviderID = DbProvider.Post( bp.Provider, ctx );
            if( !ProviderID.HasValue ) {
                throw new Exception( "Could not create billing provider" );
            }
            int? PayToID = null;
            // PayTo and PayToPlan are optional. When absent, their IDs stay null and are written
            // as NULL columns, since both fields are marked nullable. When present, each goes
            // through the same validate, post and null-check sequence as the main provider.
            if( bp.PayTo != null ) {
                DbValidate.USProvider( bp.PayTo );
                PayToID = DbProvider.Post( bp.PayTo, ctx );
                if( !PayToID.HasValue ) {
                    throw new Exception( "Could not create billing provider PayTo Provider" );
                }
            }

            int? PayToPlanID = null;
            if( bp.PayToPlan != null ) {
                DbValidate.USProvider( bp.PayToPlan );
                PayToPlanID = DbProvider.Post( bp.PayToPlan, ctx );
                if( !PayToPlanID.HasValue ) {
                    throw new Exception( "Could not create billing provider PayTo Plan Provider" );
                }
            }

            List<DbField> fields = new List<DbField>();
            fields.Add( new DbField( "Edi837ID", Edi837ID, SqlDbType.Int, false ) );
            fields.Add( new DbField( "ProviderID", ProviderID.Value, SqlDbType.Int, false ) );
            fields.Add( new DbField( "PayToID", PayToID, SqlDbType.Int, true ) );
            fields.Add( new DbField( "PayToPlanID", PayToPlanID, SqlDbType.Int, true ) );
            // The returned ID is both the method's result and the parent key for every subscriber
            // below, so this insert must come before the loop.
            int id = DAL.Insert( "BillingProviders", fields, ctx );

            foreach( Subscriber s in bp.Subscribers ) {
                DbSubscriber.Post( id, s, ctx );
            }

            return id;
        }

        /// <summary>
        /// Retrieve Billing Provider by ID
        /// </summary>
        public static DbBillingProvider RetrieveOneByID( string ConnectionString, int ID ) {
            // Fetches the single row whose ID matches; the key is an int, so the query text is
            // always a plain number.
            string query = "Select * From BillingProviders where ID=" + ID.ToString();
            return DbReflection.RetrieveOne<DbBillingProvider>( ConnectionString, query, ref _DbFields );
        }

        /// <summary>
        /// Retrieve Billing Provider by Edi837Id
        /// </summary>
        public static List<DbBillingProvider> RetrieveManyByGSId( string ConnectionString, int Edi837Id ) {
            // Filters on the Edi837Id column and returns every billing provider recorded under
            // that 837 ID.
            string query = "Select * From BillingProviders where Edi837Id=" + Edi837Id.ToString();
            return DbReflection.RetrieveMany<DbBillingProvider>( ConnectionString, query, ref _DbFields );
        }

    }
}
