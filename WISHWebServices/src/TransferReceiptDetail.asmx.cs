/*
 * Declares an ASMX service class with no web methods; it derives straight from WebService, so it
 * has none of WIFServiceBase's credential or logging members.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using System.Xml.Serialization;


[WebService(Namespace = "http://www.dalretro.com/")]
[WebServiceBinding(ConformsTo = WsiProfiles.None)]

public class TransferReceiptDetail : System.Web.Services.WebService
{


    public TransferReceiptDetail()
    {
    }
    
}
