/*
 * Wraps stored-procedure calls that place, refresh and remove record locks, passing the caller's
 * DBActivity connection to each call. Every public method sets the command type, procedure name
 * and parameters on that object, calls Execute once and then reads the returned tables. The
 * DataSet overloads record the lock status and polling interval in instance fields, which the
 * read-only properties expose until the next call overwrites them. GetLockType turns the numeric
 * lock type into the text code that each lock call sends. UpdateLock and the bool RemoveLock
 * return a plain value and leave those fields untouched.
 */
using BELVANO.WISHDB;
using System;
using System.Data;
using System.Web;

namespace BELVANO.WISHCommonFunction
{
	/// <summary>
	/// One instance carries the results of its latest call in fields, so the status and polling
	/// properties reflect whichever call on this instance last assigned them.
	/// </summary>
	public class clsLockBase
	{
		/// <summary>
		/// Reset to 0 at the start of every DoLock call and of the DataSet RemoveLock, then set
		/// from a LockStatus or LockDelete table if one comes back.
		/// </summary>
		private int iLockStatus;
		/// <summary>
		/// Reset to 0 only by the DoLock overloads, so after the DataSet RemoveLock it still holds
		/// the value from the previous DoLock.
		/// </summary>
		private int iLockPollingTime;

		public clsLockBase()
		{
		}

		#region Read Only Property

		/// <summary>
		/// Status reported by the last DoLock or RemoveLock call on this instance; 0 when that call
		/// read no status table.
		/// </summary>
		public int LockStatus
		{
			get 
			{
				return iLockStatus;
			}
		}

		/// <summary>
		/// Polling interval returned by the last DoLock call on this instance; 0 when that call read
		/// no PollingTime table.
		/// </summary>
		public int LockPollingTime
		{
			get 
			{
				return iLockPollingTime;
			}
		}

		#endregion

		#region Private Function

