// STAND-IN, not the real thing: a plain SQL Server stand-in for runs and tests. No SQL Server can
// run on these machines and the stored procedures' own logic is not part of this code, so this
// speaks just enough TDS 7.4 on 127.0.0.1 for System.Data.SqlClient: pre-login (no encryption),
// login (any user), SQL batches and RPC calls of stored procedures by name. It holds no
// procedure logic: each procedure is a file <name>.xml in the data folder (a DataSet written with
// its schema) whose tables are returned as result sets in order, except three reserved ones:
// sp_parameters (Parameter_name: the declared parameters that sp_help reports),
// sp_return_status (ReturnStatus: the return value) and sp_output (Parameter_name, Value: values
// of output parameters). The folder is read again on every call, and every call is appended to
// calls.log in it. An unknown procedure fails as SQL Server fails it.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    public class TdsStandIn
    {
        private readonly string FsDataFolder;
        private TcpListener FobjListener;
        private static readonly object FobjLogLock = new object();

        public int Port { get; private set; }

        public TdsStandIn(int LiPort, string LsDataFolder)
        {
            Port = LiPort;
            FsDataFolder = LsDataFolder;
        }

        public static void Main(string[] args)
        {
            int LiPort = args.Length > 0 ? int.Parse(args[0]) : 14330;
            string LsFolder = args.Length > 1 ? args[1] : Path.Combine(Directory.GetCurrentDirectory(), "data");
            TdsStandIn LobjServer = new TdsStandIn(LiPort, LsFolder);
            LobjServer.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + LobjServer.Port + ", data in " + Path.GetFullPath(LsFolder));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            Directory.CreateDirectory(FsDataFolder);
            FobjListener = new TcpListener(IPAddress.Loopback, Port);
            FobjListener.Start();
            Port = ((IPEndPoint)FobjListener.LocalEndpoint).Port;
            Thread LobjThread = new Thread(AcceptLoop);
            LobjThread.IsBackground = true;
            LobjThread.Start();
        }

        public void Stop()
        {
            FobjListener.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient LobjClient;
                try { LobjClient = FobjListener.AcceptTcpClient(); }
                catch (Exception) { return; }
                Thread LobjThread = new Thread(delegate () { Serve(LobjClient); });
                LobjThread.IsBackground = true;
                LobjThread.Start();
            }
        }

        #region Messages
        private void Serve(TcpClient LobjClient)
        {
            using (LobjClient)
            {
                NetworkStream LobjStream = LobjClient.GetStream();
                try
                {
                    byte LbType;
                    byte[] LbMessage;
                    while ((LbMessage = ReadMessage(LobjStream, out LbType)) != null)
                    {
                        switch (LbType)
                        {
                            // ENCRYPTION is answered as not supported, so TLS is never negotiated.
                            // SQL Server offers encryption and by default encrypts at least the
                            // login, and a client that demands encryption fails against this stub.
                            case 0x12: SendMessage(LobjStream, PreLoginAnswer()); break;
                            // Every login is accepted: LoginAnswer reads only the database name
                            // and never the user name or password. SQL Server checks the
                            // credentials and answers a bad login with an error.
                            case 0x10: SendMessage(LobjStream, LoginAnswer(LbMessage)); break;
                            case 0x01: SendMessage(LobjStream, BatchAnswer(LbMessage)); break;
                            case 0x03: SendMessage(LobjStream, RpcAnswer(LbMessage)); break;
                            case 0x06: SendMessage(LobjStream, Done(0xFD, 0x0020, 0, 0)); break;
                            // Any other packet type closes the connection, transaction manager
                            // requests and bulk load included. SQL Server serves these, so a
                            // SqlTransaction begun on a stub connection breaks it.
                            default: return;
                        }
                    }
                }
                catch (IOException) { }
                // A message the stand-in cannot answer ends this connection only.
                catch (Exception LobjError) { Console.Error.WriteLine("connection closed: " + LobjError.Message); }
            }
        }

        private static byte[] ReadMessage(Stream LobjStream, out byte LbType)
        {
            MemoryStream LobjMessage = new MemoryStream();
            LbType = 0;
            while (true)
            {
                byte[] LbHeader = ReadExactly(LobjStream, 8);
                if (LbHeader == null) { return null; }
                LbType = LbHeader[0];
                int LiLength = (LbHeader[2] << 8) | LbHeader[3];
                byte[] LbBody = ReadExactly(LobjStream, LiLength - 8);
                if (LbBody == null) { return null; }
                LobjMessage.Write(LbBody, 0, LbBody.Length);
                if ((LbHeader[1] & 0x01) != 0) { return LobjMessage.ToArray(); }
            }
        }

        private static byte[] ReadExactly(Stream LobjStream, int LiCount)
        {
            byte[] LbBuffer = new byte[LiCount];
            int LiRead = 0;
            while (LiRead < LiCount)
            {
                int LiNow = LobjStream.Read(LbBuffer, LiRead, LiCount - LiRead);
                if (LiNow <= 0) { return null; }
                LiRead += LiNow;
            }
            return LbBuffer;
        }

        private static void SendMessage(Stream LobjStream, byte[] LbMessage)
        {
            const int LiMaxBody = 4096 - 8;
            int LiOffset = 0;
            byte LbPacketId = 1;
            do
            {
                int LiBody = Math.Min(LiMaxBody, LbMessage.Length - LiOffset);
                bool LbLast = LiOffset + LiBody >= LbMessage.Length;
                int LiLength = LiBody + 8;
                byte[] LbHeader = { 0x04, (byte)(LbLast ? 0x01 : 0x00), (byte)(LiLength >> 8), (byte)LiLength, 0x00, 0x34, LbPacketId++, 0x00 };
                LobjStream.Write(LbHeader, 0, 8);
                LobjStream.Write(LbMessage, LiOffset, LiBody);
                LiOffset += LiBody;
            } while (LiOffset < LbMessage.Length);
            LobjStream.Flush();
        }
        #endregion

        #region Login
        private static byte[] PreLoginAnswer()
        {
            // VERSION, ENCRYPTION (2: not supported, so no TLS), INSTOPT, THREADID, MARS.
            byte[][] LbOptions = { new byte[] { 11, 0, 0x0C, 0x38, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            byte[] LbTokens = { 0, 1, 2, 3, 4 };
            TdsWriter LobjOut = new TdsWriter();
            int LiOffset = LbTokens.Length * 5 + 1;
            for (int LiIndex = 0; LiIndex < LbTokens.Length; LiIndex++)
            {
                LobjOut.Byte(LbTokens[LiIndex]);
                LobjOut.Byte((byte)(LiOffset >> 8)); LobjOut.Byte((byte)LiOffset);
                LobjOut.Byte((byte)(LbOptions[LiIndex].Length >> 8)); LobjOut.Byte((byte)LbOptions[LiIndex].Length);
                LiOffset += LbOptions[LiIndex].Length;
            }
            LobjOut.Byte(0xFF);
            foreach (byte[] LbOption in LbOptions) { LobjOut.Bytes(LbOption); }
            return LobjOut.ToArray();
        }

        private static byte[] LoginAnswer(byte[] LbLogin)
        {
            int LiDbOffset = BitConverter.ToUInt16(LbLogin, 68), LiDbLength = BitConverter.ToUInt16(LbLogin, 70);
            string LsDatabase = Encoding.Unicode.GetString(LbLogin, LiDbOffset, LiDbLength * 2);
            TdsWriter LobjOut = new TdsWriter();
            TdsWriter LobjEnv = new TdsWriter();
            LobjEnv.Byte(1); LobjEnv.BVarChar(LsDatabase); LobjEnv.BVarChar("master");
            LobjOut.Byte(0xE3); LobjOut.UShort(LobjEnv.Length); LobjOut.Bytes(LobjEnv.ToArray());
            // SQL_Latin1_General_CP1_CI_AS, which SqlClient uses for the parameters it sends.
            LobjOut.Byte(0xE3); LobjOut.UShort(8); LobjOut.Byte(7); LobjOut.Byte(5); LobjOut.Bytes(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); LobjOut.Byte(0);
            TdsWriter LobjAck = new TdsWriter();
            LobjAck.Byte(1); LobjAck.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); LobjAck.BVarChar("SQL Server stand-in"); LobjAck.Bytes(new byte[] { 11, 0, 0x0C, 0x38 });
            LobjOut.Byte(0xAD); LobjOut.UShort(LobjAck.Length); LobjOut.Bytes(LobjAck.ToArray());
            LobjOut.Bytes(Done(0xFD, 0, 0, 0));
            return LobjOut.ToArray();
        }
        #endregion

        #region Batches
        private byte[] BatchAnswer(byte[] LbBatch)
        {
            int LiHeaders = BitConverter.ToInt32(LbBatch, 0);
            string LsText = Encoding.Unicode.GetString(LbBatch, LiHeaders, LbBatch.Length - LiHeaders);
            LogCall(LsText.Trim());
            Match LobjHelp = Regex.Match(LsText, @"^\s*exec\s+(?:\[?([^\]\.]*)\]?\.\.)?sp_help\s+N'((?:[^']|'')*)'", RegexOptions.IgnoreCase);
            // A batch other than an sp_help call is logged and answered with a bare DONE. It is
            // never executed and returns no rows and no error, whereas SQL Server runs the text.
            if (!LobjHelp.Success) { return Done(0xFD, 0, 0, 0); }
            string LsDatabase = LobjHelp.Groups[1].Value, LsName = LobjHelp.Groups[2].Value.Replace("''", "'");
            // Without a database the procedure is the file named as the code calls it.
            DataSet LobjProc = LoadProcedure(LobjHelp.Groups[1].Success ? LsDatabase + ".." + LsName : LsName);
            if (LobjProc == null)
            {
                return Error(15009, 16, "The object '" + LsName + "' does not exist in database '" + LsDatabase + "' or is invalid for this operation.", 0xFD);
            }
            DataTable LobjObject = new DataTable("Table");
            LobjObject.Columns.Add("Name"); LobjObject.Columns.Add("Owner"); LobjObject.Columns.Add("Type"); LobjObject.Columns.Add("Created_datetime", typeof(DateTime));
            // SQL Server's sp_help returns the real owner and creation time, and its parameter set
            // also has length, precision, scale and collation columns. The stub fixes owner to dbo
            // and the date to today, and sends only name, type and order, with type nvarchar when
            // the file gives none.
            LobjObject.Rows.Add(LsName, "dbo", "stored procedure", DateTime.Today);
            TdsWriter LobjOut = new TdsWriter();
            WriteTable(LobjOut, LobjObject, 0xFD);
            if (LobjProc.Tables.Contains("sp_parameters"))
            {
                DataTable LobjParams = new DataTable("Table1");
                LobjParams.Columns.Add("Parameter_name"); LobjParams.Columns.Add("Type"); LobjParams.Columns.Add("Param_order", typeof(int));
                foreach (DataRow LobjRow in LobjProc.Tables["sp_parameters"].Rows)
                {
                    LobjParams.Rows.Add(LobjRow["Parameter_name"], LobjProc.Tables["sp_parameters"].Columns.Contains("Type") ? LobjRow["Type"] : "nvarchar", LobjParams.Rows.Count + 1);
                }
                WriteTable(LobjOut, LobjParams, 0xFD);
            }
            LobjOut.Bytes(Done(0xFD, 0, 0, 0));
            return LobjOut.ToArray();
        }
        #endregion

        #region Procedure calls
        private byte[] RpcAnswer(byte[] LbRpc)
        {
            TdsReader LobjIn = new TdsReader(LbRpc);
            LobjIn.Position = BitConverter.ToInt32(LbRpc, 0);
            int LiNameLength = LobjIn.UShort();
            // A call by procedure id is refused with error 2812. SQL Server runs it, and SqlClient
            // sends parameterized text commands as sp_executesql by id, so such commands fail
            // against this stub.
            if (LiNameLength == 0xFFFF) { return Error(2812, 16, "Could not find stored procedure with id " + LobjIn.UShort() + ".", 0xFE); }
            string LsName = LobjIn.Unicode(LiNameLength);
            LobjIn.UShort();
            List<RpcParameter> LobjParams = new List<RpcParameter>();
            // Parameters are read only for logging and output. Nothing is checked against
            // sp_parameters, so missing or undeclared parameters pass here, where SQL Server
            // rejects them.
            while (LobjIn.Position < LbRpc.Length) { LobjParams.Add(RpcParameter.Read(LobjIn)); }

            StringBuilder LobjLog = new StringBuilder("EXEC " + LsName);
            for (int LiIndex = 0; LiIndex < LobjParams.Count; LiIndex++)
            {
                LobjLog.Append(LiIndex == 0 ? " " : ", ").Append(LobjParams[LiIndex].Name).Append("=").Append(LobjParams[LiIndex].Value == null ? "NULL" : "'" + FormatValue(LobjParams[LiIndex].Value).Replace("'", "''") + "'");
                if (LobjParams[LiIndex].IsOutput) { LobjLog.Append(" OUTPUT"); }
            }
            LogCall(LobjLog.ToString().Replace("\r", "").Replace("\n", "\\n"));

            string LsKey = Regex.Replace(LsName.Replace("[", "").Replace("]", ""), @"\.(OPM1|dbo)\.", "..", RegexOptions.IgnoreCase);
            DataSet LobjProc = LoadProcedure(LsKey);
            if (LobjProc == null) { return Error(2812, 16, "Could not find stored procedure '" + LsName + "'.", 0xFE); }

            TdsWriter LobjOut = new TdsWriter();
            foreach (DataTable LobjTable in LobjProc.Tables)
            {
                // Every call of a procedure returns the same tables from its file, whatever the
                // parameter values, because no procedure logic runs.
                if (!LobjTable.TableName.StartsWith("sp_")) { WriteTable(LobjOut, LobjTable, 0xFF); }
            }
            int LiStatus = 0;
            if (LobjProc.Tables.Contains("sp_return_status") && LobjProc.Tables["sp_return_status"].Rows.Count > 0)
            {
                LiStatus = Convert.ToInt32(LobjProc.Tables["sp_return_status"].Rows[0][0]);
            }
            LobjOut.Byte(0x79); LobjOut.Int(LiStatus);
            for (int LiIndex = 0; LiIndex < LobjParams.Count; LiIndex++)
            {
                if (!LobjParams[LiIndex].IsOutput) { continue; }
                DataRow[] LobjValue = LobjProc.Tables.Contains("sp_output") ? LobjProc.Tables["sp_output"].Select("Parameter_name='" + LobjParams[LiIndex].Name.Replace("'", "''") + "'") : new DataRow[0];
                LobjParams[LiIndex].WriteReturnValue(LobjOut, LiIndex, LobjValue.Length > 0 ? LobjValue[0]["Value"] : (object)LobjParams[LiIndex].Value);
            }
            LobjOut.Bytes(Done(0xFE, 0, 0, 0));
            return LobjOut.ToArray();
        }

        private DataSet LoadProcedure(string LsName)
        {
            string LsFile = Path.Combine(FsDataFolder, LsName + ".xml");
            if (!File.Exists(LsFile)) { return null; }
            DataSet LobjProc = new DataSet();
            LobjProc.ReadXml(LsFile, XmlReadMode.ReadSchema);
            return LobjProc;
        }

        private void LogCall(string LsLine)
        {
            lock (FobjLogLock)
            {
                File.AppendAllText(Path.Combine(FsDataFolder, "calls.log"), LsLine + "\n");
            }
        }

        private static string FormatValue(object LobjValue)
        {
            if (LobjValue is DateTime) { return ((DateTime)LobjValue).ToString("yyyy-MM-dd HH:mm:ss.fff"); }
            if (LobjValue is byte[]) { return "0x" + BitConverter.ToString((byte[])LobjValue).Replace("-", ""); }
            return Convert.ToString(LobjValue, System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion

        #region Tokens
        private static byte[] Done(byte LbToken, int LiStatus, int LiCommand, long LlRows)
        {
            TdsWriter LobjOut = new TdsWriter();
            LobjOut.Byte(LbToken); LobjOut.UShort(LiStatus); LobjOut.UShort(LiCommand); LobjOut.Long(LlRows);
            return LobjOut.ToArray();
        }

        private static byte[] Error(int LiNumber, byte LbClass, string LsMessage, byte LbDone)
        {
            TdsWriter LobjError = new TdsWriter();
            LobjError.Int(LiNumber); LobjError.Byte(1); LobjError.Byte(LbClass);
            LobjError.UShort(LsMessage.Length); LobjError.Bytes(Encoding.Unicode.GetBytes(LsMessage));
            // Server name, procedure name and line are fixed ("standin", empty, 1). SQL Server
            // reports its own instance and the procedure and line that raised the error.
            LobjError.BVarChar("standin"); LobjError.BVarChar(""); LobjError.Int(1);
            TdsWriter LobjOut = new TdsWriter();
            LobjOut.Byte(0xAA); LobjOut.UShort(LobjError.Length); LobjOut.Bytes(LobjError.ToArray());
            LobjOut.Bytes(Done(LbDone, 0x0002, 0, 0));
            return LobjOut.ToArray();
        }

        /// <summary>
        /// One result set: text as nvarchar(max), whole numbers as int/bigint, decimals with the
        /// largest scale in the column, floats, dates and bits.
        /// </summary>
        private static void WriteTable(TdsWriter LobjOut, DataTable LobjTable, byte LbDone)
        {
            LobjOut.Byte(0x81); LobjOut.UShort(LobjTable.Columns.Count);
            byte[] LbScales = new byte[LobjTable.Columns.Count];
            foreach (DataColumn LobjColumn in LobjTable.Columns)
            {
                LobjOut.Int(0); LobjOut.UShort(0x0001);
                Type LobjType = LobjColumn.DataType;
                // short and byte columns are sent as 4-byte int, so a reader gets Int32 where SQL
                // Server would send smallint or tinyint.
                if (LobjType == typeof(int) || LobjType == typeof(short) || LobjType == typeof(byte)) { LobjOut.Byte(0x26); LobjOut.Byte(4); }
                else if (LobjType == typeof(long)) { LobjOut.Byte(0x26); LobjOut.Byte(8); }
                else if (LobjType == typeof(bool)) { LobjOut.Byte(0x68); LobjOut.Byte(1); }
                else if (LobjType == typeof(double) || LobjType == typeof(float)) { LobjOut.Byte(0x6D); LobjOut.Byte(8); }
                else if (LobjType == typeof(DateTime)) { LobjOut.Byte(0x6F); LobjOut.Byte(8); }
                else if (LobjType == typeof(decimal))
                {
                    foreach (DataRow LobjRow in LobjTable.Rows)
                    {
                        if (LobjRow[LobjColumn] != DBNull.Value) { LbScales[LobjColumn.Ordinal] = Math.Max(LbScales[LobjColumn.Ordinal], (byte)((decimal.GetBits((decimal)LobjRow[LobjColumn])[3] >> 16) & 0xFF)); }
                    }
                    LobjOut.Byte(0x6A); LobjOut.Byte(17); LobjOut.Byte(38); LobjOut.Byte(LbScales[LobjColumn.Ordinal]);
                }
                else { LobjOut.Byte(0xE7); LobjOut.UShort(0xFFFF); LobjOut.Bytes(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); }
                LobjOut.BVarChar(LobjColumn.ColumnName);
            }
            foreach (DataRow LobjRow in LobjTable.Rows)
            {
                LobjOut.Byte(0xD1);
                foreach (DataColumn LobjColumn in LobjTable.Columns)
                {
                    object LobjValue = LobjRow[LobjColumn];
                    Type LobjType = LobjColumn.DataType;
                    bool LbNull = LobjValue == DBNull.Value;
                    if (LobjType == typeof(int) || LobjType == typeof(short) || LobjType == typeof(byte)) { if (LbNull) LobjOut.Byte(0); else { LobjOut.Byte(4); LobjOut.Int(Convert.ToInt32(LobjValue)); } }
                    else if (LobjType == typeof(long)) { if (LbNull) LobjOut.Byte(0); else { LobjOut.Byte(8); LobjOut.Long((long)LobjValue); } }
                    else if (LobjType == typeof(bool)) { if (LbNull) LobjOut.Byte(0); else { LobjOut.Byte(1); LobjOut.Byte((byte)((bool)LobjValue ? 1 : 0)); } }
                    else if (LobjType == typeof(double) || LobjType == typeof(float)) { if (LbNull) LobjOut.Byte(0); else { LobjOut.Byte(8); LobjOut.Bytes(BitConverter.GetBytes(Convert.ToDouble(LobjValue))); } }
                    else if (LobjType == typeof(DateTime)) { if (LbNull) LobjOut.Byte(0); else { LobjOut.Byte(8); LobjOut.DateTime((DateTime)LobjValue); } }
                    else if (LobjType == typeof(decimal)) { if (LbNull) LobjOut.Byte(0); else { LobjOut.Byte(17); LobjOut.Decimal((decimal)LobjValue, LbScales[LobjColumn.Ordinal]); } }
                    else if (LbNull) { LobjOut.Long(-1); }
                    else { LobjOut.Plp(Encoding.Unicode.GetBytes(Convert.ToString(LobjValue, System.Globalization.CultureInfo.InvariantCulture))); }
                }
            }
            LobjOut.Bytes(Done(LbDone, 0x0011, 0xC1, LobjTable.Rows.Count));
        }
        #endregion
    }

    /// <summary>
    /// A parameter of an RPC call: its name, whether it is an output, its type description as sent
    /// and its value.
    /// </summary>
    public class RpcParameter
    {
        public string Name;
        public bool IsOutput;
        public byte Type;
        public int MaxLength;
        public byte Scale;
        public byte[] TypeInfo;
        public object Value;

        public static RpcParameter Read(TdsReader LobjIn)
        {
            RpcParameter LobjParam = new RpcParameter();
            LobjParam.Name = LobjIn.Unicode(LobjIn.Byte());
            LobjParam.IsOutput = (LobjIn.Byte() & 0x01) != 0;
            int LiStart = LobjIn.Position;
            byte LbType = LobjParam.Type = LobjIn.Byte();
            switch (LbType)
            {
                case 0x30: LobjParam.MaxLength = 1; break;
                case 0x28: LobjParam.MaxLength = 3; break;
                case 0x32: LobjParam.MaxLength = 1; break;
                case 0x34: LobjParam.MaxLength = 2; break;
                case 0x38: LobjParam.MaxLength = 4; break;
                case 0x7F: case 0x3D: case 0x3E: case 0x3C: LobjParam.MaxLength = 8; break;
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: LobjParam.MaxLength = LobjIn.Byte(); break;
                case 0x6A: case 0x6C: LobjParam.MaxLength = LobjIn.Byte(); LobjIn.Byte(); LobjParam.Scale = LobjIn.Byte(); break;
                case 0xA5: case 0xAD: LobjParam.MaxLength = LobjIn.UShort(); break;
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: LobjParam.MaxLength = LobjIn.UShort(); LobjIn.Position += 5; break;
                case 0x22: LobjParam.MaxLength = LobjIn.Int(); break;
                case 0x23: case 0x63: LobjParam.MaxLength = LobjIn.Int(); LobjIn.Position += 5; break;
                default: throw new NotSupportedException("TDS type 0x" + LbType.ToString("X2"));
            }
            LobjParam.TypeInfo = LobjIn.Slice(LiStart, LobjIn.Position - LiStart);
            LobjParam.Value = LobjParam.ReadValue(LobjIn);
            return LobjParam;
        }

        private bool IsFixed { get { return Type == 0x30 || Type == 0x32 || Type == 0x34 || Type == 0x38 || Type == 0x7F || Type == 0x3D || Type == 0x3E || Type == 0x3C; } }

        private object ReadValue(TdsReader LobjIn)
        {
            byte[] LbData;
            if (IsFixed) { LbData = LobjIn.Bytes(MaxLength); }
            else if (Type == 0xA5 || Type == 0xAD || Type == 0xA7 || Type == 0xAF || Type == 0xE7 || Type == 0xEF)
            {
                if (MaxLength == 0xFFFF) { LbData = LobjIn.Plp(); }
                else { int LiLength = LobjIn.UShort(); LbData = LiLength == 0xFFFF ? null : LobjIn.Bytes(LiLength); }
            }
            else if (Type == 0x22 || Type == 0x23 || Type == 0x63) { int LiLength = LobjIn.Int(); LbData = LiLength == -1 ? null : LobjIn.Bytes(LiLength); }
            else { int LiLength = LobjIn.Byte(); LbData = LiLength == 0 ? null : LobjIn.Bytes(LiLength); }
            if (LbData == null) { return null; }
            switch (Type)
            {
                case 0xE7: case 0xEF: case 0x63: return Encoding.Unicode.GetString(LbData);
                // varchar and char values are decoded as Latin-1 whatever collation the client
                // sent. SQL Server uses the collation's code page, which for
                // SQL_Latin1_General_CP1 is 1252 and differs in bytes 0x80 to 0x9F.
                case 0xA7: case 0xAF: case 0x23: return Encoding.GetEncoding(28591).GetString(LbData);
                case 0x32: case 0x68: return LbData[0] != 0;
                case 0x30: case 0x34: case 0x38: case 0x7F: case 0x26:
                    long LlValue = 0;
                    for (int LiIndex = LbData.Length - 1; LiIndex >= 0; LiIndex--) { LlValue = (LlValue << 8) | LbData[LiIndex]; }
                    if (LbData.Length > 1 && LbData.Length < 8 && (LbData[LbData.Length - 1] & 0x80) != 0) { LlValue -= 1L << (8 * LbData.Length); }
                    return LlValue;
                case 0x3E: case 0x6D: return LbData.Length == 4 ? BitConverter.ToSingle(LbData, 0) : BitConverter.ToDouble(LbData, 0);
                case 0x28: return new DateTime(1, 1, 1).AddDays(LbData[0] | (LbData[1] << 8) | (LbData[2] << 16));
                case 0x3D: case 0x6F:
                    if (LbData.Length == 4) { return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(LbData, 0)).AddMinutes(BitConverter.ToUInt16(LbData, 2)); }
                    return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(LbData, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(LbData, 4) * 10 / 3.0));
                case 0x6A: case 0x6C:
                    decimal LdValue = new decimal(BitConverter.ToInt32(LbData, 1), LbData.Length > 5 ? BitConverter.ToInt32(LbData, 5) : 0, LbData.Length > 9 ? BitConverter.ToInt32(LbData, 9) : 0, LbData[0] == 0, Scale);
                    return LdValue;
                case 0x3C: case 0x6E:
                    long LlMoney = LbData.Length == 4 ? BitConverter.ToInt32(LbData, 0) : ((long)BitConverter.ToInt32(LbData, 0) << 32) | BitConverter.ToUInt32(LbData, 4);
                    return LlMoney / 10000m;
                default: return LbData;
            }
        }

        /// <summary>
        /// A RETURNVALUE token in the type the caller declared; text values are converted to it.
        /// </summary>
        public void WriteReturnValue(TdsWriter LobjOut, int LiOrdinal, object LobjValue)
        {
            if (LobjValue == DBNull.Value) { LobjValue = null; }
            LobjOut.Byte(0xAC); LobjOut.UShort(LiOrdinal); LobjOut.BVarChar(Name); LobjOut.Byte(0x01); LobjOut.Int(0); LobjOut.UShort(0x0001);
            LobjOut.Bytes(TypeInfo);
            System.Globalization.CultureInfo LobjInv = System.Globalization.CultureInfo.InvariantCulture;
            switch (Type)
            {
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    // Non-Unicode output text is likewise encoded as Latin-1 rather than by the
                    // declared collation.
                    byte[] LbText = LobjValue == null ? null : LobjValue as byte[] ?? (Type == 0xE7 || Type == 0xEF ? Encoding.Unicode : Encoding.GetEncoding(28591)).GetBytes(Convert.ToString(LobjValue, LobjInv));
                    if (MaxLength == 0xFFFF) { if (LbText == null) LobjOut.Long(-1); else LobjOut.Plp(LbText); }
                    else if (LbText == null) { LobjOut.UShort(0xFFFF); }
                    else { int LiLength = Math.Min(LbText.Length, MaxLength); LobjOut.UShort(LiLength); LobjOut.Bytes(LbText, LiLength); }
                    break;
                case 0x26:
                    if (LobjValue == null) { LobjOut.Byte(0); break; }
                    LobjOut.Byte((byte)MaxLength); LobjOut.Bytes(BitConverter.GetBytes(Convert.ToInt64(LobjValue, LobjInv)), MaxLength);
                    break;
                case 0x68:
                    if (LobjValue == null) { LobjOut.Byte(0); break; }
                    string LsFlag = Convert.ToString(LobjValue, LobjInv).Trim().ToUpper();
                    LobjOut.Byte(1); LobjOut.Byte((byte)(LsFlag == "1" || LsFlag == "TRUE" || LsFlag == "Y" ? 1 : 0));
                    break;
                case 0x6D:
                    if (LobjValue == null) { LobjOut.Byte(0); break; }
                    LobjOut.Byte((byte)MaxLength);
                    LobjOut.Bytes(MaxLength == 4 ? BitConverter.GetBytes(Convert.ToSingle(LobjValue, LobjInv)) : BitConverter.GetBytes(Convert.ToDouble(LobjValue, LobjInv)));
                    break;
                case 0x6F:
                    if (LobjValue == null) { LobjOut.Byte(0); break; }
                    DateTime LdtValue = Convert.ToDateTime(LobjValue, LobjInv);
                    if (MaxLength == 4) { LobjOut.Byte(4); LobjOut.UShort((int)(LdtValue.Date - new DateTime(1900, 1, 1)).TotalDays); LobjOut.UShort((int)LdtValue.TimeOfDay.TotalMinutes); }
                    else { LobjOut.Byte(8); LobjOut.DateTime(LdtValue); }
                    break;
                case 0x6A: case 0x6C:
                    if (LobjValue == null) { LobjOut.Byte(0); break; }
                    LobjOut.Byte(17); LobjOut.Decimal(Convert.ToDecimal(LobjValue, LobjInv), Scale);
                    break;
                default:
                    throw new NotSupportedException("output of TDS type 0x" + Type.ToString("X2"));
            }
        }
    }

    public class TdsReader
    {
        private readonly byte[] FbData;
        public int Position;

        public TdsReader(byte[] LbData) { FbData = LbData; }

        public byte Byte() { return FbData[Position++]; }
        public int UShort() { int LiValue = BitConverter.ToUInt16(FbData, Position); Position += 2; return LiValue; }
        public int Int() { int LiValue = BitConverter.ToInt32(FbData, Position); Position += 4; return LiValue; }
        public byte[] Bytes(int LiCount) { byte[] LbValue = Slice(Position, LiCount); Position += LiCount; return LbValue; }
        public string Unicode(int LiChars) { return Encoding.Unicode.GetString(Bytes(LiChars * 2)); }

        public byte[] Slice(int LiStart, int LiCount)
        {
            byte[] LbValue = new byte[LiCount];
            Array.Copy(FbData, LiStart, LbValue, 0, LiCount);
            return LbValue;
        }

        /// <summary>
        /// A partially length-prefixed value: total length, then chunks until a zero-length one.
        /// </summary>
        public byte[] Plp()
        {
            ulong LlTotal = BitConverter.ToUInt64(FbData, Position); Position += 8;
            if (LlTotal == ulong.MaxValue) { return null; }
            MemoryStream LobjValue = new MemoryStream();
            int LiChunk;
            while ((LiChunk = Int()) != 0) { LobjValue.Write(FbData, Position, LiChunk); Position += LiChunk; }
            return LobjValue.ToArray();
        }
    }

    public class TdsWriter
    {
        private readonly MemoryStream FobjData = new MemoryStream();

        public int Length { get { return (int)FobjData.Length; } }
        public byte[] ToArray() { return FobjData.ToArray(); }
        public void Byte(byte LbValue) { FobjData.WriteByte(LbValue); }
        public void Bytes(byte[] LbValue) { FobjData.Write(LbValue, 0, LbValue.Length); }
        public void Bytes(byte[] LbValue, int LiCount) { FobjData.Write(LbValue, 0, LiCount); }
        public void UShort(int LiValue) { Bytes(BitConverter.GetBytes((ushort)LiValue)); }
        public void Int(int LiValue) { Bytes(BitConverter.GetBytes(LiValue)); }
        public void Long(long LlValue) { Bytes(BitConverter.GetBytes(LlValue)); }
        public void BVarChar(string LsValue) { Byte((byte)LsValue.Length); Bytes(Encoding.Unicode.GetBytes(LsValue)); }

        public void Plp(byte[] LbValue)
        {
            Long(LbValue.Length);
            if (LbValue.Length > 0) { Int(LbValue.Length); Bytes(LbValue); }
            Int(0);
        }

        public void DateTime(DateTime LdtValue)
        {
            Int((int)(LdtValue.Date - new DateTime(1900, 1, 1)).TotalDays);
            Int((int)Math.Round(LdtValue.TimeOfDay.TotalMilliseconds * 3 / 10));
        }

        /// <summary>
        /// Sign byte then the value at the given scale as a 16-byte little-endian integer.
        /// </summary>
        public void Decimal(decimal LdValue, byte LbScale)
        {
            decimal LdScaled = Math.Round(LdValue, LbScale);
            int[] LiBits = decimal.GetBits(LdScaled);
            int LiScale = (LiBits[3] >> 16) & 0xFF;
            System.Numerics.BigInteger LobjMantissa = new System.Numerics.BigInteger((uint)LiBits[0]) | (new System.Numerics.BigInteger((uint)LiBits[1]) << 32) | (new System.Numerics.BigInteger((uint)LiBits[2]) << 64);
            LobjMantissa *= System.Numerics.BigInteger.Pow(10, LbScale - LiScale);
            Byte((byte)(LdScaled < 0 ? 0 : 1));
            byte[] LbMantissa = LobjMantissa.ToByteArray();
            byte[] LbFixed = new byte[16];
            Array.Copy(LbMantissa, LbFixed, Math.Min(16, LbMantissa.Length));
            Bytes(LbFixed);
        }
    }
}
