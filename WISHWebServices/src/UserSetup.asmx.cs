/*
 * Exposes three SOAP operations that write user records through stored procedures and always
 * answer with an XmlDocument. Each operation runs the same pipeline: check the SOAP-header
 * credentials with CheckCredentials, validate its arguments, fill three parallel arrays of
 * parameter names, values and SQL types, start logging with Initialize_Log, then run the procedure
 * through GobjCommon.FetchData. The returned status string becomes an error flag plus message, and
 * clsCommon.GetResults wraps the flag, message and DataSet into the response. DeactiveUser and
 * activeUser call the same procedure and differ only in the caller code they send, "D" or "A".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;


/// <summary>
/// Declares conformance to WS-I Basic Profile 1.1, and the namespace that qualifies this service's
/// SOAP messages and WSDL.
/// </summary>
[System.Web.Services.WebServiceBinding(ConformsTo = System.Web.Services.WsiProfiles.BasicProfile1_1)]
[System.Web.Services.WebService(Namespace = "http://www.posservices.example/")]

public class UserSetup : WIFServiceBase 
{

    /// <summary>
    /// ASP.NET needs a public parameterless constructor to create the service for each request;
    /// Credentials is then filled from the SOAP header named by the SoapHeader attributes below.
    /// </summary>
    public UserSetup(){}
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="LobjCredentials">User credentails instance</param>
    public UserSetup(UserCredentials LobjCredentials)
    {
        // Lets code that creates this class directly supply credentials without a SOAP header.
        Credentials = LobjCredentials;
    }
    /// <summary>
    /// Method to Create/update User
    /// </summary>
    /// <param name="strCaller">Caller code</param>
    /// <param name="strUserID">User ID</param>
    /// <param name="strUserName">User Name</param>
    /// <param name="strPassword">Password</param>
    /// <param name="strSaveMode">Save mode</param>
    /// <param name="strPropertyID">PropertyID</param>
    /// <returns>XmlDocument</returns>
    /// 
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument CreateUpdateUser(String strCaller, String strUserID, String strUserName,
        string strPassword, string strSaveMode, String strPropertyID)
    {
        // Every path below, including a caught exception, ends at GetResults with these locals, so
        // each starts with a defined value.
        DataSet LobjDataSet = null;
        string LstrResult = null;
        string LstrProcName = null;
        object[] LobjParamValue, LobjParamName, LobjParamType;
        clsCommon LobjCls = null;
        bool LblnIsError = false;
        try
        {
            LobjCls = new clsCommon();
            // An empty DataSet replaces null so GetResults receives a DataSet even when validation
            // stops the call.
            LobjDataSet = new DataSet();
            // On failure CheckCredentials writes its own message into LstrResult. The checks form
            // an else-if chain, so only the first failure's message is kept. strPropertyID reaches
            // this check before its own emptiness test further down.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ADUSRI",ref LstrResult))
            {
                LblnIsError = true;
            }
            else if (string.IsNullOrEmpty(strUserID))
            {
                LstrResult = "Error:Please provide the User Id";
                LblnIsError = true;
            }
            else if (string.IsNullOrEmpty(strUserName))
            {
                LstrResult = "Error:Please provide the User Name";
                LblnIsError = true;
            }
            else if (string.IsNullOrEmpty(strSaveMode))
            {
                LstrResult = "Error:Please provide Mode";
                LblnIsError = true;
            }
            else if (string.IsNullOrEmpty(strPropertyID))
            {
                LstrResult = "Error:Please provide the Property Id";
                LblnIsError = true;
            }
            // strCaller and strPassword are never tested, so empty values for them go on to the
            // procedure.
            if (!LblnIsError)
            {
                // The three arrays are read by index: slot i of each holds the name, value and SQL
                // type of one parameter, so all three need the same length and order.
                LobjParamName = new object[8];
                LobjParamValue = new object[8];
                LobjParamType = new object[8];
                // A three-part SQL Server name with the schema left empty, so the default schema
                // is used.
                LstrProcName = "sprocdb..mn07q_04_InsUpd";
                
                

                // Both of the first two slots are sent with empty values; success or failure is
                // read afterwards from LstrResult, not from these slots.
                LobjParamName[0] = "@errorCode";
                LobjParamValue[0] = "";
                LobjParamType[0] = "varchar";

                LobjParamName[1] = "@return_id";
                LobjParamValue[1] = "";
                LobjParamType[1] = "varchar";

                LobjParamName[2] = "@caller";
                LobjParamValue[2] = strCaller;
                LobjParamType[2] = "char";

                LobjParamName[3] = "@user_id_pos";
                LobjParamValue[3] = strUserID;
                LobjParamType[3] = "char";

                LobjParamName[4] = "@user_name_pos";
                LobjParamValue[4] = strUserName;
                LobjParamType[4] = "char";

                LobjParamName[5] = "@password_pos";
                LobjParamValue[5] = strPassword;
                LobjParamType[5] = "char";

                LobjParamName[6] = "@SaveMode_pos";
                LobjParamValue[6] = strSaveMode;
                LobjParamType[6] = "char";

                LobjParamName[7] = "@property_id_pos";
                LobjParamValue[7] = strPropertyID;
                LobjParamType[7] = "char";

                // Initialize_Log must succeed before the database is touched; when it returns
                // false, FetchData is skipped and the failure is reported as a connection error.
                if (Initialize_Log(LobjCls.LogParameters(strPropertyID, "MN"), "MN", "CreateUpdateUser()"))
                {
                    // FetchData reports its outcome through LstrResult by reference and returns
                    // the procedure's rows.
                    LobjDataSet = GobjCommon.FetchData(GobjDBActivity, LstrProcName, LobjParamName, LobjParamValue, LobjParamType, ref LstrResult);

                // Success means the status string starts with "true", so "true" and any longer
                // text beginning with it both count; the message is then cleared.
                if (LstrResult.IndexOf("true") == 0)
                {
                    LblnIsError = false;
                    LstrResult = "";
                }
                else
                {
                    // A bare "false" or an empty status is turned into a generic message. For
                    // example, "false" becomes "" and then "Error:Insert/update failed". Any other
                    // text is passed back unchanged.
                    if (LstrResult == "false")
                    {
                        LstrResult = "";
                    }
                    if (LstrResult == "")
                    {
                        LstrResult = "Error:Insert/update failed";
                    }
                    LblnIsError = true;
                }
                    
                }
                else
                {
                    LstrResult = "Error:Database connective";
                    LblnIsError = true;
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions get the same "Error:" prefix as the validation messages, so callers see
            // one message format for every failure.
            LstrResult = "Error:" + ex.Message;
            LblnIsError = true;
        }
        finally
        {
            // Releasing these references does not change the outcome; LstrResult and LobjDataSet
            // are still read after this block.
            LstrProcName = null;
            LobjParamName = null;
            LobjParamValue = null;
            LobjParamType = null;
        }
        //create the XML
        XmlDocument LobjXmlDocument = new XmlDocument();
        // The XmlDocument created on the line above is discarded and replaced by the one
        // GetResults builds from the error flag, message and DataSet.
        LobjXmlDocument = LobjCls.GetResults(LblnIsError, LstrResult, 0, LobjDataSet);
        LobjCls = null;
        return LobjXmlDocument;

    }

    /// <summary>
    /// Method to Deactivate Users
    /// </summary>
    /// <param name="strUserXML">User XML</param>
    /// <param name="strPropertyID">Property ID</param>
    /// <returns>Output</returns>
    /// 
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument DeactiveUser(string strUserXML, string strPropertyID)
    {
        // Uses the same validate, log, fetch and wrap sequence as CreateUpdateUser, but sends a
        // whole XML payload instead of separate fields.
        DataSet LobjDataSet = null;
        string LstrResult = null;
        string LstrProcName = null;
        object[] LobjParamValue, LobjParamName, LobjParamType;
        clsCommon LobjCls = null;
        bool LblnIsError = false;
        
        try
        {
            LobjCls = new clsCommon();
            LobjDataSet = new DataSet();
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ADUSRI",ref LstrResult))
            {
                LblnIsError = true;
            }
            else if (string.IsNullOrEmpty(strUserXML))
            {
                LstrResult = "Error:Please provide the valid XML";
                LblnIsError = true;
            }
            else if (string.IsNullOrEmpty(strPropertyID))
            {
                LstrResult = "Error:Please provide the Property Id";
                LblnIsError = true;
            }
            
            if (!LblnIsError)
            {

                // activeUser calls this same procedure, so only the caller value below tells the
                // two operations apart.
                LstrProcName = "sprocdb..mn07q_09_UpdUser";

                // Runs only after validation has passed, so it never receives an empty string. The
                // XML declaration is removed before the text is sent as the ntext parameter.
                strUserXML = LobjCls.RemoveXMLVersionTag(strUserXML);

                LobjParamName = new object[5];
                LobjParamValue = new object[5];
                LobjParamType = new object[5];

                // The string parameters here are typed nvarchar and nchar, unlike the varchar and
                // char types used in CreateUpdateUser.
                LobjParamName[0] = "@errorCode";
                LobjParamValue[0] = "";
                LobjParamType[0] = "nvarchar";

                LobjParamName[1] = "@return_id";
                LobjParamValue[1] = "";
                LobjParamType[1] = "nvarchar";

                LobjParamName[2] = "@caller";
                // Fixed caller code "D" marks this call as a deactivation; activeUser sends "A" to
                // the same procedure.
                LobjParamValue[2] = "D";
                LobjParamType[2] = "char";

                LobjParamName[3] = "@xmlData";
                LobjParamValue[3] = strUserXML;
                LobjParamType[3] = "ntext";

                LobjParamName[4] = "@chai_property_id";
                LobjParamValue[4] = strPropertyID;
                LobjParamType[4] = "nchar";


                // The log entry names this method so the two XML operations can be told apart in
                // the logs.
                if (Initialize_Log(LobjCls.LogParameters(strPropertyID, "MN"), "MN", "DeactiveUser()"))
                {
                    LobjDataSet = GobjCommon.FetchData(GobjDBActivity, LstrProcName, LobjParamName, LobjParamValue, LobjParamType, ref LstrResult);

                    // Applies the same rule as CreateUpdateUser: only a status beginning with
                    // "true" counts as success.
                    if (LstrResult.IndexOf("true") == 0)
                    {

                        LblnIsError = false;
                        LstrResult = "";
                    }
                    else
                    {
                        if (LstrResult == "false")
                        {
                            LstrResult = "";
                        }
                        if (LstrResult == "")
                        {
                            LstrResult = "Error:Insert/update failed";
                        }
                        LblnIsError = true;
                    }
                }
                
                else
                {
                    // Reached only when logging setup fails, so the procedure is never run.
                    LstrResult = "Error:Database connective";
                    LblnIsError = true;
                }
            }
        }
        catch (Exception ex)
        {
            LstrResult = "Error:" + ex.Message;
            LblnIsError = true;
        }
        finally
        {
            LstrProcName = null;
            LobjParamName = null;
            LobjParamValue = null;
            LobjParamType = null;
        }

        //create the XML
        XmlDocument LobjXmlDocument = new XmlDocument();
        // GetResults builds the reply on every path, so a caller always gets a document carrying
        // either the rows or an "Error:" message.
        LobjXmlDocument = LobjCls.GetResults(LblnIsError, LstrResult, 0, LobjDataSet);
        LobjCls = null;
        return LobjXmlDocument;

    }


    /// <summary>
    /// Method to activate Users
    /// </summary>
    /// <param name="strUserXML">User XML</param>
    /// <param name="strPropertyID">Property ID</param>
    /// <returns>Output</returns>
    /// 
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument activeUser(string strUserXML, string strPropertyID)
    {
        DataSet LobjDataSet = null;
        string LstrResult = null;
        string LstrProcName = null;
        object[] LobjParamValue, LobjParamName, LobjParamType;
        clsCommon LobjCls = null;
        bool LblnIsError = false;

        try
        {
            LobjCls = new clsCommon();
            LobjDataSet = new DataSet();
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ADUSRI",ref LstrResult))
            {
                LblnIsError = true;
            }
            else if (string.IsNullOrEmpty(strUserXML))
            {
                LstrResult = "Error:Please provide the valid XML";
                LblnIsError = true;
            }
            else if (string.IsNullOrEmpty(strPropertyID))
            {
                LstrResult = "Error:Please provide the Property Id";
                LblnIsError = true;
            }
            if (!LblnIsError)
            {

                LstrProcName = "sprocdb..mn07q_09_UpdUser";

                // The declaration is stripped here too, after the emptiness check, before the XML
                // is passed as ntext.
                strUserXML = LobjCls.RemoveXMLVersionTag(strUserXML);

                LobjParamName = new object[5];
                LobjParamValue = new object[5];
                LobjParamType = new object[5];

                LobjParamName[0] = "@errorCode";
                LobjParamValue[0] = "";
                LobjParamType[0] = "nvarchar";

                LobjParamName[1] = "@return_id";
                LobjParamValue[1] = "";
                LobjParamType[1] = "nvarchar";

                LobjParamName[2] = "@caller";
                // Caller code "A" is all that separates activation from the deactivation path,
                // which sends "D".
                LobjParamValue[2] = "A";
                LobjParamType[2] = "char";

                LobjParamName[3] = "@xmlData";
                LobjParamValue[3] = strUserXML;
                LobjParamType[3] = "ntext";

                LobjParamName[4] = "@chai_property_id";
                LobjParamValue[4] = strPropertyID;
                LobjParamType[4] = "nchar";


                if (Initialize_Log(LobjCls.LogParameters(strPropertyID, "MN"), "MN", "activeUser()"))
                {
                    LobjDataSet = GobjCommon.FetchData(GobjDBActivity, LstrProcName, LobjParamName, LobjParamValue, LobjParamType, ref LstrResult);

                    // A status starting with "true" clears the message; anything else sets the
                    // error flag.
                    if (LstrResult.IndexOf("true") == 0)
                    {
                        LblnIsError = false;
                        LstrResult = "";
                    }
                    else
                    {
                        if (LstrResult == "false")
                        {
                            LstrResult = "";
                        }
                        if (LstrResult == "")
                        {
                            LstrResult = "Error:Insert/update failed";
                        }
                        LblnIsError = true;
                    }
                }

               
                else
                {
                    // When logging cannot be started, the procedure is skipped and this message is
                    // returned instead.
                    LstrResult = "Error:Database connective";
                    LblnIsError = true;
                }
            }
        }
        catch (Exception ex)
        {
            LstrResult = "Error:" + ex.Message;
            LblnIsError = true;
        }
        finally
        {
            LstrProcName = null;
            LobjParamName = null;
            LobjParamValue = null;
            LobjParamType = null;
        }

        //create the XML
        XmlDocument LobjXmlDocument = new XmlDocument();
        // The reply carries the error flag and message, and the DataSet, which stays empty if the
        // procedure never ran.
        LobjXmlDocument = LobjCls.GetResults(LblnIsError, LstrResult, 0, LobjDataSet);
        LobjCls = null;
        return LobjXmlDocument;

    }
}
