/*
 * Contract for a data-access class: saving XML data, deleting a record, and loading browse or
 * dialog data, each through a DBActivity, with messages passed back in ref strings.
 */
using System.Data;
using BELVANO.WISHDB;

namespace BELVANO.GLDAL
{
    public interface IDAL
    {
        DataSet SaveXMLData(DBActivity LobjCon, int LiMethodID, string[] LsXmlData, ref string LsStatusMsg);
        bool DeleteRecord(DBActivity con, string keys, ref string StatusMsg);
        DataSet LoadBrwData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg);
        DataSet LoadDlgData(DBActivity LobjCon, ref object[] LobjParam, int LiMethodID, ref string LsErrorCode, ref string LsErrorMsg);
    }
}
