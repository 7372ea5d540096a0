/*
 * Stores a raw EDI segment as one row: a short segment ID, the data elements joined by tabs, and
 * the component delimiter. The overloads without a table name write to EdiSegments and return the
 * new row ID. The overloads with a table name add a parent-ID column named by the caller, which is
 * how DbClaim fills ClaimSegments. Null or empty input writes nothing at every level. The
 * GenericSegment overloads unwrap the segment and hand its values to the list-based overloads.
 */
using System;
using Calvirix.Hipaa.Data;
using System.Data;
using System.Collections.Generic;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H837 {
    class DbEdiSegment {
        public int ID { get; set; }
        public int SegmentID { get; set; }
        public string DEs { get; set; }
        public string CompDelimiter { get; set; }

        /// <summary>
        /// A null segment yields null without inserting; otherwise the segment's data elements and
        /// component delimiter are passed on.
        /// </summary>
        internal static int? Post( GenericSegment segment, DbCtx ctx ) {
            if( segment == null ) {
                return null;
            }
            return Post( segment.DataElement, segment.ComponentDeDelimiter, ctx );
        }

        /// <summary>
        /// Returns the ID of the new EdiSegments row, or null when there are no values to store.
        /// </summary>
        internal static int? Post( List<string> values, char? delimiter, DbCtx ctx ) {
            if( values == null || values.Count == 0 ) {
                return null;
            }

            List<DbField> fields = new List<DbField>();
            fields.Add( new DbField( "SegmentID", segmentID( values ), SqlDbType.Char, false ) );
            fields.Add( new DbField( "DEs", segment2String( values ), SqlDbType.VarChar, true ) );
            fields.Add( new DbField( "CompDelimiter", delimiter, SqlDbType.Char, true ) );
            return DAL.Insert( "EdiSegments", fields, ctx );
        }

        /// <summary>
        /// Unlike the EdiSegments variant, this overload returns nothing, so callers cannot learn
        /// the new row ID.
        /// </summary>
        internal static void Post( String table, String ParentIdField, int ParentID, GenericSegment segment, DbCtx ctx ) {
            if( segment == null ) {
                return;
            }
            Post( table, ParentIdField, ParentID, segment.DataElement, segment.ComponentDeDelimiter, ctx );
        }

        /// <summary>
        /// Posts each segment of the list under the same parent; a null or empty list writes
        /// nothing.
        /// </summary>
        internal static void Post( String table, String ParentIdField, int ParentID, List<GenericSegment> segments, DbCtx ctx ) {
            if( segments == null || segments.Count == 0 ) {
                return;
            }
            foreach( GenericSegment segment in segments ) {
                Post( table, ParentIdField, ParentID, segment, ctx );
            }
        }

        /// <summary>
        /// Uses the same row layout as the EdiSegments overload plus a parent-ID column whose name
        /// comes from the caller, so one helper serves any segment table.
        /// </summary>
        internal static int? Post( string table, string ParentIdField, int ParentID, List<string> values, char? delimiter, DbCtx ctx ) {
            if( values == null || values.Count == 0 ) {
                return null;
            }

            List<DbField> fields = new List<DbField>();
            fields.Add( new DbField( ParentIdField, ParentID, SqlDbType.Int, false ) );
            fields.Add( new DbField( "SegmentID", segmentID( values ), SqlDbType.Char, false ) );
            fields.Add( new DbField( "DEs", segment2String( values ), SqlDbType.VarChar, true ) );
            fields.Add( new DbField( "CompDelimiter", delimiter, SqlDbType.Char, true ) );
            return DAL.Insert( table, fields, ctx );
        }

        /// <summary>
        /// The first data element is used as the ID only when it is 1 to 3 characters long. For
        /// example, ["CN1","05"] gives "CN1", while a null, empty or 4+ character first element
        /// gives "???".
        /// </summary>
        static string segmentID( List<string> values ) {
            string segID = "???";
            if( values != null && values.Count > 0 ) {
                string firstDE = values[0];
                if( !string.IsNullOrEmpty( firstDE ) ) {
                    int firstDElen = firstDE.Length;
                    if( firstDElen > 0 && firstDElen < 4 ) {
                        segID = firstDE;
                    }
                }
            }
            return segID;
        }

        /// <summary>
        /// Joins every value with a leading tab, then removes the first tab. For example,
        /// ["REF","EA","X1"] builds "\tREF\tEA\tX1" and returns "REF\tEA\tX1". A null element
        /// becomes an empty field, and an empty list returns null.
        /// </summary>
        static string segment2String( List<string> values ) {
            string segment = null;
            if( values != null ) {
                foreach( string value in values ) {
                    segment = segment + "\t" + value;
                }
                // remove leading DE Delimiter
                if( segment != null && segment.Length > 0 && segment.Substring( 0, 1 ) == "\t" ) {
                    segment = segment.Substring( 1, segment.Length - 1 );
                }
            }
            return segment;
        }
    }
}
