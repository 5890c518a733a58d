/*
 * Tests the AR, guest-ledger and GL interface web methods of ARService against database procedures
 * registered through StandInFixture. Each test registers a procedure, clears the calls recorded so
 * far, invokes the service, and checks the XmlDocument answer and the EXEC text the service
 * produced. The import tests build their input from space-separated column lists through Row,
 * which fills every column with a fixed date or "7". Special then puts '&' and '"' into the outlet
 * and charge-description values. The asserts then check that the front-office document passed to
 * if01q_fo_save escapes them inside attributes.
 */
using System;
using System.Text;
using System.Xml;
using Xunit;

/// <summary>
/// Shares the "db" collection with the other test classes so that the static fixture's
/// registrations and recorded calls are not changed by a test running at the same time.
/// </summary>
[Collection("db")]
public class ARServiceTests
{
    /// <summary>
    /// Column lists are split on single spaces by Row, so one space must separate each name.
    /// </summary>
    private const string TransactionColumns = "ar_id ar_date_trn ar_trans_type ar_amount ar_created_by ar_date_updated ar_doc_no ar_input_by ar_particulars fx_amount fx_code ledger_flag outlet_id property_id source_id trans_seq_no usage_mbr_flag";
    private const string AccountColumns = "account_id address_1 address_2 address_3 adult bill_address_1 bill_address_2 bill_address_3 bill_city bill_country bill_state bill_to bill_zip billing_instructions business_source child city confirmation_no country date_arrive date_depart firm_name guest_rate manual_rate market_segment name_first name_last property_id room_no room_type state time_arrive time_depart title trans_seq_no vat_number youth zip crs_confirmation_no other_ref_no";
    private const string LedgerColumns = "ar_id ar_trans_type account_id advance_applied advance_applied_on amount amount_fx ar_date ar_doc_no charge_code charge_description date_business date_system folio_no fx_code gl_code gst_rate gst_type hsn_sac_code invoice_no ledger_flag main_charge_code main_charge_seq_no manual_room_rate outlet_id property_id rate reference remark seq_no shifts source_id source_id_if tax_on_seq_no taxable_amount trans_seq_no trans_type unit_of_measure usage_mbr_flag user_id xfr_remark";

    /// <summary>
    /// One element LsTag with a child for each column: dates for the date columns, "7" for the others.
    /// </summary>
    private static string Row(string LsTag, string LsColumns)
    {
        StringBuilder LobjRow = new StringBuilder("<" + LsTag + ">");
        foreach (string LsColumn in LsColumns.Split(' '))
        {
            // A column gets a date when its name contains "date" or ends in "_on". "ar_date_trn"
            // and "advance_applied_on" get "2024-03-05"; "amount" gets "7".
            LobjRow.Append("<" + LsColumn + ">" + (LsColumn.Contains("date") || LsColumn.EndsWith("_on") ? "2024-03-05" : "7") + "</" + LsColumn + ">");
        }
        return LobjRow.Append("</" + LsTag + ">").ToString();
    }

    private const string EscapedOutlet = "outlet_id=\"F&amp;B &quot;Main&quot;\"";
    private const string EscapedDescription = "charge_description=\"Tea &amp; &quot;cake&quot;\"";

    /// <summary>
    /// A row whose outlet and charge description hold '&amp;' and '"'.
    /// </summary>
    private static string Special(string LsRow)
    {
        // Works only on rows made by Row, where these two columns hold "7". A row without
        // charge_description keeps only the outlet change. The '&amp;' stays escaped, so the
        // parsed value is: F&B "Main".
        return LsRow.Replace("<outlet_id>7<", "<outlet_id>F&amp;B \"Main\"<").Replace("<charge_description>7<", "<charge_description>Tea &amp; \"cake\"<");
    }

