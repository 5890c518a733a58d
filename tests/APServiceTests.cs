/*
 * Tests the AP, GL and user-setup web methods of APService and UserSetup against database
 * procedures whose answers are registered ahead of time through StandInFixture. Each test
 * registers a procedure by name with parameter names, a number and the tables it returns, clears
 * the calls recorded so far, invokes the service, and then checks two things. One is the
 * XmlDocument answer, read by XPath under /belvano or flattened by StandInFixture.Status into
 * strings such as 'SUCCESS||42'. The other is the recorded EXEC text, searched for the parameter
 * values that were sent.
 */
using System;
using System.Xml;
using Xunit;

/// <summary>
/// xUnit runs tests of one collection one after another; the fixture's registrations and recorded
/// calls are reached through static methods, so tests sharing "db" must not interleave.
/// </summary>
[Collection("db")]
public class APServiceTests
{
    /// <summary>
    /// Registers sprocdb..get_interface_export, which every master and invoice query below goes
    /// through, returning the given tables in order, and discards earlier calls so that the test's
    /// TakeCalls sees only the service's own call.
    /// </summary>
    private static void InterfaceExport(params System.Data.DataTable[] LobjTables)
    {
        StandInFixture.Procedure("sprocdb..get_interface_export", new[] { "@property_id", "@vo_function", "@parameter1", "@parameter2" }, 0, null, LobjTables);
        StandInFixture.TakeCalls();
    }

