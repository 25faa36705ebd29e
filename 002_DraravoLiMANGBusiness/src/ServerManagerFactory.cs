namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// Hands out the server manager for the configured backend: the NIPP manager for NIPP
    /// backends (Intouch and Impress), the generation five manager for all others. The manager is
    /// created on first use and kept until ResetManager, which a change of country calls.
    /// </summary>
    public sealed class ServerManagerFactory
    {
        private static ServerManagerFactory instance;

        private IServerManager manager;

        private ServerManagerFactory()
        {
        }

        public static ServerManagerFactory Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ServerManagerFactory();
                }
                return instance;
            }
        }

        public IServerManager Manager
        {
            get
            {
                if (manager == null)
                {
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                    {
                        manager = new ServerManagerNIPP();
                    }
                    else
                    {
                        manager = new ServerManagerGenFive();
                    }
                }
                return manager;
            }
        }

        /// <summary>
        /// Drops the current manager, so the next access picks one for the backend configured then.
        /// </summary>
        public void ResetManager()
        {
            manager = null;
        }
    }
}
