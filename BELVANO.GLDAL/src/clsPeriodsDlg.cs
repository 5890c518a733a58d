/*
 * Serves the period dialog for one fiscal year through backprocdb procedures. A browse call runs
 * gl08q_01 for a year number with several output flags and can also merge browse-lock tables into
 * the result. A dialog load runs get_GLPeriodsDlg with the year, lock XML and the property id from
 * the log parameters. A save runs glPeriodsDlg with data and lock XML and returns the status
 * output when the return status is 1. No method here clears the shared helper, so one instance can
 * serve repeated calls in any order.
 */
using System;
using System.Data;
using WISHCOMMON = BELVANO.WISHCommonFunction;
using WISHDATABASE = BELVANO.WISHDB;


namespace BELVANO.GLDAL
{
    /// <summary>
    /// To Load the Browse Data, To Load the Dialog Data, To Delete a record.
    /// </summary>
    public class clsPeriodsDlg:IDAL
    {
        /// <summary>
        /// Created only in the constructor and never cleared in this class, so every working
        /// overload can rely on it.
        /// </summary>
        WISHCOMMON.clsCommonFunctions FobjCommon = null;

        System.Data.SqlDbType LobjCharType = System.Data.SqlDbType.Char;
        System.Data.SqlDbType LobjIntType = System.Data.SqlDbType.SmallInt;
        System.Data.SqlDbType LobjDateTimeType = System.Data.SqlDbType.DateTime;
        System.Data.SqlDbType LobjTextType = System.Data.SqlDbType.NText;

        string LsKeyValue = null;

        int LiValueSize15 = 15;
        int LiValueSize30 = 30;
        int LiValueSize2 = 2;
        int LiValueSize1 = 1;
        int LiValueSize8 = 8;
        int LiValueSize5 = 5;
        int LiValueSize20 = 20;
        int LiValueTextSize = 100000;

        /// <summary>
        /// Set by LoadDlgData from the log parameters before each use.
        /// </summary>
        string FsPropertyID = "";



        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="LobjLogParam"></param>
        public clsPeriodsDlg(object[] LobjLogParam)
        {

            FobjCommon = new WISHCOMMON.clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsPeriodsDlg.cs");
        }
        /// <summary>
        /// Browse data
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="StatusMsg"></param>
        /// <returns></returns>
        public DataSet LoadBrwData(WISHDATABASE.DBActivity LobjCon, ref string StatusMsg)
        {
            DataSet LObjdsCore = new DataSet();
            return LObjdsCore;
        }

