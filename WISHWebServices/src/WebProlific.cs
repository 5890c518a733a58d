/*
 * Publishes a set of SOAP operations through the ASP.NET ASMX runtime, each one a thin
 * pass-through to one of five back-end classes: ARService, APService, GLService, UserSetup and
 * FNBService. Every web method reads the caller's Credentials SOAP header and builds a fresh
 * service object with it. It then forwards its own parameters unchanged to a same- or
 * similarly-named method and returns that method's XmlDocument as the SOAP response. No state is
 * shared between operations beyond the inherited header member, and no call order is imposed here.
 * Exceptions from the service layer are rethrown and reach clients as SOAP faults.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Data.SqlClient;

/// <summary>
/// The namespace qualifies every request and response element and the SOAPAction of each operation
/// in the generated WSDL, so changing it breaks every client built against the current contract.
/// Claiming BasicProfile1_1 conformance makes the runtime check the binding against that profile,
/// so, for example, two web methods sharing a name would need distinct MessageName values.
/// </summary>
[WebService(Namespace = "http://www.vendor.example/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class WebProlific : WIFServiceBase
{
    /// <summary>
    /// The ASMX runtime builds a new instance for each request with this parameterless constructor,
    /// so nothing set on the object survives from one call to the next. Apart from the method
    /// parameters, the only per-call input is the Credentials header.
    /// </summary>
    public WebProlific()
    {

    }


    //Imports AR Group
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportARGroup(string strARGroupXML, string strPropertyID, string strSourceID)
    {
        // The SoapHeader attribute makes the runtime deserialize the inbound Credentials header
        // into the inherited member before this body runs. The service object takes that value at
        // construction, so each request's header goes to its own new ARService rather than to a
        // shared one.
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            // The payload arrives as a plain string, not an XmlDocument, so the SOAP layer does no
            // XML parsing or schema check on it. The string reaches ARService exactly as the
            // client sent it, together with the property and source ids.
            objXmlDocument = objARService.ImportARGroup(strARGroupXML, strPropertyID, strSourceID);

            // The document returned by ARService is serialized into the SOAP response body as is.
            // This method adds no status wrapper, so any success or error detail short of an
            // exception is whatever ARService put in the document.
            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            // Any failure in the service call leaves the method here. The ASMX runtime turns the
            // escaping exception into a SOAP fault, so the client receives a fault instead of an
            // XmlDocument.
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }

    //Imports AR Master
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportARMaster(string strARMasterXML, string strPropertyID, string strSourceID)
    {
        // Same shape as ImportARGroup: a new ARService per request carrying the header, with the
        // master XML string forwarded untouched alongside the property and source ids.
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            // The argument order must match ARService.ImportARMaster. All three arguments are
            // strings, so a swapped pair would still compile and would silently send the property
            // id in the source id's place.
            objXmlDocument = objARService.ImportARMaster(strARMasterXML, strPropertyID, strSourceID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }



    //To Get the Ar Group Details
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument GetARGroup(string strARGroupID, string strPropertyID)
    {
        // This lookup only reads: the group id and property id come straight from the SOAP
        // request, and the result is returned without any change here.
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            // The parameter names strARGroupID and strPropertyID are also the element names in the
            // SOAP request, so renaming them in this signature changes the wire contract for every
            // client.
            objXmlDocument = objARService.GetARGroup(strARGroupID, strPropertyID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }

    //To Get the Ar Master Details
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument GetARMaster(string strARGroupID, string strARAccountID, string strPropertyID)
    {
        // The lookup is keyed by group id, account id and property id, with the group id ahead of
        // the account id, the same order the balance lookup below uses.
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objARService.GetARMaster(strARGroupID, strARAccountID, strPropertyID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }


    //To Get the Ar Balance
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument GetARBalance(string strARGroupID,
                                    string strARAccountID,
                                    string strPropertyID)
    {
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            // The web operation is named GetARBalance but forwards to GetARBalanceForGroup.
            // Clients see only the web method name, so renaming this method changes the operation
            // in the WSDL, while renaming the service method does not.
            objXmlDocument = objARService.GetARBalanceForGroup(strARGroupID,
                                                                strARAccountID,
                                                                strPropertyID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }



    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument GetStatementOfAccount(string strARAccountID,
                                             DateTime dtDateStart,
                                             DateTime dtDateEnd,
                                             string strPropertyID)
    {
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            // The two DateTime parameters are deserialized from xsd:dateTime values before this
            // method runs, so a malformed date is rejected by the runtime and never reaches
            // ARService. Whether the start precedes the end is not checked at this layer.
            objXmlDocument = objARService.GetStatementOfAccount(strARAccountID,
                                                                dtDateStart,
                                                                dtDateEnd,
                                                                strPropertyID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }

    //To Get the AR Settle Status
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument GetARSettle(string strARAccountID,
                                             string strARDocNo,
                                             int iARInvoiceNo,
                                             DateTime dtDateStart,
                                             DateTime dtDateEnd,
                                             string strPropertyID,
                                             string strUserID, 
                                             string strSourceID)
    {
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            // Eight arguments are forwarded by position, and iARInvoiceNo is the only int among
            // them. A non-numeric value for it fails deserialization before this method runs. Here
            // strUserID comes before strSourceID.
            objXmlDocument = objARService.GetARSettle(strARAccountID,
                                                                strARDocNo,
                                                                iARInvoiceNo,
                                                                dtDateStart,
                                                                dtDateEnd,
                                                                strPropertyID,
                                                                strUserID,
                                                                strSourceID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument GetARCreditTransaction(string strARAccountID,
                                            string strARDocNo,
                                            int iARTransactionNo,
                                            string strPropertyID,
                                            string strUserID,
                                            string strSourceID)
    {
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            // Uses the same identification as GetARSettle (account id, document number, an integer
            // number) but without a date range; the integer here is iARTransactionNo rather than
            // an invoice number.
            objXmlDocument = objARService.GetARCreditTransaction(strARAccountID,
                                                                 strARDocNo,
                                                                iARTransactionNo,
                                                                strPropertyID,
                                                                strUserID,
                                                                strSourceID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }

    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument GetARIFTransactionInquiry(DateTime dtDateStart,
                                             DateTime dtDateEnd,
                                             string strRequestType,
                                             string strPropertyID,
                                             string strOutletID,
                                             string strSourceID, 
                                             string strUserID)
    {
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            // The order differs from GetARSettle: the date range comes first, and strSourceID
            // precedes strUserID. Both lists must stay in step with
            // ARService.GetARIFTransactionInquiry, since every string slot accepts any string.
            objXmlDocument = objARService.GetARIFTransactionInquiry(dtDateStart,
                                                                dtDateEnd,
                                                                 strRequestType,
                                                                strPropertyID,
                                                                 strOutletID,
                                                                strSourceID,
                                                                strUserID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument GetGLIFTransactionInquiry(DateTime dtDateStart,
                                             DateTime dtDateEnd,
                                             string strRequestType,
                                             string strPropertyID,
                                             string strOutletID,
                                             string strSourceID,
                                             string strUserID)
    {
        // Takes the same seven parameters as the AR interface inquiry and is also handled by
        // ARService, not GLService. Only ExportGLMaster goes through GLService.
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objARService.GetGLIFTransactionInquiry(dtDateStart,
                                                                dtDateEnd,
                                                                 strRequestType,
                                                                strPropertyID,
                                                                 strOutletID,
                                                                strSourceID,
                                                                strUserID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }

    // Import AR Interface TransactionXML
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportARIFTransaction(string strARIFTransactionXML,
                                             DateTime dtImportDate,
                                             string strPropertyID,
                                             string strSourceID)
    {
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            // dtImportDate is a DateTime from the SOAP request, separate from any dates inside the
            // XML payload. Both are handed to ARService.ImportARIFTransaction, and this method
            // does not compare them.
            objXmlDocument = objARService.ImportARIFTransaction(strARIFTransactionXML,
                                                                dtImportDate,
                                                                strPropertyID,
                                                                strSourceID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }


    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportARGuestLedger(string strARGuestLedgerXML,
                                             DateTime dtImportDate,
                                             string strPropertyID,
                                             string strSourceID)
    {
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            // Takes the same four inputs in the same order as ImportARIFTransaction and differs
            // only in the ARService method it targets.
            objXmlDocument = objARService.ImportARGuestLedger(strARGuestLedgerXML, dtImportDate, strPropertyID, strSourceID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }

    /// <summary>
    /// The Description text is published in the WSDL and on the service help page for this
    /// operation.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod(Description = "This Method will be processed the Revenue GL Ledger")]
    public XmlDocument ImportGLIFTransaction(string strGLIFTransactionXML,
                                                DateTime dtImportDate,
                                                string strPropertyID,
                                                string strSourceID)
    {
        ARService objARService = new ARService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();
            // Although it carries GL data, this import is routed through ARService, like the GL
            // interface inquiry above.
            objXmlDocument = objARService.ImportGLIFTransaction(strGLIFTransactionXML, dtImportDate, strPropertyID, strSourceID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objARService = null;
        }
    }

    #region GetAPTDSMaster
    /// <summary>
    /// dtFromDate is a DateTime parsed by the SOAP serializer, while dtToDate, despite its prefix,
    /// is a string passed to APService as sent. The two bounds of the range therefore arrive in
    /// different forms, and only the lower one is checked as a date on the way in.
    /// </summary>
    [SoapHeader("Credentials")]
    [WebMethod(Description = "This Method will provide xml data for AP master and TDS when invoked")]
    public XmlDocument ExportAPTDS(DateTime dtFromDate, string dtToDate, string strUserID, string strPropertyID)
    {
        // First operation to use APService. It is built from the same Credentials header as the AR
        // operations.
        APService objAPService = new APService(Credentials); 
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objAPService.ExportAPTDS(dtFromDate, dtToDate, strUserID, strPropertyID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objAPService = null;
        }
    }
    #endregion

    #region GetAPTDSMaster_Confirm
    /// <summary>
    /// Takes an integer transaction id together with the user and property. This class keeps
    /// nothing between calls, so whatever ties this id to an earlier export lies outside this
    /// method.
    /// </summary>
    [SoapHeader("Credentials")]
    [WebMethod(Description = "This Method will confrm the AP master and TDS detail successfully transferred")]
    public XmlDocument ExportAPTDS_Confirm(int iTransactionID, string strUserID, string strPropertyID)
    {
        APService objAPService = new APService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objAPService.ExportAPTDS_Confirm(iTransactionID, strUserID, strPropertyID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objAPService = null;
        }
    }
    #endregion

    #region Import_TDSChallan
    /// <summary>
    /// Unlike the AR imports, this one takes a user id instead of a source id, and no import date.
    /// </summary>
    [SoapHeader("Credentials")]
    [WebMethod(Description = "This Method will update TDS challan details")]
    public XmlDocument Import_TDSChallan(string strTDSChallanXML, string strUserID, string strPropertyID)
    {
        APService objAPService = new APService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            // The challan XML is forwarded as the raw string from the request, with no parsing at
            // this layer.
            objXmlDocument = objAPService.Import_TDSChallan(strTDSChallanXML, strUserID, strPropertyID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objAPService = null;
        }
    }
    #endregion

    /// <summary>
    /// strWithReceipt is a string, not a bool, so the SOAP contract does not limit which flag
    /// values reach APService. iSrlNo is an int and must deserialize as one before the method runs.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportAPIFTransaction(string strAPIFTransactionXML,
                                             string strWithReceipt,
                                             DateTime dtImportDate,
                                             string strPropertyID,
                                             string strOutletID,
                                             string strSourceID,
                                             int iSrlNo)

    {
        // The local variable's casing differs from the other APService variables, but the object
        // is built the same way, from the request's Credentials header.
        APService objapService = new APService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objapService.ImportAPIFTransaction(strAPIFTransactionXML,
                                                                strWithReceipt,
                                                                dtImportDate,
                                                                strPropertyID,
                                                                strOutletID,
                                                                strSourceID,
                                                                iSrlNo);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objapService = null;
        }
    }

    #region GLMaster
    /// <summary>
    /// strIncludeFrozen is a string flag, so its accepted values are set by GLService rather than
    /// by the SOAP contract.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ExportGLMaster(string strPropertyID, string strIncludeFrozen)

    {
        // This is the only method here that constructs GLService; the variable is named
        // objGLMaster but holds a GLService.
        GLService objGLMaster = new GLService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objGLMaster.ExportGLMaster(strPropertyID, strIncludeFrozen);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objGLMaster = null;
        }
    }
    #endregion

    #region "GetGLMaster"
    /// <summary>
    /// Unlike ExportGLMaster, this query is served by APService and adds a single-account filter
    /// and a date range. The frozen flag is the third argument here but the second in
    /// ExportGLMaster, so the two signatures are not interchangeable.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod(Description = "Chart of Accounts Details")]
    public XmlDocument GetGLMaster(string strPropertyID, string strGLAccount, string strIncludeFrozen, DateTime dtDateFrom, DateTime dtDateTo)
    {
        APService objAPService = new APService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objAPService.GetGLMaster(strPropertyID, strGLAccount, strIncludeFrozen, dtDateFrom, dtDateTo);

            return objXmlDocument;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            objAPService = null;
        }
    }
    #endregion

    #region GetAPVATMaster
    /// <summary>
    /// Follows the GetGLMaster parameter layout exactly, with the VAT code in second position, so
    /// callers can reuse the same property, frozen-flag and date-range values across these master
    /// queries.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod(Description = "AP VAT Master Details")]
    public XmlDocument GetAPVATMaster(string strPropertyID, string strVATCode, string strIncludeFrozen, DateTime dtDateFrom, DateTime dtDateTo)
    {
        APService objAPService = new APService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objAPService.GetAPVATMaster(strPropertyID, strVATCode, strIncludeFrozen, dtDateFrom, dtDateTo);

            return objXmlDocument;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            objAPService = null;
        }
    }
    #endregion

    #region "GetAPDeductionMaster"
    /// <summary>
    /// Same five-argument layout again, with the deduction code second. Each of these master
    /// queries builds its own APService, so calling several in a row creates one service object per
    /// call.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod(Description = "AP Deduction Master Details")]
    public XmlDocument GetAPDeductionMaster(string strPropertyID, string strDeductionCode, string strIncludeFrozen, DateTime dtDateFrom, DateTime dtDateTo)
    {
        APService objAPService = new APService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objAPService.GetAPDeductionMaster(strPropertyID, strDeductionCode, strIncludeFrozen, dtDateFrom, dtDateTo);

            return objXmlDocument;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            objAPService = null;
        }
    }
    #endregion

    #region "GetAPMaster"
    /// <summary>
    /// Adds a second string flag, strIncludeOptionAtributes, before strIncludeFrozen. Because both
    /// flags are strings, swapping them at the call still compiles, so the order must match
    /// APService.GetAPMaster exactly.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod(Description = "AP Master Details")]
    public XmlDocument GetAPMaster(string strPropertyID, string strAPAccount, string strIncludeOptionAtributes, string strIncludeFrozen, DateTime dtDateFrom, DateTime dtDateTo)
    {
        APService objAPService = new APService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objAPService.GetAPMaster(strPropertyID, strAPAccount, strIncludeOptionAtributes, strIncludeFrozen, dtDateFrom, dtDateTo);

            return objXmlDocument;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            objAPService = null;
        }
    }
    #endregion

    #region "GetAPInvoice"
    /// <summary>
    /// Looks up by supplier account, invoice number and a single invoice date rather than a range.
    /// The date is a DateTime, so its time part is whatever the client sent.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod(Description = "Supplier Invoice Details")]
    public XmlDocument GetAPInvoice(string strPropertyID, string strAPAccount, string strInvoiceNo, DateTime dtInvoiceDate)
    {
        APService objAPService = new APService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objAPService.GetAPInvoice(strPropertyID, strAPAccount, strInvoiceNo, dtInvoiceDate);

            return objXmlDocument;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            objAPService = null;
        }
    }
    #endregion

    #region "User Creation"
    /// <summary>
    /// Create and update share this one operation. The mode and caller strings are forwarded
    /// unchecked to UserSetup, where any branching on them happens.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument CreateUpdateUser(string strCaller, string strUserID, string strUserName, string strPassword, string strSaveMode, string strPropertyID)

    {
        // UserSetup is constructed with the same Credentials header as the finance services.
        UserSetup objUserSetup = new UserSetup(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objUserSetup.CreateUpdateUser(strCaller, strUserID, strUserName, strPassword, strSaveMode, strPropertyID);

            return objXmlDocument;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            objUserSetup = null;
        }
    }
    #endregion 

    #region "DeActive User"
    /// <summary>
    /// The user data arrives as an XML string rather than the separate id and name fields
    /// CreateUpdateUser takes, and it is forwarded unparsed.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument DeactiveUser(string strUserXML,
                                    string strPropertyID)

    {
        UserSetup objUserSetup = new UserSetup(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objUserSetup.DeactiveUser(strUserXML, strPropertyID);

            return objXmlDocument;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            objUserSetup = null;
        }
    }
    #endregion

    #region "Active User"
    /// <summary>
    /// ASMX takes the operation name from the method name, so clients call activeUser with a
    /// lowercase first letter. Renaming the method to match DeactiveUser's casing would change the
    /// published operation and SOAPAction for existing callers.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument activeUser(string strUserXML,
                                  string strPropertyID)

    {
        UserSetup objUserSetup = new UserSetup(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objUserSetup.activeUser(strUserXML, strPropertyID);

            return objXmlDocument;
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            objUserSetup = null;
        }
    }
    #endregion


    #region "BOM Process"
    /// <summary>
    /// First of the FNBService operations. Every one of them builds a new FNBService from the
    /// request's Credentials header.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ProcessBOM(string strSalesDataXML,
                                     string strPropertyID,
                                     string strUserID,
                                     string strCaller)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {

            XmlDocument objXmlDocument = new XmlDocument();

            // strCaller is forwarded as sent; this method neither checks nor defaults it.
            objXmlDocument = objFNBService.ProcessBOM(strSalesDataXML, strPropertyID, strUserID, strCaller);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region CreateDeptLink
    /// <summary>
    /// The parameter names after the str prefix are lowercase with underscores. Those names are the
    /// SOAP element names, so clients must send strrest_code, strmode and the rest exactly as
    /// spelled here.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument CreateDeptLink(string strrest_code,
                                      string strrest_description,
                                      string strfbt_flag,
                                      string strPropertyID,
                                      string strUserID,
                                      string strmode,
                                      string strcall_from)

    {
        FNBService objFNBService = new FNBService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            // Seven strings are forwarded by position. strmode is sixth and strcall_from last, the
            // same slots CreateUpdateItem uses for strdate_business and strcall_from.
            objXmlDocument = objFNBService.CreateDeptLink(strrest_code,
                                                          strrest_description,
                                                          strfbt_flag,
                                                          strPropertyID,
                                                          strUserID,
                                                          strmode,
                                                          strcall_from);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region CreateUpdateItem
    /// <summary>
    /// The business date is a string here, not a DateTime, so no date parsing happens at the SOAP
    /// layer and the text reaches FNBService unchanged.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument CreateUpdateItem(string stritem_id_pos,
                                        string stritem_desc_pos,
                                        string strfbt_flag,
                                        string strPropertyID,
                                        string strUserID,
                                        string strdate_business,
                                        string strcall_from)

    {
        FNBService objFNBService = new FNBService(Credentials);
        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.CreateUpdateItem(stritem_id_pos,
                                                          stritem_desc_pos,
                                                          strfbt_flag,
                                                          strPropertyID,
                                                          strUserID,
                                                          strdate_business,
                                                          strcall_from);
            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region Potentail cost
    /// <summary>
    /// The published operation keeps the spelling Potentailcost while it forwards to
    /// FNBService.GetPotentialcost. Renaming the method would rename the operation for every
    /// client.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument Potentailcost(string strRsfreshCost,
                                    string strPropertyID,
                                    string strPosItemCode,
                                    string strUserID)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {

            XmlDocument objXmlDocument = new XmlDocument();

            // strRsfreshCost is the first argument and strPosItemCode the third, with the property
            // id between them in both this signature and the call.
            objXmlDocument = objFNBService.GetPotentialcost(strRsfreshCost, strPropertyID,strPosItemCode, strUserID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region "ImportRestaurant"
    /// <summary>
    /// One of seven FNB imports with the identical signature: XML string, property id, corporate
    /// string and user id. They differ only in which FNBService method receives the payload.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportRestaurant(string strXMLData,
                                        string strPropertyID,
                                        string strCorporate,
                                        string strUserId)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.ImportRestaurant(strXMLData, strPropertyID, strCorporate, strUserId);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region "ImportPOSItemGroup"
    /// <summary>
    /// Same four-argument shape as ImportRestaurant. strCorporate is passed through untouched, and
    /// how it is interpreted is up to FNBService.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportPOSItemGroup(string strXMLData,
                                          string strPropertyID,
                                          string strCorporate,
                                          string strUserId)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.ImportPOSItemGroup(strXMLData, strPropertyID, strCorporate, strUserId);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region ImportPOSItemMaster
    /// <summary>
    /// The user id parameter here is strUserId with a lowercase d, unlike strUserID in ProcessBOM
    /// and the AP methods. The spelling is part of the SOAP element name clients must send.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportPOSItemMaster(string strXMLData,
                                        string strPropertyID,
                                        string strCorporate,
                                        string strUserId)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.ImportPOSItemMaster(strXMLData, strPropertyID, strCorporate, strUserId);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region ImportPOSMenu
    /// <summary>
    /// Forwards to FNBService.ImportPOSMenu with the arguments in declaration order; the menu XML
    /// is not changed at this layer.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportPOSMenu(string strXMLData,
                                        string strPropertyID,
                                        string strCorporate,
                                        string strUserId)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.ImportPOSMenu(strXMLData, strPropertyID, strCorporate, strUserId);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region ImportPOSKOT
    /// <summary>
    /// Each import call is independent, and this class keeps nothing between calls. If this data
    /// depends on records imported by another operation, the caller or FNBService has to enforce
    /// that order.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportPOSKOT(string strXMLData,
                                        string strPropertyID,
                                        string strCorporate,
                                        string strUserId)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.ImportPOSKOT(strXMLData, strPropertyID, strCorporate, strUserId);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region ImportPOSItemMenuRestaurantLink
    /// <summary>
    /// Same four-argument shape again. This wrapper does not check the referenced records before
    /// forwarding.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportPOSItemMenuRestaurantLink(string strXMLData,
                                       string strPropertyID,
                                       string strCorporate,
                                       string strUserId)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.ImportPOSItemMenuRestaurantLink(strXMLData, strPropertyID, strCorporate, strUserId);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region ImportPOSMealType
    /// <summary>
    /// Same shape as the other FNB imports, forwarding to FNBService.ImportPOSMealType.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportPOSMealType(string strXMLData,
                                        string strPropertyID,
                                        string strCorporate,
                                        string strUserId)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.ImportPOSMealType(strXMLData, strPropertyID, strCorporate, strUserId);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion


    #region ImportFNBSales
    /// <summary>
    /// Drops the strCorporate argument the other FNB imports carry, so it takes only the XML
    /// payload, property id and user id.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportFNBSales(string strXMLData,
                                        string strPropertyID,
                                        string strUserId)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.ImportFNBSales(strXMLData, strPropertyID, strUserId);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion


    #region "GetPOSItem"
    /// <summary>
    /// strItemFlag is a string filter forwarded unchecked, so its accepted values are set by
    /// FNBService.GetPOSItem.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument GetPOSItem(string strPropertyID, string strItemFlag)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {

            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.GetPOSItem(strPropertyID, strItemFlag);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region "ExportReceiptDetails"
    /// <summary>
    /// These parameter names (Tranaction_Date, Property_Id, Lsdoc_id and the rest) drop the str
    /// prefix and use their own spelling and casing. Since they are the SOAP element names, they
    /// must be kept exactly as written. Both Tranaction_Date and Date are strings, so neither is
    /// parsed as a date at this layer.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ExportReceiptDetails(string Tranaction_Date,
                                    string Tranaction_Number,
                                    string Property_Id,
                                    string Date,
                                    string Outlet_Id,
                                    string Lsdoc_id)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {

            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.ExportReceiptDetails(Tranaction_Date, Tranaction_Number, Property_Id, Date, Outlet_Id, Lsdoc_id);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region ReceiptData
    /// <summary>
    /// WhichPOS is forwarded unchanged as the last argument. No branching on it happens here, so
    /// one operation serves every value clients send.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ProcessReceiptData(string strSalesDataXML,
                                       string strPropertyID,
                                       string strUserID,
                                       string WhichPOS)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.ProcessReceiptData(strSalesDataXML, strPropertyID, strUserID, WhichPOS);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region SalesData
    /// <summary>
    /// StartDate and EndDate are strings rather than DateTime values, unlike the AR inquiries.
    /// Their format is therefore whatever FNBService.ProcessSale accepts, and the SOAP layer checks
    /// neither.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ProcessSale(string SalesDataXML,
                                   string StartDate,
                                   string EndDate,
                                   string PropertyID,
                                   string UserID,
                                   string OutletId,
                                   string WhichPOS)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.ProcessSale(SalesDataXML,
                                                       StartDate,
                                                       EndDate,
                                                       PropertyID,
                                                       UserID,
                                                       OutletId,
                                                       WhichPOS);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region "QSRSalesData"
    /// <summary>
    /// Same signature and argument order as ProcessSale; only the FNBService method differs, so a
    /// change to one signature should be checked against the other.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument QSRProcessSale(string SalesDataXML,
                                   string StartDate,
                                   string EndDate,
                                   string PropertyID,
                                   string UserID,
                                   string OutletId,
                                   string WhichPOS)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.QSRProcessSale(SalesDataXML,
                                                       StartDate,
                                                       EndDate,
                                                       PropertyID,
                                                       UserID,
                                                       OutletId,
                                                       WhichPOS);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion
    
    #region Varience Stock
    /// <summary>
    /// The XML arrives in a parameter named strSalesDataXML, the same name ProcessBOM and
    /// ProcessReceiptData use. The name only fixes the SOAP element; the payload goes to
    /// FNBService.PostVarianceStock.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument PostVarianceStock(string strSalesDataXML,
                                    string strPropertyID,
                                    string strUserID)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {

            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.PostVarianceStock(strSalesDataXML, strPropertyID, strUserID);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region ImportRequisition
    /// <summary>
    /// Carries WhichPOS like the sales operations but has no strCorporate, unlike the other imports
    /// that take strXMLData with a corporate argument.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument ImportRequisition(string strXMLData,
                                        string strPropertyID,
                                        string strUserId,
                                        string WhichPOS)

    {

        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.ImportRequisition(strXMLData, strPropertyID, strUserId, WhichPOS);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }
    }
    #endregion

    #region"Get PosItemStock Status"
    /// <summary>
    /// The items to check arrive as an XML string along with an outlet id and WhichPOS. The
    /// response is the service's XmlDocument, unchanged.
    /// </summary>
    [SoapHeader("Credentials")]				// WS-I
    [WebMethod]
    public XmlDocument GetPOSItemStockStatus(string strPosItemXML,
                                            string strPropertyID,
                                            string strUserID,
                                            string strOutlet_id,
                                            string WhichPOS)

    {
        FNBService objFNBService = new FNBService(Credentials);

        try
        {
            XmlDocument objXmlDocument = new XmlDocument();

            objXmlDocument = objFNBService.GetPOSItemStockStatus(strPosItemXML, strPropertyID, strUserID, strOutlet_id, WhichPOS);

            return objXmlDocument;
        }
        catch (System.Exception E)
        {
            throw E;
        }
        finally
        {
            objFNBService = null;
        }


    }
    #endregion

}
