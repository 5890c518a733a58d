/*
 * Runs SQL Server stored procedures using a connection string read from the "ConnString" app
 * setting. OpenConnection builds, opens and stores a new SqlConnection in Connection.
 * ExecuteNonQuery and GetDataSet open one only when Connection is null, then bind the caller's
 * command to it. ExecuteNonQuery closes and clears the connection afterwards, while GetDataSet
 * leaves it set for later calls to reuse until CloseConnection runs.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;

public class clsConnection
{
    private SqlConnection LobjsqlConn;
    private string LsconnectionString = String.Empty;
    public clsConnection()
    {
    }

    public String ConnectionString
    {
        get { return LsconnectionString; }
        set { LsconnectionString = value; }
    }
    public SqlConnection Connection
    {
        get { return LobjsqlConn; }
        set { LobjsqlConn = value; }
    }
    public void OpenConnection()
    {
        ConnectionString = ConfigurationManager.AppSettings["ConnString"].ToString();
        try
        {
            // On an empty string it returns without opening anything, leaving Connection as it
            // was.
            if(((ConnectionString == string.Empty)) || ((ConnectionString == null)))
                return;
            SqlConnection LobjConn;
            LobjConn = new SqlConnection(ConnectionString);
            // A freshly built connection starts Closed, so this branch runs on every call that
            // gets this far.
            if ((LobjConn.State == ConnectionState.Closed))
            {
                LobjConn.Open();
                Connection = LobjConn;
            }
        }
        catch(Exception ex)
        {
            throw ex;
        }
    }
    public void CloseConnection()
    {
        if(!(Connection == null))
        {
            if((Connection.State != ConnectionState.Closed))
            {
                Connection.Close();
            }
            // Cleared in any state, so a connection that broke or closed is never reused.
            Connection = null;
        }
    }
    /// <summary>
    /// The caller adds parameters to the command beforehand and can read output parameter values
    /// from it afterwards.
    /// </summary>
    public void ExecuteNonQuery(string LsSpName, ref SqlCommand Lobjcmd)
    {
        try
        {
            if((Connection == null))
            {
                OpenConnection();
            }
            Lobjcmd.Connection = Connection;
            Lobjcmd.CommandType = CommandType.StoredProcedure;
            Lobjcmd.CommandText = LsSpName;
            Lobjcmd.ExecuteNonQuery();
        }
        catch(Exception ex)
        {
            throw ex;
        }
        finally
        {
            // Runs on success or failure, so the next call opens a fresh connection.
            CloseConnection();
        }
    }
    public DataSet GetDataSet(string LsSpName, ref SqlCommand Lobjcmd)
    {
        DataSet LobjDs = new DataSet();
        try
        {
            if((Connection == null))
            {
                OpenConnection();
            }
            Lobjcmd.Connection = Connection;
            Lobjcmd.CommandType = CommandType.StoredProcedure;
            Lobjcmd.CommandText = LsSpName;
            SqlDataAdapter QdaAdapter = new SqlDataAdapter(Lobjcmd);
            // Each result set the procedure returns becomes its own table in the DataSet.
            QdaAdapter.Fill(LobjDs);
        }
        catch(Exception ex)
        {
            throw ex;
        }
        return LobjDs;
    }
}