    [Fact]
    public void ExportAPTDSAnswersMasterTransactionAndItsId()
    {
        // The three tables become, in order, the id in the status, the master node and the
        // transaction node of the answer.
        StandInFixture.Procedure("backprocdb..export_ap_tds_details", new[] { "@property_id", "@from_date", "@to_date" }, 0, null,
            StandInFixture.Table("transaction_id:int", new object[] { 42 }),
            StandInFixture.Table("ap_id,ap_name", new object[] { "V1", "Vendor" }),
            StandInFixture.Table("ap_id,tds_amount:decimal", new object[] { "V1", 10.5m }));
        // Clears the calls recorded so far, so the assertion after the service call sees only the
        // EXEC it made.
        StandInFixture.TakeCalls();
        // The from date is a DateTime while the to date is the text "31-Mar-2024"; both must reach
        // the procedure in the same database form.
        XmlDocument LobjAnswer = new APService().ExportAPTDS(new DateTime(2024, 3, 1), "31-Mar-2024", "U1", "P1");
        // 'SUCCESS||42' is the success status, an empty message and the transaction_id 42 taken
        // from the first table.
        Assert.Equal("SUCCESS||42", StandInFixture.Status(LobjAnswer));
        Assert.Equal("Vendor", LobjAnswer.SelectSingleNode("/belvano/master/ap_name").InnerText);
        // The decimal 10.5m is written as "10.5", without trailing zeros.
        Assert.Equal("10.5", LobjAnswer.SelectSingleNode("/belvano/transaction/tds_amount").InnerText);
        // Traced: DateTime(2024, 3, 1) gives '2024-03-01 00:00:00.000', and "31-Mar-2024" is
        // parsed to '2024-03-31 00:00:00.000'.
        Assert.Contains("@from_date='2024-03-01 00:00:00.000', @to_date='2024-03-31 00:00:00.000'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void ExportAPTDSConfirmIsCalledBackWithTheId()
    {
        StandInFixture.Procedure("backprocdb..export_ap_tds_log", new[] { "@transaction_id", "@user_id", "@property_id" }, 0, null);
        StandInFixture.TakeCalls();
        XmlDocument LobjAnswer = new APService().ExportAPTDS_Confirm(42, "U1", "P1");
        Assert.Equal("SUCCESS", LobjAnswer.SelectSingleNode("/belvano/status/transaction_status").InnerText);
        Assert.Contains("@transaction_id='42'", StandInFixture.TakeCalls());
        // Registering again with 1 in place of 0 makes the same call end in the "already updated
        // or not found" message instead of SUCCESS.
        StandInFixture.Procedure("backprocdb..export_ap_tds_log", new[] { "@transaction_id" }, 1, null);
        Assert.Equal("Error: Either confirmation already updated or record not found for update", new APService().ExportAPTDS_Confirm(42, "U1", "P1").SelectSingleNode("/belvano/status/transaction_message").InnerText);
        // An id of 0 is refused with its own message, checked here with the failing registration
        // from just above still in place.
        Assert.Equal("Error: Please provide valid transaction Id", new APService().ExportAPTDS_Confirm(0, "U1", "P1").SelectSingleNode("/belvano/status/transaction_message").InnerText);
    }

    [Fact]
    public void ImportTDSChallanRebuildsTheRowsForTheProcedure()
    {
        // The procedure's result carries no id, which is why the status below ends in an empty
        // third field.
        StandInFixture.Procedure("backprocdb..import_ap_tds_challan", new[] { "@xml_data", "@user_id", "@property_id" }, 0, null);
        StandInFixture.TakeCalls();
        // The input has an XML declaration, its own root and row tags, and an escaped '&' in the
        // bank value.
        XmlDocument LobjAnswer = new APService().Import_TDSChallan("<?xml version=\"1.0\"?><challans><challan><challan_no>C7</challan_no><bank>A&amp;B</bank></challan></challans>", "U1", "P1");
        Assert.Equal("SUCCESS||", StandInFixture.Status(LobjAnswer));
        // Traced: the declaration is dropped, challans/challan become belvano/transaction/row, a
        // rowid of 1 is appended to the first row, and 'A&amp;B' stays escaped in the text sent.
        Assert.Contains("@xml_data='<belvano><transaction><row><challan_no>C7</challan_no><bank>A&amp;B</bank><rowid>1</rowid></row></transaction></belvano>'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void ImportTDSChallanRefusesEmptyOrRowlessXml()
    {
        // Each call fails on a different check: empty text, XML whose root has no row children,
        // then well-formed rows with a null property id.
        Assert.Equal("FAIL|Error: Please provide valid xml|", StandInFixture.Status(new APService().Import_TDSChallan("", "U1", "P1")));
        Assert.Equal("FAIL|Error:Invalid xml structure|", StandInFixture.Status(new APService().Import_TDSChallan("<challans/>", "U1", "P1")));
        Assert.Equal("FAIL|Error: Please provide the property Id|", StandInFixture.Status(new APService().Import_TDSChallan("<a><b>1</b></a>", "U1", null)));
    }

    [Fact]
    public void ImportAPIFTransactionNamesTheFileWithoutAMissingOutlet()
    {
        // The procedure only records the file; the file name and dates are checked in the EXEC
        // text.
        StandInFixture.Procedure("sprocdb..if01q_manage_interface", new[] { "@ftype", "@property_id", "@created_on", "@file_name" }, 0, null);
        StandInFixture.TakeCalls();
        string LsXml = "<invoice><Header><doc>1</doc></Header><Supply><amount>5</amount></Supply><Ledger><gl>1</gl></Ledger><Footer><total>5</total></Footer></invoice>";
        // The outlet argument is null here, and the last argument 3 ends the file name.
        XmlDocument LobjAnswer = new APService().ImportAPIFTransaction(LsXml, "N", new DateTime(2024, 3, 5), "P1", null, "FO", 3);
        Assert.Equal("SUCCESS||", StandInFixture.Status(LobjAnswer));
        string LsCalls = StandInFixture.TakeCalls();
        // The created_on sent is 1900-01-01 even though the business date passed in is 5 March
        // 2024.
        Assert.Contains("@created_on='1900-01-01 00:00:00.000'", LsCalls);
        // With no outlet, the name runs date, property and 3: '_20240305_P1_3.xml'.
        Assert.Contains("_20240305_P1_3.xml'", LsCalls);
        // With outlet "O2" it is inserted after the property: '_20240305_P1_O2_3.xml'.
        new APService().ImportAPIFTransaction(LsXml, "N", new DateTime(2024, 3, 5), "P1", "O2", "FO", 3);
        Assert.Contains("_20240305_P1_O2_3.xml'", StandInFixture.TakeCalls());
        // An invoice with Header and Supply but no Ledger node is refused before any save.
        Assert.Equal("FAIL|Error:Ledger xml node does not exist|", StandInFixture.Status(new APService().ImportAPIFTransaction("<i><Header><d>1</d></Header><Supply><a>1</a></Supply></i>", "N", DateTime.Today, "P1", "", "FO", 1)));
    }

    [Fact]
    public void GetAPVATMasterAnswersTheMaster()
    {
        // The vo_function sent to get_interface_export picks the export; this test expects
        // 'APVAT'.
        InterfaceExport(StandInFixture.Table("vat_code,rate:decimal", new object[] { "V5", 5m }));
        XmlDocument LobjAnswer = new APService().GetAPVATMaster("P1", "V5", "N", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
        Assert.Equal("V5", LobjAnswer.SelectSingleNode("/belvano/master/vat_code").InnerText);
        Assert.Contains("@vo_function='APVAT'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void GetAPDeductionMasterAnswersTheMaster()
    {
        InterfaceExport(StandInFixture.Table("deduction_code", new object[] { "D1" }));
        XmlDocument LobjAnswer = new APService().GetAPDeductionMaster("P1", "D1", "N", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
        Assert.Equal("D1", LobjAnswer.SelectSingleNode("/belvano/master/deduction_code").InnerText);
        Assert.Contains("@vo_function='APDED'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void GetAPMasterAddsTheAttributesWhenAsked()
    {
        // The second table holds the attributes, which the answer includes only when asked.
        InterfaceExport(StandInFixture.Table("ap_id", new object[] { "V1" }), StandInFixture.Table("ap_id,attribute", new object[] { "V1", "PAN" }));
        // "Y" as the third argument asks for the attributes and is sent as @parameter2.
        XmlDocument LobjAnswer = new APService().GetAPMaster("P1", "V1", "Y", "N", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
        Assert.Equal("PAN", LobjAnswer.SelectSingleNode("/belvano/attributes/attribute").InnerText);
        Assert.Contains("@vo_function='APMST', @parameter1='V1', @parameter2='Y'", StandInFixture.TakeCalls());
        // The same two tables are still registered, yet "N" gives no attributes node, so the flag,
        // not the data, decides.
        Assert.Null(new APService().GetAPMaster("P1", "V1", "N", "N", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31)).SelectSingleNode("/belvano/attributes"));
    }

    [Fact]
    public void GetAPInvoiceAnswersTheTransaction()
    {
        // 99.95m must come back as "99.95" in the transaction node.
        InterfaceExport(StandInFixture.Table("invoice_no,amount:decimal", new object[] { "INV1", 99.95m }));
        XmlDocument LobjAnswer = new APService().GetAPInvoice("P1", "V1", "INV1", new DateTime(2024, 3, 5));
        Assert.Equal("99.95", LobjAnswer.SelectSingleNode("/belvano/transaction/amount").InnerText);
        Assert.Contains("@vo_function='APINV'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void GetGLMasterAnswersTheAccounts()
    {
        InterfaceExport(StandInFixture.Table("gl_account_no", new object[] { "1000" }));
        XmlDocument LobjAnswer = new APService().GetGLMaster("P1", "1000", "N", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
        Assert.Equal("1000", LobjAnswer.SelectSingleNode("/belvano/master/gl_account_no").InnerText);
        Assert.Contains("@vo_function='GLMST'", StandInFixture.TakeCalls());
    }
}

/// <summary>
/// Shares the "db" collection with the AP tests because it uses the same static fixture.
/// </summary>
[Collection("db")]
public class UserSetupTests
{
    [Fact]
    public void CreateUpdateUserSendsTheUser()
    {
        // Only five parameter names are listed; the password passed below is not among the values
        // the test checks.
        StandInFixture.Procedure("sprocdb..mn07q_04_InsUpd", new[] { "@caller", "@user_id_pos", "@user_name_pos", "@SaveMode_pos", "@property_id_pos" }, 0, null);
        StandInFixture.TakeCalls();
        Assert.Equal("SUCCESS||", StandInFixture.Status(new UserSetup().CreateUpdateUser("POS", "U7", "Anna", "pw", "A", "P1")));
        // The EXEC text keeps the arguments in this order: caller, user id, user name, save mode,
        // property.
        Assert.Contains("EXEC sprocdb..mn07q_04_InsUpd @caller='POS', @user_id_pos='U7', @user_name_pos='Anna', @SaveMode_pos='A', @property_id_pos='P1'", StandInFixture.TakeCalls());
        // An empty user name fails with its own message, while the success registration above is
        // still in place.
        Assert.Equal("FAIL|Error:Please provide the User Name|", StandInFixture.Status(new UserSetup().CreateUpdateUser("POS", "U7", "", "pw", "A", "P1")));
        // With 1 in place of 0, the same valid arguments give "Insert/update failed".
        StandInFixture.Procedure("sprocdb..mn07q_04_InsUpd", new[] { "@caller" }, 1, null);
        Assert.Equal("FAIL|Error:Insert/update failed|", StandInFixture.Status(new UserSetup().CreateUpdateUser("POS", "U7", "Anna", "pw", "A", "P1")));
    }

    [Fact]
    public void DeactiveUserSendsCallerD()
    {
        // DeactiveUser and activeUser both call mn07q_09_UpdUser and differ in the caller value
        // sent.
        StandInFixture.Procedure("sprocdb..mn07q_09_UpdUser", new[] { "@caller", "@xmlData", "@chai_property_id" }, 0, null);
        StandInFixture.TakeCalls();
        Assert.Equal("SUCCESS||", StandInFixture.Status(new UserSetup().DeactiveUser("<?xml version=\"1.0\"?><users><user><user_id>U7</user_id></user></users>", "P1")));
        // Deactivation sends caller 'D', and the XML declaration is dropped from @xmlData.
        Assert.Contains("@caller='D', @xmlData='<users><user><user_id>U7</user_id></user></users>'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void ActiveUserSendsTheUsers()
    {
        StandInFixture.Procedure("sprocdb..mn07q_09_UpdUser", new[] { "@caller", "@xmlData" }, 0, null);
        StandInFixture.TakeCalls();
        // XML without a declaration is sent through unchanged.
        Assert.Equal("SUCCESS||", StandInFixture.Status(new UserSetup().activeUser("<users><user><user_id>U7</user_id></user></users>", "P1")));
        Assert.Contains("@xmlData='<users><user><user_id>U7</user_id></user></users>'", StandInFixture.TakeCalls());
        // An empty property id is refused even for a user list with no rows.
        Assert.Equal("FAIL|Error:Please provide the Property Id|", StandInFixture.Status(new UserSetup().activeUser("<users/>", "")));
    }
}
