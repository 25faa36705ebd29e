/*
 * Contract that turns a dictionary of named values into one string.
 */
using System.Collections.Generic;




namespace Draravo.LiMA_NG.Business
{
    public interface IPrintDataCooking
    {
        string Process(Dictionary<string, object> data);
    }
}
