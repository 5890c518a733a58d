/*
 * Exercises the connection, logging, stored-procedure and locking helpers against the database
 * fixture. Each test builds a positional login array with LogParam and opens a connection with
 * Open or builds a helper with Common. It then registers the answer a procedure should give
 * through StandInFixture.Procedure and checks the returned values and the SQL text that
 * StandInFixture.TakeCalls hands back. TakeCalls is called once just before the call under test,
 * so the later Contains check sees only that call's text. Settings changed with
 * StandInFixture.With last only as long as their using block.
 */
using System;
using System.Data;
using System.IO;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;
using Xunit;
using CommonLog = BELVANO.WISHCommonFunction.clsCommon;

/// <summary>
/// Tests in the "db" collection never run in parallel with each other. That matters because
/// procedure answers, recorded calls and settings all live in static StandInFixture members.
/// </summary>
[Collection("db")]
public class CommonFunctionTests
{
    /// <summary>
    /// Slot 1 is the property, slot 2 the module and slot 13 the chain code; slots 0, 3 and 14 get
    /// U1, WISH and TEST. Every other slot of the sixteen stays null until a test fills it, as
    /// slots 9 to 12 and 15 are below.
    /// </summary>
    public static object[] LogParam(string LsProperty, string LsModule)
    {
        object[] LobjParam = new object[16];
        LobjParam[0] = "U1"; LobjParam[1] = LsProperty; LobjParam[2] = LsModule; LobjParam[3] = "WISH"; LobjParam[13] = "C1"; LobjParam[14] = "TEST";
        return LobjParam;
    }

    /// <summary>
    /// The database follows from property P1 and the module, so AGL resolves to gldb and AAR to
    /// ardb.
    /// </summary>
    public static DBActivity Open(string LsModule)
    {
        return new clsCommonFunctions(LogParam("P1", LsModule), "test").GetConnetion();
    }

    private static clsCommonFunctions Common()
    {
        return new clsCommonFunctions(LogParam("P1", "AGL"), "test");
    }

    #region Connectivity
    [Fact]
    public void UnknownChainOrPropertyGivesNoConnection()
    {
        // An unknown property must make GetConnetion answer null, not throw.
        object[] LobjParam = LogParam("P9", "AGL");
        Assert.Null(new Connectivity(LobjParam).GetConnetion());
        // With an empty property the lookup goes by the chain in slot 13, as the chain-login test
        // shows, so the unknown chain C9 must also answer null.
        LobjParam = LogParam("", "AGL");
        LobjParam[13] = "C9";
        Assert.Null(new Connectivity(LobjParam).GetConnetion());
    }

    [Fact]
    public void PropertyAndModulePickTheDatabase()
    {
        // Under P1 the module AAR picks ardb, which ConnectionString also exposes at index 1. The
        // connection keeps P1 so later procedure calls can send it.
        Connectivity LobjConnectivity = new Connectivity(LogParam("P1", "AAR"));
        DBActivity LobjCon = LobjConnectivity.GetConnetion();
        Assert.Equal("ardb", LobjCon.DataBaseName);
        Assert.Equal("ardb", LobjConnectivity.ConnectionString[1]);
        Assert.Equal("P1", LobjCon.PropertyId);
    }

    [Fact]
    public void ChainLoginOpensTheChainDatabaseWithTheSessionOptions()
    {
        object[] LobjParam = LogParam("", "AGL");
        // An empty property with Y in slot 15 is a chain login: it opens sprocdb and sends the
        // session SET options as SQL right after opening.
        LobjParam[15] = "Y";
        StandInFixture.TakeCalls();
        DBActivity LobjCon = new Connectivity(LobjParam).GetConnetion();
        Assert.Equal("sprocdb", LobjCon.DataBaseName);
        Assert.Contains("SET NOCOUNT ON SET QUOTED_IDENTIFIER OFF", StandInFixture.TakeCalls());
    }

    [Fact]
    public void AHeldServerIsReusedForItsOwnDatabase()
    {
        object[] LobjParam = LogParam("P1", "AGL");
        // Slots 9 to 12 hold a server written as host comma port, a database and credentials. When
        // that database is backprocdb, the held server is used and its name comes back.
        LobjParam[9] = "127.0.0.1," + StandInFixture.Server.Port; LobjParam[10] = "backprocdb"; LobjParam[11] = "sa"; LobjParam[12] = "pw";
        Assert.Equal("backprocdb", new Connectivity(LobjParam).GetConnetion().DataBaseName);
        // Naming apdb instead is not reused, and module AGL under P1 still resolves to gldb.
        LobjParam[10] = "apdb";
        Assert.Equal("gldb", new Connectivity(LobjParam).GetConnetion().DataBaseName);
    }
    #endregion

