/*
 * Wraps one form's log-parameter array and form name, and gives that form shared helpers for
 * database work, logging, value formatting, DataSet table naming, Hashtable conversion and
 * byte-array file I/O. The usual data path is GetConnetion for a DBActivity, then the
 * AddParameters overloads to load its Parameters, then an Execute overload. Execute logs any
 * failure through WriteLog before throwing. The stored log parameters feed every log entry and
 * every clsCommon instance that the wrapper methods create and forward to. The ConnectionString
 * property holds a real array only after GetConnetion has succeeded.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using BELVANO.WISHDB;
using System.Web;
using SD=System.Diagnostics;
using System.Web.UI.WebControls;

namespace BELVANO.WISHCommonFunction
{
	//----------------------------------------------------------------
	// Class Name 	: clsCommonFunctions
	// Purpose 	: Created in order to write diffrent functions needed by all forms/projects
	//----------------------------------------------------------------
	public class clsCommonFunctions
	{
		/// <summary>
		/// Read by position using LogEntryParam values in both WriteLog overloads, and handed to
		/// each clsCommon created below, so it must be long enough for every index used there.
		/// </summary>
		public object[] FobjLogParam;
		/// <summary>
		/// Four null entries until GetConnetion replaces this with the array reported by
		/// Connectivity.
		/// </summary>
		private string[] FobjConnString = new string[4];
		private string FsFormName;



		#region Constructor

		/// <summary>
		/// Keeps the caller's array reference rather than a copy, so element changes the caller
		/// makes later appear in later log entries.
		/// </summary>
		public clsCommonFunctions(object[] LobjLogParam, string LsFormName)
		{
			FobjLogParam = LobjLogParam ;

			FsFormName = LsFormName;

		}

		#endregion

		#region Properties
		/// <summary>
		/// Returns the internal array itself, so callers can change its elements.
		/// </summary>
		public string[] ConnectionString
		{
			get
			{
				return FobjConnString;
			}
		}

		#endregion

		#region GetConnetion

		/// <summary>
		/// A fresh Connectivity built from the log parameters supplies both the connection and its
		/// connection-string array. If either call throws, FobjConnString keeps its old value and
		/// the exception propagates.
		/// </summary>
		public BELVANO.WISHDB.DBActivity GetConnetion()
		{
			BELVANO.WISHDB.DBActivity LobjCon =null;
			Connectivity LobjC =null;

			try
			{	
				LobjC = new Connectivity (FobjLogParam);
				
				LobjCon = LobjC.GetConnetion();
				FobjConnString = LobjC.ConnectionString;
			
			}
			catch (Exception e)
			{
				throw e;
			}

			finally
			{
				LobjC =null;
			}
			return LobjCon;
		}

		#endregion

		#region Log Parameters
		public object[] LogParameters
		{
			get
			{
				return this.FobjLogParam;
			}
		}

		public string FormName
		{
			get
			{
				return this.FsFormName;
			}
		}



		#endregion

		#region With Default Type (Input) & nvarcharType

		/// <summary>
		/// Input NVarChar parameter of size 8000, with the value taken as text.
		/// </summary>
		public void AddParameters(ref DBActivity con ,string LsParamName,string LsParamValue)
		{
			object objparamval =LsParamValue;
				
			System.Data.ParameterDirection objdirectn=System.Data.ParameterDirection.Input;

			System.Data.SqlDbType objtyp= System.Data.SqlDbType.NVarChar;
			
			int lnt =8000;
			string LsSourceColumn=null;

			// A null string is sent as DBNull.Value; an empty string is passed through unchanged.
			if (objparamval == null)

				objparamval = System.DBNull.Value;
			
			con.Parameters.Add(ref LsParamName,ref objparamval,ref objdirectn,ref objtyp,ref lnt,ref LsSourceColumn);
		}

		#endregion

		#region With Any Type (Output (or)Input) & nvarcharType
		/// <summary>
		/// Caller picks the direction, but type and size stay NVarChar/8000, and a null value is
		/// passed on as given with no DBNull.Value substitution.
		/// </summary>
		public void AddParameters(ref DBActivity con ,string LsParamName,object LobjParamValue,System.Data.ParameterDirection LobjParamDirection)
		{
			System.Data.SqlDbType objtyp= System.Data.SqlDbType.NVarChar;
				
			int lnt =8000;
			string LsSourceColumn=null;

			con.Parameters.Add(ref LsParamName,ref LobjParamValue,ref LobjParamDirection,ref objtyp,ref lnt,ref LsSourceColumn);
		}
		#endregion

		#region  With Any Type (NVarchar or Image or nvarcharType) (Input)

		/// <summary>
		/// Size comes from the value: byte length for Image or VarBinary, text length plus one
		/// otherwise, and 1 for null, which is sent as DBNull.Value. For example, int 42 gives "42"
		/// and a size of 3, and "ABC" gives 4.
		/// </summary>
		public void AddParameters(ref DBActivity con ,string LsParamName,object LobjParamValue,System.Data.SqlDbType LsqlType)
		{
			string LsSourceColumn=null;
			int lnt;
			
			System.Data.ParameterDirection ParamDire=System.Data.ParameterDirection.Input;
			
			// Char and VarChar are widened to their Unicode forms NChar and NVarChar; every other
			// type passes through unchanged.
			if (LsqlType== System.Data.SqlDbType.Char)

				LsqlType= System.Data.SqlDbType.NChar;

			if (LsqlType== System.Data.SqlDbType.VarChar)

				LsqlType= System.Data.SqlDbType.NVarChar;
			

			if (LobjParamValue != null)
			{
				// The value must be a byte array for these two types, or the cast throws
				// InvalidCastException.
				if(LsqlType == System.Data.SqlDbType.Image || LsqlType == System.Data.SqlDbType.VarBinary)

					lnt = ((Byte[])LobjParamValue).Length;

				else
				
					lnt = LobjParamValue.ToString().Length + 1;
			}

			else 
			{
				LobjParamValue = System.DBNull.Value;
				lnt = 1;
			}


			con.Parameters.Add(ref LsParamName,ref LobjParamValue,ref ParamDire,ref LsqlType,ref lnt,ref LsSourceColumn);

		}
		#endregion

		#region With Any Type (NVarchar or Image or nvarcharType) (Output or Input)
		/// <summary>
		/// Uses the same type widening and size rules as the overload above, with a caller-chosen
		/// direction. An output parameter's size therefore comes from the placeholder value it is
		/// given, and a null placeholder yields size 1.
		/// </summary>
		public void AddParameters(ref DBActivity con ,string LsParamName,object LobjParamValue,System.Data.ParameterDirection LobjParamDirection,System.Data.SqlDbType LsqlType)
		{
			string LsSourceColumn=null;
			int lnt;

			if (LsqlType== System.Data.SqlDbType.Char)

				LsqlType= System.Data.SqlDbType.NChar;

			if (LsqlType== System.Data.SqlDbType.VarChar)

				LsqlType= System.Data.SqlDbType.NVarChar;			

			if (LobjParamValue != null)
			{
				if(LsqlType == System.Data.SqlDbType.Image || LsqlType == System.Data.SqlDbType.VarBinary)

					lnt = ((Byte[])LobjParamValue).Length;

				else
				
					lnt = LobjParamValue.ToString().Length + 1;
			}

			else 
			{
				LobjParamValue = System.DBNull.Value;
				lnt = 1;	
			}
		
			con.Parameters.Add(ref LsParamName,ref LobjParamValue,ref LobjParamDirection,ref LsqlType,ref lnt,ref LsSourceColumn);
		}

		#endregion

		#region Execute

		/// <summary>
		/// Returns true on success; every failure throws, so false never reaches the caller.
		/// </summary>
		public bool Execute(ref DBActivity LobjCon,ref DataSet LdsOutput)
		{
			
			bool LbReturn=false;
	
			try
			{
				LobjCon.Execute(ref LdsOutput);
		
				LbReturn=true;
			}
			catch (SqlException LerrSQL)
			{
				// Starts the log text with the stored-procedure name held by the connection, or
				// nothing when it has none.
				string LsSqlError="";

				if(LobjCon != null)
				{
					LsSqlError = LobjCon.SpName ;
				} 
					
				if(LsSqlError == null)
				{
					LsSqlError ="";
				}

				// Produces a log message in the form "SP Name: <name>-<SQL message>", with the
				// exception source as the error code.
				WriteLog("Execute()",LerrSQL.Source.ToString(),"SP Name: "+ LsSqlError +"-"+LerrSQL.Message.ToString());

				// Callers receive only this generic ArgumentException, so the SQL error details
				// exist only in the log entry written above.
				throw (new ArgumentException("Invalid Database Parameter Value","Database Exception"));
			}
			catch (Exception e)
			{
				// Non-SQL failures are logged with their own source and message and then rethrown.
				WriteLog("Execute()",e.Source.ToString(),e.Message.ToString());
				throw e;
			}
			return LbReturn;

		}
		/// <summary>
		/// Follows the same logging and exception-translation pattern, but fills a SqlDataReader
		/// instead of a DataSet.
		/// </summary>
		public bool Execute(ref DBActivity LobjCon,ref SqlDataReader LsqlDataReader)
		{

			
			bool LbReturn=false;


			try
			{
				LobjCon.Execute(ref LsqlDataReader);
		
				LbReturn=true;
			}
				
			catch (SqlException LerrSQL)
			{
				string LsSqlError="";

				if(LobjCon != null)
				{
					LsSqlError = LobjCon.SpName ;
				} 
					
				if(LsSqlError == null)
				{
					LsSqlError ="";
				}

				WriteLog("Execute()",LerrSQL.Source.ToString(),"SP Name: "+ LsSqlError +"-"+LerrSQL.Message.ToString());

				throw (new ArgumentException("Invalid Database Parameter Value","Database Exception"));
			}	
			catch (Exception e)
			{
				WriteLog("Execute()",e.Source.ToString(),e.Message.ToString());
				throw e;
			}
			return LbReturn;
		}
		#endregion

		#region Execute - will be used in those cases wherein there is no need to fetch any resultset or errorcode...rather just Commiting /Rolling back the data is enough.
			/// <summary>
			/// Used for calls that return no result set; success is signalled only by the absence
			/// of an exception.
			/// </summary>
			public bool Execute(ref DBActivity LobjCon)
			{
				
				bool LbReturn=false;

				try
				{
					LobjCon.Execute();
		
					LbReturn=true;
				}
				catch (SqlException LerrSQL)
				{
					string LsSqlError="";

					if(LobjCon != null)
					{
						LsSqlError = LobjCon.SpName ;
					} 
					
					if(LsSqlError == null)
					{
						LsSqlError ="";
					}

					WriteLog("Execute()",LerrSQL.Source.ToString(), "SP Name: " +LsSqlError+"-"+ LerrSQL.Message.ToString());

					throw (new ArgumentException("Invalid Database Parameter Value","Database Exception"));
				}
				catch (Exception e)
				{
					WriteLog("Execute()",e.Source.ToString(),e.Message.ToString());
					throw e;
		
				}

				return LbReturn;
			}
		#endregion
	
		#region DateTime Value Conversion
		//----------------------------------------------------------------
		// Method Name 	: ToDateFormat()
		// Purpose 	: Created in order to format datetime value.
		// Parameters	: LobjDateTimeValue:	Date which to be converted.
		//----------------------------------------------------------------

		public string ToDateFormat(object LobjDateTimeValue)
		{
			DateTime LdtDateTime;
			string LsDateFormat;
			string[] LsMonthName = {"Jan","Feb","Mar","Apr","May","Jun","Jul","Aug","Sep","Oct","Nov","Dec"};

			// Convert.ToDateTime turns null into DateTime.MinValue, giving "1Jan1", while
			// DBNull.Value throws InvalidCastException.
			LdtDateTime= Convert.ToDateTime(LobjDateTimeValue);
			// Joins the unpadded day, the month abbreviation and the full year with no separators.
			// For example, day 7 of month 11 gives "7Nov" followed by the year digits.
			LsDateFormat  = LdtDateTime.Day.ToString()+LsMonthName[(Convert.ToInt32(LdtDateTime.Month))-1]+LdtDateTime.Year.ToString();

			return LsDateFormat;
		}
		#endregion

		#region String Conversion
		//----------------------------------------------------------------
		// Method Name 	: ToString()   
		// Purpose 	: Created in order to format string value.
		// Parameters	: LobjValue :	String(object) To Be Converted.	
		//----------------------------------------------------------------
		public string ToString(object LobjValue)
		{
			// Null stays null; anything else is converted to text and trimmed. WriteLog uses this
			// to turn each log parameter into text.
			string LsOut=null;
			if(LobjValue != null)
			{
				LsOut = Convert.ToString(LobjValue).Trim();
			} 
				
			return LsOut;
		}

		#endregion

		#region Number Conversion
		//----------------------------------------------------------------
		// Method Name 	: ToNumber()   
		// Purpose 	: Created in order to format a numeric string value; blank gives "0".
		// Parameters	: LobjValue :	String(object) To Be Converted.
		//----------------------------------------------------------------
		public string ToNumber(object  LobjValue )
		{
			string out_string ;
			// Convert.ToString turns null into empty text, so null and whitespace-only input both
			// return "0". Non-numeric text is returned trimmed without any check.
			out_string = Convert.ToString(LobjValue).Trim();
			out_string = (out_string == "") ? "0" : out_string;

			return out_string ;
		}

		#endregion

		#region ToDBDateFormat
		//----------------------------------------------------------------
		// Method Name 	: ToDBDateFormat()
		// Purpose 	: Created in order to format datetime value.
		// Parameters	: LobjDateTimeValue:	Date which to be converted.
		//----------------------------------------------------------------
		public string ToDBDateFormat(object LobjDateTimeValue)
		{
			DateTime LdtDateTime;
			string LsDateFormat="";
		
			try
			{
				string[] LsMonthName = {"Jan","Feb","Mar","Apr","May","Jun","Jul","Aug","Sep","Oct","Nov","Dec"};

				// Produces the same day-month-year text as ToDateFormat; conversion errors are
				// rethrown.
				LdtDateTime= Convert.ToDateTime(LobjDateTimeValue);
				LsDateFormat  = LdtDateTime.Day.ToString()+LsMonthName[(Convert.ToInt32(LdtDateTime.Month))-1]+LdtDateTime.Year.ToString();
				LsMonthName=null;
			}
			catch (Exception e)
			{
				throw e;
			}
			return LsDateFormat;

		}
		#endregion

		#region BlankToNull
		//----------------------------------------------------------------
		// Method Name 	: BlankToNull()   
		// Purpose 	: Created in order to format string value; blank gives null.
		// Parameters	: LobjValue :	String(object) To Be Converted.
		//----------------------------------------------------------------
		public string BlankToNull(object  LobjValue )
		{
			string out_string ;
			// Null, empty and whitespace-only input all return null; any other input comes back
			// trimmed.
			out_string = Convert.ToString(LobjValue).Trim();
			out_string = (out_string == "") ? null : out_string;

			return out_string ;
		}
				#endregion

		#region WriteLog
		//----------------------------------------------------------------
		// Method Name 	: WriteLog() 
		// Purpose :Created in order to Log The Necessary Information Depending Upon The Log Writing Requests.
		// Parameters	: There Are Two Overloaded Version of this event:
					//			  First One Accepts One Parameter 
					//				1: LsMethod	:	Used to specify method (or) event name.
					//						All the remaining parameter values will be passed here through constructor..
					//			  Second One Accepts Three Parameters 
					//				1: LsMethod	:	Used to specify method (or) event name.
					//				2: LsErrCode:	Used to specify the error code.
					//				3: LsErrMsg:	Used to specify error message need to be saved into the log.
		//----------------------------------------------------------------
		public void WriteLog(string LsMethod)
		{			
			// A trace entry with blank error code and message is written only when the ChainID
			// slot holds a value; otherwise nothing is logged.
			clsCommon objCommon = new clsCommon();

			if(FobjLogParam[(int)LogEntryParam.ChainID] != null)
			{
				objCommon.WriteLog(FsFormName,LsMethod,"","",
					ToString(FobjLogParam[(int)LogEntryParam.UserID]),ToString(FobjLogParam[(int)LogEntryParam.PropertyID]),
					ToString(FobjLogParam[(int)LogEntryParam.ChainID]),ToString(FobjLogParam[(int)LogEntryParam.ModuleID]),
					ToString(FobjLogParam[(int)LogEntryParam.ProductID]),ToString(FobjLogParam[(int)LogEntryParam.Caller])
					);
			}

			objCommon=null;
		}
		
		/// <summary>
		/// Unlike the one-argument overload, this always writes an entry, whatever the ChainID slot
		/// holds.
		/// </summary>
		public void WriteLog(string LsMethod,string LsErrCode,string LsErrMsg)
		{
			clsCommon objCommon = new clsCommon();
			objCommon.WriteLog(FsFormName,LsMethod,LsErrCode,LsErrMsg,
				ToString(FobjLogParam[(int)LogEntryParam.UserID]),ToString(FobjLogParam[(int)LogEntryParam.PropertyID]),
				ToString(FobjLogParam[(int)LogEntryParam.ChainID]),ToString(FobjLogParam[(int)LogEntryParam.ModuleID]),
				ToString(FobjLogParam[(int)LogEntryParam.ProductID]),ToString(FobjLogParam[(int)LogEntryParam.Caller])
				);
		}

		#endregion

		#region ReNameLockTable
		//----------------------------------------------------------------
		// Method Name 	: ReNameLockTable() 
		// Purpose 	: Created in order to Set The Name Of The Tables Returned From The Stored Procedure...
		// Parameters	: Lobjds	:	DataSet.
		//				  strTableName: Array Of String(Table Name) Used To Set The Table Name Depending On The Sequence.
		//----------------------------------------------------------------
		public DataSet ReNameLockTable(DataSet Lobjds)
		{
			// With no names supplied, only lock tables are renamed; the other tables keep their
			// names.
			return ReNameLockTable(Lobjds,null);
		}

		public DataSet ReNameLockTable(DataSet Lobjds,string[] strTableName)
		{
			int LiIndex=0;
			if(Lobjds!=null && Lobjds.Tables.Count > 0)
			{
				// A table whose first three column names are LockStatus, DeleteStatus and
				// PollingTime becomes "LockInfo", or is merged into an existing "LockInfo" and
				// removed. Each other table takes the next name from strTableName. With tables A,
				// L1, B, L2 and names X, Y, the result is X, LockInfo (holding L1 and L2) and Y.
				for(int i=0;i<Lobjds.Tables.Count;i++)
				{
					if(Lobjds.Tables[i].Columns.Count >= 3 && Lobjds.Tables[i].Columns[0].ToString().Trim()=="LockStatus" && Lobjds.Tables[i].Columns[1].ToString().Trim()=="DeleteStatus" && Lobjds.Tables[i].Columns[2].ToString().Trim()=="PollingTime")
					{
						if(Lobjds.Tables.Contains("LockInfo"))
						{
							Lobjds.Tables["LockInfo"].Merge(Lobjds.Tables[i]);
							if(Lobjds.Tables.CanRemove(Lobjds.Tables[i]))
							{
								Lobjds.Tables.Remove(Lobjds.Tables[i]);
								// After removal the next table moves into index i, so stepping
								// back makes the loop examine it instead of skipping it.
								i--;
							}
						}
						else
						{
							// Only the first lock table found is renamed; any later ones are
							// merged into it.
							Lobjds.Tables[i].TableName ="LockInfo";
						}
					}
					else if(strTableName!=null && strTableName.Length>0)
					{
						// Names are used in order by non-lock tables only. Fewer names than such
						// tables throws IndexOutOfRangeException.
						Lobjds.Tables[i].TableName = strTableName[LiIndex++];
					}
										
				}
			}
			return Lobjds;
		}
		
		#endregion

		#region SaveUserActivityLog
		//===============================================================
		// Method:	 SaveUserActivityLog
		// Description:	 This method is used to call the User Activity Log with its
		//					relavent parameters
		//===============================================================
		public bool SaveUserActivityLog(DBActivity LobjCon,string Lsproperty_id,
			string Lsuser_id,string Lsaction_taken,string Lsaction_remarks,
			string Lsmodule_id,string Lsform_id,string Lsvo_function,
			string Lstrans_doc_id,string Lstrans_number,string Lstrans_date,
			ref string LsStatusMsg)
		{
			// Each wrapper method from here on creates a new clsCommon that carries this
			// instance's log parameters. It forwards the arguments unchanged and returns that
			// object's result and ref values as they are.
			clsCommon objCommonFnc = new clsCommon(this.FobjLogParam);
			
			return objCommonFnc.SaveUserActivityLog(LobjCon,
				Lsproperty_id,
				Lsuser_id,
				Lsaction_taken,
				Lsaction_remarks,
				Lsmodule_id,
				Lsform_id,
				Lsvo_function,
				Lstrans_doc_id,
				Lstrans_number,
				Lstrans_date,
				ref LsStatusMsg);
		}
		#endregion

		#region GetUserActivityLog
		//===============================================================
		// Method:	 GetUserActivityLog
		// Description:	 This method is used to Get the User Activity Log with its
		//					relavent parameters
		//===============================================================
		public bool GetUserActivityLog(DBActivity LobjCon,ref Object[] LarrayInputOutput,
			ref DataSet LdsOutput,ref string LsStatusMsg)
		{
			clsCommon objCommonFnc = new clsCommon(this.FobjLogParam);
			
			return objCommonFnc.GetUserActivityLog(LobjCon,ref LarrayInputOutput,
				ref LdsOutput,ref LsStatusMsg);
		}
		#endregion

		#region BusinessDate
		//===============================================================
		// Method:	 BusinessDate
		// Description:	 This method is used to Get the Business Date with its
		//					relavent parameters
		//===============================================================
		public bool BusinessDate(DBActivity LobjCon,ref Object[] LarrayOutput,
			ref DataSet LdsOutput,ref string LsStatusMsg)
		{
			clsCommon objCommonFnc = new clsCommon(this.FobjLogParam);
			
			return objCommonFnc.BusinessDate(LobjCon,ref LarrayOutput,
				ref LdsOutput,ref LsStatusMsg);
		}

		#endregion BusinessDate

		#region TransactionLog
		//===============================================================
		// Method:	 TransactionLog
		// Description:	 This method is used to get/save the Transaction Log with its
		//					relavent parameters
		//===============================================================
		public bool TransactionLog(DBActivity LobjCon,ref Object[] LarrayInputOutput,
			ref DataSet LdsOutput,ref string LsStatusMsg)
		{
			clsCommon objCommonFnc = new clsCommon(this.FobjLogParam);
			
			return objCommonFnc.TransactionLog(LobjCon,ref LarrayInputOutput,
				ref LdsOutput,ref LsStatusMsg);
		}
		#endregion TransactionLog

		#region FetchData

		/// <summary>
		/// Forwards to clsCommon; the three arrays are passed as given and matched up there.
		/// </summary>
		public DataSet FetchData(DBActivity FobjDBActivity ,string LsSPName,Object[] LobjParamName,Object[] LobjParamValue,
			Object[] LobjParamDataType,ref string LsErrorCode)
		{
			
			clsCommon objCommonFnc = new clsCommon(this.FobjLogParam);		
			return objCommonFnc.FetchData(FobjDBActivity,LsSPName,LobjParamName,LobjParamValue,
				LobjParamDataType,ref LsErrorCode);	


		}
		#endregion FetchData

		#region GetProperty

		public bool GetProperty(DBActivity FobjDBActivity,string ChainId,string UnitId,
			ref string PropertyId,ref string PropertyName)
		{
			
			clsCommon objCommonFnc = new clsCommon(this.FobjLogParam);		
			return objCommonFnc.GetProperty(FobjDBActivity,ChainId,UnitId,
				ref PropertyId,ref PropertyName);	


		}

		#endregion GetProperty
			
		#region GetMenuDetails

		public DataSet GetMenuDetails(DBActivity FobjDBActivity,string UserId,string ProductId,
			string PropertyId, char LcAccessFlag)
		{
			
			clsCommon objCommonFnc = new clsCommon(this.FobjLogParam);		
			return objCommonFnc.GetMenuDetails(FobjDBActivity,UserId,ProductId,PropertyId,LcAccessFlag);	

		}
		#endregion GetMenuDetails
			
		#region GetMenuData

		public DataSet GetMenuData(DBActivity FobjDBActivity,string UserId,string ProductId,
			string PropertyId,int mode,string moduleid, char LcAccessFlag)
		{
			
			clsCommon objCommonFnc = new clsCommon(this.FobjLogParam);		
			return objCommonFnc.GetMenuData(FobjDBActivity,UserId,ProductId,
				PropertyId,mode,moduleid, LcAccessFlag);	

		}
		#endregion GetMenuData

		#region ValidateLoginUser

		/// <summary>
		/// The password and the other login arguments are passed to clsCommon without change.
		/// </summary>
		public bool ValidateLoginUser(DBActivity LobjCon,string PropertyId,string UserId,
			string Password,int NumberOfConnections,string ChangePassword,string TemplateId,
			ref string DefaultProduct,string LsLoginProperty_id,ref string LsErrorMsg,
			ref DataSet LdsOutput)
		{
			
			clsCommon objCommonFnc = new clsCommon(this.FobjLogParam);		
			return objCommonFnc.ValidateLoginUser(LobjCon,PropertyId,UserId,Password,
				NumberOfConnections,ChangePassword,TemplateId,
				ref DefaultProduct,LsLoginProperty_id,
				ref LsErrorMsg,ref LdsOutput);	
		
		}
		#endregion ValidateLoginUser

		#region ValidateUserAccess

		public bool ValidateUserAccess(DBActivity LobjCon,string UserId,string Project,
			string Form,string FormFunction,char LcAccessFlag,
			string Lsaction_taken,string Lsaction_remarks,
			string Lsaction_taken_from,string Lsaction_remarks_from,
			string Lsproperty_id_from,
			ref string Capability,ref DataSet Ds)
		{
			
			clsCommon objCommonFnc = new clsCommon(this.FobjLogParam);		
			return objCommonFnc.ValidateUserAccess(LobjCon,
				UserId,Project,Form,
				FormFunction,LcAccessFlag,
				Lsaction_taken,Lsaction_remarks,	
				Lsaction_taken_from,Lsaction_remarks_from,	
				Lsproperty_id_from,			
				ref Capability,ref Ds);	
		}
		#endregion ValidateUserAccess

		#region DBLock

		public DataSet DBLock(DBActivity FobjDBActivity,string LsXmlData)
		{
			
			clsCommon objCommonFnc = new clsCommon(this.FobjLogParam);		
			return objCommonFnc.DBLock(FobjDBActivity,LsXmlData);	
		}

		#endregion DBLock
	
		#region ToJaggedArray
		public Object[][] ToJaggedArray(Hashtable oht)
		{
			// Each row is a {key, value} pair, in the Hashtable's enumeration order rather than
			// insertion order.
			Object[][] value =  new Object[oht.Count][];
			int index=0;
			foreach(Object item in oht.Keys)
			{
				value[index] = new Object[]{item,oht[item]};
				index++;
			}
			return value;

		}

		#endregion ToJaggedArray

		#region ToHashtable
		public Hashtable ToHashtable(Object[][] argJaggedArray)
		{
				// Reads element 0 as the key and element 1 as the value, so every row needs at
				// least two elements. A later duplicate key overwrites an earlier one, and a null
				// key throws.
				Hashtable oht = new Hashtable(argJaggedArray.Length);
			foreach(Object[] item in argJaggedArray)
			{
				Object key = item[0];
				Object value= item[1];
				oht[key]=value;
			}
			return oht;
		}
		#endregion ToHashtable

		#region CreateFile
		//===============================================================
		// Method:		CreateFile
		// Description:	Creates a file with the data in it (sent in the form of
		//					binary array.
		// Parameters:	argFileName - File Name (as String) which will be saved.
		//				argFileByte - File Contents (as Byte Array) for the file.
		//===============================================================
		public bool CreateFile(string argFileName,byte[] argFileByte)
		{
			bool LbReturn=false;
			
			try
			{
				// This trace entry is written only when the ChainID log slot is set.
				WriteLog("CreateFile()");
				// FileMode.Create replaces any existing file at the path. The method returns true
				// on success and throws on any failure.
				using (System.IO.FileStream fsFile = new System.IO.FileStream(argFileName,
					System.IO.FileMode.Create,
					System.IO.FileAccess.ReadWrite))
				{
					fsFile.Write(argFileByte,0,argFileByte.Length);
		
					fsFile.Close();
				}
				LbReturn=true;
			}  

			catch(Exception e)
			{
				WriteLog("CreateFile()",e.Source.ToString(),e.Message.ToString());
				throw e;
			}
			finally
			{
			}
			return LbReturn;
		}
		#endregion CreateFile


		#region GetBinaryFile
		//===============================================================
		// Method:		GetBinaryFile
		// Description:	Gets the file contents in the form of binary array.
		// Parameters:	argFileStream - Stream for the file.
		//===============================================================
		public byte[] GetBinaryFile(System.IO.Stream argFileStream)
		{
			int lint_readcount=0;
			// Reads in chunks of 50000 bytes. Each pass allocates a new array sized to the bytes
			// so far plus the bytes just read, and copies both into it.
			byte[] byarr_readfile = new byte[50000];
			byte[] byarr_readsofar   = new byte[0];
			byte[] byarr_writetocache =  new byte[0];
			
			System.IO.StreamReader objstreamreader=null;
			try
			{
				WriteLog("GetBinaryFile()");
				objstreamreader =  new System.IO.StreamReader(argFileStream);

				do
				{
					// Reads raw bytes from the underlying stream, so no text decoding is applied.
					lint_readcount= objstreamreader.BaseStream.Read(byarr_readfile,0,byarr_readfile.Length);
					byarr_readsofar = new byte[byarr_writetocache.Length];
					System.Buffer.BlockCopy(byarr_writetocache,0,byarr_readsofar,0,byarr_writetocache.Length);
																													
					byarr_writetocache=new byte[byarr_readsofar.Length+lint_readcount];

					System.Buffer.BlockCopy(byarr_readsofar,0,byarr_writetocache,0,byarr_readsofar.Length);
					System.Buffer.BlockCopy(byarr_readfile,0,byarr_writetocache,byarr_readsofar.Length,lint_readcount);
				}
				while(lint_readcount>0);
				// Closing the reader also closes the stream the caller passed in.
				objstreamreader.Close();
			}

			catch(Exception e)
			{
				WriteLog("GetBinaryFile()",e.Source.ToString(),e.Message.ToString());
				throw e;
			}
			return byarr_writetocache;
		}
		#endregion GetBinaryFile

		#region ReadBinaryFile
		//===============================================================
		// Method:		ReadBinaryFile
		// Description:	Returns the Binary array of file opened from specified path.
		// Parameters:	argFileName - Path of the file to be opened
		//===============================================================
		public byte[] ReadBinaryFile(string argFileName)
		{
			int lint_readcount=0;
			System.IO.StreamReader objstreamreader=null;
			byte[] byarr_readfile = new byte[50000];
			byte[] byarr_readsofar = new byte[0];
			byte[] byarr_writetocache = new byte[0];
			try
			{
				WriteLog("ReadBinaryFile()");
				// A null or empty path skips all I/O and returns an empty array.
				if(argFileName!="" && argFileName!=null)
				{ 
					// Opens the file at the path and accumulates its bytes with the same chunked
					// loop used in GetBinaryFile.
					objstreamreader =  new System.IO.StreamReader(argFileName);
					do
					{
						lint_readcount= objstreamreader.BaseStream.Read(byarr_readfile,0,byarr_readfile.Length);
						byarr_readsofar = new byte[byarr_writetocache.Length];
						System.Buffer.BlockCopy(byarr_writetocache,0,byarr_readsofar,0,byarr_writetocache.Length);
																													
						byarr_writetocache=new byte[byarr_readsofar.Length+lint_readcount];

						System.Buffer.BlockCopy(byarr_readsofar,0,byarr_writetocache,0,byarr_readsofar.Length);
						System.Buffer.BlockCopy(byarr_readfile,0,byarr_writetocache,byarr_readsofar.Length,lint_readcount);
					}
					while(lint_readcount>0);
					objstreamreader.Close();
				}
			}

			catch(Exception e)
			{
				WriteLog("ReadBinaryFile()",e.Source.ToString(),e.Message.ToString());
				throw e;
			}

			finally
			{
				// Closes the reader on both success and failure; calling Close again after the
				// close inside the try has no further effect.
				if(objstreamreader!=null)
					objstreamreader.Close();
				objstreamreader =null;
				byarr_readfile =null;
				byarr_readsofar = null;
			}
			return byarr_writetocache;
		}
		#endregion ReadBinaryFile

		#region GetSQLDataType
		//===============================================================
		// Method:		GetSQLDataType
		// Description:	Returns the type of SQL object based upon the type of 
		//						database object.
		// Parameters:	LsDataType - Name of the database data type
		//===============================================================
		public SqlDbType GetSQLDataType(string LsDataType)
		{
			SqlDbType LobjReturn;
			// Matching is case-insensitive, and a null argument throws. Char types map to
			// NVarChar, and any name not listed, such as "NCHAR" or "MONEY", also falls back to
			// NVarChar.
			switch(LsDataType.ToUpper())
			{
				case "CHAR":
				case "VARCHAR":
					LobjReturn = SqlDbType.NVarChar;
					break;
				case "TEXT":
				case "NTEXT":
					LobjReturn = SqlDbType.NText;
					break;
				case "DATETIME":
					LobjReturn = SqlDbType.DateTime;
					break;
				case "INT":
					LobjReturn = SqlDbType.Int;
					break;
				case "DECIMAL":
					LobjReturn = SqlDbType.Decimal;
					break;
				case "FLOAT":
					LobjReturn = SqlDbType.Float;
					break;
				case "BIT":
					LobjReturn = SqlDbType.Bit;
					break;
				case "TINYINT":
					LobjReturn = SqlDbType.TinyInt;
					break;
				default:
					LobjReturn = SqlDbType.NVarChar;
					break;
			}
			return LobjReturn;
		}
		#endregion GetSQLDataType

	}
}
