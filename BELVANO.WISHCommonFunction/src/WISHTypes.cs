/*
 * Gives named integer codes to several groups of related values, one enum per group, so code can
 * pass a readable name where an integer is expected. Most members carry explicit values, and the
 * spacing of those values matters more than their order in the source. One enum fills in a long
 * run of values implicitly, so where a member is inserted there changes the members after it. The
 * last enum gives several names to one value.
 */
using System.Web;
using BELVANO.WISHDB;

namespace BELVANO.WISHCommonFunction
{
    /// <summary>
    /// Values are explicit and out of numeric order: 1 to 9 with no 5, then 200 to 208, then 62 to
    /// 65 at the end. A new member should take an unused number, because C# accepts two members
    /// with the same value without any warning.
    /// </summary>
    public enum GCType
    {
        GL_ACCOUNT = 1,
        PROPERTY = 2,
        AR_ID = 3,
        TRANS_TYPE = 4,
        SUB_LEDGER = 6,
        REF_CODE = 7,
        ADFORM = 8,
        ARCONTROL = 9,
        AP_TRANS_TYPE = 200,
        AP_ID = 201,
        TAX_CODE = 202,
        BANK_ID = 203,
        AP_DOCUMENT = 204,
        AP_ACC_TYPE = 205,
        AP_DEDUCTION_TYPE = 206,
        AP_NAME = 207,
        AP_TRANS_TYPE_VALIDATE = 208,
        ACCT_CODE = 62,
        DEPT_CODE = 63,
        DEPT_TYPE = 64,
        ADUSER = 65,
    }
    
    /// <summary>
    /// The values 1, 2, 4, 15 and 20 are sparse. Casting an unlisted integer such as 3 to this enum
    /// still succeeds and gives an unnamed value, so Enum.IsDefined is the way to reject it.
    /// </summary>
    public enum GLMethodID
    {
        incomplete_jv = 1,
        journal_entries = 2,
        jv_inquiry = 4,
        CheckTriggers = 15,
        TransTypeDoc = 20
    }

    /// <summary>
    /// Values run from 1 to 71 in steps of one, except that 37 is never assigned.
    /// </summary>
    public enum FNBType
    {
        FNB_RECIPES = 1,
        FNB_RECIPE_GROUPS = 2,
        FNB_CONTROLS = 3,
        INV_ITEMS = 4,
        FNB_TRAN_TYPES = 5,
        INV_DEPARTMENTS = 6,
        POS_RESTAURANTS = 7,
        POS_ITEMS = 8,
        UNITS = 9,
        RECIPE_GROUP_CODE = 10,  
        FNB_RECIPE_ITEMS = 11,
        FNB_REST_POS_LINK = 12,
        FNB_POS_RECIPE_LINK = 13,
        UNIT_FOR_ITEM = 14,
        FNB_RECIPES_VALID = 15,
        FNB_DIRECTIONS = 16,
        FNB_POS_RESTAURANTS = 17,
        GENERIC_TRAN_TYPE = 18,
        PACK_ID = 19,
        MENU_ID = 20,
        POS_GROUP = 21,
        DEPARTMENTS = 22,
        FNB_ITEM_GROUP = 23,
        FNB_ADJUST_TRAN = 24,
        POS_KITCHEN = 25,
        FNB_MAIN_GROUPS = 26,
        PROLIFIC_ITEMS = 27,
        PROLIFIC_PACK = 28,
        PROLIFIC_GROUP = 29,
        PROLIFIC_UNIT = 30,
        POS_RECIPES = 31,
        TRAN_GROUPS = 32,
        PROLIFIC_DEPT = 33,
        INV_ITEMS_WITHOUT_PACK = 34,
        MEAL_TYPES = 35,
        TRANSFER_TYPES = 36,
        FBT_RECIPE_ITEMS = 38,
        FBT_FNB_ITEMS = 39,
        MORE_INV_ITEMS = 40,
        KOT_PRINTER_ID = 41,
        GL_ACCOUNT = 42,
        DEPARTMENT_TYPES = 43,
        INV_UNITS_FOR_ITEM = 44,
        FNB_STORE_ID = 45,
        FNB_CTRL_CONSUMP_TRAN_TYPE = 46,
        FNB_CTRL_ADJUST_TRAN_TYPE = 47,
        FNB_ADJUST_ITEM = 48,
        FNB_TRANS_FOR_INQUIRY = 49,
        INV_RQ_TYPE = 50,
        FNB_TRANS_OK_DISABLE = 51,
        FNB_DEPARTMENT = 52,
        FNB_UNIT = 53,
        ITEM = 54,
        TRN_ALL_ITEMS = 55,
        TRANSACTION_ITEMS = 56,
        FNB_TRAN_RECIPES = 57,
        FNB_TRAN_INV_ITEMS = 58,
        FNB_TRAN_POS_ITEMS = 59,
        RECIPES = 60,
        FNB_INV_PACK = 61,
        FNB_TRAN_UNIT = 62,
        FBT_FNB_ITEMS_OTH = 63,
        INV_PACK = 64,
        RECIPES_STOCK = 65,
        ADFORM = 66,
        INV_FNB_ITEMS = 67,
        INV_PACK_OTH = 68,
        POTENTIAL_TRAN_TYPE = 69,
        POS_DEPT_STORES = 70,
        SUB_LEDGER = 71
    }

