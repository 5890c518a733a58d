/*
 * Base class for ASMX services. It holds the SOAP credential header, gates the web methods that
 * call CheckCredentials, and builds the per-call logging and database objects that derived
 * services pass to FetchData. Application settings drive CheckCredentials: AuthFlag turns checking
 * on, AuthUserId and AuthUserPwd give the shared access login, and AuthDBUserFlag adds a database
 * lookup of the application user. That lookup and each export call Initialize_Log, which replaces
 * GobjCommon and GobjDBActivity, so these fields hold only the latest call's objects.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Configuration;
using System.Xml.Serialization;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;

[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[WebService(Namespace = "http://www.dalretro.com/")]
public class WIFServiceBase : System.Web.Services.WebService
{
    /// <summary>
    /// GobjCommon and GobjDBActivity are null until Initialize_Log runs, and each later call
    /// replaces them.
    /// </summary>
    public clsCommonFunctions GobjCommon;
    public DBActivity GobjDBActivity;
    /// <summary>
    /// Starts true; CheckCredentials sets it to false on every rejection, and nothing here sets it
    /// back.
    /// </summary>
    bool GbAuthenticate = true;
    public UserCredentials Credentials;

    public WIFServiceBase()
	{
	}

    #region USER METHODS
    
    /// <summary>
    /// Returns true without any check unless AuthFlag is Y after trimming. Otherwise the header
    /// must exist, and UserName and Password must equal the configured values exactly (ordinal,
    /// case-sensitive). When AuthDBUserFlag is Y, the database user must also pass
    /// UserTemplatePermission. On false, LsErrorCode holds the reason.
    /// </summary>
    public bool CheckCredentials(UserCredentials LobjCredentials, string strPropertyID,string strVoForm, string strVoFunction, ref string LsErrorCode)
    {



        // Each AppSettings key read here must exist, because ToString on a missing key's null
        // throws, and CheckCredentials has no catch of its own.
        if (ConfigurationManager.AppSettings["AuthFlag"].ToString().Trim() == "Y")
        {
            if (LobjCredentials == null)
            {
                LsErrorCode = "Error in authentication, missing User Credentials in the request header";
                GbAuthenticate = false;
                return false;
            }


            if (LobjCredentials.UserName != ConfigurationManager.AppSettings["AuthUserId"].ToString() || LobjCredentials.Password != ConfigurationManager.AppSettings["AuthUserPwd"].ToString())
            {
                LsErrorCode = "Error in authentication, Invalid User Credentials";
                GbAuthenticate = false;
                return false;
            }

            if (ConfigurationManager.AppSettings["AuthDBUserFlag"].ToString().Trim() == "Y")
            {
                if (string.IsNullOrEmpty(LobjCredentials.DBUserName) || string.IsNullOrEmpty(LobjCredentials.DBPassword))
                {
                    LsErrorCode = "Error in authentication, Invalid Application User Credentials";
                    GbAuthenticate = false;
                    return false;
                }

                if (!UserTemplatePermission(strPropertyID,LobjCredentials.DBUserName, LobjCredentials.DBPassword,strVoForm, strVoFunction, ref LsErrorCode))
                {
                    GbAuthenticate = false;
                    return false;
                }
            }

        }
        return true;
    }
    #region "USER DETAILS"
    /// <summary>
    /// Validates the application user by running sprocdb..gbuser_login_validate. When
    /// AuthDBUserTemplateFlag is Y, it also looks for the requested function in the last returned
    /// table. Every failure, exceptions included, sets LsErrorCode and returns false.
    /// </summary>
    private bool UserTemplatePermission(string strPropertyID, string strUserID, string strUserPassword, string strVoForm, string strVoFunction, ref string LsErrorCode)
    {
        DataSet LdsResult = null;
        string LsSQL = null;
        object[] LobjInNames, LobjInValues, LobjInTypes;
        clsCommon LobjCommon = null;
        string strMsg = ""; 
        bool LbErr = false;
        try
        {
            LobjCommon = new clsCommon();
            LdsResult = new DataSet();


            if (string.IsNullOrEmpty(strPropertyID))
            {
                LsErrorCode = "Error:Please provide the Property Id";
                LbErr = true;
            }

            if (!LbErr)
            {

                LobjInNames = new object[5];
                LobjInValues = new object[5];
                LobjInTypes = new object[5];

                // Parameter names in LobjInNames pair by position with the values in
                // LobjInValues and the types in LobjInTypes, so the three arrays must keep the
                // same length and order.
                LsSQL = "sprocdb..gbuser_login_validate";

                LobjInValues[0] = strUserID;
                LobjInTypes[0] = "varchar";
                LobjInNames[0] = "@user_id";

                LobjInValues[1] = strUserPassword;
                LobjInTypes[1] = "varchar";
                LobjInNames[1] = "@password";

                LobjInValues[2] = strPropertyID;
                LobjInTypes[2] = "varchar";
                LobjInNames[2] = "@default_property";

                LobjInValues[3] = strPropertyID;
                LobjInTypes[3] = "varchar";
                LobjInNames[3] = "@property_id";

                LobjInValues[4] = strVoForm;
                LobjInTypes[4] = "varchar";
                LobjInNames[4] = "@vo_form";


                // This sets GobjCommon and GobjDBActivity for FetchData; the calling export then
                // calls Initialize_Log again and replaces them.
                if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "AGL"), "AGL", "UserTemplatePermission()"))
                {
                    LdsResult = GobjCommon.FetchData(GobjDBActivity, LsSQL, LobjInNames, LobjInValues, LobjInTypes, ref strMsg);

                    // Any status other than "true" is reported as invalid credentials, hiding
                    // FetchData's own message, whereas the export methods pass it on.
                    if (strMsg.IndexOf("true") == 0)
                    {
                        if (ConfigurationManager.AppSettings["AuthDBUserTemplateFlag"].ToString().Trim() == "Y")
                        {
                            // With the template flag on, the first table must have rows and the
                            // last table must hold a row whose vo_function equals strVoFunction,
                            // for example GLMSTE from ExportGLMaster. strVoFunction is used only
                            // in this filter and is never sent to the procedure.
                            if (LdsResult.Tables[0].Rows.Count > 0)
                            {
                                DataRow[] lDtrTemplates = LdsResult.Tables[LdsResult.Tables.Count - 1].Select("vo_function='" + strVoFunction + "'");
                                if (lDtrTemplates.Length > 0)
                                {
                                    LbErr = false;
                                    LsErrorCode = "";
                                }
                                else
                                {
                                    LsErrorCode = "Error in authentication, permission denied to access the web method";
                                    LbErr = true;
                                }
                            }
                            else
                            {
                                LsErrorCode = "Error in authentication, Invalid User Credentials in the application";
                                LbErr = true;
                            }
                        }
                        else
                        {
                            LbErr = false;
                            LsErrorCode = "";
                        }
                        
                    }
                    else
                    {
                        LsErrorCode = "Error in authentication, Invalid User Credentials in the application";
                        LbErr = true;
                    }
                }
                else
                {
                    LsErrorCode = "Error:Database connective";
                    LbErr = true;
                }
            }

        }
        catch (Exception e)
        {
            LsErrorCode = "Error:" + e.Message;
            LbErr = true;
        }
        finally
        {


            LsSQL = null;
            LobjInNames = null;
            LobjInValues = null;
            LobjInTypes = null;
            strMsg = null;
        }
        LobjCommon = null;
        return !LbErr;
    }

    #endregion
    /// <summary>
    /// Creates a new clsCommonFunctions for the given log parameters and module, gets its
    /// connection and writes the method name to the log. It returns true only when the connection
    /// is not null; the log write comes first, so it happens even when false is returned.
    /// Exceptions are rethrown to the caller, whose catch turns them into an error message.
    /// </summary>
    public bool Initialize_Log(object[] LobjLogParam, string LsModule, string LsMethod)
    {
        bool LbRec = false;
        try
        {
            GobjCommon = new clsCommonFunctions(LobjLogParam, LsModule);
            GobjDBActivity = GobjCommon.GetConnetion();
            GobjCommon.WriteLog(LsMethod);
            if (GobjDBActivity != null)
            {
                LbRec = true;
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return LbRec;
    }
    #endregion
}

/// <summary>
/// User credentials class for applications
/// 
/// </summary>
public class UserCredentials : System.Web.Services.Protocols.SoapHeader
{
    /// <summary>
    /// Access User name
    /// </summary>
    public string UserName;

    /// <summary>
    /// Access Password
    /// </summary>
    public string Password;

    /// <summary>
    /// User Name
    /// </summary>
    public string DBUserName;

    /// <summary>
    /// Password fo database connective
    /// </summary>
    public string DBPassword;
}
