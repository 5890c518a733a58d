  /*
   * Builds and runs the stored-procedure calls for GL account codes on a DBActivity that the
   * caller supplies. Each method picks a procedure and its parameters from a method ID or from a
   * '|'-separated key. It then runs the call through the clsCommonFunctions helper and turns the
   * output parameters into status text or returned values. Every method first copies the property
   * ID from the helper's log parameters into FsPropertyID, though some cases take the property
   * from the caller's data instead. Output values are read by position, with index 1 being the
   * first output parameter added. SaveXMLData, LoadBrwData and LoadDlgData set the helper to null
   * in their finally blocks, so an instance serves one such call.
   */
  using System;
using System.Data;
using BELVANO.WISHDB;
using BELVANO.WISHCommonFunction;

namespace BELVANO.GLDAL
{
    public class clsAccountCode : IDAL
    {
        #region Comman Variable Decalaration

        /// <summary>
        /// Shared helper for logging, adding parameters, executing and reading the property ID.
        /// Every method uses it first, so it must still be set when a method is entered.
        /// </summary>
        clsCommonFunctions FobjCommon;
        string FsForm = "";
        /// <summary>
        /// Receives the output parameter collection after LoadDlgData method 1 runs, and starts as
        /// an empty collection.
        /// </summary>
        private DBSQLParameters objparam = new DBSQLParameters();
        /// <summary>
        /// Refreshed from the helper's log parameters at the start of each method, so a value from
        /// an earlier call is never reused.
        /// </summary>
        string FsPropertyID = "";
        /// <summary>
        /// Joins two output values into one status string, and is the same character DeleteRecord
        /// splits its key on.
        /// </summary>
        char FcDivider = '|';

        #endregion
        // End Of Comman Variable Decalaration

        #region Constructor

        public clsAccountCode(object[] LobjLogParam)
        {
            // All database work and logging in this class goes through the helper created here
            // from the caller's log parameters.
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsAccountCode.cs");
        }

        #endregion
        // End Of Constructor

        #region Save

