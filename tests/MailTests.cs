/*
 * Sends mail through clsWishMailSender to a real SMTP server run by Python's aiosmtpd module,
 * which stores each received message as a file in a Maildir. xUnit builds a new instance per test,
 * so the constructor starts a server on a free loopback port with its own folder and points the
 * SMTPServer and SMTPPort settings at it. Dispose restores the settings and stops the process.
 * Each test sends, then reads the one message from the folder's new subdirectory and checks
 * headers and the decoded body.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BELVANO.WISHCommonFunction;
using Xunit;

/// <summary>
/// Mail through a local SMTP server (Debian's python3-aiosmtpd) that keeps each message in a
/// Maildir.
/// </summary>
[Collection("db")]
public class MailTests : IDisposable
{
    private readonly Process FobjServer;
    /// <summary>
    /// A unique folder under the fixture root, so each server writes where no earlier test left
    /// files; it is removed along with the root.
    /// </summary>
    private readonly string FsMaildir = Path.Combine(StandInFixture.Root, "maildir-" + Guid.NewGuid().ToString("N"));
    private readonly IDisposable[] FobjSettings;

    public MailTests()
    {
        // clsWishMailSender reads the port as an Int16, so the server takes a free port below 32768.
        int LiPort = 2525;
        while (true)
        {
            // Binding and releasing a listener shows the port is free at that moment; a
            // SocketException moves on to the next port.
            try { TcpListener LobjFree = new TcpListener(IPAddress.Loopback, LiPort); LobjFree.Start(); LobjFree.Stop(); break; }
            catch (SocketException) { LiPort++; }
        }
        // The -l option makes the server listen on loopback at the chosen port, and -c selects the
        // Mailbox handler, which takes the folder as its argument.
        FobjServer = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + LiPort + " -c aiosmtpd.handlers.Mailbox " + FsMaildir) { UseShellExecute = false });
        // Makes up to 100 tries 100 ms apart, about ten seconds, until a connection succeeds. If
        // none does, the loop just ends and the first send fails instead.
        for (int LiTry = 0; LiTry < 100; LiTry++)
        {
            try { new TcpClient("127.0.0.1", LiPort).Close(); break; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        // Kept so that Dispose can put the previous values back.
        FobjSettings = new[] { StandInFixture.With("SMTPServer", "127.0.0.1"), StandInFixture.With("SMTPPort", LiPort.ToString()) };
    }

    public void Dispose()
    {
        // Settings go back first. WaitForExit makes sure the process has ended before the next
        // test's constructor probes for a port.
        foreach (IDisposable LobjSetting in FobjSettings) { LobjSetting.Dispose(); }
        FobjServer.Kill();
        FobjServer.WaitForExit();
    }

    private string Received()
    {
        string[] LsFiles = Directory.GetFiles(Path.Combine(FsMaildir, "new"));
        // Exactly one message must have arrived, so a test that sends none or two fails here.
        Assert.Single(LsFiles);
        return File.ReadAllText(LsFiles[0]);
    }

    [Fact]
    public void ReportMailCarriesTheLinkFromTheTemplate()
    {
        string LsError = "";
        // This overload takes recipient, file type, query id, report name, a date text and an
        // empty string. Any error text becomes the assertion message.
        Assert.True(new clsWishMailSender(CommonFunctionTests.LogParam("P1", "AGL")).SendMail("gm@hotel.test", "PDF", "Q17", "Trial balance", "5Mar2024", "", ref LsError), LsError);
        string LsMail = Received();
        Assert.Contains("Subject: Your report", LsMail);
        Assert.Contains("To: gm@hotel.test", LsMail);
        Assert.Contains("Report of 5Mar2024", LsMail);
        // Quoted-printable soft line breaks and =3D escapes are undone before searching. The query
        // string must carry user, property, module, product and chain ids.
        Assert.Contains("frmlogin.aspx?src=report&filetype=PDF&qid=Q17&user_id=U1&property_id=P1&module_id=AGL&product_id=WISH&chain_id=C1", LsMail.Replace("=\r\n", "").Replace("=3D", "="));
    }

    [Fact]
    public void SenderWithoutLogParametersSendsWithTheAppSettings()
    {
        string LsError = "";
        // Built without log parameters, the sender must still send using the app settings alone.
        Assert.True(new clsWishMailSender().SendMail("gm@hotel.test", "PDF", "Q18", "Trial balance", "5Mar2024", "", ref LsError), LsError);
        Assert.Contains("filetype=PDF&qid=Q18", Received().Replace("=\r\n", "").Replace("=3D", "="));
    }

    [Fact]
    public void PlainMailHasCopyAndAttachment()
    {
        string LsFile = Path.Combine(StandInFixture.Root, "report.txt");
        File.WriteAllText(LsFile, "balance 100");
        string LsError = "";
        // Recipients separated by ';' must come out as a comma-separated To header. The attachment
        // array holds a file path and a null entry, and the send must succeed with both.
        Assert.True(new clsWishMailSender(CommonFunctionTests.LogParam("P1", "AGL")).SendMail("gm@hotel.test;fc@hotel.test", "audit@hotel.test", "", "Night audit", "<b>done</b>", "", "PDF", "5Mar2024", new object[] { LsFile, null }, "", ref LsError), LsError);
        string LsMail = Received();
        Assert.Contains("To: gm@hotel.test, fc@hotel.test", LsMail);
        Assert.Contains("Cc: audit@hotel.test", LsMail);
        Assert.Contains("filename=report.txt", LsMail);
        // An empty subject makes the send return false with the fixed message checked below.
        Assert.False(new clsWishMailSender(CommonFunctionTests.LogParam("P1", "AGL")).SendMail("gm@hotel.test", "", "", "", "body", "", "PDF", "5Mar2024", null, "", ref LsError));
        Assert.Equal("Subject missing", LsError);
    }

    [Fact]
    public void SMTPFileRowsAreMatchedFromMostToLeastSpecific()
    {
        string LsSettings = Path.Combine(StandInFixture.Root, "C1_SMTP.xml");
        string LsRow = "<SMTP><ChainID>C1</ChainID><PropertyID>{0}</PropertyID><ProductID></ProductID><ModuleID></ModuleID><SMTPServer>127.0.0.1</SMTPServer><SMTPPort>{1}</SMTPPort><SMTPEnableSsl>N</SMTPEnableSsl><SMTPUserName></SMTPUserName><SMTPPassword></SMTPPassword><MAILFROM>{2}</MAILFROM></SMTP>";
        // Two rows for chain C1. One has no property id and points at port 1, where this test's
        // server is not listening. The other is for P1 and points at the real port with a
        // different sender address.
        File.WriteAllText(LsSettings, "<SMTPSettings>" + string.Format(LsRow, "", "1", "chain@hotel.test") + string.Format(LsRow, "P1", System.Configuration.ConfigurationManager.AppSettings["SMTPPort"], "desk@hotel.test") + "</SMTPSettings>");
        try
        {
            string LsError = "";
            Assert.True(new clsWishMailSender(CommonFunctionTests.LogParam("P1", "AGL")).SendMail("gm@hotel.test", "PDF", "Q1", "Report", "5Mar2024", "", ref LsError), LsError);
            Assert.Contains("From: desk@hotel.test", Received());
            // P2 has no row of its own, so only the chain-wide row can match, and its send must
            // fail.
            Assert.False(new clsWishMailSender(CommonFunctionTests.LogParam("P2", "AGL")).SendMail("gm@hotel.test", "PDF", "Q1", "Report", "5Mar2024", "", ref LsError));
        }
        finally
        {
            // Deleted in finally so that the file does not reach later tests.
            File.Delete(LsSettings);
        }
    }
}
