/*
 * Turns a scanned string into a typed SmartBarcode, driven by data stored before the scan. The
 * EnterCylinder configuration keys set the serial rules, and every change to them is followed by
 * ReloadGlobalConfig so the manager reads the new values. The barcode prefix register maps "HA" to
 * cylinders. The material register holds product 100010. One test resolves the product through a
 * cylinder batch record. The other reads the product code out of the barcode itself at the
 * configured position and restores the configuration in a finally block.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Utilities;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Model.CylinderBatch;
using Xunit;

namespace LiMANG.Tests.Business
{
    // A scanned cylinder barcode is recognised by the plant's cylinder prefix and serial rules and
    // resolved to its product through the cylinder batch register.
    [Collection(BusinessCollection.Name)]
    public class SmartBarcodeTests
    {
        public SmartBarcodeTests(BusinessDevice device)
        {
            device.LogIn("DRIVER1", "1000");
        }

        [Fact]
        public async Task ScannedCylinderBarcodeGivesTheCylinderWithItsBatchAndProduct()
        {
            // Serial validation is on with a fixed size of 8 or 10 characters from digits and
            // upper case letters; "HA000101" has 8.
            await DataAccessManager.ProcessConfigurations(new List<Configuration>
            {
                new Configuration { group_code = "EnterCylinder", key_code = "SerialNbrValidation", key_value = "Yes" },
                new Configuration { group_code = "EnterCylinder", key_code = "SerialNbrFixed", key_value = "Yes" },
                new Configuration { group_code = "EnterCylinder", key_code = "SerialNbrSize", key_value = "8;10" },
                new Configuration { group_code = "EnterCylinder", key_code = "ValidSerialChar", key_value = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ" }
            }, new List<Configuration>());
            await ConfigurationManager.Instance.ReloadGlobalConfig();
            // Prefix "HA" is registered as barcode type "C" and "tt" as type "T", both with
            // OprFlag "RS".
            new XMLDataAccessGenFive().processBarcodeData(new List<BarcodePrefixModel>
            {
                new BarcodePrefixModel { OprFlag = "RS", valid_barcode = "HA", barcode_type = "C" },
                new BarcodePrefixModel { OprFlag = "RS", valid_barcode = "tt", barcode_type = "T" }
            }, null);
            new DataAccessManager().UpsertMaterial(new Material { id = 100010, material_number = "100010", material_type = "01", icc_container = 1 });
            // The batch record ties serial "HA000101" to product "100010" and batch "B2025-061",
            // which is where the batch and product asserted below come from.
            await DataAccessManager.UpdateBatchData(new List<CylinderBatch>
            {
                new CylinderBatch { serialnbr = "HA000101", productcode = "100010", batchnbr = "B2025-061", expirationdate = "20270601" }
            });

            SmartBarcode cylinder = await SmartBarcode.Create(new LNGBarcode("HA000101", BarcodeSymbology.BC_Code128));

            Assert.Equal(SmartBarcode.BarcodeTypes.ICC, cylinder.Type);
            Assert.Equal("HA000101", cylinder.BarcodeSequence);
            Assert.Equal("B2025-061", cylinder.BatchInfo.batchnbr);
            Assert.Equal("100010", cylinder.Product.Code);
        }

        [Fact]
        public async Task ScannedCylinderBarcodeGivesTheProductCodeItCarries()
        {
            // The same serial rules as the first test, plus ProdCodePosition "3,6": the product
            // code starts at the third character and is six characters long.
            await DataAccessManager.ProcessConfigurations(new List<Configuration>
            {
                new Configuration { group_code = "EnterCylinder", key_code = "SerialNbrValidation", key_value = "Yes" },
                new Configuration { group_code = "EnterCylinder", key_code = "SerialNbrFixed", key_value = "Yes" },
                new Configuration { group_code = "EnterCylinder", key_code = "SerialNbrSize", key_value = "8;10" },
                new Configuration { group_code = "EnterCylinder", key_code = "ValidSerialChar", key_value = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ" },
                new Configuration { group_code = "EnterCylinder", key_code = "ProdCodePosition", key_value = "3,6" }
            }, new List<Configuration>());
            await ConfigurationManager.Instance.ReloadGlobalConfig();
            new XMLDataAccessGenFive().processBarcodeData(new List<BarcodePrefixModel>
            {
                new BarcodePrefixModel { OprFlag = "RS", valid_barcode = "HA", barcode_type = "C" },
                new BarcodePrefixModel { OprFlag = "RS", valid_barcode = "tt", barcode_type = "T" }
            }, null);
            new DataAccessManager().UpsertMaterial(new Material { id = 100010, material_number = "100010", material_type = "01", icc_container = 1 });

            // The try/finally removes ProdCodePosition even when an assertion fails, so the tests
            // that share the database do not read product codes from barcodes.
            try
            {
                // Position 3, length 6: the code fills the barcode to its end.
                SmartBarcode cylinder = await SmartBarcode.Create(new LNGBarcode("HA100010", BarcodeSymbology.BC_Code128));
                // In "HA100010" the characters 1 to 2 are "HA" and 3 to 8 are "100010", so the
                // sequence is what comes before the code.
                Assert.Equal("HA", cylinder.BarcodeSequence);
                Assert.Equal("100010", cylinder.Product.Code);

                // Position 3 alone: the code is the rest of the barcode.
                await DataAccessManager.ProcessConfigurations(new List<Configuration>
                {
                    new Configuration { group_code = "EnterCylinder", key_code = "ProdCodePosition", key_value = "3" }
                }, new List<Configuration>());
                await ConfigurationManager.Instance.ReloadGlobalConfig();
                // With "3" alone the code runs from the third character to the end, which gives
                // the same "100010" for this 8-character barcode.
                cylinder = await SmartBarcode.Create(new LNGBarcode("HA100010", BarcodeSymbology.BC_Code128));
                Assert.Equal("HA", cylinder.BarcodeSequence);
                Assert.Equal("100010", cylinder.Product.Code);
            }
            finally
            {
                // The key goes in the second list, the deletions, with no value; the first list is
                // empty.
                await DataAccessManager.ProcessConfigurations(new List<Configuration>(), new List<Configuration>
                {
                    new Configuration { group_code = "EnterCylinder", key_code = "ProdCodePosition" }
                });
                await ConfigurationManager.Instance.ReloadGlobalConfig();
            }
        }
    }
}
