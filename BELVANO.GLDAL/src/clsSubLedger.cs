#region Using Directives

// --- List of System NameSpace being used ---
using System;
using System.Data;

// --- List of BELVANO NameSpace being used ---
using BELVANO.WISHDB;
using BELVANO.WISHCommonFunction;
#endregion

namespace BELVANO.GLDAL
{
	/// <summary>
	/// <para>
	/// <b>Class name:</b> clsSubLedger
	/// </para>
	/// <para>
	/// <b>Description:</b> System Al Data Access Layer Class Object for SubLedger.
	/// </para>
	/// <para>
	/// <b>Comments:</b> This class performs all Database operation based on the 
	/// values provided by Business process class objet for making updates to 
	/// GL SubLedger .
	/// </para>
	/// </summary>
	
	public class clsSubLedger:IDAL
	{
		#region Global Variables
		/// <summary>
		/// Helper for logging, adding parameters and executing, created in the constructor.
		/// SaveXMLData nulls it in its finally block, so after that call the instance cannot run
		/// any other method.
		/// </summary>
		clsCommonFunctions FobjCommon = null;

	
		private string LsParamSubLedgActCode = "";
		private string LsParamPropertyId     = "";
		private string LsParamgl_account_no	="";
        private string LsParamtype_of_sel = "";
		private string LsParamdescription="";
		private string LsParamdr_amount="";
		private string LsParamcr_amount="";
		private string LsParamdate_created="";
		private string LsParamdate_updated="";
		private string LsParamcreated_by="";
		private string LsParamupdated_by="";
		private string LsParamadd_update="";
		private string LsParamproperty_id="";


	    private ParameterDirection LobjParamInput  = ParameterDirection.Input;
		private ParameterDirection LobjParamOutput = ParameterDirection.Output;
		private SqlDbType LobjCharType     		= SqlDbType.Char;
		private SqlDbType LobjIntType      		= SqlDbType.Int;
		private SqlDbType LobjDateTimeType 		= SqlDbType.DateTime;
		private SqlDbType LobjMoneyType	   		= SqlDbType.Money;
		private SqlDbType LobjVarCharType	   	= SqlDbType.VarChar;

		/// <summary>
		/// DeleteRecord stores the sub-ledger account segment of its key here.
		/// </summary>
		private object LobjSubLedgActCode    =  null;
		private object LobjAddUpdate         =  null;
		private object LobjPropertyId        =  null;
		private object LobjRetVal            =  0;
        private object LobjProgramCode       =  null;
		private object LobjProgramId         =  null;

		private object	LobjParameter1		 =  null;
		private object	Lobjgl_account_no			=	null;
        private object Lobjtype_of_sel = null;
		private object	Lobjdescription				=	null;
		private object	Lobjdr_amount				=	null;
		private object	Lobjcr_amount				=	null;
		private object	Lobjdate_created			=	null;
		private object	Lobjdate_updated  			=	null;
		private object	Lobjcreated_by				=	null;
		private object	Lobjupdated_by				=	null;
		private object	Lobjadd_update				=	null;
		private object	Lobjproperty_id				=	null;

        /// <summary>
        /// DeleteRecord, LoadBrwData and LoadDlgData each fill this from the log parameters'
        /// PropertyID entry.
        /// </summary>
        private string FsPropertyID = "";

		private string LsKeyValue=null;
		private int LiValueSize1		= 1;
		private int LiValueSize4		= 4;
		private int LiValueSize5		= 5;
		private int LiValueSize8		= 8;
		private int LiValueSize20		= 20;
		private int LiValueSize100		= 100;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Constructor will write a log in a file if any error is occurred when MIS 
		/// Variable is stored in Session.
		/// </summary>
		/// <param name="LobjLogParam">Object Array which contains MIS variable.</param>

		public clsSubLedger(object[] LobjLogParam)
		{
			// The log parameter array must carry the PropertyID entry read by DeleteRecord and
			// both load methods.
			FobjCommon=new clsCommonFunctions(LobjLogParam,"GLDAL.DAL.clsSubLedger.cs");
		}
		#endregion

