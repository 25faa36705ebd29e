/*
 * Reads configuration through three providers. Each gives nested dictionaries keyed by group and
 * then by key, with "Group\\Key" paths for reading a single value.
 * LNGXmlDefaultConfigurationProvider parses the backend XML and turns the systems into a list of
 * system objects. XmlConfigurationProvider writes and reads back the device's persisted groups.
 * ConfigurationDA reads the register that DataAccessManager.ProcessConfigurations fills and
 * deletes from. Each test uses its own LocalDatabase, which is disposed at the end.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Xunit;

namespace LiMANG.Tests.DataAccess
{
    // The configuration manager joins what these providers read: the backend configuration and
    // the persisted device data from XML files, and the configuration register from the database.
    [Collection(LocalDatabaseCollection.Name)]
    public class ConfigurationProviderTests
    {
        [Fact]
        public async Task BackendConfigurationGivesItsSystemsAndSettings()
        {
            using (var database = new LocalDatabase())
            {
                string file = Path.Combine(database.Folder, "LiMA-NG-Config.xml");
                // Besides "systems", the XML has one group with a key ("Common/PrintADR") and one
                // plain value ("Version"), the two other shapes checked below.
                File.WriteAllText(file,
                    "<DeviceConfiguration><systems><system name=\"Test\" type=\"LIMA\" host=\"127.0.0.1\" port=\"5080\" protocol=\"http\" /></systems>" +
                    "<Common><PrintADR>1</PrintADR></Common><Version>3</Version></DeviceConfiguration>");

                var content = await new LNGXmlDefaultConfigurationProvider { SourceFileName = file }.ReadAll();

                var root = (Dictionary<string, object>)content["DeviceConfiguration"];
                // The systems element comes back as a typed List of system, while every other
                // element is a dictionary or a string.
                var system = Assert.Single((List<system>)root["systems"]);
                Assert.Equal(("Test", "127.0.0.1", "5080"), (system.name, system.host, system.port));
                Assert.Equal("1", ((Dictionary<string, object>)root["Common"])["PrintADR"]);
                Assert.Equal("3", root["Version"]);
            }
        }

        [Fact]
        public async Task PersistedGroupsAreReadBackAsWritten()
        {
            using (var database = new LocalDatabase())
            {
                string file = Path.Combine(database.Folder, "LiMA-NG-PersistData.xml");
                var provider = new XmlConfigurationProvider { SourceFileName = file, Priority = 1 };
                // Before anything is written the file does not exist, and ReadAll gives an empty
                // result.
                Assert.Empty(await provider.ReadAll());

                var written = new Dictionary<string, object>
                {
                    { "PersistDataModel", new Dictionary<string, object> { { "DID", "DEV01" }, { "SelectedCountryID", "Test" } } },
                    { "NGUser", new Dictionary<string, object> { { "driver1", new Dictionary<string, object> { { "Password", "secret" } } } } }
                };
                // The groups nest to any depth: NGUser holds a dictionary per user and each user
                // holds its keys.
                await provider.WriteAll(written);
                var read = await provider.ReadAll();

                Assert.Equal("DEV01", ((Dictionary<string, object>)read["PersistDataModel"])["DID"]);
                Assert.Equal("secret", ((Dictionary<string, object>)((Dictionary<string, object>)read["NGUser"])["driver1"])["Password"]);
                Assert.Equal("Test", await provider.ReadKey("PersistDataModel\\SelectedCountryID"));
            }
        }

        [Fact]
        public async Task ConfigurationRegisterReplacesKeysPerGroupAndDeletesByKey()
        {
            using (new LocalDatabase())
            {
                // PrintADR is stored in two groups, Common and Trip, to show that keys are kept
                // per group.
                await DataAccessManager.ProcessConfigurations(new List<Configuration>
                {
                    new Configuration { group_code = "Common", key_code = "PrintADR", key_value = "1" },
                    new Configuration { group_code = "Trip", key_code = "PrintADR", key_value = "0" },
                    new Configuration { group_code = "Common", key_code = "Currency", key_value = "EUR" }
                }, new List<Configuration>());
                // The second call updates the key written as "printadr" in Common, and deletes
                // Currency from Common by group and key with no value.
                await DataAccessManager.ProcessConfigurations(
                    new List<Configuration> { new Configuration { group_code = "Common", key_code = "printadr", key_value = "2" } },
                    new List<Configuration> { new Configuration { group_code = "Common", key_code = "Currency" } });

                var provider = new ConfigurationDA();
                var all = await provider.ReadAll();
                // The value written under "printadr" is read back under "PrintADR" as "2".
                Assert.Equal("2", ((Dictionary<string, object>)all["Common"])["PrintADR"]);
                Assert.False(((Dictionary<string, object>)all["Common"]).ContainsKey("Currency"));
                // Trip's PrintADR keeps "0", so the update in Common did not touch the same key in
                // another group.
                Assert.Equal("0", await provider.ReadKey("Trip\\PrintADR"));
            }
        }
    }
}
