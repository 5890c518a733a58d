/*
 * Queries and posts general-ledger interface data through stored procedures on a DBActivity the
 * caller supplies, with clsCommonFunctions adding parameters, executing and logging. LoadBrwData
 * maps a MethodID to a query procedure and adds the property id to every call. It then returns the
 * return status and output values by replacing the caller's LobjParam array. SaveXMLData sends
 * every posting action to glPostInterface with the method id as @program_id and builds a
 * true/false status string. Both of these methods set FobjCommon to null when they finish, so each
 * instance serves one such call; the remaining members return null or false.
 */
using System;
using System.Data;
using BELVANO.WISHDB;
using BELVANO.WISHCommonFunction;

namespace BELVANO.GLDAL
{
	public class clsTransferTranToGL:IDAL
	{
		//object of clsCommonFunctions class
		private clsCommonFunctions FobjCommon;
		private string  FsPropertyID = "";
		/// <summary>
		/// Appended to GLDAL.DAL. to form the label passed to clsCommonFunctions.
		/// </summary>
		private string FsForm = "clsTransferTranToGL.cs";

		private enum MethodID			
		{
			TransType =1,
			TransDtl = 2,
			CheckRates = 3,
			CheckDrCr = 4,
			SaveData = 5,
			InterfaceDtls = 6,
			InsertInterface = 7,
			GetPeriodDt = 8,
			StInterfaceDtls = 9,
			InsertStInterface = 10,
			TransferInterface = 11,
			TransDtl_WithPageValue=12
		}

		public clsTransferTranToGL(object[] LobjLogParam)
		{
			FobjCommon = new clsCommonFunctions(LobjLogParam,"GLDAL.DAL." + FsForm);
		}

