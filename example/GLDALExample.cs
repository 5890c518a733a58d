// The README's example of the libraries: opens a DBActivity through clsCommonFunctions.GetConnetion
// (WISHDeployment.xml of web/ points at the SQL Server stand-in), loads and saves a general-ledger
// main group through BELVANO.GLDAL, and asks the business date through BELVANO.WISHCommonFunction.
using System;
using System.Data;
using BELVANO.GLDAL;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;

/// <summary>
/// Builds the same sixteen-slot log array that clsCommon.LogParameters builds, indexed by
/// LogEntryParam; slots not set here stay null.
/// </summary>
public static class GLDALExample
{
    public static void Main()
    {
        object[] LobjLogParam = new object[16];
        LobjLogParam[(int)LogEntryParam.UserID] = "MANAGER";
        LobjLogParam[(int)LogEntryParam.PropertyID] = "P1";
        LobjLogParam[(int)LogEntryParam.ModuleID] = "AGL";
        LobjLogParam[(int)LogEntryParam.ProductID] = "WISH";
        LobjLogParam[(int)LogEntryParam.ChainID] = "C1";
        LobjLogParam[(int)LogEntryParam.Caller] = "EXAMPLE";
        clsCommonFunctions LobjCommon = new clsCommonFunctions(LobjLogParam, "GLDALExample");

        // Passed by ref, so what LobjParam holds after the call is whatever LoadDlgData leaves in
        // it.
        object[] LobjParam = { "" };
        string LsErrorCode = "", LsErrorMsg = "", LsStatusMsg = "";
        DataSet LdsGroups = new clsMainGroupCode(LobjLogParam).LoadDlgData(LobjCommon.GetConnetion(), ref LobjParam, 0, ref LsErrorCode, ref LsErrorMsg);
        // Reads Tables[0] with no check, so the load must return a DataSet with at least one table
        // or this line throws.
        foreach (DataRow LobjRow in LdsGroups.Tables[0].Rows)
        {
            Console.WriteLine("main group " + LobjRow["main_group_code"] + ": " + LobjRow["description"]);
        }

        // The second argument carries the rows as attributes of row elements under root, then two
        // empty strings, then the user.
        new clsMainGroupCode(LobjLogParam).SaveXMLData(LobjCommon.GetConnetion(), 0, new[] { "<root><row main_group_code=\"EXP\" description=\"Expenses\"/></root>", "", "", "MANAGER" }, ref LsStatusMsg);
        Console.WriteLine("save status message: '" + LsStatusMsg + "'");

        object[] LobjBusiness = { "MANAGER", "AGL" };
        DataSet LdsBusiness = null;
        LobjCommon.BusinessDate(LobjCommon.GetConnetion(), ref LobjBusiness, ref LdsBusiness, ref LsStatusMsg);
        // LobjBusiness starts with two entries but slot 4 is read, so BusinessDate must hand back
        // through ref an array of at least five entries and a filled LdsBusiness. Otherwise this
        // line throws.
        Console.WriteLine("business date " + ((DateTime)LdsBusiness.Tables[0].Rows[0][0]).ToString("yyyy-MM-dd") + ", local currency " + LobjBusiness[4]);
    }
}
