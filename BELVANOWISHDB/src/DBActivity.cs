/*
 * Runs stored procedures or SQL text over one SqlConnection and converts caller-supplied values
 * into typed SqlParameters. Callers fill DBActivity.Parameters through DBSQLParameters.Add and
 * then call an Execute overload. PrepareCommand copies those parameters onto a fresh SqlCommand,
 * and after a DataSet or non-query call EndCall reads the return value and marks the list Spent.
 * Because the list keeps the same SqlParameter objects, output values stay readable through
 * OutputParameters until the next Add clears the list for a new call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace BELVANO.WISHDB
{
    /// <summary>
    /// One database session: opens a SqlConnection, runs a stored procedure (or the SqlString text)
    /// with the parameters added since the last call, and keeps that call's return status and
    /// output parameters until the next call.
    /// </summary>
    public class DBActivity
    {
        private SqlConnection FobjConnection;
        /// <summary>
        /// Kept so that PrepareCommand can build and open a new connection when the current one is
        /// not open.
        /// </summary>
        private string FsConnectionString;
        private DBSQLParameters FobjParameters = new DBSQLParameters();

        public string ServerName;
        public string DataBaseName;
        public string UserId;
        public string Password;
        public string ComputerName;
        public string PropertyId;
        /// <summary>
        /// Stored procedure unless a caller switches it; only Text lets SqlString replace SpName.
        /// </summary>
        public CommandType CommandType = CommandType.StoredProcedure;
        public string SpName;
        public string SqlString;
        public int ReturnStatus;
        public string ErrorMessage = "";
        /// <summary>
        /// Filled by PrepareCommand with the command text and each parameter's name and value.
        /// </summary>
        public string TestString = "";

        public DBActivity()
        {
        }

        public DBSQLParameters Parameters
        {
            get { return FobjParameters; }
        }

        /// <summary>
        /// The Output and InputOutput parameters added for the coming call, or after it has run
        /// those of the last call with their values, in the order they were added, found by
        /// position from 1 or by name.
        /// </summary>
        public DBSQLParameters OutputParameters
        {
            get { return FobjParameters.Outputs(); }
        }

        #region Connection
        /// <summary>
        /// Opens the session; a non-empty additional statement (session options such as SET
        /// NOCOUNT ON) runs on it right after it opens.
        /// </summary>
        public void OpenConnection(string LsUserId, string LsPassword, string LsDataBase, string LsServer, string LsComputerName, string LsApplicationName, string LsAdditionalStatement, bool LbPopulateControl)
        {
            SqlConnectionStringBuilder LobjBuilder = new SqlConnectionStringBuilder();
            LobjBuilder.DataSource = LsServer;
            LobjBuilder.InitialCatalog = LsDataBase;
            LobjBuilder.UserID = LsUserId;
            LobjBuilder.Password = LsPassword;
            // With pooling off, Close ends the server session itself, so a reopened connection
            // starts without the options the additional statement set.
            LobjBuilder.Pooling = false;
            if (!string.IsNullOrEmpty(LsComputerName)) { LobjBuilder.WorkstationID = LsComputerName; }
            if (!string.IsNullOrEmpty(LsApplicationName)) { LobjBuilder.ApplicationName = LsApplicationName; }
            FsConnectionString = LobjBuilder.ConnectionString;
            FobjConnection = new SqlConnection(FsConnectionString);
            FobjConnection.Open();
            // The statement runs only on this first open; a connection that PrepareCommand reopens
            // does not get it again.
            if (!string.IsNullOrEmpty(LsAdditionalStatement))
            {
                SqlCommand LobjCmd = new SqlCommand(LsAdditionalStatement, FobjConnection);
                LobjCmd.ExecuteNonQuery();
            }
        }

        public void CloseConnection()
        {
            // Does nothing when the session was never opened or is already closed.
            if (FobjConnection != null && FobjConnection.State != ConnectionState.Closed)
            {
                FobjConnection.Close();
            }
        }
        #endregion

        #region Execute
        public void Execute(ref DataSet LdsOutput)
        {
            // Because the argument is by ref, a caller that passes null gets the new DataSet back;
            // otherwise Fill adds tables to the caller's set.
            if (LdsOutput == null) { LdsOutput = new DataSet(); }
            SqlCommand LobjCmd = PrepareCommand();
            try
            {
                new SqlDataAdapter(LobjCmd).Fill(LdsOutput);
            }
            catch (SqlException ex)
            {
                ErrorMessage = ex.Message;
                // The finally block still runs EndCall, so a failed call also marks the parameters
                // Spent.
                throw;
            }
            finally
            {
                EndCall(LobjCmd);
            }
        }

        /// <summary>
        /// The return status and output values are known only once the caller has closed the reader.
        /// </summary>
        public void Execute(ref SqlDataReader LobjReader)
        {
            SqlCommand LobjCmd = PrepareCommand();
            try
            {
                LobjReader = LobjCmd.ExecuteReader();
            }
            catch (SqlException ex)
            {
                ErrorMessage = ex.Message;
                throw;
            }
            finally
            {
                // Only marks the call spent. The command keeps its parameters because the open
                // reader still uses it, and SqlClient fills output values only when the reader is
                // closed.
                FobjParameters.Spent = true;
            }
        }

        public void Execute()
        {
            SqlCommand LobjCmd = PrepareCommand();
            try
            {
                LobjCmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                ErrorMessage = ex.Message;
                throw;
            }
            finally
            {
                EndCall(LobjCmd);
            }
        }

        private SqlCommand PrepareCommand()
        {
            if (FobjConnection == null) { throw new InvalidOperationException("The connection has not been opened"); }
            // A closed or broken connection is replaced by a new one built from the saved string
            // rather than reopened.
            if (FobjConnection.State != ConnectionState.Open)
            {
                FobjConnection = new SqlConnection(FsConnectionString);
                FobjConnection.Open();
            }
            ErrorMessage = "";
            ReturnStatus = 0;
            SqlCommand LobjCmd = new SqlCommand();
            LobjCmd.Connection = FobjConnection;
            LobjCmd.CommandType = CommandType;
            // A Text command with an empty SqlString falls back to SpName as its text.
            LobjCmd.CommandText = (CommandType == CommandType.Text && !string.IsNullOrEmpty(SqlString)) ? SqlString : SpName;
            StringBuilder LobjTest = new StringBuilder(LobjCmd.CommandText);
            // Parameters go onto the command in the order they were added, reading from index 1.
            for (int LiIndex = 1; LiIndex <= FobjParameters.Count; LiIndex++)
            {
                SqlParameter LobjParam = FobjParameters[LiIndex];
                LobjCmd.Parameters.Add(LobjParam);
                // For SpName usp_X with @A=1 and @B="x", TestString becomes "usp_X @A=1, @B=x".
                LobjTest.Append(LiIndex == 1 ? " " : ", ").Append(LobjParam.ParameterName).Append("=").Append(Convert.ToString(LobjParam.Value));
            }
            if (CommandType == CommandType.StoredProcedure)
            {
                // The return-value parameter is added after the caller's parameters, and only for
                // stored procedures, so EndCall finds it by name.
                LobjCmd.Parameters.Add(new SqlParameter("@RETURN_VALUE", SqlDbType.Int)).Direction = ParameterDirection.ReturnValue;
            }
            TestString = LobjTest.ToString();
            // A timeout of zero lets the command run with no time limit.
            LobjCmd.CommandTimeout = 0;
            return LobjCmd;
        }

        /// <summary>
        /// Keeps the status and outputs of this call; the next call starts with only its own
        /// parameters.
        /// </summary>
        private void EndCall(SqlCommand LobjCmd)
        {
            SqlParameter LobjStatus = LobjCmd.Parameters.Contains("@RETURN_VALUE") ? LobjCmd.Parameters["@RETURN_VALUE"] : null;
            // Text commands and calls with no status value leave ReturnStatus at 0.
            ReturnStatus = (LobjStatus == null || LobjStatus.Value == null || LobjStatus.Value == DBNull.Value) ? 0 : Convert.ToInt32(LobjStatus.Value);
            // SqlClient rejects a parameter that another command's collection already holds, so
            // the parameters are released here and can be rerun on the next command if no Add
            // intervenes.
            LobjCmd.Parameters.Clear();
            FobjParameters.Spent = true;
        }
        #endregion
    }

    /// <summary>
    /// The parameters of one call, found by position from 1 or by name.
    /// </summary>
    public class DBSQLParameters
    {
        private System.Collections.Generic.List<SqlParameter> FobjItems = new System.Collections.Generic.List<SqlParameter>();

        /// <summary>
        /// Set once the call has run: the next Add starts a new call.
        /// </summary>
        internal bool Spent;

        public int Count
        {
            get { return FobjItems.Count; }
        }

        public SqlParameter this[int LiIndex]
        {
            // Positions start at 1, so index 0 or Count+1 throws ArgumentOutOfRangeException.
            get { return FobjItems[LiIndex - 1]; }
        }

        public SqlParameter this[string LsName]
        {
            // Names are matched ignoring case, and an unknown name gives null.
            get { return FobjItems.Find(delegate (SqlParameter p) { return string.Compare(p.ParameterName, LsName, true) == 0; }); }
        }

        public void Add(ref string LsName, ref object LobjValue, ref ParameterDirection LobjDirection, ref SqlDbType LobjType, ref int LiSize, ref string LsSourceColumn)
        {
            // The first Add after a call clears the previous call's parameters, so the output
            // values of that call are lost from here on.
            if (Spent) { Dispose(); }
            SqlParameter LobjParam = new SqlParameter(LsName, LobjType);
            LobjParam.Direction = LobjDirection;
            LobjParam.Value = ToDBValue(LobjValue, LobjType);
            bool LbText = LobjType == SqlDbType.NVarChar || LobjType == SqlDbType.VarChar || LobjType == SqlDbType.NChar || LobjType == SqlDbType.Char || LobjType == SqlDbType.VarBinary;
            // An output value must come back whole, whatever the size of the value sent.
            if (LbText && LobjDirection != ParameterDirection.Input) { LobjParam.Size = 4000; }
            else if (LbText && LiSize > 0) { LobjParam.Size = LiSize; }
            // A null source column leaves the parameter's default in place.
            if (LsSourceColumn != null) { LobjParam.SourceColumn = LsSourceColumn; }
            FobjItems.Add(LobjParam);
        }

        internal DBSQLParameters Outputs()
        {
            DBSQLParameters LobjOutputs = new DBSQLParameters();
            // The result shares the same SqlParameter objects in added order, so values written by
            // the call are visible through it.
            LobjOutputs.FobjItems = FobjItems.FindAll(delegate (SqlParameter p) { return p.Direction == ParameterDirection.Output || p.Direction == ParameterDirection.InputOutput; });
            return LobjOutputs;
        }

        public void Dispose()
        {
            FobjItems.Clear();
            // Clearing also resets Spent, so the next Add does not clear again.
            Spent = false;
        }

        /// <summary>
        /// Text handed for a date, bit or number becomes that type; blank text becomes null.
        /// </summary>
        private static object ToDBValue(object LobjValue, SqlDbType LobjType)
        {
            string LsValue = LobjValue as string;
            // Null is tested first because the as-cast gives null for both null and non-string
            // values.
            if (LobjValue == null) { return DBNull.Value; }
            // Values that are not strings are passed through unconverted, whatever the declared
            // type.
            if (LsValue == null) { return LobjValue; }
            switch (LobjType)
            {
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                    if (LsValue.Trim() == "") { return DBNull.Value; }
                    DateTime LdtValue;
                    // The compact forms are tried first: one- or two-digit day, three-letter month
                    // and four-digit year with no separators. Any other text goes to
                    // DateTime.Parse, which throws FormatException if it cannot read it.
                    if (DateTime.TryParseExact(LsValue.Trim(), new string[] { "dMMMyyyy", "ddMMMyyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out LdtValue)) { return LdtValue; }
                    return DateTime.Parse(LsValue, CultureInfo.InvariantCulture);
                case SqlDbType.Bit:
                    if (LsValue.Trim() == "") { return DBNull.Value; }
                    string LsFlag = LsValue.Trim().ToUpper();
                    // "1", "y" and "true" in any case give true. Any other non-blank text, such as
                    // "N" or "2", gives false.
                    return LsFlag == "1" || LsFlag == "Y" || LsFlag == "TRUE";
                case SqlDbType.Int:
                case SqlDbType.TinyInt:
                case SqlDbType.SmallInt:
                case SqlDbType.BigInt:
                case SqlDbType.Decimal:
                case SqlDbType.Float:
                case SqlDbType.Money:
                    if (LsValue.Trim() == "") { return DBNull.Value; }
                    // Float becomes double, Decimal and Money become decimal, and every integer
                    // type becomes long. For example, " 12 " for Int gives 12L, and non-numeric
                    // text throws FormatException.
                    return Convert.ChangeType(LsValue.Trim(), LobjType == SqlDbType.Float ? typeof(double) : (LobjType == SqlDbType.Decimal || LobjType == SqlDbType.Money ? typeof(decimal) : typeof(long)), CultureInfo.InvariantCulture);
                default:
                    return LobjValue;
            }
        }
    }
}
