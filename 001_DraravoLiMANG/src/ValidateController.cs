/*
 * Routes barcode validation to a backend-specific business process chosen from the configured
 * backend type, and checks temp tags and connectivity through the GenFive process. It also checks
 * ICC material numbers against the local material table. ValidateICCMaterial reports problems
 * through its out message instead of throwing, so callers must check that message as well as the
 * returned array.
 */
using Android.OS;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System;
using System.Text.RegularExpressions;

namespace Draravo.LiMA_NG
{
    public class ValidateController
    {
        /// <summary>
        /// Created once per controller and reused by ValidateBarcode and IsTempTag;
        /// CheckForConnectivity builds its own instance instead.
        /// </summary>
        CoreBusinessProcessGenFive coreBusinessProcessGenFive;
        public ValidateController()
        {
            coreBusinessProcessGenFive = new CoreBusinessProcessGenFive();
        }
        public bool CheckForConnectivity()
        {
            CoreBusinessProcessGenFive coreBusinessProcessGenFive = new CoreBusinessProcessGenFive();
            return coreBusinessProcessGenFive.CheckForConnectivity();
        }
        /// <summary>
        /// Handles the barcode checks for the different configured backend types
        /// </summary>
        /// <param name="barcode"></param>
        /// <param name="isTempTagAllowed"></param>
        /// <param name="isScanned"></param>
        /// <param name="isFromInventory"></param>
        /// <param name="isFromDirectDelivery"></param>
        /// <returns></returns>
        public string ValidateBarcode(string barcode, bool isTempTagAllowed, bool isScanned = true, bool isFromInventory = false, bool isFromDirectDelivery = false)
        {
            // Impress is tested before Intouch, so Impress wins if both flags are set. When
            // neither is set the call falls through to GenFive, the only path that uses
            // isTempTagAllowed.
            if (ConfigurationController.ConfiguredBackendType.IsImpress)
            {              
                    return new CoreBusinessProcessNIPP().ValidateBarcode(barcode, isScanned, isFromInventory, isFromDirectDelivery);               
             
            }
            else if (ConfigurationController.ConfiguredBackendType.IsIntouch)
            {
                // Unlike the Impress path, isFromInventory is not passed on here.
                return new CoreBusinessProcessNIPP().ValidateBarcodeOnly(barcode, isScanned, isFromDirectDelivery);
            }
            return coreBusinessProcessGenFive.ValidateBarcode(barcode, isTempTagAllowed, isScanned, isFromDirectDelivery);
        }

        //Check If Barcode is a temp tag
        public bool IsTempTag(string barcode, bool isReturn)
        {
            return coreBusinessProcessGenFive.ValidateIsTempTag(barcode, isReturn);
        }

        //Validate ICC material number.
        public string[] ValidateICCMaterial(string materialNumber, out string errorMessage)
        {
            DataAccessManager objDAM = new DataAccessManager();
            errorMessage = string.Empty;
            // Both slots start null. Slot 0 receives the description, and slot 1 is set empty on
            // success or when unknown codes are allowed.
            string[] lblStatus = new string[2];
            //Check if material number exists in material table.
            Material objMaterial = objDAM.GetMaterial(materialNumber);
            if (objMaterial != null)
            {
                //check if material is ICC.
                if (objMaterial.material_type == "01" && objMaterial.icc_container == 1)
                {
                    MaterialText materialText = objDAM.GetMaterialDescrption(Convert.ToInt32(objMaterial.id));
                    // A matching ICC material with an empty description leaves both slots null and
                    // sets no error message.
                    if (!string.IsNullOrEmpty(materialText.description))
                    {
                        lblStatus[0] = materialText.description;
                        lblStatus[1] = string.Empty;
                    }
                }
                else if (objMaterial.icc_container == 0)
                {
                    errorMessage = LNGResourceManager.Instance.GetString("PleaseEnterValidIccMatNum");
                }
            }
            else if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes", "Yes"))
            {
                lblStatus[1] = string.Empty;
            }
            else
            {
                errorMessage = LNGResourceManager.Instance.GetString("InvalidIccMaterialNumber");
            }
            return lblStatus;
        }

        internal bool IsLetterOrDigit(string materialNumber)
        {
            // Letters, digits, spaces and hyphens only. For example, "AB-12 3" matches, while
            // "AB_12" fails, and an empty string fails because + needs at least one character.
            Regex rg = new Regex(@"^[a-zA-Z0-9 -]+$");
            return rg.IsMatch(materialNumber);
        }
    }
}