    private static XmlDocument Fetch(string LsProcedure, Func<XmlDocument> LobjCall, params System.Data.DataTable[] LobjTables)
    {
        StandInFixture.Procedure(LsProcedure, new[] { "@property_id" }, 0, null, LobjTables);
        StandInFixture.TakeCalls();
        return LobjCall();
    }

    /// <summary>
    /// Returns the EXEC text recorded since the last clear.
    /// </summary>
    private static string Saved()
    {
        return StandInFixture.TakeCalls();
    }

    [Fact]
    public void ImportARGroupSendsTheRowsAsTableRowXml()
    {
        // The returned table has rows, and the answer still reports SUCCESS with empty message and
        // id.
        StandInFixture.Procedure("sprocdb..ar03_InsUpdAccountType", new[] { "@xmlData", "@caller" }, 0, null, StandInFixture.Table("ar_type,status", new object[] { "CORP", "saved" }));
        StandInFixture.TakeCalls();
        XmlDocument LobjAnswer = new ARService().ImportARGroup("<groups><group><ar_type>CORP</ar_type></group></groups>", "P1", "FO");
        Assert.Equal("SUCCESS||", StandInFixture.Status(LobjAnswer));
        // Traced: groups/group become Table/Row, a rowid of 1 is appended, and caller 'S' follows
        // the XML.
        Assert.Contains("@xmlData='<Table><Row><ar_type>CORP</ar_type><rowid>1</rowid></Row></Table>', @caller='S'", Saved());
        // An empty source id is refused even for XML with a row.
        Assert.Equal("FAIL|Error:Please provide the source Id|", StandInFixture.Status(new ARService().ImportARGroup("<a><b>1</b></a>", "P1", "")));
        // With 1 in place of 0, the same input gives "Insert/update failed".
        StandInFixture.Procedure("sprocdb..ar03_InsUpdAccountType", new[] { "@xmlData" }, 1, null);
        Assert.Equal("FAIL|Error:Insert/update failed|", StandInFixture.Status(new ARService().ImportARGroup("<groups><group><ar_type>CORP</ar_type></group></groups>", "P1", "FO")));
    }

    [Fact]
    public void ImportARMasterSendsTheRowsAsTableRowXml()
    {
        StandInFixture.Procedure("sprocdb..arInsUpdMaster", new[] { "@xmlData" }, 0, null, StandInFixture.Table("ar_id", new object[] { "A1" }));
        StandInFixture.TakeCalls();
        Assert.Equal("SUCCESS||", StandInFixture.Status(new ARService().ImportARMaster("<accounts><account><ar_id>A1</ar_id><name>Smith &amp; Co</name></account></accounts>", "P1", "FO")));
        // The master import adds a MainData level under Table, and '&amp;' stays escaped in the
        // name.
        Assert.Contains("@xmlData='<Table><MainData><Row><ar_id>A1</ar_id><name>Smith &amp; Co</name><rowid>1</rowid></Row></MainData></Table>'", Saved());
        // A root with no row children is refused as an invalid structure.
        Assert.Equal("FAIL|Error:Invalid xml structure|", StandInFixture.Status(new ARService().ImportARMaster("<accounts/>", "P1", "FO")));
    }

    [Fact]
    public void GetARGroupAnswersTheMaster()
    {
        XmlDocument LobjAnswer = Fetch("sprocdb..hp30q_00", () => new ARService().GetARGroup("CORP", "P1"), StandInFixture.Table("ar_type", new object[] { "CORP" }));
        Assert.Equal("CORP", LobjAnswer.SelectSingleNode("/belvano/master/ar_type").InnerText);
        // A table with the column but no rows gives "No record found" instead of an empty master.
        Assert.Equal("FAIL|Error:No record found|", StandInFixture.Status(Fetch("sprocdb..hp30q_00", () => new ARService().GetARGroup("CORP", "P1"), StandInFixture.Table("ar_type"))));
    }

