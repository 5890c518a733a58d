/*
 * Data access for the GL statement of income screen, following the same binding pattern as the
 * report setup class. Each method puts stored procedure parameters on a DBActivity through
 * clsCommonFunctions, executes it and returns the DataSet. LoadBrwData pages the list. LoadDlgData
 * fetches either a statement's header, details and formula or a financial period. SaveXMLData
 * sends three XML documents to a single save procedure. Both load methods null out FobjCommon when
 * they finish, so each instance handles one load and nothing after it.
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
    public class clsStatementOfIncome : IDAL
    {
        /// <summary>
        /// Shared helper, cleared in the finally blocks of both load methods.
        /// </summary>
        clsCommonFunctions FobjCommon;
        string FsPropertyID;
        /// <summary>
        /// Divider between the fields of the status string that SaveXMLData returns.
        /// </summary>
        char FcDivider = '|';

        //Constructor
        public clsStatementOfIncome(object[] LobjLogParam)
        {
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsStatementOfIncome.cs");
        }

        //Load BrowsePanel Data
        public DataSet LoadBrwData(BELVANO.WISHDB.DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            // LobjParam[0..5] hold page index, page size, condition field, page condition, sort
            // field and sort direction, in that binding order. The property ID comes from the
            // helper's log parameters.
            DataSet LdsQuery = null;
            string[] LsTableNames = null;

            try
            {
                FobjCommon.WriteLog("LoadBrwData()");
                LdsQuery = new DataSet();
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..brw_GLStatementOfIncome";//pageindex, pagesize, conditionfield, pagecondition, sortexpression, sortdirection, property_id
                FobjCommon.AddParameters(ref LobjCon, "@pageindex", LobjParam[0], SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@pagesize", LobjParam[1], SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@conditionfield", LobjParam[2], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@pagecondition", LobjParam[3], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@sortcondition", LobjParam[4], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@sortorder", LobjParam[5], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.NVarChar);
                FobjCommon.Execute(ref LobjCon, ref LdsQuery);
                // Five result sets are named by position: page rows, total count, Header, Details
                // and Formula.
                LsTableNames = new string[] { "Resultset", "TotalNoOfRecord", "Header", "Details", "Formula" };
                LdsQuery = FobjCommon.ReNameLockTable(LdsQuery, LsTableNames);
            }
            catch (Exception LobjException)
            {
                FobjCommon.WriteLog("LoadBrwData()", LobjException.Source.ToString(), LobjException.Message.ToString());
                throw LobjException;
            }
            finally { FobjCommon = null; LobjCon = null; LsTableNames = null; }

            return LdsQuery;
        }

        //Load DialogPanel Data
        public DataSet LoadDlgData(BELVANO.WISHDB.DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            // LiMethodID 0 loads a statement for editing. Every other value runs the
            // financial-period lookup.
            DataSet LdsQuery = null;
            string[] LsTableNames = null;

            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                LdsQuery = new DataSet();
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
                LobjCon.CommandType = CommandType.StoredProcedure;
                if (LiMethodID == 0) //--- Get Header and Details
                {
                    // LobjParam[0] is the lock XML and LobjParam[1] the report ID. The returned
                    // tables are then renamed Header, Details and Formula.
                    LobjCon.SpName = "backprocdb..get_GLStatementOfIncome";//xmllock, report_id, property_id                    
                    FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[0], SqlDbType.NText);
                    FobjCommon.AddParameters(ref LobjCon, "@report_id", LobjParam[1], SqlDbType.VarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.VarChar);
                    FobjCommon.Execute(ref LobjCon, ref LdsQuery);
                    LsTableNames = new string[] { "Header", "Details", "Formula" };
                    LdsQuery = FobjCommon.ReNameLockTable(LdsQuery, LsTableNames);
                }
                else // Get Financial Period
                {
                    // Here LobjParam[0] and [1] are the period and year numbers, bound as Int. The
                    // result keeps the table names Execute gave it.
                    LobjCon.SpName = "backprocdb..gl50q_02";//period_no, year_no, property_id
                    FobjCommon.AddParameters(ref LobjCon, "@period_no", LobjParam[0], SqlDbType.Int);
                    FobjCommon.AddParameters(ref LobjCon, "@year_no", LobjParam[1], SqlDbType.Int);
                    FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.VarChar);
                    FobjCommon.Execute(ref LobjCon, ref LdsQuery);                    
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
            // Every call runs the same save procedure, whatever LiMethodID is. LsXmlData[0..2]
            // supply the data, lock and transaction-log XML.
            DataSet LdsQuery = null;

            try
            {
                FobjCommon.WriteLog("SaveXMLData()");
                LdsQuery = new DataSet();
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..Save_GLStatementOfIncome";//xmldata, xmllock, xmltranslog                
                FobjCommon.AddParameters(ref LobjCon, "@xmldata", LsXmlData[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[2], SqlDbType.NText);
                // The two output parameters are added after the inputs, and their values are read
                // back by index below.
                FobjCommon.AddParameters(ref LobjCon, "@return_code", "", ParameterDirection.Output, SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@status_msg", LsStatusMsg, ParameterDirection.Output, SqlDbType.VarChar);                
                FobjCommon.Execute(ref LobjCon,ref LdsQuery );
                // Only a return status of exactly 1 counts as failure, giving 'false|' plus
                // outputs 1 and 2. A status of 0 or any other value gives 'true|' plus output 2.
                // For example, status 1 with outputs 'R' and 'M' yields 'false|R|M', while status
                // 0 yields 'true|M'.
                if (LobjCon.ReturnStatus == 1)
                {
                    LsStatusMsg = "false" + FcDivider + LobjCon.OutputParameters[1].Value.ToString();
                    LsStatusMsg = LsStatusMsg + FcDivider + LobjCon.OutputParameters[2].Value.ToString();
                }
                else { LsStatusMsg = "true" + FcDivider + LobjCon.OutputParameters[2].Value.ToString(); }
                // ReNameLockTable is called with no table names before the set is returned.
                LdsQuery = FobjCommon.ReNameLockTable(LdsQuery, null);
            }
            catch (Exception LobjException)
            {
                FobjCommon.WriteLog("SaveXMLData()", LobjException.Source.ToString(), LobjException.Message.ToString()); throw LobjException;
            }
            finally { LobjCon = null; }

            return LdsQuery;
        }

        //Delete Function.
        public bool DeleteRecord(BELVANO.WISHDB.DBActivity LobjCon, string RecordId, ref string LsStatusMsg)
        {
            // Deletion is not offered here; the method returns false without calling the database.
            return false;
        }
    }
}
