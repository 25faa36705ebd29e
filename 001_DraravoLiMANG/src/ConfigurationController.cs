using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Model;

using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Controller to communicate with the configuration manager.
    /// </summary>
    public class ConfigurationController : ControllerBase
    {
        /// <summary>
        /// Set only after every registration in Initialize has succeeded. The key lookups below
        /// check it, while the static properties do not.
        /// </summary>
        private static bool initialized = false;

        /// <summary>
        /// Gets the current user.
        /// </summary>
        /// <value>The current user.</value>
        public static UserDecriptor CurrentUser
        {
            get
            {
                return ConfigurationManager.Instance.CurrentUser;
            }
        }


        /// <summary>
        /// Gets or sets the device I.
        /// </summary>
        /// <value>The device I.</value>
        public static String DeviceID
        {
            get
            {
                return ConfigurationManager.Instance.DeviceID;
            }
            set 
            {
                ConfigurationManager.Instance.DeviceID = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ConfigurationController"/> country configured.
        /// </summary>
        /// <value><c>true</c> if country configured; otherwise, <c>false</c>.</value>
        public static bool CountryConfigured
        {
            // Any exception from the configuration manager counts as not configured instead of
            // being passed on.
            get
            {
                try
                {
                    // A country counts as configured only when a country ID is set and a backend
                    // has been resolved as well.
                    return !String.IsNullOrEmpty(ConfigurationController.CountryID) && ConfigurationManager.Instance.ConfiguredBackend != null;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the country I.
        /// </summary>
        /// <value>The country I.</value>
        public static String CountryID
        {
            get
            {
                return ConfigurationManager.Instance.CountryID;
            }
            set
            {
                ConfigurationManager.Instance.CountryID = value;
            }
        }

        

        public static bool LanguageConfigured
        {
            get
            {
                try
                {
                    return !String.IsNullOrEmpty(LanguageID);
                }
                catch
                {
                    return false; 
                }
            }
        }

        public static string LanguageID
        {
            get
            {
                return ConfigurationManager.Instance.LanguageID;
            }
            set
            {
                ConfigurationManager.Instance.LanguageID = value;
            }
        }

        public static string SelectedMenuFolder
        {
            get;set;
        }
        /// <summary>
        /// Gets the type of the configured backend.
        /// </summary>
        /// <value>The type of the configured backend.</value>
        public static BackendType ConfiguredBackendType
        {
            get
            {
                return ConfigurationManager.Instance.ConfiguredBackendType;
            }
        }

        /// <summary>
        /// Initialize the configuration manager with default config located in assemblies 
        /// and optionally with local config located at local persistent storage.
        /// Also, registers transactionSequenceNumberProvider, which is used for implementation of consequent 
        /// Guid generation within the hardware abstractioin.
        /// </summary>
        /// <returns>The initialize.</returns>
        /// <param name="localConfigPath">Local config path.</param>
        /// <param name="transactionSequenceNumberProvider">Object, which abstracts-out the number series for transaction sequences.</param>
        public static async Task Initialize(string localConfigPath, IConfigProvider transactionSequenceNumberProvider)
        {
            // The order matters: default config first, then local config, then the sequence number
            // provider. A failure at any step leaves initialized false.
            try
            {
                await ConfigurationManager.Instance.RegisterDefaultConfig(localConfigPath);
                await ConfigurationManager.Instance.RegisterLocalConfig(localConfigPath);
                await ConfigurationManager.Instance.RegisterSequenceNumberProvider(transactionSequenceNumberProvider);
            }
            catch (ConfigurationManagerException ex)
            {
                throw new ConfigurationControllerException("Failed to initialize Configuration Manager", ex);
            }
            ConfigurationController.initialized = true;
        }

        /// <summary>
        /// Serializes the configuration to the local storage.
        /// </summary>
        /// <returns>The serialize.</returns>
        public static async Task Serialize()
        {
            await ConfigurationManager.Instance.Serialize();
        }

        /// <summary>
        /// Returns all countries, defined within the configuration, as a list of <see cref="system"/> objects.
        /// </summary>
        /// <returns>The countries.</returns>
        public static List<system> GetCountries()
        {
            try
            {
                return ConfigurationManager.Instance.GetCountries();
            }
            catch (KeyNotFoundException)
            {
                throw new ConfigurationControllerException("Failed to find countries in the configuration!");
            }
        }

        /// <summary>
        ///  Checks if key is available in key value ie config_key and if is_enabled flag is set to 1.
        /// </summary>
        /// <returns><c>true</c>, if by key in section was checked, <c>false</c> otherwise.</returns>
        /// <param name="groupCode">Group code.</param>
        /// <param name="keyCode">Key code.</param>
        /// <param name="configValue">Config value.</param>
        public bool checkByKeyInSection(string groupCode , string keyCode, string configValue)
        {
            // Throws until Initialize has completed, even though this is an instance method.
            if (!initialized)
            {
                throw new System.InvalidOperationException("Attempt to use of unitialized configuration manager!");
            }
            return ConfigurationManager.Instance.checkByKeyInSection(groupCode ,keyCode, configValue);
        }

        /// <summary>
        /// Returns the value of the Key in config_key of the specified config in the Group .
        /// </summary>
        /// <returns>returns the value of the Key in config_key of the specified config in the Group</returns>
        /// <param name="groupCode">provide the value of the config_group the key belongs to .</param>
        /// <param name="keyCode">provides the key to be searched in the config_key table.</param>
        public string checkByKeyInSection(string groupCode ,string keyCode)
        {
            if (!initialized)
            {
                throw new System.InvalidOperationException("Attempt to use of unitialized configuration manager!");
            }
            return ConfigurationManager.Instance.checkByKeyInSection(groupCode, keyCode);
        }

        /// <summary>
        /// Add the specific configuration file into the configuration data object
        /// </summary>
        /// <param name="deviceSpecificConfigFileName">Name of device-specific configuration file, understandable to hardware abstraction</param>
        /// <returns></returns>
        public static async Task AddDeviceSpecificConfig(string deviceSpecificConfigFileName)
        {
            try
            {
                await ConfigurationManager.Instance.RegisterDeviceSpecificConfiguration(deviceSpecificConfigFileName);
            }
            catch (Exception ex)
            {
                throw new ConfigurationControllerException("Failed to add device specific configuration!", ex);
            }
        }
    }
}
