/*
 * Turns '|'-delimited strings and parameter arrays from the caller into stored procedure calls in
 * backprocdb, and hands results back through the return value, ref strings or a DataSet. Each
 * method sets CommandType to StoredProcedure, binds parameters through the shared
 * clsCommonFunctions helper, sets SpName and executes on the DBActivity it was given. After
 * execution it reads OutputParameters from that same object. The property id is not passed in by
 * the caller; it comes from the helper's LogParameters indexed by LogEntryParam.PropertyID.
 * LoadDlgData picks one of two procedures from a flag in its parameter array, and only one of
 * those results gets its lock table renamed.
 */
using System;
using System.Data;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    public class clsCostMaintenance:IDAL
    {
        /// <summary>
        /// Created once in the constructor and used for logging, parameter binding and execution by
        /// every method here that reaches the database.
        /// </summary>
        private clsCommonFunctions FobjCommon;
        private clsCommon FobjLog;
        string FsForm, FsUserID, FsPropertyID, FsModuleID, FsProductID;
        #region constructors
        /// <summary>
        /// The caller's log parameter array goes straight into the helper, together with a fixed
        /// file label, so LogParameters below reflects what was passed here.
        /// </summary>
        public clsCostMaintenance(object[] LobjLogParam)
        {
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsCostMaintenance.cs");
        }
        #endregion

        #region Methods to save Information
        /// <summary>
        /// save xml data
        /// </summary>
        /// <param name="LobjCon">DBActivity</param>
        /// <param name="LiMethodID">Method to execute</param>
        /// <param name="LsXmlData">XML Data</param>
        /// <param name="LiRowCount">Row Count</param>
        /// <param name="LsMode">Mode of Save</param>
        /// <param name="LsStatusMsg">Output Message</param>
        /// <returns>Output result of the Method</returns>
        public bool SaveXMLData(DBActivity LobjCon, int LiMethodID, string LsXmlData, int LiRowCount, string LsMode, ref string LsStatusMsg)
        {
            bool LbStatus;
            string[] LsaXMLData = new string[4];
            int LiRet = 0;
            string LsStatcode = "";
            DBSQLParameters parameters = new DBSQLParameters();
            try
            {
                FobjCommon.WriteLog("SaveXMLData()");
                // Expects at least five '|' fields in this order: XML data, allocation basis,
                // allocation id, transaction log XML and user id. For example "x|B|A1|log|u1"
                // splits into entries 0 to 4. With fewer fields, the first missing index throws
                // IndexOutOfRangeException, and the catch rethrows it.
                LsaXMLData = LsXmlData.Split('|');
                LobjCon.CommandType = CommandType.StoredProcedure;

                FobjCommon.AddParameters(ref LobjCon, "@xmlData", LsaXMLData[0], SqlDbType.NText);
                // The row count is converted to text, though it is bound with SqlDbType.Int.
                FobjCommon.AddParameters(ref LobjCon, "@rowcount", LiRowCount.ToString(), SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@allocate_basis", LsaXMLData[1], SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@gl_allocate_id", LsaXMLData[2], SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsaXMLData[3], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LsaXMLData[4], SqlDbType.Char);
                // @errorCode is bound as an output parameter starting from an empty string. Its
                // value is read back after execution through OutputParameters.
                FobjCommon.AddParameters(ref LobjCon, "@errorCode", LsStatcode, ParameterDirection.Output, SqlDbType.Char);

               
                LobjCon.SpName = "backprocdb..glAcc_Stat_Validate";
                // LbStatus keeps the value Execute returns and becomes the method's result. The
                // procedure's own return status is read separately just below.
                LbStatus = FobjCommon.Execute(ref LobjCon);
                // Whatever ReturnStatus is, LsStatusMsg is filled from the second entry of
                // OutputParameters.
                if (LobjCon.ReturnStatus == 1)
                {
                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                }
                else
                {
                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                }
                // The result is the value returned by Execute; a failure status reported by the
                // procedure comes back with the message in LsStatusMsg.
                return LbStatus;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// save xml data
        /// </summary>
        /// <param name="LobjCon">DBActivity</param>
        /// <param name="LiMethodID">Method to execute</param>
        /// <param name="LsXmlData">XML Data</param>
        /// <param name="LsStatusMsg">Output Message</param>
        /// <returns>Output result of the Method</returns>
        public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {

            return null;
        }
        #endregion

        #region Methods to delete Information
        /// <summary>
        /// delete xml data
        /// </summary>
        /// <param name="LobjCon">DBActivity</param>
        /// <param name="LsXmlData">Xml Data</param>
        /// <param name="LsStatusMsg">Output Message</param>
        /// <returns>Output result of the Method</returns>
        public bool DeleteRecord(DBActivity LobjCon, string LsXmlData, ref string LsStatusMsg)
        {
            bool LbStatus;
            string[] LsaXmlData = new string[2];
            int LiRet = 0;
            string LsStatcode = "";
            DBSQLParameters parameters = new DBSQLParameters();
            try
            {
                FobjCommon.WriteLog("DeleteRecord()");
                // Expects three '|' fields: allocation id, account number and user id. For
                // "A1||u1" the middle entry is empty, so the @gl_account_no parameter is not added
                // at all, and only the other parameters reach gl32q_DeleteData.
                LsaXmlData = LsXmlData.Split('|');
                LobjCon.CommandType = CommandType.StoredProcedure;
                // The property id is taken from the helper's log parameters, not from the
                // connection as the other classes do. It is stored in FsPropertyID.
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
                FobjCommon.AddParameters(ref LobjCon, "@gl_allocate_id", LsaXmlData[0], SqlDbType.Char);
                // The account number is trimmed only for this check; when non-blank it is bound
                // untrimmed.
                if(LsaXmlData[1].ToString().Trim()!="")
                FobjCommon.AddParameters(ref LobjCon, "@gl_account_no",LsaXmlData[1], SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LsaXmlData[2], SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);




                LobjCon.SpName = "backprocdb..gl32q_DeleteData";
                LbStatus = FobjCommon.Execute(ref LobjCon);
                // Both outcomes copy the second OutputParameters entry into LsStatusMsg. The bool
                // returned below is Execute's result.
                if (LobjCon.ReturnStatus == 1)
                {
                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                }
                else
                {
                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                }
            }
            catch (Exception ex)
            {
                LbStatus = false;
                throw ex;
            }

            return LbStatus;
        }
        #endregion

        #region Methods to Retrieve Information
        /// <summary>
        /// Loads Brw Data
        /// </summary>
        /// <param name="LobjCon">DBActivity</param>
        /// <param name="LobjParam">Method Parameters</param>
        /// <param name="LiMethodID">Method To Execute</param>
        /// <param name="LsErrorCode">Error Code</param>
        /// <param name="LsErrorMsg">Error Message</param>
        /// <returns>Dataset</returns>
        public DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            FobjCommon.WriteLog("LoadBrwData()");
            return null;
        }
        /// <summary>
        /// Loads Dlg Data
        /// </summary>
        /// <param name="LobjCon">DBActivity</param>
        /// <param name="LobjParam">Method Parameters</param>
        /// <param name="LiMethodID">Method To Execute</param>
        /// <param name="LsErrorCode">Error Code</param>
        /// <param name="LsErrorMsg">Error Message</param>
        /// <returns>Dataset</returns>
        public DataSet LoadDlgData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet dsGeneral = null;
            try
            {

                FobjCommon.WriteLog("LoadDlgData()");
                DBSQLParameters parameters = new DBSQLParameters();
                dsGeneral = new DataSet();
                LobjCon.CommandType = CommandType.StoredProcedure;
                // @property_id is bound before the branch, so both procedures receive it.
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString(), SqlDbType.NVarChar);

                // LobjParam[3] selects the procedure. "R" runs gl32q_01 using index 2 as account
                // id and index 1 as department id; any other value runs gl32q_LoadData with the
                // department at index 0 and optional lock XML at index 4. ToString is called on
                // each entry read, so those entries must not be null.
                if (LobjParam[3].ToString() == "R")
                {

                    LobjCon.SpName = "backprocdb..gl32q_01";
                    // An empty string is turned into null before binding. For example,
                    // LobjParam[2] = "" passes null for @acct_id, and "4000" passes "4000".
                    FobjCommon.AddParameters(ref LobjCon, "@acct_id", LobjParam[2].ToString() == "" ? null : LobjParam[2].ToString(), SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@dept_id", LobjParam[1].ToString() == "" ? null : LobjParam[1].ToString(), SqlDbType.NVarChar);
                    FobjCommon.Execute(ref LobjCon, ref dsGeneral);
                }
                else
                {

                    LobjCon.SpName = "backprocdb..gl32q_LoadData";
                    FobjCommon.AddParameters(ref LobjCon, "@dept_id", LobjParam[0].ToString(), SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@program_id", 20, SqlDbType.Int);
                    FobjCommon.AddParameters(ref LobjCon, "@errorcode", "", ParameterDirection.Output, SqlDbType.NChar);
                    // @xmllock is added only when LobjParam[4] is non-blank after trimming;
                    // otherwise the parameter is left out.
                    if (LobjParam[4].ToString().Trim() != "")
                        FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[4], SqlDbType.NText);
                    FobjCommon.Execute(ref LobjCon, ref dsGeneral);
                    // Lock table renaming happens only in this branch; the gl32q_01 result keeps
                    // the table names it came back with.
                    dsGeneral = FobjCommon.ReNameLockTable(dsGeneral);
                    // LsErrorCode is set from the second output entry only on this path; in the
                    // "R" branch it keeps the caller's value.
                    LsErrorCode = LobjCon.OutputParameters[1].Value.ToString();
                    // The parameter collection is disposed after the error code has been copied
                    // out, and only when it holds parameters.
                    if (LobjCon.Parameters.Count > 0)
                        LobjCon.Parameters.Dispose();
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }


            return dsGeneral;
        }

        #endregion
    }
}
