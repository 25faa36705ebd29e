using Draravo.LiMA_NG.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Business.Others
{
    /// <summary>
    /// Interface to perform Client App Paragon Events related server operations
    /// </summary>
    public interface IParagonEvent
    {
        /// <summary>
        /// Upload the captured paragonEvent List to backend
        /// </summary>
        /// <param name="paragonEventList"></param>
        /// <returns></returns>
        Task<string> UploadEvent(List<ParagonEvent> paragonEventList);
    }
}
