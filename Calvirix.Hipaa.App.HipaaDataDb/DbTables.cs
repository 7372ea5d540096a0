/*
 * Declares an enum of field value kinds, each with a nullable variant except string, and an enum
 * of adjustment parent tables.
 */
using Calvirix.Hipaa.Data; 

namespace Calvirix.Hipaa.App.HipaaDataDb
{
    enum DbFieldType { DbString, DbInt32, DbInt32Nullable, DbDateTime, DbDateTimeNullable, DbDecimal, DbDecimalNullable, DbDouble, DbDoubleNullable }

    namespace H837
    {
        public enum DbAdjustmentParentTable { Unknown, OtherSubscriber, ServiceLineAdjudication }
    }
}
