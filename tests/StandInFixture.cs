using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;
using SqlServerStandIn;
using Xunit;

/// <summary>
/// Starts the SQL Server stand-in once for all tests, with a fresh data folder, a
/// WISHDeployment.xml pointing at it and the folders the settings name.
/// </summary>
public class StandInFixture : IDisposable
{
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "wishtests-" + Guid.NewGuid().ToString("N"));
    public static readonly string DataFolder = Path.Combine(Root, "data");
    public static TdsStandIn Server;

    public StandInFixture()
    {
        if (Server != null) { return; }
        Directory.CreateDirectory(DataFolder);
        Server = new TdsStandIn(0, DataFolder);
        Server.Start();
        string LsServer = "127.0.0.1," + Server.Port;
        File.WriteAllText(Path.Combine(Root, "WISHDeployment.xml"),
            "<WISHDeployment>" +
            "<Chain><ChainId>C1</ChainId><DBServerIP>" + LsServer + "</DBServerIP><DBName>sprocdb</DBName><UserId>sa</UserId><Password>pw</Password></Chain>" +
            "<Property><Property_Id>1</Property_Id><PropertyId>P1</PropertyId><ChainId>C1</ChainId></Property>" +
            Databases(LsServer, "gldb", "apdb", "ardb", "sprocdb") +
            "</WISHDeployment>");
        SetSetting("DeploymentXMLPath", Root);
        SetSetting("WPMiscPath", Path.Combine(Root, "misc"));
        SetSetting("ConnString", "Data Source=" + LsServer + ";Initial Catalog=backprocdb;User ID=sa;Password=pw;Pooling=false");
    }

    private static string Databases(string LsServer, params string[] LsNames)
    {
        string LsRows = "";
        foreach (string LsName in LsNames)
        {
            LsRows += "<Database><Property_Id>1</Property_Id><DBName>" + LsName + "</DBName><DBServerIP>" + LsServer + "</DBServerIP><UserId>sa</UserId><Password>pw</Password></Database>";
        }
        return LsRows;
    }

    /// <summary>
    /// Changes a setting in the configuration that Mono's ConfigurationManager holds for this
    /// process, as an administrator changes web.config.
    /// </summary>
    public static void SetSetting(string LsKey, string LsValue)
    {
        object LobjSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Configuration LobjConfig = (Configuration)LobjSystem.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LobjSystem, null);
        LobjConfig.AppSettings.Settings.Remove(LsKey);
        if (LsValue != null) { LobjConfig.AppSettings.Settings.Add(LsKey, LsValue); }
    }

    /// <summary>
    /// Sets a setting until the answer is disposed, then puts the old value back.
    /// </summary>
    public static IDisposable With(string LsKey, string LsValue)
    {
        string LsOld = ConfigurationManager.AppSettings[LsKey];
        SetSetting(LsKey, LsValue);
        return new Restore(delegate { SetSetting(LsKey, LsOld); });
    }

    private class Restore : IDisposable
    {
        private readonly Action FobjUndo;
        public Restore(Action LobjUndo) { FobjUndo = LobjUndo; }
        public void Dispose() { FobjUndo(); }
    }

    /// <summary>
    /// The status, message and transaction id of a web method's answer, as "SUCCESS||" or
    /// "FAIL|message|".
    /// </summary>
    public static string Status(System.Xml.XmlDocument LobjAnswer)
    {
        System.Xml.XmlNode LobjStatus = LobjAnswer.SelectSingleNode("/belvano/status");
        System.Xml.XmlNode LobjId = LobjStatus.SelectSingleNode("transaction_id");
        return LobjStatus.SelectSingleNode("transaction_status").InnerText + "|" + LobjStatus.SelectSingleNode("transaction_message").InnerText + "|" + (LobjId == null ? "" : LobjId.InnerText);
    }

    /// <summary>
    /// Writes the stand-in's file for one procedure: its declared parameters, result tables,
    /// return status and output values.
    /// </summary>
    public static void Procedure(string LsName, string[] LsParameters, int LiStatus, string[,] LsOutputs, params DataTable[] LobjTables)
    {
        DataSet LobjProc = new DataSet("procedure");
        DataTable LobjParams = LobjProc.Tables.Add("sp_parameters");
        LobjParams.Columns.Add("Parameter_name");
        foreach (string LsParam in LsParameters ?? new string[0]) { LobjParams.Rows.Add(LsParam); }
        LobjProc.Tables.Add("sp_return_status").Columns.Add("ReturnStatus", typeof(int));
        LobjProc.Tables["sp_return_status"].Rows.Add(LiStatus);
        DataTable LobjOutputs = LobjProc.Tables.Add("sp_output");
        LobjOutputs.Columns.Add("Parameter_name"); LobjOutputs.Columns.Add("Value");
        for (int LiIndex = 0; LsOutputs != null && LiIndex < LsOutputs.GetLength(0); LiIndex++) { LobjOutputs.Rows.Add(LsOutputs[LiIndex, 0], LsOutputs[LiIndex, 1]); }
        int LiTable = 0;
        foreach (DataTable LobjTable in LobjTables)
        {
            DataTable LobjCopy = LobjTable.Copy();
            LobjCopy.TableName = "result" + (LiTable++);
            LobjProc.Tables.Add(LobjCopy);
        }
        LobjProc.WriteXml(Path.Combine(DataFolder, LsName + ".xml"), XmlWriteMode.WriteSchema);
    }

    /// <summary>
    /// A table with the given columns ("name" for text, "name:int", ":decimal", ":date", ":bit")
    /// and rows.
    /// </summary>
    public static DataTable Table(string LsColumns, params object[][] LobjRows)
    {
        DataTable LobjTable = new DataTable("result");
        foreach (string LsColumn in LsColumns.Split(','))
        {
            string[] LsParts = LsColumn.Split(':');
            Type LobjType = typeof(string);
            if (LsParts.Length > 1)
            {
                switch (LsParts[1])
                {
                    case "int": LobjType = typeof(int); break;
                    case "decimal": LobjType = typeof(decimal); break;
                    case "date": LobjType = typeof(DateTime); break;
                    case "bit": LobjType = typeof(bool); break;
                }
            }
            LobjTable.Columns.Add(LsParts[0], LobjType);
        }
        foreach (object[] LobjRow in LobjRows) { LobjTable.Rows.Add(LobjRow); }
        return LobjTable;
    }

    /// <summary>
    /// The calls the stand-in got since the last look.
    /// </summary>
    public static string TakeCalls()
    {
        string LsFile = Path.Combine(DataFolder, "calls.log");
        if (!File.Exists(LsFile)) { return ""; }
        string LsCalls = File.ReadAllText(LsFile);
        File.Delete(LsFile);
        return LsCalls;
    }

    public void Dispose()
    {
        Server.Stop();
        Directory.Delete(Root, true);
    }
}

[CollectionDefinition("db")]
public class DbCollection : ICollectionFixture<StandInFixture>
{
}