    public enum INVType
    {
        VENDOR = 1,
        ITEM = 2,
        PACK = 3,
        TYPE = 4,
        CLASS = 5,
        BASE_UNITS = 6,
        FXCODE = 7,
        CONTACT = 8,
        DOCUMENT_TYPES = 9,
        DEPT_TYPES = 10,
        USERS = 11,
        MAIN_GROUP_CODE = 12,
        VENDORWITHCONTACT = 13,
        UNIT = 14,
        BRAND = 15,
        CHARGE = 16,
        ITEMS_WITH_DEFAULT_VALUE = 17,
        STORE = 18,
        DEPT = 19,
        PACK_WITH_DEFAULT_VALUE = 20,
        TEMPLATE = 21,
        GL_ACCOUNT = 22,
        VAT_CODE = 23,
        ITEM_VAT_CLASS = 24,
        VENDOR_VAT_CLASS = 25,
        GROUPING_CODE = 26,
        STORE_TYPE = 27,
        ITEM_GROUPS = 28,
        ITEM_GROUP_IDS = 29,
        DEPARTMENT = 30,
        ITEM_STORETYPE = 31,
        ALT_CATEGORIES = 32,
        INDENT_DEPT = 33,
        DEFAULT_DEPT = 34,
        SMALLEST_UNIT = 35,
        PURCHASE_GROUP = 36,
        LOCATION = 37,
        DOC_TYPE = 38,
        VENDOR_TYPE = 39,
        VAT_GROUPING_CODE = 40,
        PO_NUMBER = 41,
        PODOCTYPE = 42,
        QUOTE_REF_NO=43,
        VALIDATE_TEMPLATE = 44,
        REJECTIONS = 45,
        CHARGE_VALUE = 46,
        PO_SCHEDULE_ITEMS = 47,
        ITEM_PO = 48,
        ITEM_VQ_DR = 49,
        /// <summary>
        /// From here the values are implicit, each one more than the member before. DEPARTMENT_TYPE
        /// is 50 (ITEM_VQ_DR is 49), GROUPBASED_ITEMS is 51, and so on down to FNB_GROUP at 80.
        /// Inserting or removing a member anywhere in this run shifts every later value by one.
        /// Adding more than 19 members would reach 100 and duplicate PROPERTY without any compiler
        /// error.
        /// </summary>
        DEPARTMENT_TYPE,
        GROUPBASED_ITEMS,
        TO_DEPT_VALIDATE,
        FROM_DEPT_VALIDATE,
        ITEM_IT,
        GROUP_CODE_VALUE,
        GROUP_CODE,
        PACK_ITEM,
        PO_LEVEL_CHARGE,
        RECV_STORE,
        PACKWITH_OTHERVALUE,
        PACK_VALUES,
        PO_ITEM_CHARGE,
        PO_PACK_CHARGE,
        USERWISE_DEPT_STORE,
        RV_ITEM_PACK,
        ITEM_WITH_UNIT_PACK_DESC,
        BARCODE,
        STORE_DOCTYPE_WISE_ITEM_GROUP,
        REJECTIONS_NEW,
        VENDORWITHCURRENCY,
        PACK_DEFAULT_VALUE,
        RECV_ITEM,
        PACK_ITEM_VALUES,
        RECV_DOC_TYPE,
        ISSUE_NO,
        ADFORM,
        UNIT_VALIDATE,
        FIN_YEAR,
        ADJ_DEPT,
        FNB_GROUP,
        /// <summary>
        /// Explicit numbering starts again at 100, which leaves 81 to 99 free after the implicit
        /// run. The values then rise by one up to APPROVAL_LEVEL at 130.
        /// </summary>
        PROPERTY = 100,
        DESPATCH_NO = 101,
        RQ_DEPT = 102,
        PERIOD = 103,
        CIRCULATING_STORE = 104,
        BOTH_STORE = 105,
        CIRCULATING_STORE_TYPE = 106,
        BOTH_STORE_TYPE = 107,
        NON_CIRCULATING_STORE_TYPE = 108,
        NON_CIRCULATING_STORE=109,
        CPO_PROPERTY = 110,
        IUT_RQ_NUMBER = 111,
        RQ_ITEM =112,
        PROPERTY_ITEM_STOCK =113,
        USERWISE_DEPT_STORE_REQ = 114,
        DEPT_REQ = 115,
        ITEM_FPO = 116,
        HSN_CODE = 117,
        GST_TYPE = 118,
        ITEM_TAX_CLASS = 119,
        ISSUE_TRAN = 120,
        MAIN_ITEM_GROUP = 121,
        SUB_LEDGER = 122,
        ACCOUNT_CODE = 123,
        DEPARTMENT_CODE = 124,
        DEPARTMENT_TYPE_POPUP = 125,
        FNB_POS_RESTAURANTS = 126,
        POS_GROUP = 127,
        POS_ITEMS = 128,
        ADUSER = 129,
        APPROVAL_LEVEL = 130
    }

