/*
 * Writes diagnostic records and login-tracking files to folders under the WPMiscPath setting, and
 * wraps a set of stored-procedure calls made through a caller-supplied DBActivity connection. Log
 * records pass a WriteLogFull filter and are then appended as LOG elements to a per-day XML file.
 * Login tracking keeps one XML file per user, type, property and chain, so a second login with the
 * same key is refused until that file is removed. Every database wrapper follows one order: name
 * the procedure, add parameters through the shared clsCommonFunctions helper, execute, hand back
 * results, and close the connection in finally. Most wrappers also clear the helper field at that
 * point, so such an instance serves one database call and a new clsCommon is needed for the next.
 */
using System;
using System.IO;
using System.Web;
using System.Data;
using System.Xml;
using System.Net;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;
using System.Configuration;

namespace BELVANO.WISHCommonFunction
{
    /// <summary>
    /// Per-instance state is the helper in FobjCommon and the multi-login setting read at
    /// construction; only the log lock is shared by all instances.
    /// </summary>
    public class clsCommon
    {
        /// <summary>
        /// Helper through which the database wrappers log, add parameters and execute, and which
        /// AddXmlNode uses to format dates. Every wrapper except DBLock sets it to null in finally,
        /// so it must not be used again on this instance after one of those calls.
        /// </summary>
        private clsCommonFunctions FobjCommon;
        /// <summary>
        /// Read from application settings when the instance is built. The exact value "Y" turns
        /// WriteLogInTrack and RemoveLogInTrack into no-ops, permitting concurrent logins of one
        /// user; a missing key gives null, which behaves like any other value that is not "Y".
        /// </summary>
        private string LsSameUserMultiLogin = System.Configuration.ConfigurationManager.AppSettings["SameUserMultiLogin"];
        public const string SESSIONINFO = "SESSIONINFO";
        /// <summary>
        /// Held while a log record is appended, so concurrent requests of this process write
        /// their records one after the other.
        /// </summary>
        private static readonly object FobjLogLock = new object();

        /// <summary>
        /// Creates the helper with no log parameters; the string is passed to it unchanged.
        /// </summary>
        public clsCommon()
        {
            FobjCommon = new clsCommonFunctions(null, "WISHCommonFunction.clsCommon.cs");
        }
        /// <summary>
        /// Same as the parameterless constructor, except that the caller's log parameters are
        /// handed to the helper.
        /// </summary>
        public clsCommon(object[] LobjLogParam)
        {
            FobjCommon = new clsCommonFunctions(LobjLogParam, "WISHCommonFunction.clsCommon.cs");
        }

