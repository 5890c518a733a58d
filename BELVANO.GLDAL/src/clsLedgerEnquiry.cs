/*
 * Runs a paged ledger enquiry through a stored procedure. LoadBrwData maps a positional object
 * array onto procedure parameters, executes through the shared clsCommonFunctions helper, reads an
 * error code, then names the returned result sets in the order the procedure yields them. The
 * helper is built once in the constructor and nothing in this class clears it, so one instance can
 * serve repeated loads. The other interface members return fixed values and never touch the
 * connection.
 */
using System;
using System.Data;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    /// <summary>
    /// Paged ledger enquiry. Only the array-based LoadBrwData reaches the database.
    /// </summary>
    public class clsLedgerEnquiry : IDAL
    {
        #region instances variable
  
        /// <summary>
        /// Shared helper for logging, adding parameters, executing and renaming tables; every
        /// database step in LoadBrwData goes through it.
        /// </summary>
        private clsCommonFunctions FobjCommon;
        #endregion
        public clsLedgerEnquiry(Object[] LobjLogParam)
        {
            this.FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsLedgerEnquiry.cs");
        }
        #region Interface Method

       /// <summary>
       /// Returns null rather than an empty DataSet, so a caller must check for null before reading
       /// tables.
       /// </summary>
       public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            return null;
        }
        
        /// <summary>
        /// Always reports failure and never uses the connection or key.
        /// </summary>
        public Boolean DeleteRecord(DBActivity con, string Key, ref string StatusMsg)
        {
            Boolean result = false;
            return result;
        }

        /// <summary>
        /// Returns null for any keys.
        /// </summary>
        public DataSet LoadDlgData(DBActivity con, string keys, ref string StatusMsg)
        {
            return null;
        }

        /// <summary>
        /// Unlike the other stubs this returns a new empty DataSet, so Tables is empty rather than
        /// null.
        /// </summary>
        public DataSet LoadBrwData(DBActivity con, ref string StatusMsg)
        {
            DataSet result = new DataSet();
            return result;
        }

        /// <summary>
        /// Slots 0 to 15 are read on every call, so LobjParam needs at least 16 items or this
        /// throws IndexOutOfRange before anything executes.
        /// </summary>
        public DataSet LoadBrwData(DBActivity LobjCon, ref Object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet LdsResult = null;
            string[] LsTableNames = null;
            try
            {
                FobjCommon.WriteLog("LoadBrwData()");
                LdsResult = new DataSet();
                // The command type and procedure name are set on the connection first; the
                // helper's Execute runs whatever SpName holds together with the parameters added
                // since.
                LobjCon.CommandType = CommandType.StoredProcedure;

                LobjCon.SpName = "backprocdb..gl36q_LoadLedgerInquiry_w";
                FobjCommon.AddParameters(ref LobjCon, "@pageindex", LobjParam[0], SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@pagesize", LobjParam[1], SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@conditionfield", LobjParam[2], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@pagecondition", LobjParam[3], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@sortcondition", LobjParam[4], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@sortorder", LobjParam[5], SqlDbType.NVarChar);
                // Slot 6 is always sent and is read again after Execute to choose the table names,
                // so it must be non-null even when blank.
                FobjCommon.AddParameters(ref LobjCon, "@gl_account_no", LobjParam[6], SqlDbType.Char);
                // Optional filters in slots 7, 8, 9, 10 and 12 are sent only when non-blank, so
                // the procedure's own defaults apply. Each slot must still be non-null, because
                // ToString is called on it.
                if (LobjParam[7].ToString().Trim()!="")
                    FobjCommon.AddParameters(ref LobjCon, "@start_date", LobjParam[7], SqlDbType.DateTime);
                if (LobjParam[8].ToString().Trim() != "")
                    FobjCommon.AddParameters(ref LobjCon, "@end_date", LobjParam[8], SqlDbType.DateTime);
                if (LobjParam[9].ToString().Trim() != "")
                    FobjCommon.AddParameters(ref LobjCon, "@sub_ledger", LobjParam[9], SqlDbType.Char);
                if (LobjParam[10].ToString().Trim() != "")
                    FobjCommon.AddParameters(ref LobjCon, "@sub_main", LobjParam[10], SqlDbType.Char);
              
                // Property, show-by, access flag and user id are sent as given, blank or not,
                // unlike the optional filters around them.
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjParam[11], SqlDbType.NVarChar);
                if (LobjParam[12].ToString().Trim() != "")
                    FobjCommon.AddParameters(ref LobjCon, "@source_id", LobjParam[12], SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@ws_show_by", LobjParam[13], SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@access_flag", LobjParam[14], SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LobjParam[15], SqlDbType.NVarChar);
                // The extended fields in slots 16 to 23 are sent only for longer arrays, so such
                // an array must hold at least 24 items.
                if (LobjParam.Length > 16)
                {
                    FobjCommon.AddParameters(ref LobjCon, "@gl_account_name", LobjParam[16], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@sub_ledger_name", LobjParam[17], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@add_log", LobjParam[18], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@action_taken", LobjParam[19], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@action_remarks", LobjParam[20], SqlDbType.NVarChar);      
                    FobjCommon.AddParameters(ref LobjCon, "@acct_code", LobjParam[21], SqlDbType.NVarChar);      
                    FobjCommon.AddParameters(ref LobjCon, "@dept_code", LobjParam[22], SqlDbType.NVarChar);    
                    FobjCommon.AddParameters(ref LobjCon, "@account_group", LobjParam[23], SqlDbType.NVarChar);         
                }
                // The output parameter is added last and read back after Execute by position in
                // OutputParameters, so adding another output parameter can shift that index.
                FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
                FobjCommon.Execute(ref LobjCon, ref LdsResult);
                // The error code is taken only when the return status is 1, and is left untouched
                // otherwise.
                if (LobjCon.ReturnStatus == 1)
                {
                    LsErrorCode = LobjCon.OutputParameters[1].Value.ToString();
                }
                // Seven slots are always made; in the shorter naming branch the last slot stays
                // null.
                LsTableNames = new string[7] ;
                // Slots 21 to 23 are read only from the longer arrays that hold them. When any
                // account-type filter is set, the procedure returns an extra leading ValidAcct set,
                // which moves every later name up by one.
                if (LobjParam[6].ToString() != "" || (LobjParam.Length > 16 && (LobjParam[21].ToString() != "" || LobjParam[22].ToString() != "" || LobjParam[23].ToString() != "")))
                {
                    // Example: slot 6 holding "1000" takes this branch, so the first returned set
                    // is named ValidAcct and the ledger rows become LedgerInqDet in the second
                    // position.
                    LsTableNames[0] = "ValidAcct";
                    LsTableNames[1] = "LedgerInqDet";
                    LsTableNames[2] = "NoOfRecord";
                    LsTableNames[3] = "StartDate";
                    LsTableNames[4] = "FetchDrCr";
                    LsTableNames[5] = "FetchDCAmt";
                    LsTableNames[6] = "UserAccess";
                }
                else
                {
                    // Example: a 16-item array with slot 6 blank skips the extended check
                    // entirely, so the ledger rows come first as LedgerInqDet and only six names
                    // are used.
                    LsTableNames[0] = "LedgerInqDet";
                    LsTableNames[1] = "NoOfRecord";
                    LsTableNames[2] = "StartDate";
                    LsTableNames[3] = "FetchDrCr";
                    LsTableNames[4] = "FetchDCAmt";
                    LsTableNames[5] = "UserAccess";
                }                
                // Renaming runs after the error code is read, so on return status 1 the result
                // sets are still named before being returned.
                LdsResult = FobjCommon.ReNameLockTable(LdsResult, LsTableNames);
                
            }
            catch (System.Exception objException)
            {
                // The failure is logged with its source and message and then rethrown, so no
                // DataSet is returned and LsErrorCode keeps whatever value it had before.
                FobjCommon.WriteLog("LoadBrwData()", objException.Source.ToString(), objException.Message.ToString());
                throw (objException);
            }
            finally
            {
            }
            return LdsResult;
        }
        
        public DataSet LoadDlgData(DBActivity LobjCon, ref Object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
          // Returns null whatever the method id or parameters.
          return null;
        }

        #endregion
     }
}
