using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Draravo.LiMA_NG.Common;
using System.Threading.Tasks;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// The Confoguration Manager of LiMA_NG.
    /// To make use of it, user should do the following:
    /// - Register a global configuration, a local configuration, and a default configuration.
    ///   Those registrations can be performed in any order, the code is thread neutral. However, it is 
    ///   recommended to register the default configuration before registering global and local ones.
    /// - Query any particualr kay to get the configuration value
    /// - Test the configuration value for a particular key
    /// - Update a configuration key and serialize to local
    /// </summary>
    public class ConfigurationManager
    {
        /// <summary>
        ///  The identifier to be assigned to the configuration provider that is used to load a subset of configuration that
        ///  is particular for an individual NG-user. This provider is alwasy assumed registered.
        /// </summary>
        public static readonly string NGUserProviderID = "NGUser";

        /// <summary>
        /// The well-known identifier for the configuration provider that retrieves availalbe languages. The provider is always assumed registered.
        /// </summary>
        public static readonly string LanguagesProviderID = "Languages";

        /// <summary>
        /// The singleton of ConfigurationManager.
        /// </summary>
        private static ConfigurationManager instance = null;

        /// <summary>
        /// The well-known identifier for the configuraiton provide that retrieves a cllection of configurations from CentralDatabase.
        /// </summary>
        private readonly string globalConfigProviderID = "GlobalConfiguration";

		/// <summary>
		/// The well-known identifier for the configuraiton provide that retrieves a cllection of configurations from CentralDatabase.
		/// </summary>
        private readonly string transactionSequenceNumberProviderID = "TransactionSequenceNumber";

        /// <summary>
        /// The well-known identifier for the configuration provider that retrieves a collection of configurations from local.
        /// </summary>
        private readonly string localConfigProviderID = "LocalConfiguration";

        /// <summary>
        /// The well-known identifier for the configuration provider that retrieves a collection of configurations from a "factory defaults".
        /// </summary>
        private readonly string defaultConfigProviderID = "DefaultConfiguration";

        /// <summary>
        /// a provider to serialize new items
        /// </summary>
        private IConfigProvider localConfigProvider;

        /// <summary>
        /// A dictionary of all registered providers
        /// </summary>
        private Dictionary<string, IConfigProvider> providers;

        /// <summary>
        /// A cached set of configuration values
        /// </summary>
        private SortedDictionary<string, Tuple<object, IConfigProvider>> cache;

        private readonly string currentUserKey = "PersistDataModel\\userid";

        private readonly string currentPlantKey = "PersistDataModel\\plant";

        private readonly string lastSyncTimeKey = "PersistDataModel\\LastSyncTime";

        private readonly string languagesKey = "Languages";
        private readonly string defaultLanguageIDKey = "DefaultLanguageID";
        private readonly string ngUserPwdKeyTemplate = "NGUser\\{0}\\Password";
        private readonly string ngUserMenuIDKeyTemplate = "NGUser\\{0}\\MenuID";
        private readonly string ngUserLanguageKeyTemplate = "NGUser\\{0}\\Language";
        private readonly string ngUserFirstNameKeyTempate = "NGUser\\{0}\\FirstName";
        private readonly string ngUserLastNameKeyTemplate = "NGUser\\{0}\\LastName";
        private readonly string ngUserAuxMenuIDKeyTemplate = "NGUser\\{0}\\AuxMenuID";
        private readonly string ngUserChangePwdKeyTemplate = "NGUser\\{0}\\ChangePasswordFlag";

        private readonly Dictionary<string, object> nonPersistentStorage = new Dictionary<string, object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationManager"/> class.
        /// </summary>
        private ConfigurationManager()
        {
            // The cache is a tree: each entry pairs a value or a nested section with the provider
            // that owns it. providers stays null until the first registration.
            this.cache = new SortedDictionary<string, Tuple<object, IConfigProvider>>();
        }



        /// <summary>
        /// Gets the per-process configuration manager.
        /// </summary>
        /// <value>The per-process configuration manager.</value>
        public static ConfigurationManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConfigurationManager();
                }

                return instance; // Avoid DoubleCheckedLocking, see: http://en.wikipedia.org/wiki/Double-checked_locking_pattern
            }
        }

        public UserDecriptor CurrentUser
        {
            get
            {
                var login = this.GetKeyAsStringOrDefault(this.currentUserKey);
                // No stored login yields UserDecriptor.Empty without reading any NGUser keys.
                if (string.IsNullOrEmpty(login))
                {
                    return UserDecriptor.Empty;
                }

                Draravo.LiMA_NG.Model.Language alanguage = null;

                try
                {
                    // The fallback applies only when the key is missing; a stored value that is
                    // not a Language gives null.
                    alanguage = this.GetKey(string.Format(this.ngUserLanguageKeyTemplate, login)) as Draravo.LiMA_NG.Model.Language;
                }
                catch (KeyNotFoundException)
                {
                    // Return empty language descriptor so that English related resources could be loaded
                    alanguage = new Draravo.LiMA_NG.Model.Language { language_code = "EN", id = -1 };
                }

                // Missing user fields become empty strings, and a missing change-password flag
                // becomes false.
                return UserDecriptor.Create(
                    login,
                    this.GetKeyAsStringOrDefault(this.currentPlantKey),
                    this.GetKeyAsStringOrDefault(string.Format(this.ngUserPwdKeyTemplate, login)),
                    this.GetKeyAsStringOrDefault(string.Format(this.ngUserMenuIDKeyTemplate, login)),
                    alanguage,
                    this.GetKeyAsStringOrDefault(string.Format(this.ngUserFirstNameKeyTempate, login)),
                    this.GetKeyAsStringOrDefault(string.Format(this.ngUserLastNameKeyTemplate, login)),
                    this.GetKeyAsStringOrDefault(string.Format(this.ngUserAuxMenuIDKeyTemplate, login)),
                    this.GetKeyAsBoolOrDefault(string.Format(this.ngUserChangePwdKeyTemplate, login))
                    );
            }
        }

        /// <summary>
        /// Registers the configuration provider that provides access to /userdata/Draravo/LiMA_NG/backend-[countrycode].XML.
        /// It is important to register this provider before any call to Synchronize method (e.g. while we login). 
        /// </summary>
        /// <returns>The asynchronous task</returns>
        /// <param name="deviceSpecificConfigFileName">Device specific config file name.</param>
        public async Task RegisterDeviceSpecificConfiguration(string deviceSpecificConfigFileName)
        {
            // Priority 1 equals the persist-data provider's, so when both define a key, the one
            // registered later wins.
            await this.RegisterConfigurationProvider("DeviceSpecificConfig", new XmlConfigurationProvider()
            {
                IsReadOnly = false, // false makes sence because we may need to changed some device specific configuration parameters at run time.
                Priority = 1,
                SourceFileName = deviceSpecificConfigFileName
            });
        }

        /// <summary>
        /// Gets or sets the last syncronization time.
        /// </summary>
        /// <value>The lastsynctime.</value>
        public string LastSyncTime
        {
            get
            {
                return this.GetKeyAsStringOrDefault(this.lastSyncTimeKey);
            }

            set
            {
                // Stored with storeInLocalConfig true, so it falls to the local persist-data
                // provider when no writable owner exists.
                this.SetKeyValue(this.lastSyncTimeKey, value, true);
            }
        }

        public string DeviceID
        {
            get
            {
                // Throws KeyNotFoundException when no device ID is stored, unlike the OrDefault
                // getters.
                return this.GetKeyAsString("PersistDataModel\\DID");
            }

            set
            {
                this.SetKeyValue("PersistDataModel\\DID", value, true);
            }
        }


        public BackendType ConfiguredBackendType
        {
            get
            {
                var country = this.CountryID;
                // CountryID must equal the name of an entry in DeviceConfiguration\systems.
                return new BackendType(this.GetCountries().Find(s => s.name == country).type);
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the country we are running in
        /// </summary>
        public string CountryID
        {
            get
            {
                return this.GetKeyAsString("PersistDataModel\\SelectedCountryID");
            }

            set
            {
                this.SetKeyValue("PersistDataModel\\SelectedCountryID", value, true);
            }
        }

        public Draravo.LiMA_NG.Model.system ConfiguredBackend
        {
            get
            {
                var country = this.CountryID;
                return this.GetCountries().Find(s => s.name == country);
            }
        }


        /// <summary>
        /// Gets or sets the identifier of the language file to use.
        /// </summary>
        /// <value>The config path.</value>
        public string LanguageID
        {
            get
            {
                return this.GetKeyAsString("PersistDataModel\\SelectedLanguageID");
            }

            set
            {
                this.SetKeyValue("PersistDataModel\\SelectedLanguageID", value, true);
            }
        }

        public string DefaultLanguageID
        {
            get
            {
                try
                {
                    // Kept outside the cache, so it is never serialized. A missing entry makes the
                    // indexer throw, which yields an empty string.
                    return nonPersistentStorage[this.defaultLanguageIDKey] as string;
                }
                catch
                {
                    return string.Empty;
                }
            }

            set
            {
                nonPersistentStorage[this.defaultLanguageIDKey] = value;
            }
        }
        /// <summary>
        /// Returns True if a value is given for "Common-> PrintADR"
        /// </summary>
        /// <value><c>true</c> if printing ADR is enabled; otherwise, <c>false</c>.</value>
        public bool HasPrintADRIsEnbled
        {
            get {
                try
                {
                    // GetKeyAsString never returns null, so Trim cannot fail here. A blank or
                    // whitespace-only value counts as disabled.
                    return !string.IsNullOrWhiteSpace(this.GetKeyAsString(string.Join("\\", "Common", "PrintADR")).Trim());
                }   
                    catch (KeyNotFoundException)
                    {
                    return false;
                }
               
                
            }

           
        }


        /// <summary>
        /// Returns True if we have product code in barcode (as a separate field) by looking at the value given for "EnterCylinder-> ProdCodePosition" 
        /// key in DeviceConfiguration. Returns False in case the value specified for "ProdCodePosition" is NONE or if the key.
        /// "EnterCylinder-> ProdCodePosition"is not specified in a given country deviceconfig.xml
        /// </summary>
        /// <value><c>true</c> if this instance has product code in barcode; otherwise, <c>false</c>.</value>
        public bool HasProductCodeInBarcode
        {

            get
            {
                try
                {
                    // Any non-blank value counts as true; the text itself is not compared with
                    // anything.
                    return !string.IsNullOrWhiteSpace(this.GetKeyAsString(string.Join("\\", "EnterCylinder", "ProdCodePosition")).Trim());
                }
                catch (KeyNotFoundException)
                {
                    return false;
                }
            }
            
        }

        public async Task<string> NextTransactionSequenceNumber()
        {
            // DeviceID throws KeyNotFoundException when no device ID is stored, before anything is
            // reloaded.
            var key = "SequenceNumbers\\DID_" + this.DeviceID;
            var val = 1;

			// Reloads first so the counter reflects what the sequence provider holds rather than
			// the cached copy. Unwritten changes owned by that provider are discarded.
			await this.ReloadConfiguration(this.transactionSequenceNumberProviderID);

            try
            {
                val = this.GetKeyAsInt(key) + 1;
                // Three-digit counter that wraps: stored "998" gives "999", and stored "999" gives
                // "001". A missing key or an empty value starts at 1.
                if (val > 999)
                {
                    val = 1;
                }
            }
            catch (KeyNotFoundException)
            {
            }

            // Stored with storeInLocalConfig false, so the key or its SequenceNumbers section must
            // already belong to a writable provider; otherwise InvalidOperationException is
            // thrown. "D03" and "D3" both pad to three digits, e.g. 7 becomes "007".
            this.SetKeyValue(key, val.ToString("D03"), false);
			// Writes the items owned by the sequence provider whether or not IsModified is set.
			await this.SerializeSingleProvider(this.transactionSequenceNumberProviderID);

            return val.ToString("D3");
        }

        public void SetCurrentUser(string userID, string plantID, string pwd = null)
        {
            this.SetKeyValue(this.currentUserKey, userID, true);
            this.SetKeyValue(this.currentPlantKey, plantID, true);
            // The password is written only when given, under the user's NGUser key, with local
            // storage allowed.
            if (pwd != null)
            {
                this.SetKeyValue(string.Format(this.ngUserPwdKeyTemplate, userID), pwd, true);
            }
        }

        public async Task UpdateUserRecord(string userID, string firstName, string lastName, string pwd, string languageCode, string menuID, string auxMenuID, string changePwd)
        {
            // Cache entries are changed before the NGUser provider is called, so a failure in that
            // call leaves the new values cached. The NGUser provider must be registered
            // (RegisterLocalConfig with isUserLoggedIn true), or the final dictionary lookup
            // throws KeyNotFoundException.
            if (string.IsNullOrEmpty(userID))
            {
                throw new ConfigurationManagerException("UserID is required to update the user record!");
            }

            // A null argument leaves that field unchanged, while an empty string is written.
            // Values use storeInLocalConfig false, so each key or its parent section must belong
            // to a writable provider.
            if (firstName != null)
            {
                this.SetKeyValue(string.Format(this.ngUserFirstNameKeyTempate, userID), firstName, false);
            }

            if (lastName != null)
            {
                this.SetKeyValue(string.Format(this.ngUserLastNameKeyTemplate, userID), lastName, false);
            }

            if (pwd != null)
            {
                this.SetKeyValue(string.Format(this.ngUserPwdKeyTemplate, userID), pwd, false);
            }

            if (languageCode != null)
            {
                // GetLanguage throws KeyNotFoundException for an unknown code, and fields set
                // above stay changed in the cache.
                this.SetKeyValue(string.Format(this.ngUserLanguageKeyTemplate, userID), this.GetLanguage(languageCode), false);
            }

            if (menuID != null)
            {
                this.SetKeyValue(string.Format(this.ngUserMenuIDKeyTemplate, userID), menuID, false);
            }

            if (auxMenuID != null)
            {
                this.SetKeyValue(string.Format(this.ngUserAuxMenuIDKeyTemplate, userID), auxMenuID, false);
            }

			if (changePwd != null)
			{
				this.SetKeyValue(string.Format(this.ngUserChangePwdKeyTemplate, userID), changePwd, false);
			}

            // this operation is committed directly to backend database and then is serialized to local.
            await (this.providers[NGUserProviderID] as NGUserConfigurationProvider).UpdateUserRecord(userID, firstName, lastName, pwd, languageCode, menuID, auxMenuID, changePwd);
        }

        public List<Draravo.LiMA_NG.Model.system> GetCountries()
        {
			return this.GetKey("DeviceConfiguration\\systems") as List<Draravo.LiMA_NG.Model.system>;
        }

        private Dictionary<string, Model.Language> GetLanguages()
        {
            var result = new Dictionary<string, Model.Language>();
            // Indexes the cache with the provider ID, so this relies on the Languages provider
            // delivering a top-level section named exactly like LanguagesProviderID. It throws
            // KeyNotFoundException when that provider has not been loaded.
            foreach (var o in this.cache[LanguagesProviderID].Item1 as SortedDictionary<string, Tuple<object, IConfigProvider>>)
            {
                result.Add(o.Key, o.Value.Item1 as Model.Language);
            }

            return result;
        }

        public Draravo.LiMA_NG.Model.Language GetLanguage(string languageCode)
        {
            return this.GetKey(this.languagesKey + "\\" + languageCode) as Draravo.LiMA_NG.Model.Language;
        }

        /// <summary>
        /// Reloads the configuration for the specified registered provider.
		/// Note: This probably destroys any user configurations that have been made since last registration of provider.
        /// </summary>
        /// <returns>The configuration.</returns>
        /// <param name="configurationProviderID">Configuration provider I.</param>
        /// <exception cref="System.ArgumentException">configurationProviderID is invalid</exception>
        /// <exception cref="Exception">Provider was not registered</exception>
        public async Task ReloadConfiguration(string configurationProviderID)
        {
			if (string.IsNullOrWhiteSpace (configurationProviderID)) {
				throw new ArgumentException (LNGResourceManager.Instance.GetString("InvalidConfigurationProvideID"));
			}

			if (this.providers == null || !providers.ContainsKey (configurationProviderID)) {
				throw new Exception (string.Format(LNGResourceManager.Instance.GetString("ConfigurationProviderWasNotRegisteredYet"), configurationProviderID));
			} else {
				var provider = this.providers [configurationProviderID];
				// Unload before load, so values the provider no longer supplies disappear. Runtime
				// changes owned by this provider and not yet written are lost, and its values
				// compete again on priority with everything already cached.
				this.UnloadConfiguration (provider);
				await this.LoadConfiguration (configurationProviderID, provider);
			}
        }


        /// <summary>
        /// Registers the global configuration provider. There is no sense to deregister this guy. 
        /// Even if we want somehow deregister it without finalizing ConfigurationManager class, after such operations  
        /// nobody will be able to query configuration by keys. The "word" "deregister" is not a case at all. It even doesn't cover
        /// dynamic change of cobfiguration source.
        /// </summary>
        /// <returns>A task to register the global configuration</returns>
        public async Task RegisterGlobalConfig()
        {
            await this.RegisterConfigurationProvider(this.globalConfigProviderID, new ConfigurationDA());
        }

        public async Task ReloadGlobalConfig()
        {
            await this.ReloadConfiguration(this.globalConfigProviderID);
        }

        /// <summary>
        /// Registers the local configuration providers.
        /// </summary>
        /// <returns>The local config.</returns>
        /// <param name="localConfigPath">Local config path.</param>
        /// <param name="isUserLoggedIn"></param>
        public async Task RegisterLocalConfig(string localConfigPath, bool isUserLoggedIn = false)
        {
            if (isUserLoggedIn)
            {
                // Languages must load before NGUser, because the NGUser provider receives a
                // snapshot of the language dictionary when it is constructed.
                // ReloadLanguageConfiguration replaces that snapshot.
                await this.RegisterConfigurationProvider(LanguagesProviderID, new LanguagesConfigurationProvider());
                await this.RegisterConfigurationProvider(NGUserProviderID, new NGUserConfigurationProvider { Languages = this.GetLanguages() });

                this.SetDefaultLanguageID();
            }
            else
            {
                // Only this branch sets localConfigProvider, which every local-storage write in
                // UpdateOrInsert depends on.
                this.localConfigProvider = new XmlConfigurationProvider()
                {
                    IsReadOnly = false,
                    Priority = 1,
                    SourceFileName = string.Format("{0}/{1}", localConfigPath, "LiMA-NG-PersistData.xml")
                };

                await this.RegisterConfigurationProvider(this.localConfigProviderID, this.localConfigProvider);
            }

        }

        public async Task RegisterDefaultConfig(string defaultConfigPath)
        {
            try
            {
                await this.RegisterConfigurationProvider(
                    defaultConfigProviderID,
					new LNGXmlDefaultConfigurationProvider()
                    {
                        SourceFileName = string.Format("{0}/{1}", defaultConfigPath, "LiMA-NG-Config.xml")
                    });
            }
            catch(Exception ex)
            {
                // Any failure while registering the default provider surfaces as
                // ConfigurationManagerException with the cause as inner exception.
                throw new ConfigurationManagerException("Cannot read default configuration", ex);
            }
        }

		/// <summary>
		/// Register the XmlPersistantConfigurationProvider, which tracks the transaction sequence number key.
		/// </summary>
		/// <returns>The sequence number provider.</returns>
		/// <param name="tsnp">Tsnp.</param>
		public async Task RegisterSequenceNumberProvider(IConfigProvider tsnp)
		{
			await this.RegisterConfigurationProvider (transactionSequenceNumberProviderID, tsnp);		
		}


        /// <summary>
        /// Registers the configuration provider. Such a provider may change configuration on the fly. That feature is used, for example, to cache 
        /// configurations from remote source. This interface allows the provider to tell the manager that it is modified and can be serialized.
        /// </summary>
        /// <returns>The configuration provider.</returns>
        /// <param name="configurationProviderID">Configuration provider identifier.</param>
        /// <param name="provider">Provider.</param>
        public async Task RegisterConfigurationProvider(string configurationProviderID, IConfigProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentException(LNGResourceManager.Instance.GetString("ConfigurationProviderMayNotBeNull"));
            }

            if (string.IsNullOrWhiteSpace(configurationProviderID))
            {
                throw new ArgumentException(LNGResourceManager.Instance.GetString("InvalidConfigurationProvideID"));
            }

            if (this.providers == null)
            {
                this.providers = new Dictionary<string, IConfigProvider>
				{
                    { configurationProviderID, provider }
                };
            }
            else
            {
                // A duplicate ID keeps the provider first registered under it. The new provider's
                // items are still merged into the cache below, tagged with the new provider.
                if (!this.providers.ContainsKey(configurationProviderID))
                {
                    this.providers.Add(configurationProviderID, provider);
                }
            }

            await this.LoadConfiguration(configurationProviderID, provider);
        }

        /// <summary>
        /// Ideally this method shouild invoke ConfigurationProvider.Dispose. Should be not called when the APP is doing work. 
        /// </summary>
        /// <param name="configurationProviderID">The string ID of the provider.</param>
        public void DeregisterConfigurationProvider(string configurationProviderID)
        {
			if (string.IsNullOrWhiteSpace (configurationProviderID)) {
				throw new ArgumentException (LNGResourceManager.Instance.GetString("InvalidConfigurationProvideID"));
			}

			if (this.providers == null || !this.providers.ContainsKey (configurationProviderID)) {
				throw new Exception (string.Format(LNGResourceManager.Instance.GetString("ConfigurationProviderWasNotRegisteredYet"), configurationProviderID));
			} else {
				var provider = this.providers [configurationProviderID];
				// The provider's values leave the cache before it is dropped. Sections it created
				// that still hold other keys remain tagged with it.
				this.UnloadConfiguration (provider);

				this.providers.Remove (configurationProviderID);
			}
        }

        public async Task ReloadLanguageConfiguration()
        {
            // After the reload the NGUser provider gets a fresh language snapshot and the default
            // language ID is recomputed. The NGUser provider must already be registered.
            await this.ReloadConfiguration(LanguagesProviderID);

            (this.providers[NGUserProviderID] as NGUserConfigurationProvider).Languages = this.GetLanguages();

            this.SetDefaultLanguageID();
        }

        public string GetKeyAsString(string key)
        {
            var val = this.GetKey(key);
            if (val != null)
            {
                return val.ToString();
            }

            return string.Empty;
        }

        public string GetKeyAsStringOrDefault(string key, string def = "")
        {
            try
            {
                return this.GetKeyAsString(key);
            }
            catch (KeyNotFoundException)
            {
                return def;
            }
        }

        public int GetKeyAsInt(string key)
        {
            var sval = this.GetKeyAsString(key);

            // An empty value yields 0, not the default passed to GetKeyAsIntOrDefault.
            if (string.IsNullOrEmpty(sval))
            {
                return 0;
            }

            // Non-numeric or out-of-range text throws FormatException or OverflowException, which
            // the OrDefault variant does not catch.
            return int.Parse(sval);
        }

        public int GetKeyAsIntOrDefault(string key, int def = 0)
        {
            try
            {
                return this.GetKeyAsInt(key);
            }
            catch (KeyNotFoundException)
            {
                return def;
            }
        }

        public bool GetKeyAsBool(string key)
        {
            var result = false;
            var bstr = this.GetKeyAsString(key);
            if (!string.IsNullOrEmpty(bstr))
            {
                try
                {
                    // bool.Parse accepts "true" and "false" in any case. Otherwise "1" and "yes"
                    // in any case are true, and anything else is false.
                    result = bool.Parse(bstr);
                }
                catch(FormatException)
				{
					//This is in case the bstr is "0"/"1"
                    result = bstr.Equals("1") || bstr.ToUpper().Equals("YES");
                }
            }

            return result;
        }

        public bool GetKeyAsBoolOrDefault(string key, bool def = false)
        {
            try
            {
                return this.GetKeyAsBool(key);
            }
            catch (KeyNotFoundException)
            {
                return def;
            }
        }

        /// <summary>
        /// Parses the key and down to the bottom of the tree. Returns the object from the configuration values. 
        /// All configuration values are taken from the cached dictionary.
        /// </summary>
        /// <returns>The key and obtain not null value</returns>
        /// <param name="key">The string key</param>
        public object GetKey(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException(string.Format(LNGResourceManager.Instance.GetString("InvalidKey"), key));
            }

            var parts = this.ParseKey(key);
            if (parts.Count < 1)
            {
                throw new ArgumentException(string.Format(LNGResourceManager.Instance.GetString("InvalidKey"), key));
            }

            try
            {
                return this.FindKey(parts, this.cache);
            }
            catch (KeyNotFoundException)
            {
                // Rewrapped so the message carries the full key rather than the failing part.
                throw new KeyNotFoundException(string.Format(LNGResourceManager.Instance.GetString("KeyWasNotFoundInTheJoinedConfigurationCache"), key));
            }
        }

        public void SetKeyValue(string key, object value, bool storeInLocalConfig = true)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException(string.Format(LNGResourceManager.Instance.GetString("InvalidKey"), key));
            }

            var parts = this.ParseKey(key);
            if (parts.Count < 1)
            {
                throw new ArgumentException(string.Format(LNGResourceManager.Instance.GetString("InvalidKey"), key));
            }

            this.UpdateOrInsert(parts, value, this.cache, null, storeInLocalConfig);
        }

		/// <summary>
		/// Writes all modified values in all registered providers.
		/// </summary>
		/// <returns>The task</returns>
        public async Task Serialize()
        {
			// Only providers flagged IsModified are written, and the flag is not reset here.
			foreach(var prov in this.providers)
			{
				if (prov.Value.IsModified) {
					await prov.Value.WriteAll(this.SelectItems (prov.Value));
				}
			}
        }


        public bool checkByKeyInSection(string groupCode, string keyCode, string configValue)
        {
            // NotRequired fails the check, RequiredAndValidate compares against configuration, and
            // any other code passes.
            var validationCode = this.IsEligibleforValidations(keyCode);


            if (validationCode.Equals(CommonBase.ConfigKeyValidationResultCode.NotRequired))
            {
               return false;
            }
            else if (validationCode.Equals(CommonBase.ConfigKeyValidationResultCode.RequiredAndValidate))
            {
                if (keyCode == "ValidSerialChar" || keyCode == "ValidSerialCharLDB")
                {
                    // Every character of configValue, upper-cased, must appear in the configured
                    // set: configured "ABC123" accepts "a1" but rejects "a4". An empty configValue
                    // passes; a missing key rejects any non-empty value.
                    var serialchar = this.GetKeyAsStringOrDefault(string.Format("{0}\\{1}", groupCode, keyCode));
                    foreach (char c in configValue)
                    {
                        if (!serialchar.Contains(c.ToString().ToUpperInvariant()))
                        {
                            return false;
                        }
                    }

                    return true;
                }

                // With the key missing, configValue is its own default, so the check passes. The
                // comparison is ordinal and case-sensitive.
                return this.GetKeyAsStringOrDefault(string.Format("{0}\\{1}", groupCode, keyCode), configValue).Equals(configValue);
            }
            else
            {
                return true;
            }
        }

        public bool checkForKeyPadType(string groupCode, string keyCode)
        {
            // True when the configured value contains no ASCII letters, including when the key is
            // missing.
            return !Regex.IsMatch(this.GetKeyAsStringOrDefault(string.Format("{0}\\{1}", groupCode, keyCode)), "[a-zA-Z]");
        }

        public string checkByKeyInSection(string groupCode, string keyCode)
        {
            try
            {
                // Any exception, not only a missing key, yields an empty string.
                return this.GetKeyAsString(string.Format("{0}\\{1}", groupCode, keyCode));
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private Dictionary<string, object> SelectItems(IConfigProvider provider)
        {
            var result = new Dictionary<string, object>();
            // The root is wrapped in a tuple with no provider so the first recursion treats the
            // whole cache as a section.
            this.DrillDown(string.Empty, new Tuple<object, IConfigProvider>(this.cache, null), provider, result);
            return result;
        }

        private void DrillDown(string key, Tuple<object, IConfigProvider> item, IConfigProvider provider, Dictionary<string, object> result)
        {
            if (item.Item1 is SortedDictionary<string, Tuple<object, IConfigProvider>>)
            {
                foreach (var kvp in item.Item1 as SortedDictionary<string, Tuple<object, IConfigProvider>>)
                {
                    var newKey = key;
                    if (!string.IsNullOrEmpty(newKey))
                    {
                        newKey += "\\";
                    }

                    newKey += kvp.Key;

                    this.DrillDown(newKey, kvp.Value, provider, result);
                }
            }
            else
            {
                // Reference comparison: only leaves owned by exactly this provider instance are
                // written. Section tags are ignored, and sections are rebuilt from the key path.
                if (item.Item2 == provider)
                {
                    this.InsertKeyValue(key, item.Item1, result);
                }
            }
        }

        private void InsertKeyValue(string key, object value, Dictionary<string, object> result)
        {
            // Rebuilds nesting from the backslash-joined path, e.g. "Common\PrintADR" becomes
            // result["Common"]["PrintADR"].
            var parts = this.ParseKey(key);
            var section = result;
            for (int i = 0; i < parts.Count; i++)
            {
                if (i + 1 < parts.Count)
                {
                    if (section.ContainsKey(parts[i]))
                    {
                        section = section[parts[i]] as Dictionary<string, object>;
                    }
                    else
                    {
                        var newsec = new Dictionary<string, object>();
                        section.Add(parts[i], newsec);
                        section = newsec;
                    }
                }
                else
                {
                    section.Add(parts[i], value);
                }
            }
        }

        private void UpdateOrInsert(List<string> parts, object value, SortedDictionary<string, Tuple<object, IConfigProvider>> section, IConfigProvider configProvider, bool storeInLocalConfig)
        {
            string part = parts[0];
            Tuple<object, IConfigProvider> e;
            if (section.ContainsKey(part))
            {
                e = section[part];

                if (parts.Count == 1)
                {
                    // Overwriting a value owned by a read-only provider is allowed only when the
                    // caller asks to store in the local configuration.
                    if (e.Item2.IsReadOnly && !storeInLocalConfig)
                    {
                        throw new InvalidOperationException(string.Format(LNGResourceManager.Instance.GetString("CanNotChangeValue"), part));
                    }

                    if (e.Item1 is SortedDictionary<string, Tuple<object, IConfigProvider>>)
                    {
                        throw new InvalidOperationException(string.Format(LNGResourceManager.Instance.GetString("IncompleteKey"), part));
                    }
                    else
                    {
                        // A value taken over from a read-only provider moves to the local
                        // provider, so the next Serialize writes it to the persist-data file. The
                        // read-only provider's value stays out of the cache until that provider is
                        // reloaded.
                        var owner = e.Item2.IsReadOnly ? this.localConfigProvider : e.Item2;
                        section[part] = new Tuple<object, IConfigProvider>(value, owner);
                        owner.IsModified = true;
                    }
                }
                else
                {
                    if (!(e.Item1 is SortedDictionary<string, Tuple<object, IConfigProvider>>))
                    {
                        throw new InvalidOperationException(string.Format(LNGResourceManager.Instance.GetString("KeyPartDoesNotHaveChildren"), part));
                    }

                    // parts is consumed as the recursion descends. ParseKey builds a fresh list on
                    // every call, so no caller keeps a shortened list.
                    parts.RemoveAt(0);

                    this.UpdateOrInsert(parts, value, e.Item1 as SortedDictionary<string, Tuple<object, IConfigProvider>>, e.Item2, storeInLocalConfig);
                }
            }
            else // key not found
            {
                // At the top level (no parent provider) or beneath a read-only section, a missing
                // key can only be created in the local provider. That provider is set only by
                // RegisterLocalConfig with isUserLoggedIn false.
                var needsNewSection = false;
                if (configProvider == null)
                {
                    needsNewSection = true;
                }
                else if (configProvider.IsReadOnly)
                {
                    needsNewSection = true;
                }

                if (needsNewSection)
                {
                    if (storeInLocalConfig)
                    {
                        if (parts.Count == 1)
                        {
                            section.Add(part, new Tuple<object, IConfigProvider>(value, this.localConfigProvider));
                            this.localConfigProvider.IsModified = true;
                        }
                        else
                        {
                            var mysection = new SortedDictionary<string, Tuple<object, IConfigProvider>>();
                            section.Add(part, new Tuple<object, IConfigProvider>(mysection, this.localConfigProvider));
                            parts.RemoveAt(0);

                            UpdateOrInsert(parts, value, mysection, this.localConfigProvider, true);
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException(string.Format(LNGResourceManager.Instance.GetString("CannotInsertValueIntoReadonlyConfiguration"), part));
                    }
                }
                else
                {
                    // Beneath a writable section the new key belongs to that section's provider,
                    // even when storeInLocalConfig is true.
                    if (parts.Count == 1)
                    {
                        section.Add(part, new Tuple<object, IConfigProvider>(value, configProvider));
                        configProvider.IsModified = true;
                    }
                    else
                    {
                        var mysection = new SortedDictionary<string, Tuple<object, IConfigProvider>>();
                        section.Add(part, new Tuple<object, IConfigProvider>(mysection, configProvider));
                        parts.RemoveAt(0);

                        UpdateOrInsert(parts, value, mysection, configProvider, storeInLocalConfig);
                    }
                }
            }
        }

        /// <summary>
        /// Unload the configuration.
        /// </summary>
        /// <param name="configurationProvider">Configuration provider.</param>
        private void UnloadConfiguration(IConfigProvider configurationProvider)
        {
            this.UnloadSection(this.cache, configurationProvider);
        }

        /// <summary>
        /// Parses the key into units
        /// </summary>
        private List<string> ParseKey(string key)
        {
            // Empty segments are dropped, so "\A\\B\" and "A\B" address the same entry. A key made
            // only of backslashes has no parts and is rejected by the callers.
            return new List<string>(key.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Traverse the found section by configuration provider. 
        /// </summary>
        /// <param name="section">the cache or sub-section</param>
        /// <param name="configurationProvider">Config provider.</param>
        private void UnloadSection(SortedDictionary<string, Tuple<object, IConfigProvider>> section, IConfigProvider configurationProvider)
        {
            // Keys are copied first because removing entries from a SortedDictionary while
            // enumerating it throws.
            var keysToRemove = new List<string>(section.Keys);
            foreach (var key in keysToRemove)
            {
                var item = section[key];
                if (!(item.Item1 is SortedDictionary<string, Tuple<object, IConfigProvider>>))
                {
                    // key with values
                    if (item.Item2 == configurationProvider)
                    {
                        section.Remove(key);
                    }
                }
                else
                {
                    // section
                    var sec = item.Item1 as SortedDictionary<string, Tuple<object, IConfigProvider>>;
                    this.UnloadSection(sec, configurationProvider);

                    // Sections left empty are removed whichever provider created them. A section
                    // that still holds other providers' keys stays, still tagged with its original
                    // provider.
                    if (sec.Count == 0)
                    {
                        section.Remove(key);
                    }
                }
            }
        }

        private async Task LoadConfiguration(string configurationProviderID, IConfigProvider provider)
        {
            this.LoadSection(await provider.ReadAll(), this.cache, provider);
        }

        /// <summary>
        /// Parses the dictionary of cgfItems and put all recognized tags into a sorted tree. Duplicated keys are resolved on priority basis.
        /// </summary>
        /// <param name="cfgItems">Configuration provider output.</param>
        /// <param name="recipient">Recipient.</param>
        /// <param name="provider">Configuration provider.</param>
        private void LoadSection(Dictionary<string, object> cfgItems, SortedDictionary<string, Tuple<object, IConfigProvider>> recipient, IConfigProvider provider)
        {
            foreach (var n in cfgItems)
            {
                // if it's a section go on recursion
                if (n.Value is Dictionary<string, object>)
                {
                    SortedDictionary<string, Tuple<object, IConfigProvider>> sec = null;
                    if (!recipient.ContainsKey(n.Key))
                    {
                        // "ziehen" subsection
                        sec = new SortedDictionary<string, Tuple<object, IConfigProvider>>();
                        // A new section is tagged with the provider that first brings it. Later
                        // providers merge into it without changing that tag, and the tag decides
                        // which provider owns keys inserted beneath it at run time.
                        recipient.Add(n.Key, new Tuple<object, IConfigProvider>(sec, provider));
                    }
                    else
                    {
                        // re-use an existing subsection
                        if (recipient[n.Key].Item1 is SortedDictionary<string, Tuple<object, IConfigProvider>>)
                        {
                            sec = recipient[n.Key].Item1 as SortedDictionary<string, Tuple<object, IConfigProvider>>;
                        }
                        else
                        { // a raw key overlaps subsection???!!!!!
                            // When a plain value already sits where this provider brings a
                            // section, the provider with equal or higher priority wins. It
                            // replaces the value with a fresh section; otherwise the provider's
                            // whole subtree at this key is skipped.
                            if (recipient[n.Key].Item2.Priority <= provider.Priority)
                            {
                                sec = new SortedDictionary<string, Tuple<object, IConfigProvider>>();
                                recipient[n.Key] = new Tuple<object, IConfigProvider>(sec, provider);
                            }
                            else
                            {
                                // skip this key. this is not a right place
                                continue;
                            }
                        }
                    }

                    this.LoadSection(n.Value as Dictionary<string, object>, sec, provider);
                }
                else
                {
                    // ziehen key (value)
                    if (!recipient.ContainsKey(n.Key))
                    {
                        recipient.Add(n.Key, new Tuple<object, IConfigProvider>(n.Value, provider));
                    }
                    else
                    {
                        // such key is already here.
                        if (recipient[n.Key].Item2.Priority <= provider.Priority)
                        {
                            recipient[n.Key] = new Tuple<object, IConfigProvider>(n.Value, provider);
                        }
                        else
                        {
                            // skip this key. It may not be placed here.
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Traverses the specified cache by depth first. Prioritization of configurations is done on each registration step therefore no more priority check is needed on this step. 
        /// </summary>
        /// <returns>The key.</returns>
        /// <param name="parts">Parts.</param>
        /// <param name="section">Section.</param>
        private object FindKey(List<string> parts, SortedDictionary<string, Tuple<object, IConfigProvider>> section)
        {
            if (parts.Count > 0)
            {
                if (parts.Count == 1)
                {
                    // A missing part throws KeyNotFoundException from the indexer, which GetKey
                    // rewraps with the full key. A key naming a section returns the
                    // SortedDictionary itself.
                    return section[parts[0]].Item1;
                }
                else
                {
                    var first = parts[0];
                    parts.RemoveAt(0);
                    return this.FindKey(parts, section[first].Item1 as SortedDictionary<string, Tuple<object, IConfigProvider>>);
                }
            }

            // Reached only when parts is empty.
            throw new KeyNotFoundException("Key [" + string.Join("//", parts) + "] is not found in the configuration");
        }

        private CommonBase.ConfigKeyValidationResultCode IsEligibleforValidations(string keyCode)
        {
            // The backend type is read from configuration on every call. Keys and backends not
            // listed here require validation.
            switch (this.ConfiguredBackendType.TypeOfBackend)
            {
                case BackendType.BackendTypes.BACKEMD_NIPP_INTOUCH:
                    if (keyCode == "UseTempTag" || keyCode == "UseTempTagDirectDelivery")
                    {
                        return CommonBase.ConfigKeyValidationResultCode.NotRequired;
                    }

                    break;
                case BackendType.BackendTypes.BACKEND_NIPP_IMPRESS:
                    switch (keyCode)
                    {
                        case "AskForQuantityReturn":
                        case "AskForQuantityDelivery":
                            return CommonBase.ConfigKeyValidationResultCode.RequiredAndNotValidate;
                        case "UseTempTag":
                        case "UseTempTagDirectDelivery":
                        case "DeliveryNbrType":
                            return CommonBase.ConfigKeyValidationResultCode.NotRequired;
                    }

                    break;
                case BackendType.BackendTypes.BACKEND_LIMA_LT2:
                    if (keyCode == "DirectDelSignatureEnabled")
                    {
                        return CommonBase.ConfigKeyValidationResultCode.RequiredAndNotValidate;
                    }

                    break;
                default:
                    return CommonBase.ConfigKeyValidationResultCode.RequiredAndValidate;
            }

            return CommonBase.ConfigKeyValidationResultCode.RequiredAndValidate;
        }

		/// <summary>
		/// Serializes a single provider
		/// </summary>
		/// <returns>The single provider.</returns>
		/// <param name="providerID">Provider identifier.</param>
		private async Task SerializeSingleProvider(string providerID)
		{
			var prov = this.providers [providerID];
			await prov.WriteAll (this.SelectItems (prov));
		}

        private void SetDefaultLanguageID()
        {
            try
            {
                // Falls back to "0" when the default language is missing or its lookup fails for
                // any reason.
                this.DefaultLanguageID = (this.GetKey("Languages\\" + CommonBase.DefaultLanguageCode) as Draravo.LiMA_NG.Model.Language).id.ToString();
            }
            catch
            {
                this.DefaultLanguageID = "0";
            }
        }
    }
}
