using System;
using System.Data;
using BELVANO.WISHCommonFunction;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
	/// <summary>
	/// Common data access functions of the general ledger.
	/// </summary>
	public class clsCommon
	{
		#region"Commom"
		clsCommonFunctions FobjCommon;
		string lsPropertyId;
		enum Type
		{
			TransDate			 = 0,
			BusinessDate		 = 1
		}
		enum ReturnStatus
		{
			SUCCEED		=0,
			FAIL		=-1
		}
		string FsPropertyID ="";
		public clsCommon(object[] LobjLogParam)
		{
			FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsCommon.cs");	
		}

		public bool Oui_GetSecondaryControl(DBActivity LobjCon,string LsControlCode,ref string LsValue,ref long LlValue,ref Int32 LiSPStatus)
		{
			// <summary> 
			// To load the value of a secondary control from DB.
			// </summary>
			// <param name="LobjCon">The input object of class DBActivity</param>
			// <returns></returns>
			DataSet DataSetResult=null;
			try
			{
				// Returns false without touching the database if the common functions object has
				// been cleared.
				if(FobjCommon == null)
					return false;
				FobjCommon.WriteLog("Oui_GetSecondaryControl()");
				FsPropertyID= FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
				DataSetResult=new DataSet();
				LobjCon.CommandType = CommandType.StoredProcedure;
				LobjCon.SpName = "sprocdb..gb01q_00";
				FobjCommon.AddParameters(ref LobjCon,"@control_code", LsControlCode ,SqlDbType.VarChar);
				FobjCommon.AddParameters(ref LobjCon,"@property_id",FsPropertyID,SqlDbType.VarChar);
				if(!FobjCommon.Execute(ref LobjCon, ref  DataSetResult))	
				{
					// On a failed execution the procedure's return status is handed back through
					// LiSPStatus.
					LiSPStatus = LobjCon.ReturnStatus;
					return false;
				}
				if(DataSetResult.Tables != null)
				{
					if(DataSetResult.Tables.Count > 0)
					{
						// Only the first row of the first table is read; with no row the control
						// is not found.
						if(DataSetResult.Tables[0].Rows.Count == 0)
							return false;
						LsValue=FobjCommon.ToString(DataSetResult.Tables[0].Rows[0]["control_value_char"]);
						LlValue=Convert.ToInt64(FobjCommon.ToNumber(DataSetResult.Tables[0].Rows[0]["control_value_int"]));
					}
				}
				return true;
			}
			catch (Exception e)
			{
				FobjCommon.WriteLog("Oui_GetSecondaryControl()",e.Source.ToString(),e.Message.ToString());
				throw e;
			}
			finally
			{
				DataSetResult = null;
			}
		}
  		public bool Validate(DBActivity LobjCon, int LiMethodID,object[] LarrayWishParam, 
			ref object[] LarrayOutput,ref string LsStatusMsg)
		{
			// <summary> 
			// To get the control year and current year for a transaction date.
			// </summary>
			// <param name="LObjCon">The input object of class DBActivity</param>
			// <param name="LiMethodId">Input the LiMethodID.</param>
			// <param name="LarrayWishParam">Input array contains the wish client values to be supplied
			// to the corresponding stored procedure</param>
			// <param name="LarrayOutput">Reference array for output after SP execution</param>
			// <returns></returns>
			DataSet LdsOutput = null;
			try
			{
				FobjCommon.WriteLog("Validate()");
				// A null or blank property id is sent as an empty string.
				if (LobjCon.PropertyId == null)
					lsPropertyId = "";
				else if (LobjCon.PropertyId.Trim() == "")
					lsPropertyId = "";
				else
					lsPropertyId = LobjCon.PropertyId;
				LobjCon.CommandType = CommandType.StoredProcedure;
				// Only the transaction-date method binds a procedure; for any other id the command
				// runs with whatever procedure name the connection already holds.
				switch(LiMethodID) 
				{
					case (int) Type.TransDate :	
						LobjCon.SpName =  "backprocdb..gl20q_02";			
						FobjCommon.AddParameters( ref  LobjCon,"@trans_date",FobjCommon.ToString(LarrayWishParam[0]), SqlDbType.DateTime );
						FobjCommon.AddParameters( ref  LobjCon,"@ws_cont_year",FobjCommon.ToString(LarrayWishParam[1]),ParameterDirection.Output, SqlDbType.NVarChar );
						FobjCommon.AddParameters( ref  LobjCon,"@ws_cur_year",FobjCommon.ToNumber(LarrayWishParam[2]),ParameterDirection.Output, SqlDbType.Int );
						FobjCommon.AddParameters( ref LobjCon, "@property_id", lsPropertyId, SqlDbType.NVarChar );
						break;
					default :
						break;
				}
				
				// Slot 0 carries the status and slots 1 to n carry the output parameters as
				// strings, so with two outputs the array holds three entries, for example { 0,
				// "2023", "2024" }.
				LarrayOutput = new object[LobjCon.OutputParameters.Count + 1];
				if(!FobjCommon.Execute(ref LobjCon,ref LdsOutput))
				{
					LarrayOutput[0] = LobjCon.ReturnStatus;
				}
				else
				{
					// A successful call always reports 0, not the procedure's own return status.
					LarrayOutput[0] = (int)ReturnStatus.SUCCEED;
				}
				for(int i = 1;i <= LobjCon.OutputParameters.Count;i ++)
				{
					LarrayOutput[i] =LobjCon.OutputParameters[i].Value.ToString();
				}
				return true;
			}
			catch (Exception e)
			{	
				throw e;
			}
			finally
			{ 
				if (LdsOutput != null)
					LdsOutput.Dispose();
			}
		}
		public bool BusinessDate(DBActivity LobjCon,
								ref object[] LarrayOutput,
								ref DataSet LdsOutput, 
								ref string LsStatusMsg)
		{
			// <summary> 
			// To get the business date.
			// </summary>
			// <param name="LObjCon">The input object of class DBActivity</param>
			// <param name="LarrayOutput">Reference array for output after SP execution</param>
			// <returns></returns>
			try
			{
				FobjCommon.WriteLog("BusinessDate()");
				if (LobjCon.PropertyId == null)
					lsPropertyId = "";
				else if (LobjCon.PropertyId.Trim() == "")
					lsPropertyId = "";
				else
					lsPropertyId = LobjCon.PropertyId;
				// The command type is not set here, so the one already on the connection is used.
				LobjCon.SpName =  "sprocdb..gb08q_00";			
				FobjCommon.AddParameters( ref  LobjCon,"@property_id",lsPropertyId, SqlDbType.NVarChar );
				FobjCommon.Execute(ref LobjCon,ref LdsOutput);
				LarrayOutput = new object[LobjCon.OutputParameters.Count + 1];
				// Unlike Validate, the raw return status is passed on whether or not execution
				// succeeded.
				LarrayOutput[0] = LobjCon.ReturnStatus;
				
				for(int i = 1;i <= LobjCon.OutputParameters.Count;i ++)
				{
					LarrayOutput[i] =LobjCon.OutputParameters[i].Value.ToString();
				}
				return true;
			}
			catch (Exception e)
			{	
				throw e;
			}
			finally
			{ 
			}
		}
		#endregion
	}
}