    [Fact]
    public void GetARMasterAnswersTheMaster()
    {
        XmlDocument LobjAnswer = Fetch("sprocdb..hp56q_00_balance", () => new ARService().GetARMaster("CORP", "A1", "P1"), StandInFixture.Table("AR_ID,NAME", new object[] { "A1", "Smith" }));
        Assert.Equal("Smith", LobjAnswer.SelectSingleNode("/belvano/master/NAME").InnerText);
    }

    [Fact]
    public void GetARBalanceRenamesTheBalanceColumns()
    {
        // The procedure's columns are renamed in the answer: NAME becomes ar_name and BAL becomes
        // ar_balance.
        XmlDocument LobjAnswer = Fetch("sprocdb..hp56q_00_balance", () => new ARService().GetARBalance("A1", "P1"),
            StandInFixture.Table("AR_ID,NAME,FX_CODE,BAL:decimal,BAL_FWD:decimal", new object[] { "A1", "Smith", "INR", 250.5m, 10m }));
        Assert.Equal("250.5", LobjAnswer.SelectSingleNode("/belvano/master/ar_balance").InnerText);
        Assert.Equal("Smith", LobjAnswer.SelectSingleNode("/belvano/master/ar_name").InnerText);
    }

    [Fact]
    public void GetARBalanceForGroupRenamesTheBalanceColumns()
    {
        XmlDocument LobjAnswer = Fetch("sprocdb..hp56q_00_balance", () => new ARService().GetARBalanceForGroup("CORP", "", "P1"),
            StandInFixture.Table("AR_ID,NAME,FX_CODE,BAL:decimal,BAL_FWD:decimal", new object[] { "A1", "Smith", "INR", 250.5m, 10m }));
        // BAL_FWD becomes ar_open_balfd, and 10m is written as "10".
        Assert.Equal("10", LobjAnswer.SelectSingleNode("/belvano/master/ar_open_balfd").InnerText);
    }

    [Fact]
    public void GetStatementOfAccountAnswersTheTransactions()
    {
        XmlDocument LobjAnswer = Fetch("sprocdb..ar03r_81_w", () => new ARService().GetStatementOfAccount("A1", new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "P1"), StandInFixture.Table("doc_no", new object[] { "D9" }));
        Assert.Equal("D9", LobjAnswer.SelectSingleNode("/belvano/transaction/doc_no").InnerText);
        // An empty account id fails without any procedure being registered first.
        Assert.Equal("FAIL|Error:Please provide the AR Account Id|", StandInFixture.Status(new ARService().GetStatementOfAccount("", DateTime.Today, DateTime.Today, "P1")));
    }

    [Fact]
    public void GetARSettleAnswersTheTransactions()
    {
        XmlDocument LobjAnswer = Fetch("sprocdb..ar06_LoadSettleData", () => new ARService().GetARSettle("A1", "D9", 3, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "P1", "U1", "FO"), StandInFixture.Table("doc_no", new object[] { "D9" }));
        Assert.Equal("D9", LobjAnswer.SelectSingleNode("/belvano/transaction/doc_no").InnerText);
        // A null document number still succeeds, using the registration made by Fetch just above.
        Assert.Equal("SUCCESS||", StandInFixture.Status(new ARService().GetARSettle("A1", null, 3, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "P1", "U1", "FO")));
    }

    [Fact]
    public void GetARCreditTransactionAnswersTheTransactions()
    {
        XmlDocument LobjAnswer = Fetch("sprocdb..ar06_LoadTranData", () => new ARService().GetARCreditTransaction("A1", "D9", 3, "P1", "U1", "FO"), StandInFixture.Table("doc_no", new object[] { "D9" }));
        Assert.Equal("D9", LobjAnswer.SelectSingleNode("/belvano/transaction/doc_no").InnerText);
        // An empty source id is refused; a null document number below is not.
        Assert.Equal("FAIL|Error:Please provide the Source Id|", StandInFixture.Status(new ARService().GetARCreditTransaction("A1", "D9", 3, "P1", "U1", "")));
        Assert.Equal("SUCCESS||", StandInFixture.Status(new ARService().GetARCreditTransaction("A1", null, 3, "P1", "U1", "FO")));
    }

