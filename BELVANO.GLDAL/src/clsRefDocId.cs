/*
 * Handles reference document codes through backprocdb procedures. The browse call builds its two
 * parameters by hand with fixed values and can merge browse-lock tables into the result. The
 * dialog load sends a code, an add/update flag, lock XML and the property id from the log
 * parameters, and names the result RefDocId. The save sends data, lock and transaction-log XML
 * with the user id and, on return status 1, joins two outputs with a pipe. Both LoadBrwData and
 * the object-array LoadDlgData clear the shared helper when they finish, so after either one this
 * instance can make no further working call.
 */
using System;
using System.Data;
using WISHCOMMON = BELVANO.WISHCommonFunction;
using WISHDATABASE = BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    public class clsRefDocId:IDAL
    {
        /// <summary>
        /// Created only in the constructor and cleared by either load method's finally block.
        /// </summary>
        WISHCOMMON.clsCommonFunctions FobjCommon = null;

        /// <summary>
        /// Parameters.Add takes every argument by ref, and C# cannot pass a literal by ref, so
        /// these names and values live in fields. LoadBrwData fills the ref-doc and add-update
        /// pairs just before passing them.
        /// </summary>
        string LsParamRefDocId = "";
        string LsParamDesc = "";
        string LsParamDocType = "";
        string LsParamDtCreate = "";
        string LsParamCreateBy = "";
        string LsParamDtUpdate = "";
        string LsParamUpdateBy = "";
        string LsParamAddUpdate = "";
        string LsParamBankId = "";
        string LsParamTranType = "";
        string LsParamRetVal = "";


        object LobjRefDocId = null;
        object LobjDesc = null;
        object LobjDocType = null;
        object LobjDtCreate = null;
        object LobjCreateBy = null;
        object LobjDtUpdate = null;
        object LobjUpdateBy = null;
        object LobjAddUpdate = null;
        object LobjBankId = null;
        object LobjParamAcctTranType = null;

        /// <summary>
        /// Direction and type values kept in fields for the same by-ref reason.
        /// </summary>
        ParameterDirection LobjParamInput = ParameterDirection.Input;
        ParameterDirection LobjParamOutput = ParameterDirection.Output;

        System.Data.SqlDbType LobjCharType = System.Data.SqlDbType.Char;
        System.Data.SqlDbType LobjIntType = System.Data.SqlDbType.Int;
        System.Data.SqlDbType LobjDateTimeType = System.Data.SqlDbType.DateTime;

        object LobjRetVal = 0;
        /// <summary>
        /// Reset to null before each Add call.
        /// </summary>
        string LsKeyValue = null;

        int LiValueSize4 = 4;
        int LiValueSize30 = 30;
        int LiValueSize2 = 2;
        int LiValueSize1 = 1;
        int LiValueSize8 = 8;
        int LiValueSize20 = 20;
        /// <summary>
        /// Separates the two save outputs, e.g. "A" and "B" become "A|B".
        /// </summary>
        char FcDivider = '|';

        string FsPropertyID = "";


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="LobjLogParam"></param>
        public clsRefDocId(object[] LobjLogParam)
        {

            FobjCommon = new WISHCOMMON.clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsRefDocId.cs");
        }
        /// <summary>
        /// Browse for code
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="StatusMsg"></param>
        /// <returns></returns>
        public DataSet LoadBrwData(WISHDATABASE.DBActivity LobjCon, ref string StatusMsg)
        {
            DataSet LObjdsCore = new DataSet();

            try
            {
                FobjCommon.WriteLog("LoadBrwData()");

                LsParamRefDocId = "@ref_doc_code";
                LsParamAddUpdate = "@add_update";

                // The browse always sends an empty code and "S" as the add/update value.
                LobjRefDocId = "";
                LobjAddUpdate = "S";
                LsKeyValue = null;

                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..gl04q_01";

                // The sizes are 4 for the code and 1 for the flag, taken from the size fields.
                LobjCon.Parameters.Add(ref LsParamRefDocId, ref LobjRefDocId, ref LobjParamInput, ref LobjCharType, ref LiValueSize4, ref LsKeyValue);
                LobjCon.Parameters.Add(ref LsParamAddUpdate, ref LobjAddUpdate, ref LobjParamInput, ref LobjCharType, ref LiValueSize1, ref LsKeyValue);

                FobjCommon.Execute(ref LobjCon, ref LObjdsCore);

                // The lock step runs only when the LockDB log parameter converts to true; a null
                // entry converts to false.
                if (System.Convert.ToBoolean(FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.LockDB]) == true)
                {
                    WISHCOMMON.clsLockBase LobjLockBrw = new WISHCOMMON.clsLockBase();
                    DataSet LdsLock = new DataSet();

                    LdsLock = LobjLockBrw.DoLock(LobjCon, FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.UserID].ToString(),
                        Convert.ToInt32(FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.DBID]), FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.TableID].ToString(), "",
                        Convert.ToInt32(WISHCOMMON.LockType.ModuleBrw), FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.PropertyID].ToString());

                    // Three returned tables are named LockDelete, LockStatus and PollingTime;
                    // otherwise the first two are named LockStatus and PollingTime. This branch
                    // assumes at least two tables.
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

                    // The named lock tables join the browse result, so the caller receives both in
                    // one set.
                    LObjdsCore.Merge(LdsLock);
                    LobjLockBrw = null;
                }

                return LObjdsCore;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Clearing the helper here runs even when the browse fails, so this instance
                // cannot be reused afterwards.
                FobjCommon = null;
                LobjCon = null;
            }
        }
        /// <summary>
        /// To Load dialog data.
        /// </summary>
        /// <param name="LobjCon"></param>
        /// <param name="StatCode"></param>
        /// <param name="StatusMsg"></param>
        /// <returns></returns>

        public DataSet LoadDlgData(WISHDATABASE.DBActivity LobjCon, string StatCode, ref string StatusMsg)
        {
            return null;
        }
        /// <summary>
        /// Save 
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
                LobjCon.SpName = "backprocdb..glRefDocId";

                // LsXmlData must hold at least four entries: data XML, lock XML, transaction-log
                // XML and user id.
                FobjCommon.AddParameters(ref LobjCon, "@xmlData", LsXmlData[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[2], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[3], SqlDbType.VarChar);
                // The status output is seeded with the caller's LsStatusMsg. The return code
                // output starts empty.
                FobjCommon.AddParameters(ref LobjCon, "@status", LsStatusMsg, ParameterDirection.Output, SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@return_code", "", ParameterDirection.Output, SqlDbType.VarChar);

                FobjCommon.Execute(ref LobjCon, ref LdsResult);

                // Without return status 1, LsStatusMsg keeps the caller's value.
                if (LobjCon.ReturnStatus == 1)
                {
                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                    // Appends output slot 2, the return code, after a pipe. For example, status
                    // "S1" and code "7" give "S1|7".
                    LsStatusMsg = LsStatusMsg + FcDivider + LobjCon.OutputParameters[2].Value.ToString();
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
        /// To Delete Record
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
            string[] lsTables = null;
            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                LdsDBDetails = new DataSet();

                FsPropertyID = FobjCommon.LogParameters[(int)WISHCOMMON.LogEntryParam.PropertyID].ToString();

                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..get_GLRefDocId";

                // LobjParam needs three entries: code in slot 0, add/update flag in slot 1 and
                // lock XML in slot 2.
                FobjCommon.AddParameters(ref LobjCon, "@ref_doc_code", LobjParam[0], SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@add_update", LobjParam[1], SqlDbType.Char);

                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[2], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);

                FobjCommon.Execute(ref LobjCon, ref LdsDBDetails);

                lsTables = new string[1];
                lsTables[0] = "RefDocId";

                // The single name RefDocId goes to ReNameLockTable, and its result replaces the
                // raw data set.
                LdsDBDetails = FobjCommon.ReNameLockTable(LdsDBDetails, lsTables);
            }
            catch (Exception e)
            {
                FobjCommon.WriteLog("LoadDlgData()", e.Source.ToString(), e.Message.ToString());
                throw e;
            }
            finally
            {
                // This runs on success and failure, so after this load the instance has no helper.
                // The by-value LobjCon is cleared only locally.
                FobjCommon = null;
                LobjCon = null;
                lsTables = null;
            }
            return LdsDBDetails;
        }
    }
}