        public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            DataSet LdataSet = null;
            try
            {
                FobjCommon.WriteLog("SaveXMLData()");
                LdataSet = new DataSet();

                LobjCon.CommandType = CommandType.StoredProcedure;

                // Only method 4 sends this property ID; method 3 takes the property from
                // LsXmlData[1] instead.
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

                // LiMethodID picks the procedure and how LsXmlData is read. An ID outside 1 to 4
                // adds no parameters and executes with SpName as the caller left it.
                switch (LiMethodID)
                {
                    // Method 1 needs LsXmlData[0] as the data XML and [1] as the transaction log
                    // XML, and declares two outputs: error code, then return code.
                    case 1:
                        LobjCon.SpName = "backprocdb..glAccCodeBulkData";
                        FobjCommon.AddParameters(ref LobjCon, "@xmlData", LsXmlData[0], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[1], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@return_code", "", ParameterDirection.Output, SqlDbType.VarChar);
                        break;
                    // Method 2 reads the same two XML elements but declares only the error code
                    // output.
                    case 2:
                        LobjCon.SpName = "backprocdb..gl02q_InsUpdAccMasterLink";
                        FobjCommon.AddParameters(ref LobjCon, "@xmlData", LsXmlData[0], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[1], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
                        break;
                    // Method 3 calls the same delete procedure as DeleteRecord, but takes account
                    // number, property and user as array elements 0 to 2 and sends them as
                    // fixed-length character types.
                    case 3:
                        LobjCon.SpName = "backprocdb..gl02q_02_Delete";
                        FobjCommon.AddParameters(ref LobjCon, "@gl_account_no", LsXmlData[0], SqlDbType.NChar);
                        FobjCommon.AddParameters(ref LobjCon, "@property_id", LsXmlData[1], SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[2], SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@return_code", "", ParameterDirection.Output, SqlDbType.VarChar);
                        break;
                    // Method 4 copies into the current property from the property in LsXmlData[0].
                    // Elements 1 to 4 are the creation date, creator, validate flag and overwrite
                    // flag, so the array needs five elements.
                    case 4:
                        LobjCon.SpName = "backprocdb..gl02q_copyglmaster";
                        FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@from_property_id", LsXmlData[0], SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@date_created", LsXmlData[1], SqlDbType.Date);
                        FobjCommon.AddParameters(ref LobjCon, "@created_by", LsXmlData[2], SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@validate", LsXmlData[3], SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@over_write", LsXmlData[4], SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
                        break;
                }

                // Execute fills LdataSet from the procedure's result sets and sets ReturnStatus
                // and OutputParameters, which the status logic below reads.
                FobjCommon.Execute(ref LobjCon,ref LdataSet);

                // For status 1 or 3 the message joins the first two output values: error code E
                // and return code R give "E|R". Any other status returns only the first output
                // value.
                if (LobjCon.ReturnStatus == 1 || LobjCon.ReturnStatus == 3)
                {
                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                    LsStatusMsg = LsStatusMsg + FcDivider.ToString() + LobjCon.OutputParameters[2].Value.ToString();
                }
                else
                {
                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                }
            }
            catch (Exception e)
            {
                FobjCommon.WriteLog("SaveXMLData()", e.Source.ToString(), e.Message.ToString());
                throw e;
            }
            finally
            {
                // Only the local parameter is cleared; the caller's DBActivity reference is
                // unaffected.
                LobjCon = null;
                // With the helper cleared, call this method on a fresh instance; a later call on
                // this object would find the helper null.
                FobjCommon = null;
            }
            return LdataSet;
        }


        #endregion
        // End Of Save

        #region Delete

        public bool DeleteRecord(DBActivity LobjCon, string LsKeys, ref string LStatusMsg)
        {
            bool blnDelStat = false;
            try
            {
                FobjCommon.WriteLog("DeleteRecord()");
                // LsKeys must hold at least three '|'-separated parts: account number, property ID
                // and user ID, as in "1001|P1|U1". Fewer parts throw when indexed below.
                string[] LstrAmbiKey = LsKeys.Split('|');
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..gl02q_02_Delete";

                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

                FobjCommon.AddParameters(ref LobjCon, "@gl_account_no", LstrAmbiKey[0], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LstrAmbiKey[1].ToString(), SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LstrAmbiKey[2].ToString(), SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@return_code", "", ParameterDirection.Output, SqlDbType.VarChar);
                // Executes without a result set; only ReturnStatus and the two outputs are read
                // afterwards.
                FobjCommon.Execute(ref LobjCon);
                // Status 2 reports the error code and return code joined by '|'. Status 0 sets the
                // fixed code error1398. Any other status leaves LStatusMsg as passed in.
                if (LobjCon.ReturnStatus==2)
                {
                    blnDelStat = false;
                    LStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                    LStatusMsg = LStatusMsg + FcDivider.ToString() + LobjCon.OutputParameters[2].Value.ToString();
                }
                else if (LobjCon.ReturnStatus == 0)
                {
                    blnDelStat = false;
                    LStatusMsg = "error1398";                                
                }
            }
            catch (Exception exp){
                throw exp;
            }
            // The flag is false on every path shown, so the status text is what tells outcomes
            // apart.
            return blnDelStat;
        }

        #endregion
        // End Of Delete


        #region Load

        public DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet ldastLoadBrw = null;
            try
            {
                FobjCommon.WriteLog("LoadBrwData()");
                ldastLoadBrw = new DataSet();

                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

                LobjCon.CommandType = CommandType.StoredProcedure;

                // This method never sets LsErrorMsg; only LsErrorCode may change.
                switch (LiMethodID)
                {
                    case 1: //For Browse
                        LobjCon.SpName = "backprocdb..gl02q_LoadAccountMasterBrw";
                        // Method 1 needs LobjParam with 17 elements. Elements 0 to 9 are passed as
                        // objects, while 10 to 16 go through ToString and so must not be null.
                        FobjCommon.AddParameters(ref LobjCon, "@PageIndex", LobjParam[0], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@PageSize", LobjParam[1], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@ConditionField", LobjParam[2], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@PageCondition", LobjParam[3], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@SortCondition", LobjParam[4], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@SortOrder", LobjParam[5], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@user_id", LobjParam[6], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@vo_project", LobjParam[7], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@vo_form", LobjParam[8], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@vo_function", LobjParam[9], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@gl_account_flg", LobjParam[10].ToString(), SqlDbType.NVarChar);
                        // The property comes from the log parameters, not from LobjParam.
                        FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@vo_product", LobjParam[11].ToString(), SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@capability", LobjParam[12].ToString(), SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@module_id", LobjParam[13].ToString(), SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@db_id", LobjParam[14].ToString(), SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@table_id", LobjParam[15].ToString(), SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@PageLoad", LobjParam[16].ToString(), SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.NVarChar);

                        FobjCommon.Execute(ref LobjCon,ref ldastLoadBrw);
                        // In both methods the result is passed through ReNameLockTable before it
                        // is returned.
                        ldastLoadBrw = FobjCommon.ReNameLockTable(ldastLoadBrw);
                        // The error code is read only when Execute left output parameters; index 1
                        // is @errorCode, the one output declared.
                        if (LobjCon.OutputParameters.Count > 0) LsErrorCode = LobjCon.OutputParameters[1].Value.ToString();
                        break;

                    // Method 2 needs two non-null elements: the account flag, and a lock XML
                    // string that is sent only when it is not blank after trimming.
                    case 2: //Bulk Data
                        LobjCon.SpName = "backprocdb..gl02q_LoadAccountCodeBulk";
                        FobjCommon.AddParameters(ref LobjCon, "@gl_account_flg", LobjParam[0].ToString(), SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.NVarChar);
                        if (LobjParam[1].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[1].ToString(), SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.NVarChar);

                        FobjCommon.Execute(ref LobjCon, ref ldastLoadBrw);
                        ldastLoadBrw = FobjCommon.ReNameLockTable(ldastLoadBrw);
                        if (LobjCon.OutputParameters.Count > 0) LsErrorCode = LobjCon.OutputParameters[1].Value.ToString();
                       
                        break;
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            finally
            {
                FobjCommon = null;
            }
            return ldastLoadBrw;
        }

        #endregion
        // End of LoadBrwData


        #region Load Dlg

        public DataSet LoadDlgData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet ldastLoadDlg = null;
            try
            {
                FobjCommon.WriteLog("LoadDlgData()");

                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

                ldastLoadDlg = new DataSet();
                LobjCon.CommandType = CommandType.StoredProcedure;
                // Method 1 expects four non-null elements, since each is converted with ToString:
                // account number, optional lock XML, property ID and account flag.
                switch (LiMethodID)
                {
                    case 1: //For DlgLoad

                        LobjCon.SpName = "backprocdb..gl02q_LoadAccountMasterDlg";
                        FobjCommon.AddParameters(ref LobjCon, "@gl_account_no", LobjParam[0].ToString(), SqlDbType.NVarChar);
                        // Unlike method 2, the property here comes from LobjParam[2], not from the
                        // log parameters.
                        FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjParam[2].ToString(), SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@subledger", "", ParameterDirection.Output, SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@budget", "", ParameterDirection.Output, SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@exists", "", ParameterDirection.Output, SqlDbType.NVarChar);
                        if (LobjParam[1].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[1].ToString(), SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@gl_account_flg", LobjParam[3].ToString(), SqlDbType.NVarChar);

                        FobjCommon.Execute(ref LobjCon, ref ldastLoadDlg);
                        ldastLoadDlg = FobjCommon.ReNameLockTable(ldastLoadDlg);
                        // The collection is kept in objparam. LobjParam is passed by reference, so
                        // the caller sees the overwritten elements below.
                        objparam = LobjCon.OutputParameters;
                        // Elements 0 to 2 are overwritten with output values 1 to 3, which match
                        // the subledger, budget and exists output parameters in the order they were
                        // added.
                        LobjParam[0] = LobjCon.OutputParameters[1].Value;
                        LobjParam[1] = LobjCon.OutputParameters[2].Value;
                        LobjParam[2] = LobjCon.OutputParameters[3].Value;
                      
                        break;

                    case 2: //To get Selected Property For A Glaccount
                        // Method 2 returns the property result for one account, using the property
                        // from the log parameters and an optional lock XML; it reads no output
                        // parameters.
                        LobjCon.SpName = "backprocdb..gl02q_PropertyDetails";
                        FobjCommon.AddParameters(ref LobjCon, "@gl_account_no", LobjParam[0].ToString(), SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.NVarChar);
                        if (LobjParam[1].ToString().Trim() != "") FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[1].ToString(), SqlDbType.NText);
                        FobjCommon.Execute(ref LobjCon, ref ldastLoadDlg);
                        ldastLoadDlg = FobjCommon.ReNameLockTable(ldastLoadDlg);
                        break;
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            finally
            {
                // Cleared as in the other load method, so use a new instance for the next call.
                FobjCommon = null;
            }
            return ldastLoadDlg;
        }
        #endregion
        // End of LoadDlgData

    }

}