		#region SaveXMLData
		/// <summary>
		/// LiMethodID is ignored: every call runs the sub-ledger insert procedure. LsXmlData must
		/// hold at least three entries: the XML data, the transaction log XML and the user id.
		/// </summary>
		public DataSet SaveXMLData(DBActivity LobjCon,int LiMethodID,string[] LsXmlData,ref string LsStatusMsg)
		{
            DataSet dsRslt = null;

			try
			{
				FobjCommon.WriteLog("SaveXMLData()");
				dsRslt=new DataSet();
				LobjCon.CommandType=CommandType.StoredProcedure;
				LobjCon.SpName="backprocdb..gl05q_InsertSubLedger";

				FobjCommon.AddParameters(ref LobjCon,"@xmlData"			 ,LsXmlData[0],SqlDbType.NText);
				FobjCommon.AddParameters(ref LobjCon,"@xmltranslog"      ,LsXmlData[1],SqlDbType.NText);
				FobjCommon.AddParameters(ref LobjCon,"@user_id"         ,LsXmlData[2],SqlDbType.VarChar);
				
                // The property comes from the connection object here, while the other methods read
                // it from the log parameters.
                FobjCommon.AddParameters(ref LobjCon, "@property_id", LobjCon.PropertyId, SqlDbType.VarChar);

				// After Execute, its value is read back as OutputParameters[1].
				FobjCommon.AddParameters(ref LobjCon,"@errorCode","",        	     ParameterDirection.Output, SqlDbType.VarChar);
				FobjCommon.Execute(ref LobjCon,ref dsRslt);

				// Both branches copy the same output value, so LsStatusMsg always holds @errorCode
				// regardless of ReturnStatus.
				if(LobjCon.ReturnStatus == 1)
				{
					LsStatusMsg=LobjCon.OutputParameters[1].Value.ToString();
				}
				else
				{
                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
				}
			}
			catch(Exception sqlExp)
			{
                // The exception source and message are logged before the exception is rethrown to
                // the caller.
                FobjCommon.WriteLog("SaveXMLData()", sqlExp.Source.ToString(), sqlExp.Message.ToString());
                throw sqlExp;
			}
			finally
			{
                LobjCon = null;
                // Because FobjCommon is nulled here, a second call on this instance would fail at
                // its first WriteLog.
                FobjCommon = null;
			}
			// Returns whatever Execute filled. Success or failure is signalled only through
			// LsStatusMsg.
			return dsRslt;
		}
		#endregion

