/*
 * Exposes SOAP web methods that each call one stored procedure in backprocdb and wrap the outcome
 * in an XmlDocument. Every method follows the same path. CheckCredentials receives the Credentials
 * header, a property ID and a fixed pair of codes. String arguments are validated, and an optional
 * XML payload is parsed with DataSet.ReadXml and sometimes rebuilt as a Table/Row string. Three
 * parallel arrays of parameter names, values and SQL type names are filled, Initialize_Log must
 * return true, and the inherited GobjCommon.FetchData runs the procedure. The ref message it fills
 * decides success by starting with "true", and clsCommon.GetResults turns the error flag, message
 * and DataSet into the document returned.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Marks the class as an ASMX web service under the given XML namespace. The binding attribute
/// declares WS-I Basic Profile 1.1 conformance, which limits how the methods below can be described
/// in the generated WSDL.
/// </summary>
[WebService(Namespace = "http://dalretro.example/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class FNBService : WIFServiceBase
    {        public FNBService()
        {
        }
        /// <summary>
        /// Lets code that creates the service object directly, rather than through a SOAP request,
        /// supply the credentials that the web methods otherwise receive from the SOAP header bound
        /// to Credentials.
        /// </summary>
        public FNBService(UserCredentials LobjCredentials)
        {
            // Credentials, CheckCredentials, Initialize_Log, GobjCommon and GobjDBActivity are not
            // declared in this class, so they come from the WIFServiceBase base and are shared by
            // every method below.
            Credentials = LobjCredentials;
        }
        /// <summary>
        /// SoapHeader("Credentials") makes the ASMX runtime deserialize the incoming header into
        /// the Credentials member before the body runs, so CheckCredentials sees the caller's
        /// header. This method sends sales XML to fb15q_Save_new and returns only the procedure's
        /// last result table, renamed master. Validation is an else-if chain, so only the first
        /// failing check is reported. strUserID and strCaller are forwarded without any check.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument ProcessBOM(string strSalesDataXML, string strPropertyID, string strUserID, string strCaller)
        {
            // It stays null only if creating clsCommon throws. Otherwise it is replaced by an
            // empty DataSet, so GetResults receives an empty set whenever validation fails before
            // any database call.
            DataSet LdstResult = null;
            // Carries the failure reason written by CheckCredentials and the status string written
            // by FetchData, both through ref arguments. Whatever it holds at the end is the
            // message GetResults reports.
            string LstrErrorMsg=null;
            string lstrSPName=null;
            // This is the error gate. Once it is true, every later stage is skipped, and it is the
            // flag GetResults receives.
            bool LblnErrs=false;
            // These three arrays run in parallel. Slot i of each holds the name, value and SQL
            // type name of one procedure parameter, so all three must have the same length and
            // matching indexes.
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            // The clsCommon instance supplies the XML helpers and GetResults. It is used after the
            // try/catch too, so it must have been created before anything can fail.
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBDPLI",ref LstrErrorMsg)) 
                {
                    // CheckCredentials has already written its reason into LstrErrorMsg through
                    // the ref argument, so only the flag is set here.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strSalesDataXML))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                // The payload is parsed only after every argument check has passed. Text that is
                // not well-formed makes ReadXml throw an XmlException, and the catch below turns
                // it into "Error:" plus the parser message.
                if (!LblnErrs)
                {                    
                    // The cleaned string replaces the argument, so both the parse below and the
                    // stored procedure work on it rather than on the caller's raw text.
                    strSalesDataXML = LobjCommon.RemoveXMLVersionTag(strSalesDataXML);
                    DataSet ldstXmlData = new DataSet();
                    ldstXmlData.ReadXml(new StringReader(strSalesDataXML));
                    // Zero tables means ReadXml found nothing it could map to rows, so there is
                    // nothing to send.
                    if (ldstXmlData.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ldstXmlData.Tables[0].Rows.Count == 0)
                    {
                        // A document whose first inferred table has no rows is rejected before any
                        // database call is made.
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    else if (ldstXmlData.DataSetName != "Table")
                    {
                        // A DataSet that ReadXml names Table is passed on as already shaped. Any
                        // other document is rebuilt as <Table><Row>…</Row></Table> from the first
                        // inferred table only, so any further tables ReadXml found are left out of
                        // what the procedure receives.
                        StringBuilder sb = new StringBuilder();
                        // This row counter is written as the rowid item of each row. It starts at
                        // 1, so three input rows are numbered 1, 2 and 3 in document order.
                        long lRowId = 1;
                        sb.Append("<Table>");
                        foreach (DataRow dr in ldstXmlData.Tables[0].Rows)
                        {
                            sb.Append("<Row>");
                            foreach (DataColumn dc in ldstXmlData.Tables[0].Columns)
                            {
                                // Columns are emitted in the order of Tables[0].Columns. PFString
                                // turns each cell object into the string that SetXMLAttributes
                                // writes under the column's name.
                                sb.Append(LobjCommon.SetXMLAttributes(dc.ColumnName, LobjCommon.PFString(dr[dc.ColumnName]), true, true));
                            }
                            // lRowId++ writes the current number before incrementing. The rowid
                            // entry is added after the row's own columns and uses different flag
                            // arguments from the column values.
                            sb.Append(LobjCommon.SetXMLAttributes("rowid", Convert.ToString(lRowId++), false, true));
                            sb.Append("</Row>");
                        }
                        sb.Append("</Table>");
                        // From here on, the procedure receives the rebuilt string instead of the
                        // caller's XML.
                        strSalesDataXML = sb.ToString();
                        sb = null;
                    }
                    // The parsed DataSet served only to inspect and rebuild the payload. Nothing
                    // from it is sent apart from the string.
                    ldstXmlData = null;
                }
                if (!LblnErrs)
                {
                    // There are six parameters for fb15q_Save_new. The slots are filled out of
                    // order (0, 1, 4, 2, 3, 5). The index, not the order of assignment, fixes each
                    // parameter's position in the arrays FetchData reads.
                    LobjParams = new object[6];
                    LobjParamValues = new object[6];
                    LobjParamTypes = new object[6];

                    lstrSPName = "backprocdb..fb15q_Save_new";

                    // The payload goes out with SQL type ntext. This is the same convention every
                    // XML-carrying method in this class uses.
                    LobjParams[0] = "@xmlsalesdata";
                    LobjParamValues[0] = strSalesDataXML;
                    LobjParamTypes[0] = "ntext";

                    LobjParams[1] = "@property_id";
                    LobjParamValues[1] = strPropertyID;
                    LobjParamTypes[1] = "char";
                    // The user ID sits at slot 4 even though it is assigned before the status
                    // slots, which keeps @status and @return_code at indexes 2 and 3.
                    LobjParams[4] = "@user_id";
                    LobjParamValues[4] = strUserID;
                    LobjParamTypes[4] = "char";

                    // @status and @return_code are seeded with empty strings. After the call this
                    // method reads only LstrErrorMsg, never these array slots.
                    LobjParams[2] = "@status";
                    LobjParamValues[2] = "";
                    LobjParamTypes[2] = "varchar";
                    
                    LobjParams[3] = "@return_code";
                    LobjParamValues[3] = "";
                    LobjParamTypes[3] = "varchar";
                    // strCaller is forwarded as given, so a null or empty caller reaches the
                    // procedure unchanged.
                    LobjParams[5] = "@call_from";
                    LobjParamValues[5] = strCaller;
                    LobjParamTypes[5] = "char";


                    // Initialize_Log must return true before FetchData runs. It receives
                    // LogParameters built from the property ID and the tag FNB, plus this method's
                    // label. A false return skips the database call and reports "Error:Database
                    // connective".
                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID,"FNB"), "FNB", "ProcessBOM()"))
                    {
                        // FetchData writes a status string into LstrErrorMsg and returns the
                        // procedure's result sets. The check below decides success from that
                        // string alone.
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        // IndexOf(...) == 0 tests that the status begins with "true". For example,
                        // "true|saved" passes, while "saved true" does not.
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            // Only the last result set is kept. Copy() is needed because a
                            // DataTable that already belongs to one DataSet cannot be added to
                            // another. If FetchData returned no tables, the index is -1, the
                            // indexer throws, and the catch reports it.
                            DataTable dtResult = LdstResult.Tables[LdstResult.Tables.Count - 1].Copy();
                            dtResult.TableName = "master";
                            // The new DataSet holds just the copied table under the name master.
                            // For example, three result sets become one table called master that
                            // holds the third set's rows.
                            LdstResult = new DataSet();
                            LdstResult.Tables.Add(dtResult); 
                            LblnErrs = false;
                            // A success is reported with an empty message.
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // Failure text is cleaned in two steps: every "false" is removed, then
                            // every pipe becomes a space. For example, "false|Error:Duplicate"
                            // becomes "|Error:Duplicate" and then " Error:Duplicate". Replace also
                            // removes "false" wherever it occurs inside the procedure's own
                            // wording.
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            // Only a status that empties completely gets the generic message. A
                            // bare "false" becomes "" and takes the fallback, while "false|"
                            // becomes a single space and is returned as it is.
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        // A false return from Initialize_Log is reported with this fixed text, and
                        // no procedure call is attempted.
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }
                    
                }
                

            }
            catch (Exception ex)
            {
                // Exceptions from parsing, rebuilding or the database call are folded into the
                // same error shape, so these failures reach the caller as an XmlDocument rather
                // than a SOAP fault.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                // The finally block only clears local references. It runs on both the success and
                // the exception path, before the result document is built.
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            // GetResults receives the error flag, the message, a zero and the DataSet, and its
            // document is what the caller gets. After a validation failure that DataSet is the
            // empty one created at the start.
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }

        
        /// <summary>
        /// Sends seven individual arguments, with no XML, to ivcreate_dept_link. Every argument is
        /// required. Because the checks form an else-if chain after the credential check, the first
        /// empty argument in parameter order decides the message. The DataSet FetchData returns
        /// goes to GetResults unchanged on success.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument CreateDeptLink(string strrest_code, string strrest_description, string strfbt_flag, string strPropertyID, string strUserID, string strmode, string strcall_from)
        {
            // Stays an empty DataSet unless FetchData runs, so a validation failure reports no
            // rows.
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBDPLI", ref LstrErrorMsg))
                {
                    // Passes the same pair of codes to CheckCredentials as ProcessBOM, so both
                    // methods ask for the same permission.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strrest_code))
                {
                    LstrErrorMsg = "Error:Please provide valid retaurant code";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strrest_description))
                {
                    LstrErrorMsg = "Error:Please provide the Restaurant name";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strfbt_flag))
                {
                    // The message lists F/B/T/O, but only emptiness is checked. Any other value is
                    // forwarded for the procedure to accept or reject.
                    LstrErrorMsg = "Error:Please provide the type(F/B/T/O)";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserID))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strmode))
                {
                    // strmode is required here, unlike in CreateUpdateRecipeGroup, where a mode is
                    // forwarded without a check.
                    LstrErrorMsg = "Error:Please provide the mode";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strcall_from))
                {
                    LstrErrorMsg = "Error:Please provide the caller";
                    LblnErrs = true;
                }
                if (!LblnErrs)
                {
                    // Eight parameters, filled in index order. Each value is forwarded exactly as
                    // received, without trimming, so surrounding spaces reach the procedure.
                    LobjParams = new object[8];
                    LobjParamValues = new object[8];
                    LobjParamTypes = new object[8];

                    lstrSPName = "backprocdb..ivcreate_dept_link";

                    LobjParams[0] = "@rest_code";
                    LobjParamValues[0] = strrest_code;
                    LobjParamTypes[0] = "char";

                    // The description is typed varchar while the other inputs use char, so it is
                    // the only input not sent as a fixed-length type name.
                    LobjParams[1] = "@rest_description";
                    LobjParamValues[1] = strrest_description;
                    LobjParamTypes[1] = "varchar";

                    LobjParams[2] = "@fbt_flag";
                    LobjParamValues[2] = strfbt_flag;
                    LobjParamTypes[2] = "char";

                    LobjParams[3] = "@property_id";
                    LobjParamValues[3] = strPropertyID;
                    LobjParamTypes[3] = "char";
                    LobjParams[4] = "@user_id";
                    LobjParamValues[4] = strUserID;
                    LobjParamTypes[4] = "char";
                    LobjParams[5] = "@mode";
                    LobjParamValues[5] = strmode;
                    LobjParamTypes[5] = "char";
                   
                    // @error_code is seeded with an empty string. As with the status slots in
                    // ProcessBOM, this method never reads it back.
                    LobjParams[6] = "@error_code";
                    LobjParamValues[6] = "";
                    LobjParamTypes[6] = "varchar";
                    LobjParams[7] = "@call_from";
                    LobjParamValues[7] = strcall_from;
                    LobjParamTypes[7] = "char";


                    // Logged under the label CreateDeptLink(). A false return from Initialize_Log
                    // skips the procedure and reports a fixed message.
                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "FNB"), "FNB", "CreateDeptLink()"))
                    {
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        // Success depends only on the status string beginning with "true". Unlike
                        // ProcessBOM, the DataSet is passed on as returned rather than reduced to
                        // its last table.
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                           
                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // Same cleanup as ProcessBOM. For example, "false|Code exists" becomes
                            // " Code exists", with a leading space where the pipe was.
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }

                }


            }
            catch (Exception ex)
            {
                // If LstrErrorMsg were still null when IndexOf is called, the resulting
                // NullReferenceException would also land here and be reported as "Error:" plus its
                // message.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            // The caller always gets the document GetResults builds from the final flag and
            // message, including for credential failures.
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }


        /// <summary>
        /// Sends one item's identifiers, type, property, user, business date and caller to
        /// iv02q_06_Save. All seven arguments are required and checked in an else-if chain. The
        /// business date travels as text, so this method does no date parsing, and its format is
        /// whatever the caller sent.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument CreateUpdateItem(string stritem_id_pos, string stritem_desc_pos, string strfbt_flag, string strPropertyID, string strUserID, string strdate_business, string strcall_from)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBITMI", ref LstrErrorMsg))
                {
                    // Passes a different second code from the department-link methods, so
                    // permission is checked per operation.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(stritem_id_pos))
                {
                    // The item code is checked first. An empty code is reported even when later
                    // arguments are also empty.
                    LstrErrorMsg = "Error:Please provide valid Item code";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(stritem_desc_pos))
                {
                    LstrErrorMsg = "Error:Please provide the Item name";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strfbt_flag))
                {
                    LstrErrorMsg = "Error:Please provide the type(F/B/T/O)";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserID))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strdate_business))
                {
                    // An empty business date is rejected here, but a non-empty string is never
                    // checked for being a date.
                    LstrErrorMsg = "Error:Please provide the bussiness date";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strcall_from))
                {
                    LstrErrorMsg = "Error:Please provide the caller";
                    LblnErrs = true;
                }
                if (!LblnErrs)
                {
                    // Nine slots in index order. The two seeded status slots sit at 4 and 5,
                    // between the property parameter and the user parameter.
                    LobjParams = new object[9];
                    LobjParamValues = new object[9];
                    LobjParamTypes = new object[9];

                    lstrSPName = "backprocdb..iv02q_06_Save";

                    LobjParams[0] = "@item_id_pos";
                    LobjParamValues[0] = stritem_id_pos;
                    LobjParamTypes[0] = "char";

                    LobjParams[1] = "@item_desc_pos";
                    LobjParamValues[1] = stritem_desc_pos;
                    LobjParamTypes[1] = "char";

                    LobjParams[2] = "@fbt_flag";
                    LobjParamValues[2] = strfbt_flag;
                    LobjParamTypes[2] = "char";

                    // Property and user IDs go to parameters with a _new suffix. The arrays only
                    // carry names, so the names must match the procedure's declared parameters.
                    LobjParams[3] = "@property_id_new";
                    LobjParamValues[3] = strPropertyID;
                    LobjParamTypes[3] = "char";

                    // @status_msg and @return_code are seeded empty and are not read back by this
                    // method.
                    LobjParams[4] = "@status_msg";
                    LobjParamValues[4] = "";
                    LobjParamTypes[4] = "varchar";

                    LobjParams[5] = "@return_code";
                    LobjParamValues[5] = "";
                    LobjParamTypes[5] = "varchar";

                    LobjParams[6] = "@user_id_new";
                    LobjParamValues[6] = strUserID;
                    LobjParamTypes[6] = "char";

                    // The date is forwarded as the caller's string with type char. No DateTime
                    // value is built anywhere in this method.
                    LobjParams[7] = "@date_business_new";
                    LobjParamValues[7] = strdate_business;
                    LobjParamTypes[7] = "char";

                    LobjParams[8] = "@call_from";
                    LobjParamValues[8] = strcall_from;
                    LobjParamTypes[8] = "char";


                    // Logged under CreateUpdateItem(). A false return from Initialize_Log skips
                    // the procedure call.
                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "FNB"), "FNB", "CreateUpdateItem()"))
                    {
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        // A status such as "true" or "true|..." counts as success, and the message
                        // is then cleared.
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            
                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // For example, a bare "false" empties to "" and is replaced with
                            // "Error:Insert/update failed", while "false|Bad date" is returned as
                            // " Bad date".
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }

                }


            }
            catch (Exception ex)
            {
                // Exceptions from FetchData or from the status handling are reported with an
                // "Error:" prefix.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }


        /// <summary>
        /// Sends a POS group's ID, description, type and mode to fb12q_02_Save. Here the property
        /// argument is strproperty_id_pos, and that is the value CheckCredentials, the log and the
        /// procedure receive. strmode is forwarded without a check, so an empty or null mode
        /// reaches the procedure.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument CreateUpdateRecipeGroup(string strpos_group_id, string strpos_group_desc, string strfbt_flag_pos, string strmode, string struser_id_pos, string strproperty_id_pos, string strcall_from)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strproperty_id_pos, "IF50", "FBREGI", ref LstrErrorMsg))
                {
                    // Uses its own second code, so permission for this operation is checked
                    // separately from the other save methods.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strpos_group_id))
                {
                    // The group ID is the first argument checked once credentials pass.
                    LstrErrorMsg = "Error:Please provide valid Pos Group Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strpos_group_desc))
                {
                    LstrErrorMsg = "Error:Please provide valid Pos Group description";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strfbt_flag_pos))
                {
                    LstrErrorMsg = "Error:Please provide the type(F/B/T/O)";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strproperty_id_pos))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(struser_id_pos))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strcall_from))
                {
                    LstrErrorMsg = "Error:Please provide the caller";
                    LblnErrs = true;
                }
                if (!LblnErrs)
                {
                    // Nine slots. Here the two seeded status parameters come first, at 0 and 1,
                    // and the inputs follow, the reverse of the layout in CreateUpdateItem.
                    LobjParams = new object[9];
                    LobjParamValues = new object[9];
                    LobjParamTypes = new object[9];

                    lstrSPName = "backprocdb..fb12q_02_Save";

                    LobjParams[0] = "@status";
                    LobjParamValues[0] = "";
                    LobjParamTypes[0] = "varchar";

                    LobjParams[1] = "@return_code";
                    LobjParamValues[1] = "";
                    LobjParamTypes[1] = "varchar";

                    LobjParams[2] = "@pos_group_id";
                    LobjParamValues[2] = strpos_group_id;
                    LobjParamTypes[2] = "char";

                    LobjParams[3] = "@pos_group_desc";
                    LobjParamValues[3] = strpos_group_desc;
                    LobjParamTypes[3] = "char";

                    LobjParams[4] = "@fbt_flag_pos";
                    LobjParamValues[4] = strfbt_flag_pos;
                    LobjParamTypes[4] = "char";

                    // strmode may be empty or null here because the validation chain above does
                    // not include it.
                    LobjParams[5] = "@mode";
                    LobjParamValues[5] = strmode;
                    LobjParamTypes[5] = "char";

                    // The user ID is checked above, but the order of the checks differs from the
                    // order of the slots, which does not matter because the checks stop at the
                    // first failure.
                    LobjParams[6] = "@user_id_pos";
                    LobjParamValues[6] = struser_id_pos;
                    LobjParamTypes[6] = "char";

                    LobjParams[7] = "@property_id_pos";
                    LobjParamValues[7] = strproperty_id_pos;
                    LobjParamTypes[7] = "char";

                    LobjParams[8] = "@call_from";
                    LobjParamValues[8] = strcall_from;
                    LobjParamTypes[8] = "char";


                    // The log receives strproperty_id_pos, the same value CheckCredentials
                    // received, under the label CreateUpdateRecipeGroup().
                    if (Initialize_Log(LobjCommon.LogParameters(strproperty_id_pos, "FNB"), "FNB", "CreateUpdateRecipeGroup()"))
                    {
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {

                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // Same two-step cleanup. For example, "false|Group in use" is returned
                            // as " Group in use".
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }

                }


            }
            catch (Exception ex)
            {
                // Any exception is reported as a failure with an "Error:" prefix, and the DataSet
                // is left as it was when the exception occurred.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }


        
        /// <summary>
        /// Calls fb_get_Potetial_cost and returns its first table renamed POTENTIALCOST. Inputs are
        /// trimmed, strPosItemCode is optional, and the refresh flag must be exactly Y or N. Unlike
        /// the save methods, a successful call with no rows counts as an error, and failure
        /// messages keep their pipes instead of turning them into spaces.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument GetPotentialcost(string strRereshCost, string strPropertyID, string strPosItemCode, string strUserID)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBPTCP", ref LstrErrorMsg))
                {
                    // A credential failure skips the whole validation block, and the reason from
                    // CheckCredentials is reported.
                    LblnErrs = true;
                }
                else 
                {                    
                    // These checks are separate ifs, not an else-if chain, so every one runs and
                    // the last failing check's message wins. Trim() on a null argument throws a
                    // NullReferenceException, which the catch reports as an "Error:" message.
                    if (string.IsNullOrEmpty(strUserID.Trim()))
                    {
                        LstrErrorMsg = "Error:Please provide User Id";
                        LblnErrs = true;
                    }
                    // Property ID is checked here after CheckCredentials has already received the
                    // untrimmed value. An all-space ID passes CheckCredentials' call but fails
                    // this check.
                    if (string.IsNullOrEmpty(strPropertyID.Trim()))
                    {
                        LstrErrorMsg = "Error:Please provide the Property Id";
                        LblnErrs = true;
                    }
                    // An empty refresh flag also fails this Y/N test, but the empty check that
                    // follows overwrites the message, so "" is reported as "Please provide Refresh
                    // cost". The comparison is case-sensitive, so "y" fails.
                    if (strRereshCost.Trim() != "Y" && strRereshCost.Trim() != "N")
                    {
                        LstrErrorMsg = "Error:Please provide Proper Refresh Cost (Y/N)";
                        LblnErrs = true;
                    }
                    if (string.IsNullOrEmpty(strRereshCost.Trim()))
                    {
                        LstrErrorMsg = "Error:Please provide Refresh cost";
                        LblnErrs = true;
                    }
                }
                if (!LblnErrs)
                {
                    // Five parameters. Values are trimmed again when stored, so " Y " is sent as
                    // "Y".
                    LobjParams = new object[5];
                    LobjParamValues = new object[5];
                    LobjParamTypes = new object[5];

                    lstrSPName = "backprocdb..fb_get_Potetial_cost";

                    LobjParams[0] = "@refresh_cost";
                    LobjParamValues[0] = strRereshCost.Trim();
                    LobjParamTypes[0] = "char";
                    LobjParams[1] = "@property_id";
                    LobjParamValues[1] = strPropertyID.Trim();
                    LobjParamTypes[1] = "varchar";
                    LobjParams[2] = "@pos_item_code";
                    // A null item code becomes an empty string before trimming, which makes it the
                    // only input that may be absent.
                    LobjParamValues[2] = (strPosItemCode ?? "").Trim();
                    LobjParamTypes[2] = "char";
                    LobjParams[3] = "@user_id";
                    LobjParamValues[3] = strUserID.Trim();
                    LobjParamTypes[3] = "char";
                    // @errorCode is seeded empty and is not read back here.
                    LobjParams[4] = "@errorCode";
                    LobjParamValues[4] = "";
                    LobjParamTypes[4] = "varchar";
                    

                    // The trimmed property ID is logged, matching what the procedure receives.
                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID.Trim(), "FNB"), "FNB", "GetPotentialcost()"))
                    {
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            // A successful call with no rows in the first table is reported as
                            // "Error:No record found" rather than as an empty success. If
                            // FetchData returned no tables at all, Tables[0] throws and the catch
                            // reports it.
                            if (LdstResult.Tables[0].Rows.Count > 0)
                            {
                                // The first table is renamed POTENTIALCOST, and that name travels
                                // with it in the DataSet handed to GetResults.
                                LdstResult.Tables[0].TableName = "POTENTIALCOST"; 
                                // Renaming each column to its own name leaves the names as they
                                // are. Because Columns[name] returns null for a missing column, a
                                // result without pos_item_code, potential_cost or status throws
                                // here and is reported through the catch.
                                LdstResult.Tables[0].Columns["pos_item_code"].ColumnName = "pos_item_code";
                                LdstResult.Tables[0].Columns["potential_cost"].ColumnName = "potential_cost";
                                LdstResult.Tables[0].Columns["status"].ColumnName = "status"; 
                                // AcceptChanges marks every row as unchanged before the DataSet is
                                // passed to GetResults.
                                LdstResult.AcceptChanges();
                                LblnErrs = false;
                                LstrErrorMsg = "";
                            }
                            else
                            {
                                LstrErrorMsg = "Error:No record found";
                                LblnErrs = true;
                            }        
                            
                        }
                        else
                        {
                            // Failure handling differs from the save methods. A bare "false"
                            // becomes "Error:No record found". Otherwise every "false|" is removed
                            // and other pipes are kept, so "false|2|Bad item" becomes "2|Bad
                            // item".
                            if (LstrErrorMsg == "false")
                            {
                                LstrErrorMsg = "";
                            }
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:No record found";
                            }
                           
                            else
                            {
                                LstrErrorMsg = LstrErrorMsg.Replace("false|", "");                                
                            }


                            // Every path through this else branch ends as an error, whatever
                            // message it settled on.
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        // This message starts with "1|" and names two possible causes, unlike the
                        // plain connection message in the save methods.
                        LstrErrorMsg = "1|Error:Database connective/Property Id Is Incorrect";
                        LblnErrs = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Null-argument Trim() failures from the validation block also end here with their
                // exception message.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }


        [WebMethod]
        [SoapHeader("Credentials")]

        public XmlDocument ImportRestaurant(string strXMLData, string strPropertyID, string strCorporate, string strUserId)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBRESI", ref LstrErrorMsg))
                {
                    // The reason written by CheckCredentials is kept as the message.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strXMLData))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strCorporate))
                {
                    // The corporate flag is only checked for emptiness, and its value is passed
                    // through as char.
                    LstrErrorMsg = "Error:Please provide the Corporate flag";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserId))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }

                if (!LblnErrs)
                {
                    // The stripped string is both parsed here and sent to the procedure.
                    strXMLData = LobjCommon.RemoveXMLVersionTag(strXMLData);
                    DataSet ds = new DataSet();
                    // ReadXml throws on text that is not well-formed XML, and the catch then
                    // reports the parser message.
                    ds.ReadXml(new StringReader(strXMLData));
                    // Zero tables or zero rows in the first table stops the call before any
                    // logging or database work.
                    if (ds.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ds.Tables[0].Rows.Count == 0)
                    {
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    ds = null;
                }
                if (!LblnErrs)
                {
                    // Five parameters. The same layout is used by every Import method in this
                    // class except ImportFNBSales, which has no @corporate.
                    LobjParams = new object[5];
                    LobjParamValues = new object[5];
                    LobjParamTypes = new object[5];

                    lstrSPName = "backprocdb..fb23_transfer_SQLTCH_MASTER_TCH";

                    LobjParams[0] = "@xmldata";
                    LobjParamValues[0] = strXMLData;
                    LobjParamTypes[0] = "ntext";

                    LobjParams[1] = "@property_id";
                    LobjParamValues[1] = strPropertyID;
                    LobjParamTypes[1] = "char";
                    LobjParams[2] = "@corporate";
                    LobjParamValues[2] = strCorporate;
                    LobjParamTypes[2] = "char";
                    LobjParams[3] = "@user_id";
                    LobjParamValues[3] = strUserId;
                    LobjParamTypes[3] = "char";
                    // @caller is the constant API here, not a caller-supplied argument as in
                    // ProcessBOM.
                    LobjParams[4] = "@caller";
                    LobjParamValues[4] = "API";
                    LobjParamTypes[4] = "char";

                    // A false return from Initialize_Log skips the procedure and reports a fixed
                    // message.
                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "FNB"), "FNB", "ImportRestaurant()"))
                    {
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        // Only a status that begins with "true" clears the message. The returned
                        // DataSet then goes to GetResults as it is.
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // For example, "false|Duplicate outlet" is returned as " Duplicate
                            // outlet", and a bare "false" gets the generic insert/update message.
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }
                }



            }
            catch (Exception ex)
            {
                // Parse errors from ReadXml and any exception from the database call share this
                // "Error:" form.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }

        
        /// <summary>
        /// Same flow, procedure and parameter layout as ImportRestaurant. Only the second code
        /// passed to CheckCredentials differs, and the FetchData call is built the same way.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]

        public XmlDocument ImportPOSItemGroup(string strXMLData, string strPropertyID, string strCorporate, string strUserId)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBPIGI", ref LstrErrorMsg))
                {
                    // Permission is checked with this method's own second code before any argument
                    // is looked at.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strXMLData))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strCorporate))
                {
                    LstrErrorMsg = "Error:Please provide the Corporate flag";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserId))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }

                if (!LblnErrs)
                {
                    // As in ImportRestaurant, the stripped string is what gets parsed and what
                    // gets sent.
                    strXMLData = LobjCommon.RemoveXMLVersionTag(strXMLData);
                    DataSet ds = new DataSet();
                    ds.ReadXml(new StringReader(strXMLData));
                    // The parse only gates the call. The DataSet is discarded and the string goes
                    // out unchanged.
                    if (ds.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ds.Tables[0].Rows.Count == 0)
                    {
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    ds = null;
                }
                if (!LblnErrs)
                {
                    // Five parameters with the same names, types and order as ImportRestaurant, so
                    // both methods reach the procedure in the same way.
                    LobjParams = new object[5];
                    LobjParamValues = new object[5];
                    LobjParamTypes = new object[5];

                    lstrSPName = "backprocdb..fb23_transfer_SQLTCH_MASTER_TCH";

                    LobjParams[0] = "@xmldata";
                    LobjParamValues[0] = strXMLData;
                    LobjParamTypes[0] = "ntext";

                    LobjParams[1] = "@property_id";
                    LobjParamValues[1] = strPropertyID;
                    LobjParamTypes[1] = "char";
                    LobjParams[2] = "@corporate";
                    LobjParamValues[2] = strCorporate;
                    LobjParamTypes[2] = "char";
                    LobjParams[3] = "@user_id";
                    LobjParamValues[3] = strUserId;
                    LobjParamTypes[3] = "char";
                    LobjParams[4] = "@caller";
                    LobjParamValues[4] = "API";
                    LobjParamTypes[4] = "char";

                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "FNB"), "FNB", "ImportRestaurant()"))
                    {
                        // The status string from FetchData decides success exactly as in the other
                        // Import methods.
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // For example, a status of "false" alone ends as "Error:Insert/update
                            // failed".
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }
                }



            }
            catch (Exception ex)
            {
                // Any exception becomes an "Error:" message in the returned document.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }

        
        /// <summary>
        /// Identical to ImportRestaurant except for the second permission code, which it shares
        /// with ImportPOSItemMenuRestaurantLink. Both methods are therefore authorized by the same
        /// codes.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]

        public XmlDocument ImportPOSItemMaster(string strXMLData, string strPropertyID, string strCorporate, string strUserId)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBPIMI", ref LstrErrorMsg))
                {
                    // The credential check runs first. A failure here leaves the XML and other
                    // arguments unchecked.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strXMLData))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strCorporate))
                {
                    LstrErrorMsg = "Error:Please provide the Corporate flag";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserId))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }

                if (!LblnErrs)
                {
                    // The version tag is removed before parsing so that the parse and the
                    // procedure see the same text.
                    strXMLData = LobjCommon.RemoveXMLVersionTag(strXMLData);
                    DataSet ds = new DataSet();
                    ds.ReadXml(new StringReader(strXMLData));
                    // A document that ReadXml maps to no tables is reported as an invalid
                    // structure.
                    if (ds.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ds.Tables[0].Rows.Count == 0)
                    {
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    ds = null;
                }
                if (!LblnErrs)
                {
                    // Same five-parameter layout as the other Import methods, with @caller fixed
                    // to API.
                    LobjParams = new object[5];
                    LobjParamValues = new object[5];
                    LobjParamTypes = new object[5];

                    lstrSPName = "backprocdb..fb23_transfer_SQLTCH_MASTER_TCH";

                    LobjParams[0] = "@xmldata";
                    LobjParamValues[0] = strXMLData;
                    LobjParamTypes[0] = "ntext";

                    LobjParams[1] = "@property_id";
                    LobjParamValues[1] = strPropertyID;
                    LobjParamTypes[1] = "char";
                    LobjParams[2] = "@corporate";
                    LobjParamValues[2] = strCorporate;
                    LobjParamTypes[2] = "char";
                    LobjParams[3] = "@user_id";
                    LobjParamValues[3] = strUserId;
                    LobjParamTypes[3] = "char";
                    LobjParams[4] = "@caller";
                    LobjParamValues[4] = "API";
                    LobjParamTypes[4] = "char";

                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "FNB"), "FNB", "ImportRestaurant()"))
                    {
                        // The DataSet returned here is passed on to GetResults unchanged when the
                        // status begins with "true".
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // For example, "false|Unknown group" becomes " Unknown group".
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }
                }



            }
            catch (Exception ex)
            {
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }


        /// <summary>
        /// Same steps, procedure and parameters as ImportRestaurant. Only the second code given to
        /// CheckCredentials differs.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]

        public XmlDocument ImportPOSMenu(string strXMLData, string strPropertyID, string strCorporate, string strUserId)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBMNUI", ref LstrErrorMsg))
                {
                    // The reason comes from CheckCredentials through the ref message.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strXMLData))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strCorporate))
                {
                    LstrErrorMsg = "Error:Please provide the Corporate flag";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserId))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }

                if (!LblnErrs)
                {
                    // The stripped payload is used for both the row check and the procedure call.
                    strXMLData = LobjCommon.RemoveXMLVersionTag(strXMLData);
                    DataSet ds = new DataSet();
                    ds.ReadXml(new StringReader(strXMLData));
                    // Either zero inferred tables or an empty first table stops the import before
                    // logging begins.
                    if (ds.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ds.Tables[0].Rows.Count == 0)
                    {
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    ds = null;
                }
                if (!LblnErrs)
                {
                    // The five parameters match ImportRestaurant's, so the procedure cannot tell
                    // from the call which of these methods invoked it.
                    LobjParams = new object[5];
                    LobjParamValues = new object[5];
                    LobjParamTypes = new object[5];

                    lstrSPName = "backprocdb..fb23_transfer_SQLTCH_MASTER_TCH";

                    LobjParams[0] = "@xmldata";
                    LobjParamValues[0] = strXMLData;
                    LobjParamTypes[0] = "ntext";

                    LobjParams[1] = "@property_id";
                    LobjParamValues[1] = strPropertyID;
                    LobjParamTypes[1] = "char";
                    LobjParams[2] = "@corporate";
                    LobjParamValues[2] = strCorporate;
                    LobjParamTypes[2] = "char";
                    LobjParams[3] = "@user_id";
                    LobjParamValues[3] = strUserId;
                    LobjParamTypes[3] = "char";
                    LobjParams[4] = "@caller";
                    LobjParamValues[4] = "API";
                    LobjParamTypes[4] = "char";

                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "FNB"), "FNB", "ImportRestaurant()"))
                    {
                        // FetchData's ref message is overwritten with its status and then either
                        // cleared or cleaned below.
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // Example trace: "false|No menu" becomes "|No menu" and then " No
                            // menu".
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }
                }



            }
            catch (Exception ex)
            {
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }

        /// <summary>
        /// Same steps, procedure and parameters as ImportRestaurant, authorized with a second code
        /// of its own.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]

        public XmlDocument ImportPOSKOT(string strXMLData, string strPropertyID, string strCorporate, string strUserId)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBKOTI", ref LstrErrorMsg))
                {
                    // Permission failure reported with the message CheckCredentials wrote.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strXMLData))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strCorporate))
                {
                    LstrErrorMsg = "Error:Please provide the Corporate flag";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserId))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }

                if (!LblnErrs)
                {
                    // The payload is stripped, parsed for a row check, then sent as a string.
                    strXMLData = LobjCommon.RemoveXMLVersionTag(strXMLData);
                    DataSet ds = new DataSet();
                    ds.ReadXml(new StringReader(strXMLData));
                    // A payload that parses to no tables is reported as an invalid structure, and
                    // the procedure is not called.
                    if (ds.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ds.Tables[0].Rows.Count == 0)
                    {
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    ds = null;
                }
                if (!LblnErrs)
                {
                    // Five parameters, laid out as in the other Import methods.
                    LobjParams = new object[5];
                    LobjParamValues = new object[5];
                    LobjParamTypes = new object[5];

                    lstrSPName = "backprocdb..fb23_transfer_SQLTCH_MASTER_TCH";

                    LobjParams[0] = "@xmldata";
                    LobjParamValues[0] = strXMLData;
                    LobjParamTypes[0] = "ntext";

                    LobjParams[1] = "@property_id";
                    LobjParamValues[1] = strPropertyID;
                    LobjParamTypes[1] = "char";
                    LobjParams[2] = "@corporate";
                    LobjParamValues[2] = strCorporate;
                    LobjParamTypes[2] = "char";
                    LobjParams[3] = "@user_id";
                    LobjParamValues[3] = strUserId;
                    LobjParamTypes[3] = "char";
                    LobjParams[4] = "@caller";
                    LobjParamValues[4] = "API";
                    LobjParamTypes[4] = "char";

                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "FNB"), "FNB", "ImportRestaurant()"))
                    {
                        // Success requires the status to begin with "true".
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // The two Replace calls run in order. Removing "false" first keeps the
                            // pipe that followed it, which then becomes a space.
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }
                }



            }
            catch (Exception ex)
            {
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }

        
        /// <summary>
        /// Same steps, procedure and parameters as ImportRestaurant. It passes the same second code
        /// as ImportPOSItemMaster, so the two methods share one permission.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]

        public XmlDocument ImportPOSItemMenuRestaurantLink(string strXMLData, string strPropertyID, string strCorporate, string strUserId)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBPIMI", ref LstrErrorMsg))
                {
                    // The reason written by CheckCredentials stays in the message.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strXMLData))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strCorporate))
                {
                    LstrErrorMsg = "Error:Please provide the Corporate flag";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserId))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }

                if (!LblnErrs)
                {
                    // The payload is stripped once and reused for parsing and for the procedure.
                    strXMLData = LobjCommon.RemoveXMLVersionTag(strXMLData);
                    DataSet ds = new DataSet();
                    ds.ReadXml(new StringReader(strXMLData));
                    // An empty parse result or an empty first table ends validation with an error.
                    if (ds.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ds.Tables[0].Rows.Count == 0)
                    {
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    ds = null;
                }
                if (!LblnErrs)
                {
                    // Five parameters identical to ImportRestaurant's.
                    LobjParams = new object[5];
                    LobjParamValues = new object[5];
                    LobjParamTypes = new object[5];

                    lstrSPName = "backprocdb..fb23_transfer_SQLTCH_MASTER_TCH";

                    LobjParams[0] = "@xmldata";
                    LobjParamValues[0] = strXMLData;
                    LobjParamTypes[0] = "ntext";

                    LobjParams[1] = "@property_id";
                    LobjParamValues[1] = strPropertyID;
                    LobjParamTypes[1] = "char";
                    LobjParams[2] = "@corporate";
                    LobjParamValues[2] = strCorporate;
                    LobjParamTypes[2] = "char";
                    LobjParams[3] = "@user_id";
                    LobjParamValues[3] = strUserId;
                    LobjParamTypes[3] = "char";
                    LobjParams[4] = "@caller";
                    LobjParamValues[4] = "API";
                    LobjParamTypes[4] = "char";

                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "FNB"), "FNB", "ImportRestaurant()"))
                    {
                        // The FetchData status decides the outcome as in the other Import methods.
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // For example, "false|Link exists" becomes " Link exists".
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }
                }



            }
            catch (Exception ex)
            {
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }


        /// <summary>
        /// Same steps, procedure and parameters as ImportRestaurant, checked against a second code
        /// of its own.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]

        public XmlDocument ImportPOSMealType(string strXMLData, string strPropertyID, string strCorporate, string strUserId)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBPMTI", ref LstrErrorMsg))
                {
                    // A failed credential check is reported with its own reason.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strXMLData))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strCorporate))
                {
                    LstrErrorMsg = "Error:Please provide the Corporate flag";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserId))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }

                if (!LblnErrs)
                {
                    // Strip, parse for a row check, then send the stripped string unchanged.
                    strXMLData = LobjCommon.RemoveXMLVersionTag(strXMLData);
                    DataSet ds = new DataSet();
                    ds.ReadXml(new StringReader(strXMLData));
                    // No tables or no rows means nothing is imported and no log is started.
                    if (ds.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ds.Tables[0].Rows.Count == 0)
                    {
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    ds = null;
                }
                if (!LblnErrs)
                {
                    // Five parameters with @caller fixed to API, matching the other Import
                    // methods.
                    LobjParams = new object[5];
                    LobjParamValues = new object[5];
                    LobjParamTypes = new object[5];

                    lstrSPName = "backprocdb..fb23_transfer_SQLTCH_MASTER_TCH";

                    LobjParams[0] = "@xmldata";
                    LobjParamValues[0] = strXMLData;
                    LobjParamTypes[0] = "ntext";

                    LobjParams[1] = "@property_id";
                    LobjParamValues[1] = strPropertyID;
                    LobjParamTypes[1] = "char";
                    LobjParams[2] = "@corporate";
                    LobjParamValues[2] = strCorporate;
                    LobjParamTypes[2] = "char";
                    LobjParams[3] = "@user_id";
                    LobjParamValues[3] = strUserId;
                    LobjParamTypes[3] = "char";
                    LobjParams[4] = "@caller";
                    LobjParamValues[4] = "API";
                    LobjParamTypes[4] = "char";

                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "FNB"), "FNB", "ImportRestaurant()"))
                    {
                        // Success is a status beginning with "true". Anything else goes through
                        // the shared cleanup.
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // For example, "false" alone becomes "" and is replaced with
                            // "Error:Insert/update failed".
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }
                }



            }
            catch (Exception ex)
            {
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }


        [WebMethod]
        [SoapHeader("Credentials")]

        public XmlDocument ImportFNBSales(string strXMLData, string strPropertyID, string strUserId)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBSALI", ref LstrErrorMsg))
                {
                    // The reason from CheckCredentials is reported unchanged.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strXMLData))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserId))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }

                if (!LblnErrs)
                {
                    // The stripped payload is parsed only for the row check and is sent as it is.
                    strXMLData = LobjCommon.RemoveXMLVersionTag(strXMLData);
                    DataSet ds = new DataSet();
                    ds.ReadXml(new StringReader(strXMLData));
                    // No tables or an empty first table stops the call with an error.
                    if (ds.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ds.Tables[0].Rows.Count == 0)
                    {
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    ds = null;
                }
                if (!LblnErrs)
                {
                    // Four parameters. Unlike the master imports there is no @corporate, and
                    // @user_id moves to slot 2.
                    LobjParams = new object[4];
                    LobjParamValues = new object[4];
                    LobjParamTypes = new object[4];

                    lstrSPName = "backprocdb..fb23_transfer_SQLTCH_TCH";

                    LobjParams[0] = "@xmldata";
                    LobjParamValues[0] = strXMLData;
                    LobjParamTypes[0] = "ntext";

                    LobjParams[1] = "@property_id";
                    LobjParamValues[1] = strPropertyID;
                    LobjParamTypes[1] = "char";                    
                    LobjParams[2] = "@user_id";
                    LobjParamValues[2] = strUserId;
                    LobjParamTypes[2] = "char";
                    LobjParams[3] = "@caller";
                    LobjParamValues[3] = "API";
                    LobjParamTypes[3] = "char";

                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "FNB"), "FNB", "ImportRestaurant()"))
                    {
                        // Success requires the status string to begin with "true".
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // For example, "false|Closed day" is returned as " Closed day".
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }
                }



            }
            catch (Exception ex)
            {
                // Exceptions are reported with an "Error:" prefix in the returned document.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }



        /// <summary>
        /// Calls get_POS_Item with the property ID and a required item flag and returns its DataSet
        /// unchanged on success. The message names I/R, but only emptiness is checked. There is no
        /// finally block here, so the exception path goes straight from the catch to building the
        /// result.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument GetPOSItem(string strPropertyID, string strItemFlag)
        {
            // Starts as null and becomes an empty DataSet in the try, so validation failures
            // report no rows.
            DataSet ldstMaster = null;
            string lstrErrorMsg=null;
            clsCommon LobjCommon = null;
            bool lblErrs= false;
            string lstrSPName=null ;
            object[] paramNames ;
            object[] paramValues ;
            object[] paramTypes ;

            try
            {
                LobjCommon = new clsCommon();
                ldstMaster = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBPIME", ref lstrErrorMsg))
                {
                    // The property ID is used by CheckCredentials before its own emptiness check
                    // below.
                    lblErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    lstrErrorMsg = "Error:Please provide the Property Id";
                    lblErrs = true;
                }
                else if (string.IsNullOrEmpty(strItemFlag))
                {
                    lstrErrorMsg = "Error:Please provide Item Flag(I/R)";
                    lblErrs = true;
                }
                if (!lblErrs)
                {
                    // Five parameters. The property ID is typed ntext in this call, unlike the
                    // char or nchar used for property IDs elsewhere in the class.
                    paramNames = new object[5];
                    paramValues = new object[5];
                    paramTypes = new object[5];

                    lstrSPName = "backprocdb..get_POS_Item";
                    paramNames[0] = "@property_id";
                    paramValues[0] = strPropertyID;
                    paramTypes[0] = "ntext";
                    paramNames[1] = "@item_flag";
                    paramValues[1] = strItemFlag;
                    paramTypes[1] = "char";
                    // @status and @return_code are seeded as empty nvarchar values and are not
                    // read back.
                    paramNames[2] = "@status";
                    paramValues[2] = "";
                    paramTypes[2] = "nvarchar";
                    paramNames[3] = "@return_code";
                    paramValues[3] = "";
                    paramTypes[3] = "nvarchar";
                    // @caller is the constant API.
                    paramNames[4] = "@caller";
                    paramValues[4] = "API";
                    paramTypes[4] = "char";

                    // Logged under the label GetPOSItem(). A false return skips the procedure
                    // call.
                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID, "FNB"), "FNB", "GetPOSItem()"))
                    {
                        ldstMaster = GobjCommon.FetchData(GobjDBActivity, lstrSPName, paramNames, paramValues, paramTypes, ref lstrErrorMsg);
                        // The failure cleanup is the same as in the save methods, so a bare
                        // "false" from this read is reported as "Error:Insert/update failed".
                        if (lstrErrorMsg.IndexOf("true") == 0)
                        {
                            lblErrs = false;
                            lstrErrorMsg = "";
                        }
                        else
                        {
                            lstrErrorMsg = lstrErrorMsg.Replace("false", "");
                            lstrErrorMsg = lstrErrorMsg.Replace("|", " ");
                            if (lstrErrorMsg == "")
                            {
                                lstrErrorMsg = "Error:Insert/update failed";
                            }
                            lblErrs = true;
                        }
                    }
                    else
                    {
                        lstrErrorMsg = "Error:Database connective";
                        lblErrs = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported as "Error:" plus its message.
                lstrErrorMsg = "Error:" + ex.Message;
                lblErrs = true;
            }
            XmlDocument xmlDocumentWithData = new XmlDocument();
            // GetResults receives the DataSet from FetchData on success, or the empty one created
            // at the start when validation failed.
            xmlDocumentWithData = LobjCommon.GetResults(lblErrs, lstrErrorMsg,0, ldstMaster);

            LobjCommon = null;

            return(xmlDocumentWithData);
        }

        /// <summary>
        /// Calls transfer_receipt_detail with number, transaction date, property, date, outlet and
        /// doc ID. Missing number and transaction date are replaced by defaults instead of being
        /// rejected. The checks are separate ifs, so later failures overwrite earlier messages.
        /// Date and Lsdoc_id have no required-value check, and a null Date makes its Trim() call
        /// throw into the catch.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument ExportReceiptDetails(string Tranaction_Date, string Tranaction_Number, string Property_Id, string Date, string Outlet_Id,string Lsdoc_id)
        {
            DataSet ldstMaster = null;
            string lstrErrorMsg = null;
            clsCommon LobjCommon = null;
            bool lblErrs = false;
            string lstrSPName = null;
            object[] paramNames;
            object[] paramValues;
            object[] paramTypes;

            try
            {
                LobjCommon = new clsCommon();
                ldstMaster = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, Property_Id, "IF50", "FBRCPE", ref lstrErrorMsg))
                {
                    // A credential failure skips the whole block below, leaving the defaults
                    // unapplied.
                    lblErrs = true;
                }
                else 
                {
                    // Property_Id emptiness is checked after CheckCredentials has already used it.
                    // Because this is a plain if, later checks still run.
                    if (string.IsNullOrEmpty(Property_Id))
                    {
                        lstrErrorMsg = "Error:Please provide the Property Id";
                        lblErrs = true;
                    }
                    // An empty transaction number defaults to "0", which passes the digit check
                    // below and is sent as Int 0.
                    if (string.IsNullOrEmpty(Tranaction_Number))
                    {
                        Tranaction_Number = "0";
                    }
                    
                    // The outlet check is the else branch of this date check. With no transaction
                    // date, the date takes a fixed default literal and Outlet_Id is not required.
                    // With a date present, Outlet_Id must be non-empty.
                    if (string.IsNullOrEmpty(Tranaction_Date))
                    {
                        Tranaction_Date = "01/01/1900";
                    }
                    else if (string.IsNullOrEmpty(Outlet_Id))
                    {
                        lstrErrorMsg = "Error:Outlet Id Date cannot be blank";
                        lblErrs = true;
                    }
                    if (Tranaction_Date.Trim() != "")
                    {
                        LobjCommon.PFDBDateFormat(Tranaction_Date);
                    }
                    if (Date.Trim() != "")
                    {
                        LobjCommon.PFDBDateFormat(Date);
                    }
                    
                    // IsAllDigits decides whether the number is accepted. A failure here
                    // overwrites any earlier message in this block, so an empty property ID
                    // together with "12A" reports only the numeric error.
                    if (!LobjCommon.IsAllDigits(Tranaction_Number))
                    {
                        lstrErrorMsg = "Error: Tranaction Number should be numeric type.";
                        lblErrs = true;
                    }
                }

                if (!lblErrs)
                {
                    // Seven parameters. The number and both dates are sent as strings with SQL
                    // type names Int and datetime, so any conversion happens after this method
                    // hands them to FetchData.
                    paramNames = new object[7];
                    paramValues = new object[7];
                    paramTypes = new object[7];

                    lstrSPName = "backprocdb..transfer_receipt_detail";
                    paramNames[0] = "@rv_number";
                    paramValues[0] = Tranaction_Number;
                    paramTypes[0] = "Int";
                    paramNames[1] = "@rv_date";
                    paramValues[1] = Tranaction_Date;
                    paramTypes[1] = "datetime";
                    paramNames[2] = "@property_id";
                    paramValues[2] = Property_Id;
                    paramTypes[2] = "nchar";
                    paramNames[3] = "@date";
                    paramValues[3] = Date;
                    paramTypes[3] = "datetime";
                    paramNames[4] = "@outlet_id";
                    paramValues[4] = Outlet_Id;
                    paramTypes[4] = "nchar";
                    // Lsdoc_id is forwarded as given, including null or empty, since it is never
                    // validated.
                    paramNames[5] = "@doc_id"; 
                    paramValues[5] = Lsdoc_id;
                    paramTypes[5] = "nchar";
                    // @return_code is seeded as empty nvarchar and is not read back.
                    paramNames[6] = "@return_code";
                    paramValues[6] = "";
                    paramTypes[6] = "nvarchar";

                    if (Initialize_Log(LobjCommon.LogParameters(Property_Id, "FNB"), "FNB", "GetPOSItem()"))
                    {
                        ldstMaster = GobjCommon.FetchData(GobjDBActivity, lstrSPName, paramNames, paramValues, paramTypes, ref lstrErrorMsg);
                        // Success requires a status beginning with "true". The DataSet is then
                        // returned as FetchData produced it.
                        if (lstrErrorMsg.IndexOf("true") == 0)
                        {
                            lblErrs = false;
                            lstrErrorMsg = "";
                        }
                        else
                        {
                            // For example, "false|No receipt" becomes " No receipt".
                            lstrErrorMsg = lstrErrorMsg.Replace("false", "");
                            lstrErrorMsg = lstrErrorMsg.Replace("|", " ");
                            if (lstrErrorMsg == "")
                            {
                                lstrErrorMsg = "Error:Insert/update failed";
                            }
                            lblErrs = true;
                        }
                    }
                    else
                    {
                        lstrErrorMsg = "Error:Database connective";
                        lblErrs = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the Trim calls, IsAllDigits or the database call are all
                // reported here.
                lstrErrorMsg = "Error:" + ex.Message;
                lblErrs = true;
            }
            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(lblErrs, lstrErrorMsg, 0, ldstMaster);

            LobjCommon = null;

            return (xmlDocumentWithData);
        }

        /// <summary>
        /// Sends receipt XML, property, user and WhichPOS to get_receipt_details and returns the
        /// DataSet as produced. The payload goes through the same Table/Row rebuild as ProcessBOM
        /// whenever ReadXml does not name the DataSet Table. WhichPOS is forwarded without any
        /// check.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument ProcessReceiptData(string strSalesDataXML, string strPropertyID, string strUserID, string WhichPOS)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            clsCommon LobjCommon = null;
            bool LblnErrs = false;
            string lstrSPName = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBRCPP", ref LstrErrorMsg))
                {
                    // The reason written by CheckCredentials is kept.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strSalesDataXML))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserID))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }
                // These are declared outside the guarded block and are assigned only inside it.
                // The extra braces around that block limit scope and do not change the control
                // flow.
                object[] paramNames;
                object[] paramValues;
                object[] paramTypes;

                    if (!LblnErrs)
                    {
                        // Stripping happens before the parse, so the rebuild below starts from the
                        // stripped document.
                        strSalesDataXML = LobjCommon.RemoveXMLVersionTag(strSalesDataXML);
                        DataSet ldstXmlData = new DataSet();
                        ldstXmlData.ReadXml(new StringReader(strSalesDataXML));
                        // No inferred tables or an empty first table is reported before any
                        // rebuild.
                        if (ldstXmlData.Tables.Count == 0)
                        {
                            LstrErrorMsg = "Error:Invalid xml structure";
                            LblnErrs = true;
                        }
                        else if (ldstXmlData.Tables[0].Rows.Count == 0)
                        {
                            LstrErrorMsg = "Error:No Record Found";
                            LblnErrs = true;
                        }
                        else if (ldstXmlData.DataSetName != "Table")
                        {
                            // For example, two input rows with columns item and qty become one
                            // <Table> holding two <Row> elements. Each row holds the
                            // SetXMLAttributes output for item, then qty, then rowid, with rowid 1
                            // and 2.
                            StringBuilder sb = new StringBuilder();
                            long lRowId = 1;
                            sb.Append("<Table>");
                            foreach (DataRow dr in ldstXmlData.Tables[0].Rows)
                            {
                                sb.Append("<Row>");
                                foreach (DataColumn dc in ldstXmlData.Tables[0].Columns)
                                {
                                    sb.Append(LobjCommon.SetXMLAttributes(dc.ColumnName, LobjCommon.PFString(dr[dc.ColumnName]), true, true));
                                }
                                // The rowid counter is local to this call, so numbering restarts
                                // at 1 for every request.
                                sb.Append(LobjCommon.SetXMLAttributes("rowid", Convert.ToString(lRowId++), false, true));
                                sb.Append("</Row>");
                            }
                            sb.Append("</Table>");
                            // The rebuilt string replaces the payload and is what @xmlsalesdata
                            // receives.
                            strSalesDataXML = sb.ToString();
                            sb = null;
                        }
                        ldstXmlData = null;
                    }

                {
                    if (!LblnErrs)
                    {
                        // Five parameters, with the payload typed ntext and the IDs typed nchar.
                        paramNames = new object[5];
                        paramValues = new object[5];
                        paramTypes = new object[5];

                        lstrSPName = "backprocdb..get_receipt_details";
                        paramNames[0] = "@xmlsalesdata";
                        paramValues[0] = strSalesDataXML;
                        paramTypes[0] = "ntext";
                        paramNames[1] = "@property_id";
                        paramValues[1] = strPropertyID;
                        paramTypes[1] = "nchar";

                       paramNames[2] = "@user_id";
                        paramValues[2] = strUserID;
                        paramTypes[2] = "nchar";

                        paramNames[3] = "@return_code";
                        paramValues[3] = "";
                        paramTypes[3] = "nvarchar";

                        // WhichPOS is sent as nvarchar, exactly as received.
                        paramNames[4] = "@which_pos";
                        paramValues[4] = WhichPOS;
                        paramTypes[4] = "nvarchar";

                        if (Initialize_Log(LobjCommon.LogParameters(strPropertyID,"FNB"), "FNB", "GetPOSItem()"))
                        {
                            // The status string from FetchData decides success. No result table is
                            // renamed or filtered here.
                            LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, paramNames, paramValues, paramTypes, ref LstrErrorMsg);
                            if (LstrErrorMsg.IndexOf("true") == 0)
                            {
                                LblnErrs = false;
                                LstrErrorMsg = "";
                            }
                            else
                            {
                                // For example, "false|Bad receipt" becomes " Bad receipt".
                                LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                                LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                                if (LstrErrorMsg == "")
                                {
                                    LstrErrorMsg = "Error:Insert/update failed";
                                }
                                LblnErrs = true;
                            }
                        }
                        else
                        {
                            LstrErrorMsg = "Error:Database connective";
                            LblnErrs = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse errors and database exceptions are both reported with an "Error:" prefix.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);

            LobjCommon = null;

            return (xmlDocumentWithData);
        }


        /// <summary>
        /// Sends sales XML with a start date, end date, outlet and POS source to
        /// fb23_transfer_SQLTCH_TCH. Every argument is required, checked in an else-if chain. The
        /// payload is only checked for rows, not rebuilt, and the dates are forwarded as strings
        /// typed datetime.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument ProcessSale(string SalesDataXML, string StartDate, string EndDate, string PropertyID, string UserID, string OutletId, string WhichPOS)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            clsCommon LobjCommon = null;
            bool LblnErrs = false;
            string lstrSPName = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                // Declared before validation so that they are in scope in the guarded block below.
                // They are assigned only when every check passes.
                object[] paramNames;
                object[] paramValues;
                object[] paramTypes;

                //Validate the input parameters
                if (!CheckCredentials(Credentials, PropertyID, "IF50", "FBSALP", ref LstrErrorMsg))
                {
                    // The reason from CheckCredentials is kept as the message.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(SalesDataXML))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(StartDate))
                {
                    LstrErrorMsg = "Error:Please provide the Start Date";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(EndDate))
                {
                    LstrErrorMsg = "Error:Please provide the End Date";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(PropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(UserID))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(OutletId))
                {
                    // The outlet is required here. QSRProcessSale differs from this method only by
                    // leaving out this check.
                    LstrErrorMsg = "Error:Please provide the Outlet Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(WhichPOS))
                {
                    LstrErrorMsg = "Error:Please provide the Which POS";
                    LblnErrs = true;
                }

                if (!LblnErrs)
                {
                    // The stripped payload is what gets parsed and what gets sent. Unlike
                    // ProcessBOM, it is never rebuilt.
                    SalesDataXML = LobjCommon.RemoveXMLVersionTag(SalesDataXML);
                    DataSet ldstXmlData = new DataSet();
                    ldstXmlData.ReadXml(new StringReader(SalesDataXML));
                    // Zero tables or zero rows stops the call before logging.
                    if (ldstXmlData.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ldstXmlData.Tables[0].Rows.Count == 0)
                    {
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    ldstXmlData = null;
                }
                if (!LblnErrs)
                {

                    // Nine parameters. Start and end dates keep the caller's text and carry the
                    // type name datetime.
                    paramNames = new object[9];
                    paramValues = new object[9];
                    paramTypes = new object[9];

                    lstrSPName = "backprocdb..fb23_transfer_SQLTCH_TCH";
                    paramNames[0] = "@xmldata";
                    paramValues[0] = SalesDataXML;
                    paramTypes[0] = "ntext";

                    paramNames[1] = "@start_date";
                    paramValues[1] = StartDate;
                    paramTypes[1] = "datetime";

                    paramNames[2] = "@end_date";
                    paramValues[2] = EndDate;
                    paramTypes[2] = "datetime";

                    paramNames[3] = "@property_id";
                    paramValues[3] = PropertyID;
                    paramTypes[3] = "nchar";

                    paramNames[4] = "@user_id";
                    paramValues[4] = UserID;
                    paramTypes[4] = "nchar";
                    paramNames[5] = "@outlet_id";
                    paramValues[5] = OutletId;
                    paramTypes[5] = "nchar";

                    paramNames[6] = "@which_pos";
                    paramValues[6] = WhichPOS;
                    paramTypes[6] = "nvarchar";

                    // @caller is the constant API, as in the Import methods.
                    paramNames[7] = "@caller";
                    paramValues[7] = "API";
                    paramTypes[7] = "nchar";

                    // @status_msg is seeded empty and is not read back.
                    paramNames[8] = "@status_msg";
                    paramValues[8] = "";
                    paramTypes[8] = "nvarchar";
                    
                    if (Initialize_Log(LobjCommon.LogParameters(PropertyID,"FNB"), "FNB", "GetPOSItem()"))
                    {
                        // Success requires the status to begin with "true". The DataSet goes to
                        // GetResults as returned.
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, paramNames, paramValues, paramTypes, ref LstrErrorMsg);
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // For example, "false|Period closed" is returned as " Period closed".
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including an XmlException from ReadXml, is reported here.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg,0, LdstResult);

            LobjCommon = null;

            return (xmlDocumentWithData);
        }

        /// <summary>
        /// Same procedure, parameters and permission codes as ProcessSale. The one difference is
        /// that OutletId is not required, so an empty or null outlet is forwarded as it is.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument QSRProcessSale(string SalesDataXML, string StartDate, string EndDate, string PropertyID, string UserID, string OutletId, string WhichPOS)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            clsCommon LobjCommon = null;
            bool LblnErrs = false;
            string lstrSPName = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                object[] paramNames;
                object[] paramValues;
                object[] paramTypes;

                //Validate the input parameters
                
                if (!CheckCredentials(Credentials, PropertyID, "IF50", "FBSALP", ref LstrErrorMsg))
                {
                    // The reason from CheckCredentials is kept as the message.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(SalesDataXML))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(StartDate))
                {
                    LstrErrorMsg = "Error:Please provide the Start Date";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(EndDate))
                {
                    LstrErrorMsg = "Error:Please provide the End Date";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(PropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(UserID))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(WhichPOS))
                {
                    LstrErrorMsg = "Error:Please provide the Which POS";
                    LblnErrs = true;
                }

                if (!LblnErrs)
                {
                    // As in ProcessSale, the stripped payload is checked for rows and sent without
                    // being rebuilt.
                    SalesDataXML = LobjCommon.RemoveXMLVersionTag(SalesDataXML);
                    DataSet ldstXmlData = new DataSet();
                    ldstXmlData.ReadXml(new StringReader(SalesDataXML));
                    if (ldstXmlData.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ldstXmlData.Tables[0].Rows.Count == 0)
                    {
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    ldstXmlData = null;
                }
                if (!LblnErrs)
                {

                    // Nine parameters, in the same order and with the same types as ProcessSale.
                    paramNames = new object[9];
                    paramValues = new object[9];
                    paramTypes = new object[9];

                    lstrSPName = "backprocdb..fb23_transfer_SQLTCH_TCH";
                    paramNames[0] = "@xmldata";
                    paramValues[0] = SalesDataXML;
                    paramTypes[0] = "ntext";

                    paramNames[1] = "@start_date";
                    paramValues[1] = StartDate;
                    paramTypes[1] = "datetime";

                    paramNames[2] = "@end_date";
                    paramValues[2] = EndDate;
                    paramTypes[2] = "datetime";

                    paramNames[3] = "@property_id";
                    paramValues[3] = PropertyID;
                    paramTypes[3] = "nchar";

                    paramNames[4] = "@user_id";
                    paramValues[4] = UserID;
                    paramTypes[4] = "nchar";
                    // OutletId may be empty or null at this point because it was never validated.
                    paramNames[5] = "@outlet_id";
                    paramValues[5] = OutletId;
                    paramTypes[5] = "nchar";

                    paramNames[6] = "@which_pos";
                    paramValues[6] = WhichPOS;
                    paramTypes[6] = "nvarchar";

                    paramNames[7] = "@caller";
                    paramValues[7] = "API";
                    paramTypes[7] = "nchar";

                    paramNames[8] = "@status_msg";
                    paramValues[8] = "";
                    paramTypes[8] = "nvarchar";

                    if (Initialize_Log(LobjCommon.LogParameters(PropertyID, "FNB"), "FNB", "GetPOSItem()"))
                    {
                        // Success is decided only by the status string from FetchData.
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, paramNames, paramValues, paramTypes, ref LstrErrorMsg);
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            LblnErrs = false;
                            LstrErrorMsg = "";
                        }
                        else
                        {
                            // For example, a bare "false" ends as "Error:Insert/update failed".
                            LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                            LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:Insert/update failed";
                            }
                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        LstrErrorMsg = "Error:Database connective";
                        LblnErrs = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are returned as "Error:" messages.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);

            LobjCommon = null;

            return (xmlDocumentWithData);
        }



        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument PostVarianceStock(string strSalesDataXML, string strPropertyID, string strUserID)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            clsCommon LobjCommon = null;
            bool LblnErrs = false;
            string lstrSPName = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();

                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBVSTP", ref LstrErrorMsg))
                {
                    // Uses the same codes as GetPOSItemStockStatus, so both methods share one
                    // permission check.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strSalesDataXML))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserID))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }
                object[] paramNames;
                object[] paramValues;
                object[] paramTypes;

                if (!LblnErrs)
                {
                    // The document is stripped first, and that text is what the rebuild parses.
                    strSalesDataXML = LobjCommon.RemoveXMLVersionTag(strSalesDataXML);
                    DataSet ldstXmlData = new DataSet();
                    ldstXmlData.ReadXml(new StringReader(strSalesDataXML));
                    // Rejects a payload with no inferred table or an empty first table.
                    if (ldstXmlData.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ldstXmlData.Tables[0].Rows.Count == 0)
                    {
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    else if (ldstXmlData.DataSetName != "Table")
                    {
                        // Only the first inferred table is rebuilt, one <Row> per record followed
                        // by a rowid counting from 1.
                        StringBuilder sb = new StringBuilder();
                        long lRowId = 1;
                        sb.Append("<Table>");
                        foreach (DataRow dr in ldstXmlData.Tables[0].Rows)
                        {
                            sb.Append("<Row>");
                            foreach (DataColumn dc in ldstXmlData.Tables[0].Columns)
                            {
                                sb.Append(LobjCommon.SetXMLAttributes(dc.ColumnName, LobjCommon.PFString(dr[dc.ColumnName]), true, true));
                            }
                            sb.Append(LobjCommon.SetXMLAttributes("rowid", Convert.ToString(lRowId++), false, true));
                            sb.Append("</Row>");
                        }
                        sb.Append("</Table>");
                        // The rebuilt string is what @xmlsalesdata receives.
                        strSalesDataXML = sb.ToString();
                        sb = null;
                    }
                    ldstXmlData = null;
                }

                {
                    if (!LblnErrs)
                    {
                        // Four parameters, with the user ID at slot 2 and @return_code last.
                        paramNames = new object[4];
                        paramValues = new object[4];
                        paramTypes = new object[4];

                        lstrSPName = "backprocdb..PostPOSStock";
                        paramNames[0] = "@xmlsalesdata";
                        paramValues[0] = strSalesDataXML;
                        paramTypes[0] = "ntext";
                        paramNames[1] = "@property_id";
                        paramValues[1] = strPropertyID;
                        paramTypes[1] = "nchar";

                        paramNames[2] = "@user_id";
                        paramValues[2] = strUserID;
                        paramTypes[2] = "nchar";

                        paramNames[3] = "@return_code";
                        paramValues[3] = "";
                        paramTypes[3] = "nvarchar";


                        // Logged under PostVarianceStock(). A false return skips the procedure
                        // call.
                        if (Initialize_Log(LobjCommon.LogParameters(strPropertyID,"FNB"), "FNB", "PostVarianceStock()"))
                        {
                            LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, paramNames, paramValues, paramTypes, ref LstrErrorMsg);
                            // Success requires the status to begin with "true".
                            if (LstrErrorMsg.IndexOf("true") == 0)
                            {
                                LblnErrs = false;
                                LstrErrorMsg = "";
                            }
                            else
                            {
                                // For example, "false|Stock locked" becomes " Stock locked".
                                LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                                LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                                if (LstrErrorMsg == "")
                                {
                                    LstrErrorMsg = "Error:Insert/update failed";
                                }
                                LblnErrs = true;
                            }
                        }
                        else
                        {
                            LstrErrorMsg = "Error:Database connective";
                            LblnErrs = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported as "Error:" plus the exception message.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);

            LobjCommon = null;

            return (xmlDocumentWithData);
        }

        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument ImportRequisition(string strXMLData, string strPropertyID, string strUserId,string WhichPOS)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            string lstrSPName = null;
            bool LblnErrs = false;
            object[] LobjParams;
            object[] LobjParamValues;
            object[] LobjParamTypes;
            clsCommon LobjCommon = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();
                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBREQI", ref LstrErrorMsg))
                {
                    // The reason from CheckCredentials is kept, and the validation block is
                    // skipped.
                    LblnErrs = true;
                }
                else
                {                    
                    
                    // These are separate ifs, so the last failing check sets the message.
                    // strPropertyID.Trim() and strUserId.Trim() throw on null, and the catch
                    // reports that. An empty or null XML or WhichPOS is caught by IsNullOrEmpty
                    // instead.
                    if (string.IsNullOrEmpty(strXMLData))
                    {
                        LstrErrorMsg = "Error:Please provide valid XML";
                        LblnErrs = true;
                    }
                    if (string.IsNullOrEmpty(WhichPOS))
                    {
                        LstrErrorMsg = "Error:Please provide the Which POS";
                        LblnErrs = true;
                    }
                    if (string.IsNullOrEmpty(strPropertyID.Trim()))
                    {
                        LstrErrorMsg = "Error:Please provide Property Id";
                        LblnErrs = true;
                    }
                    if (string.IsNullOrEmpty(strUserId.Trim()))
                    {
                        LstrErrorMsg = "Error:Please provide User Id";
                        LblnErrs = true;
                    }
                }
                if (!LblnErrs)
                {
                    // Five parameters, all built from trimmed values apart from the seeded
                    // @return_code.
                    LobjParams = new object[5];
                    LobjParamValues = new object[5];
                    LobjParamTypes = new object[5];

                    lstrSPName = "backprocdb..import_requisitions";

                    LobjParams[0] = "@xmldata";
                    // Trimming removes whitespace around the document only. The markup itself is
                    // sent as received.
                    LobjParamValues[0] = strXMLData.Trim();
                    LobjParamTypes[0] = "ntext";
                    
                    LobjParams[1] = "@property_id";
                    LobjParamValues[1] = strPropertyID.Trim();
                    LobjParamTypes[1] = "char";            
                    LobjParams[2] = "@user_id";
                    LobjParamValues[2] = strUserId.Trim();
                    LobjParamTypes[2] = "char";                    
                    // WhichPOS travels as @source here, not as @which_pos as in the sales methods.
                    LobjParams[3] = "@source";
                    LobjParamValues[3] = WhichPOS.Trim();
                    LobjParamTypes[3] = "char";
                    LobjParams[4] = "@return_code";
                    LobjParamValues[4] = "";
                    LobjParamTypes[4] = "varchar";

                    // The trimmed property ID is logged, matching what the procedure receives.
                    if (Initialize_Log(LobjCommon.LogParameters(strPropertyID.Trim(), "FNB"), "FNB", "ImportRequisition()"))
                    {
                        LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, LobjParams, LobjParamValues, LobjParamTypes, ref LstrErrorMsg);
                        if (LstrErrorMsg.IndexOf("true") == 0)
                        {
                            // An empty first table counts as "Error:No record found". If the call
                            // returned no tables, Tables[0] throws and the catch reports it.
                            if (LdstResult.Tables[0].Rows.Count > 0)
                            {
                                // The first result table is renamed Table before the DataSet goes
                                // to GetResults.
                                LdstResult.Tables[0].TableName = "Table";
                                LblnErrs = false;
                                LstrErrorMsg = "";
                            }
                            else
                            {
                                LstrErrorMsg = "Error:No record found";
                                LblnErrs = true;
                            }       
                        }
                        else
                        {
                            // For example, a bare "false" becomes "Error:No record found", and
                            // "false|3|Bad line" becomes "3|Bad line" with its pipe kept.
                            if (LstrErrorMsg == "false")
                            {
                                LstrErrorMsg = "";
                            }
                            if (LstrErrorMsg == "")
                            {
                                LstrErrorMsg = "Error:No record found";
                            }
                           
                            else
                            {
                                LstrErrorMsg = LstrErrorMsg.Replace("false|", "");                                
                            }


                            LblnErrs = true;
                        }
                    }
                    else
                    {
                        // Uses the same "1|"-prefixed message as GetPotentialcost when
                        // Initialize_Log returns false.
                        LstrErrorMsg = "1|Error:Database connective/Property Id Is Incorrect";
                        LblnErrs = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Null-argument Trim() failures and database exceptions are reported here.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }
            finally
            {
                lstrSPName = null;
                LobjParams = null;
                LobjParamValues = null;
                LobjParamTypes = null;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);
            LobjCommon = null;
            return (xmlDocumentWithData);
        }

        /// <summary>
        /// Sends a POS item XML list with outlet and POS source to GetPOSItemStockStatus and
        /// returns the procedure's DataSet unchanged on success. It passes the same codes to
        /// CheckCredentials as PostVarianceStock. strOutlet_id and WhichPOS are never validated,
        /// and the payload goes through the same Table/Row rebuild as ProcessBOM.
        /// </summary>
        [WebMethod]
        [SoapHeader("Credentials")]
        public XmlDocument GetPOSItemStockStatus(string strPosItemXML, string strPropertyID, string strUserID,string strOutlet_id,string WhichPOS)
        {
            DataSet LdstResult = null;
            string LstrErrorMsg = null;
            clsCommon LobjCommon = null;
            bool LblnErrs = false;
            string lstrSPName = null;

            try
            {
                LobjCommon = new clsCommon();
                LdstResult = new DataSet();

                //Validate the input parameters
                if (!CheckCredentials(Credentials, strPropertyID, "IF50", "FBVSTP", ref LstrErrorMsg))
                {
                    // The reason from CheckCredentials is kept as the message.
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPosItemXML))
                {
                    LstrErrorMsg = "Error:Please provide valid XML";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strPropertyID))
                {
                    LstrErrorMsg = "Error:Please provide the Property Id";
                    LblnErrs = true;
                }
                else if (string.IsNullOrEmpty(strUserID))
                {
                    LstrErrorMsg = "Error:Please provide the User Id";
                    LblnErrs = true;
                }
                object[] paramNames;
                object[] paramValues;
                object[] paramTypes;

                if (!LblnErrs)
                {
                    // The stripped document is parsed and, unless ReadXml names it Table, rebuilt.
                    strPosItemXML = LobjCommon.RemoveXMLVersionTag(strPosItemXML);
                    DataSet ldstXmlData = new DataSet();
                    ldstXmlData.ReadXml(new StringReader(strPosItemXML));
                    // No table or no rows means the procedure is not called.
                    if (ldstXmlData.Tables.Count == 0)
                    {
                        LstrErrorMsg = "Error:Invalid xml structure";
                        LblnErrs = true;
                    }
                    else if (ldstXmlData.Tables[0].Rows.Count == 0)
                    {
                        LstrErrorMsg = "Error:No Record Found";
                        LblnErrs = true;
                    }
                    else if (ldstXmlData.DataSetName != "Table")
                    {
                        // Each record of the first inferred table becomes one <Row>, so a list of
                        // five items is sent as five rows numbered 1 to 5.
                        StringBuilder sb = new StringBuilder();
                        long lRowId = 1;
                        sb.Append("<Table>");
                        foreach (DataRow dr in ldstXmlData.Tables[0].Rows)
                        {
                            sb.Append("<Row>");
                            foreach (DataColumn dc in ldstXmlData.Tables[0].Columns)
                            {
                                sb.Append(LobjCommon.SetXMLAttributes(dc.ColumnName, LobjCommon.PFString(dr[dc.ColumnName]), true, true));
                            }
                            sb.Append(LobjCommon.SetXMLAttributes("rowid", Convert.ToString(lRowId++), false, true));
                            sb.Append("</Row>");
                        }
                        sb.Append("</Table>");
                        // The rebuilt string is what @xmlpositemsdata receives.
                        strPosItemXML = sb.ToString();
                        sb = null;
                    }
                    ldstXmlData = null;
                }

                {
                    if (!LblnErrs)
                    {
                        // Six parameters. The outlet and POS source are forwarded as given,
                        // including null.
                        paramNames = new object[6];
                        paramValues = new object[6];
                        paramTypes = new object[6];

                        lstrSPName = "backprocdb..GetPOSItemStockStatus";
                        paramNames[0] = "@xmlpositemsdata";
                        paramValues[0] = strPosItemXML;
                        paramTypes[0] = "ntext";
                        paramNames[1] = "@property_id";
                        paramValues[1] = strPropertyID;
                        paramTypes[1] = "nchar";

                        paramNames[2] = "@user_id";
                        paramValues[2] = strUserID;
                        paramTypes[2] = "nchar";
                        paramNames[3] = "@outlet_id";
                        paramValues[3] = strOutlet_id;
                        paramTypes[3] = "nchar";
                        paramNames[4] = "@which_pos";
                        paramValues[4] = WhichPOS;
                        paramTypes[4] = "nvarchar";

                        // @return_code is seeded as empty nvarchar and is not read back.
                        paramNames[5] = "@return_code";
                        paramValues[5] = "";
                        paramTypes[5] = "nvarchar";

                        if (Initialize_Log(LobjCommon.LogParameters(strPropertyID,"FNB"), "FNB", "GetPOSItemStockStatus()"))
                        {
                            // Success requires the status to begin with "true". The DataSet then
                            // goes to GetResults as returned.
                            LdstResult = GobjCommon.FetchData(GobjDBActivity, lstrSPName, paramNames, paramValues, paramTypes, ref LstrErrorMsg);
                            if (LstrErrorMsg.IndexOf("true") == 0)
                            {
                                LblnErrs = false;
                                LstrErrorMsg = "";
                            }
                            else
                            {
                                // For example, "false|Unknown outlet" becomes " Unknown outlet".
                                LstrErrorMsg = LstrErrorMsg.Replace("false", "");
                                LstrErrorMsg = LstrErrorMsg.Replace("|", " ");
                                if (LstrErrorMsg == "")
                                {
                                    LstrErrorMsg = "Error:Insert/update failed";
                                }
                                LblnErrs = true;
                            }
                        }
                        else
                        {
                            LstrErrorMsg = "Error:Database connective";
                            LblnErrs = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from parsing or the database call are reported as "Error:" messages.
                LstrErrorMsg = "Error:" + ex.Message;
                LblnErrs = true;
            }

            XmlDocument xmlDocumentWithData = new XmlDocument();
            xmlDocumentWithData = LobjCommon.GetResults(LblnErrs, LstrErrorMsg, 0, LdstResult);

            LobjCommon = null;

            return (xmlDocumentWithData);
        }



        /// <summary>
        /// A serializable line with one property per element. XmlElement maps each property to a
        /// lower-case element name, so XmlSerializer reads and writes &lt;rv_number&gt;,
        /// &lt;item_id&gt; and the rest. Being nested, it is named FNBService.Receipt from outside,
        /// and the implicit parameterless constructor is what XmlSerializer needs to create
        /// instances.
        /// </summary>
        [Serializable]
        public class Receipt
        {
            /// <summary>
            /// These are backing fields. XmlSerializer works through the public properties, not
            /// these private fields.
            /// </summary>
            private int rv_number;
            /// <summary>
            /// Held as a string, so no date parsing happens when the element is read or written.
            /// </summary>
            private string rv_date;
            private string item_id;
            private string fnb_unit_id;
            /// <summary>
            /// Quantity and value are decimals, so the element text must parse as a decimal when
            /// deserialized.
            /// </summary>
            private decimal quantity;
            /// <summary>
            /// Backs the Value property, which serializes under the element name value.
            /// </summary>
            private decimal itemvalue;
            private int item_seq_id;
            private string pack_id;
            private string item_desc;


            /// <summary>
            /// An int element. Text that does not parse as an int makes XmlSerializer fail to
            /// deserialize the receipt.
            /// </summary>
            [XmlElement("rv_number")]
            public int RVNumber
            {
                get { return rv_number; }
                set { rv_number = value; }
            }

            [XmlElement("rv_date")]
            public string RVDate
            {
                get { return rv_date; }
                set { rv_date = value; }
            }

            [XmlElement("item_id")]
            public string ItemId
            {
                get { return item_id; }
                set { item_id = value; }
            }
            [XmlElement("pack_id")]
            public string PackId
            {
                get { return pack_id; }
                set { pack_id = value; }
            }

            [XmlElement("item_desc")]
            public string ItemDesc
            {
                get { return item_desc; }
                set { item_desc = value; }
            }
            
            [XmlElement("fnb_unit_id")]
            public string Fnbunit
            {
                get { return fnb_unit_id; }
                set { fnb_unit_id = value; }
            }


            [XmlElement("quantity")]
            public decimal Quantity
            {
                get { return quantity; }
                set { quantity = value; }
            }

            /// <summary>
            /// The element name is value while the property is Value. XML names are case-sensitive,
            /// so documents must use the lower-case form.
            /// </summary>
            [XmlElement("value")]
            public decimal Value
            {
                get { return itemvalue; }
                set { itemvalue = value; }
            }


            /// <summary>
            /// Another int element. Missing elements leave the field at its default of 0 after
            /// deserialization.
            /// </summary>
            [XmlElement("item_seq_id")]
            public int ItemSeqId
            {
                get { return item_seq_id; }
                set { item_seq_id = value; }
            }

        }

    }
