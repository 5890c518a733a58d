  /*
   * Runs the stored procedure glLoadAllocation, sending LiMethodID as @program_id so that one
   * procedure serves three steps, each with its own extra parameters. Three parameters are added
   * for every ID before the switch adds the rest. After execution the return status comes back as
   * text in LsErrorCode, and the @status_msg output comes back in LsErrorMsg. The other three
   * methods return null or false without database work.
   */
  using System;
using System.Data;
using BELVANO.WISHDB;
using BELVANO.WISHCommonFunction;

namespace BELVANO.GLDAL
{
    public class clsAllocationWizard : IDAL
    {
        #region Comman Variable Decalaration

        clsCommonFunctions FobjCommon;
        /// <summary>
        /// The values are 1, 2 and 3, since LoadData and AllocAccount follow AllocLoad = 1;
        /// LiMethodID is compared against them below.
        /// </summary>
        enum MethodID { AllocLoad = 1, LoadData, AllocAccount };

        #endregion
       
        #region Constructor

        public clsAllocationWizard(object[] LobjLogParam)
        {
            FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsAllocationWizard.cs");
        }

        #endregion
        // End Of Constructor


        #region Load

        public DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet LdataSet;
            string[] key = null;
            try
            {
                FobjCommon.WriteLog("LoadBrwData()");
                LdataSet = new DataSet();

                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..glLoadAllocation";
                // Sent for every ID; the property comes from the connection object, not from the
                // log parameters.
                FobjCommon.AddParameters(ref LobjCon, "@program_id", LiMethodID, SqlDbType.Int);               
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.NVarChar);
                // The incoming LsErrorCode is sent as the status message output and is
                // overwritten below with the return status.
                FobjCommon.AddParameters(ref LobjCon, "@status_msg", LsErrorCode, ParameterDirection.Output, SqlDbType.NVarChar);               

                switch (LiMethodID)
                {
                    case (int)MethodID.AllocLoad:
                        FobjCommon.AddParameters(ref LobjCon, "@date_business", LobjParam[0], SqlDbType.DateTime);

                        // Only this step passes names to ReNameLockTable; for other IDs key stays
                        // null.
                        key = new string[] { "FinStartDate","DOCSEQ","GLJVTT","GLYPSQ"};
                        break;

                    // LoadData needs seven elements: the business date and six text values.
                    case (int)MethodID.LoadData:
                        FobjCommon.AddParameters(ref LobjCon, "@date_business", LobjParam[0], SqlDbType.DateTime);
                        FobjCommon.AddParameters(ref LobjCon, "@dr_text", LobjParam[1], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@cr_text", LobjParam[2], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@fa_text", LobjParam[3], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@fp_text", LobjParam[4], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@ac_text", LobjParam[5], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@sc_text", LobjParam[6], SqlDbType.NVarChar);
                        break;

                    // LobjParam[2] and [3] are each sent twice, so the account period and the
                    // transaction period are always the same range. Six elements are needed, with
                    // [4] as the amount.
                    case (int)MethodID.AllocAccount:                       
                        FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[0], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@gl_account_no", LobjParam[1], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@ws_date_start_acct", LobjParam[2], SqlDbType.DateTime);
                        FobjCommon.AddParameters(ref LobjCon, "@ws_date_end_acct", LobjParam[3], SqlDbType.DateTime);
                        FobjCommon.AddParameters(ref LobjCon, "@ws_date_start_trans", LobjParam[2], SqlDbType.DateTime);
                        FobjCommon.AddParameters(ref LobjCon, "@ws_date_end_trans", LobjParam[3], SqlDbType.DateTime);
                        FobjCommon.AddParameters(ref LobjCon, "@ws_amount", LobjParam[4], SqlDbType.Money);
                        FobjCommon.AddParameters(ref LobjCon, "@ws_check", LobjParam[5], SqlDbType.NVarChar);
                        break;
                }
               
                FobjCommon.Execute(ref LobjCon,ref LdataSet);               
                LdataSet = FobjCommon.ReNameLockTable(LdataSet,key);

                // The return status as text (status 0 becomes "0") replaces the value that was
                // sent as @status_msg.
                LsErrorCode = Convert.ToString(LobjCon.ReturnStatus);

                // Index 1 is @status_msg, the only output declared.
                if (LobjCon.OutputParameters.Count > 0)
                {
                    LsErrorMsg = Convert.ToString(LobjCon.OutputParameters[1].Value);
                }
                // The return happens inside try, so the finally block below still runs after the
                // result is taken.
                return LdataSet;
            }
            catch (Exception e)
            {
                FobjCommon.WriteLog("LoadBrwData()", e.Source.ToString(), e.Message.ToString());
                throw e;
            }
            finally
            {
                LobjCon = null;
                // The helper is cleared after each call, so use a new instance for the next one.
                FobjCommon = null;
            }
        }

        #endregion
        // End of LoadBrwData


        #region Load Dlg

        public DataSet LoadDlgData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            // Returns null without database work.
            return null;
        }
        #endregion
        // End of LoadDlgData

        #region Save

        public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            return null;
        }
        #endregion
        // End of SaveXMLData
        
        #region Delete

        public bool DeleteRecord(DBActivity con, string StatCode, ref string StatusMsg)
        {
            return false;
        }

        #endregion
        // End Of Delete

    }

}
