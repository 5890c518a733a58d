/*
 * Drives each GL data-access class through the IDAL interface against the SQL server that
 * StandInFixture runs, checking which procedure each load or save executes and how return statuses
 * and output values come back. Before each call a test writes the procedure's canned answer with
 * StandInFixture.Procedure and empties the call log with TakeCalls, so the log read afterwards
 * holds only the calls made by the code under test. Classes are built by name through reflection
 * with one shared log-parameter array. Call turns a pipe-separated argument string into the
 * arguments of LoadBrwData, LoadDlgData or SaveXMLData.
 */
using System;
using System.Data;
using System.Linq;
using BELVANO.GLDAL;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;
using Xunit;
using GLCommon = BELVANO.GLDAL.clsCommon;

/// <summary>
/// Being in the "db" collection gives this class the same StandInFixture instance as the other test
/// classes. It also keeps xUnit from running them in parallel, which matters because all of them
/// read and delete the same call log.
/// </summary>
[Collection("db")]
public class GLDALTests
{
    /// <summary>
    /// Used both as an argument and, reformatted, inside expected SQL text. Changing it means
    /// changing the expected strings in EditChequeSavesTheCheque and
    /// CopyFromAnotherPropertySendsItsDate as well.
    /// </summary>
    private const string Day = "2024-03-05";

    /// <summary>
    /// Builds the log parameters for every class created here: the common array for property P1 and
    /// module AGL, with slots 4 to 6 overwritten.
    /// </summary>
    private static object[] LogParam()
    {
        object[] LobjParam = CommonFunctionTests.LogParam("P1", "AGL");
        // Slots 5 and 6 reappear as @db_id='3' and @table_id='gl_master' in the table-lock call
        // asserted by BrowseLoadsLockTheWholeTable, so changing them changes that expected text.
        LobjParam[4] = true; LobjParam[5] = 3; LobjParam[6] = "gl_master";
        return LobjParam;
    }

    private static IDAL Create(string LsClass)
    {
        // Looks the class up by name in the assembly that defines IDAL, under the GLDAL namespace,
        // and calls the constructor that takes the log-parameter array. A misspelt name makes
        // GetType return null and CreateInstance throw.
        return (IDAL)Activator.CreateInstance(typeof(IDAL).Assembly.GetType("BELVANO.GLDAL." + LsClass), new object[] { LogParam() });
    }

    /// <summary>
    /// The procedure answers one row (and a lock table); the call's parameters come back from the
    /// stand-in's log.
    /// </summary>
    private static string Procedure(string LsName, int LiStatus, string[,] LsOutputs)
    {
        // Every procedure recorded this way declares no parameters and answers with two tables.
        // The first is a lock row with status 1, delete status 0 and polling time 30; the second
        // is a one-column table holding "A". LiStatus becomes the return status and LsOutputs the
        // output values.
        StandInFixture.Procedure(LsName, null, LiStatus, LsOutputs,
            StandInFixture.Table("LockStatus:int,DeleteStatus:int,PollingTime:int", new object[] { 1, 0, 30 }), StandInFixture.Table("code", new object[] { "A" }));
        // Empties the call log so that calls from earlier tests don't reach the next assertion.
        StandInFixture.TakeCalls();
        return LsName;
    }

