using Draravo.LiMA_NG.Business.Delivery;
using Draravo.LiMA_NG.Common;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;

namespace Draravo.LiMA_NG
{

    /// <summary>
    /// This is the controller class provides the cross dock functions to the GUI classes
    /// </summary>
    public class CrossDockController
    {
        /// <summary>
        /// Instance of Business class
        /// </summary>
        private CrossDockBusiness crossDockBusiness;

        /// <summary>
        /// Each controller builds its own business instance, so any cross dock state held by that
        /// instance is shared only through calls made on this controller.
        /// </summary>
        public CrossDockController()
        {
            crossDockBusiness = new CrossDockBusiness();
        }

        /// <summary>
        /// Function to create cross dock delivery item
        /// </summary>
        /// <returns>int deliveryId</returns>
        public int CreateCrossDockDelivery(Model.Delivery deliveryItem)
        {
            // Returns the id of the created delivery; callers pass it on as deliveryId to the
            // barcode, item and delete calls below.
            return crossDockBusiness.CreateCrossDockDelivery(deliveryItem);
        }

        public int CreateDeliveryItemActual(Model.DeliveryItemActual item)
        {
            return crossDockBusiness.CreateDeliveryItemActual(item);
        }

        /// <summary>
        /// Function to add barcode for the given material
        /// </summary> 
        /// <param name="barcode">scannedBarcode</param>
        /// <param name="materialId">ID of the plant material</param>
        /// <param name="deliveryId">ID of the delivery in transaction table</param>
        public void ResolveBarcodeMaterial(string barcode, int materialId, int deliveryId)
        {
            crossDockBusiness.ResolveBarcodeMaterial(barcode, materialId, deliveryId);
        }

        /// <summary>
        /// Function to add barcodes for the given materials
        /// </summary> 
        /// <param name="barcodeMaterials">Scanned barcodes with their plant materials</param>
        /// <param name="deliveryId">ID of the delivery in transaction table</param>
        public void ResolveBarcodeMaterials(List<Model.BarcodeMaterial> barcodeMaterials, int deliveryId)
        {
            crossDockBusiness.ResolveBarcodeMaterials(barcodeMaterials, deliveryId);
        }

        /// <summary>
        /// Function to create Unknown Materials
        /// </summary>
        /// <param name="materialNumber">Material Number</param>
        /// <param name="isICC">Has ICC material</param>
        public void InsertUnknownMaterial(string materialNumber, int isICC)
        {
            // An unknown material is stored with empty units of measure and type "01", flagged
            // unknown and marked for purge; isICC is copied unchanged into icc_container as an
            // int, not a bool.
            crossDockBusiness.InsertUnknownMaterial(new Model.Material()
            {
                sales_uom = string.Empty,
                volume_uom = string.Empty,
                material_number = materialNumber,
                is_unknown_material = 1,
                material_type = "01",
                icc_container = isICC,
                purge_flag = 1
            });
        }

        /// <summary>
        /// Function to Get Cross Dock Items
        /// </summary>
        /// <param name="crossDockDeliveryId">The Id of the cross dock delivery</param>
        /// <returns>List of DeliveryItems</returns>
        public List<Model.DeliveryItemActual> GetCrossDockDeliveryItems(int crossDockDeliveryId)
        {
            return crossDockBusiness.GetCrossDockDeliveryItems(crossDockDeliveryId);
        }

        /// <summary>
        /// Function to Update Delivery Item Quantity
        /// </summary>
        /// <param name="deliveryItemId">Delivery item id</param>
        /// <param name="quantity">Updated quantity</param>
        public void UpdateDeliveryItemQuantity(int deliveryItemId, float quantity)
        {
            crossDockBusiness.UpdateDeliveryItemQuantity(deliveryItemId, quantity);
        }

        /// <summary>
        /// Gets the current cross dock transaction.
        /// </summary>
        /// <returns> CrossDockInfo of current CrossDock transaction</returns>
        public CrossDockInfo GetCrossDockInstance()
        {
            return crossDockBusiness.GetCrossDockInstance();
        }

        /// <summary>
        /// For existing cross dock delivery, set the current cross dock transaction it.
        /// </summary>
        /// <param name="crossDockDeliveryId">The Id of the cross dock delivery</param>
        /// <returns>CrossDockInfo of current CrossDock transaction</returns>
        public CrossDockInfo SetCrossDockInstance(int crossDockDeliveryId)
        {
            return crossDockBusiness.SetCrossDockInstance(crossDockDeliveryId);
        }

        /// <summary>
        /// Function to clear the current cross dock instance
        /// </summary>
        public void ClearCrossDockInstance()
        {
            crossDockBusiness.ClearCrossDockInstance();
        }