		public DataSet LoadBrwData(DBActivity LobjCon,ref object[] LobjParam,int LiMethodID,ref string LsErrorCode,ref string LsErrorMsg)
		{
			DataSet LdsDataSet=null;
			string[] LsTableNames = null;
			
			try
			{
				FobjCommon.WriteLog("LoadBrwData()");
				LdsDataSet = new DataSet();

				FsPropertyID = LobjCon.PropertyId;
				LobjCon.CommandType = CommandType.StoredProcedure;
				// Values without a case here, such as 5, 7, 10 or 11, set no procedure name in
				// this method and add only @property_id.
				switch(LiMethodID)
				{
					case (int)MethodID.TransType:
					{
						LobjCon.SpName = "backprocdb..glifq_02";
						FobjCommon.AddParameters(ref LobjCon,"@source_id",FobjCommon.ToString(LobjParam[0]),SqlDbType.NVarChar);
						FobjCommon.AddParameters(ref LobjCon,"@trans_date",FobjCommon.ToString(LobjParam[1]),SqlDbType.DateTime);
						// Output parameters are seeded from the caller's LobjParam; here
						// @trans_type starts with the value in element 2.
						FobjCommon.AddParameters(ref LobjCon,"@trans_type",FobjCommon.ToString(LobjParam[2]),ParameterDirection.Output,SqlDbType.NVarChar);

						break;
					}
					case (int)MethodID.TransDtl_WithPageValue:
					{
						LobjCon.SpName = "backprocdb..get_PostInterface";
						FobjCommon.AddParameters(ref LobjCon,"@start_date",FobjCommon.ToDateFormat(LobjParam[0]),SqlDbType.DateTime);
						FobjCommon.AddParameters(ref LobjCon,"@source_id",FobjCommon.ToString(LobjParam[1]),SqlDbType.NVarChar);
						// ReNameLockTable gives the result tables other than the lock table these
						// names in order.
						LsTableNames = new string[]{"details","secondary_control","permission"};
						break;
					}
					case (int)MethodID.TransDtl:
					{
						LobjCon.SpName = "backprocdb..glifq_07";
						FobjCommon.AddParameters(ref LobjCon,"@start_date",FobjCommon.ToDateFormat(LobjParam[0]),SqlDbType.DateTime);
						FobjCommon.AddParameters(ref LobjCon,"@source_id",FobjCommon.ToString(LobjParam[1]),SqlDbType.NVarChar);
						break;
					}
					case (int)MethodID.CheckRates:
					{
						LobjCon.SpName = "backprocdb..gl33q_02";
						FobjCommon.AddParameters(ref LobjCon,"@end_date",FobjCommon.ToDateFormat(LobjParam[0]),SqlDbType.DateTime);
						FobjCommon.AddParameters(ref LobjCon,"@start_date",FobjCommon.ToString(LobjParam[1]),ParameterDirection.Output,SqlDbType.DateTime);
	
						break;
					}
					case (int)MethodID.CheckDrCr:
					{
						LobjCon.SpName = "backprocdb..glifq_09";
						FobjCommon.AddParameters(ref LobjCon,"@trans_date",FobjCommon.ToDateFormat(LobjParam[0]),SqlDbType.DateTime);
						FobjCommon.AddParameters(ref LobjCon,"@source_id",FobjCommon.ToString(LobjParam[1]),ParameterDirection.Output,SqlDbType.NVarChar);

						break;
					}

					case (int)MethodID.GetPeriodDt:
						LobjCon.SpName = "backprocdb..gl21q_00";
						FobjCommon.AddParameters(ref LobjCon,"@trans_date",FobjCommon.ToDateFormat(LobjParam[0]),SqlDbType.DateTime);
						// Both period dates are seeded from element 1 and both numbers from
						// element 2; after Execute the four outputs come back in LobjParam[1] to
						// [4] as strings.
						FobjCommon.AddParameters(ref LobjCon,"@period_start_date",FobjCommon.ToString(LobjParam[1]),ParameterDirection.Output,SqlDbType.DateTime);
						FobjCommon.AddParameters(ref LobjCon,"@period_end_date",FobjCommon.ToString(LobjParam[1]),ParameterDirection.Output,SqlDbType.DateTime);
						FobjCommon.AddParameters(ref LobjCon,"@year_no",FobjCommon.ToString(LobjParam[2]),ParameterDirection.Output,SqlDbType.Int);
						FobjCommon.AddParameters(ref LobjCon,"@period_no",FobjCommon.ToString(LobjParam[2]),ParameterDirection.Output,SqlDbType.Int);
						break;

					case (int)MethodID.StInterfaceDtls:
						LobjCon.SpName = "sprocdb..if02w_00";
						FobjCommon.AddParameters(ref LobjCon,"@start_date",FobjCommon.ToDateFormat(LobjParam[0]),SqlDbType.DateTime);
						FobjCommon.AddParameters(ref LobjCon,"@end_date",FobjCommon.ToString(LobjParam[1]),SqlDbType.DateTime);
						break;

					case (int)MethodID.InterfaceDtls:
					{
						// LobjParam[0] is a module code that picks the procedure; a code not
						// listed leaves SpName unchanged by this method.
						switch(FobjCommon.ToString(LobjParam[0]))
						{
							case "FO":
								LobjCon.SpName = "backprocdb..foifq_01_w";
								break;
							case "AR":
								LobjCon.SpName = "sprocdb..arifq_01";
								break;
							case "AP":
								LobjCon.SpName = "backprocdb..apifq_01";
								break;
							case "IV":
								LobjCon.SpName = "backprocdb..ivifq_01_w";
								break;
							case "RJ":
								LobjCon.SpName = "backprocdb..rjifq_01";
								break;
							case "GC":
								LobjCon.SpName = "backprocdb..gcifq_00";
								break;
							case "FB":
								LobjCon.SpName = "backprocdb..fbifq_01";
								break;
							case "FA":
								LobjCon.SpName = "backprocdb..faifq_00";
								break;
							case "PA":
								LobjCon.SpName = "backprocdb..paifq_00";
								break;

						}
						// Every code other than RJ also sends @delete_ind from LobjParam[2], and
						// all of them send @till_date from LobjParam[1].
						if(FobjCommon.ToString(LobjParam[0])!="RJ")
						{
							FobjCommon.AddParameters(ref LobjCon,"@delete_ind",FobjCommon.ToString(LobjParam[2]),SqlDbType.NVarChar);
					
						}
						FobjCommon.AddParameters(ref LobjCon,"@till_date",FobjCommon.ToDateFormat(LobjParam[1]),SqlDbType.DateTime);
						break;
					}

		

				}
		
				FobjCommon.AddParameters(ref LobjCon ,"@property_id",FsPropertyID ,SqlDbType.NVarChar);

				FobjCommon.Execute(ref LobjCon,ref LdsDataSet);

				// The caller's array is replaced, not updated: element 0 is ReturnStatus, and
				// elements 1 to Count are the output values as strings. For GetPeriodDt, with four
				// outputs, the new array has five elements.
				LobjParam=new object[LobjCon.OutputParameters.Count + 1];
				LobjParam[0] = LobjCon.ReturnStatus;
		
				for(int i=1; i<= LobjCon.OutputParameters.Count;i++)
				{										
					LobjParam[i]=LobjCon.OutputParameters[i].Value.ToString();
				}

				// Only TransDtl_WithPageValue supplies names; the other methods pass null.
				LdsDataSet = FobjCommon.ReNameLockTable(LdsDataSet,LsTableNames);

				return LdsDataSet;

			}
			catch (Exception LobjError)
			{
				FobjCommon.WriteLog("LoadBrwData()",LobjError.Source.ToString(),LobjError.Message.ToString());
				throw LobjError;
				
			}
			finally
			{
				LobjCon = null;
				FobjCommon = null;
				LsTableNames=null;
				
				
			}
		}
		public bool SaveXMLData(DBActivity LobjCon,int LiMethodID,string LsXmlData,int LiRowCount,string LsMode,ref string LsStatusMsg)
		{
			// Returns false without saving; the string-array overload below does the posting.
			return false;
		}