    /// <summary>
    /// Each row gives the class, the entry point (brw, dlg, anything else saves), the method id,
    /// the pipe-separated arguments and the procedure name without its database prefix. Empty
    /// fields between bars stay as empty-string arguments.
    /// </summary>
    [Theory]
    [InlineData("clsAccountCode", "brw", 2, "Y|", "gl02q_LoadAccountCodeBulk")]
    [InlineData("clsAccountCode", "save", 1, "<x/>|<log/>", "glAccCodeBulkData")]
    [InlineData("clsAccountGroupCode", "save", 0, "<x/>|<lock/>|<log/>", "glAcctGroupCodeSave")]
    [InlineData("clsAllocationWizard", "brw", 1, Day, "glLoadAllocation")]
    [InlineData("clsAutoAdjustSetup", "dlg", 0, "<lock/>", "get_AutoAdjustSetup")]
    [InlineData("clsAutoAdjustSetup", "save", 0, "<x/>|<log/>|P1|U1", "Save_AutoAdjustSetup")]
    [InlineData("clsBudget", "dlg", 0, "1000|2024|DR|CR|<lock/>|1|B", "gl08_GLAccBudget")]
    [InlineData("clsBudget", "save", 0, "<x/>|<log/>|1000|2024|1|B|U1", "glBudgetSave")]
    [InlineData("clsContraAccount", "dlg", 0, "<lock/>", "get_GLContraAccount")]
    [InlineData("clsContraAccount", "save", 0, "<x/>|<lock/>|<log/>|U1", "GLContraAccount")]
    [InlineData("clsCostMaintenance", "dlg", 0, "D1|D1|A1|R|", "gl32q_01")]
    [InlineData("clsEditCheque", "dlg", 0, "<lock/>|B1|H|5|100", "get_GLEditCheque")]
    [InlineData("clsExchangeRate", "dlg", 0, "<lock/>|2024-03-01|2024-03-31|USD|A|", "glExchangeRateData")]
    [InlineData("clsExchangeRate", "save", 0, "<x/>|<lock/>|<log/>", "glExchangeRateSave")]
    [InlineData("clsGLGSTMapping", "dlg", 0, "a|b|<lock/>", "get_GLGSTMapping")]
    [InlineData("clsGLGSTMapping", "save", 0, "<x/>|<lock/>|<log/>|U1", "GLGSTMapping")]
    [InlineData("clsPropertyGroup", "brw", 0, "1|10|||||<lock/>", "LoadPropertyGroupBrw")]
    [InlineData("clsPropertyGroup", "save", 0, "<x/>|<lock/>|<log/>", "SavePropertyGroup")]
    [InlineData("clsGLPurge", "brw", 0, Day, "gl27q_01")]
    [InlineData("clsGLPurge", "save", 0, Day + "|U1|N|" + Day, "gl27q_00")]
    [InlineData("clsGlControl", "dlg", 0, Day + "|<lock/>", "get_GLControl")]
    [InlineData("clsGlControl", "save", 0, "<x/>|<lock/>|<log/>", "glControl")]
    [InlineData("clsGroupCode", "dlg", 0, "<lock/>|M1", "get_GLGroupCode")]
    [InlineData("clsGroupCode", "save", 0, "<x/>|<lock/>|<log/>|U1", "Save_GLGroupCode")]
    [InlineData("clsJV", "brw", 0, "1|10|||||JV|2024-03-01|2024-03-31|D1||||||||||", "glJVBrw")]
    [InlineData("clsJV", "dlg", 0, "<lock/>|JV|" + Day + "|D1||P1|N|N|WISH|GL10|U1", "glJVData")]
    [InlineData("clsJV", "save", 0, "<x/>|<lock/>|<log/>|i|Y|N|r|a|b|u|<mail/>", "glJVSave")]
    [InlineData("clsLedgerEnquiry", "brw", 0, "1|10|||||1000|2024-03-01|2024-03-31||||||||||||||||||||||||", "gl36q_LoadLedgerInquiry_w")]
    [InlineData("clsMainGroupCode", "dlg", 0, "<lock/>", "get_GLMainGroupCode")]
    [InlineData("clsMainGroupCode", "save", 0, "<x/>|<lock/>|<log/>|U1", "glMainGroupCode")]
    [InlineData("clsMarkControlAccount", "dlg", 0, "a|b|<lock/>", "get_GLMarkControlAccount")]
    [InlineData("clsMarkControlAccount", "save", 0, "<x/>|<lock/>|<log/>|U1", "GLMarkControlAccount")]
    [InlineData("clsPeriod", "dlg", 0, "<lock/>|" + Day, "glPeriodData")]
    [InlineData("clsPeriod", "save", 0, "<lock/>|" + Day + "|" + Day + "|M|N|U1|P1", "glPeriodSave")]
    [InlineData("clsPeriodsDlg", "dlg", 0, "2024|<lock/>", "get_GLPeriodsDlg")]
    [InlineData("clsPeriodsDlg", "save", 0, "<x/>|<lock/>", "glPeriodsDlg")]
    [InlineData("clsRefDocId", "dlg", 0, "R1|A|<lock/>", "get_GLRefDocId")]
    [InlineData("clsRefDocId", "save", 0, "<x/>|<lock/>|<log/>|U1", "glRefDocId")]
    [InlineData("clsSetupUserDefineReport", "brw", 0, "1|10||||", "brw_GLReportSetup")]
    [InlineData("clsSetupUserDefineReport", "dlg", 0, "<lock/>|R1", "get_GLReportSetup")]
    [InlineData("clsSetupUserDefineReport", "save", 0, "<x/>|<lock/>|<log/>", "Save_GLReportSetup")]
    [InlineData("clsStatementOfIncome", "brw", 0, "1|10||||", "brw_GLStatementOfIncome")]
    [InlineData("clsStatementOfIncome", "dlg", 0, "<lock/>|R1", "get_GLStatementOfIncome")]
    [InlineData("clsStatementOfIncome", "save", 0, "<x/>|<lock/>|<log/>", "Save_GLStatementOfIncome")]
    [InlineData("clsStatisticsData", "dlg", 0, "S1|2024||", "gl31q_LoadStatisticsData")]
    [InlineData("clsStatisticsData", "save", 0, "<x/>|<log/>|S1|2024|P1|", "glStatisticsData")]
    [InlineData("clsStats", "dlg", 0, "S1|A|<lock/>", "get_GLStatisticsCode")]
    [InlineData("clsStats", "save", 0, "<x/>|<lock/>|<log/>|U1", "glStatCode")]
    [InlineData("clsSubLedger", "brw", 0, "1|10|||||U1|WISH|GL10|SAVE|1000|WISH", "gl05q_LoadSubLedgerDlg")]
    [InlineData("clsSubLedger", "save", 0, "<x/>|<log/>|U1", "gl05q_InsertSubLedger")]
    [InlineData("clsTranType", "dlg", 0, "JV|A|<lock/>", "get_GLTranType")]
    [InlineData("clsTranType", "save", 0, "<x/>|<lock/>|<log/>|U1", "glTranType")]
    [InlineData("clsTransferTranToGL", "brw", 1, "FO|" + Day + "|JV", "glifq_02")]
    [InlineData("clsTransferTranToGL", "save", 0, "3|<x/>|" + Day + "|FO|JV|U1|Front office|" + Day + "|<lock/>|<unlock/>", "glPostInterface")]
    [InlineData("clsTrialBalanceEnquiry", "brw", 0, "1|10|||||1000|4000|2024-03-01|2024-03-31|Y|Y|Y|Y|Y|FO|P1|U1|1|P|G1|||N|||||||||||||", "gl45q_LoadTrialInquiry")]
    public void EachClassLoadsAndSavesThroughItsProcedure(string LsClass, string LsCall, int LiMethodId, string LsArgs, string LsProcedure)
    {
        // The same answer is written under both databases because the test does not fix which one
        // a class calls. The check below matches either, since both prefixes end in "db..". The
        // name must also be followed by " @", so at least one parameter must be sent.
        Procedure("backprocdb.." + LsProcedure, 0, null);
        Procedure("sprocdb.." + LsProcedure, 0, null);
        DataSet LobjResult = Call(Create(LsClass), LsCall, LiMethodId, LsArgs);
        Assert.Contains("db.." + LsProcedure + " @", StandInFixture.TakeCalls());
        // For loads, the last table returned must be the "code" table. Its first cell "A" passes
        // because Assert.Contains(expected, actual) looks for that text inside "A1". Saves are
        // checked only through the procedure call above.
        if (LsCall != "save") { Assert.Contains(LobjResult.Tables[LobjResult.Tables.Count - 1].Rows[0][0].ToString(), "A1"); }
    }

