/*
 * Copies the configuration file the app ships into a fresh folder and has
 * ConfigurationController.Initialize read it. It then checks that the "Local backend" system is
 * offered with its host and port and that it can be chosen as the country. A device specific XML
 * file is added afterwards, and the test checks that its key is readable and that the system is
 * still offered. The finally block registers the device's own Configuration folder again and sets
 * the country back to "Test", so the other tests in the collection see their usual configuration.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Draravo.LiMA_NG;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using LiMANG.Tests.Business;
using Xunit;

namespace LiMANG.Tests.Controllers
{
    // The app's start: MainActivity installs the shipped backend configuration into the
    // Configuration folder and ConfigurationController.Initialize reads it, so the country
    // selection offers its systems; a device specific configuration overrides them.
    [Collection(BusinessCollection.Name)]
    public class ConfigurationControllerTests
    {
        // The asset as the Droid project ships it, found from the test's folder up to the
        // solution's.
        private static string ShippedConfiguration()
        {
            // The search starts at the test's output folder and goes up one parent at a time until
            // the folder holding LiMANG.sln is found.
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "LiMANG.sln")))
            {
                folder = folder.Parent;
            }
            return Path.Combine(folder.FullName, "005_DraravoLiMANGDroid", "Assets", "LiMA-NG-Config.xml");
        }

        private readonly BusinessDevice device;

        public ConfigurationControllerTests(BusinessDevice device)
        {
            this.device = device;
        }

        [Fact]
        public async Task ShippedConfigurationOffersTheLocalBackend()
        {
            // A random folder name under the database folder keeps each run from reading another
            // run's files.
            string folder = Path.Combine(device.Database.Folder, "shipped-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.Copy(ShippedConfiguration(), Path.Combine(folder, "LiMA-NG-Config.xml"));
            // An empty SequenceNumbers file is the source of the XmlConfigurationProvider with
            // priority 1 that is passed to Initialize.
            File.WriteAllText(Path.Combine(folder, "SequenceNumbers.xml"), "<SequenceNumbers />");
            try
            {
                await ConfigurationController.Initialize(folder, new XmlConfigurationProvider { Priority = 1, SourceFileName = Path.Combine(folder, "SequenceNumbers.xml") });

                // Assert.Single with a filter also checks that "Local backend" is offered exactly
                // once.
                var backend = Assert.Single(ConfigurationController.GetCountries(), country => country.name == "Local backend");
                Assert.Equal("127.0.0.1", backend.host);
                Assert.Equal("5080", backend.port);
                // Choosing the country by its name is what makes CountryConfigured true and sets
                // the backend type.
                ConfigurationController.CountryID = "Local backend";
                Assert.True(ConfigurationController.CountryConfigured);
                Assert.True(ConfigurationController.ConfiguredBackendType.IsLiMA5);

                File.WriteAllText(Path.Combine(folder, "DeviceSpecificConfig.xml"),
                    "<DeviceConfiguration><SkipServerConfigCheck>1</SkipServerConfigCheck></DeviceConfiguration>");
                await ConfigurationController.AddDeviceSpecificConfig(Path.Combine(folder, "DeviceSpecificConfig.xml"));

                // Keys are read as "Group\\Key", with the device configuration's root element as
                // the group.
                Assert.Equal("1", ConfigurationManager.Instance.GetKeyAsString("DeviceConfiguration\\SkipServerConfigCheck"));
                Assert.Contains(ConfigurationController.GetCountries(), country => country.name == "Local backend");
            }
            finally
            {
                // The device's own configuration (the backend stand-in of the other tests) again.
                string configuration = LNGFileManager.Instance.GetDirectoryPath("Configuration").AbsolutePath;
                // The default configuration is registered before the local one, both from the
                // device's Configuration folder.
                await ConfigurationManager.Instance.RegisterDefaultConfig(configuration);
                await ConfigurationManager.Instance.RegisterLocalConfig(configuration);
                ConfigurationManager.Instance.CountryID = "Test";
            }
        }
    }
}
