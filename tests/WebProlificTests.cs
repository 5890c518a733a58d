using System;
using System.Xml;
using Xunit;

/// <summary>
/// With AuthFlag "Y" a call through WebProlific reaches each service with the caller's header.
/// </summary>
[Collection("db")]
public class WebProlificTests
{
    /// <summary>
    /// Gives every test its own client with UserCredentials already set.
    /// </summary>
    private static WebProlific Endpoint()
    {
        WebProlific LobjEndpoint = new WebProlific();
        LobjEndpoint.Credentials = new UserCredentials();
        LobjEndpoint.Credentials.UserName = "wsuser";
        LobjEndpoint.Credentials.Password = "wspass";
        return LobjEndpoint;
    }

    private static string Through(string LsProcedure, Func<XmlDocument> LobjCall, params System.Data.DataTable[] LobjTables)
    {
        StandInFixture.Procedure(LsProcedure, new[] { "@property_id" }, 0, null, LobjTables);
        // The setting is disposed when the block ends, even if the call throws.
        using (StandInFixture.With("AuthFlag", "Y"))
        {
            // Status turns the reply into the string that each test compares with "SUCCESS||".
            return StandInFixture.Status(LobjCall());
        }
    }

    [Fact]
    public void ARCallsReachARService()
    {
        Assert.Equal("SUCCESS||", Through("sprocdb..hp30q_00", () => Endpoint().GetARGroup("CORP", "P1"), StandInFixture.Table("ar_type", new object[] { "CORP" })));
    }

    [Fact]
    public void APCallsReachAPService()
    {
        Assert.Equal("SUCCESS||", Through("sprocdb..get_interface_export", () => Endpoint().GetAPVATMaster("P1", "V5", "N", DateTime.Today, DateTime.Today), StandInFixture.Table("vat_code", new object[] { "V5" })));
    }

    [Fact]
    public void GLCallsReachGLService()
    {
        Assert.Equal("SUCCESS||", Through("backprocdb..gl99q_01", () => Endpoint().ExportGLMaster("P1", "N"), StandInFixture.Table("ACCOUNT,DESCRIPTION,SC,DR_AMT,CR_AMT,PROP", new object[] { "1000", "Cash", "A", "1", "0", "P1" })));
    }

    [Fact]
    public void UserCallsReachUserSetup()
    {
        // No table is passed, so this procedure returns no result sets.
        Assert.Equal("SUCCESS||", Through("sprocdb..mn07q_04_InsUpd", () => Endpoint().CreateUpdateUser("POS", "U7", "Anna", "pw", "A", "P1")));
    }

    [Fact]
    public void FNBCallsReachFNBService()
    {
        Assert.Equal("SUCCESS||", Through("backprocdb..get_POS_Item", () => Endpoint().GetPOSItem("P1", "I"), StandInFixture.Table("item_code", new object[] { "TEA" })));
    }
}
