/*
 * Saves and loads exchange rate data through backprocdb stored procedures. SaveXMLData chooses
 * among three procedures by LiMethodID, binds entries of the caller's string array by position,
 * executes into a DataSet and renames its lock table. It reports "true" or "false|message" through
 * LsStatusMsg. LoadDlgData reads rates for a date range, currency and display filter, switches to
 * an upload variant on a flag, and names the first table ExchangeRate. Save takes the property id
 * from the input array, while load takes it from the connection. LoadDlgData clears FobjCommon in
 * its finally block, so a fresh instance is needed after a load.
 */
using System;
using System.Data;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    public class clsExchangeRate : IDAL
    {
        #region  VARIABLE DEFINITION
        /// <summary>
        /// Placed between "false" and the procedure's message when SaveXMLData reports a failure.
        /// </summary>
        char FcDivider = '|';
        clsCommonFunctions FobjCommon=null;
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Initializes a new instance of the <see cref="clsExchangeRate"/> class.
        /// </summary>
        /// <param name="LobjLogParam">The LOBJ log param.</param>
        public clsExchangeRate(object[] LobjLogParam)
        {
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsExchangeRate.cs");
             
        }
        #endregion

        #region SAVE
        /// <summary>
        /// Saves the XML data.
        /// </summary>
        /// <param name="LobjCon">The LOBJ connection.</param>
        /// <param name="LiMethodID">The li method ID.</param>
        /// <param name="LsXmlData">The ls XML data.</param>
        /// <param name="LsStatusMsg">The ls status MSG.</param>
        /// <returns></returns>
        public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            DataSet objDataSet = null;
            #region Try
            try
            {

                FobjCommon.WriteLog("SaveXMLData()");

                objDataSet = new DataSet();

                LobjCon.CommandType = CommandType.StoredProcedure;

                string lsPropId =FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

                // An LiMethodID other than 0, 1 or 2 adds no parameters and no procedure name.
                // Execution then proceeds with whatever SpName the connection already holds.
                switch (LiMethodID)
                {
                    // LsXmlData needs three entries: rate XML, lock XML and transaction log XML.
                    // The @status_msg output is bound without an explicit SqlDbType.
                    case 0:

                        LobjCon.SpName = "backprocdb..glExchangeRateSave";

                        
                        FobjCommon.AddParameters(ref LobjCon, "@xmltext", LsXmlData[0], SqlDbType.NText);

                        FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);

                        FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[2], SqlDbType.NText);

                        FobjCommon.AddParameters(ref LobjCon, "@status_msg", LsStatusMsg, ParameterDirection.Output);

                        break;
                    // This case needs nine entries, indices 0 to 8. The dates are bound as
                    // SqlDbType.Date, and the source and target property ids both come from the
                    // array.
                    case 1:

                        LobjCon.SpName = "backprocdb..gl33q_copy";

                        FobjCommon.AddParameters(ref LobjCon, "@start_date", LsXmlData[0], SqlDbType.Date);
                        FobjCommon.AddParameters(ref LobjCon, "@end_date", LsXmlData[1], SqlDbType.Date);

                        FobjCommon.AddParameters(ref LobjCon, "@ws_currncy", LsXmlData[2], SqlDbType.NVarChar);

                        FobjCommon.AddParameters(ref LobjCon, "@ws_show_for", LsXmlData[3], SqlDbType.NVarChar);

                        FobjCommon.AddParameters(ref LobjCon, "@from_property_id", LsXmlData[4], SqlDbType.NVarChar);

                        FobjCommon.AddParameters(ref LobjCon, "@property_id", LsXmlData[5], SqlDbType.NVarChar);

                        FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[6], SqlDbType.NVarChar);

                        FobjCommon.AddParameters(ref LobjCon, "@validate", LsXmlData[7], SqlDbType.NVarChar);

                        FobjCommon.AddParameters(ref LobjCon, "@over_write", LsXmlData[8], SqlDbType.NVarChar);

                        FobjCommon.AddParameters(ref LobjCon, "@errorCode", LsStatusMsg, ParameterDirection.Output);

                        break;
                    // This case reads indices 0, 2, 3 and 4, skipping index 1, so the array needs
                    // at least five entries. It binds two varchar outputs, @status_msg and
                    // @return_code.
                    case 2:

                        LobjCon.SpName = "backprocdb..save_exchange_rate";

                        FobjCommon.AddParameters(ref LobjCon, "@xmltext", LsXmlData[0], SqlDbType.NText);

                        FobjCommon.AddParameters(ref LobjCon, "@property_id", LsXmlData[2], SqlDbType.NVarChar);

                        
                        FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[3], SqlDbType.NText);

                        FobjCommon.AddParameters(ref LobjCon, "@xmlInfo", LsXmlData[4], SqlDbType.NText);

                        
                        FobjCommon.AddParameters(ref LobjCon, "@status_msg", "", ParameterDirection.Output, SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@return_code", "", ParameterDirection.Output, SqlDbType.VarChar);

                        break;
                }
                FobjCommon.Execute(ref LobjCon, ref objDataSet);

                // For every case, a ReturnStatus of 1 produces "false|" plus the second output
                // entry, for example "false|" followed by the procedure's message. Any other
                // status produces "true".
                if (LobjCon.ReturnStatus == 1)
                {

                    LsStatusMsg = "false" + FcDivider + LobjCon.OutputParameters[1].Value.ToString();
                }
                else
                {
                    LsStatusMsg = "true";
                }

                // Lock table renaming is applied to the result of whichever procedure ran, with no
                // table names supplied.
                objDataSet = FobjCommon.ReNameLockTable(objDataSet);

            }
            catch(Exception ex)
            {

                FobjCommon.WriteLog("SaveXMLData()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            #endregion
            return objDataSet;

        }
        #endregion

        #region LOAD 
        /// <summary>
        /// Loads the dlg data.
        /// </summary>
        /// <param name="LobjCon">The LOBJ connection.</param>
        /// <param name="LobjParam">The LOBJ param.</param>
        /// <param name="LiMethodID">The li method ID.</param>
        /// <param name="LsErrorCode">The ls error code.</param>
        /// <param name="LsErrorMsg">The ls error MSG.</param>
        /// <returns></returns>
        public DataSet LoadDlgData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet objData=null;

            String [] saTables = null;
            #region TRY
            try
            {

                FobjCommon.WriteLog("LoadDlgData()");
                                
                objData = new DataSet();

                LobjCon.CommandType = CommandType.StoredProcedure;

                LobjCon.SpName = "backprocdb..glExchangeRateData";

                // LobjParam needs six entries, and index 5 must be non-null. When it equals
                // "ForUpload" after trimming, glExchangeRateData_ForUpload runs with the same
                // parameters in place of glExchangeRateData.
                if (LobjParam[5].ToString().Trim() == "ForUpload")
                    LobjCon.SpName = "backprocdb..glExchangeRateData_ForUpload";


                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[0], SqlDbType.NText);

                FobjCommon.AddParameters(ref LobjCon, "@start_date", LobjParam[1], SqlDbType.DateTime);

                FobjCommon.AddParameters(ref LobjCon, "@end_date", LobjParam[2], SqlDbType.DateTime);

                FobjCommon.AddParameters(ref LobjCon, "@ws_currncy", LobjParam[3], SqlDbType.NVarChar);

                FobjCommon.AddParameters(ref LobjCon, "@ws_show_for", LobjParam[4], SqlDbType.NVarChar);

                // The property id here comes from the connection, whereas SaveXMLData takes it
                // from the caller's array.
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.NVarChar);

                FobjCommon.Execute(ref LobjCon, ref objData);

                // A single name, ExchangeRate, is passed to ReNameLockTable for this load.
                saTables = new String[1];
                saTables[0] = "ExchangeRate";

                objData = FobjCommon.ReNameLockTable(objData, saTables);


            }
            catch (Exception ex)
            {

                FobjCommon.WriteLog("LoadDlgData()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            #endregion
            finally
            {
                FobjCommon = null;
                LobjCon = null;
            }
            return objData;
        }
        /// <summary>
        /// Deletes the record.
        /// </summary>
        /// <param name="LobjCon">The LOBJ connection.</param>
        /// <param name="StatCode">The stat code.</param>
        /// <param name="StatusMsg">The status MSG.</param>
        /// <returns></returns>
        public bool DeleteRecord(DBActivity LobjCon, string StatCode, ref string StatusMsg)
        {
            return true;
        }
        /// <summary>
        /// Loads the BRW data.
        /// </summary>
        /// <param name="LobjCon">The LOBJ connection.</param>
        /// <param name="LobjParam">The LOBJ param.</param>
        /// <param name="LiMethodID">The li method ID.</param>
        /// <param name="LsErrorCode">The ls error code.</param>
        /// <param name="LsErrorMsg">The ls error MSG.</param>
        /// <returns></returns>
        public DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            return null;
        }
        #endregion
    }
}