		/// <summary>
		/// Posts to glPostInterface. For TransferInterface, LsXmlData[0..6] hold date, source,
		/// user, business date, type, daily-accum flag and source name. Otherwise [0] is the row
		/// count and [1] the XML, [2..4] are read only for InsertInterface, and [5..7] are user,
		/// source name and business date. In both layouts two more elements, when given, are the
		/// lock XML and the lock-removal XML.
		/// </summary>
		public DataSet SaveXMLData(DBActivity LobjCon,int LiMethodID,string[] LsXmlData,ref string LsStatusMsg)
		{
			DataSet LdsData = null;

			
			try
			{
				FobjCommon.WriteLog("SaveXMLData()");
				LdsData= new DataSet();
				LobjCon.CommandType = CommandType.StoredProcedure;
				LobjCon.SpName = "backprocdb..glPostInterface";
				// Each layout starts with @program_id holding LiMethodID, so TransferInterface
				// sends 11 and InsertInterface sends 7.
				FobjCommon.AddParameters(ref LobjCon,"@program_id",Convert.ToString(LiMethodID),SqlDbType.Int);						
				
				if(LiMethodID==(int)MethodID.TransferInterface)
				{
					FobjCommon.AddParameters(ref LobjCon,"@trans_date",LsXmlData[0],SqlDbType.DateTime);
					FobjCommon.AddParameters(ref LobjCon, "@source_id", LsXmlData[1], SqlDbType.VarChar);
					FobjCommon.AddParameters(ref LobjCon, "@user_id", LsXmlData[2], SqlDbType.VarChar);
					FobjCommon.AddParameters(ref LobjCon, "@date_business", LsXmlData[3], SqlDbType.DateTime);
					
					FobjCommon.AddParameters(ref LobjCon,"@trans_type",LsXmlData[4],SqlDbType.VarChar);
					FobjCommon.AddParameters(ref LobjCon,"@daily_accum",LsXmlData[5],SqlDbType.VarChar);
					FobjCommon.AddParameters(ref LobjCon,"@source_name",LsXmlData[6],SqlDbType.NVarChar);
				}

				else
				{
					// The non-transfer layout needs at least eight elements, since index 7 is read
					// even when indexes 2 to 4 are skipped.
					FobjCommon.AddParameters(ref LobjCon,"@rowcount", LsXmlData[0],SqlDbType.Int);
					FobjCommon.AddParameters(ref LobjCon,"@xmldata",LsXmlData[1],SqlDbType.NText);
					
					if(LiMethodID==(int)MethodID.InsertInterface)
					{
						FobjCommon.AddParameters(ref LobjCon,"@trans_date",LsXmlData[2],SqlDbType.DateTime);
						FobjCommon.AddParameters(ref LobjCon,"@source_id",LsXmlData[3],SqlDbType.NVarChar);
						FobjCommon.AddParameters(ref LobjCon,"@trans_type",LsXmlData[4],SqlDbType.NVarChar);
						
					}
					FobjCommon.AddParameters(ref LobjCon,"@user_id",LsXmlData[5],SqlDbType.VarChar);
					FobjCommon.AddParameters(ref LobjCon,"@source_name",LsXmlData[6],SqlDbType.NVarChar);
					FobjCommon.AddParameters(ref LobjCon, "@date_business", LsXmlData[7], SqlDbType.DateTime);
				}
				
				FobjCommon.AddParameters(ref LobjCon,"@property_id",LobjCon.PropertyId,SqlDbType.NVarChar);
				// The caller's LsStatusMsg is the starting value of @error_status, the only output
				// this method adds.
				FobjCommon.AddParameters(ref LobjCon,"@error_status",LsStatusMsg,ParameterDirection.Output ,SqlDbType.VarChar);
				// Read from the end of the array so that both layouts put their lock XML in the
				// same relative place. An array of only the layout's own elements (seven for the
				// transfer, eight otherwise) holds no lock XML and sends none.
				if (LsXmlData.Length >= ((LiMethodID==(int)MethodID.TransferInterface) ? 7 : 8) + 2)
				{
					FobjCommon.AddParameters(ref LobjCon,"@xmllock",LsXmlData[LsXmlData.Length-2],SqlDbType.NText);
					FobjCommon.AddParameters(ref LobjCon,"@xmllock_remove",LsXmlData[LsXmlData.Length-1],SqlDbType.NText);
				}
		
				FobjCommon.Execute(ref LobjCon, ref LdsData);
				// ReturnStatus 0 gives true and any other value gives false; the @error_status
				// value is then appended, so a return of 0 with an empty status yields true|.
				if (LobjCon.ReturnStatus == 0) 
					LsStatusMsg = "true";
				else
					LsStatusMsg = "false";
				if (LobjCon.OutputParameters.Count > 0)
				{
					LsStatusMsg = LsStatusMsg+"|"+LobjCon.OutputParameters[1].Value.ToString();
				}
				LdsData=FobjCommon.ReNameLockTable(LdsData,null);
				
			}
			catch(Exception LobjError)
			{
				// Only this exact message text becomes status false, with no logging or rethrow;
				// the method then returns whatever LdsData holds, without lock-table renaming.
				if(LobjError.Message =="Error number 2044 is invalid. The number must be from 13000 through 2147483647")
				{
					LsStatusMsg="false";
				}
				else							
				{
					FobjCommon.WriteLog("SaveXMLData()",LobjError.Source.ToString(),LobjError.Message.ToString());
					throw LobjError;
				}
			}
			finally
			{
				LobjCon = null;
				FobjCommon  = null;
			}

			return LdsData;
		}

		public bool DeleteRecord(DBActivity LobjCon,string RecordId,ref string StatusMsg)
		{
			// Returns false without deleting anything.
			return false;
		}

		public DataSet LoadDlgData(DBActivity LobjCon,ref object[] LobjParam,int LiMethodID,ref string LsErrorCode,ref string LsErrorMsg)
		{
			// Returns null without querying.
			return null;
		}
	}
}