    /// <summary>
    /// Values run from 1 to 31 with no gaps and no repeats, in the same order as they are declared.
    /// </summary>
    public enum SWOType
    {
      ItemId=1,
      DeptType=2,
      DefaultDepartment = 3,
      ItemGroup = 4,
      Unit = 5,
	  GLAccount = 6,
      ItemVatClass = 7,
      POType = 8,
      POClass = 9,
      Department = 10,
      POCurrency=11,
      Vendor=12,
      Contact=13,
      Charges=14,
      VATCode = 15,
      TDS = 16,
      RateType = 17,
      DeliveryType = 18,
      DefaultDropDownSettings=19,
      WOItem=20,
      ItemsWO=21,
      UnitWO=22,
      ADFORM = 23,
      HSN_CODE = 24,
      ITEM_TAX_CLASS = 25,
      SUB_LEDGER = 26,
      PROPERTY = 27,
      ACCOUNT_CODE = 28,
      DEPARTMENT_CODE = 29,
      SV_BILL_NUMBER = 30,
      ADUSER = 31
    }

    /// <summary>
    /// The values run from 0 to 15 with no gaps, so each member can also serve as a zero-based
    /// position in a sequence of sixteen entries. Renumbering a member would change which position
    /// it names.
    /// </summary>
    public enum LogEntryParam
    {
        UserID = 0,
        PropertyID = 1,
      ModuleID=2,
        ProductID=3,
        LockDB=4,
        DBID=5,
        TableID=6,
        ActionMode=7,
        LockType=8,
        DBServerIP=9,
        DBName=10,
        DBUserId=11,
        DBPassword=12,
        ChainID=13,
        Caller=14,
        DBOptions=15
    }

    public enum LockType
    {
        KL = 0,
        TL = 1,
        DL = 2,
        // Browse locks on a whole table (an empty key) are table locks.
        View = TL,
        AUTO_LOCK = TL,
        ModuleBrw = TL
    }
}
