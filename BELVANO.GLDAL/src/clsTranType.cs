/*
 * Reads and writes general-ledger transaction types through stored procedures on a DBActivity
 * connection the caller supplies. clsCommonFunctions, built from the log parameters in the
 * constructor, adds parameters, executes, logs and renames lock tables. LoadBrwData fetches the
 * browse list and, when the log parameters turn locking on, merges view-lock status tables into
 * the result. The parameterised LoadDlgData fetches one type with its lock XML, SaveXMLData saves
 * or copies types, and SaveRecord sends a DataSet as XML. LoadBrwData, SaveRecord and the
 * parameterised LoadDlgData set FobjCommon to null in their finally blocks, so after one of them
 * this instance cannot make another call that uses it.
 */
using System;
using System.Data;
using BELVANO.WISHDB;
using BELVANO.WISHCommonFunction;

namespace BELVANO.GLDAL
{
	public class clsTranType:IDAL
	{
		private clsCommonFunctions FobjCommon = null;

		//--------------------------------------Declarations Starts---------------------------------------//

		private enum MethodID
		{
			/// <summary>
			/// Value 0 from the caller selects the glTranType save branch of SaveXMLData.
			/// </summary>
			SaveData = 0,
			/// <summary>
			/// Value 1 selects glTranType_copy and switches status handling to read the single
			/// error-code output.
			/// </summary>
			Copydata = 1
		}

		/// <summary>
		/// Parameter names and values are kept in fields because DBActivity.Parameters.Add takes
		/// every argument by ref, which needs an assignable variable rather than a literal.
		/// </summary>
		private string LsParamTranType= "";
		private string LsParamDesc= "";
		private string LsParamUpdateMode= "";							
		private string LsParamDtCreate= "";
		private string LsParamCreateBy= "";							
		private string LsParamDtUpdate= "";
		private string LsParamUpdateBy= "";							
		private string LsParamTypeOfTrans= "";
		private string LsParamAddUpdate = "";
		private string LsParamRetVal="";	
	
			
		
		private string LsParamGLAcctNo= "";
		private string LsParamGLAcctPropertyId= "";
		
	    /// <summary>
	    /// Values bound beside the names above; LoadBrwData sets LobjTranType to an empty string
	    /// before binding it.
	    /// </summary>
	    private object LobjTranType = null; 
		private object LobjDesc = null;
		private object LobjUpdateMode = null;							
		private object LobjDtCreate = null;
		private object LobjCreateBy = null;
		private object LobjDtUpdate = null;							
		private object LobjUpdateBy = null;
		private object LobjTypeOfTrans= null;
		private object LobjGLAcctNo=null;
		private object LobjGLAcctPropertyId=null;

		/// <summary>
		/// Directions and SQL types are fields for the same ref-passing reason; SaveRecord binds
		/// its XML as NText and its row count as Int through them.
		/// </summary>
		private ParameterDirection LobjParamInput = ParameterDirection.Input;
		private ParameterDirection LobjParamOutput = ParameterDirection.Output;
	
		private SqlDbType LobjCharType = SqlDbType.Char;
		private SqlDbType LobjIntType = SqlDbType.Int;
		private SqlDbType LobjDateTimeType = SqlDbType.DateTime;
		private SqlDbType LobjTextType = SqlDbType.NText;
		
		private object LobjAddUpdate = null;
		private object LobjRetVal = 0;

		private string LsKeyValue= null;

		/// <summary>
		/// Sizes passed by ref to Parameters.Add: LoadBrwData uses 2 for the transaction type and 1
		/// for the add/update flag, and SaveRecord uses LiValueTextSize for the XML and
		/// LiValueSize30 for the row count.
		/// </summary>
		private int LiValueSize4 = 4;
		private int LiValueSize30 = 30;
		private int LiValueSize2 = 2;
		private int LiValueSize1 = 1;
		private int LiValueSize8=8;
		private int LiValueSize5 = 5;
		private int LiValueSize20 = 20;
		private int LiValueTextSize = 100000; 

		private char FcDivider = '|';
	
