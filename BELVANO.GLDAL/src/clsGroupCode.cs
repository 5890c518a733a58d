/*
 * Loads and saves group codes through backprocdb stored procedures, using a clsCommonFunctions
 * helper for logging, parameter binding, execution and table renaming. LoadDlgData reads the
 * property ID from the helper's log parameters, while SaveXMLData takes it from the DBActivity's
 * PropertyId. Neither method clears the helper, so the same instance can load and then save.
 * Browse loading and deletion return null or false without querying.
 */
using BELVANO.WISHCommonFunction;
using System;
using System.Data;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    public class clsGroupCode : IDAL
    {
        clsCommonFunctions FobjCommon;
        string FsPropertyID;
        char FcDivider = '|';
        public clsGroupCode(object[] LobjLogParam)
        {
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsGroupCode.cs");
        }

        public DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {

            // Returns null without querying the database.
            return null;
        }

        public DataSet LoadDlgData(DBActivity LobjCon, ref Object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {

            DataSet LobjDs = null;
            string[] LsTableName = null;

            try
            {

                FobjCommon.WriteLog("LoadDlgData()");
                LobjDs = new DataSet();

                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..get_GLGroupCode";
                // LobjParam needs at least two elements: lock XML at index 0 and the main group
                // code at index 1.
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@main_group_code", LobjParam[1], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);
                FobjCommon.Execute(ref LobjCon, ref LobjDs);

                // The result tables are named Details and GroupCodeLists in order.
                LsTableName = new string[] { "Details", "GroupCodeLists" };
                LobjDs = FobjCommon.ReNameLockTable(LobjDs, LsTableName);

            }
            catch (Exception ex)
            {
                FobjCommon.WriteLog("LoadDlgData()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            finally
            {
                // Only the local references are cleared; FobjCommon stays set, so later calls on
                // this instance still work.
                LobjCon = null;
                LsTableName = null;
            }

            return LobjDs;
        }

        public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {

            DataSet LobjDs = null;

            try
            {
                FobjCommon.WriteLog("SaveXMLData()");
                LobjDs = new DataSet();

                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..Save_GLGroupCode";
                // LsXmlData must hold four strings: data XML, lock XML, transaction-log XML and
                // user ID.
                FobjCommon.AddParameters(ref LobjCon, "@xmldata", LsXmlData[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[2], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[3], SqlDbType.VarChar);
                // The property ID comes from the connection object here, not from FsPropertyID.
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@status_msg", "", ParameterDirection.Output, SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@return_code", "", ParameterDirection.Output, SqlDbType.VarChar);
                FobjCommon.Execute(ref LobjCon, ref LobjDs);

                // @status_msg is copied to LsStatusMsg only when ReturnStatus is 1; otherwise the
                // caller's value is kept, and @return_code is not read.
                if (LobjCon.ReturnStatus == 1)
                {
                    LsStatusMsg = LobjCon.OutputParameters["@status_msg"].Value.ToString();
                }

                LobjDs = FobjCommon.ReNameLockTable(LobjDs, null);
            }
            catch (Exception ex)
            {
                FobjCommon.WriteLog("SaveXMLData()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            finally
            {
                // Clears only this method's copy of the connection reference.
                LobjCon = null;
            }
            return LobjDs;
        }

        public bool DeleteRecord(DBActivity LobjCon, string RecordId, ref string LsStatusMsg)
        {

            // Returns false without touching the database.
            return false;
        }
    }
}
