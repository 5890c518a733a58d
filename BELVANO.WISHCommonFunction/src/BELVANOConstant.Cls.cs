namespace BELVANO.WISHCommonFunction
{	
	/// <summary>
	/// Lookup codes are cast to int when passed on, so existing numbers must not change. The values
	/// are not sequential; ADUSER is 56 and VATCODE is 1.
	/// </summary>
	public enum APType
	{
		VATCODE = 1,
		 
		ITEM_VAT_CLASS = 184,
		VENDOR_VAT_CLASS = 185,
		GROUPING_CODE = 186,

		VENDOR_RATES = 187,
		AR_TRN_TYPE = 6, 
		AR_ID = 7, 
		AR_CITY_CODE = 8,
		BANK_TRANS_TYPE = 9,
		GL_ACCOUNT = 10,
		AP_TRANS_TYPE = 11,
		AP_NAME = 12,
		AP_ID= 13,
		TAX_CODE = 14,
		BANK_ID= 15,
		AP_DOCUMENT = 16,
		AP_ACC_TYPE= 17,
		AP_DEDUCTION_TYPE= 18,
		OTHERS = 19,
		AP_TRANS_TYPE_VALIDATE = 20,
		AP_SETTLE = 21,
		SUBLEDGER = 22,
		AP_GetTDS = 23,
		AP_SELECT_SETTLE_TRAN = 24,
		AP_SEQNO = 25,
		CURRENCY= 26,
		ADFORM = 27,
		PO_NUMBER = 28,
		PROPERTY = 29,
		DEDUCTION_GROUP = 30,
		AP_GROUPING_CODE = 31,
		AP_MAIN_GROUP_CODE = 32,
		BANK_CHEQUE_NO = 33,
		PJV_NUMBER = 34,
		PJV_REVERSE_NUMBER = 35,
		HSN_CODE = 36,
        AP_GROUP_CODE_VALUE = 209,
        REVERSE_DEBIT_CREDIT_NOTE = 210,
        ACCT_CODE = 211,
        DEPT_CODE = 212,
        /// <summary>
        /// Numbers must stay unique in this enum; a duplicate value would make two names the same
        /// code.
        /// </summary>
        SUPPLIER_BILL_NO = 55,
        ADUSER = 56
	}

	
/// <summary>
/// Numbering starts at 0 here, unlike APType, so a default(AMNType) means ADPROD.
/// </summary>
public enum AMNType
	{
		ADPROD = 0,
		ADTEMP = 1,
		ADUSER = 2,
		ADPROPERTY = 3,
		ADDEPT = 4,
		ADCHIN = 5,
		ADCOMPANY = 6,
		ADMODULE = 7,
		ADFORM = 8,
		USERS_EMAIL = 9,
		ALERT_CODE = 10,
		ALERT_TYPE = 11,
		ALERT_PERIODICITY = 12,
		PROPERTY_GROUP = 13,
		PROPERTY_CHAIN = 14,
		FX_CODE_DESC = 15,
		GL_TRANS_TYPE = 16,
		GL_AC_GROUP = 17,
		GL_ACCOUNT = 18,
		GL_STAT_CODE = 19,
		AR_TRANS_TYPE = 20,
		AR_AC_GROUP = 21,
		AR_ACCOUNT = 22,
		AP_TRANS_TYPE =23,
		AP_AC_GROUP = 24,
		AP_ACCOUNT = 25,
		ADREFOBJ = 26,
		ADFIELDNAME= 27,
		CUSTOMREPORT = 28
	}
	/// <summary>
	/// Type of function need to handled in Entity Master Common Function object
	/// </summary>
	public enum APMasterType
	{
		AP_ID=1,
		AP_ACC_TYPE=2,
		TaxDetails=3,
		APAccountFrozen=4,
		APDeleteAccount=5,
		APDeleteAPMaster=6,
		APDeleteBankRecord=7,
		APDeleteDeductionType=8,
		APDeleteTaxType = 9,
		APACCOUNTDETAIL = 10,
        APMasterLink = 11
	}

	/// <summary>
	/// Type of function need to handled in Entity Master Common Function object
	/// </summary>
	public enum BNType
	{
		GL_ACCOUNT = 1,
		BANK_ID = 2,
		TRAN_TYPE =3,
		GL_CODE = 4,
		ADFORM = 5,
		FX_RATE = 6,
		PROPERTY = 7,
		TRAN_DOC = 8,
		ADUSER = 9,
        CHEQUE_NO=10
	}

	/// <summary>
	/// Type of function need to handled in Entity Master Common Function object
	/// </summary>
	public enum ARType
	{
		/// <summary>
		/// ACGROUP is 0, so an unset ARType value reads as ACGROUP.
		/// </summary>
		ACGROUP = 0,
		DEBTORS = 1,
		ARCONTROL = 2,
		GLACCOUNT = 3,
		TTBANK = 4,
		DEBTACCOUNT = 5,
		TRANTYPE = 6,
		CURRENCY = 7,
		CITY = 8,
		BANKCODE = 9,
		AR_ID = 10,
		SUBLEDGER = 11,
		CURRENCY_CONVERSION = 12,
		AR_TRAN_TYPE = 13,
		AR_VAT_CODE = 14,
		BANK_EXTENSION = 15,
		PAYMENT_TYPE = 16,
		CREDIT_TYPE = 17,
		TRANTYPE_CREDIT=18,
		ADFORM=19,
		GSTTYPE=20,
		PROPERTY=21,
		TRANTYPE_DEBIT=22,
		GROUPING_CODE = 23,
		MAIN_GROUP_CODE = 24,
		GROUP_CODE_VALUE = 25,
		DEBTACCOUNT_COMMISION = 26,
		HSN_CODE = 27,
		HSN_GROUP_CODE = 28,
        DOC_NO=29,
        GST_STATE_CODE=30,
        ACCT_CODE = 31,
        DEPT_CODE = 32,
        CITY_CODE = 33,
        STATE_CODE = 34,
        ADUSER=35,
        CITY_CODE_AS = 36,
        STATE_CODE_AS = 37,
        COUNTRY_CODE = 38,
        ZIP_CODE = 39
	}

	/// <summary>
	/// Type of function need to handled in Entity Master Common Function object
	/// </summary>
	public enum ASCType
	{
		ADMODULE = 1
	}

	/// <summary>
	/// Type of function need to handled in Entity Master Common Function object
	/// </summary>
	public enum ARMethodID
	{
		AR06_TRAN = 1,
		AR06_SETTLE = 2,
		AR14_BILL = 3,
		AR14_BILLDETAILS = 4,
		AR34_POSTADJ = 5,
		AR12_SELECTTRAN = 6,
		AR12_GUESTLEDGER = 7
	}
}