    /// <summary>
    /// Maps the row's call name to one IDAL entry point, each given the AGL connection from
    /// CommonFunctionTests.Open.
    /// </summary>
    private static DataSet Call(IDAL LobjClass, string LsCall, int LiMethodId, string LsArgs)
    {
        // Split gives a string[] that is stored as object[] through array covariance. For example,
        // "1|10||||" yields six entries, the last four empty.
        object[] LobjParam = LsArgs.Split('|');
        string LsCode = "", LsMsg = "";
        // Loads take the array by ref, so a class can write output values back into it (see
        // AccountDialogReturnsSubledgerBudgetAndExists). The code and message are discarded here.
        if (LsCall == "brw") { return LobjClass.LoadBrwData(CommonFunctionTests.Open("AGL"), ref LobjParam, LiMethodId, ref LsCode, ref LsMsg); }
        if (LsCall == "dlg") { return LobjClass.LoadDlgData(CommonFunctionTests.Open("AGL"), ref LobjParam, LiMethodId, ref LsCode, ref LsMsg); }
        // Any call name other than brw or dlg is treated as a save, which gets a fresh split of
        // the same string rather than the array above.
        return LobjClass.SaveXMLData(CommonFunctionTests.Open("AGL"), LiMethodId, LsArgs.Split('|'), ref LsMsg);
    }

