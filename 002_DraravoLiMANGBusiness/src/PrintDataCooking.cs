/*
 * Base for print-data cookers: SerializeObject turns any model into a JSON string using Json.NET's
 * default JsonConvert settings.
 */
using Newtonsoft.Json;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;


namespace Draravo.LiMA_NG.Business
{
    public class PrintDataCooking
    {
        public string SerializeObject(object objDelivery)
        {
            string result = string.Empty;

            result = JsonConvert.SerializeObject(objDelivery);
            return result;
        }

    }
}
