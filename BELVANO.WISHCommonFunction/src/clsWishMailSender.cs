/*
 * Sends email over SMTP in one of two forms. The first is a report-ready notice built from a
 * configured template with a login link. The second is a message whose subject, body, CC list and
 * attachments come from the caller. GetSMTPSetting collects server, port, SSL flag, credentials,
 * sender, subject, link base and body template, first from app settings and then from a matching
 * row of an SMTP.xml file chosen by property or chain id. Both full SendMail versions put every
 * recipient of a semicolon list on one message, send it once, and report failure through a false
 * result plus an error text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Net;
using System.Net.Mail;
using System.IO;
using System.Security.Cryptography;

namespace BELVANO.WISHCommonFunction
{
    public class clsWishMailSender
    {
        /// <summary>
        /// Log parameters indexed by LogEntryParam; read for logging, for choosing the SMTP file
        /// and row, and for the report link query string.
        /// </summary>
        object[] FobjLogParam;
        clsCommonFunctions FobjCommon;
        /// <summary>
        /// Error sink for the overloads without a ref error argument. It keeps the last failure
        /// text, and a later success does not clear it.
        /// </summary>
        string FsErrorMsg = "";

        public clsWishMailSender()
        {
            // With no log parameters every entry is empty, so the settings come from the app
            // settings or an SMTP.xml row with empty ids, and the report link names no user.
            FobjLogParam = new object[16];
            for (int LiIndex = 0; LiIndex < FobjLogParam.Length; LiIndex++) { FobjLogParam[LiIndex] = ""; }
            FobjCommon = new clsCommonFunctions(FobjLogParam, "BELVANO.WISHCommonFunction.clsWishMailSender");
        }
        /// <summary>
        /// Stores the caller's array; the entries read by index must be non-null, since each is
        /// turned into a string with ToString.
        /// </summary>
        public clsWishMailSender(object[] LobjLogParam)
        {
            FobjLogParam = LobjLogParam;
            FobjCommon = new clsCommonFunctions(LobjLogParam, "BELVANO.WISHCommonFunction.clsWishMailSender");
        }

        /// <summary>
        /// Report-notice overload with no user mail, so the configured sender is used and errors go
        /// to FsErrorMsg.
        /// </summary>
        public bool SendMail(string argMailTO, string argFileType, string argQueueID, string argReportDesc, string argCreatedDate)
        {
            return SendMail(argMailTO, argFileType, argQueueID, argReportDesc, argCreatedDate, "", ref FsErrorMsg);
        }

        /// <summary>
        /// Same as above, but when LsUserMail differs from the configured sender it is used for
        /// ReplyTo and as the sender display name.
        /// </summary>
        public bool SendMail(string argMailTO, string argFileType, string argQueueID, string argReportDesc, string argCreatedDate, string LsUserMail)
        {
            return SendMail(argMailTO, argFileType, argQueueID, argReportDesc, argCreatedDate, LsUserMail, ref FsErrorMsg);
        }

        /// <summary>
        /// Report-notice sender: subject, body template and link base come from GetSMTPSetting, and
        /// the date and report link are substituted into the template. Returns true only when a
        /// message was handed to SmtpClient.Send.
        /// </summary>
        public bool SendMail(string argMailTO, string argFileType, string argQueueID, string argReportDesc, string argCreatedDate, string LsUserMail, ref string LsErrorMsg)
        {
            MailMessage LobjMailMsgs = null;
            MailAddress objfrommailadd = null;
            MailAddress objtomailadd = null;
            SmtpClient SMTPServer = null;
            string LstrMAILBODY = null;
            string LstrQueryString = null;
            string[] LarrTo = null;
            bool LbMailSent = false;
            bool flgSendAll = false;
            string LsMAILFROM = null;

            try
            {
                FobjCommon.WriteLog("SendMail()");

                string LsSMTPServer = "";
                string LsSMTPPort = "";
                string LsSMTPEnableSsl = "";
                string LsSMTPUserName = "";
                string LsSMTPPassword = "";
                string LsMAILSUBJECT = "";
                string LsMAILURL = "";
                string LsMAILBODY = "";

                GetSMTPSetting(ref LsSMTPServer, ref LsSMTPPort, ref LsSMTPEnableSsl, ref LsSMTPUserName, ref LsSMTPPassword, ref LsMAILFROM, ref LsMAILSUBJECT, ref LsMAILURL, ref LsMAILBODY);

                // An empty user mail falls back to the configured sender, so ReplyTo always has a
                // value.
                if (LsUserMail == "")
                { LsUserMail = LsMAILFROM; }

                flgSendAll = true;
                // When the two differ, the From address stays the configured sender and the user
                // mail becomes its display name.
                if (LsMAILFROM == LsUserMail)
                {
                    objfrommailadd = new System.Net.Mail.MailAddress(LsMAILFROM);
                }
                else
                {
                    objfrommailadd = new System.Net.Mail.MailAddress(LsMAILFROM, LsUserMail);
                }

                // A list containing semicolons goes through the loop; without one, the whole
                // string is treated as a single recipient.
                if (argMailTO.Contains(";"))
                {
                    LarrTo = new string[0];
                    LarrTo = argMailTO.Split(';');
                    // The first non-empty entry becomes the primary To, every following non-empty
                    // entry is added to the same message, and the loop stops after one send. For
                    // example ';a;;b' skips the empty first entry, builds the message at index 1
                    // for a, adds b, and sends once. A list of only separators sends nothing and
                    // returns false without setting an error.
                    for (int iLoop = 0; iLoop < LarrTo.Length; iLoop++)// microsoft will send email to all recipient in single message, 
                    {
                        if (LarrTo[iLoop].ToString().Trim() != "")
                        {
                            objtomailadd = new System.Net.Mail.MailAddress(LarrTo[iLoop].ToString().Trim());
                            LobjMailMsgs = new System.Net.Mail.MailMessage(objfrommailadd, objtomailadd);
                            LobjMailMsgs.ReplyTo = new MailAddress(LsUserMail);
                            // flgSendAll is set true before the loop and never changed, so this
                            // branch always runs.
                            if (flgSendAll)//if single mail sent to all valid recipient in the list, 
                            {
                                for (int jLoop = (iLoop + 1); jLoop < LarrTo.Length; jLoop++)
                                {
                                    if (LarrTo[jLoop].ToString().Trim() != "")
                                    { LobjMailMsgs.To.Add(new MailAddress(LarrTo[jLoop].ToString().Trim())); }
                                }
                            }
                            LobjMailMsgs.IsBodyHtml = true;
                            LobjMailMsgs.Subject = LsMAILSUBJECT;
                            // Link to frmlogin.aspx under the configured URL. It carries the
                            // report source, file type, queue id and the user, property, module,
                            // product and chain ids from the log parameters, and shows
                            // argReportDesc as its text.
                            LstrQueryString = " <a href=\"" + LsMAILURL + "/frmlogin.aspx?src=report&filetype=" + argFileType + "&qid=" + argQueueID + "&user_id=" + FobjLogParam[(int)LogEntryParam.UserID].ToString() + "&property_id=" + FobjLogParam[(int)LogEntryParam.PropertyID].ToString() + "&module_id=" + FobjLogParam[(int)LogEntryParam.ModuleID].ToString() + "&product_id=" + FobjLogParam[(int)LogEntryParam.ProductID].ToString() + "&chain_id=" + FobjLogParam[(int)LogEntryParam.ChainID].ToString() + "\">" + argReportDesc + "</a> ";
                            LstrMAILBODY = LsMAILBODY;
                            // The template's [DATE] and [URL] markers are replaced; a template
                            // without them is sent unchanged.
                            LstrMAILBODY = LstrMAILBODY.Replace("[DATE]", argCreatedDate).Replace("[URL]", LstrQueryString);

                            LobjMailMsgs.Body = LstrMAILBODY;

                            // Checked after substitution. The body test runs second, so when both
                            // are missing the reported text is 'Body content missing'. The early
                            // return still passes through finally, which disposes the message.
                            string Lsvalidate = "";
                            if (LsMAILSUBJECT == null || LsMAILSUBJECT.Trim() == ""){
                                Lsvalidate = "Subject missing";}
                            if ((LstrMAILBODY == null || LstrMAILBODY.Trim() == "")){
                                Lsvalidate = "Body content missing";}
                            if (Lsvalidate != ""){
                                LsErrorMsg = Lsvalidate;
                                FobjCommon.WriteLog("SendMail()", "Email Failed", Lsvalidate);
                                return false;}
                            
                            LobjMailMsgs.Priority = System.Net.Mail.MailPriority.Normal;
                            SMTPServer = new SmtpClient(LsSMTPServer);
                            // An empty user name makes the client send with the process's default
                            // network credentials instead of a name and password.
                            if (LsSMTPUserName == "")
                            {SMTPServer.Credentials = CredentialCache.DefaultNetworkCredentials;}
                            else
                            {SMTPServer.Credentials = new System.Net.NetworkCredential(LsSMTPUserName, LsSMTPPassword);}

                            SMTPServer.EnableSsl = false;
                            // Only an exact Y enables SSL; any other value, including a lowercase
                            // y, leaves it off.
                            if (LsSMTPEnableSsl == "Y")
                            { SMTPServer.EnableSsl = true; }

                            // The port string must parse as a 16-bit number; an empty or
                            // non-numeric value throws and is reported through the catch.
                            SMTPServer.Port = Convert.ToInt16(LsSMTPPort);
                            SMTPServer.Send(LobjMailMsgs);
                            LbMailSent = true;

                            // Always true here, so exactly one message is sent for the whole list.
                            if (flgSendAll) break;
                        }
                    }
                }
                else
                {
                    // Single-recipient path with the same template, validation and SMTP setup as
                    // the loop. An empty or malformed address throws in MailAddress and ends in
                    // the catch.
                    objtomailadd = new System.Net.Mail.MailAddress(argMailTO);
                    LobjMailMsgs = new System.Net.Mail.MailMessage(objfrommailadd, objtomailadd);
                    LobjMailMsgs.ReplyTo = new MailAddress(LsUserMail);
                    LobjMailMsgs.IsBodyHtml = true;
                    LobjMailMsgs.Subject = LsMAILSUBJECT;
                    LstrQueryString = " <a href=\"" + LsMAILURL + "/frmlogin.aspx?src=report&filetype=" + argFileType + "&qid=" + argQueueID + "&user_id=" + FobjLogParam[(int)LogEntryParam.UserID].ToString() + "&property_id=" + FobjLogParam[(int)LogEntryParam.PropertyID].ToString() + "&module_id=" + FobjLogParam[(int)LogEntryParam.ModuleID].ToString() + "&product_id=" + FobjLogParam[(int)LogEntryParam.ProductID].ToString() + "&chain_id=" + FobjLogParam[(int)LogEntryParam.ChainID].ToString() + "\">" + argReportDesc + "</a> ";
                    LstrMAILBODY = LsMAILBODY;
                    LstrMAILBODY = LstrMAILBODY.Replace("[DATE]", argCreatedDate).Replace("[URL]", LstrQueryString);
                    LobjMailMsgs.Body = LstrMAILBODY;
                    string Lsvalidate = "";
                    if (LsMAILSUBJECT == null || LsMAILSUBJECT.Trim() == ""){
                        Lsvalidate = "Subject missing";}
                    if ((LstrMAILBODY == null || LstrMAILBODY.Trim() == "")){
                        Lsvalidate = "Body content missing";}
                    if (Lsvalidate != ""){
                        LsErrorMsg = Lsvalidate;
                        FobjCommon.WriteLog("SendMail()", "Email Failed", Lsvalidate);
                        return false;}
                    LobjMailMsgs.Priority = System.Net.Mail.MailPriority.Normal;
                    SMTPServer = new SmtpClient(LsSMTPServer);
                    if (LsSMTPUserName == "")
                    {SMTPServer.Credentials = CredentialCache.DefaultNetworkCredentials;}
                    else
                    {SMTPServer.Credentials = new System.Net.NetworkCredential(LsSMTPUserName, LsSMTPPassword);}

                    SMTPServer.EnableSsl = false;
                    if (LsSMTPEnableSsl == "Y")
                    {SMTPServer.EnableSsl = true;}

                    SMTPServer.Port = Convert.ToInt16(LsSMTPPort);
                    SMTPServer.Send(LobjMailMsgs);
                    LbMailSent = true;
                }
            }
            catch (Exception ex)
            {
                // Failures become a false result. The exception text, plus the inner exception's
                // text when present, goes to LsErrorMsg, and the log entry adds the report
                // description and queue id.
                LsErrorMsg = ex.Message.ToString();
                if (ex.InnerException != null)
                { LsErrorMsg = LsErrorMsg + ", " + ex.InnerException.Message.ToString(); }
                FobjCommon.WriteLog("SendMail()", ex.Source.ToString(), ex.Message.ToString() + "(" + argReportDesc + "-Query ID:" + argQueueID + ")");
            }
            finally
            {
                // Runs on success, on failure and on the validation return alike, releasing the
                // message with its attachments and the SMTP client.
                if (LobjMailMsgs != null)
                {
                    LobjMailMsgs.Dispose();
                }

                LobjMailMsgs = null;
                objfrommailadd = null;
                objtomailadd = null;

                if (SMTPServer != null)
                {
                    SMTPServer.Dispose();
                }
                SMTPServer = null;
                LarrTo = null;
                LstrMAILBODY = null;
            }
            return LbMailSent;
        }


        /// <summary>
        /// Caller-content overloads: CC defaults to empty, attachments to none and user mail to
        /// empty, and errors are written to FsErrorMsg.
        /// </summary>
        public bool SendMail(string argMailTO, string argMailForm, string argSubject, string argMailBody, string argSMTPServer, string argFileType, string argCreatedDate)
        {
            return SendMail(argMailTO, "", argMailForm, argSubject, argMailBody, argSMTPServer, argFileType, argCreatedDate, null, "", ref FsErrorMsg);
        }

        public bool SendMail(string argMailTO, string argMailForm, string argSubject, string argMailBody, string argSMTPServer, string argFileType, string argCreatedDate, object[] LobjFileLists)
        {
            return SendMail(argMailTO, "", argMailForm, argSubject, argMailBody, argSMTPServer, argFileType, argCreatedDate, LobjFileLists, "", ref FsErrorMsg);
        }
        public bool SendMail(string argMailTO, string argMailCC, string argMailForm, string argSubject, string argMailBody, string argSMTPServer, string argFileType, string argCreatedDate, object[] LobjFileLists)
        {
            return SendMail(argMailTO, argMailCC, argMailForm, argSubject, argMailBody, argSMTPServer, argFileType, argCreatedDate, LobjFileLists, "", ref FsErrorMsg);
        }
        public bool SendMail(string argMailTO, string argMailCC, string argMailForm, string argSubject, string argMailBody, string argSMTPServer, string argFileType, string argCreatedDate, object[] LobjFileLists, string LsUserMail)
        {
            return SendMail(argMailTO, argMailCC, argMailForm, argSubject, argMailBody, argSMTPServer, argFileType, argCreatedDate, LobjFileLists, LsUserMail, ref FsErrorMsg);
        }
        /// <summary>
        /// Sends a caller-supplied subject and body, optionally with CC and file attachments, using
        /// the SMTP settings from GetSMTPSetting.
        /// </summary>
        public bool SendMail(string argMailTO, string argMailCC, string argMailForm, string argSubject, string argMailBody, string argSMTPServer, string argFileType, string argCreatedDate, object[] LobjFileLists, string LsUserMail, ref string LsErrorMsg)
        {
            MailMessage LobjMailMsgs = null;
            MailAddress objfrommailadd = null;
            MailAddress objtomailadd = null;
            SmtpClient SMTPServer = null;
            string[] LarrTo = null;
            string[] LarrCC = null;
            bool LbMailSent = false;
            bool flgSendAll = false;
            try
            {
                FobjCommon.WriteLog("SendMail()");

                string LsSMTPServer = "";
                string LsSMTPPort = "";
                string LsSMTPEnableSsl = "";
                string LsSMTPUserName = "";
                string LsSMTPPassword = "";
                string LsMAILFROM = "";
                string LsMAILSUBJECT = "";
                string LsMAILURL = "";
                string LsMAILBODY = "";

                GetSMTPSetting(ref LsSMTPServer, ref LsSMTPPort, ref LsSMTPEnableSsl, ref LsSMTPUserName, ref LsSMTPPassword, ref LsMAILFROM, ref LsMAILSUBJECT, ref LsMAILURL, ref LsMAILBODY);

                // argSMTPServer is a fallback, used only when neither the app settings nor the
                // SMTP file gave a server.
                if (LsSMTPServer == "" && argSMTPServer != "")
                { LsSMTPServer = argSMTPServer; }

                // The sender address always comes from the settings; the argMailForm value passed
                // in is replaced here.
                argMailForm = LsMAILFROM;

                if (LsUserMail == "")
                { LsUserMail = argMailForm; }

                if(argMailForm==LsUserMail)
                {
                objfrommailadd = new System.Net.Mail.MailAddress(argMailForm);
                }
                else
                {
                objfrommailadd = new System.Net.Mail.MailAddress(argMailForm, LsUserMail);
                }

                flgSendAll = true;

                // Split is applied even without a semicolon, giving a one-element list, so single
                // and multiple recipients share this loop with the same first-entry-plus-rest
                // rule.
                LarrTo = argMailTO.Split(';');
                for (int iLoop = 0; iLoop < LarrTo.Length; iLoop++)// microsoft will send email to all recipient in single message, 
                {
                    if (LarrTo[iLoop].ToString().Trim() != "")
                    {
                        objtomailadd = new System.Net.Mail.MailAddress(LarrTo[iLoop].ToString().Trim());
                        LobjMailMsgs = new System.Net.Mail.MailMessage(objfrommailadd, objtomailadd);
                        LobjMailMsgs.ReplyTo = new MailAddress(LsUserMail);
                        if (flgSendAll)//if single mail sent to all valid recipient in the list, 
                        {
                            for (int jLoop = (iLoop + 1); jLoop < LarrTo.Length; jLoop++)
                            {
                                if (LarrTo[jLoop].ToString().Trim() != "")
                                { LobjMailMsgs.To.Add(new MailAddress(LarrTo[jLoop].ToString().Trim())); }
                            }
                        }

                        // A null CC is treated as empty; each non-empty entry of a semicolon list
                        // is added to the one message.
                        if (argMailCC == null) { argMailCC = ""; }
                        if (argMailCC != "")
                        {
                            LarrCC = argMailCC.Split(';');
                            for (int jLoop = 0; jLoop < LarrCC.Length; jLoop++)
                            {
                                if (LarrCC[jLoop].ToString().Trim() != "")
                                { LobjMailMsgs.CC.Add(new MailAddress(LarrCC[jLoop].ToString().Trim())); }
                            }
                        }

                        LobjMailMsgs.IsBodyHtml = true;
                        LobjMailMsgs.Subject = argSubject;
                        LobjMailMsgs.Body = argMailBody;

                        // Validates the caller's subject and body, not the configured template.
                        // The ordering of the two checks and the early return work as in the
                        // report sender.
                        string Lsvalidate = "";
                        if (argSubject == null || argSubject.Trim() == ""){
                        Lsvalidate = "Subject missing";}
                        if ((argMailBody == null || argMailBody.Trim() == "")){
                            Lsvalidate = "Body content missing";}
                        if (Lsvalidate != "")
                        {
                            LsErrorMsg = Lsvalidate;
                            FobjCommon.WriteLog("SendMail()", "Email Failed", Lsvalidate);
                            return false;
                        }                                         
                        
                         // Null entries and paths that do not exist on disk are skipped without
                         // error, so a message can go out with fewer attachments than were listed.
                         if (LobjFileLists != null) {
                             for (int jLoop = 0; jLoop < LobjFileLists.Length; jLoop++) {
                                    if (LobjFileLists[jLoop] != null && System.IO.File.Exists(LobjFileLists[jLoop].ToString())) {
                                        LobjMailMsgs.Attachments.Add(new System.Net.Mail.Attachment(LobjFileLists[jLoop].ToString())); } } }
                                                   
                            LobjMailMsgs.IsBodyHtml = true;
                            LobjMailMsgs.Priority = System.Net.Mail.MailPriority.Normal;
                            SMTPServer = new SmtpClient(LsSMTPServer);
                            
                            if (LsSMTPUserName == "")
                            { SMTPServer.Credentials = CredentialCache.DefaultNetworkCredentials; }
                            else
                            { SMTPServer.Credentials = new System.Net.NetworkCredential(LsSMTPUserName, LsSMTPPassword); }

                            SMTPServer.EnableSsl = false;
                            if (LsSMTPEnableSsl == "Y")
                            { SMTPServer.EnableSsl = true; }

                            SMTPServer.Port = Convert.ToInt16(LsSMTPPort);                            
                            SMTPServer.Send(LobjMailMsgs);
                            LbMailSent = true;
                        
                        // Stops after the first send, since that message already holds every
                        // recipient.
                        if (flgSendAll) break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Same error handling as the report sender, but without the report details in the
                // log entry.
                LsErrorMsg = ex.Message.ToString();
                if (ex.InnerException != null)
                { LsErrorMsg = LsErrorMsg + ", " + ex.InnerException.Message.ToString(); }
                FobjCommon.WriteLog("SendMail()", ex.Source.ToString(), ex.Message.ToString());
            }
            finally
            {
                if (LobjMailMsgs != null)
                {
                    LobjMailMsgs.Dispose();
                }

                LobjMailMsgs = null;
                objfrommailadd = null;
                objtomailadd = null;

                if (SMTPServer != null)
                {
                    SMTPServer.Dispose();
                }
                SMTPServer = null;
                LarrTo = null;

            }
            return LbMailSent;
        }		

        /// <summary>
        /// Fills the ref values in two layers: app settings first, then a matching SMTP row that
        /// overrides them. Values found in neither source keep what the caller passed in, which is
        /// empty in both SendMail versions. Always returns true; errors, such as a missing
        /// DeploymentXMLPath setting, propagate to the caller's catch.
        /// </summary>
        private bool GetSMTPSetting(ref string LsSMTPServer, ref string LsSMTPPort, ref string LsSMTPEnableSsl, ref string LsSMTPUserName, ref string LsSMTPPassword, ref string LsMAILFROM, ref string LsMAILSUBJECT, ref string LsMAILURL, ref string LsMAILBODY)
        {
            if (ConfigurationManager.AppSettings["SMTPServer"] != null)
            { LsSMTPServer = ConfigurationManager.AppSettings["SMTPServer"].ToString(); }
            if (ConfigurationManager.AppSettings["SMTPPort"] != null)
            { LsSMTPPort = ConfigurationManager.AppSettings["SMTPPort"].ToString(); }
            if (ConfigurationManager.AppSettings["SMTPEnableSsl"] != null)
            { LsSMTPEnableSsl = ConfigurationManager.AppSettings["SMTPEnableSsl"].ToString(); }
            if (ConfigurationManager.AppSettings["SMTPUserName"] != null)
            { LsSMTPUserName = ConfigurationManager.AppSettings["SMTPUserName"].ToString(); }
            if (ConfigurationManager.AppSettings["SMTPPassword"] != null)
            { LsSMTPPassword = ConfigurationManager.AppSettings["SMTPPassword"].ToString(); }
            if (ConfigurationManager.AppSettings["MAILFROM"] != null)
            { LsMAILFROM = ConfigurationManager.AppSettings["MAILFROM"].ToString(); }
            if (ConfigurationManager.AppSettings["MAILSUBJECT"] != null)
            { LsMAILSUBJECT = ConfigurationManager.AppSettings["MAILSUBJECT"].ToString(); }
            if (ConfigurationManager.AppSettings["MAILURL"] != null)
            { LsMAILURL = ConfigurationManager.AppSettings["MAILURL"].ToString(); }
            if (ConfigurationManager.AppSettings["MAILBODY"] != null)
            { LsMAILBODY = ConfigurationManager.AppSettings["MAILBODY"].ToString(); }

            string LsPropertyId = FobjLogParam[(int)LogEntryParam.PropertyID].ToString();
            string LsSMTPFileName = "SMTP.xml";
            string LsChainId = FobjLogParam[(int)LogEntryParam.ChainID].ToString();
            string LsProductId = FobjLogParam[(int)LogEntryParam.ProductID].ToString();
            string LsModuleId = FobjLogParam[(int)LogEntryParam.ModuleID].ToString();

            string LsDeploymentXMLPath = ConfigurationManager.AppSettings["DeploymentXMLPath"].ToString();
            // File choice falls from a property-specific file to a chain-specific one to the plain
            // SMTP.xml. For property id P1 the first candidate is P1_SMTP.xml. If the chosen file
            // is absent, the app settings stand.
            if (System.IO.File.Exists(LsDeploymentXMLPath + "/" + LsPropertyId + "_" + LsSMTPFileName))
            { LsSMTPFileName = LsPropertyId + "_" + LsSMTPFileName; }
            else if (System.IO.File.Exists(LsDeploymentXMLPath + "/" + LsChainId + "_" + LsSMTPFileName))
            { LsSMTPFileName = LsChainId + "_" + LsSMTPFileName; }
            if (System.IO.File.Exists(LsDeploymentXMLPath + "/" + LsSMTPFileName))
            {
                DataSet LobjDS = new DataSet();
                LobjDS.ReadXml(LsDeploymentXMLPath + "/" + LsSMTPFileName);
                // The row match narrows step by step: chain, property, product and module first,
                // then without module, then without product, then chain alone. The first row of
                // the first non-empty match is used.
                DataRow[] LobjDRow = LobjDS.Tables["SMTP"].Select("ChainID='" + LsChainId + "' and PropertyID='" + LsPropertyId + "' and ProductID='" + LsProductId + "' and ModuleID='" + LsModuleId + "'");
                if (LobjDRow.Length == 0)
                { LobjDRow = LobjDS.Tables["SMTP"].Select("ChainID='" + LsChainId + "' and PropertyID='" + LsPropertyId + "' and ProductID='" + LsProductId + "'"); }
                if (LobjDRow.Length == 0)
                { LobjDRow = LobjDS.Tables["SMTP"].Select("ChainID='" + LsChainId + "' and PropertyID='" + LsPropertyId + "'"); }
                if (LobjDRow.Length == 0)
                { LobjDRow = LobjDS.Tables["SMTP"].Select("ChainID='" + LsChainId + "'"); }
                // A matching row overwrites the six core settings, even with empty values.
                // Subject, URL and body are taken only when the file has those columns.
                if (LobjDRow.Length != 0)
                {
                    LsSMTPServer = LobjDRow[0]["SMTPServer"].ToString().Trim();
                    LsSMTPPort = LobjDRow[0]["SMTPPort"].ToString().Trim();
                    LsSMTPEnableSsl = LobjDRow[0]["SMTPEnableSsl"].ToString().Trim();
                    LsSMTPUserName = LobjDRow[0]["SMTPUserName"].ToString().Trim();
                    LsSMTPPassword = LobjDRow[0]["SMTPPassword"].ToString().Trim();
                    LsMAILFROM = LobjDRow[0]["MAILFROM"].ToString().Trim();
                    if (LobjDS.Tables["SMTP"].Columns.Contains("MAILSUBJECT"))
                    { LsMAILSUBJECT = LobjDRow[0]["MAILSUBJECT"].ToString().Trim(); }
                    
                    if (LobjDS.Tables["SMTP"].Columns.Contains("MAILURL"))
                    { LsMAILURL = LobjDRow[0]["MAILURL"].ToString().Trim(); }
                    
                    if (LobjDS.Tables["SMTP"].Columns.Contains("MAILBODY"))
                    { LsMAILBODY = LobjDRow[0]["MAILBODY"].ToString().Trim(); }
                }
                LobjDS = null; LobjDRow = null;
            }
            return true;
        }

    }
}
