/*
 * Drives each FNBService method against a registered procedure answer. It checks the status string
 * that StandInFixture.Status reads from the returned XmlDocument, and where it matters the
 * recorded SQL text too. Call bundles the usual steps: it registers the procedure with status 0,
 * clears earlier calls, runs the service method and answers the status, a newline and the call
 * text together. Status strings have the form RESULT|message|, and input checks answer FAIL|Error:
 * followed by their message.
 */
using System;
using System.Xml;
using Xunit;

[Collection("db")]
public class FNBServiceTests
{
    /// <summary>
    /// One sale row; services that post rows rewrap it as Table and Row elements and add a rowid
    /// counting from 1.
    /// </summary>
    private const string Sales = "<?xml version=\"1.0\"?><sales><sale><item>TEA</item><qty>2</qty></sale></sales>";

    private static string Call(string LsProcedure, Func<XmlDocument> LobjCall, params System.Data.DataTable[] LobjTables)
    {
        // The name list covers every parameter any test here expects, so one registration fits
        // each service call.
        StandInFixture.Procedure(LsProcedure, new[] { "@xmlsalesdata", "@xmldata", "@xmlpositemsdata", "@property_id", "@user_id", "@call_from", "@which_pos", "@outlet_id", "@caller", "@rv_number", "@rv_date", "@corporate", "@mode", "@item_flag", "@refresh_cost", "@start_date", "@source" }, 0, null, LobjTables);
        StandInFixture.TakeCalls();
        string LsStatus = StandInFixture.Status(LobjCall());
        // Status comes first, so StartsWith checks the result and Contains checks the SQL after
        // the newline.
        return LsStatus + "\n" + StandInFixture.TakeCalls();
    }

    [Fact]
    public void ProcessBOMSendsPropertyUserAndCaller()
    {
        string LsRun = Call("backprocdb..fb15q_Save_new", () => new FNBService().ProcessBOM(Sales, "P1", "U1", "POS"), StandInFixture.Table("cost:decimal", new object[] { 3.5m }));
        Assert.StartsWith("SUCCESS||", LsRun);
        // The sales XML is sent reshaped into Table/Row elements with rowid 1 on the single row.
        Assert.Contains("@xmlsalesdata='<Table><Row><item>TEA</item><qty>2</qty><rowid>1</rowid></Row></Table>', @property_id='P1', @user_id='U1', @call_from='POS'", LsRun);
        // An empty XML string is refused with the valid-XML message.
        Assert.Equal("FAIL|Error:Please provide valid XML|", StandInFixture.Status(new FNBService().ProcessBOM("", "P1", "U1", "POS")));
    }

    [Fact]
    public void CreateDeptLinkSendsTheRestaurant()
    {
        string LsRun = Call("backprocdb..ivcreate_dept_link", () => new FNBService().CreateDeptLink("R1", "Cafe", "F", "P1", "U1", "A", "POS"));
        Assert.StartsWith("SUCCESS||", LsRun);
        Assert.Contains("@property_id='P1', @user_id='U1', @mode='A', @call_from='POS'", LsRun);
        // An empty type is refused; F is accepted.
        Assert.Equal("FAIL|Error:Please provide the type(F/B/T/O)|", StandInFixture.Status(new FNBService().CreateDeptLink("R1", "Cafe", "", "P1", "U1", "A", "POS")));
    }

    [Fact]
    public void CreateUpdateItemSendsTheItem()
    {
        string LsRun = Call("backprocdb..iv02q_06_Save", () => new FNBService().CreateUpdateItem("I1", "Tea", "B", "P1", "U1", "2024-03-05", "POS"));
        Assert.StartsWith("SUCCESS||", LsRun);
        Assert.Contains("@call_from='POS'", LsRun);
    }

    [Fact]
    public void CreateUpdateRecipeGroupSendsTheGroup()
    {
        string LsRun = Call("backprocdb..fb12q_02_Save", () => new FNBService().CreateUpdateRecipeGroup("G1", "Drinks", "B", "A", "U1", "P1", "POS"));
        Assert.StartsWith("SUCCESS||", LsRun);
        Assert.Contains("@mode='A', @call_from='POS'", LsRun);
    }

