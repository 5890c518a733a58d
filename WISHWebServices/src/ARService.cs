/*
 * Exposes accounts-receivable and general-ledger operations as SOAP web methods. Each worker
 * method checks the caller's credentials against a function code, validates its arguments and
 * builds three parallel arrays of parameter names, values and SQL type names for one stored
 * procedure. It runs that procedure through GobjCommon.FetchData, but only after Initialize_Log
 * returns true. Failure is tracked in a local blnError flag and message string, and every path
 * ends in clsCommon.GetResults, which builds the returned XmlDocument from the flag, the message
 * and the DataSet. Group and master imports reshape the incoming XML into a Table/Row layout,
 * while transaction imports go through ImportTransaction, which writes a larger header-and-details
 * document. Several public methods are thin wrappers that pass a type code and a function code to
 * shared private workers.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Text;
using System.IO;

/// <summary>
/// Credentials, CheckCredentials, Initialize_Log, GobjCommon and GobjDBActivity are used throughout
/// but not declared in this class, so they come from WIFServiceBase or its ancestors; every
/// database call depends on that shared base state.
/// </summary>
public class ARService : WIFServiceBase
{

    protected object[] LobjLogParam;
   

    /// <summary>
    /// A public parameterless constructor is what the ASMX runtime uses to create the service for
    /// each request; credentials then arrive through the SOAP header rather than through a
    /// constructor argument.
    /// </summary>
    public ARService()
	{      
	}

    /// <summary>
    /// Lets code that calls these methods directly, outside a SOAP request, supply the credentials
    /// that each method later passes to CheckCredentials.
    /// </summary>
    public ARService(UserCredentials LobjCredentials)
    {
        // Credentials is the member named in every SoapHeader attribute, so assigning it here
        // gives a direct caller the same state a SOAP header would have populated.
        Credentials = LobjCredentials;
    }

    /// <summary>
    /// Imports AR account-group records from XML into ar03_InsUpdAccountType and returns the
    /// procedure's last result table renamed master. Validation order matters: credentials are
    /// checked first, so a refused caller sees the credential message rather than an argument
    /// error, and only the first missing argument among the XML, property id and source id is
    /// reported.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument ImportARGroup(string strARGroupXML, string strPropertyID, string strSourceID)
    {

        /*
        Web Service for Import AR Group
        Param In     : strARGroupXML - XML Data
        Return Value : Result XML
        */
        DataSet dstrRecords = null;
        // Carries both the error text set here and, through ref, the status text written by
        // CheckCredentials and FetchData; its final value becomes the message part of the result
        // XML.
        string strMessage = null;
        // Holds the database-qualified procedure name handed to FetchData; it stays null when
        // validation fails before the database stage.
        string strSqlQuery = null;
        // These three arrays are assigned only in the database stage and are cleared in finally;
        // they are never read outside that stage.
        object[] objInputParam;
        object[] objParamValues;
        object[] objParamTypes;
        // The clsCommon instance supplies the XML and formatting helpers; it is created at the top
        // of try and is needed again after finally to build the response.
        clsCommon objCommon = null;
        // Single failure flag: each later stage runs only while it is still false, so the first
        // error recorded keeps its message and later stages do not overwrite it.
        Boolean blnError = false;

        try
        {
            //prepare DB

            objCommon = new clsCommon();
            // Starts as an empty DataSet so that GetResults receives an empty set rather than null
            // when validation stops the method before FetchData runs.
            dstrRecords = new DataSet();

            // The property id, IF50 and the function code ARGRPI decide whether this caller may
            // import groups; on refusal no message is set here, so whatever CheckCredentials wrote
            // into strMessage through ref is what gets returned.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ARGRPI", ref strMessage))
            {

                blnError = true;

            }
            else if (String.IsNullOrEmpty(strARGroupXML))
            {

                // Null and empty strings are both rejected. A whitespace-only string passes this
                // check and is left to the XML parsing below, where a parse exception would be
                // reported through the catch block.
                strMessage = "Error:Please provide valid XML";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strPropertyID))
            {

                strMessage = "Error:Please provide the Property Id";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strSourceID))
            {

                strMessage = "Error:Please provide the source Id";
                blnError = true;

            }

            // The XML stage runs only when the credential check and all three argument checks
            // passed.
            if (blnError == false)
            {

                //Remove XML version tag
                strARGroupXML = objCommon.RemoveXMLVersionTag(strARGroupXML);

                //Validate xml contains value

                DataSet dstrTxnIF = new DataSet();
                // ReadXml infers tables from element nesting. For example, <Groups><Group
                // a="1"/><Group a="2"/></Groups> gives a DataSet named Groups with one table Group
                // of two rows. Malformed XML throws here and is returned as Error: followed by the
                // parser message.
                dstrTxnIF.ReadXml(new StringReader(strARGroupXML));

                // No inferred tables means the document gave ReadXml nothing it could map to rows,
                // so there is nothing to import.
                if (dstrTxnIF.Tables.Count == 0)
                {

                    strMessage = "Error:Invalid xml structure";
                    blnError = true;

                }
                else if (dstrTxnIF.Tables[0].Rows.Count == 0)
                {

                    // Only the first inferred table is examined and later rewritten; any further
                    // tables ReadXml inferred are ignored by this import.
                    strMessage = "Error:No Record Found";
                    blnError = true;

                }
                else if (dstrTxnIF.DataSetName != "Table")
                {

                    //convert rows to table xml format

                    StringBuilder strXMLData = new StringBuilder();
                    // Reached only when the root element is not named Table; a document whose root
                    // is already Table is passed to the procedure unchanged. i numbers the rebuilt
                    // rows from 1, so three input rows are sent as rowid 1, 2 and 3.
                    long i = 1;

                    strXMLData.Append("<Table>");
                    foreach (DataRow drRecord in dstrTxnIF.Tables[0].Rows)
                    {
                        strXMLData.Append("<Row>");
                        foreach (DataColumn dcColumn in dstrTxnIF.Tables[0].Columns)
                        {

                            // Every column of the row is written, including any column the caller
                            // named rowid; ImportARMaster filters that column out, but this import
                            // does not, so it appears alongside the generated rowid.
                            strXMLData.Append(objCommon.SetXMLAttributes(dcColumn.ColumnName, objCommon.PFString(drRecord[dcColumn.ColumnName]),true,true));
                            
                        }
                        // The generated rowid is appended after the data columns; i++ yields the
                        // current value before incrementing, so the first row gets 1.
                        strXMLData.Append(objCommon.SetXMLAttributes("rowid",Convert.ToString(i++),false,true));
                        strXMLData.Append("</Row>");
                    }
                    strXMLData.Append("</Table>");

                    // The rebuilt string replaces the caller's XML and is what the procedure
                    // receives as @xmlData.
                    strARGroupXML = strXMLData.ToString();
                    strXMLData = null;

                }
                // The parsed DataSet served only for validation and reshaping; the procedure
                // receives the string form.
                dstrTxnIF = null;

            }


            // Database stage, reached only when the XML was accepted; a validation error above
            // skips it and leaves dstrRecords as the empty DataSet.
            if (blnError == false)
            {

                // prepare for input parameters
                objInputParam = new object[4];
                // The arrays are parallel: index n of each holds the name, value and SQL type of
                // the same procedure parameter, so a parameter added to one must be added at the
                // same index in the other two.
                objParamValues = new object[4];
                objParamTypes = new object[4];

                // The db..name form qualifies the procedure with its database and the default
                // schema, so the call does not depend on the connection's current database.
                strSqlQuery = "sprocdb..ar03_InsUpdAccountType";

                objInputParam[0] = "@xmlData";
                objParamValues[0] = strARGroupXML; // parameter values
                objParamTypes[0] = "ntext"; // data type of parameter values

                objInputParam[1] = "@caller";
                objParamValues[1] = "S"; // parameter values
                objParamTypes[1] = "char"; // data type of parameter values

                objInputParam[2] = "@errorCode";
                objParamValues[2] = ""; // parameter values
                objParamTypes[2] = "varchar"; // data type of parameter values

                objInputParam[3] = "@return_id";
                objParamValues[3] = ""; // parameter values
                objParamTypes[3] = "varchar"; // data type of parameter values

                // The procedure runs only when Initialize_Log returns true for log parameters
                // built from the property id and the AAR code; otherwise the caller gets the
                // Database connective error and no data is written.
                if (Initialize_Log(objCommon.LogParameters(strPropertyID, "AAR"), "AAR", "CreateARType()") == true)
                {
                    // FetchData replaces dstrRecords with its result and writes a status string
                    // into strMessage through ref; the code below treats that status as success
                    // only when it begins with the text true.
                    dstrRecords = GobjCommon.FetchData(GobjDBActivity, strSqlQuery, objInputParam, objParamValues, objParamTypes, ref strMessage);

                    // IndexOf returning 0 means the status starts with true; a status that
                    // contains true anywhere else still counts as a failure.
                    if (strMessage.IndexOf("true") == 0)
                    {

                        // Whatever number of tables FetchData returned, only the final one is
                        // kept, copied, renamed master and placed in a fresh DataSet. Copy is
                        // needed because a DataTable cannot belong to two DataSets at once. With
                        // no tables the index is -1, and the resulting exception is reported by
                        // the catch block.
                        DataTable dtMaster = dstrRecords.Tables[dstrRecords.Tables.Count - 1].Copy();
                        dtMaster.TableName = "master";
                        dstrRecords = new DataSet();
                        dstrRecords.Tables.Add(dtMaster);


                        //clean up components

                        blnError = false;
                        // A successful import returns an empty message, so callers distinguish
                        // success by the flag passed to GetResults rather than by text.
                        strMessage = "";

                    }
                    else
                    {

                        // Status markers are stripped in two steps. For example, false|Code exists
                        // becomes |Code exists after the first replacement and then " Code exists"
                        // after the second, which is returned as the error text.
                        strMessage = strMessage.Replace("false", "");
                        strMessage = strMessage.Replace("|", " ");

                        // If stripping leaves nothing, as when the status was exactly false, a
                        // generic failure message is used instead.
                        if (strMessage == "")
                        {
                            strMessage = "Error:Insert/update failed";

                        }
                        blnError = true;
                    }
                }
                else
                {
                    // Reached when Initialize_Log returns false; the procedure is not called, and
                    // dstrRecords is still the empty DataSet.
                    strMessage = "Error:Database connective";
                    blnError = true;

                }
            }

        }
        catch (Exception ex)
        {

            // Any exception from validation, parsing or the database stage becomes Error: followed
            // by its message; dstrRecords keeps whatever value it had when the exception was
            // thrown.
            strMessage = "Error:" + ex.Message;
            blnError = true;

        }
        finally
        {
            //release the objects
            strSqlQuery = null;
            // The parameter arrays are released here; only blnError, strMessage and dstrRecords
            // are needed after this point.
            objInputParam = null;
            objParamValues = null;
            objParamTypes = null;


        }
        //update output xml
        XmlDocument docOutput = new XmlDocument();
        // The response is whatever GetResults returns for the final flag, message and DataSet; the
        // third argument is 0 in every GetResults call in this class.
        docOutput = objCommon.GetResults(blnError, strMessage, 0, dstrRecords);

        objCommon = null;

        return docOutput;
    }

    /// <summary>
    /// Imports AR account master records through arInsUpdMaster. The flow matches ImportARGroup,
    /// but the rebuilt XML nests rows under &lt;Table&gt;&lt;MainData&gt;, any rowid column the
    /// caller sent is dropped, and the procedure also receives the source id and two fixed
    /// &lt;t&gt;&lt;/t&gt; documents.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument ImportARMaster(string strARMasterXML, string strPropertyID, string strSourceID)
    {

        /*
        Web Service for Import AR Master
        Param In     : strARMasterXML - XML Data
        Return Value : Result XML
        */
        DataSet dstrRecords = null;
        string strMessage = null;
        string strSqlQuery = null;
        object[] objInputParam;
        object[] objParamValues;
        object[] objParamTypes;
        clsCommon objCommon = null;
        Boolean blnError = false;

        try
        {
            //prepare DB

            objCommon = new clsCommon();

            // As in the other methods, an empty DataSet is ready for GetResults in case validation
            // stops the method before FetchData.
            dstrRecords = new DataSet();

            // ARMSTI is the function code checked for master import; on refusal the ref message
            // from CheckCredentials is returned as is.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ARMSTI", ref strMessage))
            {

                blnError = true;

            }
            else if (String.IsNullOrEmpty(strARMasterXML))
            {

                strMessage = "Error:Please provide the valid XML";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strPropertyID))
            {

                strMessage = "Error:Please provide the Property Id";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strSourceID))
            {

                strMessage = "Error:Please provide the source Id";
                blnError = true;

            }

            if (blnError == false)
            {

                //Remove XML version tag
                strARMasterXML = objCommon.RemoveXMLVersionTag(strARMasterXML);


                //Validate xml contains value

                DataSet dstrTxnIF = new DataSet();
                // Parsing serves only to confirm content and to rebuild the rows; when the root
                // element is already Table, the caller's string itself goes to the procedure.
                dstrTxnIF.ReadXml(new StringReader(strARMasterXML));

                if (dstrTxnIF.Tables.Count == 0)
                {
                    strMessage = "Error:Invalid xml structure";
                    blnError = true;
                }
                else if (dstrTxnIF.Tables[0].Rows.Count == 0)
                {
                    strMessage = "Error:No Record Found";
                    blnError = true;
                }
                else if (dstrTxnIF.DataSetName != "Table")
                {
                    //convert rows to table xml format

                    StringBuilder strXMLData = new StringBuilder();
                    long i = 1;

                    // The extra MainData wrapper makes the output <Table><MainData><Row
                    // .../></MainData></Table>, a different layout from the group import's
                    // <Table><Row .../></Table>.
                    strXMLData.Append("<Table><MainData>");
                    foreach (DataRow drRecord in dstrTxnIF.Tables[0].Rows)
                    {
                        strXMLData.Append("<Row>");
                        foreach (DataColumn dcColumn in dstrTxnIF.Tables[0].Columns)
                        {
                            // A caller column named rowid is skipped so each row carries only the
                            // generated sequence number; for example, input rows with rowid 7 and
                            // 9 are sent as rowid 1 and 2.
                            if (dcColumn.ColumnName != "rowid")
                            {
                                strXMLData.Append(objCommon.SetXMLAttributes(dcColumn.ColumnName, objCommon.PFString(drRecord[dcColumn.ColumnName]), true, true));
                            }
                        }
                        // i++ returns the value before incrementing, numbering the rebuilt rows
                        // from 1 in input order.
                        strXMLData.Append(objCommon.SetXMLAttributes("rowid", Convert.ToString(i++), false, true));
                        strXMLData.Append("</Row>");
                    }
                    strXMLData.Append("</MainData></Table>");

                    strARMasterXML = strXMLData.ToString();
                    strXMLData = null;

                }

                dstrTxnIF = null;

            }


            if (blnError == false)
            {

                // prepare for input parameters
                objInputParam = new object[6];
                objParamValues = new object[6];
                objParamTypes = new object[6];

                // Six parameters follow, and their positions in the three arrays must stay
                // aligned.
                strSqlQuery = "sprocdb..arInsUpdMaster";

                objInputParam[0] = "@xmlData";
                objParamValues[0] = strARMasterXML; // parameter values
                objParamTypes[0] = "ntext"; // data type of parameter values

                objInputParam[1] = "@errorCode";
                objParamValues[1] = ""; // parameter values
                objParamTypes[1] = "varchar"; // data type of parameter values

                objInputParam[2] = "@return_id";
                objParamValues[2] = ""; // parameter values
                objParamTypes[2] = "varchar"; // data type of parameter values

                objInputParam[3] = "@source_id";
                // Unlike the group import, the source id is forwarded to the procedure here, typed
                // char.
                objParamValues[3] = strSourceID; // parameter values
                objParamTypes[3] = "char"; // data type of parameter values

                objInputParam[4] = "@xmllock";
                // @xmllock and @xmltranslog each receive a fixed empty-root XML document rather
                // than an empty string.
                objParamValues[4] = "<t></t>"; // parameter values
                objParamTypes[4] = "ntext"; // data type of parameter values

                objInputParam[5] = "@xmltranslog";
                objParamValues[5] = "<t></t>"; // parameter values
                objParamTypes[5] = "ntext"; // data type of parameter values

                // Logging is initialised under AAR for the property before any database work; a
                // false return skips the procedure entirely.
                if (Initialize_Log(objCommon.LogParameters(strPropertyID, "AAR"), "AAR", "ImportARMaster()") == true)
                {

                    dstrRecords = GobjCommon.FetchData(GobjDBActivity, strSqlQuery, objInputParam, objParamValues, objParamTypes, ref strMessage);

                    // The success test is the same as elsewhere: the status must begin with true.
                    if (strMessage.IndexOf("true") == 0)
                    {

                        //clean up components

                        blnError = false;
                        strMessage = "";

                        //Display the updated result

                        //get last table

                        DataTable dtMaster = dstrRecords.Tables[dstrRecords.Tables.Count - 1].Copy();
                        dtMaster.TableName = "master";
                        dstrRecords = new DataSet();
                        dstrRecords.Tables.Add(dtMaster);

                    }
                    else
                    {
                        // Unlike ImportARGroup, the status is not stripped of false or | markers:
                        // only a bare false is cleared, so a status such as false|Duplicate is
                        // returned with its prefix.
                        if (strMessage == "false")
                        {

                            strMessage = "";

                        }

                        if (strMessage == "")
                        {
                            strMessage = "Error:Insert/update failed";

                        }
                        // Any failed status ends here with the flag set, whether the text came
                        // from the procedure or from the generic message.
                        blnError = true;
                    }
                }
                else
                {
                    strMessage = "Error:Database connective";
                    blnError = true;

                }
            }
        }
        catch (Exception ex)
        {

            // Exceptions, including parse errors from ReadXml, are reported as Error: followed by
            // the exception message.
            strMessage = "Error:" + ex.Message;
            blnError = true;

        }
        finally
        {
            //release the objects
            strSqlQuery = null;
            objInputParam = null;
            objParamValues = null;
            objParamTypes = null;

        }
        //update output xml
        XmlDocument docOutput = new XmlDocument();
        // Built after finally from the final flag, message and records, as in every method of this
        // class.
        docOutput = objCommon.GetResults(blnError, strMessage, 0, dstrRecords);

        objCommon = null;

        return docOutput;
    }


    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument GetARGroup(string strARGroupID, string strPropertyID)
    {

        /*
        Web Service for Getting AR Group
        Param In     : strARGroupID,strPropertyID
        Return Value : Result XML
        */
        DataSet dstrRecords = null;
        string strMessage = null;
        string strSqlQuery = null;
        object[] objInputParam;
        object[] objParamValues;
        object[] objParamTypes;
        clsCommon objCommon = null;
        Boolean blnError = false;


        try
        {
            //prepare DB

            objCommon = new clsCommon();

            dstrRecords = new DataSet();

            // ARGRPE is the function code checked for group reads.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ARGRPE", ref strMessage))
            {

                blnError = true;
            }

            else if (String.IsNullOrEmpty(strPropertyID))
            {

                strMessage = "Error:Please provide the Property Id";
                blnError = true;

            }
            // Past this point a null group id is replaced with an empty string, so @ws_code always
            // gets a string value; what an empty code selects is decided by the procedure.
            if (blnError == false)
            {
                //set value to empty if null
                if (strARGroupID == null)
                    strARGroupID = "";

                // prepare for input parameters
                objInputParam = new object[3];
                objParamValues = new object[3];
                objParamTypes = new object[3];

                // This read and the two balance reads pass @property_id explicitly, while the
                // import procedures receive no property parameter.
                strSqlQuery = "sprocdb..hp30q_00";

                objInputParam[0] = "@ws_code";
                objParamValues[0] = strARGroupID; // parameter values
                objParamTypes[0] = "char"; // data type of parameter values

                objInputParam[1] = "@property_id";
                objParamValues[1] = strPropertyID; // parameter values
                objParamTypes[1] = "varchar"; // data type of parameter values


                objInputParam[2] = "@ws_interface_flag";
                objParamValues[2] = "Y"; // parameter values
                objParamTypes[2] = "char"; // data type of parameter values

                if (Initialize_Log(objCommon.LogParameters(strPropertyID, "AAR"), "AAR", "GetARGroup()") == true)
                {

                    // dstrRecords is replaced by whatever FetchData returns, discarding the empty
                    // DataSet created earlier.
                    dstrRecords = GobjCommon.FetchData(GobjDBActivity, strSqlQuery, objInputParam, objParamValues, objParamTypes, ref strMessage);

                    if (strMessage.IndexOf("true") == 0)
                    {

                        // A successful query with an empty first table is still reported as an
                        // error, so callers see No record found instead of an empty master table.
                        // Tables[0] is read without checking the table count; a result with no
                        // tables throws and lands in the catch block.
                        if (dstrRecords.Tables[0].Rows.Count > 0)
                        {

                            // The first table is renamed master before GetResults receives it;
                            // AcceptChanges commits pending row changes so every row is in the
                            // Unchanged state.
                            dstrRecords.Tables[0].TableName = "master";
                            dstrRecords.AcceptChanges();

                            //clean up components

                            blnError = false;
                            strMessage = "";

                        }
                        else
                        {

                            strMessage = "Error:No record found";
                            blnError = true;

                        }
                    }
                    else
                    {

                        // A failed status other than the bare word false is returned unchanged,
                        // prefix included.
                        if (strMessage == "false")
                        {

                            strMessage = "";

                        }

                        if (strMessage == "")
                        {

                            // With no usable text the failure reads No record found, the same text
                            // used above for an empty result.
                            strMessage = "Error:No record found";

                        }
                        blnError = true;
                    }
                }
                else
                {
                    // Initialize_Log returned false, so the procedure was never called.
                    strMessage = "Error:Database connective";
                    blnError = true;

                }
            }

        }
        catch (Exception ex)
        {

            strMessage = "Error:" + ex.Message;
            blnError = true;

        }
        finally
        {
            //release the objects
            strSqlQuery = null;
            objInputParam = null;
            objParamValues = null;
            objParamTypes = null;

        }
        //update output xml
        XmlDocument docOutput = new XmlDocument();
        // The third argument to GetResults is 0 here as in every other method.
        docOutput = objCommon.GetResults(blnError, strMessage, 0, dstrRecords);

        objCommon = null;

        return docOutput;
    }


    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument GetARMaster(string strARGroupID, string strARAccountID, string strPropertyID)
    {

        /*
        Web Service for Getting AR Master
        Param In     : strARAccountID,strARGroupID,strPropertyID
        Return Value : Result XML
        */
        DataSet dstrRecords = null;
        string strMessage = null;
        string strSqlQuery = null;
        object[] objInputParam;
        object[] objParamValues;
        object[] objParamTypes;
        clsCommon objCommon = null;
        Boolean blnError = false;


        try
        {
            //prepare DB

            objCommon = new clsCommon();

            dstrRecords = new DataSet();

            // ARMSTE is the function code checked for master reads.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ARMSTE", ref strMessage))
            {

                blnError = true;
            }

            else if (String.IsNullOrEmpty(strPropertyID))
            {

                strMessage = "Error:Please provide the Property Id";
                blnError = true;

            }
            // Neither id is required: each null id is replaced with an empty string below, and
            // empty values go to the procedure as is.
            if (blnError == false)
            {
                //set value to empty if null
                if (strARGroupID == null)
                    strARGroupID = "";

                // Same normalisation as the group id, so no parameter value in this call is null.
                if (strARAccountID == null)
                    strARAccountID = "";

                // prepare for input parameters
                objInputParam = new object[4];
                objParamValues = new object[4];
                objParamTypes = new object[4];

                strSqlQuery = "sprocdb..hp56q_00_balance";

                objInputParam[0] = "@ar_id";
                // The argument order (group, account, property) differs from the parameter order
                // here, where the account id comes first and the group id is third as @ar_type.
                objParamValues[0] = strARAccountID; // parameter values
                objParamTypes[0] = "char"; // data type of parameter values

                objInputParam[1] = "@property_id";
                objParamValues[1] = strPropertyID; // parameter values
                objParamTypes[1] = "varchar"; // data type of parameter values

                objInputParam[2] = "@ar_type";
                objParamValues[2] = strARGroupID; // parameter values
                objParamTypes[2] = "char"; // data type of parameter values

                objInputParam[3] = "@details_flag";
                // This Y is the only parameter difference from GetARBalanceForGroup, which sends N
                // to the same procedure.
                objParamValues[3] = "Y"; // parameter values
                objParamTypes[3] = "char"; // data type of parameter values

                if (Initialize_Log(objCommon.LogParameters(strPropertyID, "AAR"), "AAR", "GetARMaster()") == true)
                {

                    // FetchData's status text decides the branch below; the records are used only
                    // on success.
                    dstrRecords = GobjCommon.FetchData(GobjDBActivity, strSqlQuery, objInputParam, objParamValues, objParamTypes, ref strMessage);

                    if (strMessage.IndexOf("true") == 0)
                    {

                        // An empty first table becomes No record found even though the call
                        // succeeded.
                        if (dstrRecords.Tables[0].Rows.Count > 0)
                        {

                            dstrRecords.Tables[0].TableName = "master";
                            dstrRecords.AcceptChanges();

                            //clean up components

                            blnError = false;
                            strMessage = "";

                        }
                        else
                        {

                            // Reported with the flag set, so the caller receives the empty first
                            // table together with the error message.
                            strMessage = "Error:No record found";
                            blnError = true;

                        }
                    }
                    else
                    {

                        if (strMessage == "false")
                        {

                            strMessage = "";

                        }

                        if (strMessage == "")
                        {

                            strMessage = "Error:No record found";

                        }
                        // Every non-success status ends with the flag set, whatever text remains.
                        blnError = true;
                    }
                }
                else
                {
                    strMessage = "Error:Database connective";
                    blnError = true;

                }
            }

        }
        catch (Exception ex)
        {

            strMessage = "Error:" + ex.Message;
            blnError = true;

        }
        finally
        {
            //release the objects
            strSqlQuery = null;
            objInputParam = null;
            objParamValues = null;
            objParamTypes = null;

        }
        //update output xml
        XmlDocument docOutput = new XmlDocument();
        // The response carries either the renamed master table or the error message set above.
        docOutput = objCommon.GetResults(blnError, strMessage, 0, dstrRecords);

        objCommon = null;

        return docOutput;
    }


    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument GetARBalance(string strARAccountID, string strPropertyID)
    {

        // pass a null group so it will get all the balance
        return GetARBalanceForGroup(null, strARAccountID, strPropertyID);
    }

    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument GetARBalanceForGroup(string strARGroupID, string strARAccountID, string strPropertyID)
    {

        /*
        Web Service for Getting AR Balance
        Param In     : strARAccountID,strARGroupID,strPropertyID
        Return Value : Result XML
        */
        DataSet dstrRecords = null;
        string strMessage = null;
        string strSqlQuery = null;
        object[] objInputParam;
        object[] objParamValues;
        object[] objParamTypes;
        clsCommon objCommon = null;
        Boolean blnError = false;


        try
        {
            //prepare DB

            objCommon = new clsCommon();

            dstrRecords = new DataSet();

            // ARBLCE is the function code checked for balance reads, both when called directly and
            // when reached through GetARBalance.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ARBLCE", ref strMessage))
            {

                blnError = true;
            }

            else if (String.IsNullOrEmpty(strPropertyID))
            {

                strMessage = "Error:Please provide the Property Id";
                blnError = true;

            }
            if (blnError == false)
            {

                //set value to empty if null
                if (strARGroupID == null)
                    strARGroupID = "";

                // Both optional ids are normalised to empty strings; an empty account id is passed
                // on unchanged, leaving its meaning to the procedure.
                if (strARAccountID == null)
                    strARAccountID = "";

                // prepare for input parameters
                objInputParam = new object[4];
                objParamValues = new object[4];
                objParamTypes = new object[4];

                strSqlQuery = "sprocdb..hp56q_00_balance";

                objInputParam[0] = "@ar_id";
                objParamValues[0] = strARAccountID; // parameter values
                objParamTypes[0] = "char"; // data type of parameter values

                objInputParam[1] = "@property_id";
                objParamValues[1] = strPropertyID; // parameter values
                objParamTypes[1] = "varchar"; // data type of parameter values

                objInputParam[2] = "@ar_type";
                objParamValues[2] = strARGroupID; // parameter values
                objParamTypes[2] = "char"; // data type of parameter values

                objInputParam[3] = "@details_flag";
                // N here, against Y in GetARMaster, is what distinguishes the two calls to this
                // procedure.
                objParamValues[3] = "N"; // parameter values
                objParamTypes[3] = "char"; // data type of parameter values

                if (Initialize_Log(objCommon.LogParameters(strPropertyID, "AAR"), "AAR", "GetARBalanceForGroup()") == true)
                {

                    dstrRecords = GobjCommon.FetchData(GobjDBActivity, strSqlQuery, objInputParam, objParamValues, objParamTypes, ref strMessage);

                    if (strMessage.IndexOf("true") == 0)
                    {

                        // An empty first table is treated as No record found before any column is
                        // renamed.
                        if (dstrRecords.Tables[0].Rows.Count > 0)
                        {

                            dstrRecords.Tables[0].TableName = "master";
                            // The renames require the procedure to return columns named AR_ID,
                            // NAME, FX_CODE, BAL and BAL_FWD. A missing one makes the name indexer
                            // return null, so the ColumnName assignment throws and the catch turns
                            // it into an Error: message. For example, BAL becomes ar_balance and
                            // BAL_FWD becomes ar_open_balfd.
                            dstrRecords.Tables[0].Columns["AR_ID"].ColumnName = "ar_id";
                            dstrRecords.Tables[0].Columns["NAME"].ColumnName = "ar_name";
                            dstrRecords.Tables[0].Columns["FX_CODE"].ColumnName = "fx_code";
                            dstrRecords.Tables[0].Columns["BAL"].ColumnName = "ar_balance";
                            dstrRecords.Tables[0].Columns["BAL_FWD"].ColumnName = "ar_open_balfd";
                            dstrRecords.AcceptChanges();

                            //clean up components

                            blnError = false;
                            strMessage = "";

                        }
                        else
                        {

                            // Same message and flag as in the other reads when no rows come back.
                            strMessage = "Error:No record found";
                            blnError = true;

                        }
                    }
                    else
                    {

                        if (strMessage == "false")
                        {

                            strMessage = "";

                        }

                        if (strMessage == "")
                        {

                            // A status of exactly false, or an empty status, is reported as No
                            // record found.
                            strMessage = "Error:No record found";
                        }

                        blnError = true;
                    }
                }
                else
                {
                    strMessage = "Error:Database connective";
                    blnError = true;

                }
            }

        }
        catch (Exception ex)
        {

            strMessage = "Error:" + ex.Message;
            blnError = true;

        }
        finally
        {
            //release the objects
            strSqlQuery = null;
            objInputParam = null;
            objParamValues = null;
            objParamTypes = null;

        }
        //update output xml
        XmlDocument docOutput = new XmlDocument();
        // On success, the response carries the master table with its renamed balance columns.
        docOutput = objCommon.GetResults(blnError, strMessage, 0, dstrRecords);

        objCommon = null;

        return docOutput;
    }


    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument GetStatementOfAccount(string strARAccountID, DateTime dtDateStart, DateTime dtDateEnd, string strPropertyID)
    {

        /*
        Web Service for Getting AR Statement of Account
        Param In     : strARAccountID,dtDateStart,dtDateEnd,strPropertyID
        Return Value : Result XML
        */
        DataSet dstrRecords = null;
        string strMessage = null;
        string strSqlQuery = null;
        object[] objInputParam;
        object[] objParamValues;
        object[] objParamTypes;
        clsCommon objCommon = null;
        Boolean blnError = false;


        try
        {
            //prepare DB

            objCommon = new clsCommon();

            dstrRecords = new DataSet();

            // ARSOAE is the function code checked for statements.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ARSOAE", ref strMessage))
            {

                blnError = true;
            }

            else if (String.IsNullOrEmpty(strARAccountID))
            {

                // Unlike the balance reads, an account id is mandatory here, because it forms both
                // ends of the range.
                strMessage = "Error:Please provide the AR Account Id";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strPropertyID))
            {

                strMessage = "Error:Please provide the Property Id";
                blnError = true;
            }
            if (blnError == false)
            {

                // prepare for input parameters
                objInputParam = new object[8];
                // Sizing the value and type arrays from objInputParam.Length keeps all three the
                // same length when the parameter count changes.
                objParamValues = new object[objInputParam.Length];
                objParamTypes = new object[objInputParam.Length];

                strSqlQuery = "sprocdb..ar03r_81_w";

                objInputParam[0] = "@ws_id";
                objParamValues[0] = strARAccountID; // parameter values
                objParamTypes[0] = "char"; // data type of parameter values

                objInputParam[1] = "@ws_id_to";
                // The same id as @ws_id, so the range is one account wide.
                objParamValues[1] = strARAccountID; // parameter values
                objParamTypes[1] = "char"; // data type of parameter values

                objInputParam[2] = "@date_start";
                // Dates pass through PFDBDateFormat before they enter the value array; the method
                // does not compare start and end, so their order is left to the procedure.
                objParamValues[2] = objCommon.PFDBDateFormat(dtDateStart); // parameter values
                objParamTypes[2] = "datetime"; // data type of parameter values

                objInputParam[3] = "@date_end";
                objParamValues[3] = objCommon.PFDBDateFormat(dtDateEnd); // parameter values
                objParamTypes[3] = "datetime"; // data type of parameter values

                objInputParam[4] = "@hostid";
                // @hostid is fixed to SUP here, whereas GetMemberStatement takes the host id from
                // its caller.
                objParamValues[4] = "SUP"; // parameter values
                objParamTypes[4] = "char"; // data type of parameter values

                objInputParam[5] = "@show_only_os";
                objParamValues[5] = "N"; // parameter values
                objParamTypes[5] = "char"; // data type of parameter values

                objInputParam[6] = "@ws_ar_type";
                objParamValues[6] = ""; // parameter values
                objParamTypes[6] = "char"; // data type of parameter values

                objInputParam[7] = "@property_id";
                objParamValues[7] = strPropertyID; // parameter values
                objParamTypes[7] = "char"; // data type of parameter values

                if (Initialize_Log(objCommon.LogParameters(strPropertyID, "AAR"), "AAR", "GetStatementOfAccount()") == true)
                {

                    dstrRecords = GobjCommon.FetchData(GobjDBActivity, strSqlQuery, objInputParam, objParamValues, objParamTypes, ref strMessage);

                    if (strMessage.IndexOf("true") == 0)
                    {

                        // No rows means No record found, even though the procedure succeeded.
                        if (dstrRecords.Tables[0].Rows.Count > 0)
                        {

                            // Named transaction, like the results of the settle, credit and
                            // interface inquiries.
                            dstrRecords.Tables[0].TableName = "transaction";
                            dstrRecords.AcceptChanges();

                            //clean up components

                            blnError = false;
                            strMessage = "";

                        }
                        else
                        {

                            // The error flag is set here, so the empty table is returned together
                            // with the message.
                            strMessage = "Error:No record found";
                            blnError = true;

                        }
                    }
                    else
                    {

                        if (strMessage == "false")
                        {

                            strMessage = "";

                        }

                        if (strMessage == "")
                        {

                            strMessage = "Error:No record found";

                        }
                        blnError = true;
                    }
                }
                else
                {
                    strMessage = "Error:Database connective";
                    blnError = true;

                }
            }

        }
        catch (Exception ex)
        {

            strMessage = "Error:" + ex.Message;
            blnError = true;

        }
        finally
        {
            //release the objects
            strSqlQuery = null;
            objInputParam = null;
            objParamValues = null;
            objParamTypes = null;

        }

        //update output xml
        XmlDocument docOutput = new XmlDocument();
        // The response carries the transaction table or the error text.
        docOutput = objCommon.GetResults(blnError, strMessage, 0, dstrRecords);

        objCommon = null;

        return docOutput;
    }


    /// <summary>
    /// Loads settlement transactions for one AR account from ar06_LoadSettleData, filtered by
    /// document number, invoice number and date range, and returns the first table as transaction.
    /// Account, property, user and source ids are mandatory; the document number is passed exactly
    /// as received, with no null check or conversion.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument GetARSettle(string strARAccountID, string strARDocNo, int iARInvoiceNo, DateTime dtDateStart, DateTime dtDateEnd, string strPropertyID, string strUserID, string strSourceID)
    {

        /*
        Web Service for Getting AR Settle Transaction
        Param In     : strARAccountID,strARDocNo,iARInvoiceNo,dtDateStart,dtDateEnd
        Return Value : Result XML
        */
        DataSet dstrRecords = null;
        string strMessage = null;
        string strSqlQuery = null;
        object[] objInputParam;
        object[] objParamValues;
        object[] objParamTypes;
        clsCommon objCommon = null;
        Boolean blnError = false;


        try
        {
            //prepare DB

            objCommon = new clsCommon();

            dstrRecords = new DataSet();

            // ARSETE is the function code checked for settlement reads.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ARSETE", ref strMessage))
            {

                blnError = true;
            }

            else if (String.IsNullOrEmpty(strARAccountID))
            {

                strMessage = "Error:Please provide the AR Account Id";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strPropertyID))
            {

                strMessage = "Error:Please provide the Property Id";
                blnError = true;

            }

            else if (String.IsNullOrEmpty(strUserID))
            {

                // The user and source ids are checked after the property id, so only the first
                // missing one among them is reported.
                strMessage = "Error:Please provide the User Id";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strSourceID))
            {

                strMessage = "Error:Please provide the Source Id";
                blnError = true;

            }
            if (blnError == false)
            {

                // prepare for input parameters
                objInputParam = new object[9];
                objParamValues = new object[objInputParam.Length];
                objParamTypes = new object[objInputParam.Length];

                // Nine parameters; the arrays were sized from objInputParam, so the positions used
                // here must stay below nine.
                strSqlQuery = "sprocdb..ar06_LoadSettleData";

                objInputParam[0] = "@ws_ar_id";
                objParamValues[0] = strARAccountID; // parameter values
                objParamTypes[0] = "char"; // data type of parameter values

                objInputParam[1] = "@ws_doc_no";
                // The document number can be null here because, unlike the optional ids in the
                // balance reads, it is never normalised.
                objParamValues[1] = strARDocNo; // parameter values
                objParamTypes[1] = "char"; // data type of parameter values

                objInputParam[2] = "@ar_bill_no";
                // The integer is converted to text while its type entry says int; for example,
                // invoice 1024 is stored as the string "1024", and turning it back into an int is
                // left to FetchData.
                objParamValues[2] = iARInvoiceNo.ToString(); // parameter values
                objParamTypes[2] = "int"; // data type of parameter values

                objInputParam[3] = "@ws_start_date";
                objParamValues[3] = objCommon.PFDBDateFormat(dtDateStart); // parameter values
                objParamTypes[3] = "datetime"; // data type of parameter values

                objInputParam[4] = "@ws_end_date";
                objParamValues[4] = objCommon.PFDBDateFormat(dtDateEnd); // parameter values
                objParamTypes[4] = "datetime"; // data type of parameter values

                objInputParam[5] = "@property_id";
                objParamValues[5] = strPropertyID; // parameter values
                objParamTypes[5] = "char"; // data type of parameter values

                objInputParam[6] = "@user_id";
                objParamValues[6] = strUserID; // parameter values
                objParamTypes[6] = "char"; // data type of parameter values

                objInputParam[7] = "@source_id";
                objParamValues[7] = strSourceID; // parameter values
                objParamTypes[7] = "varchar"; // data type of parameter values

                objInputParam[8] = "@include_interface";
                // @include_interface is fixed to Y, as it also is in GetARCreditTransaction.
                objParamValues[8] = "Y"; // parameter values
                objParamTypes[8] = "char"; // data type of parameter values


                if (Initialize_Log(objCommon.LogParameters(strPropertyID, "AAR"), "AAR", "GetARSettle()") == true)
                {

                    dstrRecords = GobjCommon.FetchData(GobjDBActivity, strSqlQuery, objInputParam, objParamValues, objParamTypes, ref strMessage);

                    if (strMessage.IndexOf("true") == 0)
                    {

                        // The first table becomes transaction only when it has rows.
                        if (dstrRecords.Tables[0].Rows.Count > 0)
                        {

                            dstrRecords.Tables[0].TableName = "transaction";
                            dstrRecords.AcceptChanges();

                            //clean up components

                            blnError = false;
                            strMessage = "";

                        }
                        else
                        {

                            strMessage = "Error:No record found";
                            blnError = true;

                        }
                    }
                    else
                    {

                        if (strMessage == "false")
                        {

                            strMessage = "";

                        }

                        if (strMessage == "")
                        {

                            // Failed statuses without usable text are reported as No record found.
                            strMessage = "Error:No record found";

                        }
                        blnError = true;
                    }
                }
                else
                {
                    strMessage = "Error:Database connective";
                    blnError = true;

                }
            }

        }
        catch (Exception ex)
        {

            strMessage = "Error:" + ex.Message;
            blnError = true;

        }
        finally
        {
            //release the objects
            strSqlQuery = null;
            objInputParam = null;
            objParamValues = null;
            objParamTypes = null;

        }
        //update output xml
        XmlDocument docOutput = new XmlDocument();
        docOutput = objCommon.GetResults(blnError, strMessage, 0, dstrRecords);

        objCommon = null;

        return docOutput;
    }

    /// <summary>
    /// Loads one AR transaction through ar06_LoadTranData, keyed by account, document number and
    /// transaction sequence number, and returns it as the transaction table. Validation and result
    /// handling match GetARSettle, including the required user and source ids.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument GetARCreditTransaction(string strARAccountID, string strARDocNo, int iARTransactionNo, string strPropertyID, string strUserID, string strSourceID)
    {

        /*
        Web Service for Getting AR Credit Transaction
        Param In     : strARAccountID,strARDocNo,iARTransactionNo
        Return Value : Result XML
        */
        DataSet dstrRecords = null;
        string strMessage = null;
        string strSqlQuery = null;
        object[] objInputParam;
        object[] objParamValues;
        object[] objParamTypes;
        clsCommon objCommon = null;
        Boolean blnError = false;


        try
        {
            //prepare DB

            objCommon = new clsCommon();

            dstrRecords = new DataSet();

            // ARCRTE is the function code checked for credit-transaction reads.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ARCRTE", ref strMessage))
            {

                blnError = true;
            }

            else if (String.IsNullOrEmpty(strARAccountID))
            {

                strMessage = "Error:Please provide the AR Account Id";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strPropertyID))
            {

                strMessage = "Error:Please provide the Property Id";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strUserID))
            {

                strMessage = "Error:Please provide the User Id";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strSourceID))
            {

                strMessage = "Error:Please provide the Source Id";
                blnError = true;

            }
            if (blnError == false)
            {

                // prepare for input parameters
                objInputParam = new object[7];
                objParamValues = new object[objInputParam.Length];
                objParamTypes = new object[objInputParam.Length];

                // Seven parameters, with no dates, unlike the settle call.
                strSqlQuery = "sprocdb..ar06_LoadTranData";

                objInputParam[0] = "@ar_id";
                objParamValues[0] = strARAccountID; // parameter values
                objParamTypes[0] = "char"; // data type of parameter values

                objInputParam[1] = "@doc_no";
                objParamValues[1] = strARDocNo; // parameter values
                objParamTypes[1] = "char"; // data type of parameter values

                objInputParam[2] = "@trans_seq_no";
                // The sequence number is sent as its decimal string, so 15 becomes "15", with type
                // int.
                objParamValues[2] = iARTransactionNo.ToString(); // parameter values
                objParamTypes[2] = "int"; // data type of parameter values

                objInputParam[3] = "@property_id";
                objParamValues[3] = strPropertyID; // parameter values
                objParamTypes[3] = "char"; // data type of parameter values

                objInputParam[4] = "@user_id";
                objParamValues[4] = strUserID; // parameter values
                objParamTypes[4] = "char"; // data type of parameter values

                objInputParam[5] = "@source_id";
                objParamValues[5] = strSourceID; // parameter values
                objParamTypes[5] = "varchar"; // data type of parameter values

                objInputParam[6] = "@include_interface";
                objParamValues[6] = "Y"; // parameter values
                objParamTypes[6] = "char"; // data type of parameter values

                if (Initialize_Log(objCommon.LogParameters(strPropertyID, "AAR"), "AAR", "GetARCreditTransaction()") == true)
                {

                    dstrRecords = GobjCommon.FetchData(GobjDBActivity, strSqlQuery, objInputParam, objParamValues, objParamTypes, ref strMessage);

                    if (strMessage.IndexOf("true") == 0)
                    {

                        // An empty first table gives No record found.
                        if (dstrRecords.Tables[0].Rows.Count > 0)
                        {

                            dstrRecords.Tables[0].TableName = "transaction";
                            dstrRecords.AcceptChanges();

                            //clean up components

                            blnError = false;
                            strMessage = "";

                        }
                        else
                        {

                            strMessage = "Error:No record found";
                            blnError = true;

                        }
                    }
                    else
                    {

                        if (strMessage == "false")
                        {

                            strMessage = "";

                        }

                        if (strMessage == "")
                        {

                            // Same fallback text as for an empty result.
                            strMessage = "Error:No record found";

                        }
                        blnError = true;
                    }
                }
                else
                {
                    strMessage = "Error:Database connective";
                    blnError = true;

                }
            }

        }
        catch (Exception ex)
        {

            strMessage = "Error:" + ex.Message;
            blnError = true;

        }
        finally
        {
            //release the objects
            strSqlQuery = null;
            objInputParam = null;
            objParamValues = null;
            objParamTypes = null;

        }
        //update output xml
        XmlDocument docOutput = new XmlDocument();
        docOutput = objCommon.GetResults(blnError, strMessage, 0, dstrRecords);

        objCommon = null;

        return docOutput;
    }
    /// <summary>
    /// AR interface inquiry: delegates to GetIFTransactionInquiry with type AR, which selects
    /// sprocdb..ar_get_interface_data, and uses ARIFTE as the function code for the credential
    /// check.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument GetARIFTransactionInquiry(DateTime dtDateStart, DateTime dtDateEnd, string strRequestType, string strPropertyID, string strOutletID, string strSourceID, string strUserID)
    {
        return this.GetIFTransactionInquiry("AR", dtDateStart, dtDateEnd , strRequestType , strPropertyID , strOutletID , strSourceID , strUserID, "ARIFTE");
    }
    /// <summary>
    /// GL counterpart: type GL routes the call to backprocdb..gl_get_interface_data, and GLIFTE is
    /// the function code checked.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument GetGLIFTransactionInquiry(DateTime dtDateStart, DateTime dtDateEnd, string strRequestType, string strPropertyID, string strOutletID, string strSourceID, string strUserID)
    {
        return this.GetIFTransactionInquiry("GL", dtDateStart, dtDateEnd, strRequestType, strPropertyID, strOutletID, strSourceID, strUserID, "GLIFTE");
    }
    /// <summary>
    /// Shared worker for the AR and GL interface inquiries. LsType only picks the procedure and
    /// LsFunction only feeds CheckCredentials; everything else, including the AGL log code, is the
    /// same for both. The result is the first table renamed transaction, or No record found when it
    /// is empty.
    /// </summary>
    private XmlDocument GetIFTransactionInquiry(String LsType ,DateTime dtDateStart, DateTime dtDateEnd, string strRequestType, string strPropertyID, String strOutletID, string strSourceID, string strUserID,String LsFunction)
    {
        /*
        Web Service for Getting AR/GL IF Transaction
        Param In     : dtDateStart,dtDateEnd,strRequestType('CHECKCOUNT' or 'DETAIL'),strPropertyID,strSourceID,strUserID
        Return Value : Result XML
        */
        DataSet dstrRecords = null;
        string strMessage = null;
        string strSqlQuery = null;
        object[] objInputParam;
        object[] objParamValues;
        object[] objParamTypes;
        clsCommon objCommon = null;
        Boolean blnError = false;


        try
        {
            //prepare DB

            objCommon = new clsCommon();

            dstrRecords = new DataSet();

            // The credential check runs before any argument check, so a refused caller gets none
            // of the request-type handling below.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", LsFunction, ref strMessage))
            {

                blnError = true;
            }
            else
            {

                // Any request type other than exactly DETAIL becomes CHECKCOUNT, including null.
                // The comparison is case-sensitive, so "Detail" and "detail" are both sent as
                // CHECKCOUNT.
                if (strRequestType != "DETAIL")
                {
                    strRequestType = "CHECKCOUNT";
                }
                


                if (String.IsNullOrEmpty(strRequestType))
                {

                    strMessage = "Error:Please provide the Request Type, i.e. CHECKCOUNT or DETAIL"; 
                    blnError = true;

                }
            
                else if (String.IsNullOrEmpty(strPropertyID))
                {

                    strMessage = "Error:Please provide the Property Id";
                    blnError = true;

                }

                else if (String.IsNullOrEmpty(strUserID))
                {

                    strMessage = "Error:Please provide the User Id";
                    blnError = true;

                }
                else if (String.IsNullOrEmpty(strSourceID))
                {
                    strMessage = "Error:Please provide the Source Id";
                    blnError = true;

                }

                // A missing outlet id is sent as an empty string rather than null; it is the only
                // optional argument of this inquiry.
                if (strOutletID == null)
                    strOutletID = "";

            }
          if (blnError == false)
            {

                // prepare for input parameters
                objInputParam = new object[7];
                objParamValues = new object[objInputParam.Length];
                objParamTypes = new object[objInputParam.Length];

                // Only the exact string AR selects the AR procedure; the public wrappers pass AR
                // or GL, and any other value also selects the GL procedure.
                if (LsType == "AR")
                    strSqlQuery = "sprocdb..ar_get_interface_data";
                else
                    strSqlQuery = "backprocdb..gl_get_interface_data";

                objInputParam[0] = "@start_date";
                objParamValues[0] = objCommon.PFDBDateFormat(dtDateStart);
                objParamTypes[0] = "datetime";

                objInputParam[1] = "@end_date";
                objParamValues[1] = objCommon.PFDBDateFormat(dtDateEnd);
                objParamTypes[1] = "datetime";

                objInputParam[2] = "@request_type";
                objParamValues[2] = strRequestType;
                objParamTypes[2] = "varchar";

                objInputParam[3] = "@property_id";
                objParamValues[3] = strPropertyID;
                objParamTypes[3] = "char";

                objInputParam[4] = "@user_id";
                objParamValues[4] = strUserID;
                objParamTypes[4] = "char";

                objInputParam[5] = "@source_id";
                objParamValues[5] = strSourceID;
                objParamTypes[5] = "varchar";

                objInputParam[6] = "@outlet_id";
                objParamValues[6] = strOutletID;
                objParamTypes[6] = "varchar";

                // Logging uses the AGL code for both AR and GL inquiries, whereas the other
                // methods here use AAR.
                if (Initialize_Log(objCommon.LogParameters(strPropertyID, "AGL"), "AGL", "GetIFTransactionInquiry()") == true)
                {

                    dstrRecords = GobjCommon.FetchData(GobjDBActivity, strSqlQuery, objInputParam, objParamValues, objParamTypes, ref strMessage);

                    if (strMessage.IndexOf("true") == 0)
                    {

                        // Rows in the first table mean success; an empty table is reported as No
                        // record found.
                        if (dstrRecords.Tables[0].Rows.Count > 0)
                        {

                            dstrRecords.Tables[0].TableName = "transaction";
                            dstrRecords.AcceptChanges();

                            //clean up components

                            blnError = false;
                            strMessage = "";

                        }
                        else
                        {

                            strMessage = "Error:No record found";
                            blnError = true;

                        }
                    }
                    else
                    {

                        if (strMessage == "false")
                        {

                            strMessage = "";

                        }

                        if (strMessage == "")
                        {

                            strMessage = "Error:No record found";

                        }
                        blnError = true;
                    }
                }
                else
                {
                    strMessage = "Error:Database connective";
                    blnError = true;

                }
            }

          }
        catch (Exception ex)
        {

            strMessage = "Error:" + ex.Message;
            blnError = true;

        }
        finally
        {
            //release the objects
            strSqlQuery = null;
            objInputParam = null;
            objParamValues = null;
            objParamTypes = null;

        }
        //update output xml
        XmlDocument docOutput = new XmlDocument();
        // The response carries either the renamed transaction table or the error text.
        docOutput = objCommon.GetResults(blnError, strMessage, 0, dstrRecords);

        objCommon = null;

        return docOutput;
    }
    /// <summary>
    /// Entry point for AR interface transactions. Type ART makes ImportTransaction write Details
    /// rows plus optional Settles, Ledgers and AccountDetails sections aimed at ardb.ar_if_trn,
    /// with ARIFTI as the checked function code.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument ImportARIFTransaction(string strARIFTransactionXML, DateTime dtImportDate, string strPropertyID, string strSourceID)
    {

        return this.ImportTransaction("ART", strARIFTransactionXML, dtImportDate, strPropertyID, strSourceID,"ARIFTI");
    }
    /// <summary>
    /// Guest-ledger import: type ARG writes one attribute-only Details element per row aimed at
    /// ardb.ar_gstldg_dtls, with ARIGLI as the checked function code.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument ImportARGuestLedger(string strARGuestLedgerXML, DateTime dtImportDate, string strPropertyID, string strSourceID)
    {

        return this.ImportTransaction("ARG", strARGuestLedgerXML, dtImportDate, strPropertyID, strSourceID, "ARIGLI");
    }
    /// <summary>
    /// GL import: type FOG targets hotel.gl_if_trn, may add Statistical rows, and prefixes the file
    /// name with FA instead of FOG when the source id is FA; GLIFTI is the checked function code.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument ImportGLIFTransaction(string strGLIFTransactionXML, DateTime dtImportDate, string strPropertyID, string strSourceID)
    {

        return this.ImportTransaction("FOG", strGLIFTransactionXML, dtImportDate, strPropertyID, strSourceID,"GLIFTI");

    }

    /// <summary>
    /// Turns the caller's XML into the Project/Form/Type document that if01q_fo_save consumes, then
    /// submits it. LsType (ART, ARG or FOG) sets the module code, the target database and table
    /// written into the header, the input tables looked for and how each Details element is built.
    /// Tables are found by name first, otherwise by probing positions 1 to 3 for telltale columns,
    /// so callers may send named or positional XML. The file name comes from the import date; the
    /// creation date and time come from the server clock.
    /// </summary>
    private XmlDocument ImportTransaction(String LsType,string strIFTransactionXML ,DateTime dtImportDate , string strPropertyID , string strSourceID , String LsFunction)
    {
        /*
        Web Service for Import AR/GL Transaction
        Param In     : strARIFTransactionXML or strARGuestLedgerXML or strGLIFTransactionXML
        Return Value : Result XML
        */
        DataSet dstrRecords = null;
        string strMessage = null;
        string strSqlQuery = null;
        object[] objInputParam;
        object[] objParamValues;
        object[] objParamTypes;
        clsCommon objCommon = null;
        Boolean blnError = false;
       
        // Holds the parsed caller XML; the DataTable variables below only point into it, and none
        // of them are copies.
        DataSet IFTransactionData = null;
        StringBuilder strXMLToBeSaved;
        String LsCreateDate;
        String LsCreateTime;
        String LsBusinessDate;
        String LsXMLFileName;
        String strTable = null;
        String strDatabase = null;
        String strCode = null;
        // Starts equal to LsType and is used only as the file-name prefix; the FOG path may change
        // it to FA.
        String LsInterface = LsType;
        // dtTransactionData is always set once validation passes; the settlement, ledger,
        // account-detail and statistical tables stay null unless found, and a null one simply
        // produces no section.
        DataTable dtTransactionData = null;
        DataTable dtTransactionSettlementData = null;
        DataTable dtLedgerData = null;
        DataTable dtAccountDetailsData = null;
        DataTable dtStatistcalData = null;
        try
        {
            //prepare DB

            objCommon = new clsCommon();

            dstrRecords = new DataSet();

            // LsFunction carries the function code from the public wrapper, so each import type is
            // authorised separately.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", LsFunction, ref strMessage))
            {

                blnError = true;
            }

             else
                 
             {
                 // The XML is parsed before the property and source ids are checked, so a
                 // malformed document is reported even when those ids are also missing.
                 strIFTransactionXML = objCommon.RemoveXMLVersionTag(strIFTransactionXML);
                 IFTransactionData = new DataSet();
                 IFTransactionData.ReadXml(new StringReader(strIFTransactionXML));


                 if (IFTransactionData.Tables.Count == 0)
                 {

                     strMessage = "Error:Invalid xml structure";
                     blnError = true;

                 }
                 else if (IFTransactionData.Tables[0].Rows.Count == 0)
                 {

                     // An empty first table is rejected with a message specific to this import,
                     // before the property and source ids are looked at.
                     strMessage = "Error:Interface Transaction is empty";
                     blnError = true;

                 }

                 else if (String.IsNullOrEmpty(strPropertyID))
                 {

                     strMessage = "Error:Please provide valid property Id";
                     blnError = true;

                 }
                 else if (String.IsNullOrEmpty(strSourceID))
                 {

                     strMessage = "Error:Please provide valid source Id";
                     blnError = true;

                 }
             }
            if (blnError == false)
            {
                // The first inferred table is the default source of Details rows.
                dtTransactionData = IFTransactionData.Tables[0];

                // A table named row takes precedence when present. For example, <Data><row
                // .../><row_setl .../></Data> uses row for Details and row_setl for Settles.
                if (IFTransactionData.Tables.Contains("row"))
                    dtTransactionData = IFTransactionData.Tables["row"];

                // The switch handles the three values the public wrappers pass; strTable is read
                // by the header code below, so each case must set it.
                switch (LsType)
                {
                    case "ART":

                        // ART submits module AR and names ardb.ar_if_trn in the header.
                        strCode = "AR";
                        strDatabase = "ardb";
                        strTable = "ar_if_trn";


                        // Settlement rows come from a table named row_setl, or else from the first
                        // of tables 1, 2 or 3 that has both amount_settle and
                        // payment_trans_seq_no; Tables[0] is never considered. For example, with
                        // tables row, ledger and setl where only the third has those columns,
                        // index 2 is chosen.
                        if (IFTransactionData.Tables.Contains("row_setl"))
                        {
                            dtTransactionSettlementData = IFTransactionData.Tables["row_setl"];

                        }
                        else if (IFTransactionData.Tables.Count > 1 && IFTransactionData.Tables[1].Columns.Contains("amount_settle") &&IFTransactionData.Tables[1].Columns.Contains("payment_trans_seq_no"))
                        {
                                dtTransactionSettlementData = IFTransactionData.Tables[1];
                        }
                        else if(IFTransactionData.Tables.Count > 2 && IFTransactionData.Tables[2].Columns.Contains("amount_settle") && IFTransactionData.Tables[2].Columns.Contains("payment_trans_seq_no"))
                        {
                                dtTransactionSettlementData = IFTransactionData.Tables[2];
                        }
                        else if (IFTransactionData.Tables.Count > 3 && IFTransactionData.Tables[3].Columns.Contains("amount_settle") && IFTransactionData.Tables[3].Columns.Contains("payment_trans_seq_no"))
                        {
                            dtTransactionSettlementData = IFTransactionData.Tables[3];
                        }


                        // Ledger rows come from row_ledger or ledger_details by name, or else from
                        // the first of tables 1 to 3 that has charge_code plus either
                        // main_charge_seq_no or main_chrgcd_seq_no.
                        if (IFTransactionData.Tables.Contains("row_ledger"))
                        {
                            dtLedgerData = IFTransactionData.Tables["row_ledger"];
                        }
                        else if (IFTransactionData.Tables.Contains("ledger_details"))
                        {
                            dtLedgerData = IFTransactionData.Tables["ledger_details"];
                        }
                        else if (IFTransactionData.Tables.Count > 1 && (IFTransactionData.Tables[1].Columns.Contains("main_charge_seq_no") || IFTransactionData.Tables[1].Columns.Contains("main_chrgcd_seq_no")) && IFTransactionData.Tables[1].Columns.Contains("charge_code"))
                        {
                                dtLedgerData = IFTransactionData.Tables[1];
                        }
                        else if (IFTransactionData.Tables.Count > 2 && (IFTransactionData.Tables[2].Columns.Contains("main_charge_seq_no") || IFTransactionData.Tables[2].Columns.Contains("main_chrgcd_seq_no")) && IFTransactionData.Tables[2].Columns.Contains("charge_code"))
                        {
                                dtLedgerData = IFTransactionData.Tables[2];
                        }
                        else if (IFTransactionData.Tables.Count > 3 && (IFTransactionData.Tables[3].Columns.Contains("main_charge_seq_no") || IFTransactionData.Tables[3].Columns.Contains("main_chrgcd_seq_no")))
                        {
                                // For table 3 the charge_code test sits in a nested if, which
                                // selects the same tables as the combined conditions used for
                                // tables 1 and 2.
                                if (IFTransactionData.Tables[3].Columns.Contains("charge_code"))
                                    dtLedgerData = IFTransactionData.Tables[3];
                        }


                        // Account-detail rows come from row_acct_dtl or account_details by name,
                        // or else from the first of tables 1 to 3 carrying both confirmation_no
                        // and name_first.
                        if (IFTransactionData.Tables.Contains("row_acct_dtl"))
                        {
                            dtAccountDetailsData = IFTransactionData.Tables["row_acct_dtl"];
                        }
                        else if (IFTransactionData.Tables.Contains("account_details"))
                        {
                            dtAccountDetailsData = IFTransactionData.Tables["account_details"];
                        }
                        else if (IFTransactionData.Tables.Count > 1 && IFTransactionData.Tables[1].Columns.Contains("confirmation_no") && IFTransactionData.Tables[1].Columns.Contains("name_first"))
                        {
                                dtAccountDetailsData = IFTransactionData.Tables[1];
                        }
                        else if (IFTransactionData.Tables.Count > 2 && IFTransactionData.Tables[2].Columns.Contains("confirmation_no") && IFTransactionData.Tables[2].Columns.Contains("name_first"))
                        {
                                dtAccountDetailsData = IFTransactionData.Tables[2];
                        }
                        else if (IFTransactionData.Tables.Count > 3 && IFTransactionData.Tables[3].Columns.Contains("confirmation_no") && IFTransactionData.Tables[3].Columns.Contains("name_first"))
                        {
                            dtAccountDetailsData = IFTransactionData.Tables[3];
                        }
                        break;

                    case "ARG":

                        // ARG uses module AR but targets ar_gstldg_dtls and looks for no extra
                        // tables, so only Details elements are written.
                        strCode = "AR";
                        strDatabase = "ardb";
                        strTable = "ar_gstldg_dtls";

                        break;

                    case "FOG":
 
                        // FOG submits module GL against hotel.gl_if_trn.
                        strCode = "GL";
                        strDatabase = "hotel";
                        strTable = "gl_if_trn";

                        // Only the exact source id FA changes the file-name prefix; the module,
                        // database and table stay those of GL.
                        if (strSourceID == "FA")
                            LsInterface = "FA";
                        // Statistical rows come from row_stat, or from table 1 when it has
                        // stat_code and stat_value; unlike the ART probes, tables 2 and 3 are not
                        // examined.
                        if (IFTransactionData.Tables.Contains("row_stat"))
                        {
                            dtStatistcalData = IFTransactionData.Tables["row_stat"];
                        }
                        else if (IFTransactionData.Tables.Count > 1 && IFTransactionData.Tables[1].Columns.Contains("stat_code") && IFTransactionData.Tables[1].Columns.Contains("stat_value"))
                        {
                            dtStatistcalData = IFTransactionData.Tables[1];
                        }
                        break;
                }

                // The file name joins the prefix, the import date in YYYYMMDD form and the
                // property id with underscores, so type ART and property P01 give
                // ART_<date>_P01.xml.
                LsXMLFileName = LsInterface + "_" + objCommon.PFDateFormat(dtImportDate, "YYYYMMDD") + "_" + strPropertyID + ".xml";
                // The creation date comes from the server clock at the time of the request, not
                // from dtImportDate, and the business-date header reuses the same value.
                LsCreateDate = objCommon.PFDBDateFormat(DateTime.Now);
                // Hour and minute are not zero-padded: 9:05 is written as 9:5, and 14:30 stays
                // 14:30.
                LsCreateTime = DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString();
                LsBusinessDate = LsCreateDate;

                strXMLToBeSaved = new StringBuilder();
                // The header is written as literal text, one element per line; the Project, Form
                // and Type elements opened here are closed after all detail sections.
                strXMLToBeSaved.Append("<?xml version=\"1.0\"?>");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("<!---->");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("<?Instruction Export Master/Room Block/Availability/Billing Mask/Discount Mask XML File?>");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("<Project Value=\"FRONTOFFICE\">");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("<Form Value=\"MASTERS\">");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("<Type Value=\"IMPORTMASTER\">");
                strXMLToBeSaved.Append(Environment.NewLine);
                // CODE carries the upper-cased table name, so ar_if_trn becomes AR_IF_TRN, while
                // TableName keeps the lower-case original and DBName names the database chosen in
                // the switch.
                strXMLToBeSaved.Append("<Header Field=\"CODE\" Value=\"" + strTable.ToUpper() + "\" />");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("<Header Field=\"DBName\" Value=\"" + strDatabase + "\" />");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("<Header Field=\"TableName\" Value=\"" + strTable + "\" />");
                strXMLToBeSaved.Append(Environment.NewLine);
                // USER_ID and ACCOUNT_ID are fixed literals, the same for every import type and
                // property.
                strXMLToBeSaved.Append("<Header Field=\"USER_ID\" Value=\"CRS#\" />");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("<Header Field=\"PROPERTY_ID\" Value=\"" + strPropertyID + "\" />");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("<Header Field=\"ACCOUNT_ID\" Value=\"522222\" />");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("<Header Field=\"BUSINESS_DATE\" Value=\"" + LsBusinessDate + "\" />");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("<Header Field=\"SYSTEM_DATE\" Value=\"" + LsCreateDate + "\" />");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("<Header Field=\"TIME\" Value=\"" + LsCreateTime + "\" />");
                strXMLToBeSaved.Append(Environment.NewLine);
                // One Details element is written per transaction row. ART wraps SetXMLAttributes
                // output between opening and closing Details tags, while ARG and FOG write a
                // single self-closing element whose attributes are spliced in as raw text.
                foreach (DataRow drTransaction in dtTransactionData.Rows)
                {
                    if (LsType == "ART")
                    {
                        strXMLToBeSaved.Append("<Details>");
                        strXMLToBeSaved.Append(Environment.NewLine);
                        // ar_id, ar_date_trn, ar_trans_type and ar_amount are read without a
                        // Columns.Contains check, so they are required; a missing one throws from
                        // the row indexer and the whole import is reported as an Error: message.
                        strXMLToBeSaved.Append(objCommon.SetXMLAttributes("ar_id", objCommon.ReplaceSpecialCharValue(drTransaction["ar_id"]), false, true));
                        // Date-like fields go through PFDBDateFormat instead of
                        // ReplaceSpecialCharValue.
                        strXMLToBeSaved.Append(objCommon.SetXMLAttributes("ar_date_trn", objCommon.PFDBDateFormat(drTransaction["ar_date_trn"]), false, true));
                        strXMLToBeSaved.Append(objCommon.SetXMLAttributes("ar_trans_type", objCommon.ReplaceSpecialCharValue(drTransaction["ar_trans_type"]), false, true));
                        // Optional fields follow one rule: they are written only when the column
                        // exists and its PFString text is non-empty, so absent and blank values
                        // are both omitted. trans_seq_no below is the exception and is written
                        // whenever its column exists, even when blank.
                        if (dtTransactionData.Columns.Contains("ar_doc_no") && objCommon.PFString(drTransaction["ar_doc_no"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("ar_doc_no", objCommon.ReplaceSpecialCharValue(drTransaction["ar_doc_no"]), false, true));
                        if (dtTransactionData.Columns.Contains("ar_particulars") && objCommon.PFString(drTransaction["ar_particulars"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("ar_particulars", objCommon.ReplaceSpecialCharValue(drTransaction["ar_particulars"]), false, true));
                        // The amount is passed through PFString only, with no
                        // ReplaceSpecialCharValue step.
                        strXMLToBeSaved.Append(objCommon.SetXMLAttributes("ar_amount", objCommon.PFString(drTransaction["ar_amount"]), false, true));
                        if (dtTransactionData.Columns.Contains("ar_created_by") && objCommon.PFString(drTransaction["ar_created_by"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("ar_created_by", objCommon.ReplaceSpecialCharValue(drTransaction["ar_created_by"]), false, true));
                        if (dtTransactionData.Columns.Contains("ar_input_by") && objCommon.PFString(drTransaction["ar_input_by"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("ar_input_by", objCommon.ReplaceSpecialCharValue(drTransaction["ar_input_by"]), false, true));
                        if (dtTransactionData.Columns.Contains("ar_date_updated") && objCommon.PFString(drTransaction["ar_date_updated"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("ar_date_updated", objCommon.PFDBDateFormat(drTransaction["ar_date_updated"]), false, true));
                        if (dtTransactionData.Columns.Contains("trans_seq_no"))
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("trans_seq_no", objCommon.PFString(drTransaction["trans_seq_no"]), false, true));
                        if (dtTransactionData.Columns.Contains("property_id") && objCommon.PFString(drTransaction["property_id"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("property_id", objCommon.ReplaceSpecialCharValue(drTransaction["property_id"]), false, true));
                        if (dtTransactionData.Columns.Contains("cca_form_ind") && objCommon.PFString(drTransaction["cca_form_ind"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("cca_form_ind", objCommon.PFString(drTransaction["cca_form_ind"]), false, true));
                        if (dtTransactionData.Columns.Contains("cca_amount") && objCommon.PFString(drTransaction["cca_amount"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("cca_amount", objCommon.PFString(drTransaction["cca_amount"]), false, true));
                        if (dtTransactionData.Columns.Contains("cca_amount_recvd") && objCommon.PFString(drTransaction["cca_amount_recvd"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("cca_amount_recvd", objCommon.PFString(drTransaction["cca_amount_recvd"]), false, true));
                        if (dtTransactionData.Columns.Contains("ar_particulars_long") && objCommon.PFString(drTransaction["ar_particulars_long"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("ar_particulars_long", objCommon.ReplaceSpecialCharValue(drTransaction["ar_particulars_long"]), false, true));
                        if (dtTransactionData.Columns.Contains("fx_code") && objCommon.PFString(drTransaction["fx_code"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("fx_code", objCommon.ReplaceSpecialCharValue(drTransaction["fx_code"]), false, true));
                        if (dtTransactionData.Columns.Contains("fx_amount") && objCommon.PFString(drTransaction["fx_amount"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("fx_amount", objCommon.ReplaceSpecialCharValue(drTransaction["fx_amount"]), false, true));
                        if (dtTransactionData.Columns.Contains("source_id") && objCommon.PFString(drTransaction["source_id"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("source_id", objCommon.ReplaceSpecialCharValue(drTransaction["source_id"]), false, true));
                        if (dtTransactionData.Columns.Contains("outlet_id") && objCommon.PFString(drTransaction["outlet_id"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("outlet_id", objCommon.ReplaceSpecialCharValue(drTransaction["outlet_id"]), false, true));
                        if (dtTransactionData.Columns.Contains("gst_invoice_no") && objCommon.PFString(drTransaction["gst_invoice_no"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("gst_invoice_no", objCommon.ReplaceSpecialCharValue(drTransaction["gst_invoice_no"]), false, true));
                        if (dtTransactionData.Columns.Contains("gst_invoice_date") && objCommon.PFString(drTransaction["gst_invoice_date"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("gst_invoice_date", objCommon.PFDBDateFormat(drTransaction["gst_invoice_date"]), false, true));
                        // irn_no, signed_irn_no, qr_code, irn_ack_no, qr_image and einvoice_data
                        // are passed with true as the third SetXMLAttributes argument and without
                        // ReplaceSpecialCharValue, unlike the other text fields of this element.
                        if (dtTransactionData.Columns.Contains("irn_no") && objCommon.PFString(drTransaction["irn_no"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("irn_no", objCommon.PFString(drTransaction["irn_no"]), true, true));
                        if (dtTransactionData.Columns.Contains("irn_date") && objCommon.PFString(drTransaction["irn_date"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("irn_date", objCommon.PFDBDateFormat(drTransaction["irn_date"]), false, true));
                        if (dtTransactionData.Columns.Contains("signed_irn_no") && objCommon.PFString(drTransaction["signed_irn_no"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("signed_irn_no", objCommon.PFString(drTransaction["signed_irn_no"]), true, true));
                        if (dtTransactionData.Columns.Contains("qr_code") && objCommon.PFString(drTransaction["qr_code"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("qr_code", objCommon.PFString(drTransaction["qr_code"]), true, true));
                        if (dtTransactionData.Columns.Contains("cancel_invoice_no") && objCommon.PFString(drTransaction["cancel_invoice_no"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("cancel_invoice_no", objCommon.ReplaceSpecialCharValue(drTransaction["cancel_invoice_no"]), false, true));
                        if (dtTransactionData.Columns.Contains("cancel_invoice_date") && objCommon.PFString(drTransaction["cancel_invoice_date"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("cancel_invoice_date", objCommon.PFDBDateFormat(drTransaction["cancel_invoice_date"]), false, true));
                        if (dtTransactionData.Columns.Contains("irn_ack_no") && objCommon.PFString(drTransaction["irn_ack_no"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("irn_ack_no", objCommon.PFString(drTransaction["irn_ack_no"]), true, true));
                        if (dtTransactionData.Columns.Contains("qr_image") && objCommon.PFString(drTransaction["qr_image"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("qr_image", objCommon.PFString(drTransaction["qr_image"]), true, true));
                        if (dtTransactionData.Columns.Contains("usage_mbr_flag") && objCommon.PFString(drTransaction["usage_mbr_flag"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("usage_mbr_flag", objCommon.ReplaceSpecialCharValue(drTransaction["usage_mbr_flag"]), false, true));
                        if (dtTransactionData.Columns.Contains("ledger_flag") && objCommon.PFString(drTransaction["ledger_flag"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("ledger_flag", objCommon.ReplaceSpecialCharValue(drTransaction["ledger_flag"]), false, true));
                        if (dtTransactionData.Columns.Contains("einvoice_data") && objCommon.PFString(drTransaction["einvoice_data"]) != "")
                            strXMLToBeSaved.Append(objCommon.SetXMLAttributes("einvoice_data", objCommon.PFString(drTransaction["einvoice_data"]), true, true));
                        strXMLToBeSaved.Append("</Details>");
                        strXMLToBeSaved.Append(Environment.NewLine);

                    }
                    else
                    {
                        // ARG and FOG share this opening tag. Each attribute is written as the
                        // closing quote of the previous value, then name=", then the new value,
                        // and a final " /> closes the last one. For example, ar_date then
                        // ar_trans_type produce <Details ar_date="d" ar_trans_type="t" />.
                        strXMLToBeSaved.Append("<Details");
                    
                        if (LsType == "ARG")
                        {
                            
                            // ar_date, ar_trans_type, ar_id, amount and trans_seq_no are written
                            // without a column check, so every guest-ledger row must carry them.
                            strXMLToBeSaved.Append(" ar_date=\"");
                            strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["ar_date"]));
                            strXMLToBeSaved.Append("\" ar_trans_type=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["ar_trans_type"]));

                            // The optional attributes use the same exists-and-non-empty rule as
                            // the ART details.
                            if (dtTransactionData.Columns.Contains("ar_doc_no") && objCommon.PFString(drTransaction["ar_doc_no"]) != "")
                            {
                                strXMLToBeSaved.Append("\" ar_doc_no=\"");
                                strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["ar_doc_no"]));
                            }

                            strXMLToBeSaved.Append("\" ar_id=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["ar_id"]));

                            if (dtTransactionData.Columns.Contains("seq_no") && objCommon.PFString(drTransaction["seq_no"]) != "")
                            {
                                strXMLToBeSaved.Append("\" seq_no=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["seq_no"]));
                            }

                            if (dtTransactionData.Columns.Contains("account_id") && objCommon.PFString(drTransaction["account_id"]) != "")
                            {
                                strXMLToBeSaved.Append("\" account_id=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["account_id"]));
                            }

                            if (dtTransactionData.Columns.Contains("date_business") && objCommon.PFString(drTransaction["date_business"]) != "")
                            {
                                strXMLToBeSaved.Append("\" date_business=\"");
                                strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["date_business"]));
                            }

                            if (dtTransactionData.Columns.Contains("date_system") && objCommon.PFString(drTransaction["date_system"]) != "")
                            {
                                strXMLToBeSaved.Append("\" date_system=\"");
                                strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["date_system"]));
                            }

                            if (dtTransactionData.Columns.Contains("shifts") && objCommon.PFString(drTransaction["shifts"]) != "")
                            {
                                strXMLToBeSaved.Append("\" shifts=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["shifts"]));
                            }

                            if (dtTransactionData.Columns.Contains("user_id") && objCommon.PFString(drTransaction["user_id"]) != "")
                            {
                                strXMLToBeSaved.Append("\" user_id=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["user_id"]));
                            }

                            if (dtTransactionData.Columns.Contains("charge_code") && objCommon.PFString(drTransaction["charge_code"]) != "")
                            {
                                strXMLToBeSaved.Append("\" charge_code=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["charge_code"]));
                            }

                            if (dtTransactionData.Columns.Contains("reference") && objCommon.PFString(drTransaction["reference"]) != "")
                            {
                                strXMLToBeSaved.Append("\" reference=\"");
                                strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["reference"]));
                            }

                            // The amount is mandatory and is written even when blank.
                            strXMLToBeSaved.Append("\" amount=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["amount"]));

                            if (dtTransactionData.Columns.Contains("fx_code") && objCommon.PFString(drTransaction["fx_code"]) != "")
                            {
                                strXMLToBeSaved.Append("\" fx_code=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["fx_code"]));
                            }

                            if (dtTransactionData.Columns.Contains("amount_fx") && objCommon.PFString(drTransaction["amount_fx"]) != "")
                            {
                                strXMLToBeSaved.Append("\" amount_fx=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["amount_fx"]));
                            }

                            if (dtTransactionData.Columns.Contains("folio_no") && objCommon.PFString(drTransaction["folio_no"]) != "")
                            {
                                strXMLToBeSaved.Append("\" folio_no=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["folio_no"]));
                            }

                            if (dtTransactionData.Columns.Contains("trans_type") && objCommon.PFString(drTransaction["trans_type"]) != "")
                            {
                                strXMLToBeSaved.Append("\" trans_type=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["trans_type"]));
                            }

                            if (dtTransactionData.Columns.Contains("remark") && objCommon.PFString(drTransaction["remark"]) != "")
                            {
                                strXMLToBeSaved.Append("\" remark=\"");
                                // remark passes through PFString before ReplaceSpecialCharValue,
                                // whereas most other text columns hand the raw cell straight to
                                // ReplaceSpecialCharValue.
                                strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(objCommon.PFString(drTransaction["remark"])));
                            }

                            if (dtTransactionData.Columns.Contains("xfr_remark") && objCommon.PFString(drTransaction["xfr_remark"]) != "")
                            {
                                strXMLToBeSaved.Append("\" xfr_remark=\"");
                                strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(objCommon.PFString(drTransaction["xfr_remark"])));
                            }

                            strXMLToBeSaved.Append("\" trans_seq_no=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["trans_seq_no"]));

                            if (dtTransactionData.Columns.Contains("main_chrgcd_seq_no") && objCommon.PFString(drTransaction["main_chrgcd_seq_no"]) != "")
                            {
                                strXMLToBeSaved.Append("\" main_chrgcd_seq_no=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["main_chrgcd_seq_no"]));
                            }

                            if (dtTransactionData.Columns.Contains("main_charge_seq_no") && objCommon.PFString(drTransaction["main_charge_seq_no"]) != "")
                            {
                                strXMLToBeSaved.Append("\" main_charge_seq_no=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["main_charge_seq_no"]));
                            }

                            if (dtTransactionData.Columns.Contains("manual_room_rate") && objCommon.PFString(drTransaction["manual_room_rate"]) != "")
                            {
                                strXMLToBeSaved.Append("\" manual_room_rate=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["manual_room_rate"]));
                            }

                            if (dtTransactionData.Columns.Contains("rate") && objCommon.PFString(drTransaction["rate"]) != "")
                            {
                                strXMLToBeSaved.Append("\" rate=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["rate"]));
                            }

                            if (dtTransactionData.Columns.Contains("unit_of_measure") && objCommon.PFString(drTransaction["unit_of_measure"]) != "")
                            {
                                strXMLToBeSaved.Append("\" unit_of_measure=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["unit_of_measure"]));
                            }

                            if (dtTransactionData.Columns.Contains("invoice_no") && objCommon.PFString(drTransaction["invoice_no"]) != "")
                            {
                                strXMLToBeSaved.Append("\" invoice_no=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["invoice_no"]));
                            }

                            // property_id is written whenever its column exists, even when the
                            // value is blank.
                            if (dtTransactionData.Columns.Contains("property_id"))
                            {
                                strXMLToBeSaved.Append("\" property_id=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["property_id"]));
                            }

                            if (dtTransactionData.Columns.Contains("source_id") && objCommon.PFString(drTransaction["source_id"]) != "")
                            {
                                strXMLToBeSaved.Append("\" source_id=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["source_id"]));
                            }

                            if (dtTransactionData.Columns.Contains("outlet_id") && objCommon.PFString(drTransaction["outlet_id"]) != "")
                            {
                                strXMLToBeSaved.Append("\" outlet_id=\"");
                                strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["outlet_id"]));
                            }

                            if (dtTransactionData.Columns.Contains("hsn_sac_code") && objCommon.PFString(drTransaction["hsn_sac_code"]) != "")
                            {
                                strXMLToBeSaved.Append("\" hsn_sac_code=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["hsn_sac_code"]));
                            }

                            if (dtTransactionData.Columns.Contains("source_id_if") && objCommon.PFString(drTransaction["source_id_if"]) != "")
                            {
                                strXMLToBeSaved.Append("\" source_id_if=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["source_id_if"]));
                            }

                            if (dtTransactionData.Columns.Contains("main_charge_code") && objCommon.PFString(drTransaction["main_charge_code"]) != "")
                            {
                                strXMLToBeSaved.Append("\" main_charge_code=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["main_charge_code"]));
                            }

                            if (dtTransactionData.Columns.Contains("advance_applied") && objCommon.PFString(drTransaction["advance_applied"]) != "")
                            {
                                strXMLToBeSaved.Append("\" advance_applied=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["advance_applied"]));
                            }

                            if (dtTransactionData.Columns.Contains("advance_applied_on") && objCommon.PFString(drTransaction["advance_applied_on"]) != "")
                            {
                                strXMLToBeSaved.Append("\" advance_applied_on=\"");
                                strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["advance_applied_on"]));
                            }

                            if (dtTransactionData.Columns.Contains("tax_on_seq_no") && objCommon.PFString(drTransaction["tax_on_seq_no"]) != "")
                            {
                                strXMLToBeSaved.Append("\" tax_on_seq_no=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["tax_on_seq_no"]));
                            }

                            if (dtTransactionData.Columns.Contains("taxable_amount") && objCommon.PFString(drTransaction["taxable_amount"]) != "")
                            {
                                strXMLToBeSaved.Append("\" taxable_amount=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["taxable_amount"]));
                            }

                            if (dtTransactionData.Columns.Contains("gst_type") && objCommon.PFString(drTransaction["gst_type"]) != "")
                            {
                                strXMLToBeSaved.Append("\" gst_type=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["gst_type"]));
                            }

                            if (dtTransactionData.Columns.Contains("gst_rate") && objCommon.PFString(drTransaction["gst_rate"]) != "")
                            {
                                strXMLToBeSaved.Append("\" gst_rate=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["gst_rate"]));
                            }

                            if (dtTransactionData.Columns.Contains("usage_mbr_flag") && objCommon.PFString(drTransaction["usage_mbr_flag"]) != "")
                            {
                                strXMLToBeSaved.Append("\" usage_mbr_flag=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["usage_mbr_flag"]));
                            }

                            if (dtTransactionData.Columns.Contains("ledger_flag") && objCommon.PFString(drTransaction["ledger_flag"]) != "")
                            {
                                strXMLToBeSaved.Append("\" ledger_flag=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["ledger_flag"]));
                            }

                            if (dtTransactionData.Columns.Contains("gl_code") && objCommon.PFString(drTransaction["gl_code"]) != "")
                            {
                                strXMLToBeSaved.Append("\" gl_code=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["gl_code"]));
                            }

                            if (dtTransactionData.Columns.Contains("charge_description") && objCommon.PFString(drTransaction["charge_description"]) != "")
                            {
                                strXMLToBeSaved.Append("\" charge_description=\"");
                                strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["charge_description"]));
                            }

                        }

                        // FOG always writes gl_code, date_business, amount, source_id, outlet_id,
                        // document_no and property_id, even when empty. source_id is the method's
                        // strSourceID rather than a row value, and outlet_id falls back to the
                        // property id when the column is absent.
                        if (LsType == "FOG")
                        {
                            strXMLToBeSaved.Append(" gl_code=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["gl_code"]));
                            strXMLToBeSaved.Append("\"  date_business=\"");
                            strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["date_business"]));
                            strXMLToBeSaved.Append("\"  amount=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["amount"]));
                            // The separators here use two spaces, which XML treats the same as
                            // one.
                            strXMLToBeSaved.Append("\"  source_id=\"" + strSourceID + "");
                            strXMLToBeSaved.Append("\"  outlet_id=\"");
                            if (dtTransactionData.Columns.Contains("outlet_id"))
                                strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["outlet_id"]));
                            else
                                strXMLToBeSaved.Append(strPropertyID);
                            strXMLToBeSaved.Append("\"  document_no=\"");
                            // document_no has & removed rather than escaped, so A&B becomes AB;
                            // without a document_no column the attribute is written empty.
                            if (dtTransactionData.Columns.Contains("document_no"))
                                strXMLToBeSaved.Append((objCommon.PFString(drTransaction["document_no"]).Replace("&", "")));
                            strXMLToBeSaved.Append("\"  property_id=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["property_id"]));

                            if (dtTransactionData.Columns.Contains("particulars"))
                            {
                                strXMLToBeSaved.Append("\" particulars=\"");
                                strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["particulars"]));
                            }
                            // Bank details are considered only when a bank_transaction_flag column
                            // exists; bank_id, cheque_no, cheque_date and ref_cheque_no are then
                            // each written whenever their column exists, blank or not.
                            if (dtTransactionData.Columns.Contains("bank_transaction_flag"))
                            {
                                strXMLToBeSaved.Append("\" bank_transaction_flag=\"");
                                strXMLToBeSaved.Append(objCommon.PFString(drTransaction["bank_transaction_flag"]));
                                if (dtTransactionData.Columns.Contains("bank_id"))
                                {
                                    strXMLToBeSaved.Append("\" bank_id=\"");
                                    strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["bank_id"]));
                                }
                                if (dtTransactionData.Columns.Contains("cheque_no"))
                                {
                                    strXMLToBeSaved.Append("\" cheque_no=\"");
                                    strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["cheque_no"]));
                                }
                                if (dtTransactionData.Columns.Contains("cheque_date"))
                                {
                                    strXMLToBeSaved.Append("\" cheque_date=\"");
                                    strXMLToBeSaved.Append(objCommon.PFString(drTransaction["cheque_date"]));
                                }
                                if (dtTransactionData.Columns.Contains("ref_cheque_no"))
                                {
                                    strXMLToBeSaved.Append("\" ref_cheque_no=\"");
                                    strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["ref_cheque_no"]));
                                }
                            }
                        }
                        // Closes whichever attribute was written last, and then the element
                        // itself, for both ARG and FOG rows.
                        strXMLToBeSaved.Append("\" /> ");
                        strXMLToBeSaved.Append(Environment.NewLine);
                    }
                }
                // Settlement section, ART only: every row gets all six attributes without column
                // checks, so the chosen table must have ar_id, payment_trans_seq_no,
                // invoice_trans_seq_no, bo_invoice_trans_seq_no, amount_settle and property_id,
                // although the probe above required only two of them.
                if (LsType == "ART" && dtTransactionSettlementData != null)
                {
                    foreach (DataRow drTransaction in dtTransactionSettlementData.Rows)
                    {
                        strXMLToBeSaved.Append("<Settles");
                        strXMLToBeSaved.Append(" ar_id=\"");
                        strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["ar_id"]));
                        strXMLToBeSaved.Append("\" payment_trans_seq_no=\"");
                        strXMLToBeSaved.Append(objCommon.PFString(drTransaction["payment_trans_seq_no"]));
                        strXMLToBeSaved.Append("\" invoice_trans_seq_no=\"");
                        strXMLToBeSaved.Append(objCommon.PFString(drTransaction["invoice_trans_seq_no"]));
                        strXMLToBeSaved.Append("\" bo_invoice_trans_seq_no=\"");
                        strXMLToBeSaved.Append(objCommon.PFString(drTransaction["bo_invoice_trans_seq_no"]));
                        strXMLToBeSaved.Append("\" amount_settle=\"");
                        strXMLToBeSaved.Append(objCommon.PFString(drTransaction["amount_settle"]));
                        strXMLToBeSaved.Append("\" property_id=\"");
                        strXMLToBeSaved.Append(objCommon.PFString(drTransaction["property_id"]));
                        strXMLToBeSaved.Append("\" /> ");
                        strXMLToBeSaved.Append(Environment.NewLine);
                    }
                }
                // Ledger section, ART only, written after the Settles elements. Its attributes
                // mirror the guest-ledger Details layout, with ar_date, ar_trans_type, ar_id,
                // amount and trans_seq_no required.
                if (LsType == "ART" && dtLedgerData != null)
                {
                    foreach (DataRow drTransaction in dtLedgerData.Rows)
                    {

                        strXMLToBeSaved.Append("<Ledgers");
                        strXMLToBeSaved.Append(" ar_date=\"");
                        strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["ar_date"]));
                        strXMLToBeSaved.Append("\" ar_trans_type=\"");
                        strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["ar_trans_type"]));

                        if (dtLedgerData.Columns.Contains("ar_doc_no") && objCommon.PFString(drTransaction["ar_doc_no"]) != "")
                        {
                            strXMLToBeSaved.Append("\" ar_doc_no=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["ar_doc_no"]));
                        }

                        strXMLToBeSaved.Append("\" ar_id=\"");
                        strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["ar_id"]));

                        if (dtLedgerData.Columns.Contains("seq_no") && objCommon.PFString(drTransaction["seq_no"]) != "")
                        {
                            strXMLToBeSaved.Append("\" seq_no=\"");
                            // In this section seq_no, account_id, user_id and charge_code go
                            // through ReplaceSpecialCharValue, where the guest-ledger Details use
                            // PFString.
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["seq_no"]));
                        }

                        if (dtLedgerData.Columns.Contains("account_id") && objCommon.PFString(drTransaction["account_id"]) != "")
                        {
                            strXMLToBeSaved.Append("\" account_id=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["account_id"]));
                        }

                        if (dtLedgerData.Columns.Contains("date_business") && objCommon.PFString(drTransaction["date_business"]) != "")
                        {
                            strXMLToBeSaved.Append("\" date_business=\"");
                            strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["date_business"]));
                        }

                        if (dtLedgerData.Columns.Contains("date_system") && objCommon.PFString(drTransaction["date_system"]) != "")
                        {
                            strXMLToBeSaved.Append("\" date_system=\"");
                            strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["date_system"]));
                        }

                        if (dtLedgerData.Columns.Contains("shifts") && objCommon.PFString(drTransaction["shifts"]) != "")
                        {
                            strXMLToBeSaved.Append("\" shifts=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["shifts"]));
                        }

                        if (dtLedgerData.Columns.Contains("user_id") && objCommon.PFString(drTransaction["user_id"]) != "")
                        {
                            strXMLToBeSaved.Append("\" user_id=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["user_id"]));
                        }

                        if (dtLedgerData.Columns.Contains("charge_code") && objCommon.PFString(drTransaction["charge_code"]) != "")
                        {
                            strXMLToBeSaved.Append("\" charge_code=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["charge_code"]));
                        }

                        if (dtLedgerData.Columns.Contains("reference") && objCommon.PFString(drTransaction["reference"]) != "")
                        {
                            strXMLToBeSaved.Append("\" reference=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["reference"]));
                        }

                        strXMLToBeSaved.Append("\" amount=\"");
                        strXMLToBeSaved.Append(objCommon.PFString(drTransaction["amount"]));

                        if (dtLedgerData.Columns.Contains("fx_code") && objCommon.PFString(drTransaction["fx_code"]) != "")
                        {
                            strXMLToBeSaved.Append("\" fx_code=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["fx_code"]));
                        }

                        if (dtLedgerData.Columns.Contains("amount_fx") && objCommon.PFString(drTransaction["amount_fx"]) != "")
                        {
                            strXMLToBeSaved.Append("\" amount_fx=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["amount_fx"]));
                        }

                        if (dtLedgerData.Columns.Contains("folio_no") && objCommon.PFString(drTransaction["folio_no"]) != "")
                        {
                            strXMLToBeSaved.Append("\" folio_no=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["folio_no"]));
                        }

                        if (dtLedgerData.Columns.Contains("trans_type") && objCommon.PFString(drTransaction["trans_type"]) != "")
                        {
                            strXMLToBeSaved.Append("\" trans_type=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["trans_type"]));
                        }

                        if (dtLedgerData.Columns.Contains("remark") && objCommon.PFString(drTransaction["remark"]) != "")
                        {
                            strXMLToBeSaved.Append("\" remark=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(objCommon.PFString(drTransaction["remark"])));
                        }

                        if (dtLedgerData.Columns.Contains("xfr_remark") && objCommon.PFString(drTransaction["xfr_remark"]) != "")
                        {
                            strXMLToBeSaved.Append("\" xfr_remark=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(objCommon.PFString(drTransaction["xfr_remark"])));
                        }
                        

                        strXMLToBeSaved.Append("\" trans_seq_no=\"");
                        strXMLToBeSaved.Append(objCommon.PFString(drTransaction["trans_seq_no"]));

                        if (dtLedgerData.Columns.Contains("main_chrgcd_seq_no") && objCommon.PFString(drTransaction["main_chrgcd_seq_no"]) != "")
                        {
                            strXMLToBeSaved.Append("\" main_chrgcd_seq_no=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["main_chrgcd_seq_no"]));
                        }

                        if (dtLedgerData.Columns.Contains("main_charge_seq_no") && objCommon.PFString(drTransaction["main_charge_seq_no"]) != "")
                        {
                            strXMLToBeSaved.Append("\" main_charge_seq_no=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["main_charge_seq_no"]));
                        }

                        if (dtLedgerData.Columns.Contains("manual_room_rate") && objCommon.PFString(drTransaction["manual_room_rate"]) != "")
                        {
                            strXMLToBeSaved.Append("\" manual_room_rate=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["manual_room_rate"]));
                        }

                        if (dtLedgerData.Columns.Contains("rate") && objCommon.PFString(drTransaction["rate"]) != "")
                        {
                            strXMLToBeSaved.Append("\" rate=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["rate"]));
                        }

                        if (dtLedgerData.Columns.Contains("unit_of_measure") && objCommon.PFString(drTransaction["unit_of_measure"]) != "")
                        {
                            strXMLToBeSaved.Append("\" unit_of_measure=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["unit_of_measure"]));
                        }

                        if (dtLedgerData.Columns.Contains("invoice_no") && objCommon.PFString(drTransaction["invoice_no"]) != "")
                        {
                            strXMLToBeSaved.Append("\" invoice_no=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["invoice_no"]));
                        }

                        if (dtLedgerData.Columns.Contains("property_id"))
                        {
                            strXMLToBeSaved.Append("\" property_id=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["property_id"]));
                        }

                        if (dtLedgerData.Columns.Contains("source_id") && objCommon.PFString(drTransaction["source_id"]) != "")
                        {
                            strXMLToBeSaved.Append("\" source_id=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["source_id"]));
                        }

                        if (dtLedgerData.Columns.Contains("outlet_id") && objCommon.PFString(drTransaction["outlet_id"]) != "")
                        {
                            strXMLToBeSaved.Append("\" outlet_id=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["outlet_id"]));
                        }

                        if (dtLedgerData.Columns.Contains("hsn_sac_code") && objCommon.PFString(drTransaction["hsn_sac_code"]) != "")
                        {
                            strXMLToBeSaved.Append("\" hsn_sac_code=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["hsn_sac_code"]));
                        }

                        if (dtLedgerData.Columns.Contains("source_id_if") && objCommon.PFString(drTransaction["source_id_if"]) != "")
                        {
                            strXMLToBeSaved.Append("\" source_id_if=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["source_id_if"]));
                        }

                        if (dtLedgerData.Columns.Contains("main_charge_code") && objCommon.PFString(drTransaction["main_charge_code"]) != "")
                        {
                            strXMLToBeSaved.Append("\" main_charge_code=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["main_charge_code"]));
                        }

                        if (dtLedgerData.Columns.Contains("advance_applied") && objCommon.PFString(drTransaction["advance_applied"]) != "")
                        {
                            strXMLToBeSaved.Append("\" advance_applied=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["advance_applied"]));
                        }

                        if (dtLedgerData.Columns.Contains("advance_applied_on") && objCommon.PFString(drTransaction["advance_applied_on"]) != "")
                        {
                            strXMLToBeSaved.Append("\" advance_applied_on=\"");
                            strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["advance_applied_on"]));
                        }

                        if (dtLedgerData.Columns.Contains("tax_on_seq_no") && objCommon.PFString(drTransaction["tax_on_seq_no"]) != "")
                        {
                            strXMLToBeSaved.Append("\" tax_on_seq_no=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["tax_on_seq_no"]));
                        }

                        if (dtLedgerData.Columns.Contains("taxable_amount") && objCommon.PFString(drTransaction["taxable_amount"]) != "")
                        {
                            strXMLToBeSaved.Append("\" taxable_amount=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["taxable_amount"]));
                        }

                        if (dtLedgerData.Columns.Contains("gst_type") && objCommon.PFString(drTransaction["gst_type"]) != "")
                        {
                            strXMLToBeSaved.Append("\" gst_type=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["gst_type"]));
                        }

                        if (dtLedgerData.Columns.Contains("gst_rate") && objCommon.PFString(drTransaction["gst_rate"]) != "")
                        {
                            strXMLToBeSaved.Append("\" gst_rate=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["gst_rate"]));
                        }

                        if (dtLedgerData.Columns.Contains("usage_mbr_flag") && objCommon.PFString(drTransaction["usage_mbr_flag"]) != "")
                        {
                            strXMLToBeSaved.Append("\" usage_mbr_flag=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["usage_mbr_flag"]));
                        }

                        if (dtLedgerData.Columns.Contains("ledger_flag") && objCommon.PFString(drTransaction["ledger_flag"]) != "")
                        {
                            strXMLToBeSaved.Append("\" ledger_flag=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["ledger_flag"]));
                        }

                        if (dtLedgerData.Columns.Contains("gl_code") && objCommon.PFString(drTransaction["gl_code"]) != "")
                        {
                            strXMLToBeSaved.Append("\" gl_code=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["gl_code"]));
                        }

                        if (dtLedgerData.Columns.Contains("charge_description") && objCommon.PFString(drTransaction["charge_description"]) != "")
                        {
                            strXMLToBeSaved.Append("\" charge_description=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["charge_description"]));
                        }

                        strXMLToBeSaved.Append("\" /> ");
                        strXMLToBeSaved.Append(Environment.NewLine);
                    }

                }


                // Account-detail section, ART only: property_id, trans_seq_no, account_id and
                // confirmation_no are always written and must exist, and the remaining attributes
                // are added case by case below.
                if (LsType == "ART" && dtAccountDetailsData != null)
                {
                    foreach (DataRow drTransaction in dtAccountDetailsData.Rows)
                    {

                        strXMLToBeSaved.Append("<AccountDetails");

                        strXMLToBeSaved.Append(" property_id=\"");
                        strXMLToBeSaved.Append(objCommon.PFString(drTransaction["property_id"]));

                        strXMLToBeSaved.Append("\" trans_seq_no=\"");
                        strXMLToBeSaved.Append(objCommon.PFString(drTransaction["trans_seq_no"]));

                        strXMLToBeSaved.Append("\" account_id=\"");
                        strXMLToBeSaved.Append(objCommon.PFString(drTransaction["account_id"]));

                        strXMLToBeSaved.Append("\" confirmation_no=\"");
                        strXMLToBeSaved.Append(objCommon.PFString(drTransaction["confirmation_no"]));

                        // crs_confirmation_no and other_ref_no are written whenever their columns
                        // exist, even if blank; the attributes after them are written only when
                        // non-empty.
                        if (dtAccountDetailsData.Columns.Contains("crs_confirmation_no"))
                        {
                            strXMLToBeSaved.Append("\" crs_confirmation_no=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["crs_confirmation_no"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("other_ref_no"))
                        {
                            strXMLToBeSaved.Append("\" other_ref_no=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["other_ref_no"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("name_last") && objCommon.PFString(drTransaction["name_last"]) != "")
                        {
                            strXMLToBeSaved.Append("\" name_last=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["name_last"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("name_first") && objCommon.PFString(drTransaction["name_first"]) != "")
                        {
                            strXMLToBeSaved.Append("\" name_first=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["name_first"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("title") && objCommon.PFString(drTransaction["title"]) != "")
                        {
                            strXMLToBeSaved.Append("\" title=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["title"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("date_arrive") && objCommon.PFString(drTransaction["date_arrive"]) != "")
                        {
                            strXMLToBeSaved.Append("\" date_arrive=\"");
                            strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["date_arrive"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("date_depart") && objCommon.PFString(drTransaction["date_depart"]) != "")
                        {
                            strXMLToBeSaved.Append("\" date_depart=\"");
                            strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["date_depart"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("time_arrive") && objCommon.PFString(drTransaction["time_arrive"]) != "")
                        {
                            strXMLToBeSaved.Append("\" time_arrive=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["time_arrive"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("time_depart") && objCommon.PFString(drTransaction["time_depart"]) != "")
                        {
                            strXMLToBeSaved.Append("\" time_depart=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["time_depart"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("adult") && objCommon.PFString(drTransaction["adult"]) != "")
                        {
                            strXMLToBeSaved.Append("\" adult=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["adult"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("youth") && objCommon.PFString(drTransaction["youth"]) != "")
                        {
                            strXMLToBeSaved.Append("\" youth=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["youth"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("child") && objCommon.PFString(drTransaction["child"]) != "")
                        {
                            strXMLToBeSaved.Append("\" child=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["child"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("firm_name") && objCommon.PFString(drTransaction["firm_name"]) != "")
                        {
                            strXMLToBeSaved.Append("\" firm_name=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["firm_name"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("room_type") && objCommon.PFString(drTransaction["room_type"]) != "")
                        {
                            strXMLToBeSaved.Append("\" room_type=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["room_type"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("room_no") && objCommon.PFString(drTransaction["room_no"]) != "")
                        {
                            strXMLToBeSaved.Append("\" room_no=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["room_no"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("manual_rate") && objCommon.PFString(drTransaction["manual_rate"]) != "")
                        {
                            strXMLToBeSaved.Append("\" manual_rate=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["manual_rate"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("guest_rate") && objCommon.PFString(drTransaction["guest_rate"]) != "")
                        {
                            strXMLToBeSaved.Append("\" guest_rate=\"");
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["guest_rate"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("market_segment") && objCommon.PFString(drTransaction["market_segment"]) != "")
                        {
                            strXMLToBeSaved.Append("\" market_segment=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["market_segment"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("business_source") && objCommon.PFString(drTransaction["business_source"]) != "")
                        {
                            strXMLToBeSaved.Append("\" business_source=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["business_source"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("address_1") && objCommon.PFString(drTransaction["address_1"]) != "")
                        {
                            strXMLToBeSaved.Append("\" address_1=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["address_1"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("address_2") && objCommon.PFString(drTransaction["address_2"]) != "")
                        {
                            strXMLToBeSaved.Append("\" address_2=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["address_2"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("address_3") && objCommon.PFString(drTransaction["address_3"]) != "")
                        {
                            strXMLToBeSaved.Append("\" address_3=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["address_3"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("city") && objCommon.PFString(drTransaction["city"]) != "")
                        {
                            strXMLToBeSaved.Append("\" city=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["city"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("state") && objCommon.PFString(drTransaction["state"]) != "")
                        {
                            strXMLToBeSaved.Append("\" state=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["state"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("zip") && objCommon.PFString(drTransaction["zip"]) != "")
                        {
                            strXMLToBeSaved.Append("\" zip=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["zip"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("country") && objCommon.PFString(drTransaction["country"]) != "")
                        {
                            strXMLToBeSaved.Append("\" country=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["country"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("billing_instructions") && objCommon.PFString(drTransaction["billing_instructions"]) != "")
                        {
                            strXMLToBeSaved.Append("\" billing_instructions=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["billing_instructions"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("bill_to") && objCommon.PFString(drTransaction["bill_to"]) != "")
                        {
                            strXMLToBeSaved.Append("\" bill_to=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["bill_to"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("bill_address_1") && objCommon.PFString(drTransaction["bill_address_1"]) != "")
                        {
                            strXMLToBeSaved.Append("\" bill_address_1=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["bill_address_1"]));
                        }


                        if (dtAccountDetailsData.Columns.Contains("bill_address_2") && objCommon.PFString(drTransaction["bill_address_2"]) != "")
                        {
                            strXMLToBeSaved.Append("\" bill_address_2=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["bill_address_2"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("bill_address_3") && objCommon.PFString(drTransaction["bill_address_3"]) != "")
                        {
                            strXMLToBeSaved.Append("\" bill_address_3=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["bill_address_3"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("bill_city") && objCommon.PFString(drTransaction["bill_city"]) != "")
                        {
                            strXMLToBeSaved.Append("\" bill_city=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["bill_city"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("bill_state") && objCommon.PFString(drTransaction["bill_state"]) != "")
                        {
                            strXMLToBeSaved.Append("\" bill_state=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["bill_state"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("bill_zip") && objCommon.PFString(drTransaction["bill_zip"]) != "")
                        {
                            strXMLToBeSaved.Append("\" bill_zip=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["bill_zip"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("bill_country") && objCommon.PFString(drTransaction["bill_country"]) != "")
                        {
                            strXMLToBeSaved.Append("\" bill_country=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["bill_country"]));
                        }

                        if (dtAccountDetailsData.Columns.Contains("vat_number") && objCommon.PFString(drTransaction["vat_number"]) != "")
                        {
                            strXMLToBeSaved.Append("\" vat_number=\"");
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["vat_number"]));
                        }

                        strXMLToBeSaved.Append("\" /> ");
                        strXMLToBeSaved.Append(Environment.NewLine);
                    }

                }
                // Statistical section, FOG only: property_id, start_date and end_date are required
                // columns, outlet_id falls back to the property id as in the Details rows, and the
                // remaining attributes are written empty when their columns are missing.
                if (LsType == "FOG" && dtStatistcalData != null)
                {
                    foreach (DataRow drTransaction in dtStatistcalData.Rows)
                    {
                        strXMLToBeSaved.Append("<Statistical");
                        strXMLToBeSaved.Append(" property_id=\"");
                        strXMLToBeSaved.Append(objCommon.PFString(drTransaction["property_id"]));
                        strXMLToBeSaved.Append("\"  outlet_id=\"");
                        if (dtStatistcalData.Columns.Contains("outlet_id"))
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["outlet_id"]));
                        else
                            strXMLToBeSaved.Append(strPropertyID);
                        // The source id comes from the method argument, as in the FOG Details
                        // rows, not from the row.
                        strXMLToBeSaved.Append("\"  source_id=\"" + strSourceID + "");
                        strXMLToBeSaved.Append("\"  start_date=\"");
                        strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["start_date"]));
                        strXMLToBeSaved.Append("\"  end_date=\"");
                        strXMLToBeSaved.Append(objCommon.PFDBDateFormat(drTransaction["end_date"]));
                        strXMLToBeSaved.Append("\"  stat_code=\"");
                        if (dtStatistcalData.Columns.Contains("stat_code"))
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["stat_code"]));
                        strXMLToBeSaved.Append("\"  fo_stat_code=\"");
                        if (dtStatistcalData.Columns.Contains("fo_stat_code"))
                            strXMLToBeSaved.Append(objCommon.ReplaceSpecialCharValue(drTransaction["fo_stat_code"]));
                        strXMLToBeSaved.Append("\"  stat_value=\"");
                        if (dtStatistcalData.Columns.Contains("stat_value"))
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["stat_value"]));
                        strXMLToBeSaved.Append("\"  actual_this_month=\"");
                        if (dtStatistcalData.Columns.Contains("actual_this_month"))
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["actual_this_month"]));
                        strXMLToBeSaved.Append("\"  stat_flag=\"");
                        if (dtStatistcalData.Columns.Contains("stat_flag"))
                            strXMLToBeSaved.Append(objCommon.PFString(drTransaction["stat_flag"]));
                        strXMLToBeSaved.Append("\" /> ");
                        strXMLToBeSaved.Append(Environment.NewLine);
                    }
                }




                // The closing tags come in reverse order of the header's Project, Form and Type
                // openings, which completes the document sent to the procedure as one string.
                strXMLToBeSaved.Append("</Type>");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("</Form>");
                strXMLToBeSaved.Append(Environment.NewLine);
                strXMLToBeSaved.Append("</Project>");
                strXMLToBeSaved.Append(Environment.NewLine);

                // prepare for input parameters
                objInputParam = new object[8];
                objParamValues = new object[objInputParam.Length];
                objParamTypes = new object[objInputParam.Length];

                strSqlQuery = "sprocdb..if01q_fo_save";

                objInputParam[0] = "@xmldata";
                // The whole document built above is the @xmldata value; nothing is written to disk
                // here, and LsXMLFileName travels only as the @file_name parameter.
                objParamValues[0] = strXMLToBeSaved.ToString();
                objParamTypes[0] = "NText";

                objInputParam[1] = "@module";
                objParamValues[1] = strCode;
                objParamTypes[1] = "NVarChar";

                objInputParam[2] = "@fo_if_installed";
                // @fo_if_installed Y and @pos_if_installed N are fixed for every import type.
                objParamValues[2] = "Y";
                objParamTypes[2] = "NVarChar";

                objInputParam[3] = "@pos_if_installed";
                objParamValues[3] = "N";
                objParamTypes[3] = "NVarChar";

                // The derived name, for example FA_<date>_P01.xml for a GL import from source FA,
                // is passed alongside the data.
                objInputParam[4] = "@file_name";
                objParamValues[4] = LsXMLFileName;
                objParamTypes[4] = "NVarChar";
                
                objInputParam[5] = "@property_id";
                objParamValues[5] = strPropertyID;
                objParamTypes[5] = "NVarChar";

                objInputParam[6] = "@source_id";
                objParamValues[6] = strSourceID;
                objParamTypes[6] = "NVarChar";

                objInputParam[7] = "@status_msg";
                objParamValues[7] = "";
                objParamTypes[7] = "NVarChar";

                // Logging uses AAR even for the GL import, unlike the inquiries, which use AGL.
                if (Initialize_Log(objCommon.LogParameters(strPropertyID, "AAR"), "AAR", "ImportTransaction()") == true)
                {
                    dstrRecords = GobjCommon.FetchData(GobjDBActivity, strSqlQuery, objInputParam, objParamValues, objParamTypes, ref strMessage);

                    // On success no table is renamed; the DataSet FetchData returned goes to
                    // GetResults as it is.
                    if (strMessage.IndexOf("true") == 0)
                    {
                        blnError = false;
                        strMessage = "";
                    }
                    else
                    {
                        // Error text is cleaned in order: the false| prefix is dropped, error416
                        // becomes No Record Found., and ~ becomes a space. For example,
                        // false|error416~row 3 becomes No Record Found. row 3.
                        strMessage = strMessage.Replace("false|", "");
                        strMessage = strMessage.Replace("error416", "No Record Found.");
                        strMessage = strMessage.Replace("~", " ");

                        // A bare false has no | after it, so it survives the replacements and is
                        // cleared here before the generic fallback applies.
                        if (strMessage == "false")
                        {
                            strMessage = "";
                        }

                        if (strMessage == "")
                        {
                            strMessage = "Error:Insert/update failed";
                        }
                        blnError = true;
                    }
                }
                else
                {
                    strMessage = "Error:Database connective";
                    blnError = true;

                }
            }

        }
        catch (Exception ex)
        {

            strMessage = "Error:" + ex.Message;
            blnError = true;

        }
        finally
        {
            //release the objects
            strSqlQuery = null;
            objInputParam = null;
            objParamValues = null;
            objParamTypes = null;

        }
        //update output xml
        XmlDocument docOutput = new XmlDocument();
        // As in the other imports, the response carries the flag, the cleaned message and whatever
        // FetchData returned.
        docOutput = objCommon.GetResults(blnError, strMessage, 0, dstrRecords);

        objCommon = null;

        return docOutput;
    }

    /// <summary>
    /// Produces a member statement for a range of AR accounts from ar34r_00_w, returning the first
    /// result table as header and the second as transaction. The host id, business date, source id
    /// and report type come from the caller, while three display flags are fixed.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument GetMemberStatement(string strARAccountID, string strARAccountIDto, DateTime dtDateFrom, DateTime dtDateTo, string strPropertyID, string strHostid, DateTime dtDateBusiness, string strSource_id,string strRdlType)
    {

        /*
        Web Service for Getting AR Member Statement
        Param In     : strARAccountID,strARAccountIDto,dtDateFrom,dtDateTo
        Return Value : Result XML
        */
        DataSet dstrRecords = null;
        string strMessage = null;
        string strSqlQuery = null;
        object[] objInputParam;
        object[] objParamValues;
        object[] objParamTypes;
        clsCommon objCommon = null;
        Boolean blnError = false;


        try
        {
            //prepare DB

            objCommon = new clsCommon();

            dstrRecords = new DataSet();

            // ARMEME is the function code checked for member statements, both here and in the
            // e-invoice variant.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ARMEME", ref strMessage))
            {

                blnError = true;
            }

            else if (String.IsNullOrEmpty(strARAccountID))
            {

                strMessage = "Error:Please provide the AR Account Id from";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strARAccountIDto))
            {

                // Both ends of the account range are required and are reported separately, the
                // from end first.
                strMessage = "Error:Please provide the AR Account Id To";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strPropertyID))
            {

                strMessage = "Error:Please provide the Property Id";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(dtDateFrom.ToString()))
            {

                strMessage = "Error:Please provide the Date from";
                blnError = true;
            }
            else if (String.IsNullOrEmpty(dtDateTo.ToString()))
            {

                strMessage = "Error:Please provide the Date to";
                blnError = true;
            }
            if (blnError == false)
            {

                // prepare for input parameters
                objInputParam = new object[12];
                objParamValues = new object[objInputParam.Length];
                objParamTypes = new object[objInputParam.Length];

                strSqlQuery = "sprocdb..ar34r_00_w";

                // Unlike GetStatementOfAccount, the two ends of the range come from different
                // arguments, so several accounts can be covered.
                objInputParam[0] = "@ar_id_from";
                objParamValues[0] = strARAccountID; // parameter values
                objParamTypes[0] = "char"; // data type of parameter values

                objInputParam[1] = "@ar_id_to";
                objParamValues[1] = strARAccountIDto; // parameter values
                objParamTypes[1] = "char"; // data type of parameter values

                objInputParam[2] = "@start_date";
                objParamValues[2] = objCommon.PFDBDateFormat(dtDateFrom); // parameter values
                objParamTypes[2] = "datetime"; // data type of parameter values

                objInputParam[3] = "@end_date";
                objParamValues[3] = objCommon.PFDBDateFormat(dtDateTo); // parameter values
                objParamTypes[3] = "datetime"; // data type of parameter values

                objInputParam[4] = "@ws_show_all";
                // @ws_show_all N, @show_unsettled N and @show_setl_dtls Y are fixed, and the
                // caller cannot change them.
                objParamValues[4] = "N"; // parameter values
                objParamTypes[4] = "char"; // data type of parameter values

                objInputParam[5] = "@hostid";
                // The host id and report type are passed through without checks; null values reach
                // FetchData unchanged.
                objParamValues[5] = strHostid; // parameter values
                objParamTypes[5] = "char"; // data type of parameter values

                objInputParam[6] = "@show_unsettled";
                objParamValues[6] = "N"; // parameter values
                objParamTypes[6] = "char"; // data type of parameter values

                objInputParam[7] = "@show_setl_dtls";
                objParamValues[7] = "Y"; // parameter values
                objParamTypes[7] = "char"; // data type of parameter values

                objInputParam[8] = "@date_business";
                // The business date is formatted through PFDBDateFormat, like the two range dates.
                objParamValues[8] = objCommon.PFDBDateFormat(dtDateBusiness); // parameter values
                objParamTypes[8] = "datetime"; // data type of parameter values

                objInputParam[9] = "@property_id";
                objParamValues[9] = strPropertyID; // parameter values
                objParamTypes[9] = "char"; // data type of parameter values


                objInputParam[10] = "@source_id";
                objParamValues[10] = strSource_id; // parameter values
                objParamTypes[10] = "char"; // data type of parameter values

                objInputParam[11] = "@rdl_type";
                objParamValues[11] = strRdlType; // parameter values
                objParamTypes[11] = "char"; // data type of parameter values

                if (Initialize_Log(objCommon.LogParameters(strPropertyID, "AAR"), "AAR", "GetMemberStatement()") == true)
                {

                    dstrRecords = GobjCommon.FetchData(GobjDBActivity, strSqlQuery, objInputParam, objParamValues, objParamTypes, ref strMessage);

                    if (strMessage.IndexOf("true") == 0)
                    {

                        // The header table is examined first: an empty one sets the flag and No
                        // record found.
                        if (dstrRecords.Tables[0].Rows.Count > 0)
                        {

                            dstrRecords.Tables[0].TableName = "header";
                            dstrRecords.AcceptChanges();

                            //clean up component
                            blnError = false;
                            strMessage = "";


                        }
                        else
                        {

                            strMessage = "Error:No record found";
                            blnError = true;
                        }

                        // The second table is examined whether or not the header was empty, and
                        // rows in it clear any error set above; for example, an empty header with
                        // five transaction rows is returned as success. A result with only one
                        // table makes Tables[1] throw, which the catch reports as Error: with the
                        // exception text.
                        if (dstrRecords.Tables[1].Rows.Count > 0)
                        {

                            // The second table is renamed only when it has rows; otherwise it
                            // keeps the name FetchData gave it.
                            dstrRecords.Tables[1].TableName = "transaction";
                            dstrRecords.AcceptChanges();

                            //clean up component
                            blnError = false;
                            strMessage = "";

                        }
                    }
                    else
                    {

                        // A failed status is handled as in the other reads: a bare false becomes
                        // No record found.
                        if (strMessage == "false")
                        {

                            strMessage = "";

                        }

                        if (strMessage == "")
                        {

                            strMessage = "Error:No record found";

                        }
                        blnError = true;
                    }
                }
                else
                {
                    strMessage = "Error:Database connective";
                    blnError = true;

                }
            }

        }
        catch (Exception ex)
        {

            strMessage = "Error:" + ex.Message;
            blnError = true;

        }
        finally
        {
            //release the objects
            strSqlQuery = null;
            objInputParam = null;
            objParamValues = null;
            objParamTypes = null;

        }

        //update output xml
        XmlDocument docOutput = new XmlDocument();
        // The response may carry both the header and transaction tables, or only one of them
        // renamed.
        docOutput = objCommon.GetResults(blnError, strMessage, 0, dstrRecords);

        objCommon = null;

        return docOutput;
    }

    /// <summary>
    /// Runs the same statement query as GetMemberStatement, with the same twelve parameters,
    /// credential function code ARMEME, log label and header/transaction table handling.
    /// </summary>
    [WebMethod]
    [SoapHeader("Credentials")]
    public XmlDocument GetMemberStatementEinvoice(string strARAccountID, string strARAccountIDto, DateTime dtDateFrom, DateTime dtDateTo, string strPropertyID, string strHostid, DateTime dtDateBusiness, string strSource_id, string strRdlType,string streinvoiceflag)
    {

        /*
        Web Service for Getting AR Member Statement
        Param In     : strARAccountID,strARAccountIDto,dtDateFrom,dtDateTo
        Return Value : Result XML
        */
        DataSet dstrRecords = null;
        string strMessage = null;
        string strSqlQuery = null;
        object[] objInputParam;
        object[] objParamValues;
        object[] objParamTypes;
        clsCommon objCommon = null;
        Boolean blnError = false;


        try
        {
            //prepare DB

            objCommon = new clsCommon();

            dstrRecords = new DataSet();

            // The same credential and argument checks as GetMemberStatement, in the same order.
            if (!CheckCredentials(Credentials, strPropertyID, "IF50", "ARMEME", ref strMessage))
            {

                blnError = true;
            }

            else if (String.IsNullOrEmpty(strARAccountID))
            {

                strMessage = "Error:Please provide the AR Account Id from";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strARAccountIDto))
            {

                strMessage = "Error:Please provide the AR Account Id To";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(strPropertyID))
            {

                strMessage = "Error:Please provide the Property Id";
                blnError = true;

            }
            else if (String.IsNullOrEmpty(dtDateFrom.ToString()))
            {

                strMessage = "Error:Please provide the Date from";
                blnError = true;
            }
            else if (String.IsNullOrEmpty(dtDateTo.ToString()))
            {

                strMessage = "Error:Please provide the Date to";
                blnError = true;
            }
            if (blnError == false)
            {

                // prepare for input parameters
                objInputParam = new object[12];
                objParamValues = new object[objInputParam.Length];
                objParamTypes = new object[objInputParam.Length];

                // The same procedure and parameter layout as GetMemberStatement, so changes to one
                // list need matching changes in the other.
                strSqlQuery = "sprocdb..ar34r_00_w";

                objInputParam[0] = "@ar_id_from";
                objParamValues[0] = strARAccountID; // parameter values
                objParamTypes[0] = "char"; // data type of parameter values

                objInputParam[1] = "@ar_id_to";
                objParamValues[1] = strARAccountIDto; // parameter values
                objParamTypes[1] = "char"; // data type of parameter values

                objInputParam[2] = "@start_date";
                objParamValues[2] = objCommon.PFDBDateFormat(dtDateFrom); // parameter values
                objParamTypes[2] = "datetime"; // data type of parameter values

                objInputParam[3] = "@end_date";
                objParamValues[3] = objCommon.PFDBDateFormat(dtDateTo); // parameter values
                objParamTypes[3] = "datetime"; // data type of parameter values

                objInputParam[4] = "@ws_show_all";
                objParamValues[4] = "N"; // parameter values
                objParamTypes[4] = "char"; // data type of parameter values

                objInputParam[5] = "@hostid";
                objParamValues[5] = strHostid; // parameter values
                objParamTypes[5] = "char"; // data type of parameter values

                objInputParam[6] = "@show_unsettled";
                objParamValues[6] = "N"; // parameter values
                objParamTypes[6] = "char"; // data type of parameter values

                objInputParam[7] = "@show_setl_dtls";
                objParamValues[7] = "Y"; // parameter values
                objParamTypes[7] = "char"; // data type of parameter values

                objInputParam[8] = "@date_business";
                objParamValues[8] = objCommon.PFDBDateFormat(dtDateBusiness); // parameter values
                objParamTypes[8] = "datetime"; // data type of parameter values

                objInputParam[9] = "@property_id";
                objParamValues[9] = strPropertyID; // parameter values
                objParamTypes[9] = "char"; // data type of parameter values


                objInputParam[10] = "@source_id";
                objParamValues[10] = strSource_id; // parameter values
                objParamTypes[10] = "char"; // data type of parameter values

                objInputParam[11] = "@rdl_type";
                objParamValues[11] = strRdlType; // parameter values
                objParamTypes[11] = "char"; // data type of parameter values

                if (Initialize_Log(objCommon.LogParameters(strPropertyID, "AAR"), "AAR", "GetMemberStatement()") == true)
                {

                    dstrRecords = GobjCommon.FetchData(GobjDBActivity, strSqlQuery, objInputParam, objParamValues, objParamTypes, ref strMessage);

                    if (strMessage.IndexOf("true") == 0)
                    {

                        // The header table decides the initial outcome, exactly as in
                        // GetMemberStatement.
                        if (dstrRecords.Tables[0].Rows.Count > 0)
                        {

                            dstrRecords.Tables[0].TableName = "header";
                            dstrRecords.AcceptChanges();

                            //clean up component
                            blnError = false;
                            strMessage = "";


                        }
                        else
                        {

                            strMessage = "Error:No record found";
                            blnError = true;
                        }

                        // Rows in the second table clear an error set for an empty header, and a
                        // single-table result throws here and is reported through the catch.
                        if (dstrRecords.Tables[1].Rows.Count > 0)
                        {

                            dstrRecords.Tables[1].TableName = "transaction";
                            dstrRecords.AcceptChanges();

                            //clean up component
                            blnError = false;
                            strMessage = "";

                        }
                    }
                    else
                    {

                        if (strMessage == "false")
                        {

                            strMessage = "";

                        }

                        if (strMessage == "")
                        {

                            strMessage = "Error:No record found";

                        }
                        blnError = true;
                    }
                }
                else
                {
                    strMessage = "Error:Database connective";
                    blnError = true;

                }
            }

        }
        catch (Exception ex)
        {

            strMessage = "Error:" + ex.Message;
            blnError = true;

        }
        finally
        {
            //release the objects
            strSqlQuery = null;
            objInputParam = null;
            objParamValues = null;
            objParamTypes = null;

        }

        //update output xml
        XmlDocument docOutput = new XmlDocument();
        // The response is built from the same flag, message and renamed tables as the
        // non-e-invoice statement.
        docOutput = objCommon.GetResults(blnError, strMessage, 0, dstrRecords);

        objCommon = null;

        return docOutput;
    }
}
