/*
 * Runs the trial balance enquiry. LoadBrwData binds paging, filter and consolidation parameters,
 * plus optional extended ranges, all from one positional array. It executes the enquiry procedure
 * and returns the rows, along with a status string built from the return status and the output
 * parameters. Property and user IDs come from the caller's array rather than the helper's log
 * parameters. The other members return null or false without touching the database, and FobjCommon
 * is cleared once LoadBrwData finishes, so each instance serves a single enquiry.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BELVANO.WISHDB;
using BELVANO.WISHCommonFunction;

namespace BELVANO.GLDAL
{
    public class clsTrialBalanceEnquiry : IDAL
    {
        /// <summary>
        /// Helper for logging, binding and execution. It is set to null when LoadBrwData ends.
        /// </summary>
        clsCommonFunctions FobjCommon;
        /// <summary>
        /// Separator between the fields of the status text written to LsErrorMsg.
        /// </summary>
        char FcDivider = '|';

        //Constructor
        public clsTrialBalanceEnquiry(object[] LobjLogParam)
        {
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsTrialBalanceEnquiry.cs");
        }

        //Load BrowsePanel Data
        public DataSet LoadBrwData(BELVANO.WISHDB.DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            // LobjParam layout: indexes 0-5 hold paging and sorting, 6-15 optional filters, and
            // 16-20 property, user, program, consolidation target and group. Optional blocks
            // follow at 21-25 and 26-33. At least 21 entries are always required.
            DataSet LdsQuery = null;

            try
            {
                FobjCommon.WriteLog("LoadBrwData()");
                LdsQuery = new DataSet();

                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..gl45q_LoadTrialInquiry";//pageindex, pagesize, conditionfield, pagecondition, sortexpression, sortdirection

                FobjCommon.AddParameters(ref LobjCon, "@pageindex", LobjParam[0], SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@pagesize", LobjParam[1], SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@conditionfield", LobjParam[2], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@pagecondition", LobjParam[3], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@sortcondition", LobjParam[4], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@sortorder", LobjParam[5], SqlDbType.NVarChar);

                // Filters 6-15 are bound only when their trimmed text is non-empty, so a blank
                // date or flag is left out rather than sent as an empty value. A null entry throws
                // here, because ToString is called on it.
                if (LobjParam[6].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@gl_account_from", LobjParam[6], SqlDbType.NVarChar);
                if (LobjParam[7].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@gl_account_to", LobjParam[7], SqlDbType.NVarChar);
                if (LobjParam[8].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@ws_date_from", LobjParam[8], SqlDbType.DateTime);
                if (LobjParam[9].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@ws_date_to", LobjParam[9], SqlDbType.DateTime);
                if (LobjParam[10].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@show_assets", LobjParam[10], SqlDbType.Char);
                if (LobjParam[11].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@show_liabli", LobjParam[11], SqlDbType.Char);
                if (LobjParam[12].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@show_income", LobjParam[12], SqlDbType.Char);
                if (LobjParam[13].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@show_expens", LobjParam[13], SqlDbType.Char);
                if (LobjParam[14].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@show_all", LobjParam[14], SqlDbType.Char);
                if (LobjParam[15].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@source_id", LobjParam[15], SqlDbType.Char);

                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjParam[16], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LobjParam[17], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@program_id", LobjParam[18], SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@cons_for", LobjParam[19], SqlDbType.NVarChar);

                // Tildes in the consolidation group text become '|' before binding. The change is
                // written back into the caller's array, which is passed by ref; for example,
                // 'G1~G2' is sent and left as 'G1|G2'.
                LobjParam[20] = LobjParam[20].ToString().Replace('~', '|');          // v2.0
                FobjCommon.AddParameters(ref LobjCon, "@cons_group_id", LobjParam[20], SqlDbType.NVarChar);

                // v2.0  -------
                if (LobjParam.Length > 21)
                {
                    // This block runs for any length above 21 and reads indexes 21-25, so such an
                    // array must hold at least 26 entries.
                    FobjCommon.AddParameters(ref LobjCon, "@gl_account_name_from", LobjParam[21], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@gl_account_name_to", LobjParam[22], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@add_log", LobjParam[23], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@action_taken", LobjParam[24], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@action_remarks", LobjParam[25], SqlDbType.NVarChar);                   
                }

                if (LobjParam.Length > 26)
                {
                    // Likewise, any length above 26 reads up to index 33, which needs at least 34
                    // entries.
                    FobjCommon.AddParameters(ref LobjCon, "@acct_code_from", LobjParam[26], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@acct_code_to", LobjParam[27], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@dept_code_from", LobjParam[28], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@dept_code_to", LobjParam[29], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@acct_name_from", LobjParam[30], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@acct_name_to", LobjParam[31], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@dept_name_from", LobjParam[32], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@dept_name_to", LobjParam[33], SqlDbType.NVarChar);
                }
                // ------- v2.0
                
                FobjCommon.AddParameters(ref LobjCon, "@error_code", LsErrorMsg, ParameterDirection.Output);

                // The @error_code output added just before this call is seeded with the incoming
                // LsErrorMsg and bound without an explicit SqlDbType.
                FobjCommon.Execute(ref LobjCon, ref LdsQuery);

                //Return Values//
                LsErrorMsg = LobjCon.ReturnStatus.ToString() + FcDivider.ToString();
                // The status text is the return status followed by every output value, each ending
                // in '|', reading indexes 1 through Count. With status 0 and a single output 'E',
                // it becomes '0|E|'.
                for (int LiLoopIndex = 1; LiLoopIndex <= LobjCon.OutputParameters.Count; LiLoopIndex++) { LsErrorMsg = LsErrorMsg + LobjCon.OutputParameters[LiLoopIndex].Value.ToString() + FcDivider.ToString(); }
            }
            catch (Exception LobjException)
            {
                FobjCommon.WriteLog("LoadBrwData()", LobjException.Source.ToString(), LobjException.Message.ToString());
                throw LobjException;
            }
            finally { FobjCommon = null; }

            // Rows come back with Execute's table names, as no renaming is done here.
            return LdsQuery;
        }

        //Save in XmlFormat
        public DataSet SaveXMLData(BELVANO.WISHDB.DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            // The enquiry has no save path; this returns null without using the connection.
            return null;
        }

        //Load DialogPanel Data
        public DataSet LoadDlgData(BELVANO.WISHDB.DBActivity con, string StatCode, ref string StatusMsg)
        {
            // Overload outside the paged pattern; it returns null and leaves StatusMsg unchanged.
            return null;
        }
        public DataSet LoadBrwData(BELVANO.WISHDB.DBActivity con, ref string StatusMsg)
        {
            // Returns null and leaves StatusMsg unchanged.
            return null;
        }

        //Load DialogPanel Data
        public DataSet LoadDlgData(BELVANO.WISHDB.DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            // No dialog query runs for the enquiry; this returns null.
            return null;
        }

        //Delete Function.
        public bool DeleteRecord(BELVANO.WISHDB.DBActivity LobjCon, string RecordId, ref string StatusMsg)
        {
            // Returns false, and nothing is deleted.
            return false;
        }
    }
}
