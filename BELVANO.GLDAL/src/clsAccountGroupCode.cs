    /*
     * Loads, saves and copies GL account group codes through stored procedures on the caller's
     * DBActivity, using the clsCommonFunctions helper to add parameters, execute and log.
     * LoadDlgData and SaveXMLData both read the property ID from the helper's log parameters first
     * and pass the result set through ReNameLockTable. LoadBrwData and DeleteRecord return null
     * and false without touching the database. The helper is not cleared after a call, so the
     * instance keeps it for further calls.
     */
    using System;
using System.Data;
using BELVANO.WISHDB;
using BELVANO.WISHCommonFunction;

namespace BELVANO.GLDAL
{
    public class clsAccountGroupCode : IDAL
    {
        #region Comman Variable Decalaration

        clsCommonFunctions FobjCommon;
        /// <summary>
        /// Set from the helper's log parameters at the start of LoadDlgData and SaveXMLData.
        /// </summary>
        string FsPropertyID;
        char FcDivider = '|';

        #endregion
        // End Of Comman Variable Decalaration

        #region Constructor

        public clsAccountGroupCode(object[] LobjLogParam)
        {
            // The helper built here stays for the life of the instance, since no method clears it.
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsAccountGroupCode.cs");
        }

        #endregion
        // End Of Constructor


        #region Load

        public DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            // Returns null without calling the database.
            return null;
        }

        #endregion
        // End of LoadBrwData

        #region Load Dlg

        public DataSet LoadDlgData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet LdataSet = null;
            string[] key = null;
            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                LdataSet = new DataSet();
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..get_GLAccountGroupCode";
                // LobjParam[0] is the lock XML and is sent as given, so the array needs at least
                // one element.
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);

                FobjCommon.Execute(ref LobjCon, ref LdataSet);
                // The single name AcctGroupCode is handed to ReNameLockTable with the result,
                // unlike the save path, which passes no names.
                key = new string[] { "AcctGroupCode" };
                LdataSet = FobjCommon.ReNameLockTable(LdataSet, key);

            }
            catch (Exception e)
            {
                // Logs the exception's source and message before rethrowing.
                FobjCommon.WriteLog("LoadDlgData()", e.Source.ToString(), e.Message.ToString());
                throw e;
            }
            finally
            {
                // Clears only the local references; the caller's DBActivity is unaffected.
                LobjCon = null;
                key = null;
            }
            return LdataSet;
        }
        #endregion
        // End of LoadDlgData


        #region Save

        public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            DataSet LdataSet = null;
            try
            {
                FobjCommon.WriteLog("SaveXMLData()");
                LdataSet = new DataSet();

                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

                LobjCon.CommandType = CommandType.StoredProcedure;

                // An ID other than 0 or 1 adds no parameters and executes with SpName as the
                // caller left it.
                switch (LiMethodID)
                {
                    case 0: //Save
                        // Save needs three elements: data XML, lock XML and transaction log XML.
                        // The property is the one from the log parameters.
                        LobjCon.SpName = "backprocdb..glAcctGroupCodeSave";
                        FobjCommon.AddParameters(ref LobjCon, "@xmlData", LsXmlData[0], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[2], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@property_id", FsPropertyID, SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
                        break;
                    case 1: //Copy
                        // Copy takes the target property from LsXmlData[0] rather than the log
                        // parameters, so six elements are needed, with element 2 as the creation
                        // date.
                        LobjCon.SpName = "backprocdb..glAcctGroupCode_copy";
                        FobjCommon.AddParameters(ref LobjCon, "@property_id", LsXmlData[0], SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@from_property_id", LsXmlData[1], SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@date_created", LsXmlData[2], SqlDbType.Date);
                        FobjCommon.AddParameters(ref LobjCon, "@created_by", LsXmlData[3], SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@validate", LsXmlData[4], SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@over_write", LsXmlData[5], SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
                        break;
                }
                FobjCommon.Execute(ref LobjCon, ref LdataSet);
                // Copy always reports the first output value. Save reports it only when
                // ReturnStatus is 1 and otherwise leaves LsStatusMsg as passed in.
                if (LiMethodID == 1)
                {
                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                }
                else
                {
                    if (LobjCon.ReturnStatus == 1)
                    {
                        LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                    }
                }

                LdataSet = FobjCommon.ReNameLockTable(LdataSet);
            }
            catch (Exception e)
            {
                FobjCommon.WriteLog("SaveXMLData()", e.Source.ToString(), e.Message.ToString());
                throw e;
            }
            finally
            {
                LobjCon =null;
            }
            return LdataSet;
        }
        #endregion
        // End of SaveXMLData

        #region Delete

        public bool DeleteRecord(DBActivity LobjCon, string RecordId, ref string LsStatusMsg)
        {
            // Returns false without calling the database.
            return false;
        }

        #endregion
        // End Of Delete

    }

}