    /// <summary>
    /// Each row makes two calls on one instance, and both calls use method id 0.
    /// </summary>
    [Theory]
    [InlineData("clsAccountGroupCode", "dlg", "<lock/>", "get_GLAccountGroupCode", "save", "<x/>|<lock/>|<log/>", "glAcctGroupCodeSave")]
    [InlineData("clsGroupCode", "dlg", "<lock/>|M1", "get_GLGroupCode", "save", "<x/>|<lock/>|<log/>|U1", "Save_GLGroupCode")]
    [InlineData("clsPeriodsDlg", "dlg", "2024|<lock/>", "get_GLPeriodsDlg", "save", "<x/>|<lock/>", "glPeriodsDlg")]
    [InlineData("clsLedgerEnquiry", "brw", "1|10||||||||||P1||N|Y|U1", "gl36q_LoadLedgerInquiry_w", "brw", "2|10||||||||||P1||N|Y|U1", "gl36q_LoadLedgerInquiry_w")]
    public void OneInstanceServesTheNextCall(string LsClass, string LsFirst, string LsFirstArgs, string LsFirstProcedure, string LsSecond, string LsSecondArgs, string LsSecondProcedure)
    {
        // Only backprocdb copies are written, so both calls are expected to go there.
        Procedure("backprocdb.." + LsFirstProcedure, 0, null);
        Procedure("backprocdb.." + LsSecondProcedure, 0, null);
        IDAL LobjClass = Create(LsClass);
        Call(LobjClass, LsFirst, 0, LsFirstArgs);
        Call(LobjClass, LsSecond, 0, LsSecondArgs);
        // Splitting and subtracting one counts the "EXEC backprocdb.." occurrences: two calls give
        // three pieces and a count of 2. Any further backprocdb call, such as a lock call, would
        // raise the count, so the second call must run its procedure once more and nothing else.
        Assert.Equal(2, StandInFixture.TakeCalls().Split(new[] { "EXEC backprocdb.." }, StringSplitOptions.None).Length - 1);
    }

