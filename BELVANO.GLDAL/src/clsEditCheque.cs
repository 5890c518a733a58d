/*
 * Lists, loads, validates and edits bank cheque entries through stored procedures, taking the
 * property id from the DBActivity's PropertyId. LoadBrwData searches by bank, cheque number range,
 * optional date range and a draft flag. When no bank is given, it also reads one control value and
 * hands it back in LsErrorCode. LoadDlgData fetches one entry with lock XML and names its tables
 * depending on whether a sequence number was given. SaveChequeDetails and Validate each run one
 * procedure and report through LsStatusMsg or a returned status string. Every method that reaches
 * the database sets FobjCommon to null in its finally block, so a new instance is needed for each
 * such call.
 */
using System;
using System.Data;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    public class clsEditCheque : IDAL
    {
        string lsPropertyId = string.Empty;
        /// <summary>
        /// Created in the constructor and cleared in the finally block of each method that uses it.
        /// </summary>
        clsCommonFunctions FobjCommon = null;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="clsEditCheque"/> class.
        /// </summary>
        /// <param name="LobjLogParam">The LOBJ log param.</param>
        public clsEditCheque(object[] LobjLogParam)
        {
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsEditCheque.cs");
        }
        #endregion

        #region SaveChequeDetails
        /// <summary>
        /// Saves the cheque details.
        /// </summary>
        /// <param name="LobjCon">DB connection Object.</param>
        /// <param name="LsStrSaveData">XML String for Cheque Details</param>
        /// <param name="LsStatusMsg">Status Message on a operation</param>
        /// <returns>Boolean value of TRUE or FALSE</returns>
        public bool SaveChequeDetails(DBActivity LobjCon, string LsStrSaveData, ref string LsStatusMsg)
        {
            
            try
            {
                FobjCommon.WriteLog("SaveChequeDetails()");
                // Expects six '|' fields, indices 0 to 5: bank id, bank transaction sequence
                // number, cheque date, cheque number, status and user id. A shorter string throws
                // at the first missing index and is logged and rethrown by the catch.
                string[] Data = LsStrSaveData.Split('|');

                lsPropertyId = LobjCon.PropertyId;

                LobjCon.CommandType = CommandType.StoredProcedure;

                LobjCon.SpName = "backprocdb..glEditCheque";
                
                // These AddParameters calls pass no SqlDbType. The values are normalised through
                // the helper's ToString, except the date, which goes through ToDateFormat.
                FobjCommon.AddParameters(ref LobjCon, "@bank_id", FobjCommon.ToString(Data[0]));

                FobjCommon.AddParameters(ref LobjCon, "@bank_trans_seq_no", FobjCommon.ToString(Data[1]));

                FobjCommon.AddParameters(ref LobjCon, "@cheque_date", FobjCommon.ToDateFormat(Data[2]));

                FobjCommon.AddParameters(ref LobjCon, "@cheque_no", FobjCommon.ToString(Data[3]));

                FobjCommon.AddParameters(ref LobjCon, "@ws_status", FobjCommon.ToString(Data[4]));

                FobjCommon.AddParameters(ref LobjCon, "@user_id", FobjCommon.ToString(Data[5]));

                FobjCommon.AddParameters(ref LobjCon, "@property_id", lsPropertyId);

                // The varchar output @status_msg starts from whatever LsStatusMsg the caller
                // passed in.
                FobjCommon.AddParameters(ref LobjCon, "@status_msg", LsStatusMsg, ParameterDirection.Output, SqlDbType.VarChar);

                FobjCommon.Execute(ref LobjCon);

                // ReturnStatus 1 yields "false|" followed by the second output entry, for example
                // "false|" plus the procedure's message. Any other status yields "true". The
                // method returns true whenever no exception is thrown, so the outcome is carried
                // only by LsStatusMsg.
                if (LobjCon.ReturnStatus == 1)
                {

                    LsStatusMsg = "false|" + LobjCon.OutputParameters[1].Value.ToString();
                }
                else
                {
                    LsStatusMsg = "true";
                }

                return true;
            }
            catch (Exception ex)
            {

                FobjCommon.WriteLog("SaveChequeDetails()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            finally
            {
                FobjCommon = null;
            }

            
        }
        #endregion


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
        public bool DeleteRecord(DBActivity con, string StatCode, ref string StatusMsg)
        {
            return true;
        }
        public DataSet LoadDlgData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {

            DataSet objDataSet = null;
            string[] Tables = null;
            #region Try
            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                objDataSet = new DataSet();

                LobjCon.CommandType = CommandType.StoredProcedure;

                LobjCon.SpName = "backprocdb..get_GLEditCheque";

                // LobjParam must hold at least five entries: lock XML, bank id, the @header_detail
                // value, bank transaction sequence number and cheque number. The last two are
                // bound as Int.
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[0], SqlDbType.NText);

                FobjCommon.AddParameters(ref LobjCon, "@bank_id", LobjParam[1], SqlDbType.NVarChar);

                FobjCommon.AddParameters(ref LobjCon, "@header_detail", LobjParam[2], SqlDbType.NVarChar);

                FobjCommon.AddParameters(ref LobjCon, "@bank_trans_seq_no", LobjParam[3], SqlDbType.Int);

                FobjCommon.AddParameters(ref LobjCon, "@cheque_no", LobjParam[4], SqlDbType.Int);

                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.NVarChar);

                FobjCommon.Execute(ref LobjCon, ref objDataSet);

                // The names given to ReNameLockTable depend on LobjParam[3] being null. Null gives
                // ChequeInfo, Details and secondary_control; any other value gives only Details
                // and secondary_control. An empty string counts as a value here, because no null
                // conversion is done in this method.
                if (LobjParam[3] == null)
                {
                    Tables = new string[]{"ChequeInfo", "Details", "secondary_control"};
                }
                else
                {
                    Tables = new string[] { "Details", "secondary_control" };
                }
                
                objDataSet = FobjCommon.ReNameLockTable(objDataSet, Tables);

            }
            catch (Exception ex)
            {
                FobjCommon.WriteLog("LoadDlgData()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }

            finally
            {
                // Setting the parameter LobjCon to null affects only this method's copy of the
                // reference, not the caller's object.
                LobjCon = null;
                FobjCommon = null;
                Tables = null;
            }
            #endregion
            return objDataSet;
        }
        /// <summary>
        /// Loads the brw data.
        /// </summary>
        /// <param name="LobjCon">The connection object</param>
        /// <param name="LobjParam">The parameter Object</param>
        /// <param name="LiMethodID">The Method Id</param>
        /// <param name="LsErrorCode">The error code</param>
        /// <param name="LsErrorMsg">The error message</param>
        /// <returns>DataSet</returns>
        public DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet objDataSet = null;
            DataSet objDataSet1;
            string strListAutoInc="N";
            #region TRY
            try
            {

                FobjCommon.WriteLog("LoadBrwData()");
                objDataSet = new DataSet();

                // LobjParam is passed by ref, so every entry whose ToString is empty is replaced
                // by null in the caller's array too. For example {"", "100", "200", "", "", "N"}
                // becomes {null, "100", "200", null, null, "N"}. Entries must be non-null on
                // entry, and at least six are needed.
                for (int intCount = 0; intCount < LobjParam.Length; intCount++)
                {
                    if (LobjParam[intCount].ToString() == "") { LobjParam[intCount] = null; }
                }

                LobjCon.CommandType = CommandType.StoredProcedure;

                LobjCon.SpName = "backprocdb..gl24q_00";

                FobjCommon.AddParameters(ref LobjCon, "@bank_id", LobjParam[0], SqlDbType.NVarChar);

                FobjCommon.AddParameters(ref LobjCon, "@cheque_no_from", LobjParam[1], SqlDbType.Int);

                FobjCommon.AddParameters(ref LobjCon, "@cheque_no_to", LobjParam[2], SqlDbType.Int);

                // The date bounds are added only when present. Bank id, both cheque numbers and
                // the draft flag are always bound, possibly as null.
                if (LobjParam[3] != null)
                { FobjCommon.AddParameters(ref LobjCon, "@date_from", LobjParam[3], SqlDbType.DateTime); }

                if (LobjParam[4] != null)
                { FobjCommon.AddParameters(ref LobjCon, "@date_to", LobjParam[4], SqlDbType.DateTime); }

                FobjCommon.AddParameters(ref LobjCon, "@show_drafts", LobjParam[5], SqlDbType.NVarChar);

                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.NVarChar);

                FobjCommon.Execute(ref LobjCon, ref objDataSet);

                // Only when no bank id was given does the method read a control value for the code
                // BNKINS. Its first row's control_value_char is returned in LsErrorCode. If no
                // table or row comes back, LsErrorCode gets the default "N". With a bank id,
                // LsErrorCode keeps the caller's value.
                if (LobjParam[0] == null)
                {
                    
                    objDataSet1 = new DataSet();
                    // The second procedure reuses the connection that has just run. Any parameters
                    // left from the first call are not cleared here.
                    LobjCon.CommandType = CommandType.StoredProcedure;
                    LobjCon.SpName = "sprocdb..gb01q_00";
                    FobjCommon.AddParameters(ref LobjCon, "@control_code", "BNKINS", SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.NVarChar);
                    // This call goes to LobjCon.Execute directly rather than through the helper.
                    // Its data set is read only for the control value and is not merged into the
                    // returned result.
                    LobjCon.Execute(ref objDataSet1);
                    if (objDataSet1.Tables.Count > 0)
                    {
                        if (objDataSet1.Tables[0].Rows.Count > 0)
                        {
                            strListAutoInc = objDataSet1.Tables[0].Rows[0]["control_value_char"].ToString();

                        }

                    }

                    LsErrorCode = strListAutoInc;

                }


            }
            catch (Exception ex)
            {
                FobjCommon.WriteLog("LoadBrwData()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            finally
            {
                FobjCommon = null;
                objDataSet1 = null;
                // CloseConnection runs on success and on failure, so the caller's DBActivity is
                // closed once this method returns.
                if (LobjCon != null)
                {
                    LobjCon.CloseConnection();
                }
            }
            #endregion
            return objDataSet;


        }

        public string Validate(DBActivity LobjCon, string StrTranDate)
        {
            string ReturnStatus = null;

            #region TRY
            try
            {

                FobjCommon.WriteLog("Validate()");

                LobjCon.CommandType = CommandType.StoredProcedure;

                LobjCon.SpName = "backprocdb..gl20q_02";

                // StrTranDate is bound as a string with SqlDbType.DateTime.
                FobjCommon.AddParameters(ref LobjCon, "@trans_date", StrTranDate, SqlDbType.DateTime);

                FobjCommon.AddParameters(ref LobjCon, "@ws_cont_year", "", ParameterDirection.Output, SqlDbType.NVarChar);

                FobjCommon.AddParameters(ref LobjCon, "@ws_cur_year", 0, ParameterDirection.Output, SqlDbType.Int);

                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.NVarChar);

                FobjCommon.Execute(ref LobjCon);

                ReturnStatus = LobjCon.ReturnStatus.ToString();

            }
            catch(Exception ex)
            {

                FobjCommon.WriteLog("Validate()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            finally
            {
                LobjCon = null;
                FobjCommon = null;
            }
            #endregion
            return ReturnStatus;

        }
    }
}