    [Fact]
    public void GetPotentialcostAnswersTheCost()
    {
        // The cost table answers with a decimal, which the service writes out as 1.25.
        StandInFixture.Procedure("backprocdb..fb_get_Potetial_cost", new[] { "@refresh_cost" }, 0, null, StandInFixture.Table("pos_item_code,potential_cost:decimal,status", new object[] { "TEA", 1.25m, "OK" }));
        XmlDocument LobjAnswer = new FNBService().GetPotentialcost("N", "P1", "TEA", "U1");
        // The cost row comes back under a POTENTIALCOST element, and a refresh flag of X is
        // refused as neither Y nor N.
        Assert.Equal("1.25", LobjAnswer.SelectSingleNode("/belvano/POTENTIALCOST/potential_cost").InnerText);
        Assert.Equal("FAIL|Error:Please provide Proper Refresh Cost (Y/N)|", StandInFixture.Status(new FNBService().GetPotentialcost("X", "P1", "TEA", "U1")));
    }

    [Theory]
    [InlineData("ImportRestaurant")]
    [InlineData("ImportPOSItemGroup")]
    [InlineData("ImportPOSItemMaster")]
    [InlineData("ImportPOSMenu")]
    [InlineData("ImportPOSKOT")]
    [InlineData("ImportPOSItemMenuRestaurantLink")]
    [InlineData("ImportPOSMealType")]
    public void MasterImportsSendTheXmlWithCallerAPI(string LsMethod)
    {
        // All seven imports share one four-string signature and are called by reflection. Each
        // posts to the same transfer procedure and adds caller API.
        Func<XmlDocument> LobjCall = () => (XmlDocument)typeof(FNBService).GetMethod(LsMethod).Invoke(new FNBService(), new object[] { "<items><item><code>1</code></item></items>", "P1", "N", "U1" });
        string LsRun = Call("backprocdb..fb23_transfer_SQLTCH_MASTER_TCH", LobjCall);
        Assert.StartsWith("SUCCESS||", LsRun);
        Assert.Contains("@xmldata='<items><item><code>1</code></item></items>', @property_id='P1', @corporate='N', @user_id='U1', @caller='API'", LsRun);
    }

    [Fact]
    public void MasterImportRefusesMissingCorporateAndFailedStatus()
    {
        // An empty corporate flag is refused.
        Assert.Equal("FAIL|Error:Please provide the Corporate flag|", StandInFixture.Status(new FNBService().ImportRestaurant("<a><b>1</b></a>", "P1", "", "U1")));
        // A procedure status of 1 becomes the insert/update failure message.
        StandInFixture.Procedure("backprocdb..fb23_transfer_SQLTCH_MASTER_TCH", new[] { "@xmldata" }, 1, null);
        Assert.Equal("FAIL|Error:Insert/update failed|", StandInFixture.Status(new FNBService().ImportRestaurant("<a><b>1</b></a>", "P1", "N", "U1")));
    }

    [Fact]
    public void ImportFNBSalesSendsTheSales()
    {
        string LsRun = Call("backprocdb..fb23_transfer_SQLTCH_TCH", () => new FNBService().ImportFNBSales("<sales><sale><item>TEA</item></sale></sales>", "P1", "U1"));
        Assert.StartsWith("SUCCESS||", LsRun);
        Assert.Contains("@xmldata='<sales><sale><item>TEA</item></sale></sales>', @property_id='P1', @user_id='U1'", LsRun);
    }

    [Fact]
    public void GetPOSItemAnswersTheItems()
    {
        StandInFixture.Procedure("backprocdb..get_POS_Item", new[] { "@property_id", "@item_flag" }, 0, null, StandInFixture.Table("item_code", new object[] { "TEA" }));
        XmlDocument LobjAnswer = new FNBService().GetPOSItem("P1", "I");
        Assert.Contains("<item_code>TEA</item_code>", LobjAnswer.OuterXml);
        Assert.Equal("FAIL|Error:Please provide Item Flag(I/R)|", StandInFixture.Status(new FNBService().GetPOSItem("P1", "")));
    }