    #region Logs
    /// <summary>
    /// The name joins the current day with U1, P1 and C1, the same values every WriteLog call below
    /// passes, so all four calls target this one file.
    /// </summary>
    private static string LogFile()
    {
        return Path.Combine(StandInFixture.Root, "misc", "WISHLOG", "P1", DateTime.Now.ToString("yyyyMMdd") + "_U1_P1_C1.xml");
    }

    [Fact]
    public void WriteLogFullFilterDropsTracesButKeepsErrors()
    {
        // Removing today's file first keeps entries from an earlier run from satisfying or
        // breaking the checks.
        if (File.Exists(LogFile())) { File.Delete(LogFile()); }
        // Under X, a call with empty status and error text is dropped, while one carrying an error
        // is written with its text inside ERRMSG.
        using (StandInFixture.With("WriteLogFull", "X"))
        {
            new CommonLog().WriteLog("form.cs", "Trace()", "", "", "U1", "P1", "C1", "AGL", "WISH", "TEST");
            new CommonLog().WriteLog("form.cs", "Broke()", "Failed", "disk full", "U1", "P1", "C1", "AGL", "WISH", "TEST");
        }
        // Under N the two calls differ only in the method name, yet LoadGrid is written and Paint
        // is not, so what N keeps depends on the method passed.
        using (StandInFixture.With("WriteLogFull", "N"))
        {
            new CommonLog().WriteLog("page.aspx", "LoadGrid()", "", "", "U1", "P1", "C1", "AGL", "WISH", "TEST");
            new CommonLog().WriteLog("page.aspx", "Paint()", "", "", "U1", "P1", "C1", "AGL", "WISH", "TEST");
        }
        string LsLog = File.ReadAllText(LogFile());
        Assert.DoesNotContain("Trace()", LsLog);
        Assert.Contains("<ERRMSG>disk full</ERRMSG>", LsLog);
        Assert.Contains("LoadGrid()", LsLog);
        Assert.DoesNotContain("Paint()", LsLog);
    }

    [Fact]
    public void SecondLoginOfTheSameUserIsRefusedUntilRemoved()
    {
        CommonLog LobjCommon = new CommonLog();
        DateTime LdtLogin = new DateTime(2024, 3, 5, 10, 0, 0);
        // The first login answers an empty string and writes a track file named from user, the A
        // flag, property, chain and the login time as yyyyMMddHHmmss.
        Assert.Equal("", LobjCommon.WriteLogInTrack("U5", 'A', "P1", "C1", false, LdtLogin, LdtLogin.Date));
        Assert.True(File.Exists(Path.Combine(StandInFixture.Root, "misc", "LogInTrack", "U5_A_P1_C1_20240305100000.XML")));
        // With the fifth argument true, a second login of U5 an hour later is refused with
        // error8251 while the first entry exists.
        Assert.Equal("error8251", new CommonLog().WriteLogInTrack("U5", 'A', "P1", "C1", true, LdtLogin.AddHours(1), LdtLogin.Date));
        // Removal is given a time an hour after the stored login and still clears the entry, so
        // the repeated login that follows answers empty.
        new CommonLog().RemoveLogInTrack("U5", 'A', "", "P1", "C1", LdtLogin.AddHours(1));
        Assert.Equal("", new CommonLog().WriteLogInTrack("U5", 'A', "P1", "C1", true, LdtLogin, LdtLogin.Date));
    }

    [Fact]
    public void SameUserMultiLoginNeverBlocks()
    {
        DateTime LdtLogin = new DateTime(2024, 3, 5, 11, 0, 0);
        // The first call tracks U6. With SameUserMultiLogin set to Y, the identical second login
        // answers an empty string, and the entry is removed at the end so later runs start without
        // it.
        new CommonLog().WriteLogInTrack("U6", 'A', "P1", "C1", false, LdtLogin, LdtLogin.Date);
        using (StandInFixture.With("SameUserMultiLogin", "Y"))
        {
            Assert.Equal("", new CommonLog().WriteLogInTrack("U6", 'A', "P1", "C1", false, LdtLogin, LdtLogin.Date));
        }
        new CommonLog().RemoveLogInTrack("U6", 'A', "", "P1", "C1", LdtLogin);
    }
    #endregion

