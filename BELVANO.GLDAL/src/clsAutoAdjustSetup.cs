/*
 * Loads and saves the auto-adjust setup through two backprocdb stored procedures, using a
 * clsCommonFunctions helper for logging, parameter binding, execution and table renaming. Both
 * working methods read the property ID from the helper's log parameters, bind the caller's XML,
 * execute on the supplied DBActivity and pass the resulting DataSet through ReNameLockTable.
 * Browse loading and deletion return null or false without querying. LoadDlgData sets the helper
 * to null in its finally block, so no further call can follow it on the same instance.
 */
using System;
using System.Data;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    public class clsAutoAdjustSetup : IDAL
    {
        clsCommonFunctions FobjCommon;
        string FsPropertyID;
        char FcDivider = '|';
        /// <summary>
        /// The log parameters need an entry at the LogEntryParam.PropertyID index, since both
        /// working methods read the property ID from there.
        /// </summary>
        public clsAutoAdjustSetup(object[] LobjLogParam)
        {
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsAutoAdjustSetup.cs");
        }

        public DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            // Returns null without querying the database.
            return null;
        }

        public DataSet LoadDlgData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet LobjDs = null;
            string[] LsTableName = null;

            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                LobjDs = new DataSet();

                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..get_AutoAdjustSetup";
                // LobjParam[0] carries the lock XML, so the array needs at least one element.
                FobjCommon.AddParameters(ref LobjCon, "@xml_lock", LobjParam[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.VarChar);
                FobjCommon.Execute(ref LobjCon, ref LobjDs);
                LsTableName = new string[] { "Detail" };

                LobjDs = FobjCommon.ReNameLockTable(LobjDs, LsTableName);

            }
            catch (Exception ex)
            {
                FobjCommon.WriteLog("LoadDlgData()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            finally
            {
                FobjCommon = null;
                // Setting LobjCon to null only clears this method's copy of the reference; the
                // caller's DBActivity is unaffected.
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
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

                LobjDs = new DataSet();

                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..Save_AutoAdjustSetup";

                // LsXmlData needs at least four elements: data XML, transaction-log XML, property
                // ID and user ID, in that order; the property ID bound here comes from the array,
                // not from FsPropertyID.
                FobjCommon.AddParameters(ref LobjCon, "@xml_data", LsXmlData[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xml_trans_log", LsXmlData[1], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LsXmlData[2], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[3], SqlDbType.VarChar);
                // The incoming LsStatusMsg seeds the output parameter, and the procedure's value
                // is read back after execution.
                FobjCommon.AddParameters(ref LobjCon, "@status_msg", LsStatusMsg, ParameterDirection.Output, SqlDbType.VarChar);
                FobjCommon.Execute(ref LobjCon, ref LobjDs);

                LobjDs = FobjCommon.ReNameLockTable(LobjDs, null);
                // Return status 1 maps to "false" and any other value to "true", then the output
                // message is appended after the divider; e.g. status 0 with message "Saved" gives
                // "true|Saved".
                if (LobjCon.ReturnStatus == 1)
                {
                    LsStatusMsg = "false";
                }
                else
                {
                    LsStatusMsg = "true";
                }

                LsStatusMsg = LsStatusMsg + FcDivider + LobjCon.OutputParameters["@status_msg"].Value.ToString();

            }
            catch (Exception ex)
            {
                FobjCommon.WriteLog("SaveXMLData()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            finally
            {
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