    [Fact]
    public void ExportReceiptDetailsChecksTheNumberAndSendsTheDates()
    {
        StandInFixture.Procedure("backprocdb..transfer_receipt_detail", new[] { "@rv_number", "@rv_date", "@property_id" }, 0, null, StandInFixture.Table("rv_number:int", new object[] { 12 }));
        StandInFixture.TakeCalls();
        XmlDocument LobjAnswer = new FNBService().ExportReceiptDetails("2024-03-05", "12", "P1", "2024-03-06", "O1", "RV");
        Assert.Equal("SUCCESS||", StandInFixture.Status(LobjAnswer));
        // The number goes out as '12' and the date string as a midnight datetime literal.
        Assert.Contains("@rv_number='12', @rv_date='2024-03-05 00:00:00.000', @property_id='P1'", StandInFixture.TakeCalls());
        // A number with a letter in it is refused by the numeric check.
        Assert.Equal("FAIL|Error: Tranaction Number should be numeric type.|", StandInFixture.Status(new FNBService().ExportReceiptDetails("2024-03-05", "12A", "P1", "2024-03-06", "O1", "RV")));
        // An unparsable date also answers FAIL, with error text not pinned down here.
        Assert.StartsWith("FAIL|Error:", StandInFixture.Status(new FNBService().ExportReceiptDetails("not a date", "12", "P1", "2024-03-06", "O1", "RV")));
    }

    [Fact]
    public void ProcessReceiptDataSendsWhichPOS()
    {
        string LsRun = Call("backprocdb..get_receipt_details", () => new FNBService().ProcessReceiptData(Sales, "P1", "U1", "QSR"));
        Assert.StartsWith("SUCCESS||", LsRun);
        Assert.Contains("@which_pos='QSR'", LsRun);
    }

    [Fact]
    public void ProcessSaleSendsThePeriodAndOutlet()
    {
        string LsRun = Call("backprocdb..fb23_transfer_SQLTCH_TCH", () => new FNBService().ProcessSale(Sales, "2024-03-01", "2024-03-05", "P1", "U1", "O1", "POS"));
        Assert.StartsWith("SUCCESS||", LsRun);
        // The start date string goes out as a midnight datetime literal.
        Assert.Contains("@start_date='2024-03-01 00:00:00.000'", LsRun);
        Assert.Contains("@outlet_id='O1', @which_pos='POS'", LsRun);
        // An empty outlet is refused by ProcessSale.
        Assert.Equal("FAIL|Error:Please provide the Outlet Id|", StandInFixture.Status(new FNBService().ProcessSale(Sales, "2024-03-01", "2024-03-05", "P1", "U1", "", "POS")));
    }

    [Fact]
    public void QSRProcessSaleSendsThePeriod()
    {
        // Unlike ProcessSale, an empty outlet is accepted here.
        string LsRun = Call("backprocdb..fb23_transfer_SQLTCH_TCH", () => new FNBService().QSRProcessSale(Sales, "2024-03-01", "2024-03-05", "P1", "U1", "", "QSR"));
        Assert.StartsWith("SUCCESS||", LsRun);
        Assert.Contains("@which_pos='QSR'", LsRun);
        // With AuthFlag set to Y, the call is refused for missing credentials in the request
        // header; the setting ends with the block.
        using (StandInFixture.With("AuthFlag", "Y"))
        {
            Assert.Equal("FAIL|Error in authentication, missing User Credentials in the request header|", StandInFixture.Status(new FNBService().QSRProcessSale(Sales, "2024-03-01", "2024-03-05", "P1", "U1", "", "QSR")));
        }
    }

    [Fact]
    public void PostVarianceStockSendsTheRows()
    {
        string LsRun = Call("backprocdb..PostPOSStock", () => new FNBService().PostVarianceStock(Sales, "P1", "U1"));
        Assert.StartsWith("SUCCESS||", LsRun);
        // Posted rows carry a rowid here too.
        Assert.Contains("<rowid>1</rowid>", LsRun);
    }

    [Fact]
    public void ImportRequisitionSendsTheSource()
    {
        string LsRun = Call("backprocdb..import_requisitions", () => new FNBService().ImportRequisition("<rq><row><item>TEA</item></row></rq>", "P1", "U1", "POS"), StandInFixture.Table("rq_no", new object[] { "RQ1" }));
        Assert.StartsWith("SUCCESS||", LsRun);
        // The last argument reaches @source.
        Assert.Contains("@source='POS'", LsRun);
    }

    [Fact]
    public void GetPOSItemStockStatusSendsOutletAndWhichPOS()
    {
        string LsRun = Call("backprocdb..GetPOSItemStockStatus", () => new FNBService().GetPOSItemStockStatus("<items><item><code>TEA</code></item></items>", "P1", "U1", "O1", "POS"), StandInFixture.Table("code,stock:decimal", new object[] { "TEA", 4m }));
        Assert.StartsWith("SUCCESS||", LsRun);
        // Outlet and the last argument are sent as @outlet_id and @which_pos.
        Assert.Contains("@outlet_id='O1', @which_pos='POS'", LsRun);
    }
}
