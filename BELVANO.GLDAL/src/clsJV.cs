/*
 * Data access for journal vouchers. Each IDAL member picks a backprocdb stored procedure from
 * LiMethodID, binds fixed positions of the caller's array as parameters through
 * clsCommonFunctions, executes on the supplied DBActivity and renames the returned tables so
 * callers can find them by name. LoadBrwData serves four browse or lookup queries, LoadDlgData
 * loads one voucher with its lookup tables, and SaveXMLData saves a voucher or an inter-unit
 * transfer and reports the outcome as a string. The load methods null FobjCommon in their finally
 * blocks, so a fresh clsJV is needed for each call after one of them.
 */
using System;
using System.Data;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    public class clsJV : IDAL
    {
        #region instances variable
               
        /// <summary>
        /// Helper built in the constructor and set to null by LoadBrwData and LoadDlgData when they
        /// finish.
        /// </summary>
        private clsCommonFunctions FobjCommon;
        private string FsPropertyID;
        /// <summary>
        /// Separator between the fields of the journal-save status message built in SaveXMLData.
        /// </summary>
        private char FcDivider = '|';
        #endregion
        public clsJV(Object[] LobjLogParam)
        {
            this.FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsJV.cs");
        }
        #region Interface Method       
        /// <summary>
        /// LiMethodID selects the procedure: 0 is glJVBrw, 1 is glJV_IUT, 2 is glJV_SourceJrnl and
        /// 3 is gl18q_09. LobjParam is positional and each branch reads fixed indices, so its
        /// layout must match the method id.
        /// </summary>
        public DataSet LoadBrwData(DBActivity LobjCon, ref Object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet LdsResult = null;
            string[] LsTableNames = null ;
            try
            {
                FobjCommon.WriteLog("LoadBrwData()");
                LdsResult = new DataSet();
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString(); 
                LobjCon.CommandType = CommandType.StoredProcedure;
                // Methods other than 3 are paged, with indices 0 to 5 carrying page index, page
                // size, condition field, page condition, sort field and sort order. Their
                // branch-specific values start at index 6, while method 3 skips paging and reads
                // from index 1.
                if (LiMethodID != 3)
                {
                    FobjCommon.AddParameters(ref LobjCon, "@pageindex", LobjParam[0], SqlDbType.Int);
                    FobjCommon.AddParameters(ref LobjCon, "@pagesize", LobjParam[1], SqlDbType.Int);
                    FobjCommon.AddParameters(ref LobjCon, "@conditionfield", LobjParam[2], SqlDbType.VarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@pagecondition", LobjParam[3], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@sortcondition", LobjParam[4], SqlDbType.VarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@sortorder", LobjParam[5], SqlDbType.VarChar);
                }
                if (LiMethodID == 0)
                {
                    LobjCon.SpName = "backprocdb..glJVBrw";
                    FobjCommon.AddParameters(ref LobjCon, "@trans_type", LobjParam[6], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@start_date", LobjParam[7], SqlDbType.DateTime);
                    FobjCommon.AddParameters(ref LobjCon, "@end_date", LobjParam[8], SqlDbType.DateTime);
                    FobjCommon.AddParameters(ref LobjCon, "@doc_no", LobjParam[9], SqlDbType.NVarChar);                    
                    FobjCommon.AddParameters(ref LobjCon, "@type_of_sel", LobjParam[10], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@search_on", LobjParam[11], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@search_op", LobjParam[12], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@search_text", LobjParam[13], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@source_id", LobjParam[14], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjParam[15], SqlDbType.NVarChar);
                    // The four parameters at indices 16 to 19 (user, log flag, action taken,
                    // remarks) are sent only when the array has more than 17 entries, and the
                    // branch then reads up to index 19. A shorter array runs the browse without
                    // them.
                    if (LobjParam.Length > 17)
                    {
                        FobjCommon.AddParameters(ref LobjCon, "@user_id", LobjParam[16], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@add_log", LobjParam[17], SqlDbType.NVarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@action_taken", LobjParam[18], SqlDbType.NVarChar);               
                        FobjCommon.AddParameters(ref LobjCon, "@action_remarks", LobjParam[19], SqlDbType.NVarChar);
                    }
                }
                else if (LiMethodID == 1)
                {
                    LobjCon.SpName = "backprocdb..glJV_IUT";
                    FobjCommon.AddParameters(ref LobjCon, "@snd_property_id", LobjParam[6], SqlDbType.NVarChar);
                    // A date is bound only when it is non-blank after trimming, so an open bound
                    // leaves that parameter out of the call. For example, LobjParam[7] = " " omits
                    // @start_date while a filled [8] still sends @end_date.
                    if(LobjParam[7].ToString().Trim()!="")
                        FobjCommon.AddParameters(ref LobjCon, "@start_date", LobjParam[7], SqlDbType.DateTime);
                    if (LobjParam[8].ToString().Trim() != "")                        
                        FobjCommon.AddParameters(ref LobjCon, "@end_date", LobjParam[8], SqlDbType.DateTime);
                    FobjCommon.AddParameters(ref LobjCon, "@type", LobjParam[9], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@dr_text", LobjParam[10], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@cr_text", LobjParam[11], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@process_text", LobjParam[12], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@dispute_text", LobjParam[13], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@close_text", LobjParam[14], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjParam[15], SqlDbType.NVarChar);
                }
                else if (LiMethodID == 2)
                {
                    LobjCon.SpName = "backprocdb..glJV_SourceJrnl";
                    FobjCommon.AddParameters(ref LobjCon, "@trans_type", LobjParam[6], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@trans_date", LobjParam[7], SqlDbType.DateTime);
                    FobjCommon.AddParameters(ref LobjCon, "@doc_no", LobjParam[8], SqlDbType.NVarChar);                    
                    FobjCommon.AddParameters(ref LobjCon, "@gl_account_no", LobjParam[9], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjParam[10], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@source_gl_seq_no", LobjParam[11], SqlDbType.Int);
                    FobjCommon.AddParameters(ref LobjCon, "@trans_seq_no", LobjParam[12], SqlDbType.Int);
                    FobjCommon.AddParameters(ref LobjCon, "@show_dtls", LobjParam[13], SqlDbType.NVarChar);
                }
                else if(LiMethodID == 3)
                {
                    LobjCon.SpName = "backprocdb..gl18q_09";
                    // Index 0 is not read in this branch, and no paging parameters were added for
                    // it.
                    FobjCommon.AddParameters(ref LobjCon, "@seq_no", LobjParam[1], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@source_id", LobjParam[2], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@inv_doc_id", LobjParam[3], SqlDbType.NVarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjParam[4], SqlDbType.NVarChar);                   
                }
                FobjCommon.Execute(ref LobjCon, ref LdsResult);
                // Names apply in the order the procedure returns its result sets. Method 3 names
                // only its first table "Details". The others name "Details" and "TotalRows", and
                // only method 1 fills slots 2 and 3 with its export tables, leaving them null for
                // methods 0 and 2.
                string[] strRenameTables = null;
                if (LiMethodID == 3)
                {
                    strRenameTables = new string[1];
                    strRenameTables[0] = "Details";
                }
                else
                {
                    strRenameTables = new string[4];
                    strRenameTables[0] = "Details";
                    strRenameTables[1] = "TotalRows";
                    //Pass Export Table Name
                    if (LiMethodID == 1)
                    {
                        strRenameTables[2] = "IUT_Upload";
                        strRenameTables[3] = "gl_iut_trans";
                    }
                }
                LdsResult = FobjCommon.ReNameLockTable(LdsResult, strRenameTables);
                strRenameTables = null;
            }
            catch (System.Exception objException)             
            {
                FobjCommon.WriteLog("LoadBrwData()", objException.Source.ToString(), objException.Message.ToString());
                throw (objException);
            }
            finally
            {
                // Runs whether the load succeeded or threw, so any later call on this instance
                // fails at its first FobjCommon use. Nulling LobjCon drops only the local
                // reference, and the caller's DBActivity is untouched.
                FobjCommon = null;
                LobjCon = null;
                LsTableNames = null;
            }
            return LdsResult;
        }

        #endregion

    
        public System.Data.DataSet LoadDlgData(BELVANO.WISHDB.DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet LdsResult = null;
            string[] LsTableNames = null;
            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                LdsResult = new DataSet();
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString(); 
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..glJVData";
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[0], SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@trans_type", LobjParam[1], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@trans_date", LobjParam[2], SqlDbType.DateTime);
                FobjCommon.AddParameters(ref LobjCon, "@doc_no", LobjParam[3], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@complete_jv", LiMethodID, SqlDbType.Bit);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjParam[5], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@all_property", LobjParam[6], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@iut_flag", LobjParam[7], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@vo_project", LobjParam[8], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@vo_form", LobjParam[9], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LobjParam[10], SqlDbType.VarChar);
                FobjCommon.Execute(ref LobjCon, ref LdsResult); 
                // Ten names in the order glJVData returns its result sets, so a change to that
                // order would put the wrong name on a table.
                LsTableNames = new string[10];
                LsTableNames[0] = "JVDetail";
                LsTableNames[1] = "JVLog";
                LsTableNames[2] = "JVGroupCode";
                LsTableNames[3] = "JVAllowColumn";
                LsTableNames[4] = "secondary_control";
                LsTableNames[5] = "TransAllow";
                LsTableNames[6] = "TransType";
                LsTableNames[7] = "CheckBankTrans";
                LsTableNames[8] = "CheckTrigger";
                LsTableNames[9] = "VoFunction";
                LdsResult = FobjCommon.ReNameLockTable(LdsResult, LsTableNames);
            }
            catch (System.Exception objException)
            {
                FobjCommon.WriteLog("LoadDlgData()", objException.Source.ToString(), objException.Message.ToString());
                throw (objException);
            }
            finally
            {
                // Same clearing as in LoadBrwData, so this instance cannot serve another call
                // afterwards.
                FobjCommon = null;
                LobjCon = null;
                LsTableNames = null;
            }
            return LdsResult;
        }

        /// <summary>
        /// LiMethodID 0 saves a journal voucher from eleven entries of LsXmlData, and 1 saves an
        /// inter-unit transfer from five. Any other value runs no procedure and returns an empty
        /// DataSet with LsStatusMsg unchanged.
        /// </summary>
        public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
        {
            DataSet LdsResult = null;
            try
            {
                FobjCommon.WriteLog("SaveXMLData()");
                LdsResult = new DataSet();
                LobjCon.CommandType = CommandType.StoredProcedure;
                //Journal Data save
                if (LiMethodID == 0)
                {
                        LobjCon.SpName = "backprocdb..glJVSave";
                        FobjCommon.AddParameters(ref LobjCon, "@xmldata", LsXmlData[0], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData[1], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@xmltranslog", LsXmlData[2], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@others_info", LsXmlData[3], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@glrcjv_access", LsXmlData[4], SqlDbType.VarChar);
                        FobjCommon.AddParameters(ref LobjCon, "@email_direct_send", LsXmlData[5], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@reference_desc", LsXmlData[6], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@approval_form_desc", LsXmlData[7], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@action_form_desc", LsXmlData[8], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@action_url", LsXmlData[9], SqlDbType.NText);
                        FobjCommon.AddParameters(ref LobjCon, "@email_xml", LsXmlData[10], SqlDbType.NText);
                        // Two output parameters are registered after the inputs, and the status
                        // branch below reads them back by position from OutputParameters.
                        FobjCommon.AddParameters(ref LobjCon, "@return_doc_no", "", ParameterDirection.Output, SqlDbType.VarChar);
                        // The incoming LsStatusMsg is passed as the starting value of this output
                        // parameter.
                        FobjCommon.AddParameters(ref LobjCon, "@status_msg", LsStatusMsg, ParameterDirection.Output, SqlDbType.VarChar);
                     
                        FobjCommon.Execute(ref LobjCon, ref LdsResult);
                        LdsResult = FobjCommon.ReNameLockTable(LdsResult, null);
                        // On failure the message is "false|" followed by both output values, and on
                        // success "true|" followed by the status message. The divider keeps the caller's split by
                        // '|' aligned.
                        if (LobjCon.ReturnStatus == 1)
                        {
                            // For example, ReturnStatus 1 with "A" at OutputParameters[1] and "B"
                            // at [2] gives "false|A|B". Any other status, such as 0, gives
                            // "true|B".
                            LsStatusMsg = "false" + FcDivider + LobjCon.OutputParameters[1].Value.ToString();
                            LsStatusMsg = LsStatusMsg + FcDivider + LobjCon.OutputParameters[2].Value.ToString();
                        }
                        else
                        {
                            LsStatusMsg = "true" + FcDivider + LobjCon.OutputParameters[2].Value.ToString();
                        }
                }
                //IUT Save Call
                else if (LiMethodID == 1)
                {
                    LobjCon.SpName = "backprocdb..glJV_IUT_Save";
                    FobjCommon.AddParameters(ref LobjCon, "@xmldata", LsXmlData[0], SqlDbType.VarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@rcv_property_id", LsXmlData[1], SqlDbType.VarChar);
                    // Only a null date is left out here, so an empty string would still be bound
                    // as DateTime, unlike the blank check in LoadBrwData.
                    if (LsXmlData[2] != null)
                    {
                        FobjCommon.AddParameters(ref LobjCon, "@date_business", LsXmlData[2], SqlDbType.DateTime);
                    }
                    FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[3], SqlDbType.VarChar);
                    FobjCommon.AddParameters(ref LobjCon, "@property_id", LsXmlData[4], SqlDbType.VarChar);
                    FobjCommon.Execute(ref LobjCon, ref LdsResult);
                    // Only status 1 counts as failure, and no divider or detail is added, so the
                    // message is just "true" or "false".
                    if (LobjCon.ReturnStatus == 1)
                    {
                        LsStatusMsg = "false";
                    }
                    else
                    {
                        LsStatusMsg = "true";
                    }
                }                
            }
            catch (System.Exception ex)
            {
                FobjCommon.WriteLog("SaveXMLData()", ex.Source.ToString(), ex.Message.ToString());
                throw (ex);
            }
            finally
            {
                // Only the local reference is cleared, and FobjCommon stays set after a save,
                // unlike after the load methods.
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
    }
}
