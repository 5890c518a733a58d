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
	/// <b>Class name:</b> clsStats
	/// </para>
	/// <para>
	/// <b>Description:</b> System Al Data Access Layer Class Object for Statistics Code.
	/// </para>
	/// </summary>

	public class clsStats:IDAL
	{

		#region Global Variables
		/// <summary>
		/// Data access for statistics codes: save, copy from another property, delete, browse and
		/// load with locking.
		/// </summary>
		clsCommonFunctions FobjCommon = null;

		private string LsParamStatCode   = "";
		private string LsParamDesc       = "";
		private string LsParamDtCreate   = "";
		private string LsParamCreateBy   = "";
		private string LsParamDtUpdate   = "";
		private string LsParamUpdateBy   = "";
		private string LsParamAddUpdate  = "";
		private string LsParamFoStatCode = "";
		private string LsParamRetVal     = "";
		
		private string LsParamProgramCode = "";
		private string LsParamProgramId  = "";
		
		
		private object LobjStatCode     =  null;
		private object LobjDesc         =  null;
		private object LobjDtCreate     =  null;
		private object LobjCreateBy     =  null;
		private object LobjDtUpdate     =  null;
		private object LobjUpdateBy     =  null;
		private object LobjFoStatCode   =  null;
		private object LobjProgramCode  =  null;
		private object LobjProgramId    =  null;

				
		private ParameterDirection LobjParamInput  = ParameterDirection.Input;
		private ParameterDirection LobjParamOutput = ParameterDirection.Output;
		private SqlDbType LobjCharType     = (SqlDbType) System.Data.SqlDbType.Char;
		private SqlDbType LobjIntType      = (SqlDbType) System.Data.SqlDbType.Int;
		private SqlDbType LobjDateTimeType = (SqlDbType) System.Data.SqlDbType.DateTime;

		private object	LobjAddUpdate   =  null;
		private object	LobjRetVal      =  0;

        private string FsPropertyID = "";

		private string LsKeyValue=null;
		/// <summary>
		/// Joins the status and return code in the save result, e.g. "OK" and "5" become "OK|5".
		/// </summary>
		private char   FcDivider ='|';
		private int	   LiValueSize4    = 4;
		private int	   LiValueSize30   =30;
		private int	   LiValueSize1    = 1;
        private int LiValueSize8 = 8;
        private int LiValueSize20 = 20;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Constructor will write a log in a file if any error is occurred when MIS Variable is strored in Session.
		/// </summary>
		/// <param name="LobjLogParam">Object Array which contains MIS variable.</param>
		public clsStats(object[] LobjLogParam)
		{
			FobjCommon=new clsCommonFunctions(LobjLogParam,"GLDAL.DAL.clsStats.cs");
		}
		#endregion

		#region SaveXMLData
		/// <summary>
		/// The funtion is used to call Stored Procedure for Save Data.
		/// </summary>
		/// <param name="LobjCon">DBActivity Refrence that contain MIS variable.</param>
		/// <param name="LiMethodID">Method ID for Deciding flow of Control.</param>
		/// <param name="LsXmlData">string Array which contains data to be added</param>
		/// <param name="LsStatusMsg">Status Message String by Reference to be Changed whether Operation is Sucessful or UnSucessful.</param>
		/// <returns>DataSet if update is sucessful else null.</returns>
		public DataSet SaveXMLData(DBActivity LobjCon,int LiMethodID,string[] LsXmlData,ref string LsStatusMsg)
		{
            DataSet dsRslt = null;
			
			try
			{
				FobjCommon.WriteLog("SaveXMLData()");
				
				dsRslt = new DataSet();
				LobjCon.CommandType = CommandType.StoredProcedure;
				switch(LiMethodID)
				{
					case 0:
						LobjCon.SpName = "backprocdb..glStatCode";
						
						FobjCommon.AddParameters(ref LobjCon,"@xmlData",       LsXmlData[0], SqlDbType.NText);
						FobjCommon.AddParameters(ref LobjCon,"@xmllock",       LsXmlData[1], SqlDbType.NText);
						FobjCommon.AddParameters(ref LobjCon,"@xmltranslog",   LsXmlData[2], SqlDbType.NText);
						FobjCommon.AddParameters(ref LobjCon,"@user_id",       LsXmlData[3], SqlDbType.VarChar);
						// The caller's current status text is sent as the initial value of the
						// @status output.
						FobjCommon.AddParameters(ref LobjCon,"@status",        LsStatusMsg,  ParameterDirection.Output, SqlDbType.VarChar);
						// @status and @return_code are read back as output indexes 1 and 2, so
						// their order must not change.
						FobjCommon.AddParameters(ref LobjCon,"@return_code",   "",           ParameterDirection.Output, SqlDbType.VarChar);
						break;
					
					case 1:
						LobjCon.SpName = "backprocdb..gl30q_01_Statcode";
						
						// Method 1 copies statistics codes from @from_property_id into
						// @property_id; @validate and @over_write are passed through as the
						// caller's flags.
						FobjCommon.AddParameters(ref LobjCon,"@property_id",         LsXmlData[0], SqlDbType.Char);
						FobjCommon.AddParameters(ref LobjCon,"@from_property_id",    LsXmlData[1], SqlDbType.Char);
						// The date is passed as text and typed as Date, so it must be a string the
						// provider can convert.
						FobjCommon.AddParameters(ref LobjCon,"@date_created",        LsXmlData[2], SqlDbType.Date);
						FobjCommon.AddParameters(ref LobjCon,"@created_by",          LsXmlData[3], SqlDbType.Char);
						FobjCommon.AddParameters(ref LobjCon,"@validate",            LsXmlData[4], SqlDbType.Char);
						FobjCommon.AddParameters(ref LobjCon,"@over_write",          LsXmlData[5], SqlDbType.Char);
                        FobjCommon.AddParameters(ref LobjCon, "@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
						break;
				}
				FobjCommon.Execute(ref LobjCon,ref dsRslt);
				// Method 0 joins status and return code only when ReturnStatus is 1; otherwise the
				// message keeps its prior value.
				if(LiMethodID!=1)
				{
					if(LobjCon.ReturnStatus == 1)
					{
						LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                        LsStatusMsg = LsStatusMsg + FcDivider.ToString() + LobjCon.OutputParameters[2].Value.ToString();
                        
					}
				}
                else
                    LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
				// Lock tables are renamed after both methods, on success or failure.
				dsRslt = FobjCommon.ReNameLockTable(dsRslt, null);
				
			}
			catch(Exception sqlExp)
			{
                FobjCommon.WriteLog("SaveXMLData()", sqlExp.Source.ToString(), sqlExp.Message.ToString());
				throw sqlExp;
			}
			finally
			{
                // Only the local reference is cleared; FobjCommon survives, unlike in the other
                // methods of this class.
                LobjCon = null;
			}
			return dsRslt;
		}
		#endregion

		#region DeleteRecord
		/// <summary>
		/// The function deletes a Statistics Code.
		/// </summary>
		/// <param name="LobjCon">DBActivity Reference that contain Misc variable.</param>
		/// <param name="StatCode">String StatCode to be deleted.</param>
		/// <param name="StatusMsg">Status Message String by Reference to be Changed whether Operation is Sucessful or UnSucessful.</param>
		/// <returns>true if delete is successful, else false.</returns>
		public bool DeleteRecord(DBActivity LobjCon,string StatCode,ref string StatusMsg)
		{
			try 
			{
				FobjCommon.WriteLog("DeleteRecord()");
				LsParamStatCode			= "@stat_code";
				LsParamAddUpdate		= "@add_update";
				LsParamRetVal			= "@return_value";
				LobjStatCode			= StatCode;
				// "D" in @add_update makes the shared gl30q_01 procedure delete; LoadBrwData calls
				// the same procedure with "S".
				LobjAddUpdate			= "D";
				LobjRetVal				= 0;
				LsKeyValue              = null;

				LobjCon.CommandType     = CommandType.StoredProcedure;
				LobjCon.SpName          = "backprocdb..gl30q_01";

				// The code is sent as Char of 4, so a longer code does not fit the parameter.
				LobjCon.Parameters.Add(ref LsParamStatCode,		ref LobjStatCode,		ref LobjParamInput, 
					ref LobjCharType,   ref LiValueSize4, ref LsKeyValue);
				LobjCon.Parameters.Add(ref LsParamAddUpdate,	ref LobjAddUpdate,		ref LobjParamInput, 
					ref LobjCharType,   ref LiValueSize1, ref LsKeyValue);

				// The result of Execute is returned as the success flag; StatusMsg is left
				// unchanged.
				return FobjCommon.Execute(ref LobjCon);
			}
			
			catch(Exception sqlExp)
			{
                FobjCommon.WriteLog("DeleteRecord()", sqlExp.Source.ToString(), sqlExp.Message.ToString());
				throw sqlExp;
			}
			finally
			{
				// FobjCommon is cleared here, so this instance cannot be used again.
				FobjCommon = null;
                LobjCon = null;
			}
		}
		#endregion

		#region LoadDlgDta
		/// <summary>
		/// The function is used to retrieve data from database based.
		/// </summary>
		/// <param name="LobjCon">DBActivity object that contains MIS variable.</param>
		/// <param name="StatCode">string Code.</param>		
		/// <param name="StatusMsg">Status Message String by Reference to be Changed whether Operation is Sucessful or UnSucessful.</param>
		/// <returns>Dataset.</returns>
		public DataSet LoadDlgData(DBActivity LobjCon, string StatCode, ref string  StatusMsg)
		{
			DataSet dsRslt=new DataSet();
			try
			{                                           
                FobjCommon.WriteLog("LoadDlgData()");

				LsParamProgramCode  = "@program_code";
				LsParamProgramId    = "@program_id";
				LsParamRetVal	    = "@return_value";

				LobjProgramCode     = StatCode;
				// Program id 2 is sent with the stat code as program code to the shared gl99q_00
				// procedure.
				LobjProgramId       = 2;
				LobjRetVal			= 0; 
				LsKeyValue          =  null;

				LobjCon.CommandType = CommandType.StoredProcedure;
				LobjCon.SpName      = "backprocdb..gl99q_00"; 

				LobjCon.Parameters.Add(ref LsParamProgramCode, ref LobjProgramCode,	ref LobjParamInput, ref LobjCharType,   ref LiValueSize20, ref  LsKeyValue);
				LobjCon.Parameters.Add(ref LsParamProgramId,   ref LobjProgramId,	ref LobjParamInput, ref LobjIntType,    ref LiValueSize4,  ref  LsKeyValue);

				FobjCommon.Execute(ref LobjCon,ref dsRslt);
                return dsRslt;
			}
			
			catch(Exception sqlExp)
			{
                FobjCommon.WriteLog("LoadDlgData()", sqlExp.Source.ToString(), sqlExp.Message.ToString());
				throw sqlExp;
			}
			finally
			{
				FobjCommon = null;
                LobjCon = null;
			}
			
		}
		#endregion
		
		#region LoadBrwData
		/// <summary>
		/// The function is used to retrieve data from database based.
		/// </summary>
		/// <param name="LobjCon">DBActivity object that contain MIS variable.</param>
		/// <param name="StatusMsg">Status Message String by Reference to be Changed whether Operation is Sucessful or UnSucessful.</param>
		/// <returns>Dataset.</returns>
		public DataSet LoadBrwData(DBActivity LobjCon, ref string  StatusMsg)
		{
			DataSet dsRslt=new DataSet();
			try
			{
                FobjCommon.WriteLog("LoadBrwData()");

                LsParamStatCode = "@stat_code";
                LsParamAddUpdate = "@add_update";

                // An empty code with "S" asks gl30q_01 for the full list.
                LobjStatCode = "";
                LobjAddUpdate = "S";

                LsKeyValue = null;

                LobjCon.CommandType = CommandType.StoredProcedure;
				LobjCon.SpName      = "backprocdb..gl30q_01"; 

				

				LobjCon.Parameters.Add(ref LsParamStatCode, ref LobjStatCode, ref LobjParamInput, ref LobjCharType,   ref LiValueSize4, ref  LsKeyValue);
				LobjCon.Parameters.Add(ref LsParamAddUpdate,   ref LobjAddUpdate, ref LobjParamInput, ref LobjCharType,   ref LiValueSize1, ref  LsKeyValue);


				//Execute the Stored Procedure (SP)
				FobjCommon.Execute(ref LobjCon,ref dsRslt);
                
				// Element 4 of the log parameters turns on locking; elements 0, 5, 6 and 1 feed
				// DoLock, with 1 as the property id.
				if (Convert.ToBoolean(FobjCommon.LogParameters[(int)LogEntryParam.LockDB]))
				{
					//Lock Implementation Details
					clsLockBase LobjCls = new clsLockBase();
					DataSet dsLock = new DataSet();
					dsLock = LobjCls.DoLock(LobjCon, FobjCommon.LogParameters[(int)LogEntryParam.UserID].ToString(), Convert.ToInt32(FobjCommon.LogParameters[(int)LogEntryParam.DBID]), FobjCommon.LogParameters[(int)LogEntryParam.TableID].ToString(), "", Convert.ToInt32(LockType.AUTO_LOCK), FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString());

					// DoLock returns three tables when a lock was also deleted, otherwise two; the
					// names are fixed so the merged result is read by name.
					if (dsLock.Tables.Count > 2)
					{
						dsLock.Tables[0].TableName = "LockDelete";
						dsLock.Tables[1].TableName = "LockStatus";
						dsLock.Tables[2].TableName = "PollingTime";
					}
					else
					{
						dsLock.Tables[0].TableName = "LockStatus";
						dsLock.Tables[1].TableName = "PollingTime";
					}
					// Lock tables are merged into the browse result, so the caller gets data and
					// lock state together.
					dsRslt.Merge(dsLock);
                    LobjCls = null;
				}
                return dsRslt;
			}
			
			catch(Exception sqlExp)
			{
                FobjCommon.WriteLog("LoadBrwData()", sqlExp.Source.ToString(), sqlExp.Message.ToString());
				throw sqlExp;
			}
			finally
			{
				FobjCommon = null;
                LobjCon = null;
			}
			
		}
		#endregion

        #region "IDAL Implementation"

        public DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            return null;
        }

        public DataSet LoadDlgData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
        {
            DataSet dsRslt = null;
            string[] lsKeys = null;
            try
            {
                FobjCommon.WriteLog("LoadDlgData()");
                dsRslt = new DataSet();
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
                LobjCon.CommandType = CommandType.StoredProcedure;
                LobjCon.SpName = "backprocdb..get_GLStatisticsCode";

                
                // LobjParam must hold at least three elements: stat code, add/update flag and lock
                // XML.
                FobjCommon.AddParameters(ref LobjCon, "@stat_code",                 LobjParam[0],   SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@add_update",                LobjParam[1],   SqlDbType.Char);
                FobjCommon.AddParameters(ref LobjCon, "@xmllock",                   LobjParam[2],   SqlDbType.NText);
                FobjCommon.AddParameters(ref LobjCon, "@property_id",               FsPropertyID,  SqlDbType.Char);
                

                FobjCommon.Execute(ref LobjCon, ref dsRslt);

                // The key names given here are passed to ReNameLockTable along with the result.
                lsKeys = new string[2];
                lsKeys[0] = "StatCode";
                lsKeys[1] = "GLVOTP";
                dsRslt = FobjCommon.ReNameLockTable(dsRslt, lsKeys);
            }
            catch (Exception LobjErr)
            {
                FobjCommon.WriteLog("LoadDlgData()", LobjErr.Source.ToString(), LobjErr.Message.ToString());
                throw LobjErr;
            }
            finally
            {
                FobjCommon = null;
                LobjCon = null;
                lsKeys = null;
            }
            return dsRslt;
        }
        #endregion

    }
}
