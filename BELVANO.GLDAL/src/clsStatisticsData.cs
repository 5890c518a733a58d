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
    /// Implements IDAL for statistics data. SaveXMLData and LoadDlgData build stored-procedure
    /// calls through FobjCommon and return its DataSet. DeleteRecord and LoadBrwData do not reach
    /// the database.
    /// </summary>
    public class clsStatisticsData:IDAL
    {
		#region Global Variables
		/// <summary>
		/// Helper used for logging, adding parameters and executing. It is created in the
		/// constructor, and SaveXMLData sets it to null in its finally block. After SaveXMLData
		/// runs, any further call on the same instance needs a new clsStatisticsData.
		/// </summary>
		clsCommonFunctions	FobjCommon = null;
		
		//[trn_stat]
		private string 		LsParamproperty_id       = "";
		private object 		Lobjproperty_id          = "";
		private string 		LsParamstat_code         = "";
		private object 		Lobjstat_code            = "";
		private string 		LsParamtype_of_sel       = "";
		private object 		Lobjtype_of_sel          = "";
		private string 		LsParamyear_no           = "";
		private object 		Lobjyear_no              = "";

         //[wk_statistics]
		private string 		LsParamws_date               = "";
		private object 		Lobjws_date                  = "";
		private string 		LsParambudget_this_month     = "";
		private object 		Lobjbudget_this_month        = "";

		//Misc Variable
		private string 		LsParamAddUpdate = "";
		private object 		LobjAddUpdate    = "";

		private string 		LsParamxmlData   = "";
		private object 		LobjxmlData      = "";
		private string 		LsParamrowcount  = "";
		private object 		Lobjrowcount     = "";

		private string 		LsKeyValue             = null;
		private ParameterDirection 	LobjParamInput = ParameterDirection.Input;
		private SqlDbType 	LobjVCharType          = SqlDbType.VarChar;
		private SqlDbType 	LobjIntType            = SqlDbType.Int;
		
		private int 		LiValueSize5 = 5;
		private int 		LiValueSize2 = 2;
		private int 		LiValueSize1 = 2;             
		private int 		LiValueSize  = 8000;
		private int 		LiValueTextSize = 10000;
        private string FsPropertyID = "";
		#endregion

		#region Constructor		
		/// <summary>
		/// Constructor will write a log in a file if any error is occurred when MIS Variable is stored in Session.
		/// </summary>
		/// <param name="LobjLogParam">Object Array which contains MIS variable.</param>
		public clsStatisticsData(object[] LobjLogParam)
		{
			// The log parameter array is kept by clsCommonFunctions. LoadDlgData later reads its
			// LogEntryParam.PropertyID entry, so that entry must be present.
			FobjCommon = new clsCommonFunctions(LobjLogParam,"GLDAL.DAL.clsStatisticsData.cs");
			
		}
		#endregion

		#region SaveXMLData
		/// <summary>
		/// The funtion is used to call Stored Procedure for Saving Data.
		/// </summary>
		/// <param name="LobjCon">DBActivity Reference that contain MIS variable.</param>
		/// <param name="LiMethodID">Method ID for Decideing flow of Control.</param>
		/// <param name="LsXmlData">string Array which contains data to be added</param>
		/// <param name="LsStatusMsg">Status Message String by Reference to be Changed whether Operation is Successful or UnsModified.</param>
		/// <returns>true if update is successful else false.</returns>
		public DataSet SaveXMLData(DBActivity LobjCon,int LiMethodID,string[] LsXmlData,ref string LsStatusMsg)
		{
            DataSet dsRslt = null;

			try
			{
				FobjCommon.WriteLog("SaveXMLData()");
				dsRslt = new DataSet();
				LobjCon.CommandType=CommandType.StoredProcedure;
				// Only method ID 0 sets a procedure name and adds parameters. Any other ID goes
				// straight to Execute with nothing configured here.
				switch(LiMethodID)
				{
					case 0:
						LobjCon.SpName="backprocdb..glStatisticsData";
                        // LsXmlData must hold at least six entries, because index 5 is read as a
                        // mode flag. "ExcellUpload" (after trimming) switches to the upload
                        // procedure, which gets the same parameter list.
                        if (LsXmlData[5].ToString().Trim() == "ExcellUpload") LobjCon.SpName = "backprocdb..glStatisticsData_ExcellUpload";
						FobjCommon.AddParameters(ref LobjCon,"@xmlData",                 LsXmlData[0], SqlDbType.NText);
						FobjCommon.AddParameters(ref LobjCon,"@xmltranslog",             LsXmlData[1], SqlDbType.NText);
						FobjCommon.AddParameters(ref LobjCon,"@stat_code",     LsXmlData[2].ToString().Trim(), SqlDbType.VarChar);
						// Convert.ToInt32 turns a null year into 0 and throws FormatException for
						// non-numeric text. The value is then sent as SmallInt.
						FobjCommon.AddParameters(ref LobjCon,"@year_no",                  Convert.ToInt32(LsXmlData[3]), SqlDbType.SmallInt);
						FobjCommon.AddParameters(ref LobjCon,"@property_id",             LsXmlData[4], SqlDbType.VarChar);
						//-- Generic Output Parameters
						FobjCommon.AddParameters(ref LobjCon,"@errorCode", "",                                                     ParameterDirection.Output, SqlDbType.VarChar);
						break;
					
				}
				FobjCommon.Execute(ref LobjCon,ref dsRslt);
				// Both branches copy the same output value, so LsStatusMsg always receives
				// @errorCode whatever ReturnStatus is.
				if(LobjCon.ReturnStatus == 1)
				{
					LsStatusMsg=LobjCon.OutputParameters[1].Value.ToString();
				}
				else
				{
					LsStatusMsg=LobjCon.OutputParameters[1].Value.ToString();
				}
			}
			catch(Exception sqlExp)
			{
                // The exception source and message are logged before the exception is passed on to
                // the caller.
                FobjCommon.WriteLog("SaveXMLData()", sqlExp.Source.ToString(), sqlExp.Message.ToString());
                throw sqlExp;
			}
			finally
			{
                LobjCon = null;
                FobjCommon = null;
			}
			// The filled DataSet is returned even when ReturnStatus is 1, so callers must check
			// LsStatusMsg for failure.
			return dsRslt;
		}
		#endregion

		#region DeleteRecord
		/// <summary>
		/// Always returns true without calling any procedure, and StatusMsg is left unchanged.
		/// </summary>
		public bool DeleteRecord(DBActivity con,string RecordId,ref string StatusMsg)
		{
			return true;
		}
		#endregion

		#region LoadBrwData
		/// <summary>
		/// Always returns null.
		/// </summary>
		public DataSet LoadBrwData(DBActivity LobjCon,ref object[] LobjParam,int LiMethodID,ref string LsErrorCode,ref string LsErrorMsg)
		{

            return null;
		}
		#endregion

		#region LoadDlgData
		public DataSet LoadDlgData(DBActivity LobjCon,ref object[] LobjParam,int LiMethodID,ref string LsErrorCode,ref string LsErrorMsg)
		{
			DataSet dsRslt=new DataSet();
			try
			{
				FobjCommon.WriteLog("LoadDlgData()");
                // The property comes from the log parameters given to the constructor, not from
                // LobjParam.
                FsPropertyID = FobjCommon.LogParameters[(int)LogEntryParam.PropertyID].ToString();
				LobjCon.CommandType=CommandType.StoredProcedure;
				LobjCon.SpName="backprocdb..gl31q_LoadStatisticsData";
                // LobjParam needs at least four entries. If index 3 is "ForUpload", the upload
                // variant of the load procedure is used.
                if (LobjParam[3].ToString().Trim() == "ForUpload") LobjCon.SpName = "backprocdb..gl31q_LoadStatisticsData_ForUpload";
				FobjCommon.AddParameters(ref LobjCon,"@stat_code"   ,  LobjParam[0].ToString().Trim(),   SqlDbType.VarChar);
				// Selection type is fixed at "P", and @period_no below is fixed at 0.
				FobjCommon.AddParameters(ref LobjCon,"@type_of_sel" ,  "P",                              SqlDbType.VarChar);
                FobjCommon.AddParameters(ref LobjCon, "@property_id", Convert.ToString(FsPropertyID), SqlDbType.VarChar);
				FobjCommon.AddParameters(ref LobjCon,"@year_no",       Convert.ToInt32(LobjParam[1]),  SqlDbType.SmallInt);
				FobjCommon.AddParameters(ref LobjCon,"@period_no",     Convert.ToInt32(0),                                 SqlDbType.SmallInt);
				// @xmllock is added only when LobjParam[2] is non-blank. LobjParam[2] must not be
				// null, because ToString is called on it.
				if (LobjParam[2].ToString().Trim() != "")
					FobjCommon.AddParameters(ref LobjCon, "@xmllock", LobjParam[2], SqlDbType.NText);
				FobjCommon.AddParameters(ref LobjCon,"@errorCode", "",                   ParameterDirection.Output,SqlDbType.VarChar);

				FobjCommon.Execute(ref LobjCon,ref dsRslt);
				// When ReturnStatus is 1, the error code goes to LsErrorCode and the caller
				// receives null instead of a DataSet. Otherwise the lock tables are renamed with
				// no key list.
				if(LobjCon.ReturnStatus==1)
				{
					LsErrorCode = LobjCon.OutputParameters[1].Value.ToString();
					dsRslt = null;
				}
				else
				{
					    dsRslt = FobjCommon.ReNameLockTable(dsRslt, null);
				}
			}
			catch(Exception LobjErr)
			{
                // Unlike SaveXMLData, this path rethrows without writing to the log.
                throw LobjErr;
			}
			finally
			{
                 
			}
			return dsRslt;
		}
		#endregion
    }

}