		//--------------------------------------Declarations Ends-----------------------------------------//

		public clsTranType(object[] LobjLogParam)
		{
			FobjCommon = new clsCommonFunctions(LobjLogParam,"GLDAL.DAL.clsTranType.cs");
		}

		//--------------------------------------------------Load methods Starts----------------------------------------//

		public DataSet LoadBrwData(DBActivity LobjCon,ref string StatusMsg)
		{
			DataSet Ids = new DataSet();
			try
			{
				FobjCommon.WriteLog("LoadBrwData()");
				// The browse query binds an empty transaction type and mode S, and the property id
				// comes from the connection.
				LsParamTranType = "@trans_type";
				LsParamAddUpdate= "@add_update";
		
				LobjTranType ="";
				LobjAddUpdate = "S";
				// A null key value goes with each parameter added through Parameters.Add here.
				LsKeyValue = null;

				LobjCon.CommandType = CommandType.StoredProcedure;
				LobjCon.SpName = "backprocdb..gl03q_01";
				
				LobjCon.Parameters.Add(ref LsParamTranType,ref LobjTranType,ref LobjParamInput,ref LobjCharType, ref LiValueSize2,ref LsKeyValue);
				LobjCon.Parameters.Add(ref LsParamAddUpdate,ref LobjAddUpdate,ref LobjParamInput,ref LobjCharType, ref LiValueSize1,ref LsKeyValue);
				FobjCommon.AddParameters(ref LobjCon,"@property_id",LobjCon.PropertyId,SqlDbType.NVarChar);
				
				// Ids holds the query's result tables before any lock tables are merged in.
				FobjCommon.Execute(ref LobjCon,ref Ids);

				// The LockDB log parameter turns record locking on; the user, database, table and
				// property entries supply the lock owner details to DoLock.
				if(Convert.ToBoolean(FobjCommon.LogParameters[(int)LogEntryParam.LockDB]))
				{
					//Start - Lock
					clsLockBase LobjLockBase = new clsLockBase ();
					DataSet LdsLockStatus = new DataSet();

					// Requests a View-type lock for the user, database, table and property taken
					// from the log parameters.
					LdsLockStatus = LobjLockBase.DoLock(LobjCon, FobjCommon.LogParameters[(int)LogEntryParam.UserID].ToString(),Convert.ToInt32(FobjCommon.LogParameters[(int)LogEntryParam.DBID]),FobjCommon.LogParameters[(int)LogEntryParam.TableID].ToString(),"",Convert.ToInt32(LockType.View),FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString());
					// When more than two tables come back, the first three are named LockDelete,
					// LockStatus and PollingTime; otherwise at least two must exist, or Tables[1]
					// throws, and they become LockStatus and PollingTime.
					if(LdsLockStatus.Tables.Count > 2)
					{
						LdsLockStatus.Tables[0].TableName = "LockDelete";
						LdsLockStatus.Tables[1].TableName = "LockStatus";
						LdsLockStatus.Tables[2].TableName = "PollingTime";
					}
					else
					{
						LdsLockStatus.Tables[0].TableName = "LockStatus";
						LdsLockStatus.Tables[1].TableName = "PollingTime";
					}

					// Merge adds the renamed lock tables to Ids beside the query tables, so
					// callers find them by these names.
					Ids.Merge(LdsLockStatus);
					LobjLockBase = null;			
				}
				//End - Lock

				return Ids;

			}
			catch(Exception excp)
			{
				throw excp;
			}
			finally
			{
				FobjCommon  = null;
				LobjCon = null;
			}
		}

		public DataSet LoadDlgData(DBActivity LobjCon,string TranType, ref string StatusMsg)
		{
			// Returns null without querying; the IDAL overload further down does the dialog load.
			return null;
		}

		#region LoadMethodWithReferencesAndLock

