/*
 * Exposes general-ledger export web methods that each run one stored procedure and return the
 * outcome as XML, plus an import method that forwards to ARService. Each export takes one path:
 * base-class CheckCredentials, a property-ID check, Initialize_Log to set the shared GobjCommon
 * and GobjDBActivity, GobjCommon.FetchData, and last clsCommon.GetResults, which turns the error
 * flag, message and DataSet into the returned XmlDocument. Failures raised inside the try,
 * exceptions included, become a message with the error flag set rather than a SOAP fault.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[WebService(Namespace = "http://www.dalretro.com/")]
public class GLService : WIFServiceBase
{

    protected object[] LobjLogParam;

    public GLService ()
    {
       
    }
    /// <summary>
    /// Lets code that builds the service directly supply the credentials that a SOAP call would
    /// otherwise take from its header, so CheckCredentials sees them.
    /// </summary>
    public GLService(UserCredentials LobjCredentials)
    {
        Credentials = LobjCredentials;
    }

    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument ExportGLMaster(string strPropertyID, string strIncludeFrozen)
    {
        DataSet LdsResult = null;
        string LsSQL = null, strMsg = null;
        object[] LobjInNames, LobjInValues, LobjInTypes;
        clsCommon LobjCommon = null;
        bool LbErr = false;
        try
        {
            LobjCommon = new clsCommon();
            LdsResult = new DataSet();
            // Credentials are checked first, so a rejected caller gets CheckCredentials' message
            // even with an empty property. With the application-user check on, an empty property
            // is already refused there with the same Property Id text.
            if (!CheckCredentials(Credentials, strPropertyID,"IF50", "GLMSTE", ref strMsg))
            {
                LbErr = true;
            }
            else if (string.IsNullOrEmpty(strPropertyID))
            {
                strMsg = "Error:Please provide the Property Id";
                LbErr = true;
            }
            
            if (!LbErr)
            {

                // The first two parameters are fixed literals; only @property_id and @parameter1
                // vary per request.
                LobjInNames = new object[4];
                LobjInValues = new object[4];
                LobjInTypes = new object[4];

                LsSQL = "backprocdb..gl99q_01";

                LobjInValues[0] = "40";
                LobjInTypes[0] = "int";
                LobjInNames[0] = "@program_id";

                LobjInValues[1] = "";
                LobjInTypes[1] = "char";
                LobjInNames[1] = "@program_code";

                LobjInValues[2] = strPropertyID;
                LobjInTypes[2] = "varchar";
                LobjInNames[2] = "@property_id";

                LobjInValues[3] = strIncludeFrozen;
                LobjInTypes[3] = "char";
                LobjInNames[3] = "@parameter1";

                // Initialize_Log must come before FetchData because it creates the GobjCommon and
                // GobjDBActivity that FetchData uses, replacing any that were set during
                // CheckCredentials.
                if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "AGL"), "AGL", "ExportGLMaster()"))
                {
                    LdsResult = GobjCommon.FetchData(GobjDBActivity, LsSQL, LobjInNames, LobjInValues, LobjInTypes, ref strMsg);

                    // FetchData signals success by a message that begins with "true".
                    if (strMsg.IndexOf("true") == 0)
                    {
                        if (LdsResult.Tables[0].Rows.Count > 0)
                        {
                            // Columns.Remove throws when a column is absent, so the result must
                            // contain SC, DR_AMT, CR_AMT and PROP. That throw reaches the catch
                            // and is returned as an Error: message.
                            LdsResult.Tables[0].Columns.Remove("SC");
                            LdsResult.Tables[0].Columns.Remove("DR_AMT");
                            LdsResult.Tables[0].Columns.Remove("CR_AMT");
                            LdsResult.Tables[0].Columns.Remove("PROP");
                            LdsResult.Tables[0].TableName = "master";
                            LdsResult.Tables[0].Columns["ACCOUNT"].ColumnName = "gl_account_no";
                            LdsResult.Tables[0].Columns["DESCRIPTION"].ColumnName = "gl_account_name";

                            LdsResult.AcceptChanges();
                            LbErr = false;
                            strMsg = "";
                        }
                        else
                        {
                            strMsg = "Error:No record found";
                            LbErr = true;
                        }

                    }
                    else
                    {
                        // A bare "false" or an empty message becomes "Error:No record found"; any
                        // other failure text from FetchData goes back unchanged.
                        if (strMsg == "false" )
                        {
                            strMsg = "";
                        }
                        if (strMsg == "")
                        {
                            strMsg = "Error:No record found";
                        }
                        LbErr = true;
                    }
                }
                else
                {
                    strMsg = "Error:Database connective";
                    LbErr = true;
                }
            }

        }
        catch (Exception e)
        {
            strMsg = "Error:" + e.Message;
            LbErr = true;
        }
        finally
        {

            LsSQL = null;
            LobjInNames = null;
            LobjInValues = null;
            LobjInTypes = null;
        }
        XmlDocument xmlDocResult = new XmlDocument();
        // GetResults runs after the try whatever happened in it. If the try stopped after the
        // DataSet was created but before FetchData ran, LdsResult is still that empty DataSet.
        xmlDocResult = LobjCommon.GetResults(LbErr, strMsg, 0, LdsResult);

        LobjCommon = null;
        return xmlDocResult;
    }


    /// <summary>
    /// Does no checks of its own: an ARService built with this request's Credentials performs the
    /// import, and its XmlDocument is returned as is.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument ImportGLIFTransaction(string strGLIFTransactionXML, DateTime dtImportDate, string strPropertyID, string strSourceID)
    {
        XmlDocument xmlDocResult = new XmlDocument();
        ARService LobjAR = new ARService(Credentials);
        xmlDocResult = LobjAR.ImportGLIFTransaction(strGLIFTransactionXML, dtImportDate, strPropertyID, strSourceID);
        LobjAR = null;
        return xmlDocResult;
    }

    /// <summary>
    /// Returns period rows for a property and business date from backprocdb..gl_period_export as a
    /// table named glperiods, keeping the procedure's column names. Credential, logging and message
    /// handling match ExportGLMaster, with GLPRDE passed as the function to check.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument ExportGLPeriod(string strPropertyID, DateTime dtDateBusiness, string strUserID)
    {
        DataSet LdsResult = null;
        string LsSQL = null, strMsg = null;
        object[] LobjInNames, LobjInValues, LobjInTypes;
        clsCommon LobjCommon = null;
        bool LbErr = false;
        try
        {
            LobjCommon = new clsCommon();
            LdsResult = new DataSet();
            if (!CheckCredentials(Credentials, strPropertyID,"IF50", "GLPRDE", ref strMsg))
            {
                LbErr = true;
            }
            else if (string.IsNullOrEmpty(strPropertyID))
            {
                strMsg = "Error:Please provide the Property Id";
                LbErr = true;
            }
            if (!LbErr)
            {

                LobjInNames = new object[3];
                LobjInValues = new object[3];
                LobjInTypes = new object[3];

                LsSQL = "backprocdb..gl_period_export";

                // Only the property ID is validated; strUserID goes to the procedure even when
                // empty, and the date is sent as a datetime value.
                LobjInValues[0] = dtDateBusiness;
                LobjInTypes[0] = "datetime";
                LobjInNames[0] = "@date_business";

                LobjInValues[1] = strPropertyID;
                LobjInTypes[1] = "varchar";
                LobjInNames[1] = "@property_id";

                LobjInValues[2] = strUserID;
                LobjInTypes[2] = "varchar";
                LobjInNames[2] = "@user_id";


                if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "AGL"), "AGL", "ExportGLPeriod()"))
                {
                    LdsResult = GobjCommon.FetchData(GobjDBActivity, LsSQL, LobjInNames, LobjInValues, LobjInTypes, ref strMsg);

                    if (strMsg.IndexOf("true") == 0)
                    {
                        if (LdsResult.Tables[0].Rows.Count > 0)
                        {
                            LdsResult.Tables[0].TableName = "glperiods";
                            
                            LdsResult.AcceptChanges();
                            LbErr = false;
                            strMsg = "";
                        }
                        else
                        {
                            strMsg = "Error:No record found";
                            LbErr = true;
                        }

                    }
                    else
                    {
                        if (strMsg=="false") {
                            strMsg = "";
                        }
                        if (strMsg == "")
                        {
                            strMsg = "Error:No record found";
                        }
                        LbErr = true;
                    }
                }
                else
                {
                    strMsg = "Error:Database connective";
                    LbErr = true;
                }
            }


        }
        catch (Exception e)
        {
            strMsg = "Error:" + e.Message;
            LbErr = true;
        }
        finally
        {

            LsSQL = null;
            LobjInNames = null;
            LobjInValues = null;
            LobjInTypes = null;
        }

        XmlDocument xmlDocResult = new XmlDocument();
        xmlDocResult = LobjCommon.GetResults(LbErr, strMsg, 0, LdsResult);

        LobjCommon = null;
        return xmlDocResult;
    }




}
