using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// One configuration layer; several providers are merged, and the one with the higher Priority
    /// wins for the same key.
    /// </summary>
    public interface IConfigProvider
    {
        // Configs marked as ReadOnly shall not be allowed to be changed via this interface (but otherwise might be changed)
        bool IsReadOnly { get; set; }

        // Higher Priorities shall override lower Priorities
        int Priority { get; set; }

        // If true (= "dirty"), this provider's configuration set might have to be persisted somewhere relevant
        bool IsModified { get; set; }

        // Retrieve the complete content of this IConfigProvider in a thread-safe manner
        Task<Dictionary<string, object>> ReadAll();

        // Retrieve a single configuration value of this IConfigProvider in a thread-safe manner
        Task<object> ReadKey(string key);

        // Write all configurations in a thread-safe manner
        Task WriteAll(Dictionary<string, object> content);

        // Write a single configuation in a thread-safe manner
        Task WriteKey(string key, object value);
    }
}
