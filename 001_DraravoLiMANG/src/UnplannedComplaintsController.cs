using Draravo.LiMA_NG.Business.Inventory;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Thin facade over one UnplannedComplaintManager; every call goes to the same instance, so
    /// state set through one method is seen by the others on this controller.
    /// </summary>
    public class UnplannedComplaintsController
    {
        private UnplannedComplaintManager unplannedComplaintManager;

        public UnplannedComplaintsController()
        {
            // A new controller gets its own manager, so two controllers do not share complaint
            // state held by the manager.
            unplannedComplaintManager = new UnplannedComplaintManager();
        }

        //To Give Back the Instance
        public UnplannedComplaintManager.UnplannedComplaintProcessInfo GetUnplannedComplaintsInstance()
        {
            return unplannedComplaintManager.GetUnplannedComplaintsInstance();
        }

        //To Give List of Complaint Reason Codes
        public List<ReasonCodeModel> GetComplntCode(string codeType = "001")
        {
            return unplannedComplaintManager.PopulateComplntData(codeType);
        }

        //To Set Initial Customer Information 
        public void SetInitialCustomerInformation(Customer customer, int customerInventoryId)
        {
            unplannedComplaintManager.SetInitialCustomerInformation(customer, customerInventoryId);
        }

        //To Insert Customer Delivery Details
        public int InsertCustomerDeliveryDetails(Delivery customerDelivery)
        {
            return unplannedComplaintManager.InsertCustomerDeliveryDetails(customerDelivery);
        }

        //To Determine the Serial number type of the complaint material is shell or barGraph
        public bool SerialNbrType()
        {
            return unplannedComplaintManager.SerialNbrType();
        }

        //To Validate same Alpha Numerics or not
        public bool ValidSerialChar()
        {
            return unplannedComplaintManager.ValidSerialChar();
        }

        //To Confirm the Keyed serial number is Correct or Not
        public bool ConfirmKeyedSerial()
        {
            return unplannedComplaintManager.ConfirmKeyedSerial();
        }

        //To Give Customer data by Id
        public Customer GetCustomerById(int customerId)
        {
            return unplannedComplaintManager.GetCustomerById(customerId);
        }

        //To  Validate the Entered material Number in NIcc Type
        public string[] ValidateNICCMaterial(string materialNumber, string quantityNumber)
        {
            return unplannedComplaintManager.ValidateNICCMaterial(materialNumber, quantityNumber);
        }

        public string[] ValidateICCMaterial(string materialNumber, string quantityNumber)
        {
            return unplannedComplaintManager.ValidateICCMaterial(materialNumber, quantityNumber);
        }

        //To Update the Resources After Finalize
        public string UpsertResourcesData(Resource resModel)
        {
            return unplannedComplaintManager.UpsertResourcesData(resModel);
        }

        //To Give Material Id by Number
        public int GetMaterialIDByNumber(string materialNumber)
        {
            return unplannedComplaintManager.GetMaterialIDByNumber(materialNumber);
        }

        //To Give Customer Planned Materials
        public List<string> GetPlannedMaterials()
        {
            return unplannedComplaintManager.GetPlannedMaterials();
        }

        //To Insert the DeliveryActualItems
        public int InsertDeliveryActualItems(DeliveryItemActual deliveryItem)
        {
            return unplannedComplaintManager.InsertDeliveryActualItems(deliveryItem);
        }

        //To Give DeliveryType
        public DeliveryType GetDeliveryType()
        {
            return unplannedComplaintManager.GetDeliveryType();
        }

        //To Insert the Details of the Delivery
        public int InsertDeliveryItems(Delivery deliveryItem)
        {
            return unplannedComplaintManager.InsertDeliveryItems(deliveryItem);
        }

        //To give DeliveryItemActual Data by "DeliveryId"
        public List<DeliveryItemActual> GetDeliveryItemActualData(int deliveryId)
        {
            return unplannedComplaintManager.GetDeliveryItemActualData(deliveryId);
        }

        //To give Material Description by Material Id
        public string GetMaterialDesc(int material_id)
        {
            return unplannedComplaintManager.GetMaterialDesc(material_id);
        }

        //To give ReasonCode ID with ReasonCode
        public int GetReasonCodeId(string selctedCode)
        {
            // Takes .id straight off the lookup result, so a code that returns no match throws
            // here instead of returning a default id.
            return unplannedComplaintManager.ReasonIdByCode(selctedCode).id;
        }

        //To  Finalize the UnplannedComplaint
        public void FinalizeUnplannedComplaint(int customerInventoryId, string status)
        {
            // The status string is passed through unchanged; this controller does not check it.
            unplannedComplaintManager.FinalizeUnplannedComplaint(customerInventoryId, status);
            // The finalized complaint is sent to the backend; nothing else starts its upload.
            new Business.UnplannedComplaintTransactionManager().UploadUnplannedComplaintTransaction()
                .ContinueWith(upload => NGLog.Logger().Error(upload.Exception, "Unplanned complaint upload failed"), TaskContinuationOptions.OnlyOnFaulted);
        }

        //To Update Customer Contact Details 
        public void UpdateCustomerContactDetails(int deliveryId, string contactName, string contactPhone, string contactComment)
        {
            unplannedComplaintManager.UpdateCustomerContactDetails(deliveryId, contactName, contactPhone, contactComment);
        }

        //To give Material UOM by Material Id
        public string GetMaterialUOM(int material_id)
        {
            return unplannedComplaintManager.GetMaterialUOM(material_id);
        }

        //To Delete Delivery for Customer
        public void DeleteDeliveryForCustomer(int customerId)
        {
            unplannedComplaintManager.DeleteDeliveryForCustomer(customerId);
        }

        //To Update DeliveryItemActual ReasonCode , Material ID
        public void UpdateDeliveryItemActualReasonCode(int reasonCodeId, int material_ID, string selectedBarcode, int _deliveryId, int actualItemId)
        {
            // The id, material, barcode and delivery are forwarded in this order to the manager;
            // swapping the two int ids still compiles.
            unplannedComplaintManager.UpdateDeliveryItemActualReasonCode(reasonCodeId, material_ID, selectedBarcode, _deliveryId, actualItemId);
        }

        //To give ReasonCode by Id
        public string ReasonCodeById(int reasonCodeID)
        {
            return unplannedComplaintManager.ReasonCodeById(reasonCodeID);
        }

        //To give Material by GTIN Barcode
        public string GetMaterialByGTINBarcode(string gTINBarcode)
        {
            return unplannedComplaintManager.GetMaterialByGTINBarcode(gTINBarcode);
        }

        //To Give ValidateNICCMaterialForScan
        public bool ValidateNICCMaterialForScan(string materialNumber)
        {
            return unplannedComplaintManager.ValidateNICCMaterialForScan(materialNumber);
        }

        //To Give ValidateHGMaterialForScan
        public bool ValidateHGMaterialForScan(string materialNumber)
        {
            return unplannedComplaintManager.ValidateHGMaterialForScan(materialNumber);
        }

        //Update DeliveryItemActual Quantity using deliveryActual quantity Id
        public void UpdateDeliveryItemPlannedQuantity(int deliveryActualItemId, float quantity)
        {
            // The quantity goes on as a float, while UpdateDeliveryItemActualQty takes it as a
            // string.
            unplannedComplaintManager.UpdateDeliveryItemPlannedQuantity(deliveryActualItemId, quantity);
        }

        //InsertUnknown Material
        public string InsertUnknownMaterial(string materialNumber, int isICC)
        {
            //Instantiate the unknown material.
            Material unknownMaterial = new Material()
            {
                sales_uom = string.Empty,
                volume_uom = string.Empty,
                material_number = materialNumber,
                is_unknown_material = 1,
                material_type = "01",
                icc_container = isICC,
                purge_flag = 1,
            };
            // The manager's result is not used; this method always returns an empty string.
            unplannedComplaintManager.InsertUnknownMaterial(unknownMaterial);
            return string.Empty;
        }

        //To check a key in a configuration section
        public string checkByKeyInSection(string groupCode, string keyCode)
        {
            return unplannedComplaintManager.checkByKeyInSection(groupCode, keyCode);
        }

        //Delete DeliveryItemActualData for reset
        public void DeleteDeliveryItemActualDataForReset(int deliveryId)
        {
            unplannedComplaintManager.DeleteDeliveryItemActualDataForReset(deliveryId);
        }

        //Delete DeliveryItemActual barcodes from list
        public void DeleteDeliveryItemActualBarcodes(List<string> barcodesList, int deliveryId)
        {
            unplannedComplaintManager.DeleteDeliveryItemActualBarcodes(barcodesList, deliveryId);
        }

        //Update DeliveryItemActual quantity
        public void UpdateDeliveryItemActualQty(int itemId, string actQty)
        {
            unplannedComplaintManager.UpdateDeliveryItemActualQty(itemId, actQty);
        }

        //Get Material type 
        public int GetMaterialType(string materialNumber)
        {
            return unplannedComplaintManager.GetMaterialType(materialNumber);
        }

        //Get DeliveryItem Data For Print
        public List<UnplannedComplaintDeliveryItem> GetUnplannedComplaintDeliveryDataForPrint(int deliveryId)
        {
            return unplannedComplaintManager.GetUnplannedComplaintDeliveryDataForPrint(deliveryId);
        }

        //Update DeliveryItemActual
        public void UpdateDeliveryItemActualConfirmation(int itemId, bool isConfirm)
        {
            unplannedComplaintManager.UpdateDeliveryItemActualConfirmation(itemId, isConfirm);
        }

        //Delete DeliveryItemActual List Materials
        public void DeleteDeliveryItemActualMaterials(List<int> materialsList, int deliveryId, int isICC)
        {
            unplannedComplaintManager.DeleteDeliveryItemActualMaterials(materialsList, deliveryId, isICC);
        }

        //Update DeliveryItemActual Data For Resolve Material
        public void UpdateDeliveryItemActualDataForResolveMaterial(int deliveryId, string barcode, int materialId)
        {
            unplannedComplaintManager.UpdateDeliveryItemActualDataForResolveMaterial(deliveryId, barcode, materialId);
        }

        //To give Delivery Number by Customer Id
        public string GetDeliveryNumberByID(int customerId)
        {
            return unplannedComplaintManager.GetDeliveryNumberByID(customerId);
        }
        /// <summary>
        /// reasonCodeID defaults to 0 when the caller does not give one.
        /// </summary>
        public bool CheckForMaterialWithReasionCode(string materialNo, int reasonCodeID = 0)
        {
            return unplannedComplaintManager.CheckForMaterialWithReasionCode(materialNo, reasonCodeID);
        }
        public bool CheckForMaterialConfirm(int itemId)
        {
            return unplannedComplaintManager.CheckForMaterialConfirm(itemId);
        }
        public async Task<SerialMaterialResponse> GetSerialMaterial(SerialMaterialRequest serialMaterial)
        {
            // Awaits the manager's lookup, so callers must await this method too.
            return await unplannedComplaintManager.GetSerialMaterial(serialMaterial);
        }
        //To Resolve the material for barcodes
        public void ResolveBarcodeMaterials(List<BarcodeMaterial> barcodeMaterials, int deliveryId)
        {
            unplannedComplaintManager.ResolveBarcodeMaterials(barcodeMaterials, deliveryId);
        }      
    }
}