		private string GetLockType(int iLockType)
		{
			string strLockType = null;

			try
			{
				switch(iLockType)
				{
					case (int)LockType.KL:
					{
						strLockType = "KL";
						break;
					}
					case (int)LockType.TL:
					{
						strLockType = "TL";
						break;
					}
				}
			}
			catch
			{
				strLockType = null;
			}

			return strLockType;
		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Places a lock described by XML and loads data in the same round trip. A failed call
		/// throws to the caller.
		/// </summary>
		public DataSet DoLock(DBActivity argObjCon, string XmlData, string strProcParam, string[] strTableName)
		{
			// The same 8000 size is passed for every parameter, including the numeric and bit
			// ones.
			ParameterDirection InputParameter = ParameterDirection.Input; 
			SqlDbType VarCharParameter = SqlDbType.VarChar;
			int iParameterSize = 8000;
			int iTableCount = 0;

			string strParam1 = null;
			string strSourceColumn = null;
			string strParam2 = null;
			object oColValue1 = null;
			object oColValue2 = null;

			DataSet ds = null;

			try
			{
				ds = new DataSet();
				// Both results are cleared before the call, so a result set without the matching
				// table leaves the property at 0 rather than at an earlier value.
				iLockStatus = 0;
				iLockPollingTime = 0;

				// The command settings are written onto the caller's DBActivity, so that object
				// keeps this procedure name and these parameters after the method returns.
				argObjCon.CommandType = CommandType.StoredProcedure;
				argObjCon.SpName = "backprocdb..Load_XML_Data_Lock";

				strParam1 = "@xmllock";
				oColValue1 = XmlData;

				strParam2 = "@ParamProc";
				// Trim throws on a null strProcParam, and that reaches the caller before the
				// procedure is ever called.
				oColValue2 = strProcParam.Trim();

				argObjCon.Parameters.Add(ref strParam1, ref oColValue1, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam2, ref oColValue2, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);

				// Execute fills ds in place; a result set with no tables leaves the loop below
				// unrun and the DataSet is returned unnamed.
				argObjCon.Execute(ref ds);

				// Each table is recognised by its first column: DataColumn.ToString gives the
				// column name for a plain column, and Trim drops surrounding spaces before the
				// comparison.
				if(ds != null && ds.Tables.Count > 0)
				{
					for(int i = 0; i < ds.Tables.Count; i++)
					{
						// Example: tables whose first columns are PollingTime, Id, LockStatus,
						// Code, with strTableName {"A","B"}, end up named PollingTime, A,
						// LockStatus, B.
						if(ds.Tables[i].Columns[0].ToString().Trim() == "PollingTime")
						{
							ds.Tables[i].TableName = "PollingTime";
							// Reads the first row's first column and casts it straight to int, so
							// the procedure must return a non-null integer value in that cell. A
							// table with no rows, or a different numeric type, throws here to the
							// caller.
							iLockPollingTime = (int)ds.Tables[i].Rows[0][0];
						}
						else
						{
							if(ds.Tables[i].Columns[0].ToString().Trim() == "LockStatus")
							{
								ds.Tables[i].TableName = "LockStatus";
								// The same non-null int cell is required here as for the polling
								// time; a table with no rows throws to the caller.
								iLockStatus = (int)ds.Tables[i].Rows[0][0];
							}
							else
							{
								// Tables that are not recognised by their first column take the
								// caller's names in the order the procedure returns them.
								// strTableName needs at least as many entries as there are such
								// tables, otherwise the index runs past the end and the call throws.
								ds.Tables[i].TableName = strTableName[iTableCount];
								iTableCount++;
							}
						}
					}
				}
			}
			catch
			{
				// The bare throw hands the exception on with its stack trace kept.
				throw;
			}
			finally
			{
				oColValue1 = null;
				strParam1 = null;
				oColValue2 = null;
				strParam2 = null;
			}
			
			// The returned DataSet holds every table the procedure sent, renamed as above,
			// including the status and polling tables.
			return ds;
		}

		/// <summary>
		/// Calls LoadDataWithLock with the lock key, the procedure parameter and the lock mode,
		/// then names the returned tables by first column as the XML overload does, also
		/// recognising a LockDelete table. Exceptions reach the caller.
		/// </summary>
		public DataSet DoLock(DBActivity argObjCon, string argUserID, int argDBID, string argTableID, string argFieldValue, int iLockType, string argPropertyID, string strProcParam2, string[] strTableName, bool blnLockMode)
		{
			ParameterDirection InputParameter = ParameterDirection.Input; 
			SqlDbType VarCharParameter = SqlDbType.VarChar;
			SqlDbType TinyIntParameter = SqlDbType.TinyInt;
			SqlDbType BitParameter = SqlDbType.Bit;
			int iParameterSize = 8000;
			int iTableCount = 0;

			string strParam1 = null;
			string strParam2 = null;
			string strParam3 = null;
			string strParam4 = null;
			string strParam5 = null;
			string strParam6 = null;
			string strParam7 = null;
			string strParam8 = null;
		
			string strSourceColumn = null;

			object oColValue1 = null;
			object oColValue2 = null;
			object oColValue3 = null;
			object oColValue4 = null;
			object oColValue5 = null;
			object oColValue6 = null;
			object oColValue7 = null;
			object oColValue8 = null;

			DataSet ds = null;

			try
			{
				ds = new DataSet();
				iLockStatus = 0;
				iLockPollingTime = 0;

				argObjCon.CommandType = CommandType.StoredProcedure;
				argObjCon.SpName = "backprocdb..LoadDataWithLock";

				strParam1 = "@ParamProc";
				// strProcParam2 goes through untrimmed and may be null here.
				oColValue7 = strProcParam2;

				strParam8 = "@LockMode";
				// The bool is boxed and sent as a Bit parameter.
				oColValue8 = blnLockMode;

				strParam2 = "@term_id";
				strParam3 = "@db_id";
				strParam4 = "@table_id";
				strParam5 = "@field_value";
				strParam6 = "@lock_type";
				strParam7 = "@property_id";

				oColValue1 = argUserID;
				oColValue6 = argPropertyID;

				// argDBID is converted to its decimal text and that string is the value of the
				// TinyInt parameter.
				oColValue2 = argDBID.ToString();
				oColValue3 = argTableID;
				oColValue4 = argFieldValue;
				// An unknown iLockType gives null here.
				oColValue5 = GetLockType(iLockType);

				// The names and values are numbered differently: each Add pairs @term_id with
				// argUserID, @db_id with the id text, @table_id, @field_value, @lock_type,
				// @property_id with their values, then @ParamProc with strProcParam2 and @LockMode
				// with the flag.
				argObjCon.Parameters.Add(ref strParam2, ref oColValue1, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam3, ref oColValue2, ref InputParameter, ref TinyIntParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam4, ref oColValue3, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam5, ref oColValue4, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam6, ref oColValue5, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam7, ref oColValue6, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam1, ref oColValue7, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam8, ref oColValue8, ref InputParameter, ref BitParameter, ref iParameterSize, ref strSourceColumn);

				argObjCon.Execute(ref ds);

				if(ds != null && ds.Tables.Count > 0)
				{
					for(int i = 0; i < ds.Tables.Count; i++)
					{
						// A result set with LockStatus and LockDelete tables writes iLockStatus
						// twice, and the later table in the set decides the value.
						if(ds.Tables[i].Columns[0].ToString().Trim() == "PollingTime")
						{
							ds.Tables[i].TableName = "PollingTime";
							iLockPollingTime = (int)ds.Tables[i].Rows[0][0];
						}
                        else if(ds.Tables[i].Columns[0].ToString().Trim() == "LockStatus")
						{
							ds.Tables[i].TableName = "LockStatus";
							iLockStatus = (int)ds.Tables[i].Rows[0][0];
						}
                        else if(ds.Tables[i].Columns[0].ToString().Trim() == "LockDelete")
						{
							// A LockDelete table feeds the same status field as LockStatus, so
							// callers cannot tell from LockStatus which table set it.
							ds.Tables[i].TableName = "LockDelete";
							iLockStatus = (int)ds.Tables[i].Rows[0][0];
						}
                        else
                        {
                            // Every table without a recognised first column takes the next caller
                            // name in order, so strTableName needs one entry per such table.
                            ds.Tables[i].TableName = strTableName[iTableCount];
                            iTableCount++;
                        }
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				oColValue1 = null;
				oColValue2 = null;
				oColValue3 = null;
				oColValue4 = null;
				oColValue5 = null;
				oColValue6 = null;
				strParam2 = null;
				strParam3 = null;
				strParam4 = null;
				strParam5 = null;
				strParam6 = null;
				strParam7 = null;
				oColValue7 = null;
				strParam1 = null;
			}
			
			return ds;
		}

		public DataSet DoLock(DBActivity argObjCon, string argUserID, int argDBID, string argTableID, string argFieldValue, int iLockType, string argPropertyID)
		{
			ParameterDirection InputParameter = ParameterDirection.Input; 
			SqlDbType VarCharParameter = SqlDbType.VarChar;
			SqlDbType TinyIntParameter = SqlDbType.TinyInt;
			int iParameterSize = 8000;

			string strParam1 = null;
			string strParam2 = null;
			string strParam3 = null;
			string strParam4 = null;
			string strParam5 = null;
			string strParam6 = null;
		
			string strSourceColumn = null;

			object oColValue1 = null;
			object oColValue2 = null;
			object oColValue3 = null;
			object oColValue4 = null;
			object oColValue5 = null;
			object oColValue6 = null;
			
			DataSet ds = null;

			try
			{
				ds = new DataSet();
				iLockStatus = 0;
				iLockPollingTime = 0;

				argObjCon.CommandType = CommandType.StoredProcedure;
				argObjCon.SpName = "backprocdb..LoadDataWithLock";

				// Here the numbering of names and values lines up, so strParamN is always added
				// with oColValueN.
				strParam1 = "@term_id";
				strParam2 = "@db_id";
				strParam3 = "@table_id";
				strParam4 = "@field_value";
				strParam5 = "@lock_type";
				strParam6 = "@property_id";

				oColValue1 = argUserID;

				oColValue2 = argDBID.ToString();
				oColValue3 = argTableID;
				oColValue4 = argFieldValue;
				oColValue6 = argPropertyID;
				oColValue5 = GetLockType(iLockType);

				argObjCon.Parameters.Add(ref strParam1, ref oColValue1, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam2, ref oColValue2, ref InputParameter, ref TinyIntParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam3, ref oColValue3, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam4, ref oColValue4, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam5, ref oColValue5, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam6, ref oColValue6, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);

				argObjCon.Execute(ref ds);

				if(ds != null && ds.Tables.Count > 0)
				{
					// This overload has no column-name check, so it depends on how many tables
					// come back. With 2 tables, table 1 holds the polling time. With 3, table 0 is
					// the status and table 1 the polling time. With 4, the status is at 1 and the
					// polling time at 2. Any other count leaves both properties at 0.
					if(ds.Tables.Count == 2)
					{
						// No table is renamed in this overload; the tables keep the names Execute
						// gave them.
						iLockPollingTime = (int)ds.Tables[1].Rows[0][0];
					}
					else if(ds.Tables.Count == 3)
					{
						iLockStatus = (int)ds.Tables[0].Rows[0][0];
						iLockPollingTime = (int)ds.Tables[1].Rows[0][0];
					}
					else if(ds.Tables.Count == 4)
					{
						// Example: with four tables the status is read from table 1 and the
						// polling time from table 2, and tables 0 and 3 are left for the caller.
						iLockStatus = (int)ds.Tables[1].Rows[0][0];
						iLockPollingTime = (int)ds.Tables[2].Rows[0][0];
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				oColValue1 = null;
				oColValue2 = null;
				oColValue3 = null;
				oColValue4 = null;
				oColValue5 = null;
				oColValue6 = null;
				strParam1 = null;
				strParam2 = null;
				strParam3 = null;
				strParam4 = null;
				strParam5 = null;
				strParam6 = null;
			}
			
			return ds;
		}

		/// <summary>
		/// Refreshes a lock through a separate procedure. It returns the second cell of the first
		/// row, trimmed, when the first cell reads "1", and an empty string when the first cell
		/// holds anything else. It returns null when no table comes back or when any exception
		/// occurs. Neither lock property is changed.
		/// </summary>
		public string UpdateLock(DBActivity argObjCon, string argUserID, int argDBID, string argTableID, string argFieldValue, int iLockType, string argPropertyID)
		{
			ParameterDirection InputParameter = ParameterDirection.Input; 
			SqlDbType VarCharParameter = SqlDbType.VarChar;
			SqlDbType TinyIntParameter = SqlDbType.TinyInt;
			int iParameterSize = 8000;

			string strParam1 = null;
			string strParam2 = null;
			string strParam3 = null;
			string strParam4 = null;
			string strParam5 = null;
			string strParam6 = null;
		
			string strSourceColumn = null;
			string strLockUnlock = null;

			object oColValue1 = null;
			object oColValue2 = null;
			object oColValue3 = null;
			object oColValue4 = null;
			object oColValue5 = null;
			object oColValue6 = null;
			
			DataSet ds = null;

			try
			{
				// No status or polling field is reset here, since this method never writes them.
				ds = new DataSet();

				argObjCon.CommandType = CommandType.StoredProcedure;
				argObjCon.SpName = "sprocdb..gb99d_00";

				strParam1 = "@term_id";
				strParam2 = "@db_id";
				strParam3 = "@table_id";
				strParam4 = "@field_value";
				strParam5 = "@lock_type";
				strParam6 = "@property_id";

				oColValue1 = argUserID;

				oColValue2 = argDBID.ToString();
				oColValue3 = argTableID;
				oColValue4 = argFieldValue;
				oColValue6 = argPropertyID;
				oColValue5 = GetLockType(iLockType);

				argObjCon.Parameters.Add(ref strParam1, ref oColValue1, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam2, ref oColValue2, ref InputParameter, ref TinyIntParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam3, ref oColValue3, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam4, ref oColValue4, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam5, ref oColValue5, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam6, ref oColValue6, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);

				argObjCon.Execute(ref ds);

				if(ds != null && ds.Tables.Count > 0)
				{
					// Example: a first row of (1, "USER01 ") returns "USER01", while (0, "x")
					// returns an empty string. A first table with no rows throws, the empty catch
					// takes it and the method returns null.
					if(ds.Tables[0].Rows[0][0].ToString().Trim() == "1")
					{
						strLockUnlock = ds.Tables[0].Rows[0][1].ToString().Trim();
					}
					else
					{
						strLockUnlock = string.Empty;
					}
				}
			}
			catch
			{
			}
			finally
			{
				oColValue1 = null;
				oColValue2 = null;
				oColValue3 = null;
				oColValue4 = null;
				oColValue5 = null;
				oColValue6 = null;
				strParam1 = null;
				strParam2 = null;
				strParam3 = null;
				strParam4 = null;
				strParam5 = null;
				strParam6 = null;
			}
			
			return strLockUnlock;
		}

		/// <summary>
		/// Deletes a lock through its own procedure and returns true only when the first cell of
		/// the first returned table reads "1" after trimming. Any other value, no tables or any
		/// exception gives false. Lock properties are not touched.
		/// </summary>
		public bool RemoveLock(DBActivity argObjCon, string argUserID, int argDBID, string argTableID, string argFieldValue, int iLockType, string argPropertyID)
		{
			ParameterDirection InputParameter = ParameterDirection.Input; 
			SqlDbType VarCharParameter = SqlDbType.VarChar;
			SqlDbType TinyIntParameter = SqlDbType.TinyInt;
			int iParameterSize = 8000;

			string strParam1 = null;
			string strParam2 = null;
			string strParam3 = null;
			string strParam4 = null;
			string strParam5 = null;
			string strParam6 = null;
		
			string strSourceColumn = null;

			object oColValue1 = null;
			object oColValue2 = null;
			object oColValue3 = null;
			object oColValue4 = null;
			object oColValue5 = null;
			object oColValue6 = null;
			
			DataSet ds = null;
			bool blnValue = false;

			try
			{
				ds = new DataSet();

				argObjCon.CommandType = CommandType.StoredProcedure;
				argObjCon.SpName = "sprocdb..gb99d_00_del";

				strParam1 = "@term_id";
				strParam2 = "@db_id";
				strParam3 = "@table_id";
				strParam4 = "@field_value";
				strParam5 = "@lock_type";
				strParam6 = "@property_id";

				oColValue1 = argUserID;

				oColValue2 = argDBID.ToString();
				oColValue3 = argTableID;
				oColValue4 = argFieldValue;
				oColValue6 = argPropertyID;
				oColValue5 = GetLockType(iLockType);

				argObjCon.Parameters.Add(ref strParam1, ref oColValue1, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam2, ref oColValue2, ref InputParameter, ref TinyIntParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam3, ref oColValue3, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam4, ref oColValue4, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam5, ref oColValue5, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam6, ref oColValue6, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);

				argObjCon.Execute(ref ds);

				if(ds != null && ds.Tables.Count > 0)
				{
					// The cell is compared as text, so an integer 1 and a string "1" both count as
					// success.
					if(ds.Tables[0].Rows[0][0].ToString().Trim() == "1")
					{
						blnValue = true;
					}
				}
			}
			catch
			{
			}
			finally
			{
				oColValue1 = null;
				oColValue2 = null;
				oColValue3 = null;
				oColValue4 = null;
				oColValue5 = null;
				oColValue6 = null;
				strParam1 = null;
				strParam2 = null;
				strParam3 = null;
				strParam4 = null;
				strParam5 = null;
				strParam6 = null;
			}
			
			return blnValue;
		}

		/// <summary>
		/// Removes a lock through LoadDataWithLock with both bit flags false and loads the caller's
		/// tables in the same call. Only a LockDelete table is recognised, and its first cell
		/// becomes LockStatus. Exceptions reach the caller.
		/// </summary>
		public DataSet RemoveLock(DBActivity argObjCon, string argUserID, int argDBID, string argTableID, string argFieldValue, int iLockType, string argPropertyID, string strProcParam2, string[] strTableName)
		{
			ParameterDirection InputParameter = ParameterDirection.Input; 
			SqlDbType VarCharParameter = SqlDbType.VarChar;
			SqlDbType TinyIntParameter = SqlDbType.TinyInt;
			SqlDbType BitParameter = SqlDbType.Bit;
			int iParameterSize = 8000;
			int iTableCount = 0;

			string strParam1 = null;
			string strParam2 = null;
			string strParam3 = null;
			string strParam4 = null;
			string strParam5 = null;
			string strParam6 = null;
			string strParam7 = null;
			string strParam8 = null;
			string strParam9 = null;
			string strSourceColumn = null;

			object oColValue1 = null;
			object oColValue2 = null;
			object oColValue3 = null;
			object oColValue4 = null;
			object oColValue5 = null;
			object oColValue6 = null;
			object oColValue7 = null;
			object oColValue8 = null;
			object oColValue9 = null;

			DataSet ds = null;

			try
			{
				ds = new DataSet();
				// Only the status is cleared; LockPollingTime keeps whatever the last DoLock
				// stored.
				iLockStatus = 0;

				argObjCon.CommandType = CommandType.StoredProcedure;
				argObjCon.SpName = "backprocdb..LoadDataWithLock";

				strParam1 = "@ParamProc";
				// Trim throws on a null strProcParam2, which reaches the caller without reaching
				// the database. The lock overload with the same parameter sends it untrimmed.
				oColValue7 = strProcParam2.Trim();

				strParam8 = "@LockMode";
				// @LockMode and @IsLock are always sent as false, which is what separates this
				// call from the lock overload that uses the same procedure.
				oColValue8 = false;

				strParam9 = "@IsLock";
				oColValue9 = false;

				strParam2 = "@term_id";
				strParam3 = "@db_id";
				strParam4 = "@table_id";
				strParam5 = "@field_value";
				strParam6 = "@lock_type";
				strParam7 = "@property_id";

				oColValue1 = argUserID;
				oColValue6 = argPropertyID;

				oColValue2 = argDBID.ToString();
				oColValue3 = argTableID;
				oColValue4 = argFieldValue;
				oColValue5 = GetLockType(iLockType);

				// Names and values are paired with shifted numbers as in the ten-argument DoLock,
				// plus @IsLock with its own false value.
				argObjCon.Parameters.Add(ref strParam2, ref oColValue1, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam3, ref oColValue2, ref InputParameter, ref TinyIntParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam4, ref oColValue3, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam5, ref oColValue4, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam6, ref oColValue5, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam7, ref oColValue6, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam1, ref oColValue7, ref InputParameter, ref VarCharParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam8, ref oColValue8, ref InputParameter, ref BitParameter, ref iParameterSize, ref strSourceColumn);
				argObjCon.Parameters.Add(ref strParam9, ref oColValue9, ref InputParameter, ref BitParameter, ref iParameterSize, ref strSourceColumn);

				argObjCon.Execute(ref ds);

				if(ds != null && ds.Tables.Count > 0)
				{
					for(int i = 0; i < ds.Tables.Count; i++)
					{
						// Unlike DoLock, a PollingTime or LockStatus table is not recognised here
						// and takes the next name from strTableName like any data table.
						if(ds.Tables[i].Columns[0].ToString().Trim() == "LockDelete")
						{
							ds.Tables[i].TableName = "LockDelete";
							// The LockDelete cell must be a non-null int in a non-empty table,
							// otherwise the cast or the row index throws to the caller.
							iLockStatus = (int)ds.Tables[i].Rows[0][0];
						}
						else
						{
							// strTableName must have an entry for every table other than
							// LockDelete, or the index runs past its end and the call throws.
							ds.Tables[i].TableName = strTableName[iTableCount];
							iTableCount++;
						}
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				oColValue1 = null;
				oColValue2 = null;
				oColValue3 = null;
				oColValue4 = null;
				oColValue5 = null;
				oColValue6 = null;
				strParam2 = null;
				strParam3 = null;
				strParam4 = null;
				strParam5 = null;
				strParam6 = null;
				strParam7 = null;
				oColValue7 = null;
				strParam1 = null;
			}
			
			return ds;
		}
		#endregion
	}	
}