		public DataSet SaveXMLData(DBActivity LobjCon,int LiMethodID,string[] LsXmlData,ref string LsStatusMsg)
		{
			DataSet LobjDS = null; 

			try
			{
				FobjCommon.WriteLog("SaveXMLData()");
				LobjDS= new DataSet();
				LobjCon.CommandType = CommandType.StoredProcedure;					

				// Any LiMethodID other than 0 or 1 adds neither a procedure name nor parameters
				// before Execute runs.
				switch(LiMethodID)
				{
					case (int)MethodID.SaveData:
					{
						LobjCon.SpName = "backprocdb..glTranType"; 
						// SaveData needs at least four elements: data XML, lock XML,
						// transaction-log XML and user id.
						FobjCommon.AddParameters(ref LobjCon,"@xmlData",LsXmlData[0],SqlDbType.NText);
						FobjCommon.AddParameters(ref LobjCon,"@xmllock",LsXmlData[1],SqlDbType.NText);
						FobjCommon.AddParameters(ref LobjCon,"@xmltranslog",LsXmlData[2],SqlDbType.NText);
						FobjCommon.AddParameters(ref LobjCon,"@user_id",LsXmlData[3],SqlDbType.VarChar);
						FobjCommon.AddParameters(ref LobjCon,"@property_id",LobjCon.PropertyId,SqlDbType.VarChar);
						// The caller's LsStatusMsg is sent as the starting value of the @status
						// output.
						FobjCommon.AddParameters(ref LobjCon,"@status",LsStatusMsg,ParameterDirection.Output,SqlDbType.VarChar);
						FobjCommon.AddParameters(ref LobjCon,"@return_code","",ParameterDirection.Output,SqlDbType.VarChar);
						break;
					}
					case (int)MethodID.Copydata:
					{
						LobjCon.SpName = "backprocdb..glTranType_copy"; 
						// Copydata needs at least six elements: target property, source property,
						// creation date, creator, validate flag and overwrite flag; the target
						// property comes from the array, not from the connection.
						FobjCommon.AddParameters(ref LobjCon,"@property_id",LsXmlData[0],SqlDbType.Char);
						FobjCommon.AddParameters(ref LobjCon,"@from_property_id",LsXmlData[1],SqlDbType.Char);
						FobjCommon.AddParameters(ref LobjCon,"@date_created",LsXmlData[2],SqlDbType.Date);
						FobjCommon.AddParameters(ref LobjCon,"@created_by",LsXmlData[3],SqlDbType.Char);
						FobjCommon.AddParameters(ref LobjCon,"@validate",LsXmlData[4],SqlDbType.Char);
						FobjCommon.AddParameters(ref LobjCon,"@over_write",LsXmlData[5],SqlDbType.Char);
						FobjCommon.AddParameters(ref LobjCon,"@errorCode","",ParameterDirection.Output,SqlDbType.VarChar);
						break;
					}
				}
				FobjCommon.Execute(ref LobjCon,ref LobjDS);

				// For SaveData the message is replaced only when ReturnStatus is 1, and otherwise
				// the caller's value is kept; with @status OK and @return_code 0 the result is
				// OK|0.
				if (LiMethodID != (int)MethodID.Copydata)
				{
					if(LobjCon.ReturnStatus==1)
					{
						LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
                        LsStatusMsg = LsStatusMsg + FcDivider + LobjCon.OutputParameters[2].Value.ToString();
					}
				}
				else
				{
					// Copydata always takes the @errorCode output as the message, whatever the
					// return status.
					LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
				}

				// Passing null supplies no names for the tables other than the lock table.
				LobjDS=FobjCommon.ReNameLockTable(LobjDS,null);
			}
			catch (Exception LobjError)
			{
				FobjCommon.WriteLog("SaveXMLData()",LobjError.Source.ToString(),LobjError.Message.ToString());
				throw LobjError;
			}
			finally
			{
				LobjCon = null;
			}

			return LobjDS;
		}

		#endregion

		//--------------------------------------------------Load methods Ends----------------------------------------//

		
		//--------------------------------------------------Save methods Starts--------------------------------------//
		