    [Fact]
    public void GetARIFTransactionInquiryAsksTheARInterface()
    {
        // The AR inquiry uses sprocdb..ar_get_interface_data, while the GL inquiry below uses
        // backprocdb..gl_get_interface_data.
        XmlDocument LobjAnswer = Fetch("sprocdb..ar_get_interface_data", () => new ARService().GetARIFTransactionInquiry(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "DETAIL", "P1", "O1", "FO", "U1"), StandInFixture.Table("count:int", new object[] { 4 }));
        Assert.Equal("4", LobjAnswer.SelectSingleNode("/belvano/transaction/count").InnerText);
    }

    [Fact]
    public void GetGLIFTransactionInquiryAsksTheGLInterface()
    {
        XmlDocument LobjAnswer = Fetch("backprocdb..gl_get_interface_data", () => new ARService().GetGLIFTransactionInquiry(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "OTHER", "P1", "O1", "FO", "U1"), StandInFixture.Table("count:int", new object[] { 5 }));
        Assert.Equal("5", LobjAnswer.SelectSingleNode("/belvano/transaction/count").InnerText);
    }

    [Fact]
    public void ImportARIFTransactionBuildsTheFrontOfficeDocument()
    {
        StandInFixture.Procedure("sprocdb..if01q_fo_save", new[] { "@xmldata" }, 0, null);
        StandInFixture.TakeCalls();
        // The input holds one element each of row, ledger, account and settlement, and only the
        // ledger carries the special characters.
        string LsInput = "<belvano>" + Row("row", TransactionColumns) + Special(Row("ledger", LedgerColumns)) + Row("account", AccountColumns) + Row("settlement", "ar_id amount_settle payment_trans_seq_no invoice_trans_seq_no bo_invoice_trans_seq_no property_id") + "</belvano>";
        XmlDocument LobjAnswer = new ARService().ImportARIFTransaction(LsInput, new DateTime(2024, 3, 5), "P1", "FO");
        Assert.Equal("SUCCESS||", StandInFixture.Status(LobjAnswer));
        string LsCall = Saved();
        // The document names its target table in a Header element: ar_if_trn for this import.
        Assert.Contains("<Header Field=\"TableName\" Value=\"ar_if_trn\" />", LsCall);
        // Traced: the date "2024-03-05" is rewritten as "5Mar2024", with no leading zero and no
        // separators.
        Assert.Contains("<ar_date_trn>5Mar2024</ar_date_trn>", LsCall);
        Assert.Contains("amount_settle", LsCall);
        Assert.Contains("charge_code", LsCall);
        Assert.Contains("name_first", LsCall);
        // Outlet and charge description end up as attributes: F&B "Main" is written as F&amp;B
        // &quot;Main&quot;.
        Assert.Contains(EscapedOutlet, LsCall);
        Assert.Contains(EscapedDescription, LsCall);
        // An empty source id fails with "valid source Id", unlike the group import's "the source
        // Id" wording.
        Assert.Equal("FAIL|Error:Please provide valid source Id|", StandInFixture.Status(new ARService().ImportARIFTransaction(LsInput, DateTime.Today, "P1", "")));
    }

    [Fact]
    public void ImportARGuestLedgerBuildsTheFrontOfficeDocument()
    {
        StandInFixture.Procedure("sprocdb..if01q_fo_save", new[] { "@xmldata" }, 0, null);
        StandInFixture.TakeCalls();
        // Here the ledger columns come under "row" elements, and the document targets
        // ar_gstldg_dtls.
        XmlDocument LobjAnswer = new ARService().ImportARGuestLedger("<belvano>" + Special(Row("row", LedgerColumns)) + "</belvano>", new DateTime(2024, 3, 5), "P1", "FO");
        Assert.Equal("SUCCESS||", StandInFixture.Status(LobjAnswer));
        string LsCall = Saved();
        Assert.Contains("<Header Field=\"TableName\" Value=\"ar_gstldg_dtls\" />", LsCall);
        Assert.Contains(EscapedOutlet, LsCall);
        Assert.Contains(EscapedDescription, LsCall);
        // An empty belvano root is refused before any save.
        Assert.Equal("FAIL|Error:Invalid xml structure|", StandInFixture.Status(new ARService().ImportARGuestLedger("<belvano/>", DateTime.Today, "P1", "FO")));
    }

