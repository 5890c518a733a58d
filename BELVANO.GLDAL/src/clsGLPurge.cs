/*
 * Runs the general-ledger purge through two stored procedures. LoadBrwData reads the browse data
 * for one date with gl27q_01, and SaveXMLData runs gl27q_00 and turns its return status into a
 * "true|" or "false|" message followed by an error key. Both take the property id from the
 * DBActivity rather than from the caller's arrays, and both log through one clsCommonFunctions
 * built in the constructor. The remaining IDAL members return fixed values without touching the
 * database.
 */
using System;
using System.Data;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    public class clsGLPurge : IDAL
    {
        /// <summary>
        /// Logging and parameter-binding helper used by every method, created once per instance
        /// from the log parameters and a source label.
        /// </summary>
        private clsCommonFunctions FobjCommon = null;
        public clsGLPurge(Object[] LobjLogParam)
        {
            this.FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsGLPurge.cs");
        }

        public DataSet LoadBrwData(DBActivity LobjCon, ref Object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet LdsResult = null;
            try
            {
                FobjCommon.WriteLog("LoadBrwData()");
                LdsResult = new DataSet();
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..gl27q_01";
                FobjCommon.AddParameters(ref LobjCon, "@ws_date", LobjParam[0], SqlDbType.DateTime);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.VarChar);
                FobjCommon.Execute(ref LobjCon, ref LdsResult);
            }
            catch (System.Exception objException)
            {
                throw (objException);
            }
            finally
            {
            }
            return LdsResult;
        }
        /// <summary>
        /// Returns false without calling the database.
        /// </summary>
        public Boolean SaveRecord(DBActivity con, DataSet ds, string SaveMode, ref string StatusMsg)
        {
            return false;
        }
        public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {           
            DataSet LdsResult = null;
            try
            {
                FobjCommon.WriteLog("SaveXMLData()");
                LdsResult = new DataSet();
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..gl27q_00";
                FobjCommon.AddParameters(ref LobjCon, "@ws_date", LsXmlData[0], SqlDbType.DateTime);
                FobjCommon.AddParameters(ref LobjCon, "@ws_user_id", LsXmlData[1], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@ws_del_budget", LsXmlData[2], SqlDbType.NText);        
                FobjCommon.AddParameters(ref LobjCon, "@date_business", LsXmlData[3], SqlDbType.DateTime);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.VarChar);
                FobjCommon.Execute(ref LobjCon, ref LdsResult);
                // Only return status 0 gives the true prefix, and any other value gives "false|".
                if (LobjCon.ReturnStatus == 0)
                {
                    LsStatusMsg = "true|";
                }
                else
                {
                    LsStatusMsg = "false|";
                }
                // Appends an error key to the prefix, so status 0 yields "true|error1446" and
                // status 3 yields "false|error1444". A status outside 0 to 5 matches no case and
                // leaves just "false|".
                switch (LobjCon.ReturnStatus)
                {
                    case 0:
                        LsStatusMsg = LsStatusMsg + "error1446";
                        break;
                    case 1:
                        LsStatusMsg = LsStatusMsg + "error1442";
                        break;
                    case 2:
                        LsStatusMsg = LsStatusMsg + "error1443";
                        break;
                    case 3:
                        LsStatusMsg = LsStatusMsg + "error1444";
                        break;
                    case 4:
                        LsStatusMsg = LsStatusMsg + "error1445";
                        break;
                    case 5:
                        LsStatusMsg = LsStatusMsg + "error416";
                        break;
                  
                }              
                // The status message is already set before the returned tables go through
                // ReNameLockTable, which gets no name list here.
                LdsResult = FobjCommon.ReNameLockTable(LdsResult, null);
            }
            catch (System.Exception ex)
            {
                FobjCommon.WriteLog("SaveXMLData()", ex.Source.ToString(), ex.Message.ToString());                
                throw (ex);
            }
            return LdsResult;
        }     
        /// <summary>
        /// Returns true without any database work.
        /// </summary>
        public Boolean DeleteRecord(DBActivity con, string StatCode, ref string StatusMsg)
        {
            return true;
        }
        /// <summary>
        /// Returns null without calling the database, so callers get no DataSet from this overload.
        /// </summary>
        public DataSet LoadDlgData(DBActivity con, string StatCode, ref string StatusMsg)
        {
            return null;
        }
        /// <summary>
        /// Returns null without calling the database.
        /// </summary>
        public DataSet LoadBrwData(DBActivity con, ref string StatusMsg)
        {
            return null;
        }
        /// <summary>
        /// Returns null without calling the database.
        /// </summary>
        public DataSet LoadDlgData(DBActivity LobjCon, ref Object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            return null;
        }
    }
}
