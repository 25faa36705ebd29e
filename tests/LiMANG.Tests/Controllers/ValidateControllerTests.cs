/*
 * Checks ValidateController.ValidateICCMaterial against a material register seeded in the
 * constructor: one ICC container with an English text, and one material that is not an ICC
 * container. An ICC material gives its description with an empty error, and a material that is not
 * an ICC container is refused. An unknown code is refused unless the DeliverCylinder
 * AllowUnknownProdCodes key is "Yes", which the theory sets and resets through the configuration
 * register.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Draravo.LiMA_NG;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using LiMANG.Tests.Business;
using Xunit;

namespace LiMANG.Tests.Controllers
{
    // The ICC material check of the delivery screens: a material entered for a cylinder must be an
    // ICC container of the material register, or an unknown code where the configuration allows
    // unknown product codes.
    [Collection(BusinessCollection.Name)]
    public class ValidateControllerTests
    {
        /// <summary>
        /// The constructor runs before each test, so every test finds the two materials and the
        /// text.
        /// </summary>
        public ValidateControllerTests(BusinessDevice device)
        {
            device.LogIn("DRIVER1", "1000");
            var dataAccess = new DataAccessManager();
            dataAccess.UpsertMaterial(new Material { id = 100310, material_number = "100310", material_type = "01", icc_container = 1 });
            dataAccess.UpsertMaterial(new Material { id = 100320, material_number = "100320", material_type = "02", icc_container = 0 });
            // Only 100310 gets a text, in "EN"; that text is the description the first test
            // expects.
            DataAccessBase.Db.InsertOrReplace(new MaterialText { id = 100310, material_id = 100310, material_number = "100310", language_code = "EN", description = "Propane 11 kg" });
        }

        [Fact]
        public void IccMaterialGivesItsDescription()
        {
            // The description comes back as the first element of the returned array.
            string[] status = new ValidateController().ValidateICCMaterial("100310", out string errorMessage);

            Assert.Equal(string.Empty, errorMessage);
            Assert.Equal("Propane 11 kg", status[0]);
        }

        [Fact]
        public void MaterialThatIsNoIccContainerIsRefused()
        {
            new ValidateController().ValidateICCMaterial("100320", out string errorMessage);

            Assert.Equal("PleaseEnterValidIccMatNum", errorMessage);
        }

        [Theory]
        [InlineData("No", "InvalidIccMaterialNumber")]
        [InlineData("Yes", "")]
        public async Task UnknownMaterialPassesOnlyWhereUnknownCodesAreAllowed(string allowUnknownProductCodes, string expectedError)
        {
            await SetAllowUnknownProductCodes(allowUnknownProductCodes);
            try
            {
                // "999999" is in neither seeded material, so the result depends only on the
                // configuration key.
                new ValidateController().ValidateICCMaterial("999999", out string errorMessage);

                Assert.Equal(expectedError, errorMessage);
            }
            finally
            {
                // The backend's configuration register says "No".
                await SetAllowUnknownProductCodes("No");
            }
        }

        /// <summary>
        /// Writes the single key into the configuration register, then reloads the global
        /// configuration so ValidateController reads the new value.
        /// </summary>
        private static async Task SetAllowUnknownProductCodes(string value)
        {
            await DataAccessManager.ProcessConfigurations(new List<Configuration>
            {
                new Configuration { group_code = "DeliverCylinder", key_code = "AllowUnknownProdCodes", key_value = value }
            }, new List<Configuration>());
            await ConfigurationManager.Instance.ReloadGlobalConfig();
        }
    }
}
