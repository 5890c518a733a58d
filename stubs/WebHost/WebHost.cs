// HOST STAND-IN, not the real thing: Debian's mono-xsp4 4.2 cannot start on Debian's Mono 6.8, since
// the classes behind it refer to TLS types that Mono 6 dropped (mono/mono#18500). This plain host lets
// the web services run the way xsp4 runs them: it hands each HTTP request on 127.0.0.1:PORT to
// ASP.NET (System.Web's HttpRuntime) in an application domain over the web folder, which reads
// web.config and the .asmx files and loads bin/. Usage: WebHost.exe PORT WEBFOLDER
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

public static class WebHost
{
    public static void Main(string[] args)
    {
        int LiPort = int.Parse(args[0]);
        string LsRoot = Path.GetFullPath(args[1]);
        File.Copy(typeof(WebHost).Assembly.Location, Path.Combine(LsRoot, "bin", "WebHost.exe"), true);
        AppHost LobjApp = (AppHost)ApplicationHost.CreateApplicationHost(typeof(AppHost), "/", LsRoot);
        HttpListener LobjListener = new HttpListener();
        LobjListener.Prefixes.Add("http://127.0.0.1:" + LiPort + "/");
        LobjListener.Start();
        Console.WriteLine("Web services of " + LsRoot + " on http://127.0.0.1:" + LiPort + "/");
        while (true)
        {
            HttpListenerContext LobjContext = LobjListener.GetContext();
            ThreadPool.QueueUserWorkItem(delegate { Serve(LobjApp, LobjContext); });
        }
    }

    private static void Serve(AppHost LobjApp, HttpListenerContext LobjContext)
    {
        try
        {
            WebCall LobjCall = new WebCall();
            HttpListenerRequest LobjRequest = LobjContext.Request;
            LobjCall.Verb = LobjRequest.HttpMethod;
            LobjCall.RawUrl = LobjRequest.RawUrl;
            LobjCall.RemoteAddress = LobjRequest.RemoteEndPoint.Address.ToString();
            LobjCall.RemotePort = LobjRequest.RemoteEndPoint.Port;
            LobjCall.LocalPort = LobjRequest.LocalEndPoint.Port;
            LobjCall.HeaderNames = LobjRequest.Headers.AllKeys;
            LobjCall.HeaderValues = new string[LobjCall.HeaderNames.Length];
            for (int LiIndex = 0; LiIndex < LobjCall.HeaderNames.Length; LiIndex++) { LobjCall.HeaderValues[LiIndex] = LobjRequest.Headers[LobjCall.HeaderNames[LiIndex]]; }
            MemoryStream LobjBody = new MemoryStream();
            LobjRequest.InputStream.CopyTo(LobjBody);
            LobjCall.Body = LobjBody.ToArray();

            WebAnswer LobjAnswer = LobjApp.Process(LobjCall);
            LobjContext.Response.StatusCode = LobjAnswer.Status;
            for (int LiIndex = 0; LiIndex < LobjAnswer.HeaderNames.Count; LiIndex++)
            {
                string LsName = LobjAnswer.HeaderNames[LiIndex];
                if (LsName.Equals("Content-Length", StringComparison.OrdinalIgnoreCase) || LsName.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase)) { continue; }
                if (LsName.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { LobjContext.Response.ContentType = LobjAnswer.HeaderValues[LiIndex]; }
                else { LobjContext.Response.AddHeader(LsName, LobjAnswer.HeaderValues[LiIndex]); }
            }
            LobjContext.Response.ContentLength64 = LobjAnswer.Body.Length;
            LobjContext.Response.OutputStream.Write(LobjAnswer.Body, 0, LobjAnswer.Body.Length);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex);
            LobjContext.Response.StatusCode = 500;
        }
        finally
        {
            LobjContext.Response.Close();
        }
    }
}

[Serializable]
public class WebCall
{
    public string Verb, RawUrl, RemoteAddress;
    public int RemotePort, LocalPort;
    public string[] HeaderNames, HeaderValues;
    public byte[] Body;
}

[Serializable]
public class WebAnswer
{
    public int Status = 200;
    public string StatusText = "OK";
    public List<string> HeaderNames = new List<string>(), HeaderValues = new List<string>();
    public byte[] Body;
}

/// <summary>
/// Lives in the web application's domain and runs each request through HttpRuntime.
/// </summary>
public class AppHost : MarshalByRefObject
{
    public override object InitializeLifetimeService()
    {
        return null;
    }

    public WebAnswer Process(WebCall LobjCall)
    {
        Worker LobjWorker = new Worker(LobjCall);
        HttpRuntime.ProcessRequest(LobjWorker);
        LobjWorker.Done.WaitOne();
        LobjWorker.Answer.Body = LobjWorker.Output.ToArray();
        return LobjWorker.Answer;
    }
}

