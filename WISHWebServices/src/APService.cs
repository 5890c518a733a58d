using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using BELVANO.WISHDB;
using BELVANO.WISHCommonFunction;
using System.Security.Cryptography;
/// <summary>
/// Web service class whose public methods take their credentials from the SOAP header and rely on
/// CheckCredentials, Initialize_Log, GobjCommon and GobjDBActivity from WIFServiceBase. Methods
/// keep no state between calls apart from the Credentials member.
/// </summary>
public class APService : WIFServiceBase
{
    #region Class Specific members
    protected object[] LobjLogParam;
    #endregion
    /// <summary>
    /// The ASMX runtime creates the service through this public parameterless constructor.
    /// Credentials is then filled from the SOAP header of each call that carries
    /// [SoapHeader("Credentials")].
    /// </summary>
    public APService()
    {
    }
    /// <summary>
    /// Stores the given credentials in Credentials. This is the same member that each
    /// [SoapHeader("Credentials")] method fills from the request and passes to CheckCredentials, so
    /// code that builds the service directly can call the methods without a SOAP header.
    /// </summary>
    public APService(UserCredentials LobjCredentials)
    {
        Credentials = LobjCredentials;
    }

    #region Extract/Import Procedure

    #region AP Master/TDS Detail
    /// <summary>
    /// Exports AP master and TDS transaction rows for one property between two dates. dtFromDate is
    /// a DateTime but dtToDate arrives as a string, and both go through PFDBDateFormat. On success
    /// the reply carries the transaction_id read from the procedure's first result table.
    /// </summary>
    [WebMethod(Description = "This Method will provide xml data for AP master and TDS when invoked")]
    [SoapHeader("Credentials")]
    public XmlDocument ExportAPTDS(DateTime dtFromDate, string dtToDate, string strUserID, string strPropertyID)
    {
        DataSet LobjDS = null;
        string LsResult = null,LsProc = null;
        object[] LaarrFieldName, LaarrFieldValue, LaarrDataType;
        clsCommon LobjCommon = null;
        bool LbErrStatus = false;
        // Stays 0 on every failure path, so GetResults only receives a real transaction id after a
        // successful fetch.
        double LiTransactionID = 0;
        try
        {
            LobjCommon = new clsCommon();
            // Starts as an empty DataSet, so GetResults receives a non-null set even when
            // validation fails and no fetch happens.
            LobjDS = new DataSet();

            // Credentials are checked first, and CheckCredentials writes its own message into
            // LsResult by ref. The later checks in this else-if chain only run when credentials
            // pass, and only the first failing check sets the message.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "APTDSE", ref LsResult))
            {
                LbErrStatus = true;
            }
            else if (strPropertyID == "" || strPropertyID == null)
            {
                LsResult = "Error: Please provide the property Id";
                LbErrStatus = true;
            }
            else if (strUserID == "" || strUserID == null)
            {
                LsResult = "Error: Please provide the user Id";
                LbErrStatus = true;
            }

            // LbErrStatus gates the database call, so a failed validation skips straight to
            // building the reply with the message set above.
            if (LbErrStatus == false)
            {
                // Entry i of the three arrays describes one procedure parameter: name, value and
                // type name. The arrays must stay the same length and keep the same order.
                LaarrFieldName = new object[4];
                LaarrFieldValue = new object[4];
                LaarrDataType = new object[4];

                LsProc = "backprocdb..export_ap_tds_details";
                LaarrFieldName[0] = "@property_id";
                LaarrFieldValue[0] = strPropertyID;
                LaarrDataType[0] = "char";
                LaarrFieldName[1] = "@from_date";
                LaarrFieldValue[1] = LobjCommon.PFDBDateFormat(dtFromDate);
                LaarrDataType[1] = "datetime";
                LaarrFieldName[2] = "@to_date";
                LaarrFieldValue[2] = LobjCommon.PFDBDateFormat(dtToDate);
                LaarrDataType[2] = "datetime";
                LaarrFieldName[3] = "@user_id";
                LaarrFieldValue[3] = strUserID;
                LaarrDataType[3] = "char";

                // A false result from Initialize_Log stops the call before FetchData and reports a
                // database connection error. The log label passed here is the text
                // "GetAPTDSDetail()".
                if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "AAP"), "AAP", "GetAPTDSDetail()") == true)
                {
                    LobjDS = GobjCommon.FetchData(GobjDBActivity, LsProc, LaarrFieldName, LaarrFieldValue, LaarrDataType, ref LsResult);

                    // FetchData reports through LsResult. Only text that begins with "true" is
                    // success. "true" alone or "true|..." both pass, while "false" or any other
                    // text fails.
                    if (LsResult.IndexOf("true") == 0)
                    {
                        LbErrStatus = false;
                        LsResult = "";
                        // The procedure is expected to return at least three tables: table 0 holds
                        // the transaction_id in its first row, and tables 1 and 2 hold the data.
                        // If fewer tables or rows come back, the indexing throws, and the catch
                        // turns that into an "Error: " message.
                        LiTransactionID = System.Convert.ToDouble(LobjDS.Tables[0].Rows[0]["transaction_id"]);

                        // Copy is needed because a DataTable can belong to only one DataSet.
                        // Adding the original tables to the new set below would throw.
                        DataTable dtMaster = LobjDS.Tables[1].Copy();
                        DataTable dtTransaction = LobjDS.Tables[2].Copy();

                        dtMaster.TableName = "master";
                        dtTransaction.TableName = "transaction";
                        // Replacing the set drops table 0, so the caller sees only the tables
                        // renamed "master" and "transaction". The transaction id travels
                        // separately as the third GetResults argument.
                        LobjDS = new DataSet();
                        LobjDS.Tables.Add(dtMaster);
                        LobjDS.Tables.Add(dtTransaction);
                    }
                    else
                    {
                        // A bare "false" or an empty result gets a generic message. Any other text
                        // from FetchData is passed back to the caller unchanged as the error
                        // message.
                        if (LsResult == "false")
                        {
                            LsResult = "";
                        }
                        if (LsResult == "")
                        {
                            LsResult = "Error:Insert/update failed";
                        }
                        LbErrStatus = true;
                    }
                }
                else
                {
                    LsResult = "Error: Database connective";
                    LbErrStatus = true;
                }
            }
        }
        catch (Exception Ex)
        {
            // Any exception, including XML, conversion or indexing errors, becomes a failed reply
            // with the exception text instead of a SOAP fault.
            LsResult = "Error: " + Ex.Message;
            LbErrStatus = true;
        }
        finally
        {
            // Only local references are cleared here. The reply is built after the try block, so
            // success, validation failure and exception all reach the same GetResults call.
            LsProc = null;
            LaarrFieldName = null;
            LaarrFieldValue = null;
            LaarrDataType = null;
        }

        //XMLDOC
        XmlDocument xmlDoc = new XmlDocument();
        // GetResults turns the flag, the message, the transaction id and the DataSet into the XML
        // reply. The empty XmlDocument created on the line above is replaced by its return value.
        xmlDoc = LobjCommon.GetResults(LbErrStatus, LsResult, LiTransactionID, LobjDS);
        LobjCommon = null;
        return xmlDoc;
    }
    #endregion
    #region Confirm AP MASTER/TDS
    /// <summary>
    /// Process : 
    ///     This can be used after AP Master/TDS details are sucessfully 
    ///     transfered.
    /// Arguments       : strTransactionID,
    /// Return Value    : 
    /// </summary>
    [WebMethod(Description = "This Method will confrm the AP master and TDS detail successfully transferred")]
    [SoapHeader("Credentials")]
    public XmlDocument ExportAPTDS_Confirm(int iTransactionID, string strUserID, string strPropertyID)
    {
        // Marks a previous TDS export as transferred by passing the transaction id to
        // export_ap_tds_log. Unlike the other methods, it builds its own status-only XML reply
        // instead of calling GetResults.
        String LsResult = null,LsProc = null;
        Object[] LaarrFieldName, LaarrFieldValue, LaarrDataType;
        clsCommon LobjCommon = null;
        DataSet LobjDS = null;
        bool LbErrStatus = false;
        try
        {
            LobjCommon = new clsCommon();
            LobjDS = new DataSet();

            // The credential check uses function code APTDCE, which differs from the APTDSE code
            // used by the export.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "APTDCE", ref LsResult))
            {
                LbErrStatus = true;
            }
            else if (iTransactionID == 0)
            {
                // Only 0 is rejected here. Negative ids pass on to the procedure.
                LsResult = "Error: Please provide valid transaction Id";
                LbErrStatus = true;
            }
            else if (strPropertyID == "" || strPropertyID == null)
            {
                LsResult = "Error: Please provide the property Id";
                LbErrStatus = true;
            }
            else if (strUserID == "" || strUserID == null)
            {
                LsResult = "Error: Please provide the user Id";
                LbErrStatus = true;
            }

            if (LbErrStatus == false)
            {
                LaarrFieldName = new object[3];
                LaarrFieldValue = new object[3];
                LaarrDataType = new object[3];

                LsProc = "backprocdb..export_ap_tds_log";
                LaarrFieldName[0] = "@transaction_id";
                // The id is sent as text while the type name says int, so conversion is left to
                // FetchData.
                LaarrFieldValue[0] = iTransactionID.ToString();
                LaarrDataType[0] = "int";
                LaarrFieldName[1] = "@user_id";
                LaarrFieldValue[1] = strUserID;
                LaarrDataType[1] = "char";
                LaarrFieldName[2] = "@property_id";
                LaarrFieldValue[2] = strPropertyID;
                LaarrDataType[2] = "char";

                if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "AAP"), "AAP", "ExportAPTDS_Confirm()") == true)
                {
                    LobjDS = GobjCommon.FetchData(GobjDBActivity, LsProc, LaarrFieldName, LaarrFieldValue, LaarrDataType, ref LsResult);

                    // A success result carries no data back; only the status and message are
                    // reported.
                    if (LsResult.IndexOf("true") == 0)
                    {
                        LbErrStatus = false;
                        LsResult = "";
                    }
                    else
                    {
                        if (LsResult == "false")
                        {
                            LsResult = "";
                        }
                        if (LsResult == "")
                        {
                            // A bare "false" or an empty result is read as nothing to update. The
                            // procedure gives no other detail in that case, so the message names
                            // both possible causes.
                            LsResult = "Error: Either confirmation already updated or record not found for update";
                        }
                        LbErrStatus = true;
                    }
                }
                else
                {
                    LsResult = "Error: Database connective";
                    LbErrStatus = true;
                }
            }
        }
        catch (Exception Ex)
        {
            LsResult = "Error: " + Ex.Message;
            LbErrStatus = true;
        }
        finally
        {
            LsProc = null;
            LaarrFieldName = null;
            LaarrFieldValue = null;
            LaarrDataType = null;
        }
        // The reply is assembled after the try block, so a validation failure, a database failure
        // or an exception each still produces a well-formed status document.
        XmlDocument xmlDocCom = new XmlDocument();
        XmlText xmlText = null;
        XmlNode xmlBelvano, xmlTransact;
        // Reply shape: belvano/status with transaction_status set to SUCCESS or FAIL, and
        // transaction_message. The message element is always present but stays empty when there is
        // no message.
        XmlNode xmlDec = xmlDocCom.CreateXmlDeclaration("1.0", "UTF-8", null);
        // The declaration node goes in first, before the single root element belvano.
        xmlDocCom.AppendChild(xmlDec);
        xmlBelvano = xmlDocCom.CreateElement("belvano");
        xmlDocCom.AppendChild(xmlBelvano);
        xmlTransact = xmlDocCom.CreateElement("status");
        // xmlDec is reused as a plain element holder once the declaration has been appended, so
        // from here on it no longer refers to the declaration.
        xmlDec = xmlDocCom.CreateElement("transaction_status");
        // The text given to CreateTextNode is only a starting value; the branch below overwrites
        // it with FAIL or SUCCESS depending on LbErrStatus.
        xmlText = xmlDocCom.CreateTextNode("transaction_status");
        if (LbErrStatus == true)
        {
            xmlText.Value = "FAIL";
        }
        else
        {
            xmlText.Value = "SUCCESS";
        }
        xmlDec.AppendChild(xmlText);
        xmlTransact.AppendChild(xmlDec);
        xmlDec = xmlDocCom.CreateElement("transaction_message");
        // On success LsResult was set to "", so the message element is left with no text node. Any
        // failure path leaves a non-empty message.
        if (LsResult != "")
        {
            xmlText = xmlDocCom.CreateTextNode("transaction_message");
            // The message passes through ReplaceSpecialCharValue before it is stored as the node
            // value.
            xmlText.Value = LobjCommon.ReplaceSpecialCharValue(LsResult);
            xmlDec.AppendChild(xmlText);
        }
        xmlTransact.AppendChild(xmlDec);
        xmlBelvano.AppendChild(xmlTransact);
        // Clears local references after the document is complete. The returned document is
        // unaffected.
        LsResult = null;
        LobjCommon = null;
        xmlText = null;
        xmlBelvano = null;
        xmlTransact = null;
        xmlDec = null; 
        return xmlDocCom;
    }
    #endregion
    #region Update Challan details [TDS]

    // Import Challan [TDS]
    [WebMethod(Description = "This Method will update TDS challan details")]
    [SoapHeader("Credentials")]
    public XmlDocument Import_TDSChallan(string strTDSChallanXML, string strUserID, string strPropertyID)
    {
        // Imports TDS challan rows from caller-supplied XML into import_ap_tds_challan. The XML is
        // checked, reshaped if needed into a belvano/transaction/row layout, and then sent whole
        // as one ntext parameter.
        DataSet LobjDS = null;
        string LsResult = null,LsProc=null;
        Object[] LaarrFieldName, LaarrFieldValue, LaarrDataType;
        clsCommon LobjCommon = null;
        bool LbErrStatus = false;

        try
        {
            LobjCommon = new clsCommon();
            LobjDS = new DataSet();
            // The credential check uses function code APTDSI. The empty-XML check comes before the
            // id checks, so a call missing both reports the XML problem.
            if (!CheckCredentials(Credentials,strPropertyID,"IF50","APTDSI", ref LsResult))
            {
                LbErrStatus = true;
            }
            else if (strTDSChallanXML == "" || strTDSChallanXML == null)
            {
                LsResult = "Error: Please provide valid xml";
                LbErrStatus = true;
            }
            else if (strPropertyID == "" || strPropertyID == null)
            {
                LsResult = "Error: Please provide the property Id";
                LbErrStatus = true;
            }
            else if (strUserID == "" || strUserID == null)
            {
                LsResult = "Error: Please provide the user Id";
                LbErrStatus = true;
            }

            // Normalises the challan XML before the import procedure receives it. Input whose root
            // is already "belvano" is passed on untouched.
            if (LbErrStatus == false)
            {
                //Removing the XML version tag as the document element shouldn't
                //have the version information for serialization.
                strTDSChallanXML = LobjCommon.RemoveXMLVersionTag(strTDSChallanXML);

                DataSet LodsXML = new DataSet();
                // DataSet.ReadXml maps repeated child elements to tables and the root element name
                // to DataSetName. Malformed XML throws here, and the catch reports the parser
                // message.
                LodsXML.ReadXml(new System.IO.StringReader(strTDSChallanXML));

                // Only the first table is examined from here on. Any further tables that ReadXml
                // produces are ignored when the rows are rebuilt.
                if (LodsXML.Tables.Count == 0)
                {
                    LsResult = "Error:Invalid xml structure";
                    LbErrStatus = true;
                }
                else if (LodsXML.Tables[0].Rows.Count == 0)
                {
                    // Example: a document with a root element and no repeating children gives
                    // either no tables or an empty first table. Both end the call before any
                    // database work.
                    LsResult = "Error:No Record Found";
                    LbErrStatus = true;
                }
                else if (LodsXML.DataSetName != "belvano")
                {
                    // Each row of the first table becomes one row element. Every column except
                    // rowid is written through SetXMLAttributes, and the value text comes from
                    // PFString.
                    StringBuilder strXML = new StringBuilder();
                    // Row numbers are generated here and always start at 1. Any rowid column in
                    // the input is skipped, so caller numbering never reaches the procedure.
                    long rowid = 1;
                    strXML.Append("<belvano><transaction>");
                    foreach (DataRow drSingle in LodsXML.Tables[0].Rows)
                    {
                        strXML.Append("<row>");
                        foreach (DataColumn dc in LodsXML.Tables[0].Columns)
                        {
                            if (dc.ColumnName != "rowid")
                            {
                                strXML.Append(LobjCommon.SetXMLAttributes(dc.ColumnName, LobjCommon.PFString(drSingle[dc.ColumnName]), true, true));
                            }
                        }
                        // Example: three input rows get rowid 1, 2 and 3 in that order, whatever
                        // the input held. The post-increment writes the current value before
                        // advancing it.
                        strXML.Append(LobjCommon.SetXMLAttributes("rowid",Convert.ToString(rowid++),false,true));
                        strXML.Append("</row>");
                    }
                    strXML.Append("</transaction></belvano>");
                    // The rebuilt string replaces the caller's XML, so the procedure always
                    // receives the belvano/transaction/row form.
                    strTDSChallanXML = strXML.ToString();
                    strXML = null;
                }
                LodsXML = null;
            }

            if (LbErrStatus == false)
            {
                LaarrFieldName = new object[4];
                LaarrFieldValue = new object[4];
                LaarrDataType = new object[4];

                // @error_code is passed as an empty varchar after the data, user and property
                // parameters.
                LsProc = "backprocdb..import_ap_tds_challan";
                LaarrFieldName[0] = "@xml_data";
                LaarrFieldValue[0] = strTDSChallanXML;
                LaarrDataType[0] = "ntext";
                LaarrFieldName[1] = "@user_id";
                LaarrFieldValue[1] = strUserID;
                LaarrDataType[1] = "char";
                LaarrFieldName[2] = "@property_id";
                LaarrFieldValue[2] = strPropertyID;
                LaarrDataType[2] = "char";
                LaarrFieldName[3] = "@error_code";
                LaarrFieldValue[3] = "";
                LaarrDataType[3] = "varchar";


                // The log label is "Import_TDSChallan()" under module AAP, the same module code
                // used by every method in this class.
                if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "AAP"), "AAP", "Import_TDSChallan()") == true)
                {
                    LobjDS = GobjCommon.FetchData(GobjDBActivity, LsProc, LaarrFieldName, LaarrFieldValue, LaarrDataType, ref LsResult);
                    if (LsResult.IndexOf("true") == 0)
                    {
                        LbErrStatus = false;
                        LsResult = "";
                    }
                    else
                    {
                        // The import reports a bare "false" or an empty failure as a generic
                        // insert/update failure. Any other text from the procedure is returned
                        // unchanged.
                        if (LsResult == "false")
                        {
                            LsResult = "";
                        }
                        if (LsResult == "")
                        {
                            LsResult = "Error:Insert/update failed";
                        }
                        LbErrStatus = true;
                    }
                }
                else
                {
                    LsResult = "Error: Database connective";
                    LbErrStatus = true;
                }
            }
        }
        catch (Exception Ex)
        {
            LsResult = "Error: " + Ex.Message;
            LbErrStatus = true;
        }
        finally
        {
            LsProc = null;
            LaarrFieldName = null;
            LaarrFieldValue = null;
            LaarrDataType = null;
        }
        {
            XmlDocument xmlDoc = new XmlDocument();
            // An import returns no transaction id, so 0 is passed. LobjDS holds whatever FetchData
            // returned, or the empty set if no fetch ran.
            xmlDoc = LobjCommon.GetResults(LbErrStatus, LsResult, 0, LobjDS);
            LobjCommon = null;
            return xmlDoc;
        }
    }
    #endregion
    #endregion
    #region New From 15 Feb [BO]

    // Import Transactions : [with or without Receipt]
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument ImportAPIFTransaction(string strAPIFTransactionXML, string strWithReceipt,  DateTime dtImportDate, string strPropertyID, string strOutletID, string strSourceID, int iSrlNo)
    {
        // Public entry point for AP interface transactions. It fixes the interface type to "WAPC"
        // and the credential function code to "APIFTI", and passes every caller value through
        // unchanged.
        return ImportTransaction("WAPC", strAPIFTransactionXML, strWithReceipt,  dtImportDate, strPropertyID, strOutletID, strSourceID, iSrlNo, "APIFTI");
    }

    /// <summary>
    /// Shared import routine. LsType names the interface type and is also the file-name prefix, and
    /// LsFunction is the code for the credential check. The XML must parse into Header, Supply,
    /// Ledger and Footer tables, and Supply must hold at least one row, before
    /// if01q_manage_interface receives it.
    /// </summary>
    private XmlDocument ImportTransaction(string LsType, string strIFTransactionXML, string strWithReceipt, DateTime dtImportDate, string strPropertyID, string strOutletID, string strSourceID, int iSrlNo, string LsFunction)
    {
        DataSet LobjDS = null;
        string LsResult = null,LsProc = null,strFileName="";
        Object[] LaarrFieldName, LaarrFieldValue, LaarrDataType;
        clsCommon LobjCommon = null;
        bool LbErrStatus = false;
        DataSet LodsXML = null;
        // No line in this method assigns LsModuleID, so @module_id always receives an empty
        // string.
        string LsModuleID ="";
        try
        {
            LobjCommon = new clsCommon();
            LobjDS = new DataSet();
            // Only the credential check comes before XML parsing. Property and source ids are
            // checked last, so a bad document is reported even when those ids are also missing.
            if (CheckCredentials(Credentials, strPropertyID, "IF50", LsFunction, ref LsResult) == false)
            {
                LbErrStatus = true;
            }
            else 
            {
                // The declaration is removed before parsing, in the same way the challan import
                // does it.
                strIFTransactionXML = LobjCommon.RemoveXMLVersionTag(strIFTransactionXML);
                LodsXML = new DataSet();
                LodsXML.ReadXml(new System.IO.StringReader(strIFTransactionXML));
                // Each required section must appear as an element that ReadXml turns into a table
                // of that exact name. Contains is not case-sensitive for table names unless
                // another table differs only by case.
                if (LodsXML.Tables.Count == 0)
                {
                    LsResult = "Error:Invalid xml structure";
                    LbErrStatus = true;
                }
                else if (LodsXML.Tables.Contains("Header") == false)
                {
                    LsResult = "Error:Header xml node does not exist";
                    LbErrStatus = true;
                }
                else if (LodsXML.Tables.Contains("Supply") == false)
                {
                    LsResult = "Error:Supply xml node does not exist";
                    LbErrStatus = true;
                }
                else if (LodsXML.Tables.Contains("Ledger") == false)
                {
                    LsResult = "Error:Ledger xml node does not exist";
                    LbErrStatus = true;
                }
                else if (LodsXML.Tables.Contains("Footer") == false)
                {
                    LsResult = "Error:Footer xml node does not exist";
                    LbErrStatus = true;
                }
                else if (LodsXML.Tables["Supply"].Rows.Count == 0)
                {
                    // An invoice with no Supply rows is rejected even when every section element
                    // is present.
                    LsResult = "Error:Supplier Invoice is empty";
                    LbErrStatus = true;
                }
                else if (strPropertyID == "" || strPropertyID == null)
                {
                    // strOutletID and iSrlNo are not validated. They only shape the file name
                    // below.
                    LsResult = "Error: Please provide valid property Id";
                    LbErrStatus = true;
                }
                else if (strSourceID == "" || strSourceID == null)
                {
                    LsResult = "Error: Please provide valid source Id";
                    LbErrStatus = true;
                }
            }


            if (LbErrStatus == false)
            {
                // The outlet becomes part of the name only when it is non-empty and differs from
                // the property id. Example: type WAPC, property P1, outlet O2 and serial 3 give
                // WAPC_<date>_P1_O2_3.xml. With outlet P1 or an empty outlet, the name is
                // WAPC_<date>_P1_3.xml, where <date> is the text that PFDateFormat returns.
                if (!string.IsNullOrEmpty(strOutletID) && strOutletID != strPropertyID )
                {
                    strFileName = LsType + "_" + LobjCommon.PFDateFormat(dtImportDate, "YYYYMMDD") + "_" + strPropertyID + "_" + strOutletID + "_" + iSrlNo + ".xml";
                }
                else
                {
                    strFileName = LsType + "_" + LobjCommon.PFDateFormat(dtImportDate, "YYYYMMDD") + "_" + strPropertyID + "_" +  iSrlNo + ".xml";
                }
 
                // Value and type arrays are sized from inParam, so adding a parameter only needs
                // the size changed in one place and the new entries filled in.
                object[] inParam = new object[10];
                object[] inValue = new object[inParam.Length];
                object[] inType = new object[inParam.Length];

                // The whole cleaned XML string goes to the procedure together with the interface
                // type and the generated file name. The procedure receives the raw text, not the
                // parsed DataSet.
                LsProc = "sprocdb..if01q_manage_interface";
                inParam[0] = "@xmldata";
                inValue[0] = strIFTransactionXML;
                inType[0] = "NText";
                inParam[1] = "@ftype";
                inValue[1] = LsType;
                inType[1] = "NVarChar";
                inParam[2] = "@property_id";
                inValue[2] = strPropertyID;
                inType[2] = "NVarChar";
                inParam[3] = "@created_on";
                inValue[3] = "1jan1900";
                inType[3] = SqlDbType.DateTime;
                inParam[4] = "@created_by";
                inValue[4] = "SYS";
                inType[4] = "NVarChar";
                inParam[5] = "@IFAPRV";
                // The caller's receipt flag is passed as given, without checks or defaults.
                inValue[5] = strWithReceipt;
                inType[5] = "NVarChar";
                inParam[6] = "@module_id";
                inValue[6] = LsModuleID.Trim();
                inType[6] = "NVarChar";
                inParam[7] = "@file_name";
                inValue[7] = strFileName;
                inType[7] = "NVarChar";
                inParam[8] = "@status_msg";
                inValue[8] = "";
                inType[8] = "NVarChar";
                inParam[9] = "@return_code";
                inValue[9] = "";
                inType[9] = "NVarChar";

                // The log label is "ImportTransaction()" for every interface type this routine
                // serves.
                if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "AAP"), "AAP", "ImportTransaction()") == true)
                {

                    LobjDS = GobjCommon.FetchData(GobjDBActivity, LsProc, inParam, inValue, inType, ref LsResult);

                    // On success the message is cleared and GetResults receives whatever DataSet
                    // the procedure returned, without renaming any tables.
                    if (LsResult.IndexOf("true") == 0)
                    {
                        LbErrStatus = false;
                        LsResult = "";
                    }
                    else
                    {
                        // Procedure error text is cleaned in three passes. Example:
                        // "false|error416~P1" loses its "false|" prefix, then "error416" becomes
                        // "No Record Found.", then the tilde becomes a space, giving "No Record
                        // Found. P1".
                        LsResult = LsResult.Replace("false|", "");
                        LsResult = LsResult.Replace("error416", "No Record Found.");
                        LsResult = LsResult.Replace("~", " ");
                        if (LsResult == "false")
                        {
                            LsResult = "";
                        }
                        if (LsResult == "")
                        {
                            LsResult = "Error:Insert/update failed";
                        }
                        LbErrStatus = true;
                    }
                }
                else
                {
                    LsResult = "Error: Database connective";
                    LbErrStatus = true;
                }
            }
        }
        catch (Exception Ex)
        {
            // Parser errors from ReadXml land here as well, so a malformed document yields "Error:
            // " plus the parser message.
            LsResult = "Error: " + Ex.Message;
            LbErrStatus = true;
        }
        finally
        {
            LsProc = null;
            LaarrFieldName = null;
            LaarrFieldValue = null;
            LaarrDataType = null;
        }

        //XMLDOC
        XmlDocument xmlDoc = new XmlDocument();
        // The transaction id is always 0 for imports. When validation fails, the DataSet is the
        // empty one created at the start.
        xmlDoc = LobjCommon.GetResults(LbErrStatus, LsResult, 0, LobjDS);
        LobjCommon = null;
        return xmlDoc;
    }
    #endregion
    

    #region Data Import

    #region AP- Vat Book
    #region AP - Vat Book Get

    // Get AP-VAt Book :
    [WebMethod(Description = "AP VAT Master Details")]
    [SoapHeader("Credentials")]
    public XmlDocument GetAPVATMaster(string strPropertyID, string strVATCode, string strIncludeFrozen, DateTime dtDateFrom, DateTime dtDateTo)
    {
        // Returns VAT master rows from get_interface_export with vo_function APVAT. The optional
        // VAT code filters through @parameter1, the frozen flag goes through @parameter3, and the
        // date range is formatted like the other exports.
        DataSet LobjDS = null;
        string LsResult = null,LsProc =null;
        Object[] LaarrFieldName, LaarrFieldValue, LaarrDataType;
        clsCommon LobjCommon = null;
        bool LbErrStatus = false;
        double LiTransactionID = 0;
        try
        {
            LobjCommon = new clsCommon();
            LobjDS = new DataSet();
            if (CheckCredentials(Credentials,strPropertyID,"IF50","APVAT", ref LsResult) == false)
            {
                LbErrStatus = true;
            }
            else if (strPropertyID == "" || strPropertyID == null)
            {
                LsResult = "Error: Please provide the property Id";
                LbErrStatus = true;
            }
            else
            {
                // Normalisation runs only after credentials and property id pass.
                if (strIncludeFrozen == "" || strIncludeFrozen == null)
                {
                    strIncludeFrozen = "N";
                }
                // Only an exact uppercase "Y" keeps frozen rows. Example: "y", "Yes" or "1" all
                // become "N".
                if (strIncludeFrozen != "Y" && strIncludeFrozen != "N")
                {
                    strIncludeFrozen = "N";
                }
                // A null code becomes "" so the procedure always receives a string. An empty
                // string is kept as is.
                if (strVATCode == null)
                {
                    strVATCode = "";
                }
            }
            if (LbErrStatus == false)
            {
                // get_interface_export takes eleven parameters for every lookup in this class.
                // Only @vo_function and the meaning of @parameter1 to @parameter4 change between
                // callers, and unused slots are sent as "".
                LaarrFieldName = new object[11];
                LaarrFieldValue = new object[11];
                LaarrDataType = new object[11];

                LsProc = "sprocdb..get_interface_export";
                LaarrFieldName[0] = "@property_id";
                LaarrFieldValue[0] = strPropertyID;
                LaarrDataType[0] = "nchar";
                LaarrFieldName[1] = "@date_from";
                LaarrFieldValue[1] = LobjCommon.PFDBDateFormat(dtDateFrom);
                LaarrDataType[1] = "datetime";
                LaarrFieldName[2] = "@date_to";
                LaarrFieldValue[2] = LobjCommon.PFDBDateFormat(dtDateTo);
                LaarrDataType[2] = "datetime";

                // The user and form ids are fixed values rather than taken from the caller. Only
                // strUserID-style arguments in the export and import methods carry a caller's
                // user.
                LaarrFieldName[3] = "@user_id";
                LaarrFieldValue[3] = "#SYS";
                LaarrDataType[3] = "nchar";
                LaarrFieldName[4] = "@form_id";
                LaarrFieldValue[4] = "IF50";
                LaarrDataType[4] = "nchar";
                LaarrFieldName[5] = "@vo_function";
                LaarrFieldValue[5] = "APVAT";
                LaarrDataType[5] = "nchar";
                LaarrFieldName[6] = "@parameter1";
                LaarrFieldValue[6] = strVATCode;
                LaarrDataType[6] = "nchar";
                LaarrFieldName[7] = "@parameter2";
                LaarrFieldValue[7] = "";
                LaarrDataType[7] = "nchar";
                LaarrFieldName[8] = "@parameter3";
                LaarrFieldValue[8] = strIncludeFrozen;
                LaarrDataType[8] = "nchar";
                LaarrFieldName[9] = "@parameter4";
                LaarrFieldValue[9] = "";
                LaarrDataType[9] = "nchar";

                LaarrFieldName[10] = "@status_msg";
                LaarrFieldValue[10] = "";
                LaarrDataType[10] = "nvarchar";

                if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "AAP"), "AAP", "GetAPVATMaster()") == true)
                {
                    LobjDS = GobjCommon.FetchData(GobjDBActivity, LsProc, LaarrFieldName, LaarrFieldValue, LaarrDataType, ref LsResult);

                    if (LsResult.IndexOf("true") == 0)
                    {
                        LbErrStatus = false;
                        LsResult = "";

                        // Only the first result table is kept and renamed "master". Any further
                        // tables the procedure returns are dropped.
                        DataTable dtAPVATMaster = LobjDS.Tables[0].Copy();

                        dtAPVATMaster.TableName = "master";
                        LobjDS = new DataSet();
                        LobjDS.Tables.Add(dtAPVATMaster);
                    }
                    else
                    {
                        // Lookups report a bare "false" or empty failure as "Error: Retrieve
                        // failed". Other procedure text passes through unchanged.
                        if (LsResult == "false")
                        {
                            LsResult = "";
                        }
                        if (LsResult == "")
                        {
                            LsResult = "Error: Retrieve failed";
                        }
                        LbErrStatus = true;
                    }
                }
                else
                {
                    LsResult = "Error: Database connective";
                    LbErrStatus = true;
                }
            }
        }
        catch (Exception Ex)
        {
            LsResult = "Error: " + Ex.Message;
            LbErrStatus = true;
        }
        finally
        {
            LsProc = null;
            LaarrFieldName = null;
            LaarrFieldValue = null;
            LaarrDataType = null;
        }

        //XMLDOC
        XmlDocument xmlDoc = new XmlDocument();
        // LiTransactionID is never assigned in this method, so the reply always carries 0.
        xmlDoc = LobjCommon.GetResults(LbErrStatus, LsResult, LiTransactionID, LobjDS);
        LobjCommon = null;
        return xmlDoc;
    }
    #endregion
    #endregion
    #region  AP - Deduction

    #region AP - Deduction Get
    // Get AP Deduction Cod Master Details : 
    [WebMethod(Description = "AP Deduction Master Details")]
    [SoapHeader("Credentials")]
    public XmlDocument GetAPDeductionMaster(string strPropertyID, string strDeductionCode, string strIncludeFrozen, DateTime dtDateFrom, DateTime dtDateTo)
    {
        // Returns deduction code master rows in the same way as the VAT lookup, using vo_function
        // APDED. The deduction code goes through @parameter1 and the frozen flag through
        // @parameter3.
        DataSet LobjDS = null;
        string LsResult = null,LsProc =null;
        Object[] LaarrFieldName, LaarrFieldValue, LaarrDataType;
        clsCommon LobjCommon = null;
        bool LbErrStatus = false;
        double LiTransactionID = 0;
        try
        {
            LobjCommon = new clsCommon();
            LobjDS = new DataSet();

            if (CheckCredentials(Credentials, strPropertyID, "IF50", "APDED", ref LsResult) == false)
            {
                LbErrStatus = true;
            }
            else if (strPropertyID == "" || strPropertyID == null)
            {
                LsResult = "Error: Please provide the property Id";
                LbErrStatus = true;
            }
            else
            {
                // As in the VAT lookup, anything other than an exact "Y" or "N", including null or
                // "", ends up as "N".
                if (strIncludeFrozen == "" || strIncludeFrozen == null)
                {
                    strIncludeFrozen = "N";
                }
                if (strIncludeFrozen != "Y" && strIncludeFrozen != "N")
                {
                    strIncludeFrozen = "N";
                }
                if (strDeductionCode == null)
                {
                    strDeductionCode = "";
                }
            }
            if (LbErrStatus == false)
            {
                LaarrFieldName = new object[11];
                LaarrFieldValue = new object[11];
                LaarrDataType = new object[11];

                LsProc = "sprocdb..get_interface_export";
                LaarrFieldName[0] = "@property_id";
                LaarrFieldValue[0] = strPropertyID;
                LaarrDataType[0] = "nchar";
                LaarrFieldName[1] = "@date_from";
                LaarrFieldValue[1] = LobjCommon.PFDBDateFormat(dtDateFrom);
                LaarrDataType[1] = "datetime";
                LaarrFieldName[2] = "@date_to";
                LaarrFieldValue[2] = LobjCommon.PFDBDateFormat(dtDateTo);
                LaarrDataType[2] = "datetime";

                LaarrFieldName[3] = "@user_id";
                LaarrFieldValue[3] = "#SYS";
                LaarrDataType[3] = "nchar";
                LaarrFieldName[4] = "@form_id";
                LaarrFieldValue[4] = "IF50";
                LaarrDataType[4] = "nchar";
                LaarrFieldName[5] = "@vo_function";
                // The function code sent to the procedure matches the one given to
                // CheckCredentials above.
                LaarrFieldValue[5] = "APDED";
                LaarrDataType[5] = "nchar";
                LaarrFieldName[6] = "@parameter1";
                LaarrFieldValue[6] = strDeductionCode;
                LaarrDataType[6] = "nchar";
                LaarrFieldName[7] = "@parameter2";
                LaarrFieldValue[7] = "";
                LaarrDataType[7] = "nchar";
                LaarrFieldName[8] = "@parameter3";
                LaarrFieldValue[8] = strIncludeFrozen;
                LaarrDataType[8] = "nchar";
                LaarrFieldName[9] = "@parameter4";
                LaarrFieldValue[9] = "";
                LaarrDataType[9] = "nchar";

                LaarrFieldName[10] = "@status_msg";
                LaarrFieldValue[10] = "";
                LaarrDataType[10] = "nvarchar";

                if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "AAP"), "AAP", "GetAPDeductionMaster()") == true)
                {
                    LobjDS = GobjCommon.FetchData(GobjDBActivity, LsProc, LaarrFieldName, LaarrFieldValue, LaarrDataType, ref LsResult);

                    if (LsResult.IndexOf("true") == 0)
                    {
                        LbErrStatus = false;
                        LsResult = "";

                        // Only table 0 reaches the caller, renamed "master".
                        DataTable dtAPDeductionMaster = LobjDS.Tables[0].Copy();
                        dtAPDeductionMaster.TableName = "master";

                        LobjDS = new DataSet();
                        LobjDS.Tables.Add(dtAPDeductionMaster);
                    }
                    else
                    {
                        if (LsResult == "false")
                        {
                            LsResult = "";
                        }
                        if (LsResult == "")
                        {
                            LsResult = "Error: Retrieve failed";
                        }
                        LbErrStatus = true;
                    }
                }
                else
                {
                    LsResult = "Error: Database connective";
                    LbErrStatus = true;
                }
            }
        }
        catch (Exception Ex)
        {
            LsResult = "Error: " + Ex.Message;
            LbErrStatus = true;
        }
        finally
        {
            LsProc = null;
            LaarrFieldName = null;
            LaarrFieldValue = null;
            LaarrDataType = null;
        }
        //XMLDOC
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc = LobjCommon.GetResults(LbErrStatus, LsResult, LiTransactionID, LobjDS);
        LobjCommon = null;
        return xmlDoc;
    }
    #endregion
    #endregion
    #region AP - Master
    #region AP - Master Get
    // Get AP Master : 
    [SoapHeader("Credentials")]
    [WebMethod(Description = "AP Master Details")]
    public XmlDocument GetAPMaster(string strPropertyID, string strAPAccount, string strIncludeOptionAtributes, string strIncludeFrozen, DateTime dtDateFrom, DateTime dtDateTo)
    {
        // Returns AP account master rows through get_interface_export with vo_function APMST. It
        // can also return a second table of optional attributes when the caller asks for them with
        // "Y".
        DataSet LobjDS = null;
        string LsResult = null,LsProc=null;
        Object[] LaarrFieldName, LaarrFieldValue, LaarrDataType;
        clsCommon LobjCommon = null;
        bool LbErrStatus = false;
        double LiTransactionID = 0;
        try
        {
            LobjCommon = new clsCommon();
            LobjDS = new DataSet();
            if (CheckCredentials(Credentials, strPropertyID, "IF50", "APMST", ref LsResult) == false)
            {
                LbErrStatus = true;
            }
            else if (strPropertyID == "" || strPropertyID == null)
            {
                LsResult = "Error: Please provide the property Id";
                LbErrStatus = true;
            }
            else if (strIncludeFrozen == "" || strIncludeFrozen == null)
            {
                // Because this is an else-if chain, an empty frozen flag stops the attribute flag
                // from being defaulted here. The checks below still turn an empty or null
                // attribute flag into "N", since it equals neither "Y" nor "N".
                strIncludeFrozen = "N";
            }
            else if (strIncludeOptionAtributes == "" || strIncludeOptionAtributes == null)
            {
                strIncludeOptionAtributes = "N";
            }

            // These checks run even after a credential or property failure. That is harmless,
            // since the flag then blocks the fetch.
            if (strIncludeFrozen != "Y" && strIncludeFrozen != "N")
            {
                strIncludeFrozen = "N";
            }
            if (strIncludeOptionAtributes != "Y" && strIncludeOptionAtributes != "N")
            {
                strIncludeOptionAtributes = "N";
            }
            // Null becomes "" so @parameter1 always receives a string. An empty account code is
            // passed on as is.
            if (strAPAccount == null)
            {
                strAPAccount = "";
            }
            if (LbErrStatus == false)
            {
                LaarrFieldName = new object[11];
                LaarrFieldValue = new object[11];
                LaarrDataType = new object[11];

                LsProc = "sprocdb..get_interface_export";
                LaarrFieldName[0] = "@property_id";
                LaarrFieldValue[0] = strPropertyID;
                LaarrDataType[0] = "nchar";
                LaarrFieldName[1] = "@date_from";
                LaarrFieldValue[1] = LobjCommon.PFDBDateFormat(dtDateFrom);
                LaarrDataType[1] = "datetime";
                LaarrFieldName[2] = "@date_to";
                LaarrFieldValue[2] = LobjCommon.PFDBDateFormat(dtDateTo);
                LaarrDataType[2] = "datetime";

                LaarrFieldName[3] = "@user_id";
                LaarrFieldValue[3] = "#SYS";
                LaarrDataType[3] = "nchar";
                LaarrFieldName[4] = "@form_id";
                LaarrFieldValue[4] = "IF50";
                LaarrDataType[4] = "nchar";
                LaarrFieldName[5] = "@vo_function";
                LaarrFieldValue[5] = "APMST";
                LaarrDataType[5] = "nchar";
                LaarrFieldName[6] = "@parameter1";
                LaarrFieldValue[6] = strAPAccount;
                LaarrDataType[6] = "nchar";
                LaarrFieldName[7] = "@parameter2";
                // The attribute flag travels in @parameter2, a slot that the VAT, deduction and GL
                // lookups leave empty.
                LaarrFieldValue[7] = strIncludeOptionAtributes;
                LaarrDataType[7] = "nchar";
                LaarrFieldName[8] = "@parameter3";
                LaarrFieldValue[8] = strIncludeFrozen;
                LaarrDataType[8] = "nchar";
                LaarrFieldName[9] = "@parameter4";
                LaarrFieldValue[9] = "";
                LaarrDataType[9] = "nchar";

                LaarrFieldName[10] = "@status_msg";
                LaarrFieldValue[10] = "";
                LaarrDataType[10] = "nvarchar";

                if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "AAP"), "AAP", "GetAPMaster()") == true)
                {
                    LobjDS = GobjCommon.FetchData(GobjDBActivity, LsProc, LaarrFieldName, LaarrFieldValue, LaarrDataType, ref LsResult);

                    if (LsResult.IndexOf("true") == 0)
                    {
                        LbErrStatus = false;
                        LsResult = "";

                        DataTable dtAPMaster = LobjDS.Tables[0].Copy();
                        dtAPMaster.TableName = "master";

                        DataTable dtAPMasterAttribute = null;
                        // The attribute table is included only when the caller asked with "Y" and
                        // the procedure returned more than one table. A "Y" request with a single
                        // returned table yields "master" alone without any error.
                        if (strIncludeOptionAtributes == "Y" && LobjDS.Tables.Count > 1)
                        {
                            dtAPMasterAttribute = LobjDS.Tables[1].Copy();
                            dtAPMasterAttribute.TableName = "attributes";
                        }

                        // The new set holds "master" and, only when present, "attributes". Any
                        // other returned tables are dropped.
                        LobjDS = new DataSet();
                        LobjDS.Tables.Add(dtAPMaster);
                        if (dtAPMasterAttribute != null)
                        {
                            LobjDS.Tables.Add(dtAPMasterAttribute);
                        }
                    }

                    else
                    {
                        if (LsResult == "false")
                        {
                            LsResult = "";
                        }
                        if (LsResult == "")
                        {
                            LsResult = "Error: Retrieve failed";
                        }
                        LbErrStatus = true;
                    }
                }
                else
                {
                    LsResult = "Error: Database connective";
                    LbErrStatus = true;
                }
            }
        }
        catch (Exception Ex)
        {
            LsResult = "Error: " + Ex.Message;
            LbErrStatus = true;
        }
        finally
        {
            LsProc = null;
            LaarrFieldName = null;
            LaarrFieldValue = null;
            LaarrDataType = null;
        }

        //XMLDOC
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc = LobjCommon.GetResults(LbErrStatus, LsResult, LiTransactionID, LobjDS);
        LobjCommon = null;
        return xmlDoc;
    }
    #endregion
    #endregion
    #region AP - Invoice
    #region AP - Invoice Get 
    // Get Invoice : 
    [WebMethod(Description = "Supplier Invoice Details")]
    [SoapHeader("Credentials")]
    public XmlDocument GetAPInvoice(string strPropertyID, string strAPAccount, string strInvoiceNo, DateTime dtInvoiceDate)
    {
        // Looks up one supplier invoice by AP account, invoice number and invoice date through
        // get_interface_export with vo_function APINV. All three must be supplied, and the reply's
        // single table is named "transaction".
        DataSet LobjDS = null;
        string LsResult = null,LsProc = null;
        Object[] LaarrFieldName, LaarrFieldValue, LaarrDataType;
        clsCommon LobjCommon = null;
        bool LbErrStatus = false;
        double LiTransactionID = 0;
        try
        {
            LobjCommon = new clsCommon();
            LobjDS = new DataSet();
            // Unlike the master lookups, an empty account or invoice number is an error here
            // rather than an empty filter.
            if (CheckCredentials(Credentials,strPropertyID,"IF50","APINV", ref LsResult) == false)
            {
                LbErrStatus = true;
            }
            else if (strPropertyID == "" || strPropertyID == null)
            {
                LsResult = "Error: Please provide the property Id";
                LbErrStatus = true;
            }
            else if (strAPAccount == "" || strAPAccount == null)
            {
                LsResult = "Error: Please provide the AP account Id";
                LbErrStatus = true;
            }
            else if (strInvoiceNo == "" || strInvoiceNo == null)
            {
                LsResult = "Error: Please provide the invoice number";
                LbErrStatus = true;
            }
            else if (dtInvoiceDate.Year == 1900)
            {
                // Any date in the year 1900 counts as missing. Other dates, including
                // DateTime.MinValue, pass the check.
                LsResult = "Error: Please provide the valid invoice date";
                LbErrStatus = true;
            }
            
            if (LbErrStatus == false)
            {
                LaarrFieldName = new object[11];
                LaarrFieldValue = new object[11];
                LaarrDataType = new object[11];

                LsProc = "sprocdb..get_interface_export";
                LaarrFieldName[0] = "@property_id";
                LaarrFieldValue[0] = strPropertyID;
                LaarrDataType[0] = "nchar";
                LaarrFieldName[1] = "@date_from";
                // The date-range parameters are fixed values for this lookup; the invoice date
                // itself travels in @parameter3.
                LaarrFieldValue[1] = "1jan1900";
                LaarrDataType[1] = "datetime";
                LaarrFieldName[2] = "@date_to";
                LaarrFieldValue[2] = "1jan1900";
                LaarrDataType[2] = "datetime";

                LaarrFieldName[3] = "@user_id";
                LaarrFieldValue[3] = "#SYS";
                LaarrDataType[3] = "nchar";
                LaarrFieldName[4] = "@form_id";
                LaarrFieldValue[4] = "IF50";
                LaarrDataType[4] = "nchar";
                LaarrFieldName[5] = "@vo_function";
                LaarrFieldValue[5] = "APINV";
                LaarrDataType[5] = "nchar";
                LaarrFieldName[6] = "@parameter1";
                LaarrFieldValue[6] = strAPAccount;
                LaarrDataType[6] = "nchar";
                LaarrFieldName[7] = "@parameter2";
                LaarrFieldValue[7] = strInvoiceNo;
                LaarrDataType[7] = "nchar";
                LaarrFieldName[8] = "@parameter3";
                // The formatted invoice date is sent under the nchar type name, not datetime.
                LaarrFieldValue[8] = LobjCommon.PFDBDateFormat(dtInvoiceDate);
                LaarrDataType[8] = "nchar";
                LaarrFieldName[9] = "@parameter4";
                LaarrFieldValue[9] = "";
                LaarrDataType[9] = "nchar";

                LaarrFieldName[10] = "@status_msg";
                LaarrFieldValue[10] = "";
                LaarrDataType[10] = "nvarchar";

                if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "AAP"), "AAP", "GetAPInvoice()") == true)
                {
                    LobjDS = GobjCommon.FetchData(GobjDBActivity, LsProc, LaarrFieldName, LaarrFieldValue, LaarrDataType, ref LsResult);

                    if (LsResult.IndexOf("true") == 0)
                    {
                        // A successful call with no rows is still reported as failed. The status
                        // is set to error and a Warning message is returned instead of an empty
                        // table.
                        if (LobjDS.Tables[0].Rows.Count > 0)
                        {
                            LbErrStatus = false;
                            LsResult = "";


                            DataTable dtAPInvoice = LobjDS.Tables[0].Copy();

                            dtAPInvoice.TableName = "transaction";
                            LobjDS = new DataSet();
                            LobjDS.Tables.Add(dtAPInvoice);
                        }
                        else
                        {
                            // The message starts with "Warning:" rather than "Error:", but
                            // LbErrStatus is still true, so GetResults receives the failure flag.
                            LsResult = "Warning: No Record Found";
                            LbErrStatus = true;
                        }
                    }
                    else
                    {
                        if (LsResult == "false")
                        {
                            LsResult = "";
                        }
                        if (LsResult == "")
                        {
                            LsResult = "Error: Retrieve failed";
                        }
                        LbErrStatus = true;
                    }
                }
                else
                {
                    LsResult = "Error: Database connective";
                    LbErrStatus = true;
                }
            }
        }
        catch (Exception Ex)
        {
            LsResult = "Error: " + Ex.Message;
            LbErrStatus = true;
        }
        finally
        {
            LsProc = null;
            LaarrFieldName = null;
            LaarrFieldValue = null;
            LaarrDataType = null;
        }

        //XMLDOC
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc = LobjCommon.GetResults(LbErrStatus, LsResult, LiTransactionID, LobjDS);
        LobjCommon = null;
        return xmlDoc;
    }
    #endregion
    #endregion
    #region GL - Master
    #region GL - Master Get
    // Get GL Master : 
    [WebMethod(Description = "Chart of Accounts Details")]
    [SoapHeader("Credentials")]
    public XmlDocument GetGLMaster(string strPropertyID, string strGLAccount, string strIncludeFrozen, DateTime dtDateFrom, DateTime dtDateTo)
    {
        // Returns chart-of-accounts rows through get_interface_export with vo_function GLMST. An
        // optional GL account filters through @parameter1, and the frozen flag is normalised to
        // "Y" or "N" as in the other master lookups.
        DataSet LobjDS = null;
        string LsResult = null,LsProc =null;
        Object[] LaarrFieldName, LaarrFieldValue, LaarrDataType;
        clsCommon LobjCommon = null;
        bool LbErrStatus = false;
        double LiTransactionID = 0;
        try
        {
            LobjCommon = new clsCommon();
            LobjDS = new DataSet();
            if (CheckCredentials(Credentials, strPropertyID, "IF50", "GLMST", ref LsResult) == false)
            {
                LbErrStatus = true;
            }
            else if (strPropertyID == "" || strPropertyID == null)
            {
                LsResult = "Error: Please provide the property Id";
                LbErrStatus = true;
            }
            else
            {
                // Runs only when credentials and property id passed. Any value other than an exact
                // "Y" is sent as "N".
                if (strIncludeFrozen == "" || strIncludeFrozen == null)
                {
                    strIncludeFrozen = "N";
                }
                if (strIncludeFrozen != "Y" && strIncludeFrozen != "N")
                {
                    strIncludeFrozen = "N";
                }
                if (strGLAccount == null)
                {
                    strGLAccount = "";
                }
            }
            if (LbErrStatus == false)
            {
                LaarrFieldName = new object[11];
                LaarrFieldValue = new object[11];
                LaarrDataType = new object[11];

                LsProc = "sprocdb..get_interface_export";
                LaarrFieldName[0] = "@property_id";
                LaarrFieldValue[0] = strPropertyID;
                LaarrDataType[0] = "nchar";
                LaarrFieldName[1] = "@date_from";
                LaarrFieldValue[1] = LobjCommon.PFDBDateFormat(dtDateFrom);
                LaarrDataType[1] = "datetime";
                LaarrFieldName[2] = "@date_to";
                LaarrFieldValue[2] = LobjCommon.PFDBDateFormat(dtDateTo);
                LaarrDataType[2] = "datetime";

                LaarrFieldName[3] = "@user_id";
                LaarrFieldValue[3] = "#SYS";
                LaarrDataType[3] = "nchar";
                LaarrFieldName[4] = "@form_id";
                LaarrFieldValue[4] = "IF50";
                LaarrDataType[4] = "nchar";
                LaarrFieldName[5] = "@vo_function";
                // Matches the GLMST code checked by CheckCredentials, so one function code governs
                // both access and the data returned.
                LaarrFieldValue[5] = "GLMST";
                LaarrDataType[5] = "nchar";
                LaarrFieldName[6] = "@parameter1";
                LaarrFieldValue[6] = strGLAccount;
                LaarrDataType[6] = "nchar";
                LaarrFieldName[7] = "@parameter2";
                LaarrFieldValue[7] = "";
                LaarrDataType[7] = "nchar";
                LaarrFieldName[8] = "@parameter3";
                LaarrFieldValue[8] = strIncludeFrozen;
                LaarrDataType[8] = "nchar";
                LaarrFieldName[9] = "@parameter4";
                LaarrFieldValue[9] = "";
                LaarrDataType[9] = "nchar";

                LaarrFieldName[10] = "@status_msg";
                LaarrFieldValue[10] = "";
                LaarrDataType[10] = "nvarchar";

                if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "AAP"), "AAP", "GetGLMaster()") == true)
                {
                    LobjDS = GobjCommon.FetchData(GobjDBActivity, LsProc, LaarrFieldName, LaarrFieldValue, LaarrDataType, ref LsResult);

                    if (LsResult.IndexOf("true") == 0)
                    {
                        LbErrStatus = false;
                        LsResult = "";

                        // The first result table is renamed "master" and becomes the only table in
                        // the reply.
                        DataTable dtGLMaster = LobjDS.Tables[0].Copy();
                        dtGLMaster.TableName = "master";
                        LobjDS = new DataSet();

                        LobjDS.Tables.Add(dtGLMaster);
                    }
                    else
                    {
                        if (LsResult == "false")
                        {
                            LsResult = "";
                        }
                        if (LsResult == "")
                        {
                            LsResult = "Error: Retrieve failed";
                        }
                        LbErrStatus = true;
                    }
                }
                else
                {
                    LsResult = "Error: Database connective";
                    LbErrStatus = true;
                }
            }
        }
        catch (Exception Ex)
        {
            LsResult = "Error: " + Ex.Message;
            LbErrStatus = true;
        }
        finally
        {
            LsProc = null;
            LaarrFieldName = null;
            LaarrFieldValue = null;
            LaarrDataType = null;
        }

        //XMLDOC
        XmlDocument xmlDoc = new XmlDocument();
        // GetResults receives a transaction id of 0, because GL lookups carry none.
        xmlDoc = LobjCommon.GetResults(LbErrStatus, LsResult, LiTransactionID, LobjDS);
        LobjCommon = null;
        return xmlDoc;
    }
    #endregion
    #endregion
    #endregion







}
