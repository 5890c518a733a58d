/*
 * Reads and saves mark-control-account data for the current property through two stored procedures
 * in backprocdb, using the shared clsCommonFunctions helper for logging, parameter binding and
 * execution. LoadDlgData sends the caller's lock XML and the property id from the log parameters,
 * then names the single result table MarkControlAccount. SaveXMLData sends data, lock and
 * transaction-log XML with the user id, and copies an output value into the status message when
 * the return status is 1. LoadDlgData clears the helper when it finishes, so it has to be the last
 * call made on an instance.
 */
using System;
using System.Data;
using WISHCOMMON = BELVANO.WISHCommonFunction;
using WISHDATABASE = BELVANO.WISHDB;
namespace BELVANO.GLDAL
{
    public class clsMarkControlAccount:IDAL
    {
        /// <summary>
        /// Created once in the constructor and used by both working methods for logging, parameter
        /// binding, execution and reading LogParameters; LoadDlgData sets it to null.
        /// </summary>
        private WISHCOMMON.clsCommonFunctions FobjCommon;
        /// <summary>
        /// Reset from the log parameters at the start of each load or save, so it follows the
        /// current log context rather than a value fixed at construction.
        /// </summary>
        private string FsPropertyID;
        char FcDivider = '|';

        /// <summary>
        /// Constructor to Initialise Parameters
        /// </summary>
        /// <param name="LobjLogParam"></param>
        public clsMarkControlAccount(object[] LobjLogParam)
        {
            // This is the only place the helper is created, so once LoadDlgData clears it this
            // instance cannot log or run procedures again.
            FobjCommon = new WISHCOMMON.clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsMarkControlAccount.cs");
        }

        #region IDAL Members

        /// <summary>
        /// Function to load browser data based on the method name.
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

        /// <summary>
        /// Function to load Dialog data based on the method name.
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="LobjParam"></param>
        /// <param name="LiMethodID"></param>
        /// <param name="LsErrorCode"></param>
        /// <param name="LsErrorMsg"></param>
        /// <returns></returns>
        public DataSet LoadDlgData(WISHDATABASE.DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet LdsDBDetails = null;
            string[] lsTables = null;
            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                LdsDBDetails = new DataSet();

                // ToString is called on the PropertyID slot, so a null entry there throws before
                // any procedure runs.
                FsPropertyID = FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.PropertyID].ToString();

                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..get_GLMarkControlAccount";

                // Only slot 2 of LobjParam is read, so the caller must pass at least three
                // entries.
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[2], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);

                FobjCommon.Execute(ref LobjCon, ref LdsDBDetails);

                lsTables = new string[1];
                lsTables[0] = "MarkControlAccount";

                // The returned data set replaces the raw Execute result, and that is what the
                // caller receives.
                LdsDBDetails = FobjCommon.ReNameLockTable(LdsDBDetails, lsTables);
            }
            catch (Exception e)
            {
                FobjCommon.WriteLog("LoadDlgData()", e.Source.ToString(), e.Message.ToString());
                throw e;
            }
            finally
            {
                // This runs on success and failure alike. LobjCon is a by-value parameter, so
                // clearing it leaves the caller's connection object untouched.
                FobjCommon = null;
                LobjCon = null;
                lsTables = null;
            }
            return LdsDBDetails;
        }

        /// <summary>
        /// Function to Save data based on the method name.
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="LiMethodID"></param>
        /// <param name="LsXmlData"></param>
        /// <param name="LsStatusMsg"></param>
        /// <returns></returns>
        public DataSet SaveXMLData(WISHDATABASE.DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            DataSet LdsResult = null;
            try
            {
                FobjCommon.WriteLog("SaveXMLData()");
                LdsResult = new DataSet();

                FsPropertyID = FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.PropertyID].ToString();

                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..GLMarkControlAccount";

                // LsXmlData must hold at least four entries in this order: data XML, lock XML,
                // transaction-log XML and user id.
                FobjCommon.AddParameters(ref LobjCon, "@xmlData", LsXmlData[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[2], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[3], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
                FobjCommon.Execute(ref LobjCon, ref LdsResult);

                // With ReturnStatus 1 the status message becomes output slot 1, the error code.
                // With any other status LsStatusMsg keeps whatever the caller passed in.
                if (LobjCon.ReturnStatus == 1)
                {
                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                }

                LdsResult = FobjCommon.ReNameLockTable(LdsResult, null);
                
            }
            catch (Exception e)
            {
                FobjCommon.WriteLog("SaveXMLData()", e.Source.ToString(), e.Message.ToString());
                throw e;
            }
            finally
            {
                // The helper is kept here, unlike in LoadDlgData, so saves can repeat as long as
                // LoadDlgData has not yet run on this instance.
                LobjCon = null;
            }

            return LdsResult;
        }

        /// <summary>
        /// Function to delete data based on the primary key.
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="RecordId"></param>
        /// <param name="LsStatusMsg"></param>
        /// <returns></returns>
        public bool DeleteRecord(WISHDATABASE.DBActivity LobjCon, string RecordId, ref string LsStatusMsg)
        {
            return false;
        }

        #endregion
    }
}
