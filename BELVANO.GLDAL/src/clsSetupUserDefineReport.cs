/*
 * Data access for the user-defined GL report setup screen. Each public method puts a stored
 * procedure name and its parameters on a DBActivity, runs it through the shared clsCommonFunctions
 * helper, and hands back the resulting DataSet. LoadBrwData serves the paged browse list.
 * LoadDlgData chooses between a header/details fetch and three lookups by method ID. SaveXMLData
 * picks one of seven write procedures and turns the outcome into a 'true'/'false' status string.
 * Both load methods set FobjCommon to null in their finally blocks, so after any load the instance
 * cannot log through the helper again, and a fresh instance is needed for any further call.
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
    public class clsSetupUserDefineReport : IDAL
    {
        /// <summary>
        /// Helper used for logging, parameter binding, execution and renaming result tables. It is
        /// created once in the constructor and cleared by whichever load method runs first.
        /// </summary>
        clsCommonFunctions FobjCommon;
        /// <summary>
        /// Property ID that each load method reads from the helper's log parameters just before
        /// binding it. SaveXMLData never uses it.
        /// </summary>
        string FsPropertyID;
        /// <summary>
        /// Separator placed between the fields of the status string that SaveXMLData writes back
        /// through LsStatusMsg.
        /// </summary>
        char FcDivider = '|';

        //Constructor
        public clsSetupUserDefineReport(object[] LobjLogParam)
        {
            // The second argument is the source label the helper attaches to the log entries it
            // writes for this class.
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsSetupUserDefineReport.cs");
        }

        //Load BrowsePanel Data
        public DataSet LoadBrwData(BELVANO.WISHDB.DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            // LobjParam must hold at least six entries, bound in this order: page index, page
            // size, condition field, page condition, sort field and sort direction.
            DataSet LdsQuery = null;
            string[] LsTableNames = null;

            try
            {
                FobjCommon.WriteLog("LoadBrwData()");
                LdsQuery = new DataSet();
                // The property ID comes from the log parameters the helper was built with, not
                // from LobjParam. The browse is therefore limited to whatever property those
                // parameters carry.
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..brw_GLReportSetup";//pageindex, pagesize, conditionfield, pagecondition, sortexpression, sortdirection, property_id
                // Parameters are added in the order the procedure lists them. The page condition
                // is the only filter value bound as NVarChar.
                FobjCommon.AddParameters(ref LobjCon, "@pageindex", LobjParam[0], SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@pagesize", LobjParam[1], SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@conditionfield", LobjParam[2], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@pagecondition", LobjParam[3], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@sortcondition", LobjParam[4], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@sortorder", LobjParam[5], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.NVarChar);
                FobjCommon.Execute(ref LobjCon, ref LdsQuery);
                // Names are handed to ReNameLockTable in the order the result sets come back: page
                // rows, total record count, Header and Details.
                LsTableNames = new string[] { "Resultset", "TotalNoOfRecord", "Header", "Details" };
                LdsQuery = FobjCommon.ReNameLockTable(LdsQuery, LsTableNames);
            }
            catch (Exception LobjException)
            {
                // The failure is logged with the exception's source and message, then rethrown to
                // the caller. The finally block still runs and clears the helper.
                FobjCommon.WriteLog("LoadBrwData()", LobjException.Source.ToString(), LobjException.Message.ToString());
                throw LobjException;
            }
            finally { FobjCommon = null; LobjCon = null; LsTableNames = null; }

            // By the time this returns, the finally block has already set FobjCommon to null, so
            // this instance's helper is gone.
            return LdsQuery;
        }

        //Load DialogPanel Data
        public DataSet LoadDlgData(BELVANO.WISHDB.DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            // LiMethodID picks the query: 2 loads the column list, 3 the column formula and 4 the
            // account or line popup. Every other value, 0 included, loads the header and details
            // for a report.
            DataSet LdsQuery = null;
            string[] LsTableNames = null;

            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                LdsQuery = new DataSet();
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
                LobjCon.CommandType = CommandType.StoredProcedure;
                if (LiMethodID == 2) //--- Get Column
                {
                    // Method 2 expects LobjParam to hold the report ID and then the line number.
                    LobjCon.SpName = "backprocdb..gl15q_09";//report_id, line_no, property_id
                    FobjCommon.AddParameters(ref LobjCon, "@report_id", LobjParam[0], SqlDbType.VarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@line_no", LobjParam[1], SqlDbType.Int);
                    FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.VarChar);
                    FobjCommon.Execute(ref LobjCon, ref LdsQuery);                    
                }
                else if (LiMethodID == 3) //--- Get Column Formula
                {
                    // Method 3 expects report ID and line number, then the line-or-account flag in
                    // LobjParam[2].
                    LobjCon.SpName = "backprocdb..gl16q_03";//report_id, line_no, line_or_acct, , property_id
                    FobjCommon.AddParameters(ref LobjCon, "@report_id", LobjParam[0], SqlDbType.VarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@line_no", LobjParam[1], SqlDbType.Int);
                    FobjCommon.AddParameters(ref LobjCon, "@line_or_acct", LobjParam[2], SqlDbType.VarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.VarChar);
                    FobjCommon.Execute(ref LobjCon, ref LdsQuery);                    
                }
                else if (LiMethodID == 4) // Get Accounts/Lines Data Popup
                {
                    LobjCon.SpName = "backprocdb..gl16q_05";//line_or_acct, report_id, account_no, category_no, line_no, no_of_lines, property_id

                    // Only @line_or_acct, @line_no and @property_id are always bound. @report_id
                    // is added only for the flags 'AC' and 'LI', so any other flag sends no report
                    // ID. A null LobjParam[2] throws at the ToString call and ends in the catch
                    // block.
                    FobjCommon.AddParameters(ref LobjCon, "@line_or_acct", LobjParam[2], SqlDbType.VarChar);
                    if (LobjParam[2].ToString() == "AC")
                    {
                        FobjCommon.AddParameters(ref LobjCon, "@report_id", LobjParam[0], SqlDbType.VarChar);
                        // For 'AC', an empty LobjParam[3] sends no @account_no at all. For
                        // example, {"R1", 5, "AC", ""} binds @line_or_acct, @report_id, @line_no
                        // and @property_id, and nothing else.
                        if (LobjParam[3].ToString() != "")
                        {
                            FobjCommon.AddParameters(ref LobjCon, "@account_no", LobjParam[3], SqlDbType.VarChar);
                        }
                    }
                    else if (LobjParam[2].ToString() == "LI")
                    {
                        FobjCommon.AddParameters(ref LobjCon, "@report_id", LobjParam[0], SqlDbType.VarChar);
                    }
                    FobjCommon.AddParameters(ref LobjCon, "@line_no", LobjParam[1], SqlDbType.Int);                    
                    FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.VarChar);
                    FobjCommon.Execute(ref LobjCon, ref LdsQuery);
                }
                else //--- Get Header and Details
                {
                    // Default branch: LobjParam[0] is the lock XML and LobjParam[1] the report ID.
                    // Only this branch renames its result sets, to Header, Details and AdvControl.
                    // The three lookups return the tables as Execute filled them.
                    LobjCon.SpName = "backprocdb..get_GLReportSetup";//xmllock, report_id, property_id                    
                    FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[0], SqlDbType.NText);
                    FobjCommon.AddParameters(ref LobjCon, "@report_id", LobjParam[1], SqlDbType.VarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.VarChar);
                    FobjCommon.Execute(ref LobjCon, ref LdsQuery);
                    LsTableNames = new string[] { "Header", "Details", "AdvControl" };
                    LdsQuery = FobjCommon.ReNameLockTable(LdsQuery, LsTableNames);
                }
            }
            catch (Exception LobjException)
            {
                FobjCommon.WriteLog("LoadDlgData()", LobjException.Source.ToString(), LobjException.Message.ToString());
                throw LobjException;
            }
            finally { FobjCommon = null; LobjCon = null; LsTableNames = null; }

            return LdsQuery;
        }

        //Save in XmlFormat
        public DataSet SaveXMLData(BELVANO.WISHDB.DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            // Unlike the load methods, this method leaves FobjCommon in place. The layout of
            // LsXmlData depends on LiMethodID. The format of the status string depends on which
            // execution branch that ID falls into.
            DataSet LdsQuery = null;

            try
            {
                FobjCommon.WriteLog("SaveXMLData()");
                LdsQuery = new DataSet();
                LobjCon.CommandType = CommandType.StoredProcedure;

                switch (LiMethodID)
                {
                    // Case 0 saves the whole setup from three XML documents: data, lock and
                    // transaction log.
                    case 0://Insert                        
                        LobjCon.SpName = "backprocdb..Save_GLReportSetup";//xmldata, xmllock, xmltranslog
                        FobjCommon.AddParameters(ref LobjCon, "@xmldata", LsXmlData[0], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[2], SqlDbType.NText);                        
                        break;
                    case 1://Insert Column                       
                        // Case 1 takes report ID, line number, line type and user ID as strings.
                        // The line number is bound as SmallInt, so it must fit the range -32768 to
                        // 32767.
                        LobjCon.SpName = "backprocdb..gl15q_04";//report_id, line_no, line_type, user_id, property_id
                        FobjCommon.AddParameters(ref LobjCon, "@report_id", LsXmlData[0], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@line_no", LsXmlData[1], SqlDbType.SmallInt);
                        FobjCommon.AddParameters(ref LobjCon, "@line_type", LsXmlData[2], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[3], SqlDbType.VarChar);
                        // Cases 1, 3 and 4 take the property ID from the connection's PropertyId
                        // rather than from LsXmlData.
                        FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.VarChar);
                        break;
                    case 2://Column Setup                       
                        LobjCon.SpName = "backprocdb..Save_GLReportSetupFormula";//xmldata
                        FobjCommon.AddParameters(ref LobjCon, "@xmldata", LsXmlData[0], SqlDbType.NText);                        
                        break;
                    case 3:
                        // Case 3 needs seven entries: report ID, line, numerator line, denominator
                        // line, constant, a line-or-constant flag and user ID. The constant is
                        // bound as Float.
                        LobjCon.SpName = "backprocdb..gl15q_08";//report_id, line_no, line_no_numerator, line_no_denominator, constant_value, line_or_constant, user_id, property_id
                        FobjCommon.AddParameters(ref LobjCon, "@report_id", LsXmlData[0], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@line_no", LsXmlData[1], SqlDbType.SmallInt);
                        FobjCommon.AddParameters(ref LobjCon, "@line_no_numerator", LsXmlData[2], SqlDbType.SmallInt);
                        FobjCommon.AddParameters(ref LobjCon, "@line_no_denominator", LsXmlData[3], SqlDbType.SmallInt);
                        FobjCommon.AddParameters(ref LobjCon, "@constant_value", LsXmlData[4], SqlDbType.Float);
                        FobjCommon.AddParameters(ref LobjCon, "@line_or_constant", LsXmlData[5], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[6], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.VarChar);
                        break;
                    case 4:
                        // Case 4 binds the existing and new report IDs, a description, a creation
                        // date and the creator. LsXmlData[3] must be text that can be read as a
                        // DateTime.
                        LobjCon.SpName = "backprocdb..gl15q_10";//report_id, new_report_id, description, date_created, created_by, property_id
                        FobjCommon.AddParameters(ref LobjCon, "@report_id", LsXmlData[0], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@new_report_id", LsXmlData[1], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@description", LsXmlData[2], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@date_created", LsXmlData[3], SqlDbType.DateTime);
                        FobjCommon.AddParameters(ref LobjCon, "@created_by", LsXmlData[4], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.VarChar);
                        break;

                        #region v1.5

                    case 5:
                        // Case 5 is the only case that takes the property ID from the caller's
                        // array, at LsXmlData[4]. It also sends the sequence number as VarChar.
                        LobjCon.SpName = "backprocdb..gl28q_00"; // Insert Region Group/ Sort Sequence
                        FobjCommon.AddParameters(ref LobjCon, "@report_id", LsXmlData[0], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@region_group", LsXmlData[1], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@sequence_no", LsXmlData[2], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@ws_mode", LsXmlData[3], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@property_id", LsXmlData[4], SqlDbType.VarChar);
                        break;

                    case 6:
                        // Case 6 registers @status_msg as an output, but it falls into the first
                        // execution branch below. As for the other cases there, LsStatusMsg ends
                        // up holding only 'true' or 'false'.
                        LobjCon.SpName = "backprocdb..gl28q_save"; // Save all
                        FobjCommon.AddParameters(ref LobjCon, "@xmldata", LsXmlData[0], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[1], SqlDbType.NText);                        
                        FobjCommon.AddParameters(ref LobjCon, "@status_msg", LsStatusMsg, ParameterDirection.Output, SqlDbType.VarChar);                        
                        break;
                    #endregion
                }
                //Execute
                if (LiMethodID == 1 || LiMethodID == 3 || LiMethodID == 4 || LiMethodID == 5 || LiMethodID == 6)
                {
                    // Cases 1 and 3 to 6 report the return status alone: 0 gives 'true' and
                    // anything else 'false'. Their result sets come back without renaming.
                    FobjCommon.Execute(ref LobjCon, ref LdsQuery);
                    if (LobjCon.ReturnStatus == 0)
                    { LsStatusMsg = "true"; }
                    else { LsStatusMsg = "false"; }
                }
                else
                {
                    // Cases 0 and 2 get two extra output parameters, and their status string is
                    // built from those outputs using the '|' divider.
                    FobjCommon.AddParameters(ref LobjCon, "@return_code", "", ParameterDirection.Output, SqlDbType.VarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@status_msg", LsStatusMsg, ParameterDirection.Output, SqlDbType.VarChar);
                    FobjCommon.Execute(ref LobjCon, ref LdsQuery);
                    // Outputs are read at indexes 1 and 2. A zero return status gives 'true|' plus
                    // output 2. Any other status gives 'false|' plus output 1, '|', and output 2;
                    // for example, outputs 'R' and 'M' on failure yield 'false|R|M'.
                    if (LobjCon.ReturnStatus == 0)
                    { LsStatusMsg = "true" + FcDivider + LobjCon.OutputParameters[2].Value.ToString(); }
                    else
                    {
                        LsStatusMsg = "false" + FcDivider + LobjCon.OutputParameters[1].Value.ToString();
                        LsStatusMsg = LsStatusMsg + FcDivider + LobjCon.OutputParameters[2].Value.ToString();
                    }
                    // Only this branch calls ReNameLockTable, and it passes no table names.
                    LdsQuery = FobjCommon.ReNameLockTable(LdsQuery, null);
                }
            }
            catch (Exception LobjException)
            {
                // The error is logged and rethrown. The finally block only drops the local
                // connection reference and leaves the helper in place.
                FobjCommon.WriteLog("SaveXMLData()", LobjException.Source.ToString(), LobjException.Message.ToString()); throw LobjException;
            }
            finally { LobjCon = null; }

            return LdsQuery;
        }

        //Delete Function.
        public bool DeleteRecord(BELVANO.WISHDB.DBActivity LobjCon, string RecordId, ref string LsStatusMsg)
        {
            // Always returns false, touching neither the database nor LsStatusMsg.
            return false;
        }
    }
}
