using System;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// Material checks of the NIPP inventories: a material number entered or scanned is looked up
    /// as a product, and an unknown one can be recorded.
    /// </summary>
    public partial class DirectDeliveryProcessNIPP
    {
        /// <summary>
        /// Checks a material number for the inventory: its length against the fixed product code
        /// size, that a product stands under it (or unknown products are allowed), and for an ICC
        /// item on Impress that the product is followed up. Returns the result code, the
        /// description (or the error text) and the product code.
        /// </summary>
        public async Task<Tuple<CommonBase.MaterialValidationResultCodes, string, string>> ValidateNIPPMaterial(string materialNumber, int isICC)
        {
            bool impress = ConfigurationManager.Instance.ConfiguredBackendType.IsImpress;
            bool allowUnknownProductCodes = ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AllowUnknownProdCodes", "Yes");

            bool productCodeFixed = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeFixed", "Yes");
            var productCodeSize = ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\ProdCodeSize");
            if (productCodeFixed && materialNumber.Length > Convert.ToInt32(productCodeSize))
            {
                return Tuple.Create(CommonBase.MaterialValidationResultCodes.Failure, string.Format(LNGResourceManager.Instance.GetString("InvalidProductCodeSize"), productCodeSize), string.Empty);
            }

            Product product = await Product.GetProductByNumber(materialNumber, allowUnknownProductCodes, false, null, false);
            if (product == null)
            {
                return Tuple.Create(CommonBase.MaterialValidationResultCodes.Failure, LNGResourceManager.Instance.GetString("invalidMatNo"), string.Empty);
            }
            if (isICC == 1 && impress && product.IndoFollowUp != 1)
            {
                return Tuple.Create(CommonBase.MaterialValidationResultCodes.SaveOrApprove, LNGResourceManager.Instance.GetString("InvalidIccMatNum"), string.Empty);
            }

            string description = product.GetDescription(ConfigurationManager.Instance.LanguageID);
            if (string.IsNullOrEmpty(description))
            {
                return Tuple.Create(CommonBase.MaterialValidationResultCodes.Success, string.Empty, allowUnknownProductCodes ? product.Code : string.Empty);
            }
            return Tuple.Create(CommonBase.MaterialValidationResultCodes.Success, description, product.Code);
        }

        /// <summary>
        /// Records a product code that is not in the product register, so it can be counted.
        /// </summary>
        public void CreateUnknownProduct(string productCode)
        {
            new StreetFillingDA().CreateUnknownProduct(productCode);
        }
    }
}