public class Worker : HttpWorkerRequest
{
    private readonly WebCall FobjCall;
    private readonly string FsPath, FsQuery;
    public readonly WebAnswer Answer = new WebAnswer();
    public readonly MemoryStream Output = new MemoryStream();
    public readonly ManualResetEvent Done = new ManualResetEvent(false);

    public Worker(WebCall LobjCall)
    {
        FobjCall = LobjCall;
        int LiQuery = LobjCall.RawUrl.IndexOf('?');
        FsPath = LiQuery < 0 ? LobjCall.RawUrl : LobjCall.RawUrl.Substring(0, LiQuery);
        FsQuery = LiQuery < 0 ? "" : LobjCall.RawUrl.Substring(LiQuery + 1);
    }

    private string Header(string LsName)
    {
        for (int LiIndex = 0; LiIndex < FobjCall.HeaderNames.Length; LiIndex++)
        {
            if (string.Equals(FobjCall.HeaderNames[LiIndex], LsName, StringComparison.OrdinalIgnoreCase)) { return FobjCall.HeaderValues[LiIndex]; }
        }
        return null;
    }

    public override string GetUriPath() { return FsPath; }
    public override string GetQueryString() { return FsQuery; }
    public override string GetRawUrl() { return FobjCall.RawUrl; }
    public override string GetHttpVerbName() { return FobjCall.Verb; }
    /// <summary>
    /// Always reports HTTP/1.1, whatever version the client sent. xsp4 passes the request's own
    /// protocol version on to ASP.NET.
    /// </summary>
    public override string GetHttpVersion() { return "HTTP/1.1"; }
    public override string GetRemoteAddress() { return FobjCall.RemoteAddress; }
    public override int GetRemotePort() { return FobjCall.RemotePort; }
    public override string GetLocalAddress() { return "127.0.0.1"; }
    public override int GetLocalPort() { return FobjCall.LocalPort; }
    public override string GetServerName() { return "127.0.0.1"; }
    public override string GetAppPath() { return HttpRuntime.AppDomainAppVirtualPath; }
    public override string GetAppPathTranslated() { return HttpRuntime.AppDomainAppPath; }
    public override string GetFilePath() { return FsPath; }
    public override string GetFilePathTranslated() { return MapPath(FsPath); }
    /// <summary>
    /// Path info is always empty here, so a URL such as /Service.asmx/Method reaches ASP.NET whole
    /// as the file path. xsp4 splits the part after the .asmx file off as path info.
    /// </summary>
    public override string GetPathInfo() { return ""; }
    public override string MapPath(string LsVirtualPath) { return Path.Combine(HttpRuntime.AppDomainAppPath, LsVirtualPath.TrimStart('/')); }
    public override string GetKnownRequestHeader(int LiIndex) { return Header(GetKnownRequestHeaderName(LiIndex)); }
    public override string GetUnknownRequestHeader(string LsName) { return Header(LsName); }

    public override string[][] GetUnknownRequestHeaders()
    {
        List<string[]> LobjHeaders = new List<string[]>();
        for (int LiIndex = 0; LiIndex < FobjCall.HeaderNames.Length; LiIndex++)
        {
            if (GetKnownRequestHeaderIndex(FobjCall.HeaderNames[LiIndex]) < 0) { LobjHeaders.Add(new[] { FobjCall.HeaderNames[LiIndex], FobjCall.HeaderValues[LiIndex] }); }
        }
        return LobjHeaders.ToArray();
    }

    public override byte[] GetPreloadedEntityBody() { return FobjCall.Body; }
    public override bool IsEntireEntityBodyIsPreloaded() { return true; }
    public override int GetTotalEntityBodyLength() { return FobjCall.Body.Length; }
    public override int ReadEntityBody(byte[] LbBuffer, int LiSize) { return 0; }
    public override void SendStatus(int LiStatus, string LsText) { Answer.Status = LiStatus; Answer.StatusText = LsText; }
    public override void SendKnownResponseHeader(int LiIndex, string LsValue) { SendUnknownResponseHeader(GetKnownResponseHeaderName(LiIndex), LsValue); }
    public override void SendUnknownResponseHeader(string LsName, string LsValue) { Answer.HeaderNames.Add(LsName); Answer.HeaderValues.Add(LsValue); }
    public override void SendResponseFromMemory(byte[] LbData, int LiLength) { Output.Write(LbData, 0, LiLength); }

    public override void SendResponseFromFile(string LsFile, long LlOffset, long LlLength)
    {
        byte[] LbData = File.ReadAllBytes(LsFile);
        Output.Write(LbData, (int)LlOffset, (int)(LlLength < 0 ? LbData.Length - LlOffset : LlLength));
    }

    public override void SendResponseFromFile(IntPtr LobjHandle, long LlOffset, long LlLength) { throw new NotSupportedException(); }
    public override void FlushResponse(bool LbFinal) { }
    public override void EndOfRequest() { Done.Set(); }
}
