using System;
using System.Configuration;
using System.Data;
using System.Text.RegularExpressions;
using System.Xml;
using BELVANO.WISHCommonFunction;

/// <summary>
/// The web services' own helper: the log parameters of a call, the answer document of every web
/// method and the value formatting the services use.
/// </summary>
public class clsCommon
{
    private const string FsCaller = "WISH-WEBSERVICE";

    public clsCommon()
    {
    }

    #region Log Parameters
    /// <summary>
    /// The array read by the positions of LogEntryParam. User, product and chain come from the
    /// WebUserId, WebProductId and WebChainId settings; no server is held yet, so
    /// Connectivity reads WISHDeployment.xml.
    /// </summary>
    public object[] LogParameters(string LsPropertyId, string LsModuleId)
    {
        object[] LobjLogParam = new object[16];
        LobjLogParam[(int)LogEntryParam.UserID] = PFString(ConfigurationManager.AppSettings["WebUserId"]);
        LobjLogParam[(int)LogEntryParam.PropertyID] = PFString(LsPropertyId);
        LobjLogParam[(int)LogEntryParam.ModuleID] = PFString(LsModuleId);
        LobjLogParam[(int)LogEntryParam.ProductID] = PFString(ConfigurationManager.AppSettings["WebProductId"]);
        LobjLogParam[(int)LogEntryParam.ChainID] = PFString(ConfigurationManager.AppSettings["WebChainId"]);
        LobjLogParam[(int)LogEntryParam.Caller] = FsCaller;
        return LobjLogParam;
    }
    #endregion

    #region Results
    /// <summary>
    /// belvano/status with transaction_status (SUCCESS or FAIL), transaction_message and, when
    /// one was made, transaction_id; then each row of the data as an element named after its
    /// table, holding one element per column.
    /// </summary>
    public XmlDocument GetResults(bool LbError, string LsMessage, double LdTransactionId, DataSet LobjData)
    {
        XmlDocument LobjDoc = new XmlDocument();
        LobjDoc.AppendChild(LobjDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
        XmlElement LobjRoot = LobjDoc.CreateElement("belvano");
        LobjDoc.AppendChild(LobjRoot);
        XmlElement LobjStatus = LobjDoc.CreateElement("status");
        LobjRoot.AppendChild(LobjStatus);
        LobjStatus.AppendChild(LobjDoc.CreateElement("transaction_status")).InnerText = LbError ? "FAIL" : "SUCCESS";
        LobjStatus.AppendChild(LobjDoc.CreateElement("transaction_message")).InnerText = PFString(LsMessage);
        if (LdTransactionId != 0)
        {
            LobjStatus.AppendChild(LobjDoc.CreateElement("transaction_id")).InnerText = LdTransactionId.ToString();
        }
        if (!LbError && LobjData != null && LobjData.Tables.Count > 0)
        {
            XmlDocument LobjRows = new XmlDocument();
            LobjRows.LoadXml(LobjData.GetXml());
            foreach (XmlNode LobjRow in LobjRows.DocumentElement.ChildNodes)
            {
                LobjRoot.AppendChild(LobjDoc.ImportNode(LobjRow, true));
            }
        }
        return LobjDoc;
    }
    #endregion

    #region Formatting
    public string PFString(object LobjValue)
    {
        if (LobjValue == null || LobjValue == DBNull.Value) { return ""; }
        return LobjValue.ToString();
    }

    /// <summary>
    /// A date, a date text or a cell in the database form of clsCommonFunctions.ToDBDateFormat; a
    /// text that is no date throws.
    /// </summary>
    public string PFDBDateFormat(object LobjDate)
    {
        return new clsCommonFunctions(null, "clsCommon.cs").ToDBDateFormat(LobjDate);
    }

    /// <summary>
    /// LsFormat in the caller's letters, for example "YYYYMMDD".
    /// </summary>
    public string PFDateFormat(DateTime LdtDate, string LsFormat)
    {
        return LdtDate.ToString(LsFormat.Replace("YYYY", "yyyy").Replace("YY", "yy").Replace("DD", "dd"));
    }

    public string RemoveXMLVersionTag(string LsXml)
    {
        return Regex.Replace(LsXml, @"<\?xml[^>]*\?>", "").Trim();
    }

    /// <summary>
    /// One field of a row: an element (LbElement) or an attribute, with its value's special
    /// characters replaced when LbReplaceSpecialChar is set.
    /// </summary>
    public string SetXMLAttributes(string LsName, string LsValue, bool LbReplaceSpecialChar, bool LbElement)
    {
        if (LbReplaceSpecialChar) { LsValue = ReplaceSpecialCharValue(LsValue); }
        if (LbElement) { return "<" + LsName + ">" + LsValue + "</" + LsName + ">"; }
        return " " + LsName + "=\"" + LsValue + "\"";
    }

    /// <summary>
    /// Replaces the characters that XML reserves by their entities.
    /// </summary>
    public string ReplaceSpecialCharValue(object LobjValue)
    {
        return System.Security.SecurityElement.Escape(PFString(LobjValue));
    }

    public bool IsAllDigits(string LsValue)
    {
        return !string.IsNullOrEmpty(LsValue) && Regex.IsMatch(LsValue, "^[0-9]+$");
    }
    #endregion
}