		#region DeleteRecord
		/// <summary>
		/// The function doesnt allow to delete a Code which has unauthorised message.
		/// </summary>
		/// <param name="LobjCon">DBActivity Reference that contain MIS variable.</param>
        /// <param name="Key">string AccountNo.</param>
        /// <param name="StatusMsg">Status Message String by Reference to be Changed whether Operation is Sucessful or UnSucessful.</param>
		/// <returns>true if delete is successful, else false.</returns>
        public bool DeleteRecord(DBActivity LobjCon, string Key, ref string StatusMsg)
		{
			// There is no try/catch here, so exceptions from splitting or executing reach the
			// caller without being logged.
			FobjCommon.WriteLog("DeleteRecord()");

			bool	LbValue=false; 
			// Split replaces this two-slot array, so Key must have at least three pipe-separated
			// parts. For example, "1001|SL01|admin" sends gl_account_no 1001, sub_ledger_acct_no
			// SL01 and updated_by admin. Two parts throw IndexOutOfRangeException, a null Key
			// throws NullReferenceException, and extra parts are ignored.
			string[] LsTotalVal = new string[2];

			LsTotalVal=Key.Split(new char[]{'|'});
			LobjSubLedgActCode = LsTotalVal[1];
			FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();


			LobjCon.CommandType=CommandType.StoredProcedure;
			LobjCon.SpName="backprocdb..gl05q_03";
			FobjCommon.AddParameters(ref LobjCon,"@gl_account_no"			 ,LsTotalVal[0].ToString(),SqlDbType.NVarChar);
			FobjCommon.AddParameters(ref LobjCon,"@sub_ledger_acct_no"      ,LsTotalVal[1].ToString(),SqlDbType.NVarChar);
			FobjCommon.AddParameters(ref LobjCon,"@updated_by"              ,LsTotalVal[2].ToString(),SqlDbType.NVarChar);
			// "D" tells gl05q_03 to delete rather than add or update.
			FobjCommon.AddParameters(ref LobjCon,"@add_update"              ,"D",                     SqlDbType.NVarChar);
			FobjCommon.AddParameters(ref LobjCon,"@property_id"             ,Convert.ToString(FsPropertyID),           SqlDbType.NVarChar);

			// No DataSet is requested; the outcome is read only from ReturnStatus.
			FobjCommon.Execute(ref LobjCon);
			// ReturnStatus 0 returns true and leaves StatusMsg unchanged. A status of 2 returns
			// false with the code "error1360". A status of 3, or any other value, returns false
			// with the connection's ErrorMessage.
			if(LobjCon.ReturnStatus==0)
				LbValue=true;
			else if (LobjCon.ReturnStatus==2)
			{
				LbValue=false;
				StatusMsg="error1360";
			}
			else if (LobjCon.ReturnStatus==3)
			{
				LbValue=false;
				StatusMsg=LobjCon.ErrorMessage;
			}
			else
			{
				LbValue=false;
				StatusMsg=LobjCon.ErrorMessage;
			}
		return LbValue;

		}
		#endregion


        #region "IDAL Implemenations"

        public DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet dsRslt = new DataSet();

            try
            {
                // The log label reads "LoadBrowserData()" rather than the method name.
                FobjCommon.WriteLog("LoadBrowserData()");
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..gl05q_LoadSubLedgerDlg";

                FobjCommon.AddParameters(ref LobjCon, "@PageIndex",         LobjParam[0],     SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@PageSize",          LobjParam[1],     SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@ConditionField",    LobjParam[2],     SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@PageCondition",     LobjParam[3],     SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@SortCondition",     LobjParam[4],     SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@SortOrder",         LobjParam[5],     SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@user_id",           LobjParam[6],     SqlDbType.NVarChar);

                FobjCommon.AddParameters(ref LobjCon, "@vo_project",        LobjParam[7],     SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@vo_form",           LobjParam[8],     SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@vo_function",       LobjParam[9],     SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@gl_account_no",     LobjParam[10],    SqlDbType.NVarChar);
                // The selection type is fixed at "S", and the property id comes from the log
                // parameters rather than LobjParam.
                FobjCommon.AddParameters(ref LobjCon, "@type_of_sel",       "S",              SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id",       FsPropertyID,    SqlDbType.NVarChar);
                FobjCommon.AddParameters(ref LobjCon, "@vo_product",        LobjParam[11],     SqlDbType.NVarChar);

                FobjCommon.Execute(ref LobjCon, ref dsRslt);
                // Lock-related tables in the result are renamed with no key list before returning.
                dsRslt = FobjCommon.ReNameLockTable(dsRslt, null);
            }
            catch (Exception sqlExp)
            {
                // The exception is rethrown without being logged.
                throw sqlExp;             
            }
            return dsRslt;
        }

        /// <summary>
        /// Runs only the lock-management procedure, passing LobjParam[0] as the lock XML.
        /// LiMethodID and the error reference parameters are not used.
        /// </summary>
        public DataSet LoadDlgData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet dsRslt = new DataSet();
            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..ManageLock";
                FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[0], SqlDbType.NText);

                FobjCommon.Execute(ref LobjCon, ref dsRslt);
                // Lock result tables are renamed with no key list, as in LoadBrwData.
                dsRslt = FobjCommon.ReNameLockTable(dsRslt, null);
            }
            catch (Exception LobjErr)
            {
                // The exception is rethrown without being logged.
                throw LobjErr;
            }
            return dsRslt;
        }   
        #endregion
	}
}