        ///<summary>
        ///Browse for the periods of a year
        ///Refernce      : GL08
        ///</summary>
        public DataSet LoadBrwData(WISHDATABASE.DBActivity LobjCon, string YearNo, ref string StatusMsg)
        {
            try
            {
                FobjCommon.WriteLog("LoadBrwData()");

                DataSet LdsBrowse = new DataSet();

                LobjCon.CommandType = System.Data.CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..gl08q_01";

                // YearNo arrives as a string but is bound as SmallInt, so it must hold a whole
                // number in that range.
                FobjCommon.AddParameters(ref LobjCon, "@year_no", YearNo, ParameterDirection.Input, LobjIntType);
                // These four outputs start with fixed seeds: an empty flag, "N" for the previous
                // year, and nulls for the default and current year.
                FobjCommon.AddParameters(ref LobjCon, "@ws_inst_upd_flg", "", ParameterDirection.Output, LobjCharType);
                FobjCommon.AddParameters(ref LobjCon, "@prev_year", "N", ParameterDirection.Output, LobjCharType);
                FobjCommon.AddParameters(ref LobjCon, "@def_year", null, ParameterDirection.Output, LobjIntType);
                FobjCommon.AddParameters(ref LobjCon, "@current_year", null, ParameterDirection.Output, LobjCharType);
                // The browse takes the property id from the connection, whereas LoadDlgData takes
                // it from the log parameters.
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.NVarChar);
                FobjCommon.Execute(ref LobjCon, ref LdsBrowse);


                object[] Param = new object[LobjCon.OutputParameters.Count + 1];
                Param[0] = LobjCon.ReturnStatus;

                for (int i = 1; i <= LobjCon.OutputParameters.Count; i++)
                {
                    Param[i] = LobjCon.OutputParameters[i].Value.ToString();
                }

                // The lock step runs only when the LockDB log parameter converts to true; a null
                // entry converts to false and skips it.
                if (System.Convert.ToBoolean(FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.LockDB]) == true)
                {
                    WISHCOMMON.clsLockBase LobjLockBrw = new WISHCOMMON.clsLockBase();
                    DataSet LdsLock = new DataSet();

                    // The lock request uses the user, database and table ids from the log
                    // parameters, an empty key and the module-browse lock type. DBID must convert
                    // to an integer.
                    LdsLock = LobjLockBrw.DoLock(LobjCon, FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.UserID].ToString(),
                        Convert.ToInt32(FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.DBID]), FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.TableID].ToString(), "",
                        Convert.ToInt32(WISHCOMMON.LockType.ModuleBrw), FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.PropertyID].ToString());

                    // Three tables are named LockDelete, LockStatus and PollingTime; otherwise the
                    // first two are named LockStatus and PollingTime. This branch assumes at least
                    // two tables.
                    if (LdsLock.Tables.Count > 2)
                    {
                        LdsLock.Tables[0].TableName = "LockDelete";
                        LdsLock.Tables[1].TableName = "LockStatus";
                        LdsLock.Tables[2].TableName = "PollingTime";
                    }
                    else
                    {
                        LdsLock.Tables[0].TableName = "LockStatus";
                        LdsLock.Tables[1].TableName = "PollingTime";
                    }

                    // The named lock tables are merged into the browse result, so callers find
                    // them alongside the gl08q_01 output.
                    LdsBrowse.Merge(LdsLock);
                    LobjLockBrw = null;
                }

                return LdsBrowse;
            }
            catch (Exception ex)
            {
                // The exception is rethrown without logging, unlike in the other methods here.
                throw ex;
            }
            finally
            {
                LobjCon = null;
            }

        }
        /// <summary>
        /// To Load dialog data.
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="PeriodDlg"></param>
        /// <param name="StatusMsg"></param>
        /// <returns></returns>

        public DataSet LoadDlgData(WISHDATABASE.DBActivity LobjCon, string PeriodDlg, ref string StatusMsg)
        {
            DataSet LObjdsCore = new DataSet();

            return LObjdsCore;
        }
        /// <summary>
        /// Save PPB
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="LiMethodID"></param>
        /// <param name="LsXmlData"></param>
        /// <param name="LiRowCount"></param>
        /// <param name="LsMode"></param>
        /// <param name="LsStatusMsg"></param>
        /// <returns></returns>
        public bool SaveXMLData(WISHDATABASE.DBActivity LobjCon, int LiMethodID, string LsXmlData, int LiRowCount, string LsMode, ref string LsStatusMsg)
        {

            return false;
        }


        /// <summary>
        /// Save function for period dialog
        /// Reference : GL08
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
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..glPeriodsDlg";

                // LsXmlData must hold at least two entries: data XML, then lock XML.
                FobjCommon.AddParameters(ref LobjCon, "@xmlData", LsXmlData[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);
                // The status output is seeded with the caller's LsStatusMsg.
                FobjCommon.AddParameters(ref LobjCon, "@status", LsStatusMsg, ParameterDirection.Output, SqlDbType.VarChar);

                FobjCommon.Execute(ref LobjCon, ref LdsResult);

                // On return status 1, output slot 1, the status, replaces LsStatusMsg. Otherwise
                // the caller's value stays as it was.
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
                LobjCon = null;
            }

            return LdsResult;
        }



        /// <summary>
        /// DeleteRecord
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="StatCode"></param>
        /// <param name="StatusMsg"></param>
        /// <returns></returns>
        public bool DeleteRecord(WISHDATABASE.DBActivity LobjCon, string StatCode, ref string StatusMsg)
        {
            return true;
        }

        public DataSet LoadBrwData(WISHDATABASE.DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            return null;
        }

        public DataSet LoadDlgData(WISHDATABASE.DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet LdsDBDetails = null;
            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                LdsDBDetails = new DataSet();

                FsPropertyID = FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.PropertyID].ToString();

                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..get_GLPeriodsDlg";

                // LobjParam[0] is the year number bound as SmallInt, and LobjParam[1] is the lock
                // XML. Both slots are required.
                FobjCommon.AddParameters(ref LobjCon, "@year_no", LobjParam[0], SqlDbType.SmallInt);
                FobjCommon.AddParameters(ref LobjCon, "@ws_inst_upd_flg", "", ParameterDirection.Output, SqlDbType.Char);
                // Both outputs are seeded the same way as in the browse call, but their values are
                // not read back here.
                FobjCommon.AddParameters(ref LobjCon, "@prev_year", "N", ParameterDirection.Output, SqlDbType.Char);

                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);

                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[1], SqlDbType.NText);

                FobjCommon.Execute(ref LobjCon, ref LdsDBDetails);

                // No table names are passed, and the returned set replaces the raw result.
                LdsDBDetails = FobjCommon.ReNameLockTable(LdsDBDetails, null);
            }
            catch (Exception e)
            {
                FobjCommon.WriteLog("LoadDlgData()", e.Source.ToString(), e.Message.ToString());
                throw e;
            }
            finally
            {
                LobjCon = null;
            }
            return LdsDBDetails;
        }
    }
}
