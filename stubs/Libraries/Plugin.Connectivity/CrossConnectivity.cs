// Stand-in for Plugin.Connectivity (not served here): the device's network state, read from the
// machine's network interfaces. The backend stand-in listens on 127.0.0.1, so an interface that is
// up, the loopback included, counts as a connection.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity.Abstractions
{
    /// <summary>
    /// The connectivity members the app reads.
    /// </summary>
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    /// <summary>
    /// Entry point of the plugin: Current is the one connectivity service of the process.
    /// </summary>
    public static class CrossConnectivity
    {
        private static readonly IConnectivity current = new NetworkInterfaceConnectivity();

        public static IConnectivity Current
        {
            get { return current; }
        }

        /// <summary>
        /// Connected while some network interface is not down (Linux reports the loopback as
        /// Unknown rather than Up, so only Down counts as no connection).
        /// </summary>
        private sealed class NetworkInterfaceConnectivity : IConnectivity
        {
            public bool IsConnected
            {
                get
                {
                    return NetworkInterface.GetAllNetworkInterfaces()
                        .Any(networkInterface => networkInterface.OperationalStatus != OperationalStatus.Down);
                }
            }
        }
    }
}
