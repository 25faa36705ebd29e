/*
 * Wraps cross-dock delivery work: recording deliveries and scanned items, matching barcodes to
 * materials, and checking material numbers against the material master and the DeliverCylinder
 * configuration. Most methods pass straight to one CrossDockDA created per instance. The
 * validation methods fetch a material and branch on its material_type, icc_container and
 * is_unknown_material fields. They then either return a two-slot string array or throw an
 * exception carrying a localized message. The current cross-dock delivery id lives in the
 * process-wide CrossDockInfo singleton, which SetCrossDockInstance fills and
 * ClearCrossDockInstance drops, so the next access starts empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;



namespace Draravo.LiMA_NG.Business.Delivery
{
    /// <summary>
    /// Class for Cross Dock Business Logic
    /// </summary>
    public class CrossDockBusiness
    {
        /// <summary>
        /// Created once in the constructor and used by every data method of this instance; separate
        /// CrossDockBusiness objects each build their own.
        /// </summary>
        private CrossDockDA dataAccess;
        /// <summary>
        /// For Cross Dock Business class constructor
        /// </summary>
        public CrossDockBusiness()
        {
            dataAccess = new CrossDockDA();
        }

        /// <summary>
        /// For creating cross dock delivery 
        /// </summary>
        /// <param name="deliveryItem">cross dock delivery</param>
        /// <returns>created delivery id</returns>
        public int CreateCrossDockDelivery(Model.Delivery deliveryItem)
        {
            // Returns the id the data layer produces for the new delivery; no checks are made here
            // before the call.
            return dataAccess.CreateCrossDockDelivery(deliveryItem);            
        }

        /// <summary>
        /// For create delivery item based configuration 
        /// </summary>
        /// <param name="item">item details</param>
        /// <returns>created item id</returns>
        public int CreateDeliveryItemActual(DeliveryItemActual item)
        {
            return dataAccess.CreateDeliveryItemActual(item);            
        }

        /// <summary>
        /// For resolving bar code material 
        /// </summary>
        /// <param name="barcode">barcode number</param>
        /// <param name="materialId">material id</param>
        /// <param name="deliveryId">delivery id</param>
        public void ResolveBarcodeMaterial(string barcode, int materialId, int deliveryId)
        {
            // Assigns an already known material id to the item with this barcode in the given
            // delivery. ResolveBarcodeMaterials resolves material codes to ids first and then ends
            // in the same data call.
            dataAccess.UpdateDeliveryItemMaterial(barcode, materialId, deliveryId);            
        }

        /// <summary>
        /// For resolving multiple  bar code materials
        /// </summary>
        /// <param name="barcodeMaterials">barcode material items</param>
        /// <param name="deliveryId">delivery id</param>
        public void ResolveBarcodeMaterials(List<BarcodeMaterial> barcodeMaterials, int deliveryId)
        {
            // Each pair is handled on its own, so one that cannot be resolved is skipped without
            // stopping the rest, and nothing is reported back for it.
            foreach (var barcodeMaterial in barcodeMaterials)
            {
                // Pairs with a blank or whitespace barcode or material code are ignored, since
                // both are needed for the lookup and the update.
                if (!(string.IsNullOrWhiteSpace(barcodeMaterial.BarcodeNo)) && (!(string.IsNullOrWhiteSpace(barcodeMaterial.MaterialCode))))
                {
                    var material = dataAccess.GetMaterial(barcodeMaterial.MaterialCode);
                    // An id of 0, the int default, is treated as no material, the same as a null
                    // result. For example, a material code unknown to the master leaves its
                    // barcode unresolved.
                    if (material != null && material.id != default(int))
                    {
                        dataAccess.UpdateDeliveryItemMaterial(barcodeMaterial.BarcodeNo, material.id, deliveryId);
                    }
                }
            }
        }

        /// <summary>
        /// For inserting unknown material
        /// </summary>
        /// <param name="material">material item</param>
        public void InsertUnknownMaterial(Material material)
        {
            dataAccess.InsertUnknownMaterial(material);
        }

        /// <summary>
        /// For getting cross dock delivery items
        /// </summary>
        /// <param name="crossDockDeliveryId">cross dock delivery id</param>
        /// <returns>cross dock delivery items</returns>
        public List<DeliveryItemActual> GetCrossDockDeliveryItems(int crossDockDeliveryId)
        {
            // Item descriptions come back for the fixed language code "EN", whatever language the
            // caller uses.
            return dataAccess.GetCrossDockDeliveryItems(crossDockDeliveryId, "EN");
        }

        /// <summary>
        /// For updating delivery item quantity 
        /// </summary>
        /// <param name="deliveryItemId">delivery item id</param>
        /// <param name="quantity">quantity</param>
        public void UpdateDeliveryItemQuantity(int deliveryItemId, float quantity)
        {
            dataAccess.UpdateDeliveryItemQuantity(deliveryItemId, quantity);
            
        }

        /// <summary>
        /// For getting cross dock session data
        /// </summary>
        /// <returns>cross dock session data</returns>
        public CrossDockInfo GetCrossDockInstance()
        {
            // Returns the shared singleton, so every caller in the process sees and changes the
            // same session data.
            return CrossDockInfo.Instance;            
        }

        /// <summary>
        /// For setting cross dock session data 
        /// </summary>
        /// <param name="crossDockDeliveryId">cross dock delivery id</param>
        /// <returns>returns session data</returns>
        public CrossDockInfo SetCrossDockInstance(int crossDockDeliveryId)
        {
            // Changes the shared instance in place; the returned object is the same one Instance
            // hands out.
            CrossDockInfo crossDockInfo = GetCrossDockInstance();
            crossDockInfo.CrossDockDeliveryId = crossDockDeliveryId;

            return crossDockInfo;
        }

        /// <summary>
        /// Drops the singleton reference, so the next Instance access builds a new object whose
        /// CrossDockDeliveryId is null. Objects callers already hold keep their old value.
        /// </summary>
        public void ClearCrossDockInstance()
        {
            CrossDockInfo.Instance.DisposeInstance();
        }

        /// <summary>
        /// For deleting cross dock delivery items
        /// </summary>
        /// <param name="deliveryId">delivery id</param>
        public void DeleteCrossDockDeliveryItems(int deliveryId)
        {
            dataAccess.DeleteCrossDockDeliveryItems(deliveryId);
        }

        /// <summary>
        /// For deleting cross dock delivery item barcodes
        /// </summary>
        /// <param name="barcodesList">barcodes list</param>
        /// <param name="deliveryId">delivery id</param>
        public void DeleteDeliveryItemBarcodes(List<string> barcodesList, int deliveryId)
        {
            dataAccess.DeleteDeliveryItemBarcodes(barcodesList, deliveryId);
        }

        /// <summary>
        /// For deleting cross dock delivery item materials
        /// </summary>
        /// <param name="materialsList">materials id list</param>
        /// <param name="deliveryId">delivery id</param>
        public void DeleteDeliveryItemMaterials(List<int> materialsList, int deliveryId)
        {
            dataAccess.DeleteDeliveryItemMaterials(materialsList, deliveryId);
        }

        /// <summary>
        /// Validate ICC Material
        /// </summary>
        /// <param name="materialNumber">material number</param>
        /// <returns>valid material descripton</returns>
        public String[] ValidateICCMaterial(string materialNumber)
        {
            try
            {
                // Slot 0 ends up as the description, "UNKNOWN" or null. Slot 1 is set to an empty
                // string only when a description is found, and otherwise stays null.
                String[] array = new String[2];
                
                // The raw setting is compared with "Yes" exactly, so any other text, including
                // "yes", turns an unknown material number into an error.
                string invalidMatCode = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes");
                Draravo.LiMA_NG.Model.Material material = dataAccess.GetMaterial(materialNumber);
                                                        
                
                if (material != null)
                {
                    // A material flagged as unknown is accepted as "UNKNOWN" only when the setting
                    // allows it. Once accepted, processing goes on to the type checks below, which
                    // can still replace slot 0 with a description or throw.
                    if (material?.is_unknown_material == 1)
                    {
                        if (invalidMatCode == "Yes")
                        {
                            array[0] = "UNKNOWN";
                        }
                        else
                        {
                            throw new Exception(LNGResourceManager.Instance.GetString("InvalidIccMaterialNumber"));

                        }
                    }

                        // Only type "01" with icc_container 1 yields a description, and only when
                        // its text record exists and is non-empty. Example: type "01", icc 1,
                        // description "D" returns ["D", ""].
                        if (material.material_type == "01" && material.icc_container == 1)
                        {
                            Draravo.LiMA_NG.Model.MaterialText text = dataAccess.GetMaterialDescrption(Convert.ToInt32(material.id));
                            
                            if (text != null)
                            {
                                if (!string.IsNullOrEmpty(text.description))
                                {
                                    array[0] = text.description;
                                    array[1] = string.Empty;

                                }
                            }
                        }

                        else if (material.icc_container == 0)
                        {
                            // A non-ICC material (icc_container 0) is rejected. A material with
                            // icc_container 1 but another type, or with any other icc value, falls
                            // through and returns the array as it stands.
                            throw new Exception(LNGResourceManager.Instance.GetString("PleaseEnterValidIccMatNum"));

                        }

                        
                }

                else
                {
                    // No material found follows the same rule as the unknown flag: "UNKNOWN" when
                    // the setting is "Yes", otherwise an exception.
                    if (invalidMatCode == "Yes")
                    {
                        array[0] = "UNKNOWN";
                    }
                    else
                    {
                        throw new Exception(LNGResourceManager.Instance.GetString("InvalidIccMaterialNumber"));

                    }
                }

                return array;


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Validates the NICC material.
        /// </summary>
        /// <param name="materialNumber">The material number.</param>
        /// <param name="quantityNumber">The quantity number.</param>
        /// <returns></returns>
        public String[] ValidateNICCMaterial(string materialNumber, string quantityNumber)
        {
            try
            {
                // Slots left unset stay null. For example, an icc_container 0 material whose type
                // is not "01", "02" or "03" returns two nulls.
                String[] listdetails = new String[2];

                string invalidMatCode = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes");
                Draravo.LiMA_NG.Model.Material material = dataAccess.GetMaterial(materialNumber);

                // The quantity is checked before the material. An empty or null quantity skips
                // this test, a value such as "0" or "-2" throws, and non-numeric text makes
                // Convert.ToSingle throw a FormatException.
                if ((!string.IsNullOrEmpty(quantityNumber)) && Convert.ToSingle(quantityNumber) <= 0)
                {
                    throw new Exception(LNGResourceManager.Instance.GetString("QuantityGreatherThanZero"));

                }


                if (material != null)
                {
                    // Types "01" and "03" take whole quantities only, so "2.5" is rejected here;
                    // type "02" may carry a decimal point.
                    if (material.material_type == "01" || material.material_type == "03")
                    {
                        if (quantityNumber.Contains("."))
                        {
                            throw new Exception(LNGResourceManager.Instance.GetString("PleaseEnterValidQuantityNumber"));

                        }
                    }

                    // Only non-ICC materials pass; any other icc_container value throws the NICC
                    // error in the else branch.
                    if (material.icc_container == 0)
                    {
                        if (material.material_type == "01" || material.material_type == "02" || material.material_type == "03")
                        {
                            Draravo.LiMA_NG.Model.MaterialText text = dataAccess.GetMaterialDescrption(Convert.ToInt32(material.id));


                            // A missing text record still yields empty strings rather than an
                            // error.
                            if (text != null)
                            {
                                listdetails[0] = text.description;
                                listdetails[1] = string.Empty;
                               

                            }
                            else
                            {
                                listdetails[0] = string.Empty;
                                listdetails[1] = string.Empty;                              

                            }
                        }
                        // The unknown flag overrides any description in slot 0. For example, an
                        // unknown type "01" material with text "D" returns ["UNKNOWN", ""].
                        if (material?.is_unknown_material == 1)
                        {
                            listdetails[0] = "UNKNOWN";
                        }

                    }
                    else
                    {
                        throw new Exception(LNGResourceManager.Instance.GetString("PleaseEnterValidNiccMatNum"));
                    }

                }

                else
                {
                    // No material found yields ["UNKNOWN", ""] without consulting any setting.
                    listdetails[0] = "UNKNOWN";
                    listdetails[1] = string.Empty;
                }
            
                return listdetails;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            
        }

        /// <summary>
        /// For validating NICC material for scan
        /// </summary>
        /// <param name="materialNumber">material number</param>
        /// <returns>true or false</returns>
        public bool ValidateNICCMaterialForScan(string materialNumber)
        {
            // Returns true only for types "01" or "03" with icc_container 0. A missing material or
            // any other combination gives false, with no exception.
            Draravo.LiMA_NG.Model.Material material = dataAccess.GetMaterial(materialNumber);
            if (material != null)
            {
                if (material.material_type == "01" || material.material_type == "03")
                {
                    if (material.icc_container == 0)
                        return true;
                }
            }
            return false;
        }

       /// <summary>
       /// For validating HG material for scan
       /// </summary>
       /// <param name="materialNumber">material number</param>
       /// <returns>true or false</returns>
        public bool ValidateHGMaterialForScan(string materialNumber)
        {
            // True only for type "02" with icc_container 0, the type that
            // ValidateNICCMaterialForScan excludes.
            Draravo.LiMA_NG.Model.Material material = dataAccess.GetMaterial(materialNumber);
            if (material != null)
            {
                if (material.material_type == "02" && material.icc_container == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Looks the material up by GTIN and returns its material number only for non-ICC types
        /// "01", "02" or "03". Every other outcome, including no match, throws the localized
        /// GtinBarcodeIsNotRecognized message.
        /// </summary>
        public string GetMaterialByGTINBarcode(string barcodeGTIN)
        {
            try
            {
                Material material = this.dataAccess.GetMaterialByGTINBarcode(barcodeGTIN);
                if (material != null)
                {
                    if (material.material_type == "01" || material.material_type == "02" || material.material_type == "03")
                    {
                        if (material.icc_container == 0)
                        {
                            return material.material_number;
                        }
                    }
                }
                throw new Exception(LNGResourceManager.Instance.GetString("GtinBarcodeIsNotRecognized"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Codes the material as 1 for non-ICC type "01" or "03", as 2 for non-ICC type "02", and
        /// as 0 otherwise or when not found. Example: type "03", icc 0 gives 1; type "02", icc 1
        /// gives 0. The two checks cannot both match, so their order does not change the result.
        /// </summary>
        public int GetMaterialTypeByNumber(string materialNumber)
        {
            int isCylMaterial = 0;
            try
            {
                Material material = this.dataAccess.GetMaterial(materialNumber);


                if (material != null)
                {

                    if (material.material_type == "01" || material.material_type == "03")
                    {
                        if (material.icc_container == 0)
                            isCylMaterial = 1;

                    }
                }


                if (material != null)
                {
                    if (material.material_type == "02" && material.icc_container == 0)
                        isCylMaterial = 2;
                }
                return isCylMaterial;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public int GetMaterialIDByNumber(string materialNumber)
        {
            return dataAccess.GetMaterialIDByNumber(materialNumber);
        }


        /// <summary>
        /// Matches by material number or GTIN and returns 0 when nothing matches, so 0 also means
        /// not found.
        /// </summary>
        public int GetMaterialByNumberOrGTIN(string materialNumber)
        {
            Material material = dataAccess.GetMaterialByNumberOrGTIN(materialNumber);
            if (material == null)
            {
                return 0;
            }

            return material.id;
        }

        /// <summary>
        /// Returns a weight. It gives full_weight when f_e_id is anything but "0" and empty_weight
        /// when it is "0". It gives 0 when the chosen field has no value or no material matches.
        /// </summary>
        public float GetMaterialVolumeByNumber(string materialNumber)
        {
            Material material = dataAccess.GetMaterialByNumberOrGTIN(materialNumber);
            if (material != null)
            {
                if(material.f_e_id != "0")
                {
                    if (!material.full_weight.HasValue)
                    {
                        return 0;
                    }
                    else
                    {
                        return material.full_weight.Value;
                    }
                }
                else
                {
                    if (!material.empty_weight.HasValue)
                    {
                        return 0;
                    }
                    else
                    {
                        return material.empty_weight.Value;
                    }
                }

            }

            return 0;
           
        }

        public bool IsHGMaterial(string materialNumber)
        {
            Material material = dataAccess.GetMaterialByNumberOrGTIN(materialNumber);
            // Accepts both "2" and "02" as the type code, while the other checks in this class
            // match "02" only.
            return material != null && (material.material_type == "2" || material.material_type == "02") ? true : false;
        }

        public async Task<SerialMaterialResponse> GetSerialMaterial(SerialMaterialRequest serialMaterial)
        {
            // A new GetSerialMaterialManager is created on each call, and its result is returned
            // unchanged.
            var material = await new Draravo.LiMA_NG.Business.GetSerialMaterialManager().InitiateSerialMaterialSAPSync(serialMaterial);
            return material;
        }

        /// <summary>
        /// Each configuration getter below reads one key and returns the result of matching it
        /// against the expected value, "Yes" or "Num". ValidSerialChar instead goes through the
        /// keypad-type check.
        /// </summary>
        public bool AskForProductCode()
        {
            try
            {
                return ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AskForProductCode", "Yes");
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool SerialNbrType()
        {
            try
            {  
                // Reads from the EnterCylinder section, not DeliverCylinder like the neighboring
                // getters.
                return ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrType", "Num");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool ValidSerialChar()
        {
            try
            {
                return ConfigurationManager.Instance.checkForKeyPadType("EnterCylinder", "ValidSerialChar");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool ConfirmKeyedSerial()
        {
            try
            {
              return ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "ConfirmKeyedSerial", "Yes");

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool AcceptScannedUnknownProd()
        {
            try
            {
                return ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AcceptScannedUnknownProd", "Yes");
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool AllowUnknownProdCodes()
        {
            try
            {
                return ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes", "Yes");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    /// <summary>
    /// Holds the cross dock session data
    /// </summary>
    public sealed class CrossDockInfo
    {
        /// <summary>
        /// Null until an id is set, and null again on the fresh object created after the instance
        /// is cleared.
        /// </summary>
        int? crossDockDeliveryId;

        static readonly object Padlock = new object();
        static CrossDockInfo instance = null;
        private CrossDockInfo()
        {
        }
        public static CrossDockInfo Instance
        {
            get
            {
                // The lock makes concurrent first accesses share a single new instance.
                lock (Padlock)
                {
                    if (instance == null)
                    {
                        instance = new CrossDockInfo();
                    }
                    return instance;
                }
            }
        }
        public int? CrossDockDeliveryId
        {
            get { return crossDockDeliveryId; }
            set { crossDockDeliveryId = value; }
        }

        public void DisposeInstance()
        {
            instance = null;
        }

    }
}
