/*
 * Validates and stores one service-line payment row, then stores its adjustments under it. Post
 * checks both procedure codes before any insert. It takes the fields ClassRefection.GetProperties
 * returns for the payment and adds the parent claim key, each procedure code column and the text
 * forms of the remark codes and segment lists. It then inserts the row into ServiceLinePmts. The
 * key that insert returns is handed to DbPmtAdjustment for every adjustment, so the parent row
 * must be written first.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.Segment;
using Calvirix.Hipaa.App.DbDAL;

namespace Calvirix.Hipaa.App.HipaaDataDb.H835
{
    internal class DbServiceLinePmt
    {
        internal static void Post(ServiceLinePmt slPayment, int ClaimPaymentId, DbCtx ctx)
        {
            // Both codes are checked before anything is written, so a bad code throws without
            // leaving a partial row. Validate reads the properties of the code it is given, so
            // AdjudicatedPC and OriginalPC must be non-null here.
            Validate(slPayment.AdjudicatedPC);
            Validate(slPayment.OriginalPC);

            List<DbField> fields = ClassRefection.GetProperties(slPayment);

            // Links this row to the claim payment row whose key the caller passes in.
            fields.Add(new DbField("ClaimPmtId", ClaimPaymentId, SqlDbType.Int, false));
            fields.Add(new DbField("AdjudicatedPC_Qualifier", slPayment.AdjudicatedPC.Qualifier, SqlDbType.VarChar, true));
            fields.Add(new DbField("AdjudicatedPC_Code", slPayment.AdjudicatedPC.Code, SqlDbType.VarChar, true));
            fields.Add(new DbField("AdjudicatedPC_Modifier1", slPayment.AdjudicatedPC.Modifier1, SqlDbType.VarChar, true));
            fields.Add(new DbField("AdjudicatedPC_Modifier2", slPayment.AdjudicatedPC.Modifier2, SqlDbType.VarChar, true));
            fields.Add(new DbField("AdjudicatedPC_Modifier3", slPayment.AdjudicatedPC.Modifier3, SqlDbType.VarChar, true));
            fields.Add(new DbField("AdjudicatedPC_Modifier4", slPayment.AdjudicatedPC.Modifier4, SqlDbType.VarChar, true));
            fields.Add(new DbField("AdjudicatedPC_Description", slPayment.AdjudicatedPC.Description, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Qualifier", slPayment.OriginalPC.Qualifier, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Code", slPayment.OriginalPC.Code, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Modifier1", slPayment.OriginalPC.Modifier1, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Modifier2", slPayment.OriginalPC.Modifier2, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Modifier3", slPayment.OriginalPC.Modifier3, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Modifier4", slPayment.OriginalPC.Modifier4, SqlDbType.VarChar, true));
            fields.Add(new DbField("OriginalPC_Description", slPayment.OriginalPC.Description, SqlDbType.VarChar, true));
            fields.Add(new DbField("RemarkCodes", slPayment.RemarkCodes.ToString(), SqlDbType.VarChar, true));
            // REFs, AMTs and QTYs each become one text column through Util.segment2String instead
            // of going into rows of their own.
            fields.Add(new DbField("REFs", Util.segment2String(slPayment.REFs), SqlDbType.VarChar, true));
            fields.Add(new DbField("AMTs", Util.segment2String(slPayment.AMTs), SqlDbType.VarChar, true));
            fields.Add(new DbField("QTYs", Util.segment2String(slPayment.QTYs), SqlDbType.VarChar, true));

            // The returned primary key becomes the parent key for the adjustment rows below.
            int pk = DAL.Insert("ServiceLinePmts", fields, ctx);

            // Adjustments are posted one by one in list order, after the parent insert, because
            // each one needs pk. An empty list adds no rows.
            foreach (PmtAdjustment adj in slPayment.Adjustments)
                DbPmtAdjustment.PostServiceLineAdjustment(adj, pk, ctx);
        }

        /// <summary>
        /// Throws on the first rule broken. Qualifier and the four modifiers must be empty or
        /// exactly 2 characters long. Code may be up to 48 characters and Description up to 80. A
        /// null or empty value passes every check.
        /// </summary>
        private static void Validate(ProcedureCode pcCode)
        {
            if (!validString(pcCode.Qualifier, 2))
                throw new Exception("Invalid Diagnositic code qualifier: " + pcCode.Qualifier);

            if (!string.IsNullOrEmpty(pcCode.Code) && pcCode.Code.Length > 48)
                throw new Exception("Invalid Diagnositic code: " + pcCode.Code);

            if (!validString(pcCode.Modifier1, 2))
                throw new Exception("Invalid Diagnositic code modifier: " + pcCode.Modifier1);

            if (!validString(pcCode.Modifier2, 2))
                throw new Exception("Invalid Diagnositic code modifier: " + pcCode.Modifier2);

            if (!validString(pcCode.Modifier3, 2))
                throw new Exception("Invalid Diagnositic code modifier: " + pcCode.Modifier3);

            if (!validString(pcCode.Modifier4, 2))
                throw new Exception("Invalid Diagnositic code modifier: " + pcCode.Modifier4);

            if (!string.IsNullOrEmpty(pcCode.Description) && pcCode.Description.Length > 80)
                throw new Exception("Invalid Diagnositic code description: " + pcCode.Description);
        }

        /// <summary>
        /// A null or empty s is accepted. Any other value must have exactly the given length. With
        /// length 2, "" and "25" pass and "5" and "250" fail.
        /// </summary>
        private static bool validString(string s, int length)
        {
            if (string.IsNullOrEmpty(s))
                return true;
            if (s.Length == length)
                return true;

            return false;
        }
    }
}