    #region Procedures
    [Fact]
    public void SaveUserActivityLogReportsAFailedStatus()
    {
        // Status 0 makes SaveUserActivityLog answer true; re-registering with status 3 below makes
        // it answer false.
        StandInFixture.Procedure("sprocdb..save_user_activity_logs", null, 0, null);
        string LsMsg = "";
        StandInFixture.TakeCalls();
        Assert.True(Common().SaveUserActivityLog(Open("AGL"), "P1", "U1", "SAVE", "saved JV", "AGL", "GL10", "", "", "", "", ref LsMsg));
        // Arguments go out as named, quoted values in the order given, and the status output is
        // sent as NULL.
        Assert.Contains("@property_id='P1', @user_id='U1', @action_taken='SAVE', @action_remarks='saved JV', @module_id='AGL', @form_id='GL10', @status=NULL OUTPUT", StandInFixture.TakeCalls());
        StandInFixture.Procedure("sprocdb..save_user_activity_logs", null, 3, null);
        Assert.False(Common().SaveUserActivityLog(Open("AGL"), "P1", "U1", "SAVE", "x", "", "", "", "", "", "", ref LsMsg));
    }

    [Fact]
    public void AddParametersSendWholeTextAndNullBinaries()
    {
        StandInFixture.Procedure("backprocdb..param_demo", null, 0, null);
        clsCommonFunctions LobjCommon = Common();
        DBActivity LobjCon = Open("AGL");
        // SpName must be on the connection before Execute, which sends the parameters in the order
        // they were added.
        LobjCon.SpName = "backprocdb..param_demo";
        LobjCommon.AddParameters(ref LobjCon, "@name", "Grand Hotel", SqlDbType.VarChar);
        LobjCommon.AddParameters(ref LobjCon, "@city", "Pune", ParameterDirection.Input, SqlDbType.VarChar);
        // A null for an Image or VarBinary parameter goes out as SQL NULL, through both the
        // overload with an explicit direction and the one without.
        LobjCommon.AddParameters(ref LobjCon, "@logo", null, SqlDbType.Image);
        LobjCommon.AddParameters(ref LobjCon, "@photo", null, ParameterDirection.Input, SqlDbType.VarBinary);
        StandInFixture.TakeCalls();
        LobjCommon.Execute(ref LobjCon);
        Assert.Contains("EXEC backprocdb..param_demo @name='Grand Hotel', @city='Pune', @logo=NULL, @photo=NULL", StandInFixture.TakeCalls());
    }

