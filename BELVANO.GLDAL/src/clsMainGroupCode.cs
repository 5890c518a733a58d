/*
 * Reads and saves main group codes for the property found in the log parameters. LoadDlgData
 * fetches them with get_GLMainGroupCode and names the result table "MainGroupCode", and
 * SaveXMLData writes the caller's XML through glMainGroupCode and reports a failure through an
 * error-code output. Both bind the property id from LogParameters rather than from the caller's
 * arrays. LoadDlgData nulls FobjCommon when it finishes, so a save on the same instance afterwards
 * fails, while LoadBrwData and DeleteRecord do no database work.
 */
using System;
using System.Data;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    public class clsMainGroupCode : IDAL
    {
        #region instances variable

        /// <summary>
        /// Helper for logging and parameter binding, set in the constructor and nulled at the end
        /// of LoadDlgData.
        /// </summary>
        private clsCommonFunctions FobjCommon;
        /// <summary>
        /// Property id read from the log parameters at the start of each call and bound as Char to
        /// both procedures.
        /// </summary>
        private string FsPropertyID;
        private char FcDivider = '|';
        #endregion
        public clsMainGroupCode(Object[] LobjLogParam)
        {
            this.FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsMainGroupCode.cs");
        }
        #region Interface Method
        /// <summary>
        /// Returns null without calling the database.
        /// </summary>
        public DataSet LoadBrwData(DBActivity LobjCon, ref Object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            return null;
        }
        /// <summary>
        /// Only LobjParam[0], the lock XML, is read, and LiMethodID and the error refs are ignored.
        /// </summary>
        public DataSet LoadDlgData(DBActivity LobjCon, ref Object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet LdsResult = null;
            string[] LsTableNames = null;
            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                LdsResult = new DataSet();
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString(); 
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..get_GLMainGroupCode";
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);
                FobjCommon.Execute(ref LobjCon, ref LdsResult);
                LsTableNames = new string[1];
                LsTableNames[0] = "MainGroupCode";
                LdsResult = FobjCommon.ReNameLockTable(LdsResult, LsTableNames);
            }
            catch (System.Exception objException)
            {
                FobjCommon.WriteLog("LoadDlgData()", objException.Source.ToString(), objException.Message.ToString());
                throw (objException);
            }
            finally
            {
                // After this the instance can no longer log or bind parameters, so it serves one
                // load call only.
                FobjCommon = null;
                LobjCon = null;
                LsTableNames = null;
            }
            return LdsResult;
        }

        /// <summary>
        /// LsXmlData supplies data XML, lock XML, transaction-log XML and user id at indices 0 to
        /// 3, and LiMethodID is ignored.
        /// </summary>
        public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            DataSet LdsResult = null;
            try
            {
                FobjCommon.WriteLog("SaveXMLData()");
                LdsResult = new DataSet();
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
                LobjCon.CommandType = CommandType.StoredProcedure;
              
                LobjCon.SpName = "backprocdb..glMainGroupCode";
                FobjCommon.AddParameters(ref LobjCon, "@xmlData", LsXmlData[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[2], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[3], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
                FobjCommon.Execute(ref LobjCon, ref LdsResult);
                // Only status 1 sets LsStatusMsg, to the value at OutputParameters[1]. On any
                // other status the message keeps whatever the caller passed in, so callers need to
                // start it empty to tell the cases apart.
                if (LobjCon.ReturnStatus == 1)
                {
                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                }
                // The status message is set before the returned tables go through ReNameLockTable,
                // which gets no name list here.
                LdsResult = FobjCommon.ReNameLockTable(LdsResult, null);
            }
            catch (System.Exception ex)
            {
                FobjCommon.WriteLog("SaveXMLData()", ex.Source.ToString(), ex.Message.ToString());
                throw (ex);
            }
            finally
            {
                LobjCon = null;
            }
            return LdsResult;
        }

        /// <summary>
        /// Returns false without calling the database.
        /// </summary>
        public bool DeleteRecord(DBActivity LobjCon, string RecordId, ref string LsStatusMsg)
        {
            bool IsResult = false;
            return IsResult;
        }


        #endregion
    }
}
