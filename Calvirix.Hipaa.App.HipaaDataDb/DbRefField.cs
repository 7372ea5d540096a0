/*
 * Pairs a property with its reader column ordinal and value kind, for copying query rows into
 * objects.
 */
using System.Reflection;

using Calvirix.Hipaa.App.DbDAL;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Edi.Bin;


namespace Calvirix.Hipaa.App.HipaaDataDb
{
    class DbRefField
    {
        public int DbOrdinal {get; set;}
        public PropertyInfo PI {get; set;}
        public DbFieldType  FieldType {get; set;}

    }
}
