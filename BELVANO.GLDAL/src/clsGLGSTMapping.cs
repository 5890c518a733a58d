/*
 * Wraps stored procedures behind IDAL in two classes, each using a clsCommonFunctions helper that
 * logs, binds parameters, executes on the caller's DBActivity and renames result tables.
 * clsGLGSTMapping loads and saves the GLGSTMapping data in backprocdb, taking the property ID from
 * the helper's log parameters. clsPropertyGroup pages through property groups, loads one group's
 * dialog data and saves it in sprocdb. Every working load method, and
 * clsPropertyGroup.SaveXMLData, sets the helper to null in a finally block, so no further call can
 * follow on that instance. Status text reaches the caller through LsStatusMsg only when the
 * procedure reports return status 1.
 */
using System;
using System.Data;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    public class clsGLGSTMapping : IDAL
    {
        /// <summary>
        /// Shared helper for logging, parameter binding, execution and table renaming; set to null
        /// once LoadDlgData finishes.
        /// </summary>
        clsCommonFunctions FobjCommon;
        string FsPropertyID;
        char FcDivider = '|';
        public clsGLGSTMapping(object[] LobjLogParam)
        {
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsGLGSTMapping.cs");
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
                LobjCon.SpName = "backprocdb..get_GLGSTMapping";

                // The lock XML is read from LobjParam[2], not index 0, so callers must pass at
                // least three elements.
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[2], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);
                FobjCommon.Execute(ref LobjCon, ref LobjDs);

                LsTableName = new string[] { "GLGSTMapping" };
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
                // Nulling LobjCon affects only this method's copy; nulling FobjCommon leaves the
                // instance without its helper.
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
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..GLGSTMapping";
                // LsXmlData must hold four strings: data XML, lock XML, transaction-log XML and
                // user ID; the property ID comes from the log parameters instead.
                FobjCommon.AddParameters(ref LobjCon, "@xmlData", LsXmlData[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[2], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[3], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);
                // @errorCode starts empty and is read back only when ReturnStatus is 1.
                FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
                FobjCommon.Execute(ref LobjCon, ref LobjDs);

                // For any other return status LsStatusMsg keeps whatever value the caller passed
                // in.
                if (LobjCon.ReturnStatus == 1)
                {
                    LsStatusMsg = LobjCon.OutputParameters["@errorCode"].Value.ToString();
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


    /// <summary>
    /// Property-group data access; FsPropertyID starts empty and is filled from the log parameters
    /// by each load method.
    /// </summary>
    public class clsPropertyGroup : IDAL
    {
        clsCommonFunctions FobjCommon;
        string FsPropertyID = "";
        public clsPropertyGroup(object[] LobjLogParam)
        {
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsPropertyGroup.cs");
        }

        public DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet LobjDs = null;
            string[] LsTableName = null;
            try
            {
                FobjCommon.WriteLog("LoadBrwData()");
                LobjDs = new DataSet();

                LobjCon.CommandType = CommandType.StoredProcedure;
                // LobjParam needs at least seven elements: page index, page size, condition field,
                // page condition, sort condition and sort order at 0 to 5, all bound as NVarChar,
                // and lock XML at index 6.
                LobjCon.SpName = "sprocdb..LoadPropertyGroupBrw";
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

                FobjCommon.AddParameters(ref LobjCon, "@PageIndex", LobjParam[0], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@PageSize", LobjParam[1], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@ConditionField", LobjParam[2], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@PageCondition", LobjParam[3], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@SortCondition", LobjParam[4], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@SortOrder", LobjParam[5], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);
                // @xmllock is bound only when LobjParam[6] is non-empty text; a null element
                // throws on ToString and lands in the catch block.
                if (LobjParam[6].ToString() != "") FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[6], SqlDbType.NText);
                FobjCommon.Execute(ref LobjCon, ref LobjDs);
                // Three result tables are named BrwData, NoOfRecord, DlgDetails with two null
                // slots; any other count gets five names, placing DlgData third, DlgDetails fourth
                // and LOCKROW fifth.
                if (LobjDs.Tables.Count == 3)
                {
                    LsTableName = new string[] { "BrwData", "NoOfRecord", "DlgDetails", null, null };
                }
                else
                {
                    LsTableName = new string[] { "BrwData", "NoOfRecord", "DlgData", "DlgDetails", "LOCKROW" };
                }
                LobjDs = FobjCommon.ReNameLockTable(LobjDs, LsTableName);

            }
            catch (Exception ex)
            {
                FobjCommon.WriteLog("LoadBrwData()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            finally
            {
                // Only the helper is cleared here; the caller's DBActivity reference is untouched.
                FobjCommon = null;
            }

            return LobjDs;
        }




        public DataSet LoadDlgData(DBActivity LobjCon, ref Object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {

            DataSet LobjDs = null;
            string[] LsTableName = null;

            try
            {

                FobjCommon.WriteLog("LoadDlgData()");
                LobjDs = new DataSet();


                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "sprocdb..LoadPropertyGroupDlg";
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

                // LobjParam[0] is the group ID, bound as Char, and LobjParam[1] the lock XML; the
                // property ID is bound as NVarChar here, unlike Char in LoadBrwData.
                FobjCommon.AddParameters(ref LobjCon, "@group_id", LobjParam[0], SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.NVarChar);

                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[1], SqlDbType.NText);


                FobjCommon.Execute(ref LobjCon, ref LobjDs);
                // Result tables are named TaxData and TaxLinkData in order.
                LsTableName = new string[] { "TaxData", "TaxLinkData" };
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

            }

            return LobjDs;
        }


        /// <summary>
        /// Overload outside IDAL taking single XML and lock-release strings; returns false without
        /// doing any work.
        /// </summary>
        public bool SaveXMLData(DBActivity LobjCon, int LiMethodID, string LsXmlData, string LsXmlLockRelease, ref string LsStatusMsg)
        {
            return false;
        }


        public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            DataSet LobjDs = null;

            try
            {
                FobjCommon.WriteLog("SaveXMLData()");
                LobjDs = new DataSet();
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "sprocdb..SavePropertyGroup";
                // Only LsXmlData[0] to [2] are used: data, lock and transaction-log XML; no user
                // or property ID is sent.
                FobjCommon.AddParameters(ref LobjCon, "@xmlData", LsXmlData[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[2], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@status", "", ParameterDirection.Output, SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@return_code", "", ParameterDirection.Output, SqlDbType.VarChar);
                FobjCommon.Execute(ref LobjCon, ref LobjDs);

                // On return status 1 the message is the status and return code joined by a pipe,
                // e.g. "E" and "101" give "E|101"; otherwise LsStatusMsg is left unchanged.
                if (LobjCon.ReturnStatus == 1)
                {
                    LsStatusMsg = LobjCon.OutputParameters["@status"].Value.ToString();
                    LsStatusMsg = LsStatusMsg + "|" + LobjCon.OutputParameters["@return_code"].Value.ToString();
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
                LobjCon = null;
                // Clears the helper like the load methods, so no call can follow a save on this
                // instance.
                FobjCommon = null;
            }
            return LobjDs;
        }





        /// <summary>
        /// SaveRecord and DeleteRecord both return false without querying.
        /// </summary>
        public bool SaveRecord(DBActivity LobjCon, DataSet ds, string SaveMode, ref string StatusMsg)
        {
            return false;
        }


        public Boolean DeleteRecord(DBActivity con, string keys, ref string StatusMsg)
        {
            return false;
        }
    }

}
