/*
 * Loads and saves accounting-period data through two backprocdb procedures and reports save
 * results as a "true" or "false" flag joined to a message by a pipe. LoadDlgData sends lock XML, a
 * business date and the connection's property id, then names five result tables. SaveXMLData sends
 * seven caller values. On any return status other than 1 it reloads the dialog data by calling
 * LoadDlgData on the same connection. After a save it clears the shared helper and closes the
 * connection, whether the save succeeded or failed. Any number of loads may come before one final
 * save on an instance.
 */
using System;
using System.Data;
using WISHCOMMON = BELVANO.WISHCommonFunction;
using WISHDATABASE = BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    public class clsPeriod : IDAL
    {
        /// <summary>
        /// Joins the success flag to the message, e.g. "true" and "Saved" give "true|Saved".
        /// </summary>
        char FcDivider = '|';        
        /// <summary>
        /// The constructor's DataSet is what the first LoadDlgData hands to Execute. Later loads
        /// reuse whatever the previous load left in this field, and the field itself is returned.
        /// </summary>
        DataSet LdsOutput = null;
        /// <summary>
        /// LoadDlgData leaves this helper in place, which lets SaveXMLData call LoadDlgData for its
        /// reload. SaveXMLData clears it at the end.
        /// </summary>
        WISHCOMMON.clsCommonFunctions FobjCommon = null;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="LobjLogParam"></param>
        public clsPeriod(object[] LobjLogParam)
        {
            LdsOutput = new DataSet();
            FobjCommon = new WISHCOMMON.clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsPeriod.cs");
        }

        #region IDAL Members

        /// <summary>
        /// To Load Dialog data
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="LobjParam"></param>
        /// <param name="LiMethodID"></param>
        /// <param name="LsErrorCode"></param>
        /// <param name="LsErrorMsg"></param>
        /// <returns></returns>
        public DataSet LoadDlgData(WISHDATABASE.DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            string[] LsTables = null;
            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..glPeriodData";

                // LobjParam[0] is the lock XML and LobjParam[1] the business date bound as
                // DateTime, so the array needs at least two entries.
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@date_business",LobjParam[1], SqlDbType.DateTime);
                // The property id here comes from the connection object, not from the log
                // parameters as in the other classes.
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.NVarChar);

                FobjCommon.Execute(ref LobjCon, ref LdsOutput);

                // Five names are handed to ReNameLockTable along with the result set.
                LsTables = new string[5];
                LsTables[0] = "Control";
                LsTables[1] = "Period";
                LsTables[2] = "CurrentYear";
                LsTables[3] = "LastCloseYear";
                LsTables[4] = "LastCloseDate";

                LdsOutput = FobjCommon.ReNameLockTable(LdsOutput, LsTables);
            }
            catch (Exception e)
            {
                FobjCommon.WriteLog("LoadDlgData()", e.Source.ToString(), e.Message.ToString());
                throw e;
            }
            finally
            {
                LobjCon = null;
                LsTables = null;
            }
            return LdsOutput;            
        }

        /// <summary>
        /// To Save XmlData
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="LiMethodID"></param>
        /// <param name="LsXmlData"></param>
        /// <param name="LsStatusMsg"></param>
        /// <returns></returns>
        public DataSet SaveXMLData(WISHDATABASE.DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            DataSet LdsResult = null;
            string[] LsTables = null;
            WISHDATABASE.DBActivity dBActivity = null;

            try
            {
                FobjCommon.WriteLog("SaveXMLData()");
                // Keeps the original reference for the reload and for closing the connection in
                // finally, after LobjCon has been cleared.
                dBActivity = LobjCon;
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..glPeriodSave";

                // LsXmlData needs seven entries: lock XML, date, business date, type, confirm
                // message, user id and property id. Entries 1 and 2 must convert to DateTime.
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@date", LsXmlData[1], SqlDbType.DateTime);
                FobjCommon.AddParameters(ref LobjCon, "@date_business", LsXmlData[2], SqlDbType.DateTime);
                FobjCommon.AddParameters(ref LobjCon, "@type", LsXmlData[3], SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@confirm_msg", LsXmlData[4], SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[5], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LsXmlData[6], SqlDbType.VarChar);
                // The status output is seeded with the caller's current LsStatusMsg.
                FobjCommon.AddParameters(ref LobjCon, "@status_msg", LsStatusMsg, ParameterDirection.Output, SqlDbType.VarChar);

                FobjCommon.Execute(ref LobjCon, ref LdsResult);

                // Return status 1 yields "false|" plus output slot 1, e.g. "false|X", and the lock
                // tables are renamed with no names. No reload happens.
                if (LobjCon.ReturnStatus == 1)
                {
                    LsStatusMsg = "false" + FcDivider + LobjCon.OutputParameters[1].Value.ToString();
                    LdsResult = FobjCommon.ReNameLockTable(LdsResult, null);
                }
                else
                {
                    // The message is read before the reload runs another procedure on the same
                    // connection object.
                    string lsMsg = LobjCon.OutputParameters[1].Value.ToString();
                    object[] LobjParam = new object[2];
                    // Builds LoadDlgData's layout from the save inputs: slot 0 takes the lock XML
                    // from entry 0, and slot 1 takes the business date from entry 2.
                    LobjParam[0] = LsXmlData[0];
                    LobjParam[1] = LsXmlData[2];
                    // LsStatusMsg fills both ref error slots here but is overwritten on the next
                    // line. The caller receives the refreshed period data, not the save result
                    // set.
                    LdsResult = this.LoadDlgData(dBActivity, ref LobjParam, LiMethodID, ref LsStatusMsg, ref LsStatusMsg);
                    LsStatusMsg = "true" + FcDivider + lsMsg;
                }
            }
            catch (Exception e)
            {
                FobjCommon.WriteLog("SaveXMLData()", e.Source.ToString(), e.Message.ToString());
                throw e;
            }
            finally
            {
                FobjCommon = null;
                LobjCon = null;
                LsTables = null;

                // This closes the caller's own connection, because dBActivity is the very object
                // passed in, and it does so on both success and exception paths.
                if (dBActivity != null)
                {
                    dBActivity.CloseConnection();
                }
                dBActivity = null;
            }

            return LdsResult;
        }
        
        /// <summary>
        /// To Delete Record
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="LsBusinessDate"></param>
        /// <param name="StatusMsg"></param>
        /// <returns></returns>
        public bool DeleteRecord(WISHDATABASE.DBActivity LobjCon, string LsBusinessDate, ref string StatusMsg)
        {
            return true;
        }
        /// <summary>
        /// To Load Browse Data
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="LobjParam"></param>
        /// <param name="LiMethodID"></param>
        /// <param name="LsErrorCode"></param>
        /// <param name="LsErrorMsg"></param>
        /// <returns></returns>
        public DataSet LoadBrwData(WISHDATABASE.DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            return null;
        }
        #endregion
    }
}
