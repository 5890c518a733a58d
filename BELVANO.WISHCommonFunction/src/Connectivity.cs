/*
 * Builds and opens a database connection for the caller described by the log-parameter array given
 * to the constructor. GetConnetion takes server, database, user and password from one of three
 * places. With no property id they come from the Chain table of WISHDeployment.xml. Otherwise they
 * come from the connection details already in the log parameters, or from the Property and
 * Database tables of that file. It then configures the shared DBActivity in LobjCon and opens it.
 * Convert_Encryption is a separate helper that shifts each character of a string down by a fixed
 * amount. Both methods index FobjLogParam, so the array constructor must be used before calling
 * either.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using BELVANO.WISHDB;
using System.Net;

namespace BELVANO.WISHCommonFunction
{
	public class Connectivity
	{
		/// <summary>
		/// Log and session parameters indexed by LogEntryParam: user, chain, property, module and
		/// product ids, plus optional database server details and options.
		/// </summary>
		private object[] FobjLogParam;
		/// <summary>
		/// Server, database, user and password, in that order. Only the Property/Database lookup in
		/// GetConnetion fills them, so other paths leave earlier values (or nulls) in place.
		/// </summary>
		private string[] FobjConnString = new string[4]; 
		/// <summary>
		/// One DBActivity per Connectivity instance; each GetConnetion call reconfigures and
		/// reopens this same object and returns it.
		/// </summary>
		public DBActivity LobjCon= new DBActivity();
		private clsCommon FobjLog=new clsCommon();
        /// <summary>
        /// Passed as the last argument to OpenConnection, so it must be set before GetConnetion is
        /// called.
        /// </summary>
        private bool Lbpopulateprmcontrol = false;
        private bool LbpopulatesecondaryControl = false;

		public Connectivity()
		{
		}
		public Connectivity(object[] LobjParam)
		{
			FobjLogParam = LobjParam;
		}

        /// <summary>
        /// Returns the array held by this instance, so callers see later fills and can change its
        /// entries.
        /// </summary>
        public string[] ConnectionString
        {
			get {
				return FobjConnString;
			}
		}
		public bool populateprmcontrol {
			get {
				return Lbpopulateprmcontrol;
			}
			set {
                Lbpopulateprmcontrol = value;
			}
		}
		public bool populatesecondaryControl {
			get {
				return LbpopulatesecondaryControl;
			}
			set {
				LbpopulatesecondaryControl = value;
			}
		}


		/// <summary>
		/// Decrypt the given string using given convert value
		/// </summary>
		/// <param name="Pass_Value">string contains encrypted value</param>
		/// <param name="Value">convert value should be in the range of 1 to 100</param>
		public void Convert_Encryption(ref string Pass_Value,long Value) {
			try{
				FobjLog.WriteLog("Connectivity.cs","Convert_Encryption()","", "",FobjLogParam[(int)LogEntryParam.UserID].ToString(),FobjLogParam[(int)LogEntryParam.PropertyID].ToString(),FobjLogParam[(int)LogEntryParam.ChainID].ToString(),FobjLogParam[(int)LogEntryParam.ModuleID].ToString(),FobjLogParam[(int)LogEntryParam.ProductID].ToString(),FobjLogParam[(int)LogEntryParam.Caller].ToString());
                // A zero shift falls back to 33.
                if (Value == 0) { Value = 33; }
                int LnCharLength; int i; string Lspass, Lspassvalue;
                long Lnchar = 0;
                // Leading and trailing spaces are trimmed first, so they are absent from the
                // result.
                LnCharLength = Pass_Value.Trim().Length;
                Lspass = Pass_Value.Trim();
                Lspassvalue = "";
                i = 1;
                for (i = 0; i < LnCharLength; i++)
                {
                    // Each character code is reduced by Value. For example, with Value 33 the
                    // character 'b' (98) becomes 'A' (65), and a five-character input gives five
                    // characters back through the ref argument.
                    Lnchar = Convert.ToChar(Lspass.Substring(i, 1));
                    Lnchar = Lnchar - Value;
                    Lspassvalue = Lspassvalue + ((char)Lnchar).ToString();
                }
                Pass_Value = Lspassvalue;
			}
			catch (Exception objError) {
				throw (objError);
			}
		}
		/// <summary>
		/// Create DB activity instance and opens DB connection with all users and rows control.
		/// <para>Server details are retrieving from Deployment XML and Database connection details are retrieving from XML File or table.</para>
		/// </summary>
		/// <returns>DBActivity instance</returns>
        public DBActivity GetConnetion()
        {
            string sServerIP = null;
            string sDatabase = null;
            string sUserID = null;
            string sPWD = null;
            string LsPropertyId = "";
            string sDeploymentXMLPath = null;
            string LsDBName = null;
            DataSet LobjDs = null;
            DataView LobjDw = null;
            DataTable LobjDt = null;
            bool Lbgetserver = false;
            int LnPropertyID = 0;
            bool LbChainLogin = true;

            try
            {
                // Folder holding WISHDeployment.xml, read from the app settings.
                sDeploymentXMLPath = System.Convert.ToString(ConfigurationManager.AppSettings["DeploymentXMLPath"]);

                // A null or blank property id means a chain-level login.
                if (FobjLogParam[(int)LogEntryParam.PropertyID] == null) { LbChainLogin = false; }
                else if (FobjLogParam[(int)LogEntryParam.PropertyID].ToString().Trim() == "") { LbChainLogin = false; }
                if (LbChainLogin == false)
                {
                    LobjDs = new DataSet();
                    LobjDs.ReadXml(sDeploymentXMLPath + "/WISHDeployment.xml");
                    LobjDw = new DataView(LobjDs.Tables["Chain"]);
                    // Chain login: the first Chain row for the chain id supplies all four
                    // connection values. If no row matches, an error is logged and null is
                    // returned before LobjCon is touched.
                    LobjDw.RowFilter = "ChainId='" + FobjLogParam[(int)LogEntryParam.ChainID].ToString() + "'";
                    LobjDt = LobjDw.ToTable();
                    if (LobjDt.Rows.Count == 0)
                    { FobjLog.WriteLog("BELVANO.WISHCommonFunction.Connectivity.cs", "GetConnetion()", "error", "Invalid Chain Id", "", "", "", "", "", ""); return null; }
                    sServerIP = LobjDt.Rows[0]["DBServerIP"].ToString();
                    sDatabase = LobjDt.Rows[0]["DBName"].ToString();
                    sUserID = LobjDt.Rows[0]["UserId"].ToString();
                    sPWD = LobjDt.Rows[0]["Password"].ToString();
                    LobjDs = null;
                }
                else {
                    FobjLog.WriteLog("BELVANO.WISHCommonFunction.Connectivity.cs", "GetConnetion()", "", "", FobjLogParam[(int)LogEntryParam.UserID].ToString(), FobjLogParam[(int)LogEntryParam.PropertyID].ToString(), FobjLogParam[(int)LogEntryParam.ChainID].ToString(), FobjLogParam[(int)LogEntryParam.ModuleID].ToString(), FobjLogParam[(int)LogEntryParam.ProductID].ToString(), FobjLogParam[(int)LogEntryParam.Caller].ToString());

                    LsPropertyId = FobjLogParam[(int)LogEntryParam.PropertyID].ToString();
                    // The module id selects the database name. That name is used both to accept
                    // reused details and to pick the Database row. For example, AAP maps to apdb,
                    // and any unlisted id falls back to sprocdb.
                    switch (FobjLogParam[(int)LogEntryParam.ModuleID].ToString())
                    {
                        case "AGL":
                        case "AGC":
                            LsDBName = "gldb"; break;
                        case "AAP":
                            LsDBName = "apdb"; break;
                        case "AAR":
                            LsDBName = "ardb"; break;
                        case "ABN":
                            LsDBName = "bankdb"; break;
                        case "AINV":
                            LsDBName = "invdb"; break;
                        case "AFNB":
                            LsDBName = "fnbdb"; break;
                        case "FO":
                            LsDBName = "hoteldb"; break;
                        case "MIS":
                            LsDBName = "misdb"; break;
                        default:
                            LsDBName = "sprocdb"; break;
                    }

                    // Details already in the log parameters are reused only when their DBName is
                    // sprocdb, backprocdb or the module's own database. For example, module AAP
                    // with DBName gldb is rejected and the XML is read instead.
                    if (FobjLogParam[(int)LogEntryParam.DBServerIP] != null) {
                        if (FobjLogParam[(int)LogEntryParam.DBName].ToString() == "sprocdb" || FobjLogParam[(int)LogEntryParam.DBName].ToString() == "backprocdb" || FobjLogParam[(int)LogEntryParam.DBName].ToString() == LsDBName) {
                            sServerIP = FobjLogParam[(int)LogEntryParam.DBServerIP].ToString();
                            sDatabase = FobjLogParam[(int)LogEntryParam.DBName].ToString();
                            sUserID = FobjLogParam[(int)LogEntryParam.DBUserId].ToString();
                            sPWD = FobjLogParam[(int)LogEntryParam.DBPassword].ToString();
                            Lbgetserver = true;
                        }
                        else { Lbgetserver = false; }
                    }
                    
                    // Two-step lookup: the Property row for property and chain gives the numeric
                    // Property_Id. That id, together with the module database name, selects the
                    // Database row. A missing row at either step logs an error and returns null.
                    if (Lbgetserver == false) {
                        LobjDs = new DataSet();
                        LobjDs.ReadXml(sDeploymentXMLPath + "/WISHDeployment.xml");
                        LobjDw = new DataView(LobjDs.Tables["Property"]);
                        LobjDw.RowFilter = "PropertyId='" + LsPropertyId + "' and ChainId='" + FobjLogParam[(int)LogEntryParam.ChainID].ToString() + "'";
                        LobjDt = LobjDw.ToTable();
                        if (LobjDt.Rows.Count == 0)
                        { FobjLog.WriteLog("BELVANO.WISHCommonFunction.Connectivity.cs", "GetConnetion()", "error", "Invalid Chain/Property Id", "", "", "", "", "", ""); return null; }

                        LnPropertyID = System.Convert.ToInt32(LobjDt.Rows[0]["Property_Id"]);
                        LobjDw = new DataView(LobjDs.Tables["Database"]);
                        LobjDw.RowFilter = "Property_Id='" + LnPropertyID + "' and DBName='" + LsDBName + "'";
                        LobjDt = LobjDw.ToTable();
                        if (LobjDt.Rows.Count == 0)
                        { FobjLog.WriteLog("BELVANO.WISHCommonFunction.Connectivity.cs", "GetConnetion()", "error", "Invalid Property Id", "", "", "", "", "", ""); return null; }
                        sServerIP = LobjDt.Rows[0]["DBServerIP"].ToString();
                        sDatabase = LobjDt.Rows[0]["DBName"].ToString();
                        sUserID = LobjDt.Rows[0]["UserId"].ToString();
                        sPWD = LobjDt.Rows[0]["Password"].ToString();
                        LobjDs = null;

                        // Only this branch records the resolved values in ConnectionString.
                        FobjConnString[0] = sServerIP;
                        FobjConnString[1] = sDatabase;
                        FobjConnString[2] = sUserID;
                        FobjConnString[3] = sPWD;

                    }
                }

                LobjCon.ServerName = sServerIP;
                LobjCon.DataBaseName = sDatabase;
                LobjCon.UserId = sUserID;
                LobjCon.Password = sPWD;
                LobjCon.ComputerName = Dns.GetHostName();
                LobjCon.PropertyId = LsPropertyId;
                string LsPropDbAdditional = "";
                // A DBOptions value of Y expands into a fixed batch of SET statements passed to
                // OpenConnection. Any other value is passed through as it is, and a null becomes
                // empty.
                if (FobjLogParam[(int)LogEntryParam.DBOptions] != null) { LsPropDbAdditional=FobjLogParam[(int)LogEntryParam.DBOptions].ToString(); }
                if (LsPropDbAdditional == "Y")
                { LsPropDbAdditional = "SET NOCOUNT ON SET QUOTED_IDENTIFIER OFF SET ANSI_WARNINGS ON SET ANSI_NULLS ON SET ANSI_PADDING OFF"; }
                LobjCon.OpenConnection(sUserID, sPWD, sDatabase, sServerIP, LobjCon.ComputerName, "", LsPropDbAdditional, populateprmcontrol);
                LsPropDbAdditional = null;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally {
                sServerIP = null; sDatabase = null; sUserID = null; sPWD = null;
                LsPropertyId = null; sDeploymentXMLPath = null; LsDBName = null;
                LobjDs = null; LobjDw = null; LobjDt = null;
            }
            // Returns the shared LobjCon, now opened; none of the null returns above changes its
            // properties.
            return LobjCon;
        }

    }
}
