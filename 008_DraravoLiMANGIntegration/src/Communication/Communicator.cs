using Draravo.LiMA_NG.HardwareAbstraction;
using System;
using System.Collections.Generic;
using System.Net;

namespace Draravo.LiMA_NG.Integration.Communication
{
    /// <summary>
    /// Manages communication sessions to the backend.
    /// </summary>
    /// <remarks>
    /// Communicator is a singleton class with one instance to be initialized and called by everybody who needs data.  
    /// At least once the instance must be configured with a CommunicationConfigurationPack object.
    /// New sessions can be opened and closed.
    /// </remarks>
    public sealed class Communicator
    {
        #region Singleton

        /// <summary>
        /// Communicator singleton instance.
        /// </summary>
        private static Communicator instance;

        /// <summary>
        /// Protocol cache
        /// </summary>
        private Dictionary<string, IProtocol> protocolCache;

        /// <summary>
        /// Configuration settings
        /// </summary>
        private CommunicationConfigurationPack communicationConfig;

        /// <summary>
        /// Provides access to the singleton instance, lazily building one if it was not initialized before.
        /// </summary>
        /// <value>The Communicator instance.</value>
        public static Communicator Instance
        {
            get
            {
                // The first access only creates the instance. OpenSession still throws until
                // Configure has been called.
                if (instance == null)
                {
                    instance = new Communicator();
                }
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="Communicator"/> class from being created.
        /// </summary>
        private Communicator()
        {
            protocolCache = new Dictionary<string, IProtocol>();
        }

        #endregion

        /// <summary>
        /// Configures the specified configuration.
        /// </summary>
        /// <param name="config">The configuration.</param>
        public void Configure(CommunicationConfigurationPack config)
        {
            // Open sessions are closed and dropped before the new config is checked, so a null
            // config still empties the cache before the throw.
            foreach(var e in this.protocolCache)
            {
                e.Value.Close();
            }
            this.protocolCache.Clear();
            this.communicationConfig = config ?? throw new ArgumentNullException("Communication configuration pack may not be null");
        }

        /// <summary>
        /// Sets the user and password given for authentication.
        /// </summary>
        /// <param name="user">The user name.</param>
        /// <param name="pwd">The user password.</param>
        public void SetUser(string user, string pwd)
        {
            // Configure must have been called first.
            if (this.communicationConfig != null)
            {
                // Password:10000:base64salt:hashedpassword, stored in WebUtility encoded form
                byte[] salt = System.Security.Cryptography.RandomNumberGenerator.GetBytes(16);
                this.communicationConfig.AddOrReplace("User", user); // Set user
                // Stored as "10000:<base64 salt>:<hash>", where 10000 is the iteration count passed
                // to the hash and 32 is the output length. The whole string is URL-encoded, so the
                // colons become %3A, and '+', '/' and '=' from base64 are escaped too. A new random
                // salt is taken every time, so one password never gives the same stored value twice.
                this.communicationConfig.AddOrReplace("Password", WebUtility.UrlEncode("10000:" + Convert.ToBase64String(salt) + ":" + 
                    Draravo.LiMA_NG.HardwareAbstraction.Cryptography.Instance.HashAndBase64Encode(pwd, salt, 10000, 32)));
                // Update protocols:
                foreach (var e in this.protocolCache)
                {
                    // Sessions that are already open get the new credentials. The same config
                    // object is passed to each, not a copy.
                    e.Value.Configure(this.communicationConfig);
                }
            }
            else
            {
                throw new InvalidOperationException("Cannot set a user on not configured Communicator!");
            }
        }

        /// <summary>
        /// Opens a new session. If a session was opened earlier and is still in cache, it will be reused.
        /// </summary>
        /// <param name="protocolVersion">The protocol version to use. Options are "LiMAv1", "LiMAv2", "NIPP".</param>
        /// <returns>A protocol instance.</returns>
        public IProtocol OpenSession(string protocolVersion = "LiMAv2")
        {
            if (this.communicationConfig == null)
            {
                throw new InvalidOperationException("Unable to start a communication session without any configuration!");
            }

            IProtocol proto = null;
            // The cache is keyed by the version string, so there is at most one protocol per
            // version. Repeated calls return the same instance.
            if (this.protocolCache.ContainsKey(protocolVersion))
            {
                proto = this.protocolCache[protocolVersion];
            }
            else
            {
                proto = this.CreateProtocol(protocolVersion);
                // The protocol is configured before it is cached, so if Configure throws, nothing
                // is added.
                proto.Configure(this.communicationConfig);
                this.protocolCache.Add(protocolVersion, proto);
            }
            return proto;
        }

        /// <summary>
        /// Creates the protocol instance depending on the given type.
        /// </summary>
        /// <param name="protocolVersion">The protocol version to use. Options are "LiMAv1", "LiMAv2", "NIPP".</param>
        /// <returns>A protocol instance.</returns>
        private IProtocol CreateProtocol(string protocolVersion)
        {
            // Matching is exact and case-sensitive. Any other string throws, and nothing is
            // cached.
            if (protocolVersion == "NIPP")
            {
                return new NIPPProtocol();
            }
            else if (protocolVersion == "LiMAv1")
            {
                return new LiMAv1Protocol();
            }
            else if (protocolVersion == "LiMAv2")
            {
                return new LiMAv2Protocol();
            }
            else
            {
                throw new ProtocolException(ProtocolException.Reason.InternalError,
                    "Unrecognized protocol type " + protocolVersion);
            }
        }

        /// <summary>
        /// Closes the specified session and removes it from the cache.
        /// </summary>
        /// <param name="protocol">The session instance to close.</param>
        public void CloseSession(IProtocol protocol)
        {
            // The lookup goes by protocol.Version, so it must match the key OpenSession used. The
            // cached instance under that key is the one that gets closed.
            if (this.protocolCache.ContainsKey(protocol.Version))
            {
                this.protocolCache[protocol.Version].Close();
                this.protocolCache.Remove(protocol.Version);
            }
            else
            {
                throw new ProtocolException(ProtocolException.Reason.InternalError, "Invalid protocol instace given for CloseSession()!");
            }
        }

        /// <summary>
        /// Sets the password expiration.
        /// </summary>
        /// <param name="days">Password validity in days</param>
        /// <param name="threshold">Password threshold prior expiration</param>
        /// <param name="autoLogout">Period of inactivity which lead to log out</param>
        public void SetPasswordExpiration(int days, int threshold, int autoLogout)
        {
            if (this.communicationConfig != null)
            {
                // Values are stored as strings and later read back with Convert.ToInt32.
                communicationConfig.AddOrReplace("PasswordExpirationDays", days.ToString());
                communicationConfig.AddOrReplace("PasswordThreshold", threshold.ToString());
                communicationConfig.AddOrReplace("AutoLogoutTime", autoLogout.ToString());
                // Update protocols:
                foreach (var e in this.protocolCache)
                {
                    e.Value.Configure(this.communicationConfig);
                }
            }
            else
            {
                throw new InvalidOperationException("Cannot set SetPasswordExpiration threshold on configured Communicator!");
            }
        }

        /// <summary>
        /// Shows a password warning message
        /// </summary>
        /// <returns>The password warning message</returns>
        public string ShowPasswordWarningMessage()
        {
            string warnMessage = string.Empty;
            if (this.communicationConfig != null)
            {
                string passwordExpirationDays = this.communicationConfig.Get("PasswordExpirationDays", "");
                string passwordThreshold = this.communicationConfig.Get("PasswordThreshold", "");

                // A warning is shown only when the remaining days are above 0 and no more than the
                // threshold. With days 5 and threshold 7 it warns, and with days 0 or days 9 it
                // does not. The empty checks come first, so Convert.ToInt32 never sees an empty
                // string.
                if (!string.IsNullOrEmpty(passwordExpirationDays) 
                  && !string.IsNullOrEmpty(passwordThreshold) 
                  && Convert.ToInt32(passwordExpirationDays) > 0 
                  && Convert.ToInt32(passwordExpirationDays) <= Convert.ToInt32(passwordThreshold))
                {
                    warnMessage = string.Format(LNGResourceManager.Instance.GetString("PasswordExpiredWarning"), passwordExpirationDays);
                }
            }
            return warnMessage;
        }

        /// <summary>
        /// Gets the auto logout time.
        /// </summary>
        /// <returns>The auto logout time.</returns>
        public int GetAutoLogoutTime()
        {
            // Returns 0 when there is no config or the key was never set.
            if (this.communicationConfig != null && this.communicationConfig.ContainsKey("AutoLogoutTime"))
            {
                return Convert.ToInt32(communicationConfig.Get("AutoLogoutTime", ""));
            }

            return 0;
        }
    }
}
