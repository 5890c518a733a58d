/*
 * Calls the GLService web methods in process and reads each XmlDocument answer through
 * StandInFixture.Status, against procedures written to the fixture's data folder. The
 * authentication tests switch on the AuthFlag, AuthDBUserFlag and AuthDBUserTemplateFlag settings
 * with StandInFixture.With inside using blocks. That way every setting goes back to its old value
 * even when an assertion fails. The last test drives clsConnection directly over the ConnString
 * setting, including its recovery after a dropped connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using Xunit;

[Collection("db")]
public class GLServiceTests
{
    private static UserCredentials Header(string LsUser, string LsPassword)
    {
        UserCredentials LobjHeader = new UserCredentials();
        LobjHeader.UserName = LsUser; LobjHeader.Password = LsPassword; LobjHeader.DBUserName = "MANAGER"; LobjHeader.DBPassword = "secret";
        return LobjHeader;
    }

    private static void GLMaster()
    {
        // Declares the four parameters the master export sends and answers with one account row.
        // The extra columns let the export's column selection be checked.
        StandInFixture.Procedure("backprocdb..gl99q_01", new[] { "@program_id", "@program_code", "@property_id", "@parameter1" }, 0, null,
            StandInFixture.Table("ACCOUNT,DESCRIPTION,SC,DR_AMT:decimal,CR_AMT:decimal,PROP", new object[] { "1000", "Cash", "A", 1m, 0m, "P1" }));
    }

    [Fact]
    public void ExportGLMasterAnswersTheAccounts()
    {
        GLMaster();
        // Clears earlier calls so that the assertion at the end sees only this export.
        StandInFixture.TakeCalls();
        XmlDocument LobjAnswer = new GLService().ExportGLMaster("P1", "N");
        Assert.Equal("SUCCESS||", StandInFixture.Status(LobjAnswer));
        // The export maps ACCOUNT to gl_account_no and DESCRIPTION to gl_account_name under
        // /belvano/master.
        Assert.Equal("1000", LobjAnswer.SelectSingleNode("/belvano/master/gl_account_no").InnerText);
        Assert.Equal("Cash", LobjAnswer.SelectSingleNode("/belvano/master/gl_account_name").InnerText);
        // SC must not appear under its own name in the answer.
        Assert.Null(LobjAnswer.SelectSingleNode("/belvano/master/SC"));
        // Program id 40 and an empty program code are fixed by the method; the two arguments
        // become @property_id and @parameter1.
        Assert.Contains("EXEC backprocdb..gl99q_01 @program_id='40', @program_code='', @property_id='P1', @parameter1='N'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void ExportGLMasterWithoutRowsOrPropertyFails()
    {
        // Columns with no rows: an empty result must be answered as a failure, and so must an
        // empty property id.
        StandInFixture.Procedure("backprocdb..gl99q_01", new[] { "@property_id" }, 0, null, StandInFixture.Table("ACCOUNT,DESCRIPTION,SC,DR_AMT,CR_AMT,PROP"));
        Assert.Equal("FAIL|Error:No record found|", StandInFixture.Status(new GLService().ExportGLMaster("P1", "N")));
        Assert.Equal("FAIL|Error:Please provide the Property Id|", StandInFixture.Status(new GLService().ExportGLMaster("", "N")));
    }

    [Fact]
    public void ExportGLPeriodAnswersThePeriods()
    {
        StandInFixture.Procedure("backprocdb..gl_period_export", new[] { "@date_business", "@property_id", "@user_id" }, 0, null,
            StandInFixture.Table("period,date_start:date", new object[] { "202403", new DateTime(2024, 3, 1) }));
        StandInFixture.TakeCalls();
        XmlDocument LobjAnswer = new GLService().ExportGLPeriod("P1", new DateTime(2024, 3, 15), "U1");
        Assert.Equal("SUCCESS||", StandInFixture.Status(LobjAnswer));
        Assert.Equal("202403", LobjAnswer.SelectSingleNode("/belvano/glperiods/period").InnerText);
        // The business date is sent with its time of day in yyyy-MM-dd HH:mm:ss.fff form, and the
        // user id passes through unchanged.
        Assert.Contains("@date_business='2024-03-15 00:00:00.000', @property_id='P1', @user_id='U1'", StandInFixture.TakeCalls());
    }

    [Fact]
    public void ImportGLIFTransactionSendsTheFrontOfficeDocument()
    {
        StandInFixture.Procedure("sprocdb..if01q_fo_save", new[] { "@xmldata", "@property_id" }, 0, null);
        StandInFixture.TakeCalls();
        string LsInput = "<belvano><row><property_id>P1</property_id><outlet_id>O1</outlet_id><date_business>2024-03-05</date_business><gl_code>1000</gl_code><amount>12.50</amount><document_no>D1</document_no><particulars>Tea &amp; cake</particulars></row></belvano>";
        XmlDocument LobjAnswer = new GLService().ImportGLIFTransaction(LsInput, new DateTime(2024, 3, 5), "P1", "FO");
        Assert.Equal("SUCCESS||", StandInFixture.Status(LobjAnswer));
        string LsCalls = StandInFixture.TakeCalls();
        // The procedure receives a rebuilt document whose header names the table gl_if_trn and
        // whose row values appear as attributes, such as gl_code.
        Assert.Contains("<Header Field=\"TableName\" Value=\"gl_if_trn\" />", LsCalls);
        Assert.Contains("gl_code=\"1000\"", LsCalls);
    }

    [Fact]
    public void CredentialsAreCheckedWhenAuthFlagIsSet()
    {
        GLMaster();
        // With AuthFlag on, a service built without credentials, one with a wrong password and one
        // with the pair these tests expect to be accepted must give three different answers.
        using (StandInFixture.With("AuthFlag", "Y"))
        {
            Assert.Equal("FAIL|Error in authentication, missing User Credentials in the request header|", StandInFixture.Status(new GLService().ExportGLMaster("P1", "N")));
            Assert.Equal("FAIL|Error in authentication, Invalid User Credentials|", StandInFixture.Status(new GLService(Header("wsuser", "wrong")).ExportGLMaster("P1", "N")));
            Assert.Equal("SUCCESS||", StandInFixture.Status(new GLService(Header("wsuser", "wspass")).ExportGLMaster("P1", "N")));
        }
    }

    [Fact]
    public void ApplicationUserIsValidatedByTheDatabase()
    {
        GLMaster();
        using (StandInFixture.With("AuthFlag", "Y"))
        using (StandInFixture.With("AuthDBUserFlag", "Y"))
        {
            // Return status 1 from the login procedure marks the application user as invalid, even
            // though the header pair passed the first check.
            StandInFixture.Procedure("sprocdb..gbuser_login_validate", new[] { "@user_id", "@password", "@default_property", "@property_id", "@vo_form" }, 1, null);
            Assert.Equal("FAIL|Error in authentication, Invalid User Credentials in the application|", StandInFixture.Status(new GLService(Header("wsuser", "wspass")).ExportGLMaster("P1", "N")));
            // The procedure is rewritten with status 0 and two declared parameters before the
            // second call.
            StandInFixture.Procedure("sprocdb..gbuser_login_validate", new[] { "@user_id", "@password" }, 0, null);
            StandInFixture.TakeCalls();
            Assert.Equal("SUCCESS||", StandInFixture.Status(new GLService(Header("wsuser", "wspass")).ExportGLMaster("P1", "N")));
            // The database check sends the header's DB user name and password, not the web-service
            // pair.
            Assert.Contains("EXEC sprocdb..gbuser_login_validate @user_id='MANAGER', @password='secret'", StandInFixture.TakeCalls());
        }
    }

    [Fact]
    public void TemplateCheckLooksForTheFunctionInThePermissionTable()
    {
        GLMaster();
        using (StandInFixture.With("AuthFlag", "Y"))
        using (StandInFixture.With("AuthDBUserFlag", "Y"))
        using (StandInFixture.With("AuthDBUserTemplateFlag", "Y"))
        {
            DataTable LobjUser = StandInFixture.Table("user_id,template_id", new object[] { "MANAGER", "T1" });
            // The login procedure's second table lists permitted form and function pairs for the
            // user's template. The master export's function is among them and the period export's
            // is not, so only the period export is denied.
            StandInFixture.Procedure("sprocdb..gbuser_login_validate", new[] { "@user_id" }, 0, null, LobjUser, StandInFixture.Table("vo_form,vo_function", new object[] { "IF50", "GLMSTE" }, new object[] { "IF50", "APTDSE" }));
            Assert.Equal("SUCCESS||", StandInFixture.Status(new GLService(Header("wsuser", "wspass")).ExportGLMaster("P1", "N")));
            Assert.Equal("FAIL|Error in authentication, permission denied to access the web method|", StandInFixture.Status(new GLService(Header("wsuser", "wspass")).ExportGLPeriod("P1", DateTime.Today, "U1")));
        }
    }

    [Fact]
    public void ClsConnectionRunsProceduresOnTheConnString()
    {
        // Declares no parameters, returns one output of 3 and one result table.
        StandInFixture.Procedure("backprocdb..conn_demo", new string[0], 0, new[,] { { "@count", "3" } }, StandInFixture.Table("name", new object[] { "first" }));
        clsConnection LobjConnection = new clsConnection();
        SqlCommand LobjCommand = new SqlCommand();
        LobjCommand.Parameters.Add("@count", SqlDbType.Int).Direction = ParameterDirection.Output;
        // ExecuteNonQuery must copy the output value back into the caller's command, which is
        // passed by ref.
        LobjConnection.ExecuteNonQuery("backprocdb..conn_demo", ref LobjCommand);
        Assert.Equal(3, LobjCommand.Parameters["@count"].Value);
        SqlCommand LobjSelect = new SqlCommand();
        DataSet LobjRows = LobjConnection.GetDataSet("backprocdb..conn_demo", ref LobjSelect);
        // Closing here shows that the same object can still run commands afterwards.
        LobjConnection.CloseConnection();
        Assert.Equal("first", LobjRows.Tables[0].Rows[0]["name"]);
        // The stand-in drops a connection that sends a time parameter, as a network failure does.
        SqlCommand LobjDropped = new SqlCommand();
        LobjDropped.Parameters.Add("@at", SqlDbType.Time).Value = TimeSpan.Zero;
        Assert.ThrowsAny<Exception>(() => LobjConnection.ExecuteNonQuery("backprocdb..conn_demo", ref LobjDropped));
        SqlCommand LobjAgain = new SqlCommand();
        LobjAgain.Parameters.Add("@count", SqlDbType.Int).Direction = ParameterDirection.Output;
        // After the failed call, the same instance must run again and get the output, so a dropped
        // connection must not leave the object unusable.
        LobjConnection.ExecuteNonQuery("backprocdb..conn_demo", ref LobjAgain);
        Assert.Equal(3, LobjAgain.Parameters["@count"].Value);
    }
}
