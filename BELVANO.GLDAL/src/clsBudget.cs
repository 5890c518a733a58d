/*
 * Provides the general ledger budget data access behind the IDAL interface: it saves one account's
 * budget for a year, loads paged budget grids, Excel download and validation data, graph data and
 * a single account's budget, each through one stored procedure in backprocdb. Most methods take
 * the property id from the log parameters held by the shared clsCommonFunctions helper;
 * LoadBrowserData takes it from the connection instead. Each method binds caller values by array
 * position, executes, and for grid loads renames the result tables. Every working method clears
 * that helper in its finally block, so a clsBudget instance serves one database call and a new one
 * is needed per call.
 */
using System;
using System.Data;
using BELVANO;
using BELVANO.WISHCommonFunction;
using BELVANO.GLDAL;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
	public class clsBudget:IDAL
	{
		// <summary>
		// The class name is clsBudget which overrides the IDAL interface ,that is
		// used to handles all the data access layer functionality.
		// </summary>
		private clsCommonFunctions FobjCommon;
		/// <summary>
		/// These fields hold LoadBrowserData's search values between its parsing and binding steps
		/// and are overwritten on each call.
		/// </summary>
		private object LobjYearNo = null;
		private object LobjAccount = null;
		private object LobjDefYear = null;
		private object LobjWsShowBy = null;
		private object LobjProperTy = null;
		private object LobjXmlText =null;
		private object LobjRowCount = null;
		private object LobjRetVal = 0;
		string FsPropertyID ="";
		object LobjBudgetNo = null;
		object Lobjbudget_type =null;
		
		/// <summary>
		/// Separates the true/false flag or error code from the value that follows in the status
		/// strings built below.
		/// </summary>
		char FcDivider ='|';
		public clsBudget(object[] LobjLogParam)  
		{
			// Builds the shared helper from the caller's log parameters; every data method depends
			// on it for logging, parameter binding, execution and the property id.
			FobjCommon = new clsCommonFunctions(LobjLogParam, "GLDAL.DAL.clsBudget.cs");
		}

		/// <summary>
		/// Returns false without any database work; budget saving goes through SaveXMLData instead.
		/// </summary>
		public bool SaveRecord(DBActivity con,DataSet ds,string SaveMode,ref string StatusMsg)
		{//Overrided function of IDAL interface which used ti save the record 
			return false;
		}

		public DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg)
		{
			// <summary> 
			// To save the budget of an account.
			// </summary>
			// <param name="LobjCon">The input object of class DBActivity</param>
			// <param name="LsXmlData">Input string xml data. </param>
			// <returns></returns>
			DataSet LdsOutput = null;
			try
			{		
				FobjCommon.WriteLog("SaveRecord()");
				FsPropertyID= FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
						
				LobjCon.CommandType = CommandType.StoredProcedure ;
				LobjCon.SpName = "backprocdb..glBudgetSave";
				// LsXmlData must hold seven entries, read by position: 0 budget XML, 1
				// transaction-log XML, 2 account id, 3 year number, 4 budget number, 5 budget
				// type, 6 user id.
				FobjCommon.AddParameters(ref LobjCon,"@xmlText", LsXmlData[0],SqlDbType.NText );
				FobjCommon.AddParameters(ref LobjCon,"@propertyId",FsPropertyID,SqlDbType.NVarChar);
				FobjCommon.AddParameters(ref LobjCon,"@xmltranslog", LsXmlData[1] ,SqlDbType.NText );
				FobjCommon.AddParameters(ref LobjCon,"@Account_id",LsXmlData[2],SqlDbType.NVarChar);
				FobjCommon.AddParameters(ref LobjCon,"@YearNo",LsXmlData[3],SqlDbType.Int);
				// @errorCode is the only output parameter added here, and it is read back below as
				// OutputParameters[1].
				FobjCommon.AddParameters(ref LobjCon,"@errorCode","", ParameterDirection.Output, SqlDbType.NVarChar);
				FobjCommon.AddParameters(ref LobjCon,"@budget_no",LsXmlData[4],SqlDbType.Int);
				FobjCommon.AddParameters(ref LobjCon,"@budget_type",LsXmlData[5],SqlDbType.NVarChar);
				FobjCommon.AddParameters(ref LobjCon,"@user_id",LsXmlData[6],SqlDbType.NVarChar);
				FobjCommon.Execute(ref LobjCon,ref LdsOutput);
				
				// Return status 1 marks failure, so an error code E01 yields "false|E01"; any
				// other status yields "true|" followed by the output value. The DataSet is
				// returned as the procedure produced it, with no table renaming.
				if(LobjCon.ReturnStatus == 1)
				{
					LsStatusMsg = "false" + FcDivider + LobjCon.OutputParameters[1].Value.ToString();}
				else
				{
					LsStatusMsg = "true" + FcDivider + LobjCon.OutputParameters[1].Value.ToString();}
				
			}
			catch (Exception e)
			{	
				FobjCommon.WriteLog("SaveXMLData()",e.Source.ToString(),e.Message.ToString());
				throw e;
			}
			finally
			{
				// Runs on every exit path, after a successful return value is set as well as after
				// a rethrow, and ends this instance's use.
				FobjCommon = null;
			}
			return LdsOutput;
		}
		
		/// <summary>
		/// Reports success without deleting anything.
		/// </summary>
		public bool DeleteRecord(DBActivity con,string StatCode,ref string StatusMsg)
		{//Overrided function of IDAL interface which used ti Delete the record 
			return true;
		}
		
		/// <summary>
		/// Both of these overloads return null and leave StatusMsg as the caller passed it.
		/// </summary>
		public DataSet LoadDlgData(DBActivity con,string StatCode,ref string StatusMsg)
		{//Overrided function of IDAL interface which used ti load the record 
			return null;
 		}

		public DataSet LoadBrwData(DBActivity con,ref string StatusMsg)
		{//Overrided function of IDAL interface which used ti loadBrw the record 
			return null;
 		}
		
		public DataSet LoadBrwData(DBActivity LobjCon,ref object[] LobjParam, int LiMethodID,ref string LsErrorCode,ref string LsErrorMsg)
        {
			
			// <summary> 
			// To load details from DB.
			// </summary>
			// <param name="LObjCon">The input object of class DBActivity</param>
			// <param name="LobjParam">Array of parameters</param>
			// <param name="LsErrorCode">Reference string for error code</param>
			// <param name="LsErrorMsg">Reference string for error message</param>
			// <returns></returns>
			DataSet LdsOutput = null;
			string [] arrTables=null;
			int iCount=0;
            try
            {
				FobjCommon.WriteLog("LoadBrowserData()");
				FsPropertyID= FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();

				LobjCon.CommandType = CommandType.StoredProcedure ;
				// Ids 0 to 3 share one paged load procedure and differ only in how the result
				// tables are named; 4 fetches accounts for an Excel download and 5 validates
				// uploaded Excel XML. Any other id runs nothing and returns null.
				switch(LiMethodID)
							
				{

					case 0:
					case 1:
					case 2:
					case 3:	
									

						LobjCon.SpName="backprocdb..gl08_LoadGLBudget";
								// LobjParam needs at least 21 entries (0 to 20) here; entries 6
								// and 9 to 16 are bound only when their text is non-empty,
								// otherwise the parameter is left out of the call.
								FobjCommon.AddParameters(ref LobjCon,"@PageIndex",LobjParam[0],SqlDbType.Int);
								FobjCommon.AddParameters(ref LobjCon,"@PageSize",LobjParam[1], SqlDbType.Int);
								FobjCommon.AddParameters(ref LobjCon,"@ConditionField",LobjParam[2],SqlDbType.NVarChar);
								FobjCommon.AddParameters(ref LobjCon,"@PageCondition",LobjParam[3],SqlDbType.NVarChar);
								FobjCommon.AddParameters(ref LobjCon,"@SortCondition",LobjParam[4],SqlDbType.NVarChar);
								FobjCommon.AddParameters(ref LobjCon,"@SortOrder",LobjParam[5],SqlDbType.NVarChar);					
								if(LobjParam[6].ToString()!="")
									FobjCommon.AddParameters(ref LobjCon,"@gl_account_code",LobjParam[6],SqlDbType.NVarChar);
								FobjCommon.AddParameters(ref LobjCon,"@property_id", FsPropertyID,SqlDbType.NVarChar);
								FobjCommon.AddParameters(ref LobjCon,"@year_no",LobjParam[7],SqlDbType.Int);
								// @MethodId comes from LobjParam[8], separately from LiMethodID,
								// which here only picks the branch and the table names.
								FobjCommon.AddParameters(ref LobjCon,"@MethodId",LobjParam[8],SqlDbType.Int);								
								if(LobjParam[9].ToString()!="")
									FobjCommon.AddParameters(ref LobjCon,"@res_dr",LobjParam[9],SqlDbType.NVarChar);
								if(LobjParam[10].ToString()!="")
									FobjCommon.AddParameters(ref LobjCon,"@res_cr ",LobjParam[10],SqlDbType.NVarChar);
								if(LobjParam[11].ToString()!="")
									FobjCommon.AddParameters(ref LobjCon,"@user_id",LobjParam[11],SqlDbType.NVarChar);
								if(LobjParam[12].ToString()!="")
									FobjCommon.AddParameters(ref LobjCon,"@db_id",LobjParam[12],SqlDbType.TinyInt);
								if(LobjParam[13].ToString()!="")
									FobjCommon.AddParameters(ref LobjCon,"@table_id",LobjParam[13],SqlDbType.NVarChar);
								if(LobjParam[14].ToString()!="")
									FobjCommon.AddParameters(ref LobjCon,"@lock_type",LobjParam[14],SqlDbType.NVarChar);
								if(LobjParam[15].ToString()!="")
									FobjCommon.AddParameters(ref LobjCon,"@module_id",LobjParam[15],SqlDbType.NVarChar);
								if(LobjParam[16].ToString()!="")
									FobjCommon.AddParameters(ref LobjCon,"@xmllock",LobjParam[16],SqlDbType.NText);
								FobjCommon.AddParameters(ref LobjCon,"@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
								FobjCommon.AddParameters(ref LobjCon,"@vo_product",LobjParam[17],SqlDbType.NVarChar);
								FobjCommon.AddParameters(ref LobjCon,"@vo_form",LobjParam[18],SqlDbType.NVarChar);
								FobjCommon.AddParameters(ref LobjCon,"@budget_no",LobjParam[19],SqlDbType.Int);
								FobjCommon.AddParameters(ref LobjCon,"@budget_type",LobjParam[20],SqlDbType.NVarChar);

								FobjCommon.Execute(ref LobjCon,ref LdsOutput);				
								// The error code is handed back whatever the return status;
								// LsErrorMsg is never set by this method.
								LsErrorCode= LobjCon.OutputParameters[1].Value.ToString();
				
								// Ids 1 and 3 name seven result tables and id 2 names six; for id
								// 0 arrTables stays null when it is passed to ReNameLockTable.
								if(LiMethodID==1 || LiMethodID==3)
								{
									arrTables=new string[]{"GLPeriods","GLAccounts","GLRecordCount","GLBudget","LOCKROW","MinMaxAmt","Permission"};
								}
								else if(LiMethodID==2)
								{
									if(LdsOutput!=null)
									{
										if(LdsOutput.Tables.Count>0)
										{
											iCount=LdsOutput.Tables.Count;
											// The capability test lowercases the value, so "U" or
											// "u" in the last table's first row removes the table
											// at index 3 before renaming, and any other value
											// keeps all tables.
											if(LdsOutput.Tables[iCount-1].Rows[0]["capability"].ToString().ToLower()=="u")
												LdsOutput.Tables.Remove(LdsOutput.Tables[3]);
										}
									}

									arrTables=new string[]{"GLAccounts","GLRecordCount","GLBudget","LOCKROW","MinMaxAmt","Permission"};
								}
						 
						LdsOutput = FobjCommon.ReNameLockTable(LdsOutput,arrTables);
						break ;

					case 4:
						{
							LobjCon.SpName="backprocdb..gl08_LoadGLAccForDownLoadExcel";
							// LobjParam holds four entries here: account flag (sent as text),
							// year, budget number and budget type; the result is returned without
							// renaming.
							FobjCommon.AddParameters(ref LobjCon,"@gl_account_flg", LobjParam[0].ToString(),SqlDbType.NVarChar);								
							FobjCommon.AddParameters(ref LobjCon,"@year_no", LobjParam[1],SqlDbType.Int);
							FobjCommon.AddParameters(ref LobjCon,"@budget_no", LobjParam[2],SqlDbType.Int);
							FobjCommon.AddParameters(ref LobjCon,"@budget_type", LobjParam[3],SqlDbType.NVarChar);
							FobjCommon.AddParameters(ref LobjCon,"@property_id",FsPropertyID ,SqlDbType.NVarChar);
							FobjCommon.AddParameters(ref LobjCon,"@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
							FobjCommon.Execute(ref LobjCon,ref LdsOutput);				
							LsErrorCode= LobjCon.OutputParameters[1].Value.ToString();
							break;
						}					
					case 5:
						{
							LobjCon.SpName="backprocdb..ValidateGLFromExcel";
							// LobjParam[0] carries the uploaded Excel content as XML and [1] the
							// budget type.
							FobjCommon.AddParameters(ref LobjCon,"@xmldata", LobjParam[0],SqlDbType.NText);								
							FobjCommon.AddParameters(ref LobjCon,"@budget_type", LobjParam[1],SqlDbType.NVarChar);
							FobjCommon.AddParameters(ref LobjCon,"@property_id",FsPropertyID ,SqlDbType.NVarChar);
							FobjCommon.AddParameters(ref LobjCon,"@errorCode", "", ParameterDirection.Output, SqlDbType.VarChar);
							FobjCommon.AddParameters(ref LobjCon,"@return_code", "", ParameterDirection.Output, SqlDbType.VarChar);
							FobjCommon.Execute(ref LobjCon,ref LdsOutput);	
							// On return status 1 both outputs are joined, so error code E02 with
							// return code 3 gives "E02|3"; otherwise only the error code is
							// returned.
							if(LobjCon.ReturnStatus == 1)
							{
								LsErrorCode= LobjCon.OutputParameters[1].Value.ToString();
								LsErrorCode= LsErrorCode + FcDivider.ToString() + LobjCon.OutputParameters[2].Value.ToString();
							}
							else
							{
								LsErrorCode= LobjCon.OutputParameters[1].Value.ToString();
							}
							break;
						}
				}
			}
			catch (Exception e)
			{	
				FobjCommon.WriteLog("LoadBrwData()",e.Source.ToString(),e.Message.ToString());
				throw e;
            }
            finally
            {
				FobjCommon = null;
			}
			return LdsOutput;		
		
		}
		public bool LoadBrowserData(DBActivity LobjCon, 
			ref string StatusMsg,string LsStrSearchBrw,
			DataSet dsInputParms,	ref DataSet LdsOutput)
		{
			clsLockBase ObjLockBase=new clsLockBase();
			string [] arrTables=null;
			try
			{
				FobjCommon.WriteLog("LoadBrowserData()");
				// LsStrSearchBrw needs at least four '|'-separated parts in the order
				// account|year|budget number|budget type; "A100|7|2|T" gives account A100, year 7,
				// budget 2 and type T.
				string[] LsaParamArray = LsStrSearchBrw.Split(new char[]{'|'});
				LobjYearNo  = LsaParamArray[1];
				LobjAccount = LsaParamArray[0];
				LobjBudgetNo = LsaParamArray[2];
				Lobjbudget_type = LsaParamArray[3];
				// Default year and show-by are always sent as null, and the property id comes from
				// the connection rather than from the log parameters.
				LobjDefYear = null;
				LobjWsShowBy = null;
				LobjProperTy= LobjCon.PropertyId; 
				
				LobjCon.CommandType = CommandType.StoredProcedure;
				LobjCon.SpName = "backprocdb..gl08_LoadGraphData";
				FobjCommon.AddParameters(ref LobjCon,"@year_no", LobjYearNo,SqlDbType.Int);
				FobjCommon.AddParameters(ref LobjCon,"@gl_account_no", LobjAccount,SqlDbType.NVarChar);
				FobjCommon.AddParameters(ref LobjCon,"@def_year", LobjDefYear,SqlDbType.Int);
				FobjCommon.AddParameters(ref LobjCon,"@ws_show_by", LobjWsShowBy,SqlDbType.NVarChar);
				FobjCommon.AddParameters(ref LobjCon,"@property_id", LobjProperTy,SqlDbType.NVarChar);
				FobjCommon.AddParameters(ref LobjCon,"@budget_no", LobjBudgetNo,SqlDbType.Int);
				FobjCommon.AddParameters(ref LobjCon,"@budget_type", Lobjbudget_type,SqlDbType.NVarChar);
				FobjCommon.Execute(ref LobjCon,ref LdsOutput);
				// The two result tables are named GraphData and MinMaxAmt; the DataSet reaches the
				// caller only through the ref parameter, and the method either returns true or
				// throws.
				arrTables=new string[]{"GraphData","MinMaxAmt"};
				LdsOutput = FobjCommon.ReNameLockTable(LdsOutput,arrTables);
				
				return true;
			}
			catch (Exception e){ 
				FobjCommon.WriteLog("LoadBrowserData()",e.Source.ToString(),e.Message.ToString());
				throw e; }
			finally
			{
				FobjCommon = null;
				ObjLockBase = null;
			}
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
			DataSet LdsOutput = null;
			string []arrTables = null;			
			try
			{
				FobjCommon.WriteLog("LoadDlgData()");
				FsPropertyID= FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
				
				
				LobjCon.CommandType = CommandType.StoredProcedure ;
				LobjCon.SpName = "backprocdb..gl08_GLAccBudget";	
				// LobjParam needs seven entries: 0 account code (left out when empty), 1 year, 2
				// res_dr, 3 res_cr, 4 xmllock (left out when empty), 5 budget number, 6 budget
				// type.
				if(LobjParam[0].ToString()!="")
					FobjCommon.AddParameters(ref LobjCon,"@gl_account_code",LobjParam[0],SqlDbType.NVarChar);
				FobjCommon.AddParameters(ref LobjCon,"@property_id",FsPropertyID,SqlDbType.NVarChar);
				FobjCommon.AddParameters(ref LobjCon,"@year_no",LobjParam[1],SqlDbType.Int);
				FobjCommon.AddParameters(ref LobjCon,"@res_dr",LobjParam[2],SqlDbType.NVarChar);
				FobjCommon.AddParameters(ref LobjCon,"@res_cr ",LobjParam[3],SqlDbType.NVarChar);
				
					if(LobjParam[4].ToString()!="")
						FobjCommon.AddParameters(ref LobjCon,"@xmllock",LobjParam[4],SqlDbType.NText);


				FobjCommon.AddParameters(ref LobjCon,"@budget_no",LobjParam[5],SqlDbType.Int);
				FobjCommon.AddParameters(ref LobjCon,"@budget_type",LobjParam[6],SqlDbType.NVarChar);
				FobjCommon.Execute(ref LobjCon,ref LdsOutput);
				// The result tables are renamed GLBudget and MinMaxAmt; no output parameter is
				// read, so LsErrorCode and LsErrorMsg stay as the caller passed them.
				arrTables=new string[]{"GLBudget","MinMaxAmt"};
				LdsOutput = FobjCommon.ReNameLockTable(LdsOutput,arrTables);

			}
			catch (Exception e)
			{	
				FobjCommon.WriteLog("LoadDlgData()",e.Source.ToString(),e.Message.ToString());
				throw e;
			}
			finally
			{
				FobjCommon = null;
				
			}
			return LdsOutput;
		}
	}
}