    [Fact]
    public void ImportGLIFTransactionTakesTheStatistics()
    {
        StandInFixture.Procedure("sprocdb..if01q_fo_save", new[] { "@xmldata" }, 0, null);
        StandInFixture.TakeCalls();
        // The row list has no charge_description, so Special changes only the outlet, and only
        // EscapedOutlet is asserted.
        string LsInput = "<belvano>" + Special(Row("row", "property_id outlet_id date_business gl_code amount document_no")) + Row("stats", "property_id outlet_id stat_code stat_value stat_flag actual_this_month fo_stat_code start_date end_date") + "</belvano>";
        Assert.Equal("SUCCESS||", StandInFixture.Status(new ARService().ImportGLIFTransaction(LsInput, new DateTime(2024, 3, 5), "P1", "FO")));
        string LsCall = Saved();
        Assert.Contains("stat_value", LsCall);
        Assert.Contains(EscapedOutlet, LsCall);
    }

    [Fact]
    public void FailedSaveStatusIsReported()
    {
        // No calls are cleared here; the test checks only that a result of 1 from the save turns
        // into a FAIL status.
        StandInFixture.Procedure("sprocdb..if01q_fo_save", new[] { "@xmldata" }, 1, null);
        XmlDocument LobjAnswer = new ARService().ImportGLIFTransaction("<belvano>" + Row("row", "property_id gl_code amount date_business") + "</belvano>", new DateTime(2024, 3, 5), "P1", "FO");
        Assert.StartsWith("FAIL|", StandInFixture.Status(LobjAnswer));
    }

    [Fact]
    public void GetMemberStatementAnswersHeaderAndTransactions()
    {
        // Two tables are returned: the first becomes the header node and the second the
        // transaction nodes.
        XmlDocument LobjAnswer = Fetch("sprocdb..ar34r_00_w", () => new ARService().GetMemberStatement("A1", "A9", new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "P1", "H1", new DateTime(2024, 3, 31), "FO", "PDF"),
            StandInFixture.Table("member", new object[] { "A1" }), StandInFixture.Table("doc_no", new object[] { "D9" }));
        Assert.Equal("A1", LobjAnswer.SelectSingleNode("/belvano/header/member").InnerText);
        Assert.Equal("D9", LobjAnswer.SelectSingleNode("/belvano/transaction/doc_no").InnerText);
    }

    [Fact]
    public void GetMemberStatementEinvoiceAnswersHeaderAndTransactions()
    {
        XmlDocument LobjAnswer = Fetch("sprocdb..ar34r_00_w", () => new ARService().GetMemberStatementEinvoice("A1", "A9", new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "P1", "H1", new DateTime(2024, 3, 31), "FO", "PDF", "Y"),
            StandInFixture.Table("member", new object[] { "A1" }), StandInFixture.Table("doc_no", new object[] { "D9" }));
        Assert.Equal("D9", LobjAnswer.SelectSingleNode("/belvano/transaction/doc_no").InnerText);
        // An empty "to" account id is refused with a message naming the To account.
        Assert.Equal("FAIL|Error:Please provide the AR Account Id To|", StandInFixture.Status(new ARService().GetMemberStatementEinvoice("A1", "", DateTime.Today, DateTime.Today, "P1", "H1", DateTime.Today, "FO", "PDF", "Y")));
    }
}
