/*
 * Runs clsCommonFunctions against procedures registered with StandInFixture, then checks the
 * returned rows, the status message, the output values and the command text the fixture recorded.
 * Each call builds a fresh clsCommonFunctions from CommonFunctionTests.LogParam and passes in the
 * connection from its GetConnetion. The "db" collection keeps these tests from running in parallel
 * with other classes in that collection.
 */
using System.Data;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;
using Xunit;

[Collection("db")]
public class StandInTests
{
    [Fact]
    public void FetchDataGetsRowsStatusAndOutputsOfAProcedure()
    {
        // Declares only @property_id and @amount, with one typed row whose column types come from
        // the spec string.
        StandInFixture.Procedure("backprocdb..st_demo", new[] { "@property_id", "@amount" }, 0, null,
            StandInFixture.Table("code,amount:decimal,posted:date,qty:int,done:bit", new object[] { "A1", 12.5m, new System.DateTime(2024, 3, 5), 7, true }));
        clsCommonFunctions LobjCommon = new clsCommonFunctions(CommonFunctionTests.LogParam("P1", "AGL"), "test");
        DBActivity LobjCon = LobjCommon.GetConnetion();
        string LsMsg = "";
        // Passes @unknown, which the procedure does not declare, to show that undeclared names are
        // left out of the call.
        DataSet LobjDs = LobjCommon.FetchData(LobjCon, "backprocdb..st_demo", new object[] { "@property_id", "@unknown", "@amount" }, new object[] { "P1", "x", "10.25" }, new object[] { "varchar", "varchar", "decimal" }, ref LsMsg);
        Assert.Equal("true", LsMsg);
        Assert.Equal("A1", LobjDs.Tables[0].Rows[0]["code"]);
        // Each column keeps its declared type, so the decimal, date, int and bit values compare as
        // typed values rather than strings.
        Assert.Equal(12.5m, LobjDs.Tables[0].Rows[0]["amount"]);
        Assert.Equal(new System.DateTime(2024, 3, 5), LobjDs.Tables[0].Rows[0]["posted"]);
        Assert.Equal(7, LobjDs.Tables[0].Rows[0]["qty"]);
        Assert.Equal(true, LobjDs.Tables[0].Rows[0]["done"]);
        string LsCalls = StandInFixture.TakeCalls();
        // The recorded EXEC has no @unknown and quotes 10.25 as text.
        Assert.Contains("EXEC backprocdb..st_demo @property_id='P1', @amount='10.25'", LsCalls);
        // A name without a database asks sp_help of the current one.
        StandInFixture.Procedure("st_demo", new[] { "@property_id" }, 0, null);
        // A new instance, so the first call's state is not reused.
        LobjCommon = new clsCommonFunctions(CommonFunctionTests.LogParam("P1", "AGL"), "test");
        LobjCommon.FetchData(LobjCommon.GetConnetion(), "st_demo", new object[] { "@property_id" }, new object[] { "P1" }, new object[] { "varchar" }, ref LsMsg);
        LsCalls = StandInFixture.TakeCalls();
        Assert.Contains("exec sp_help N'st_demo'", LsCalls);
        Assert.Contains("EXEC st_demo @property_id='P1'", LsCalls);
    }

    [Fact]
    public void ProcedureReturnStatusAndOutputValuesComeBack()
    {
        StandInFixture.Procedure("sprocdb..mn01_getProperty", new[] { "@ChainID", "@UnitID", "@PropertyId", "@PropertyName" }, 1, new[,] { { "@PropertyId", "P1" }, { "@PropertyName", "Grand Hotel" } });
        clsCommonFunctions LobjCommon = new clsCommonFunctions(CommonFunctionTests.LogParam("", "AGL"), "test");
        string LsPropertyId = "", LsPropertyName = "";
        bool LbOk = LobjCommon.GetProperty(LobjCommon.GetConnetion(), "C1", "U9", ref LsPropertyId, ref LsPropertyName);
        // The registered return status of 1 makes GetProperty return false, yet the output values
        // still reach both ref strings.
        Assert.False(LbOk);
        Assert.Equal("P1", LsPropertyId);
        Assert.Equal("Grand Hotel", LsPropertyName.Trim());
    }

    [Fact]
    public void UnknownProcedureIsTheDatabaseErrorPath()
    {
        clsCommonFunctions LobjCommon = new clsCommonFunctions(CommonFunctionTests.LogParam("P1", "AGL"), "test");
        string LsMsg = "";
        // No procedure is registered here, so FetchData throws instead of filling the message.
        System.Exception LobjError = Assert.ThrowsAny<System.Exception>(() => LobjCommon.FetchData(LobjCommon.GetConnetion(), "backprocdb..no_such_proc", new object[0], new object[0], new object[0], ref LsMsg));
        // The newline is replaced by Environment.NewLine so the expected text matches on any
        // platform.
        Assert.Equal("Invalid Database Parameter Value\nParameter name: Database Exception".Replace("\n", System.Environment.NewLine), LobjError.Message);
    }
}
