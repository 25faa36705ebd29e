/*
 * Base for controllers: each instance creates its own BusinessBase and passes printer-layout
 * checks to it with the template type and flag unchanged.
 */
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Model;
namespace Draravo.LiMA_NG
{
    public class ControllerBase
    {
        BusinessBase businessBase;

        public ControllerBase()
        {
            businessBase = new BusinessBase();
        }

       public  bool CheckforPrinterLayout(string templatetype, bool isNippRequest = false)
        {
            return businessBase.CheckforPrinterLayout(templatetype, isNippRequest);
        }

    }
}
