/*
 * Loads and saves a property's general ledger contra accounts through two stored procedures,
 * sending XML payloads along with the property id read from the shared clsCommonFunctions helper's
 * log parameters. LoadDlgData returns a single table renamed ContraAccount. SaveXMLData sends the
 * data, lock and transaction-log XML with the user id and reports the error code only on failure.
 * LoadDlgData clears the helper when it finishes, so it must be the last call made on an instance.
 */
using System;
using System.Data;
using BELVANO;
using BELVANO.WISHCommonFunction;
using BELVANO.GLDAL;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
	public class clsContraAccount:IDAL
	{
		clsCommonFunctions FobjCommon;
		string FsPropertyID;
		char FcDivider ='|';
		public clsContraAccount(object[] LobjLogParam)  
		{
			FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsContraAccount.cs");
		}

		/// <summary>
		/// Returns null without any database work.
		/// </summary>
		public DataSet LoadBrwData(DBActivity LobjCon,ref object[] LobjParam, int LiMethodID,ref string LsErrorCode,ref string LsErrorMsg)
		{
			return null;		
		
		}
		public DataSet LoadDlgData(DBActivity LobjCon,ref object[] LobjParam, int LiMethodID,ref string LsErrorCode,ref string LsErrorMsg)
		{
			// <summary> 
			// To load details from DB.
			// </summary>
			// <param name="LObjCon">The input object of class DBActivity</param>
			// <param name="LobjParam">Array of parameters</param>
			// <param name="LsErrorCode">Reference string for error code</param>
			// <param name="LsErrorMsg">Reference string for error message</param>
			// <returns></returns>
			DataSet LdsOutput = new DataSet();
			string[] arrTables=null;
			try
			{
				FobjCommon.WriteLog("LoadDlgData()");
				FsPropertyID= FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
				LobjCon.CommandType = CommandType.StoredProcedure ;
				LobjCon.SpName = "backprocdb..get_GLContraAccount";
				// LobjParam[0] is the only caller value used; the property id is sent as Char.
				FobjCommon.AddParameters(ref LobjCon,"@xmllock", LobjParam[0] ,SqlDbType.NText );
				FobjCommon.AddParameters(ref LobjCon,"@property_id", FsPropertyID ,SqlDbType.Char );
				FobjCommon.Execute(ref LobjCon,ref LdsOutput);
				arrTables=new string[]{"ContraAccount"};
				LdsOutput = FobjCommon.ReNameLockTable(LdsOutput,arrTables);
			}
			catch (Exception e)
			{	
				FobjCommon.WriteLog("LoadDlgData()",e.Source.ToString(),e.Message.ToString());
				throw e;
			}
			finally
			{
				// After this the instance can no longer log or run SaveXMLData, which both go
				// through the helper.
				FobjCommon = null;
				LobjCon = null;
				arrTables = null;
			}
			return LdsOutput;
		}

		public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
		{
			// <summary> 
			// To save the contra accounts.
			// </summary>
			// <param name="LobjCon">The input object of class DBActivity</param>
			// <param name="LsXmlData">Input string xml data. </param>
			// <returns></returns>
			DataSet LdsOutput =new DataSet();
			try
			{								
				FobjCommon.WriteLog("SaveXMLData()");
				FsPropertyID= FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
				LobjCon.CommandType = CommandType.StoredProcedure ;
				LobjCon.SpName = "backprocdb..GLContraAccount";
				// LsXmlData must hold four entries: 0 data XML, 1 lock XML, 2 transaction-log XML,
				// 3 user id.
				FobjCommon.AddParameters(ref LobjCon,"@xmlData", LsXmlData[0],SqlDbType.NText );
				FobjCommon.AddParameters(ref LobjCon,"@xmllock", LsXmlData[1] ,SqlDbType.NText );
				FobjCommon.AddParameters(ref LobjCon,"@xmltranslog", LsXmlData[2] ,SqlDbType.NText );
				FobjCommon.AddParameters(ref LobjCon,"@user_id", LsXmlData[3],SqlDbType.VarChar );
				FobjCommon.AddParameters(ref LobjCon,"@property_id",FsPropertyID,SqlDbType.Char);
				FobjCommon.AddParameters(ref LobjCon,"@errorCode","", ParameterDirection.Output, SqlDbType.VarChar);
				FobjCommon.Execute(ref LobjCon,ref LdsOutput);
				// Only return status 1 sets LsStatusMsg, to the bare error code with no true/false
				// prefix; otherwise it keeps the caller's value.
				if(LobjCon.ReturnStatus == 1)
				{
					LsStatusMsg = LobjCon.OutputParameters[1].Value.ToString();
				}
				// Null is passed for the table names, so no names are supplied for renaming.
				LdsOutput = FobjCommon.ReNameLockTable(LdsOutput, null);
			}
			catch (Exception e)
			{	
				FobjCommon.WriteLog("SaveXMLData()",e.Source.ToString(),e.Message.ToString());
				throw e;
			}
			finally
			{
				LobjCon=null;
			}
			return LdsOutput;
		}
		/// <summary>
		/// Returns false without deleting anything.
		/// </summary>
		public bool DeleteRecord(DBActivity LobjCon,string RecordId,ref string LsStatusMsg)
		{
			return false;
		}		

	}
}