    [Fact]
    public void GetUserActivityLogAnswersRowsAndStatus()
    {
        StandInFixture.Procedure("backprocdb..get_user_activity_logs", null, 0, null, StandInFixture.Table("action_taken", new object[] { "SAVE" }));
        // Slots 2 and 3 hold day-month-year text that is sent as datetime literals at midnight.
        object[] LobjArgs = { "P1", "U1", "1Mar2024", "31Mar2024", "AGL", "GL10", "", "", "5", "5Mar2024" };
        DataSet LobjRows = null;
        string LsMsg = "";
        StandInFixture.TakeCalls();
        Assert.True(Common().GetUserActivityLog(Open("AGL"), ref LobjArgs, ref LobjRows, ref LsMsg));
        // After the call, slot 0 of the ref array holds the procedure status, 0 here, instead of
        // the property it held going in.
        Assert.Equal(0, LobjArgs[0]);
        Assert.Equal("SAVE", LobjRows.Tables[0].Rows[0][0]);
        Assert.Contains("@from_date='2024-03-01 00:00:00.000', @to_date='2024-03-31 00:00:00.000'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void BusinessDateAnswersTheOutputsInOrder()
    {
        // The name:type column spec makes date_business a date column, and the outputs are listed
        // in the order they are expected back.
        StandInFixture.Procedure("sprocdb..gb08w_00", null, 0, new[,] { { "@property_type", "HOTEL" }, { "@polling_time", "30" }, { "@acct_maxlength", "10" }, { "@local_currency_code", "INR" }, { "@SHOWVT", "Y" }, { "@TSTOCK", "N" } },
            StandInFixture.Table("date_business:date", new object[] { new DateTime(2024, 3, 5) }));
        object[] LobjArgs = { "U1", "AGL" };
        DataSet LobjRows = null;
        string LsMsg = "";
        Assert.True(Common().BusinessDate(Open("AGL"), ref LobjArgs, ref LobjRows, ref LsMsg));
        // The two-slot input array is replaced through ref by seven slots: status 0 first, then
        // the six outputs in registered order.
        Assert.Equal(new object[] { 0, "HOTEL", "30", "10", "INR", "Y", "N" }, LobjArgs);
        Assert.Equal(new DateTime(2024, 3, 5), LobjRows.Tables[0].Rows[0][0]);
    }

    [Fact]
    public void TransactionLogSendsTheConnectionsProperty()
    {
        StandInFixture.Procedure("backprocdb..get_TransactionLog", null, 0, null, StandInFixture.Table("log_id:int", new object[] { 1 }));
        // None of the nine arguments is a property, yet the call sends @PropertyID='P1', taken
        // from the connection Open made for P1.
        object[] LobjArgs = { 1, 20, "", "", "", "", "GL10", "K1", "AGL" };
        DataSet LobjRows = null;
        string LsMsg = "";
        StandInFixture.TakeCalls();
        Assert.True(Common().TransactionLog(Open("AGL"), ref LobjArgs, ref LobjRows, ref LsMsg));
        Assert.Contains("@KeyValue='K1', @ModuleId='AGL', @PropertyID='P1'", StandInFixture.TakeCalls());
        Assert.Single(LobjRows.Tables[0].Rows);
    }

    [Fact]
    public void GetUserMailIdAnswersTheAddress()
    {
        StandInFixture.Procedure("sprocdb..mn01_getUserMailId", null, 0, null, StandInFixture.Table("mail_id", new object[] { "u1@hotel.test" }));
        DataSet LobjRows = null;
        // The answer comes only through the ref DataSet. Here the log class is built with a login
        // array instead of using clsCommonFunctions.
        new CommonLog(LogParam("P1", "AGL")).GetUserMailId(Open("AGL"), new object[] { "C1", "P1", "U1", "pw", "salt" }, ref LobjRows);
        Assert.Equal("u1@hotel.test", LobjRows.Tables[0].Rows[0][0]);
    }

    [Fact]
    public void DBLockNamesTheLockTable()
    {
        // Columns typed int by the spec come back as ints, so the polling time compares with 30
        // and not "30", and DBLock files the table under the name LockInfo.
        StandInFixture.Procedure("backprocdb..ManageLock", null, 0, null, StandInFixture.Table("LockStatus:int,DeleteStatus:int,PollingTime:int", new object[] { 1, 0, 30 }));
        DataSet LobjRows = Common().DBLock(Open("AGL"), "<lock><table>gl_jv</table></lock>");
        Assert.Equal(30, LobjRows.Tables["LockInfo"].Rows[0]["PollingTime"]);
    }

    [Fact]
    public void ReNameLockTableMergesLockTablesIntoLockInfo()
    {
        DataSet LobjRows = new DataSet();
        string[] LsColumns = { "LockStatus:int,DeleteStatus:int,PollingTime:int", "code", "LockStatus:int,DeleteStatus:int,PollingTime:int" };
        object[][] LobjValues = { new object[] { 1, 0, 30 }, new object[] { "A" }, new object[] { 0, 1, 60 } };
        for (int LiIndex = 0; LiIndex < 3; LiIndex++)
        {
            DataTable LobjTable = StandInFixture.Table(LsColumns[LiIndex], LobjValues[LiIndex]);
            LobjTable.TableName = "Table" + LiIndex;
            LobjRows.Tables.Add(LobjTable);
        }
        // Two of the three tables have the lock columns. These are merged into one LockInfo table
        // holding both rows, and the plain table between them takes the only given name, accounts,
        // so three tables become two.
        LobjRows = Common().ReNameLockTable(LobjRows, new[] { "accounts" });
        Assert.Equal(2, LobjRows.Tables.Count);
        Assert.Equal(2, LobjRows.Tables["LockInfo"].Rows.Count);
        Assert.Equal("A", LobjRows.Tables["accounts"].Rows[0]["code"]);
    }

    [Fact]
    public void GetMenuDetailsAnswersTheMenu()
    {
        StandInFixture.Procedure("sprocdb..mnuAll_00", null, 0, null, StandInFixture.Table("menu_id", new object[] { "M1" }));
        StandInFixture.TakeCalls();
        // The char access flag goes out quoted, as 'Y'.
        Assert.Equal("M1", Common().GetMenuDetails(Open("AGL"), "U1", "WISH", "P1", 'Y').Tables[0].Rows[0][0]);
        Assert.Contains("@access_flag='Y'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void GetMenuDataAnswersTheMenu()
    {
        StandInFixture.Procedure("sprocdb..mnu99_Menu", null, 0, null, StandInFixture.Table("menu_id", new object[] { "M2" }));
        StandInFixture.TakeCalls();
        // The int mode 2 also goes out quoted, as '2'.
        Assert.Equal("M2", Common().GetMenuData(Open("AGL"), "U1", "WISH", "P1", 2, "AGL", 'N').Tables[0].Rows[0][0]);
        Assert.Contains("@mode='2', @module_id='AGL', @access_flag='N'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void ValidateLoginUserAnswersProductAndMessage()
    {
        // Status 1 makes validation answer false, yet the product and message outputs still reach
        // the ref strings.
        StandInFixture.Procedure("sprocdb..gbuser_login_validate", null, 1, new[,] { { "@product_id", "WISH" }, { "@error_msg", "password expired" } });
        string LsProduct = "", LsMsg = "";
        DataSet LobjRows = null;
        Assert.False(Common().ValidateLoginUser(Open("AGL"), "P1", "U1", "pw", 1, "N", "T1", ref LsProduct, "P1", ref LsMsg, ref LobjRows));
        Assert.Equal("WISH", LsProduct);
        Assert.Equal("password expired", LsMsg);
    }

    [Fact]
    public void ValidateUserAccessAnswersTheCapability()
    {
        StandInFixture.Procedure("sprocdb..gb03w_00", null, 0, new[,] { { "@capability", "RW" } });
        string LsCapability = "";
        DataSet LobjRows = null;
        Assert.True(Common().ValidateUserAccess(Open("AGL"), "U1", "WISH", "GL10", "SAVE", 'Y', "", "", "", "", "P1", ref LsCapability, ref LobjRows));
        Assert.Equal("RW", LsCapability);
    }
    #endregion

    #region Locks
    [Fact]
    public void DoLockWithXmlNamesTheTables()
    {
        // Three tables come back: polling time, lock status, then data. DoLock reads the first two
        // into its properties and names the third from the list.
        StandInFixture.Procedure("backprocdb..Load_XML_Data_Lock", null, 0, null,
            StandInFixture.Table("PollingTime:int", new object[] { 30 }), StandInFixture.Table("LockStatus:int", new object[] { 1 }), StandInFixture.Table("code", new object[] { "A" }));
        clsLockBase LobjLock = new clsLockBase();
        // The third argument is accepted with spaces around it, while null there makes DoLock
        // throw.
        DataSet LobjRows = LobjLock.DoLock(Open("AGL"), "<lock/>", " gl02q_01 ", new[] { "accounts" });
        Assert.Equal("A", LobjRows.Tables["accounts"].Rows[0][0]);
        Assert.Equal(30, LobjLock.LockPollingTime);
        Assert.Equal(1, LobjLock.LockStatus);
        Assert.ThrowsAny<Exception>(() => LobjLock.DoLock(Open("AGL"), "<lock/>", null, new[] { "accounts" }));
    }

    [Fact]
    public void DoLockWithProcedureSendsTheLockCode()
    {
        StandInFixture.Procedure("backprocdb..LoadDataWithLock", null, 0, null,
            StandInFixture.Table("LockDelete:int", new object[] { 2 }), StandInFixture.Table("code", new object[] { "A" }));
        clsLockBase LobjLock = new clsLockBase();
        StandInFixture.TakeCalls();
        // The lock type is passed as a number but goes out by its name TL, and the final bool goes
        // out as 'True'.
        DataSet LobjRows = LobjLock.DoLock(Open("AGL"), "U1", 3, "gl_jv", "JV1", (int)LockType.TL, "P1", "gl02q_01", new[] { "jv" }, true);
        Assert.Equal("A", LobjRows.Tables["jv"].Rows[0][0]);
        // The LockDelete value 2 from the first table becomes LockStatus, and the data table takes
        // the name jv.
        Assert.Equal(2, LobjLock.LockStatus);
        Assert.Contains("@term_id='U1', @db_id='3', @table_id='gl_jv', @field_value='JV1', @lock_type='TL', @property_id='P1', @ParamProc='gl02q_01', @LockMode='True'", StandInFixture.TakeCalls());
        // The next call answers no status table, so its status is not the last call's.
        StandInFixture.Procedure("backprocdb..LoadDataWithLock", null, 0, null, StandInFixture.Table("code", new object[] { "B" }));
        LobjLock.DoLock(Open("AGL"), "U1", 3, "gl_jv", "JV2", (int)LockType.TL, "P1", "gl02q_01", new[] { "jv" }, true);
        Assert.Equal(0, LobjLock.LockStatus);
        // An empty name array makes this overload throw.
        Assert.ThrowsAny<Exception>(() => LobjLock.DoLock(Open("AGL"), "U1", 3, "gl_jv", "JV2", (int)LockType.TL, "P1", "gl02q_01", new string[0], true));
    }

    [Fact]
    public void DoLockOfOneRecordReadsStatusByPosition()
    {
        StandInFixture.Procedure("backprocdb..LoadDataWithLock", null, 0, null,
            StandInFixture.Table("s:int", new object[] { 4 }), StandInFixture.Table("p:int", new object[] { 45 }), StandInFixture.Table("x:int", new object[] { 0 }));
        clsLockBase LobjLock = new clsLockBase();
        // This overload reads by position, not column name: the first table's 4 becomes LockStatus
        // and the second table's 45 the polling time.
        LobjLock.DoLock(Open("AGL"), "U1", 3, "gl_jv", "JV1", (int)LockType.KL, "P1");
        Assert.Equal(4, LobjLock.LockStatus);
        Assert.Equal(45, LobjLock.LockPollingTime);
        // An empty first table leaves no status to read, so the call throws.
        StandInFixture.Procedure("backprocdb..LoadDataWithLock", null, 0, null,
            StandInFixture.Table("s:int"), StandInFixture.Table("p:int", new object[] { 45 }), StandInFixture.Table("x:int", new object[] { 0 }));
        Assert.ThrowsAny<Exception>(() => LobjLock.DoLock(Open("AGL"), "U1", 3, "gl_jv", "JV1", (int)LockType.KL, "P1"));
    }

    [Fact]
    public void UpdateLockAnswersTheSecondColumnOnSuccess()
    {
        StandInFixture.Procedure("sprocdb..gb99d_00", null, 0, null, StandInFixture.Table("ok,owner", new object[] { "1", "U1" }));
        // A first column of "1" means success, and the answer is the second column, U1; "0"
        // answers an empty string.
        Assert.Equal("U1", new clsLockBase().UpdateLock(Open("AGL"), "U1", 3, "gl_jv", "JV1", 0, "P1"));
        StandInFixture.Procedure("sprocdb..gb99d_00", null, 0, null, StandInFixture.Table("ok,owner", new object[] { "0", "U2" }));
        Assert.Equal("", new clsLockBase().UpdateLock(Open("AGL"), "U1", 3, "gl_jv", "JV1", 0, "P1"));
    }

    [Fact]
    public void RemoveLockAnswersWhetherItWasReleased()
    {
        StandInFixture.Procedure("sprocdb..gb99d_00_del", null, 0, null, StandInFixture.Table("ok", new object[] { "1" }));
        // The release answers true for "1" in its only column and false for "0".
        Assert.True(new clsLockBase().RemoveLock(Open("AGL"), "U1", 3, "gl_jv", "JV1", 0, "P1"));
        StandInFixture.Procedure("sprocdb..gb99d_00_del", null, 0, null, StandInFixture.Table("ok", new object[] { "0" }));
        Assert.False(new clsLockBase().RemoveLock(Open("AGL"), "U1", 3, "gl_jv", "JV1", 0, "P1"));
    }

    [Fact]
    public void RemoveLockWithDataLoadsWhileReleasing()
    {
        StandInFixture.Procedure("backprocdb..LoadDataWithLock", null, 0, null, StandInFixture.Table("LockDelete:int", new object[] { 1 }), StandInFixture.Table("code", new object[] { "A" }));
        clsLockBase LobjLock = new clsLockBase();
        StandInFixture.TakeCalls();
        // This overload loads data while releasing: LockDelete 1 becomes LockStatus and the data
        // table takes the name jv.
        DataSet LobjRows = LobjLock.RemoveLock(Open("AGL"), "U1", 3, "gl_jv", "JV1", 1, "P1", "gl02q_01", new[] { "jv" });
        Assert.Equal("A", LobjRows.Tables["jv"].Rows[0][0]);
        Assert.Equal(1, LobjLock.LockStatus);
        // Both mode flags go out as 'False' on release, and a null parameter procedure makes the
        // call throw.
        Assert.Contains("@LockMode='False', @IsLock='False'", StandInFixture.TakeCalls());
        Assert.ThrowsAny<Exception>(() => LobjLock.RemoveLock(Open("AGL"), "U1", 3, "gl_jv", "JV1", 1, "P1", null, new[] { "jv" }));
    }
    #endregion
}