        /// <summary>
        /// Forwards every argument unchanged to LogWrite and always passes true as its final flag;
        /// RemoveLogInTrack records its calls through this method.
        /// </summary>
        public void WriteLog(string LsForm
            , string LsMethod
            , string LsErrCode
            , string LsErrMsg
            , string strUserID
            , string strPropertyID
            , string LsChainID
            , string strModuleID
            , string strProductID
            , string strCaller)
        {
            LogWrite(LsForm, LsMethod, LsErrCode, LsErrMsg, strUserID, strPropertyID, LsChainID, strModuleID, strProductID, strCaller, true);
        }
        /// <summary>
        /// Appends one LOG record to a per-day, per-user XML file under
        /// WPMiscPath/WISHLOG/&lt;property&gt;. Every exception is swallowed, so logging can never
        /// make the caller fail.
        /// </summary>
        public void LogWrite(string LsForm
            , string LsMethod
            , string LsErrCode
            , string LsErrMsg
            , string strUserID
            , string strPropertyID
            , string LsChainID
            , string strModuleID
            , string strProductID
            , string strCaller, bool blnWriteInTemp
            )
        {
            // Declared before the try so that finally can clear them whatever path is taken.
            FileStream LobjFileStream = null;
            StreamWriter LobjStreamWriter = null;
            DataSet LobjDataSet = null;
            DataTable LdatTable = null;
            DirectoryInfo objdirinfo = null;

            try
            {
                // Null module, code and message become empty, so the string comparisons and
                // IndexOf calls below cannot throw on them; an empty module id also drops the
                // record in the filtered case below.
                if (strModuleID == null)
                {
                    strModuleID = "";
                }

                if (LsErrCode == null)
                {
                    LsErrCode = "";
                }

                if (LsErrMsg == null)
                {
                    LsErrMsg = "";
                }

                // With no WriteLogFull key, every record goes through unfiltered. With the key
                // present, blnNotTryEx marks the records that are always written: code error127,
                // codes starting with Failed, System or .Net, any other non-empty code except SQL
                // and codes beginning with error, and an empty code with a non-empty message. For
                // example, error127 is always written, while SQL, error5, or an empty code with an
                // empty message fall to the setting check below.
                if (System.Configuration.ConfigurationManager.AppSettings["WriteLogFull"] != null)
                {
                    bool blnNotTryEx = false;
                    if (LsErrCode != "")
                    {
                        if (LsErrCode.IndexOf("error") == 0)
                        {
                            if (LsErrCode == "error127")
                            {
                                blnNotTryEx = true;
                            }
                        }
                        else if (LsErrCode.IndexOf("Failed") == 0)
                        {
                            blnNotTryEx = true;
                        }
                        else if (LsErrCode.IndexOf("System") == 0)
                        {
                            blnNotTryEx = true;
                        }
                        else if (LsErrCode.IndexOf(".Net") == 0)
                        {
                            blnNotTryEx = true;
                        }
                        else if (LsErrCode != "SQL")
                        {
                            blnNotTryEx = true;
                        }
                    }
                    else if (LsErrMsg != "")
                    {
                        blnNotTryEx = true;
                    }
                    if (!blnNotTryEx)
                    {
                        // For records not marked above, X drops them all and Y keeps them all. Any
                        // other value keeps a record only when it has a module id, a form name
                        // containing .ASPX in any case, and a method that is exactly
                        // PopulateBrowserData() or contains SAVE, SHOW or LOAD in any case. With
                        // WriteLogFull N, form Guest.aspx, module FO and method SaveData(), the
                        // record is written; the same call with method Init() returns without
                        // writing.
                        if (System.Configuration.ConfigurationManager.AppSettings["WriteLogFull"].ToString().ToUpper() == "X")
                        {
                            return;
                        }
                        else if (System.Configuration.ConfigurationManager.AppSettings["WriteLogFull"].ToString().ToUpper() != "Y")
                        {
                            if (strModuleID == "")
                            {
                                return;
                            }
                            else if (LsForm.ToUpper().IndexOf(".ASPX") == -1)
                            {
                                return;
                            }
                            else if (!(LsMethod == "PopulateBrowserData()")
                                && LsMethod.ToUpper().IndexOf("SAVE") == -1
                                && LsMethod.ToUpper().IndexOf("SHOW") == -1
                                && LsMethod.ToUpper().IndexOf("LOAD") == -1)
                            {
                                return;
                            }
                        }
                    }
                }
                // Without both a user and a property there is no file name to build, so the record
                // is dropped silently; a null chain id still gives a name, with an empty chain
                // part.
                if (strUserID != null && strPropertyID != null)
                {
                    // A module id of -1 is stored as empty in the record.
                    if (strModuleID == "-1")
                    {
                        strModuleID = "";
                    }
                    // No WPMiscPath setting means logging is off and nothing is created on disk.
                    if (System.Configuration.ConfigurationManager.AppSettings["WPMiscPath"] == null)
                    {
                        return;
                    }
                    string Lslogpath = null;

                    Lslogpath = System.Configuration.ConfigurationManager.AppSettings["WPMiscPath"].ToString().Trim() + "/WISHLOG";
                    String ClientIPAddress = "";
                    // A non-blank X-Forwarded-For header wins over REMOTE_ADDR and is stored as
                    // sent, so it may list several addresses. Outside an HTTP request, such as a
                    // scheduler run, the address stays empty.
                    if (HttpContext.Current != null && HttpContext.Current.Request != null && HttpContext.Current.Request.ServerVariables != null)
                    {
                        if (HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null && HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString().Trim() != "")
                        { //i.e. accessed by any proxy
                            ClientIPAddress = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].Trim();
                        }
                        if (ClientIPAddress == "" && HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"] != null)
                        {   // Direct accessed
                            ClientIPAddress = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"].Trim();
                        }
                    }
                    // The WISHLOG folder and then the per-property subfolder are created on first
                    // use, so opening the file below does not fail because a folder is missing.
                    objdirinfo = new DirectoryInfo(Lslogpath);
                    //If directory DOES NOT exists it creates a new directory   

                    if (!objdirinfo.Exists)
                    {
                        objdirinfo.Create();
                    }

                    objdirinfo = null;

                    objdirinfo = new DirectoryInfo(Lslogpath + "//" + strPropertyID);
                    //If directory DOES NOT exists it creates a new directory   
                    if (!objdirinfo.Exists)
                    {
                        objdirinfo.Create();
                    }
                    // The file name is the current server date as yyyyMMdd, then the user id (or
                    // SCHEDULER when the caller is WISH-SCHEDULER), then the property and chain.
                    // User U1, property P1 and chain C1 give yyyyMMdd_U1_P1_C1.xml. OpenOrCreate
                    // keeps earlier records, and FileShare.ReadWrite lets other requests and
                    // processes open the same file while this one holds it.
                    LobjFileStream = new FileStream(Lslogpath + "//" + strPropertyID + "//" + System.DateTime.Now.ToString("yyyyMMdd") + "_" + ((strCaller == "WISH-SCHEDULER") ? "SCHEDULER" : strUserID) + "_" + strPropertyID + "_" + LsChainID + ".xml", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    LobjStreamWriter = new StreamWriter(LobjFileStream);
                    // A one-row LOG table is built on each call; the values passed to Rows.Add
                    // below are matched to these columns by position, so both lists must keep the
                    // same order.
                    LobjDataSet = new DataSet();
                    LdatTable = new DataTable();
                    LdatTable.TableName = "LOG";
                    LdatTable.Columns.Add("USERID", Type.GetType("System.String"));
                    LdatTable.Columns.Add("PRODUCTID", Type.GetType("System.String"));
                    LdatTable.Columns.Add("MODULEID", Type.GetType("System.String"));
                    LdatTable.Columns.Add("PROPERTYID", Type.GetType("System.String"));
                    LdatTable.Columns.Add("CHAINID", Type.GetType("System.String"));
                    LdatTable.Columns.Add("TIMESTAMP", Type.GetType("System.String"));
                    // SRLNO receives the file length in bytes at the moment the stream was opened,
                    // so within one file it grows with each record and orders the records; it is
                    // not a count of records.
                    LdatTable.Columns.Add("SRLNO", Type.GetType("System.Int32"));
                    LdatTable.Columns.Add("FORM", Type.GetType("System.String"));
                    LdatTable.Columns.Add("METHOD", Type.GetType("System.String"));
                    LdatTable.Columns.Add("ERRCODE", Type.GetType("System.String"));
                    LdatTable.Columns.Add("ERRMSG", Type.GetType("System.String"));
                    LdatTable.Columns.Add("IPADDRESS", Type.GetType("System.String"));

                    // The timestamp is day/month/year followed by the time with milliseconds after
                    // a colon, in server local time, and is kept as text rather than as a date
                    // column.
                    LdatTable.Rows.Add(strUserID, strProductID, strModuleID == null ? "" : strModuleID,
                        strPropertyID, LsChainID == null ? "" : LsChainID, System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss:fff"), LobjStreamWriter.BaseStream.Length,
                        LsForm, LsMethod, LsErrCode, LsErrMsg, ClientIPAddress);

                    // Merging into a DataSet lets GetXml serialize the row as a LOG element. The
                    // default NewDataSet wrapper is stripped, so the file becomes a run of LOG
                    // elements with no single root, and readers must add one before parsing the
                    // file as a document.
                    LobjDataSet.Merge(LdatTable);
                    // The lock orders appends from the threads of this process. The seek is needed
                    // because OpenOrCreate starts at position zero, so without it each record
                    // would overwrite the start of the file. Disposing the writer flushes the text
                    // before the stream closes.
                    lock (FobjLogLock)
                    {
                        LobjStreamWriter.BaseStream.Seek(0, SeekOrigin.End);
                        LobjStreamWriter.Write(LobjDataSet.GetXml().Replace("<NewDataSet>", "").Replace("</NewDataSet>", ""));

                        LobjStreamWriter.Dispose();
                        LobjFileStream.Dispose();
                    }

                    ClientIPAddress = null;
                }
            }
            catch (Exception Ex)
            {
                // Any failure, including filesystem errors, is discarded so the caller never sees
                // a logging exception.
                Ex.ToString();
            }
            finally
            {
                LdatTable = null;
                LobjDataSet = null;
                LobjStreamWriter = null;
                objdirinfo = null;
                LobjFileStream = null;
            }
        }

        /// <summary>
        /// Records a login as a file under WPMiscPath/LogInTrack and returns "error8251" if a file
        /// already exists for this user, type, property and chain. An empty return means the login
        /// may go on. Any exception is swallowed and also returns empty.
        /// </summary>
        public string WriteLogInTrack(string LsUserID,
                        char LcUserType,
                        string LsPropertyId,
                        string LsChainID,
                        bool LbCheck,
                        DateTime LdtLoginDateTime,
                        DateTime LdtBusinessDate)
        {
            string LsErrorCode = "";
            try
            {
                // With multi-login enabled, nothing is checked or recorded and the login is always
                // allowed.
                if (LsSameUserMultiLogin == "Y")
                {
                    return LsErrorCode;
                }
                // Without WPMiscPath there is nowhere to track logins, so the check is skipped.
                if (System.Configuration.ConfigurationManager.AppSettings["WPMiscPath"] == null)
                {
                    return LsErrorCode;
                }
                string LsFolderPath = null;
                LsFolderPath = System.Configuration.ConfigurationManager.AppSettings["WPMiscPath"].ToString().Trim() + "/LogInTrack";

                DirectoryInfo objdirinfo = new DirectoryInfo(LsFolderPath);
                //If directory DOES NOT exists it creates a new directory   
                if (!objdirinfo.Exists)
                {
                    objdirinfo.Create();
                }
                // The file name ends with the login time as yyyyMMddHHmmss, while the search below
                // replaces that part with a wildcard, so any earlier login with the same key
                // matches. User U1, type A, property P1 and chain C1 are searched as
                // U1_A_P1_C1_*.XML.
                String LsFilePath = LsFolderPath + "/" + LsUserID + "_" + LcUserType + "_" + LsPropertyId + "_" + LsChainID + "_" + LdtLoginDateTime.ToString("yyyyMMddHHmmss") + ".XML";
                // A match refuses the login before anything is written, whatever LbCheck is; the
                // file must be removed through RemoveLogInTrack before the same key can log in
                // again.
                if (objdirinfo.GetFiles(LsUserID + "_" + LcUserType + "_" + LsPropertyId + "_" + LsChainID + "_*.XML", System.IO.SearchOption.TopDirectoryOnly).Length != 0)
                {
                    LsErrorCode = "error8251";
                    return LsErrorCode;
                }
                // With LbCheck true, only the check above runs; false also records this login. The
                // RemoveLogInTrack call writes a log record of its own, and since no file with
                // this key was found it normally has nothing to delete.
                if (!LbCheck)
                {
                    RemoveLogInTrack(LsUserID, LcUserType, LsFilePath, LsPropertyId, LsChainID, LdtLoginDateTime);
                    // Usually the file is new and AddXmlNode creates it. The file can already
                    // exist only if another request created one for this key and second after the
                    // search ran; it is then read, and a parse failure lands in the catch and
                    // returns empty.
                    if (!System.IO.File.Exists(LsFilePath))
                    {
                        AddXmlNode(LsUserID,
                                    LcUserType,
                                    LsPropertyId,
                                    LsChainID,
                                    LsFilePath,
                                    LdtLoginDateTime,
                                    LdtBusinessDate);
                    }
                    //Handling when xml file is not proper.
                    else
                    {
                        DataSet lDsTmp = new DataSet();
                        lDsTmp.ReadXml(LsFilePath);

                        // Tables.Count is zero when the file holds only the LOGINTRACK root, and
                        // that is the one case that gets another attempt to add a LOGIN entry.
                        if (lDsTmp.Tables.Count == 0)
                        {
                            AddXmlNode(LsUserID,
                                        LcUserType,
                                        LsPropertyId,
                                        LsChainID,
                                        LsFilePath,
                                        LdtLoginDateTime,
                                        LdtBusinessDate);
                        }

                    }
                }
                objdirinfo = null;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return LsErrorCode;
        }
        /// <summary>
        /// Creates the tracking file with an empty LOGINTRACK root and saves one LOGIN element
        /// describing this login. In this class it is called from WriteLogInTrack when the file is
        /// absent or holds no tables. Errors are swallowed, so that caller still returns an empty
        /// code.
        /// </summary>
        private void AddXmlNode(string LsUserID,
                    char LcUserType,
                    string LsPropertyID,
                    string LsChainID,
                    string LsFilePath,
                    DateTime LdtLoginDateTime,
                    DateTime LdtBusinessDate)
        {
            XmlDocument LobjXmlDocument = new XmlDocument();
            try
            {
                // LobjXmlDocument is only loaded when the file is created here. If the file
                // already exists the document stays empty, rootN is null, and the append throws an
                // exception that is then swallowed.
                if (!System.IO.File.Exists(LsFilePath))
                {
                    // Closing the XmlTextWriter closes the still-open LOGINTRACK element, leaving
                    // a file with the declaration and an empty root that Load can then read.
                    XmlTextWriter writer = new XmlTextWriter(LsFilePath, System.Text.Encoding.UTF8);
                    writer.Formatting = System.Xml.Formatting.Indented;
                    writer.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                    writer.WriteStartElement("LOGINTRACK");
                    writer.Close();
                    LobjXmlDocument.Load(LsFilePath);
                }
                string Client_IP_Address = "";
                // Reading the request's server variables is wrapped separately, so a failure there
                // only leaves the address empty instead of abandoning the entry.
                try
                {
                    if (HttpContext.Current != null && HttpContext.Current.Request != null && HttpContext.Current.Request.ServerVariables != null)
                    {
                        if (HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null && HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString().Trim() != "")
                        { //i.e. accessed by any proxy
                            Client_IP_Address = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].Trim();
                        }
                        if (Client_IP_Address == "" && HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"] != null)
                        {   // Direct accessed
                            Client_IP_Address = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"].Trim();
                        }
                    }
                }
                catch (Exception)
                {
                }

                // LOGIN carries the user id twice, as the LOGINID attribute and as the userid
                // child.
                XmlNode rootN = LobjXmlDocument.DocumentElement;
                XmlElement LOGIN = LobjXmlDocument.CreateElement("LOGIN");
                LOGIN.SetAttribute("LOGINID", LsUserID);
                XmlElement UserID = LobjXmlDocument.CreateElement("userid");
                XmlElement UserType = LobjXmlDocument.CreateElement("usertype");
                XmlElement PropertyID = LobjXmlDocument.CreateElement("propertyid");
                XmlElement ActivePropertyID = LobjXmlDocument.CreateElement("active_propertyid");
                XmlElement ChainID = LobjXmlDocument.CreateElement("chainid");
                XmlElement Flag = LobjXmlDocument.CreateElement("Flag");
                XmlElement LoginDateTime = LobjXmlDocument.CreateElement("LoginDateTime");
                XmlElement LastAccessIdleDateTime = LobjXmlDocument.CreateElement("LastAccessIdleDateTime");
                XmlElement BusinessDate = LobjXmlDocument.CreateElement("BusinessDate");
                XmlElement ComputerName = LobjXmlDocument.CreateElement("ComputerName");
                XmlElement IPAddress = LobjXmlDocument.CreateElement("IPAddress");

                // Each text node is created holding its element name, which the next line
                // overwrites with the real value.
                XmlText objnodetext = LobjXmlDocument.CreateTextNode("userid");
                objnodetext.Value = LsUserID;
                XmlText UserTypetext = LobjXmlDocument.CreateTextNode("usertype");
                UserTypetext.Value = LcUserType.ToString();
                XmlText PropertyIDtext = LobjXmlDocument.CreateTextNode("propertyid");
                PropertyIDtext.Value = LsPropertyID;
                XmlText ActivePropertyIDtext = LobjXmlDocument.CreateTextNode("active_propertyid");
                // active_propertyid starts equal to the login property.
                ActivePropertyIDtext.Value = LsPropertyID;
                XmlText ChainIDtext = LobjXmlDocument.CreateTextNode("chainid");
                ChainIDtext.Value = LsChainID;
                XmlText Flagtext = LobjXmlDocument.CreateTextNode("Flag");
                // Flag is always Y for a new entry.
                Flagtext.Value = "Y";
                XmlText LoginDateTimetext = LobjXmlDocument.CreateTextNode("LoginDateTime");
                // The idle time starts equal to the login time; both are the helper's date format
                // followed by the long time string of the current culture.
                LoginDateTimetext.Value = FobjCommon.ToDateFormat(LdtLoginDateTime) + " " + LdtLoginDateTime.ToLongTimeString();
                XmlText LastAccessIdleDateTimetext = LobjXmlDocument.CreateTextNode("LastAccessIdleDateTime");
                LastAccessIdleDateTimetext.Value = FobjCommon.ToDateFormat(LdtLoginDateTime) + " " + LdtLoginDateTime.ToLongTimeString();

                XmlText BusinessDatetext = LobjXmlDocument.CreateTextNode("BusinessDate");
                BusinessDatetext.Value = FobjCommon.ToDateFormat(LdtBusinessDate) + " " + LdtBusinessDate.ToLongTimeString();
                XmlText ComputerNametext = LobjXmlDocument.CreateTextNode("ComputerName");
                // ComputerName is the name of the machine running this code, not the client's.
                ComputerNametext.Value = Dns.GetHostName();
                XmlText IPAddresstext = LobjXmlDocument.CreateTextNode("IPAddress");
                IPAddresstext.Value = Client_IP_Address;

                // LOGIN is attached to the root before its children are filled in; this order does
                // not matter because the document is saved only after every node is in place.
                rootN.AppendChild(LOGIN);
                LOGIN.AppendChild(UserID);
                LOGIN.AppendChild(UserType);
                LOGIN.AppendChild(PropertyID);
                LOGIN.AppendChild(ActivePropertyID);
                LOGIN.AppendChild(ChainID);
                LOGIN.AppendChild(Flag);
                LOGIN.AppendChild(LoginDateTime);
                LOGIN.AppendChild(LastAccessIdleDateTime);
                LOGIN.AppendChild(BusinessDate);
                LOGIN.AppendChild(ComputerName);
                LOGIN.AppendChild(IPAddress);

                UserID.AppendChild(objnodetext);
                UserType.AppendChild(UserTypetext);
                PropertyID.AppendChild(PropertyIDtext);
                ActivePropertyID.AppendChild(ActivePropertyIDtext);
                ChainID.AppendChild(ChainIDtext);
                Flag.AppendChild(Flagtext);
                LoginDateTime.AppendChild(LoginDateTimetext);
                LastAccessIdleDateTime.AppendChild(LastAccessIdleDateTimetext);
                BusinessDate.AppendChild(BusinessDatetext);
                ComputerName.AppendChild(ComputerNametext);
                IPAddress.AppendChild(IPAddresstext);

                // Save rewrites the whole file, which then holds the single new entry.
                LobjXmlDocument.Save(LsFilePath);

                rootN = null;
                LOGIN = null;
                UserID = null;
                UserType = null;
                PropertyID = null;
                ActivePropertyID = null;
                ChainID = null;
                Flag = null;
                LoginDateTime = null;
                LastAccessIdleDateTime = null;
                BusinessDate = null;
                ComputerName = null;
                IPAddress = null;
                objnodetext = null;
                UserTypetext = null;
                PropertyIDtext = null;
                ActivePropertyIDtext = null;
                ChainIDtext = null;
                Flagtext = null;
                LoginDateTimetext = null;
                LastAccessIdleDateTimetext = null;
                BusinessDatetext = null;
                ComputerNametext = null;
                IPAddresstext = null;
                Client_IP_Address = null;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            finally
            {
                LobjXmlDocument = null;
            }
        }
        /// <summary>
        /// Deletes the tracking file for one login so that the key may log in again. The
        /// LsFolderPath argument is ignored and replaced by WPMiscPath/LogInTrack. Every exception,
        /// including a failed delete, is swallowed.
        /// </summary>
        public void RemoveLogInTrack(string LsUserID,
            char LcUserType,
            string LsFolderPath,
            string LsPropertyId,
            string LsChainID,
            DateTime LdtLoginDateTime)
        {
            try
            {
                // Logged with an empty code, message and module, so when WriteLogFull is set to
                // any value other than Y this record is filtered out; it is written only with Y or
                // with the key absent.
                WriteLog("WISHCommonFunction.clsCommon.cs", "RemoveLogInTrack()","","",LsUserID,LsPropertyId,LsChainID,"","","WISH-SOL");

                // Multi-login mode keeps no files, so there is nothing to remove.
                if (LsSameUserMultiLogin == "Y")
                {
                    return;
                }
                if (System.Configuration.ConfigurationManager.AppSettings["WPMiscPath"] == null)
                {
                    return;
                }

                LsFolderPath = System.Configuration.ConfigurationManager.AppSettings["WPMiscPath"].ToString().Trim() + "/LogInTrack";
                DirectoryInfo objdirinfo = new DirectoryInfo(LsFolderPath);
                //If directory DOES NOT exists it creates a new directory   
                if (!objdirinfo.Exists)
                {
                    objdirinfo.Create();
                }
                // Here LsFilePath is only a file name; the file carrying the exact login time is
                // tried first.
                String LsFilePath = LsUserID + "_" + LcUserType + "_" + LsPropertyId + "_" + LsChainID + "_" + LdtLoginDateTime.ToString("yyyyMMddHHmmss") + ".XML";
                if (System.IO.File.Exists(LsFolderPath + "/" + LsFilePath))
                {
                    System.IO.File.Delete(LsFolderPath + "/" + LsFilePath);
                }
                else
                {
                    // If the exact time is not found, the first file matching the key is deleted,
                    // so a call with a different login time still frees the key. Only one file is
                    // removed, even when several match.
                    FileInfo[] infos;
                    infos = objdirinfo.GetFiles(LsUserID + "_" + LcUserType + "_" + LsPropertyId + "_" + LsChainID + "_*.XML", System.IO.SearchOption.TopDirectoryOnly);
                    if (infos.Length != 0)
                    {
                        infos[0].Delete();
                    }
                    infos = null;
                }
                LsFolderPath=null;

                objdirinfo = null;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Stores one user-activity row through sprocdb..save_user_activity_logs. It returns false
        /// when the return status is non-zero, filling LsStatusMsg from the first output value when
        /// there is one; exceptions are rethrown after the connection is closed.
        /// </summary>
        public bool SaveUserActivityLog(DBActivity LobjCon,
            string Lsproperty_id,
            string Lsuser_id,
            string Lsaction_taken,
            string Lsaction_remarks,
            string Lsmodule_id,
            string Lsform_id,
            string Lsvo_function,
            string Lstrans_doc_id,
            string Lstrans_number,
            string Lstrans_date,
            ref string LsStatusMsg)
        {
            bool Lbol = true;
            try
            {
                FobjCommon.WriteLog("SaveUserActivityLog()");
                LobjCon.SpName = "sprocdb..save_user_activity_logs";
                FobjCommon.AddParameters(ref LobjCon, "@property_id", Lsproperty_id, SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", Lsuser_id, SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@action_taken", Lsaction_taken, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@action_remarks", Lsaction_remarks, SqlDbType.NVarChar);
                // Optional values are sent only when they are not empty, leaving those parameters
                // out of the call; a null is not equal to empty and is still sent.
                if (Lsmodule_id != "")
                {
                    FobjCommon.AddParameters(ref LobjCon, "@module_id", Lsmodule_id, SqlDbType.Char);
                }
                if (Lsform_id != "")
                {
                    FobjCommon.AddParameters(ref LobjCon, "@form_id", Lsform_id, SqlDbType.Char);
                }
                if (Lsvo_function != "")
                {
                    FobjCommon.AddParameters(ref LobjCon, "@vo_function", Lsvo_function, SqlDbType.Char);
                }
                if (Lstrans_doc_id != "")
                {
                    FobjCommon.AddParameters(ref LobjCon, "@trans_doc_id", Lstrans_doc_id, SqlDbType.Char);
                }
                if (Lstrans_number != "")
                {
                    FobjCommon.AddParameters(ref LobjCon, "@trans_number", Lstrans_number, SqlDbType.Char);
                }
                if (Lstrans_date != "")
                {
                    FobjCommon.AddParameters(ref LobjCon, "@trans_date", Lstrans_date, SqlDbType.Char);
                }
                // @status is the only output parameter added here, and LsStatusMsg reads output
                // position 1, the same 1-based numbering the other wrappers use.
                FobjCommon.AddParameters(ref LobjCon, "@status", "", ParameterDirection.Output, SqlDbType.VarChar);
                // The result set is not needed; only the status and output values are read.
                DataSet lds = new DataSet();
                FobjCommon.Execute(ref LobjCon, ref lds);
                lds = null;
                if (LobjCon.ReturnStatus != 0)
                {
                    Lbol = false;
                    if (LobjCon.OutputParameters.Count > 0)
                    {
                        LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                    }
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                // Clearing the helper and closing the caller's connection happen on success too,
                // so the caller gets LobjCon back with its connection closed. Setting LobjCon to
                // null only clears the local parameter.
                FobjCommon = null;
                LobjCon.CloseConnection();
                LobjCon = null;
            }
            return Lbol;
        }

        /// <summary>
        /// Reads activity-log rows into LdsOutput. LarrayInputOutput must hold at least ten inputs,
        /// in the order property, user, from date, to date, module, form, function, document id,
        /// number and date. On return it is replaced by an array whose slot 0 is the return status
        /// and whose later slots are output values as strings. The method returns true unless an
        /// exception is rethrown, and LsStatusMsg is left unchanged.
        /// </summary>
        public bool GetUserActivityLog(DBActivity LobjCon,
            ref object[] LarrayInputOutput,
            ref DataSet LdsOutput,
            ref string LsStatusMsg)
        {
            try
            {
                FobjCommon.WriteLog("GetUserActivityLog()");
                LobjCon.SpName = "backprocdb..get_user_activity_logs";
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LarrayInputOutput[0], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LarrayInputOutput[1], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@from_date", LarrayInputOutput[2], SqlDbType.DateTime);
                FobjCommon.AddParameters(ref LobjCon, "@to_date", LarrayInputOutput[3], SqlDbType.DateTime);
                FobjCommon.AddParameters(ref LobjCon, "@module_id", LarrayInputOutput[4], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@form_id", LarrayInputOutput[5], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@vo_function", LarrayInputOutput[6], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@trans_doc_id", LarrayInputOutput[7], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@trans_number", LarrayInputOutput[8], SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@trans_date", LarrayInputOutput[9], SqlDbType.DateTime);

                FobjCommon.Execute(ref LobjCon, ref LdsOutput);
                // The new array has one slot for each output value plus one, so with no output
                // values it holds the status alone.
                LarrayInputOutput = new object[LobjCon.OutputParameters.Count + 1];

                LarrayInputOutput[0] = LobjCon.ReturnStatus;
                // The loop starts at 1 because output values are numbered from 1.
                for (int Lint = 1; Lint <= LobjCon.OutputParameters.Count; Lint++)
                {
                    LarrayInputOutput[Lint] = LobjCon.OutputParameters[Lint].Value.ToString();
                }
                return true;
            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                FobjCommon = null;
                LobjCon.CloseConnection();
                LobjCon = null;
            }
        }

        /// <summary>
        /// Calls sprocdb..gb08w_00 for the property taken from the connection, sending a blank or
        /// missing id as empty. The returned array has the same shape as in GetUserActivityLog: the
        /// status in slot 0, then output values as strings.
        /// </summary>
        public bool BusinessDate(DBActivity LobjCon,
           ref object[] LarrayInputOutput,
           ref DataSet LdsOutput,
           ref string LsStatusMsg)
        {
            try
            {
                string LsPropertyID = "";
                FobjCommon.WriteLog("BusinessDate()");
                if (LobjCon.PropertyId == null || LobjCon.PropertyId.Trim() == "")
                {
                    LsPropertyID = "";
                }
                else
                {
                    LsPropertyID = LobjCon.PropertyId;
                }
                LobjCon.SpName = "sprocdb..gb08w_00";
                // Six output parameters are declared: four before the inputs, and SHOWVT and
                // TSTOCK after them.
                FobjCommon.AddParameters(ref LobjCon, "@property_type", "", ParameterDirection.Output, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@polling_time", 0, ParameterDirection.Output, SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@acct_maxlength", 0, ParameterDirection.Output, SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@local_currency_code", "", ParameterDirection.Output, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LsPropertyID, SqlDbType.NVarChar);

                // The three optional inputs are read by position, only when the array is long
                // enough and the slot is not null, so an empty array is accepted; an array holding
                // only U1 sends just @user_id.
                if (LarrayInputOutput.Length > 0 && LarrayInputOutput[0] != null)
                {
                    FobjCommon.AddParameters(ref LobjCon, "@user_id", LarrayInputOutput[0].ToString(), SqlDbType.NVarChar);
                }
                if (LarrayInputOutput.Length > 1 && LarrayInputOutput[1] != null)
                {
                    FobjCommon.AddParameters(ref LobjCon, "@module_id", LarrayInputOutput[1].ToString(), SqlDbType.NVarChar);
                }
                if (LarrayInputOutput.Length > 2 && LarrayInputOutput[2] != null)
                {
                    FobjCommon.AddParameters(ref LobjCon, "@email_direct_send", LarrayInputOutput[2].ToString(), SqlDbType.NChar);
                }

                FobjCommon.AddParameters(ref LobjCon, "@SHOWVT", "", ParameterDirection.Output, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@TSTOCK", "", ParameterDirection.Output, SqlDbType.NVarChar);

                FobjCommon.Execute(ref LobjCon, ref LdsOutput);
                LarrayInputOutput = new object[LobjCon.OutputParameters.Count + 1];

                LarrayInputOutput[0] = LobjCon.ReturnStatus;
                for (int Lint = 1; Lint <= LobjCon.OutputParameters.Count; Lint++)
                {
                    LarrayInputOutput[Lint] = LobjCon.OutputParameters[Lint].Value.ToString();
                }
                return true;
            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                FobjCommon = null;
                LobjCon.CloseConnection();
                LobjCon = null;
            }
        }

        /// <summary>
        /// Runs a paged transaction-log query. The input array needs at least nine values: page
        /// index and size, condition field and text, sort field and order, form id, key value and
        /// module id. The property comes from the connection, and the array returns in the
        /// status-then-outputs shape used by the other wrappers.
        /// </summary>
        public bool TransactionLog(DBActivity LobjCon,
            ref object[] LarrayInputOutput,
            ref DataSet LdsOutput,
            ref string LsStatusMsg)
        {
            try
            {
                FobjCommon.WriteLog("TransactionLog()");
                LobjCon.SpName = "backprocdb..get_TransactionLog";
                FobjCommon.AddParameters(ref LobjCon, "@pageindex", LarrayInputOutput[0], SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@pagesize", LarrayInputOutput[1], SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@conditionfield", LarrayInputOutput[2], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@pagecondition", LarrayInputOutput[3], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@sortcondition", LarrayInputOutput[4], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@sortorder", LarrayInputOutput[5], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@FormID", LarrayInputOutput[6], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@KeyValue", LarrayInputOutput[7], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@ModuleId", LarrayInputOutput[8], SqlDbType.VarChar);
                // @PropertyID comes from LobjCon.PropertyId, not from the array, so the connection
                // must carry the right property before the call.
                FobjCommon.AddParameters(ref LobjCon, "@PropertyID", LobjCon.PropertyId, SqlDbType.VarChar);

                FobjCommon.Execute(ref LobjCon, ref LdsOutput);
                LarrayInputOutput = new object[LobjCon.OutputParameters.Count + 1];

                LarrayInputOutput[0] = LobjCon.ReturnStatus;
                for (int Lint = 1; Lint <= LobjCon.OutputParameters.Count; Lint++)
                {
                    LarrayInputOutput[Lint] = LobjCon.OutputParameters[Lint].Value.ToString();
                }
                return true;
            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                FobjCommon = null;
                LobjCon.CloseConnection();
                LobjCon = null;
            }
        }
        /// <summary>
        /// Looks up mail data for a chain, unit and user, passing the password and salt values
        /// through unchanged. Results come back only in LdsOutput; no status is checked and no
        /// output values are read.
        /// </summary>
        public void GetUserMailId(DBActivity LobjCon, object[] LarrayInput, ref DataSet LdsOutput)
        {
            try
            {
                FobjCommon.WriteLog("GetUserMailId()");
                LobjCon.SpName = "sprocdb..mn01_getUserMailId";

                FobjCommon.AddParameters(ref LobjCon, "@ChainID", LarrayInput[0], SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@UnitID", LarrayInput[1], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@UserID", LarrayInput[2], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@Password", LarrayInput[3], SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@Salt_code", LarrayInput[4], SqlDbType.NVarChar);
                FobjCommon.Execute(ref LobjCon, ref LdsOutput);
            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                FobjCommon = null;
                LobjCon.CloseConnection();
                LobjCon = null;
            }
        }
        /// <summary>
        /// Calls any stored procedure with a parameter list built by the caller, first running
        /// sp_help to learn which parameters the procedure declares and then sending only those.
        /// The three arrays are parallel, holding name, value and type text at the same index. A
        /// blank name, or a name the procedure does not declare, is skipped, so extra entries do no
        /// harm. LsErrorCode returns "false" when the return status is 1 and "true" for any other
        /// status, followed by each output value after a bar, as in true|A|B.
        /// </summary>
        public DataSet FetchData(DBActivity LobjCon, string LsSPName,
            object[] LobjParamName, object[] LobjParamValue, object[] LobjParamDataType,
            ref string LsErrorCode)
        {
            DataSet LdsDataSet = null;
            DataSet objParamSet = null;
            try
            {
                FobjCommon.WriteLog("FetchData()");
                LdsDataSet = new DataSet();

                LobjCon.CommandType = CommandType.Text;
                // A name written with .OPM1. between the database and the procedure is looked up
                // as database..procedure. With a database part, sprocdb..gb03w_00 becomes exec
                // [sprocdb]..sp_help N'gb03w_00': the database goes through QuoteIdentifier, and
                // the procedure name becomes a Unicode literal with its quotes doubled, so a quote
                // inside the name stays part of the literal.
                string LsHelpName = LsSPName.Replace(".OPM1.", "..");
                int LiSeparator = LsHelpName.IndexOf("..");
                if (LiSeparator >= 0)
                {
                    LobjCon.SqlString = "exec " + QuoteIdentifier(LsHelpName.Substring(0, LiSeparator))
                        + "..sp_help N'" + LsHelpName.Substring(LiSeparator + 2).Replace("'", "''") + "'";
                }
                else
                {
                    // Without a database the current one is asked.
                    LobjCon.SqlString = "exec sp_help N'" + LsHelpName.Replace("'", "''") + "'";
                }
                FobjCommon.Execute(ref LobjCon, ref objParamSet);

                // The same connection is switched back to stored-procedure mode for the real call.
                // The sp_help pass must come first, because its second table, which lists
                // Parameter_name values, decides which parameters are added.
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = LsSPName;
                // With fewer than two tables from sp_help, the procedure is called with no
                // parameters at all.
                if (objParamSet.Tables.Count > 1)
                {
                    for (int LiCount = 0; LiCount < LobjParamName.Length; LiCount++)
                    {
                        // Names are matched as written, including the @ sign, and quotes are
                        // doubled so the DataTable filter stays valid.
                        if (LobjParamName[LiCount].ToString().Trim()
                            != ""
                            && objParamSet.Tables[1].Select("Parameter_name='"
                            + LobjParamName[LiCount].ToString().Replace("'", "''") + "'").Length>0)
                        {
                            SqlDbType obj_parameter_data_type = FobjCommon.GetSQLDataType(LobjParamDataType[LiCount].ToString());
                            FobjCommon.AddParameters(ref LobjCon, LobjParamName[LiCount].ToString(), LobjParamValue[LiCount], obj_parameter_data_type);
                        }
                    }
                }
                FobjCommon.Execute(ref LobjCon, ref LdsDataSet);
                if (LobjCon.ReturnStatus == 1)
                {
                    LsErrorCode = "false";
                }
                else
                {
                    LsErrorCode = "true";
                }
                for (int LiCount = 1; LiCount <= LobjCon.OutputParameters.Count; LiCount++)
                {
                    LsErrorCode = LsErrorCode + "|" + LobjCon.OutputParameters[LiCount].Value.ToString();
                }
                // After success the connection's TestString is logged under the code SQL.
                FobjCommon.WriteLog("FetchData()", "SQL", LobjCon.TestString);
            }
            catch (Exception ex)
            {
                // Failures are logged with the exception's source and message and then rethrown.
                FobjCommon.WriteLog("FetchData()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            finally
            {
                FobjCommon = null;
                LobjCon.CloseConnection();
                LobjCon = null;
            }
            return LdsDataSet;
        }

        /// <summary>
        /// Brackets each dot-separated part of a name: parts are trimmed, an existing pair of
        /// brackets is removed and its doubled ]] undone, then every ] is doubled inside new
        /// brackets. sprocdb gives [sprocdb], [my]]db] gives [my]]db] again, and srv.db gives
        /// [srv].[db]. Empty parts stay empty, so a..b gives [a]..[b].
        /// </summary>
        private static string QuoteIdentifier(string LsName)
        {
            string[] LsParts = LsName.Split('.');
            for (int LiPart = 0; LiPart < LsParts.Length; LiPart++)
            {
                string LsPart = LsParts[LiPart].Trim();
                if (LsPart.Length > 1 && LsPart.StartsWith("[") && LsPart.EndsWith("]"))
                {
                    LsPart = LsPart.Substring(1, LsPart.Length - 2).Replace("]]", "]");
                }
                LsParts[LiPart] = LsPart == "" ? "" : "[" + LsPart.Replace("]", "]]") + "]";
            }
            return string.Join(".", LsParts);
        }

        /// <summary>
        /// Sends the lock request XML as ntext to backprocdb..ManageLock and returns the result
        /// after passing it through the helper's ReNameLockTable. Unlike the other wrappers, it
        /// leaves FobjCommon in place, though it still closes the caller's connection.
        /// </summary>
        public DataSet DBLock(DBActivity LobjCon, string LsXmlData)
        {
            DataSet LdsDataSet = null;
            try
            {
                FobjCommon.WriteLog("DBLock()");
                LdsDataSet = new DataSet();
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..ManageLock";

                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LsXmlData, SqlDbType.NText);
                FobjCommon.Execute(ref LobjCon, ref LdsDataSet);

                LdsDataSet = FobjCommon.ReNameLockTable(LdsDataSet, null);

            }
            catch (Exception ex)
            {
                FobjCommon.WriteLog("DBLock()", ex.Source.ToString(), ex.Message.ToString());
                throw ex;
            }
            finally
            {
                LobjCon.CloseConnection();
                LobjCon = null;
            }
            return LdsDataSet;
        }
        /// <summary>
        /// Returns every result set of sprocdb..mnuAll_00 for a user, product and property, with
        /// the access flag sent as a one-character value. The finally block still runs after the
        /// return, so the connection is closed before the caller reads the DataSet.
        /// </summary>
        public DataSet GetMenuDetails(DBActivity LobjCon, string UserId, string ProductId, string PropertyId, char LcAccessFlag)
        {
            try
            {
                FobjCommon.WriteLog("GetMenuDetails()");
                LobjCon.SpName = "sprocdb..mnuAll_00";

                FobjCommon.AddParameters(ref LobjCon, "@user_id", UserId, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@product_id", ProductId, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", PropertyId, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@access_flag", LcAccessFlag, SqlDbType.NChar);

                DataSet LdsMenu = new DataSet();
                FobjCommon.Execute(ref LobjCon, ref LdsMenu);
                return LdsMenu;

            }
            catch (Exception Exc)
            {
                throw Exc;
            }
            finally
            {
                FobjCommon = null;
                LobjCon.CloseConnection();
                LobjCon = null;
            }
        }

        /// <summary>
        /// Follows the same steps as GetMenuDetails against sprocdb..mnu99_Menu, adding an integer
        /// mode and a module id.
        /// </summary>
        public DataSet GetMenuData(DBActivity LobjCon, string UserId,
            string ProductId, string PropertyId, int mode, string moduleid, char LcAccessFlag)
        {
            try
            {
                FobjCommon.WriteLog("GetMenuData()");
                LobjCon.SpName = "sprocdb..mnu99_Menu";

                FobjCommon.AddParameters(ref LobjCon, "@user_id", UserId, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@product_id", ProductId, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", PropertyId, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@mode", mode, SqlDbType.Int);
                FobjCommon.AddParameters(ref LobjCon, "@module_id", moduleid, SqlDbType.NChar);
                FobjCommon.AddParameters(ref LobjCon, "@access_flag", LcAccessFlag, SqlDbType.NChar);

                DataSet LdsMenu = new DataSet();
                FobjCommon.Execute(ref LobjCon, ref LdsMenu);
                return LdsMenu;

            }
            catch (Exception Exc)
            {
                throw Exc;
            }
            finally
            {
                FobjCommon = null;
                LobjCon.CloseConnection();
                LobjCon = null;
            }
        }

        /// <summary>
        /// Resolves a chain and unit to a property id and name through output parameters; the
        /// incoming values of the ref strings are sent as the initial output values. Both are
        /// overwritten before the status is checked, so on a false return they hold whatever the
        /// procedure set.
        /// </summary>
        public bool GetProperty(DBActivity LobjCon,
            string ChainId, string UnitId,
            ref string PropertyId,
            ref string PropertyName)
        {
            DataSet LdsMenu = null;
            try
            {
                FobjCommon.WriteLog("GetProperty()");
                LobjCon.SpName = "sprocdb..mn01_getProperty";

                FobjCommon.AddParameters(ref LobjCon, "@ChainID", ChainId, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@UnitID", UnitId, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@PropertyId", PropertyId, ParameterDirection.Output, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@PropertyName", PropertyName, ParameterDirection.Output, SqlDbType.NChar);

                LdsMenu = new DataSet();
                FobjCommon.Execute(ref LobjCon, ref LdsMenu);
                LdsMenu = null;
                // Output values are read by position, in the order they were added: position 1 for
                // @PropertyId and position 2 for @PropertyName.
                PropertyId = LobjCon.OutputParameters[1].Value.ToString();
                PropertyName = LobjCon.OutputParameters[2].Value.ToString();

                if (LobjCon.ReturnStatus != 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception Exc)
            {
                throw Exc;
            }
            finally
            {
                FobjCommon = null;
                LobjCon.CloseConnection();
                LobjCon = null;
            }
        }
        /// <summary>
        /// Checks a user's credentials and login options through sprocdb..gbuser_login_validate.
        /// DefaultProduct and LsErrorMsg are copied from the output values before the status check,
        /// so a false return comes with the procedure's error text. LdsOutput is replaced by a new
        /// DataSet whatever the caller passed.
        /// </summary>
        public bool ValidateLoginUser(DBActivity LobjCon,
            string PropertyId,
            string LsUserId,
            string Password,
            int NumberOfConnections,
            string ChangePassword,
            string TemplateId,
            ref string DefaultProduct,
            string LsLoginProperty_id,
            ref string LsErrorMsg,
            ref DataSet LdsOutput)
        {
            try
            {
                FobjCommon.WriteLog("ValidateLoginUser()");
                LobjCon.SpName = "sprocdb..gbuser_login_validate";
                FobjCommon.AddParameters(ref LobjCon, "@user_id", LsUserId, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@password", Password, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@no_of_connections", NumberOfConnections, SqlDbType.Int);
                // PropertyId goes to @default_property and LsLoginProperty_id goes to
                // @property_id; the two are easy to swap when calling.
                FobjCommon.AddParameters(ref LobjCon, "@default_property", PropertyId, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LsLoginProperty_id, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@change_password", ChangePassword, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@template_id", TemplateId, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@product_id", DefaultProduct, ParameterDirection.Output, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@error_msg", LsErrorMsg, ParameterDirection.Output, SqlDbType.NVarChar);

                LdsOutput = new DataSet();

                FobjCommon.Execute(ref LobjCon, ref LdsOutput);
                DefaultProduct = LobjCon.OutputParameters[1].Value.ToString();
                LsErrorMsg = LobjCon.OutputParameters[2].Value.ToString();
                if (LobjCon.ReturnStatus != 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception Exc)
            {
                throw Exc;
            }
            finally
            {
                FobjCommon = null;
                LobjCon.CloseConnection();
                LobjCon = null;
            }
        }
        /// <summary>
        /// Asks sprocdb..gb03w_00 what the user may do on one form function and returns the answer
        /// in LsCapability, read from the first output value. The action fields and the source
        /// property are passed through unchanged. The method returns false on a non-zero status,
        /// after LsCapability has already been set.
        /// </summary>
        public bool ValidateUserAccess(DBActivity LobjCon,
            string LsUserId, string LsProject,
            string LsForm, string LsFormFunction,
            char LcAccessFlag,
            string Lsaction_taken, string Lsaction_remarks,
            string Lsaction_taken_from, string Lsaction_remarks_from,
            string Lsproperty_id_from,
            ref string LsCapability,
            ref DataSet LDs)
        {
            try
            {
                FobjCommon.WriteLog("ValidateUserAccess()");
                LobjCon.SpName = "sprocdb..gb03w_00";

                FobjCommon.AddParameters(ref LobjCon, "@user_id", LsUserId, SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@vo_project", LsProject, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@vo_form", LsForm, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@vo_function", LsFormFunction, SqlDbType.NVarChar);

                FobjCommon.AddParameters(ref LobjCon, "@capability", LsCapability, ParameterDirection.Output, SqlDbType.NVarChar);
                // @property_id comes from LobjCon.PropertyId rather than from an argument, so the
                // connection must carry the right property before the call.
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@access_flag", LcAccessFlag, SqlDbType.NChar);
                FobjCommon.AddParameters(ref LobjCon, "@action_taken", Lsaction_taken, SqlDbType.NChar);
                FobjCommon.AddParameters(ref LobjCon, "@action_remarks", Lsaction_remarks, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@action_taken_from", Lsaction_taken_from, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@action_remarks_from", Lsaction_remarks_from, SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id_from", Lsproperty_id_from, SqlDbType.NChar);
                FobjCommon.Execute(ref LobjCon, ref LDs);
                LsCapability = LobjCon.OutputParameters[1].Value.ToString();
                if (LobjCon.ReturnStatus != 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception Exc)
            {
                throw Exc;
            }
            finally
            {
                FobjCommon = null;
                LobjCon.CloseConnection();
                LobjCon = null;
            }
        }
    }
}
