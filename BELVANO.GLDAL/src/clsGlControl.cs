/*
 * Reads and writes general ledger control settings through backprocdb stored procedures.
 * LoadDlgData runs get_GLControl for a business date and lock XML, and passes seven table names to
 * ReNameLockTable. SaveXMLData sends data, lock and transaction log XML to glControl; on return
 * status 1 it joins two output values with '|'. SaveRecord runs gl07q_02 once per row of the first
 * table of a DataSet. Each of these three sets FobjCommon to null in its finally block, so a fresh
 * instance is needed for every such call.
 */
using System;
using System.Data;
using BELVANO.WISHDB;
using BELVANO.WISHCommonFunction;

namespace BELVANO.GLDAL
{
    public class clsGlControl:IDAL 
    {
        DataSet dsOutputParms = new DataSet();
        /// <summary>
        /// Created in the constructor and cleared in the finally block of SaveRecord, SaveXMLData
        /// and LoadDlgData.
        /// </summary>
        clsCommonFunctions FobjCommon = null;
        
        #region Private Variables
        /// <summary>
        /// SaveRecord writes each row's Execute result here; because this is a field, the value
        /// outlives a single loop iteration.
        /// </summary>
        bool LbStatus = false;
        string LsParamName = "";
        object LobjParamValue = null;
        ParameterDirection LobjParamInput = ParameterDirection.Input;
        SqlDbType LobjDateTimeType = System.Data.SqlDbType.DateTime;
        int LiValueSize8 = 8; 
        #endregion

        #region public variables
        string LsKeyValue = null;
        /// <summary>
        /// Joins the two output values in SaveXMLData's status message.
        /// </summary>
        char FcDivider = '|';
        #endregion
        
        public clsGlControl(object[] LobjLogParam)
        {
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsGlControl.cs");
        }

        #region save
        /// <summary>
        /// save one record.
        /// </summary>
        /// <param name="LobjCon">Sqldatabase connection object.</param>
        /// <param name="ds">used to have the current entered data in the form with out tran_dbid.</param>
        /// <param name="SaveMode">used to decode the current operation of the screen ie. NEW,MODIFY etc.</param>
        /// <param name="StatusMsg">
        ///To get success or failure message </param>
        /// <returns></returns>
        public bool SaveRecord(DBActivity LobjCon, DataSet ds, string SaveMode, ref string StatusMsg)
        {
             
            #region TRY
            try
            {
                FobjCommon.WriteLog("SaveRecord()");

                // Each row of ds.Tables[0] triggers its own gl07q_02 call on the same LobjCon,
                // with SpName and CommandType set again every time. Every column named below must
                // exist in that table, or the row indexer throws.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    LobjCon.SpName = "backprocdb..gl07q_02";

                    LobjCon.CommandType = CommandType.StoredProcedure;

                    // Every column, dates included, is normalised with the helper's ToString and
                    // bound through the overload that takes no SqlDbType.
                    FobjCommon.AddParameters(ref LobjCon, "@current_year_no", FobjCommon.ToString(dr["current_year_no"]));

                    FobjCommon.AddParameters(ref LobjCon, "@dept_break", FobjCommon.ToString(dr["dept_break"]));

                    FobjCommon.AddParameters(ref LobjCon, "@sub_dept_break", FobjCommon.ToString(dr["sub_dept_break"]));

                    FobjCommon.AddParameters(ref LobjCon, "@acct_break", FobjCommon.ToString(dr["acct_break"]));

                    FobjCommon.AddParameters(ref LobjCon, "@sub_acct_break", FobjCommon.ToString(dr["sub_acct_break"]));

                    FobjCommon.AddParameters(ref LobjCon, "@allow_mod_jv", FobjCommon.ToString(dr["allow_mod_jv"]));

                    FobjCommon.AddParameters(ref LobjCon, "@if_trans_type", FobjCommon.ToString(dr["if_trans_type"]));

                    FobjCommon.AddParameters(ref LobjCon, "@date_created", FobjCommon.ToString(dr["date_created"]));

                    FobjCommon.AddParameters(ref LobjCon, "@created_by", FobjCommon.ToString(dr["created_by"]));

                    FobjCommon.AddParameters(ref LobjCon, "@date_updated", FobjCommon.ToString(dr["date_updated"]));

                    FobjCommon.AddParameters(ref LobjCon, "@updated_by", FobjCommon.ToString(dr["updated_by"]));

                    // The property id comes from the connection, not from the row.
                    FobjCommon.AddParameters(ref LobjCon, "@property_id",  LobjCon.PropertyId,SqlDbType.NVarChar);

                    LbStatus = FobjCommon.Execute(ref LobjCon);

                }
                // Only the last row's Execute result decides the return value. For example, rows
                // returning false then true give true, and an empty table leaves LbStatus at its
                // initial false.
                if (!(LbStatus)) return false;
                
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
               
            }
            #endregion
            finally
            {
                FobjCommon = null;
                LobjCon = null;
            }


        }
        #endregion

       
        /// <summary>
        /// save xml data
        /// </summary>
        /// <param name="LobjCon">DBActivity</param>
        /// <param name="LiMethodID">Method to execute</param>
        /// <param name="LsXmlData">XML Data</param>
        /// <param name="LsStatusMsg">Output Message</param>
        /// <returns>Output result of the Method</returns>
        public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            DataSet objDataSet = null;
            #region Try
            try
            {

                FobjCommon.WriteLog("SaveXMLData()");

                objDataSet = new DataSet();

                LobjCon.CommandType = CommandType.StoredProcedure;

                LobjCon.SpName = "backprocdb..glControl";
                        
                FobjCommon.AddParameters(ref LobjCon, "@xmlData", LsXmlData[0], SqlDbType.NText);

                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);

                FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[2], SqlDbType.NText);

                // Two varchar outputs are bound; their values are read back only on return status
                // 1.
                FobjCommon.AddParameters(ref LobjCon, "@status", "", ParameterDirection.Output, SqlDbType.VarChar);

                FobjCommon.AddParameters(ref LobjCon, "@return_code", "", ParameterDirection.Output, SqlDbType.VarChar);

                FobjCommon.Execute(ref LobjCon, ref objDataSet);

                // On return status 1, LsStatusMsg becomes the second and third output entries
                // joined by '|', for example "S|R". For any other status, LsStatusMsg keeps the
                // value the caller passed in.
                if (LobjCon.ReturnStatus == 1)
                {

                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                    LsStatusMsg = LsStatusMsg + FcDivider + LobjCon.OutputParameters[2].Value.ToString();
                }

                // Lock table renaming runs whatever the return status, with no table names
                // supplied.
                objDataSet = FobjCommon.ReNameLockTable(objDataSet);

            }
            catch(Exception ex)
            {
                FobjCommon.WriteLog("SaveXMLData()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            #endregion
            finally
            {
                LobjCon = null;
                FobjCommon = null;
            }

            return objDataSet;

        }
        
        #region GETDATA
        public DataSet LoadDlgData(DBActivity LobjCon, string LsBusinessDate, ref string StatusMsg)
        {
          return null;
        }
        public DataSet LoadBrwData(DBActivity LobjCon, ref string StatusMsg)
        {
            return null;
        }
        #endregion
        #region delete
        /// <summary>
        /// delete records.
        /// </summary>
        /// <param name="LobjCon">Sqldatabase connection object.</param>
        /// <param name="StatusMsg">
        ///To get success or failure message</param>
        /// <returns></returns>
        public bool DeleteRecord(DBActivity LobjCon, string keys, ref string StatusMsg)
        {
            return true;
        }
        #endregion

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
            DataSet objData = null;

            String[] saTables = null;

            #region TRY
            try
            {

                FobjCommon.WriteLog("LoadDlgData()");

                objData = new DataSet();

                LobjCon.CommandType = CommandType.StoredProcedure;

                LobjCon.SpName = "backprocdb..get_GLControl";

                // LobjParam needs two entries: the business date at index 0 and the lock XML at
                // index 1.
                FobjCommon.AddParameters(ref LobjCon, "@date_business", LobjParam[0], SqlDbType.DateTime);

                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[1], SqlDbType.NText);

                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.NVarChar);

                FobjCommon.Execute(ref LobjCon, ref objData);

                // Seven names, Control through DeptAcctBreak, are handed to ReNameLockTable in
                // this order for the result of get_GLControl.
                saTables = new String[7];

                saTables[0] = "Control";
                saTables[1] = "YearNo";
                saTables[2] = "Year";
                saTables[3] = "ClosedYr";
                saTables[4] = "ClosedDate";
                saTables[5] = "GLMaster";
                saTables[6] = "DeptAcctBreak";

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
                saTables = null;
            }

            return objData;
        }

    }
}