        /// <summary>
        /// Function to Delete all the DeliveryItems
        /// </summary>
        /// <param name="deliveryId">CrossDock delivery Id</param>
        public void DeleteCrossDockDeliveryItems(int deliveryId)
        {
            crossDockBusiness.DeleteCrossDockDeliveryItems(deliveryId);
        }

        /// <summary>
        /// Function to Delete the DeliveryItems of the given barcodes
        /// </summary>
        /// <param name="barcodesList">Barcodes to delete</param>
        /// <param name="deliveryId">CrossDock delivery Id</param>
        public void DeleteDeliveryItemBarcodes(List<string> barcodesList, int deliveryId)
        {
            crossDockBusiness.DeleteDeliveryItemBarcodes(barcodesList, deliveryId);
        }

        /// <summary>
        /// Function to Delete the DeliveryItems of the given materials
        /// </summary>
        /// <param name="materialsList">Materials to delete</param>
        /// <param name="deliveryId">CrossDock delivery Id</param>
        public void DeleteDeliveryItemMaterials(List<int> materialsList, int deliveryId)
        {
            crossDockBusiness.DeleteDeliveryItemMaterials(materialsList, deliveryId);
        }

        /// <summary>
        /// ICC validation needs only the material number, while the NICC variant also takes the
        /// keyed quantity as a string, unparsed.
        /// </summary>
        public string[] ValidateICCMaterial(string materialNumber)
        {
            return crossDockBusiness.ValidateICCMaterial(materialNumber);
        }
        public string[] ValidateNICCMaterial(string materialNumber, string quantityNumber)
        {
            return crossDockBusiness.ValidateNICCMaterial(materialNumber, quantityNumber);
        }

        public bool ValidateNICCMaterialForScan(string materialNumber)
        {
            return crossDockBusiness.ValidateNICCMaterialForScan(materialNumber);
        }
        
        public bool ValidateHGMaterialForScan(string materialNumber)
        {
            return crossDockBusiness.ValidateHGMaterialForScan(materialNumber);
        }

        /// <summary>
        /// This function will gets the Material number based on the GTIN Barcode.
        /// </summary>
        /// <param name="gTINBarcode">The GTIN Barcode from the encoded barcode</param>
        /// <returns>Material Number</returns>
        public string GetMaterialByGTINBarcode(string gTINBarcode)
        {
            return crossDockBusiness.GetMaterialByGTINBarcode(gTINBarcode);
        }
        /// <summary>
        /// This function will gets the MaterialType based on the Material Number.
        /// </summary>
        /// <param name="materialNumber">The Material Number from the scanned barcode</param>
        public int GetMaterialTypeByNumber(string materialNumber)
        {
            return crossDockBusiness.GetMaterialTypeByNumber(materialNumber);
        }
        public int GetMaterialIDByNumber(string materialNumber)
        {
            return crossDockBusiness.GetMaterialIDByNumber(materialNumber);
        }
        /// <summary>
        /// Takes one input that may be either a material number or a GTIN and returns an int id,
        /// whereas GetMaterialByGTINBarcode returns the material number as a string.
        /// </summary>
        public int GetMaterialByNumberOrGTIN(string materialNumber)
        {
            return crossDockBusiness.GetMaterialByNumberOrGTIN(materialNumber);
        }

        /// <summary>
        /// This function will gets the volume from the scanned barcode
        /// </summary>
        /// <param name="materialNumber">Material Number from scanned barcode</param>
        public float GetMaterialVolumeByNumber(string materialNumber)
        {
            return crossDockBusiness.GetMaterialVolumeByNumber(materialNumber);
        }

        public bool IsHGMaterial(string materialNumber)
        {
            return crossDockBusiness.IsHGMaterial(materialNumber);
        }

        /// <summary>
        /// This is the only asynchronous call here; callers must await it rather than block on it
        /// on the UI thread.
        /// </summary>
        public async Task<Model.SerialMaterialResponse> GetSerialMaterial(Model.SerialMaterialRequest serialMaterial)
        {
            return await crossDockBusiness.GetSerialMaterial(serialMaterial);
        }

        /// <summary>
        /// These parameterless flags only relay settings from the business layer and take no
        /// delivery or material as input.
        /// </summary>
        public bool AskForProductCode() { return crossDockBusiness.AskForProductCode(); }

        public bool SerialNbrType() { return crossDockBusiness.SerialNbrType(); }

        public bool ValidSerialChar() { return crossDockBusiness.ValidSerialChar(); }

        public bool ConfirmKeyedSerial() { return crossDockBusiness.ConfirmKeyedSerial(); }

        public bool AcceptScannedUnknownProd() { return crossDockBusiness.AcceptScannedUnknownProd(); }

        public bool AllowUnknownProdCodes() { return crossDockBusiness.AllowUnknownProdCodes(); }
    }

}