    [Fact]
    public void TransferPostSendsLockXmlOnlyWhenGiven()
    {
        Procedure("backprocdb..glPostInterface", 0, null);
        string LsMsg = "";
        // Seven values for method id 11. The expected text below shows index 5 sent as
        // @daily_accum and index 6 as @source_name, while @property_id comes from the log
        // parameters.
        string[] LsTransfer = { Day, "FO", "U1", Day, "JV", "Y", "Front office" };
        new clsTransferTranToGL(LogParam()).SaveXMLData(CommonFunctionTests.Open("AGL"), 11, LsTransfer, ref LsMsg);
        // Besides checking the first post, TakeCalls empties the log so that the next assertion
        // sees only the second post.
        Assert.DoesNotContain("@xmllock", StandInFixture.TakeCalls());
        // The same values plus lock and unlock XML as entries 7 and 8 must add @xmllock and
        // @xmllock_remove after @error_status.
        new clsTransferTranToGL(LogParam()).SaveXMLData(CommonFunctionTests.Open("AGL"), 11, LsTransfer.Concat(new[] { "<lock/>", "<unlock/>" }).ToArray(), ref LsMsg);
        Assert.Contains("@daily_accum='Y', @source_name='Front office', @property_id='P1', @error_status=NULL OUTPUT, @xmllock='<lock/>', @xmllock_remove='<unlock/>'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void BrowseLoadRenamesTheLockTable()
    {
        Procedure("backprocdb..get_GLAccountGroupCode", 0, null);
        object[] LobjParam = { "<lock/>" };
        string LsCode = "", LsMsg = "";
        // Despite the test name, this uses the dialog load. The first result table, the only one
        // with a PollingTime column, has to come back under the name LockInfo with its value 30
        // intact.
        DataSet LobjResult = Create("clsAccountGroupCode").LoadDlgData(CommonFunctionTests.Open("AGL"), ref LobjParam, 0, ref LsCode, ref LsMsg);
        Assert.Equal(30, LobjResult.Tables["LockInfo"].Rows[0]["PollingTime"]);
    }

    [Fact]
    public void SaveWithStatusOneGivesTheOutputMessage()
    {
        // Return status 1 with an @errorCode output: the save must put that output's text into the
        // message.
        Procedure("backprocdb..glMainGroupCode", 1, new[,] { { "@errorCode", "code in use" } });
        string LsMsg = "";
        Create("clsMainGroupCode").SaveXMLData(CommonFunctionTests.Open("AGL"), 0, new[] { "<x/>", "<lock/>", "<log/>", "U1" }, ref LsMsg);
        Assert.Contains("code in use", LsMsg);
    }

    [Fact]
    public void JVSaveFailureGivesBothOutputs()
    {
        Procedure("backprocdb..glJVSave", 1, new[,] { { "@return_doc_no", "JV9" }, { "@status_msg", "period closed" } });
        string LsMsg = "";
        Create("clsJV").SaveXMLData(CommonFunctionTests.Open("AGL"), 0, "<x/>|<lock/>|<log/>|i|Y|N|r|a|b|u|<mail/>".Split('|'), ref LsMsg);
        // A failed journal save reports "false", then the returned document number, then the
        // status message, joined by bars in that order.
        Assert.Equal("false|JV9|period closed", LsMsg);
    }

    [Fact]
    public void AccountDialogReturnsSubledgerBudgetAndExists()
    {
        Procedure("backprocdb..gl02q_LoadAccountMasterDlg", 0, new[,] { { "@subledger", "Y" }, { "@budget", "N" }, { "@exists", "Y" } });
        // The input holds an account, an empty entry, a property and a flag. Method id 1 must
        // replace the first three with the @subledger, @budget and @exists outputs in that order
        // and leave the fourth untouched, so "1000" at index 0 ends as "Y".
        object[] LobjParam = { "1000", "", "P1", "Y" };
        string LsCode = "", LsMsg = "";
        Create("clsAccountCode").LoadDlgData(CommonFunctionTests.Open("AGL"), ref LobjParam, 1, ref LsCode, ref LsMsg);
        Assert.Equal(new object[] { "Y", "N", "Y", "Y" }, LobjParam);
    }

    [Fact]
    public void CostMaintenanceSaveAndDeleteReadTheErrorCode()
    {
        Procedure("backprocdb..glAcc_Stat_Validate", 1, new[,] { { "@errorCode", "E12" } });
        string LsMsg = "";
        // clsCostMaintenance has its own save overload taking a row count and a further string;
        // the 3 given here reaches the procedure as @rowcount='3'. The message is compared
        // trimmed, so padding around the output does not matter.
        Assert.True(new clsCostMaintenance(LogParam()).SaveXMLData(CommonFunctionTests.Open("AGL"), 0, "<x/>|B|A1|<log/>|U1", 3, "A", ref LsMsg));
        Assert.Equal("E12", LsMsg.Trim());
        Assert.Contains("@rowcount='3'", StandInFixture.TakeCalls());
        Procedure("backprocdb..gl32q_DeleteData", 0, new[,] { { "@errorCode", "OK" } });
        // Delete takes three bar-separated fields and reports the @errorCode output of
        // gl32q_DeleteData the same way as the save.
        Assert.True(new clsCostMaintenance(LogParam()).DeleteRecord(CommonFunctionTests.Open("AGL"), "A1||U1", ref LsMsg));
        Assert.Equal("OK", LsMsg.Trim());
    }

    [Fact]
    public void AllocationWizardGivesTheStatusMessage()
    {
        // A return status of 2 must surface as the code "2", with the @status_msg output as the
        // message.
        Procedure("backprocdb..glLoadAllocation", 2, new[,] { { "@status_msg", "no allocation" } });
        object[] LobjParam = { Day };
        string LsCode = "", LsMsg = "";
        Create("clsAllocationWizard").LoadBrwData(CommonFunctionTests.Open("AGL"), ref LobjParam, 1, ref LsCode, ref LsMsg);
        Assert.Equal("2", LsCode);
        Assert.Equal("no allocation", LsMsg);
    }

    /// <summary>
    /// The lock of a browse answers its status and polling time, the tables it reads by position.
    /// </summary>
    private static void RecordLock()
    {
        // The status table comes first and the polling-time table second; swapping them changes
        // what the class reads at each position.
        StandInFixture.Procedure("backprocdb..LoadDataWithLock", null, 0, null,
            StandInFixture.Table("LockStatus:int", new object[] { 1 }), StandInFixture.Table("PollingTime:int", new object[] { 30 }));
        // Clears the log so that only the browse's own calls are inspected afterwards.
        StandInFixture.TakeCalls();
    }

    [Fact]
    public void BrowseLoadsLockTheWholeTable()
    {
        Procedure("backprocdb..gl03q_01", 0, null);
        RecordLock();
        string LsMsg = "";
        // This overload takes only the connection and message; besides the browse procedure, it
        // must also call LoadDataWithLock.
        new clsTranType(LogParam()).LoadBrwData(CommonFunctionTests.Open("AGL"), ref LsMsg);
        string LsCalls = StandInFixture.TakeCalls();
        Assert.Contains("EXEC backprocdb..gl03q_01", LsCalls);
        // U1 and P1 come from the common log parameters, and 3 and gl_master from the slots set in
        // LogParam. The empty @field_value with lock type TL is what the test name calls locking
        // the whole table.
        Assert.Contains("EXEC backprocdb..LoadDataWithLock @term_id='U1', @db_id='3', @table_id='gl_master', @field_value='', @lock_type='TL', @property_id='P1'", LsCalls);
    }

    [Fact]
    public void StatsRefDocAndPeriodBrowsesRunWithTheirLock()
    {
        Procedure("backprocdb..gl30q_01", 0, null);
        Procedure("backprocdb..gl04q_01", 0, null);
        Procedure("backprocdb..gl08q_01", 0, null);
        RecordLock();
        string LsMsg = "";
        new clsStats(LogParam()).LoadBrwData(CommonFunctionTests.Open("AGL"), ref LsMsg);
        new clsRefDocId(LogParam()).LoadBrwData(CommonFunctionTests.Open("AGL"), ref LsMsg);
        // The periods browse also takes a year, which the other two browses do not.
        new clsPeriodsDlg(LogParam()).LoadBrwData(CommonFunctionTests.Open("AGL"), "2024", ref LsMsg);
        string LsCalls = StandInFixture.TakeCalls();
        Assert.Contains("EXEC backprocdb..gl30q_01", LsCalls);
        Assert.Contains("EXEC backprocdb..gl04q_01", LsCalls);
        Assert.Contains("EXEC backprocdb..gl08q_01", LsCalls);
        // Three browses must produce exactly three table-lock parameters, so each browse takes its
        // lock once.
        Assert.Equal(3, LsCalls.Split(new[] { "@lock_type='TL'" }, StringSplitOptions.None).Length - 1);
    }

    [Fact]
    public void EditChequeSavesTheCheque()
    {
        Procedure("backprocdb..glEditCheque", 0, new[,] { { "@status_msg", "saved" } });
        string LsMsg = "";
        // The fields are bank, sequence number, date, cheque number, a further code and the user.
        // The expected text shows the date rewritten as day, short month name and four-digit year
        // with no separators.
        new clsEditCheque(LogParam()).SaveChequeDetails(CommonFunctionTests.Open("AGL"), "B1|5|" + Day + "|100|C|U1", ref LsMsg);
        Assert.Contains("@bank_id='B1', @bank_trans_seq_no='5', @cheque_date='5Mar2024', @cheque_no='100'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void CopyFromAnotherPropertySendsItsDate()
    {
        Procedure("backprocdb..glAcctGroupCode_copy", 0, new[,] { { "@errorCode", "copied" } });
        string LsMsg = "";
        // Method id 1 is the copy. Index 1 is sent as @from_property_id, index 2 as @date_created
        // with a midnight time appended, and index 3 as @created_by.
        Create("clsAccountGroupCode").SaveXMLData(CommonFunctionTests.Open("AGL"), 1, new[] { "P1", "P2", Day, "U1", "Y", "N" }, ref LsMsg);
        Assert.Equal("copied", LsMsg.Trim());
        Assert.Contains("@from_property_id='P2', @date_created='2024-03-05 00:00:00.000', @created_by='U1'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void GLCommonValidatesTheTransactionDate()
    {
        // Both year outputs hold the same value, so the check on LobjOutput[1] does not tell which
        // output lands there.
        Procedure("backprocdb..gl20q_02", 0, new[,] { { "@ws_cont_year", "2024" }, { "@ws_cur_year", "2024" } });
        object[] LobjOutput = null;
        string LsMsg = "";
        // Validate with method id 0 takes the date and two empty strings and fills LobjOutput by
        // ref.
        Assert.True(new GLCommon(LogParam()).Validate(CommonFunctionTests.Open("AGL"), 0, new object[] { Day, "", "" }, ref LobjOutput, ref LsMsg));
        Assert.Equal("2024", LobjOutput[1]);
        Procedure("sprocdb..gb08q_00", 0, null);
        DataSet LobjRows = null;
        // BusinessDate reuses the same ref array and replaces its content. The value at index 0
        // must be a boxed int 0, since Assert.Equal over object would not match a string "0".
        Assert.True(new GLCommon(LogParam()).BusinessDate(CommonFunctionTests.Open("AGL"), ref LobjOutput, ref LobjRows, ref LsMsg));
        Assert.Equal(0, LobjOutput[0]);
    }
}