		public bool SaveRecord(DBActivity LobjCon,DataSet ds,string SaveMode,ref string StatusMsg)
		{
			bool LbRetVal = false;

			string TmpTranType= "@xmlData";
			object TmpTransType = null;
				
			string TmpRecCount = "@rowcount";
			object TmpRecCount1 = null;

			try
			{
				FobjCommon.WriteLog("SaveRecord()");

				TmpTranType= "@xmlData";
				// Naming the table TranType makes GetXml write each row as a TranType element; ds
				// must hold at least one table, and only the first is counted.
				ds.Tables[0].TableName = "TranType";
				TmpTransType =ds.GetXml();

				TmpRecCount = "@rowcount";
				// An empty table is still sent, with a row count of 0.
				TmpRecCount1 = ds.Tables[0].Rows.Count;

				LsKeyValue = null;

				LobjCon.CommandType = CommandType.StoredProcedure;
				LobjCon.SpName = "backprocdb..glTranType";
				// The XML is bound as NText with size 100000, and the count as Int with size 30.
				LobjCon.Parameters.Add(ref TmpTranType,ref TmpTransType,ref LobjParamInput,ref LobjTextType, ref LiValueTextSize,ref LsKeyValue);
				LobjCon.Parameters.Add(ref TmpRecCount,ref TmpRecCount1,ref LobjParamInput,ref LobjIntType, ref LiValueSize30,ref LsKeyValue);

				LbRetVal = FobjCommon.Execute(ref LobjCon);				
				// StatusMsg changes only when Execute reports true, and then holds the code
				// error238; the same bool is returned.
				if (LbRetVal) StatusMsg = "error238"; 
			}
			catch(Exception excp)
			{
				throw excp;
			}
			finally
			{
				FobjCommon  = null;
				LobjCon = null;
			}

			return LbRetVal;
		}

		//--------------------------------------------------Save methods Ends---------------------------------------//


		//--------------------------------------------------Delete methods Starts--------------------------------------//
		
		public bool DeleteRecord(DBActivity LobjCon,string RecordId,ref string StatusMsg)
		{
			// Returns false without deleting anything.
			return false;
		}
		
		//--------------------------------------------------Delete methods Ends--------------------------------------//

		#region IDAL Members

		public DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg)
		{
			
			// Returns null; browse loading is done by the other LoadBrwData overload.
			return null;
		}

		
		public DataSet LoadDlgData(DBActivity LobjCon,ref object[] LobjParam,int LiMethodID,ref string LsErrorCode,ref string LsErrorMsg)
		{
			DataSet LobjDS = null;
			
			string[] LsTableNames = null;
			try
			{
				FobjCommon.WriteLog("LoadDlgData()");
				LobjDS = new DataSet();
				LobjCon.CommandType = CommandType.StoredProcedure;
				LobjCon.SpName = "backprocdb..get_GLTranType";

				// LobjParam must hold at least three elements: transaction type, add/update flag
				// and lock XML.
				FobjCommon.AddParameters(ref LobjCon,"@trans_type" ,LobjParam[0] ,SqlDbType.Char);  
				FobjCommon.AddParameters(ref LobjCon,"@add_update" ,LobjParam[1] ,SqlDbType.Char);  
				FobjCommon.AddParameters(ref LobjCon,"@xmllock" ,LobjParam[2] ,SqlDbType.NText);
				FobjCommon.AddParameters(ref LobjCon ,"@property_id" ,LobjCon.PropertyId ,SqlDbType.NVarChar );
				
				FobjCommon.Execute(ref LobjCon,ref LobjDS);
				// ReNameLockTable gives the first table other than the lock table the name
				// TransType.
				LsTableNames=new string[]{"TransType"};
				LobjDS=FobjCommon.ReNameLockTable(LobjDS,LsTableNames);	
			}
			catch(Exception LobjError)
			{
				FobjCommon.WriteLog("LoadDlgData()",LobjError.Source.ToString(),LobjError.Message.ToString());
				throw(LobjError);
			}
			finally
			{
				FobjCommon=null;
				LobjCon=null;
				LsTableNames=null;
			}
			return LobjDS;
		}

		
		#endregion

	}
}
