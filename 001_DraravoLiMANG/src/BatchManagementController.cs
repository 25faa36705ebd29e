/*
 * Handles batch numbers on deliveries. View events from the single and trip delivery views are
 * routed to batch checks, reads, deletes and saves, mostly through BatchManagementManager and in
 * places directly through BatchManagementDA. ProcessUserEvent dispatches on the view (who) and
 * then on the event (what), while ValidateUserInput dispatches on a "Mode" string. Both take their
 * input as a Dictionary<string, dynamic> with fixed key names and answer with an
 * LNGControllerResult whose Owner string names the outcome. Saving first compares the summed item
 * quantities with the entered quantity, then builds one DeliveryItemActual per batch item and
 * upserts it. CreateInstance also registers the new controller as the base class's shared
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business.Inventory;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    public class BatchManagementController : LNGControllerBase
    {
        #region Enums
        /// <summary>
        /// Compared with the who argument; values are 0, 1 and 2, and only SingleDelivery and
        /// TripDelivery are routed to the batch handlers here.
        /// </summary>
        public enum BatchManagementViews
        {
            SingleDelivery,
            TripDelivery,
            DirectDelivery
        }

        /// <summary>
        /// Compared with the what argument in ProcessBatchManagement; the values run 0 to 3 in
        /// declaration order.
        /// </summary>
        public enum BatchManagementUserEvents
        {
            ValidateBatch,
            ReadBatchInformation,
            DeleteBatch,
            Save
        }

        /// <summary>
        /// The vendor batch entry is a view of the single delivery.
        /// </summary>
        public enum BatchView
        {
            /// <summary>
            /// Carries the same value as SingleDelivery (0), so passing it as who reaches
            /// ProcessBatchManagement.
            /// </summary>
            EnterVendorBatch = BatchManagementViews.SingleDelivery
        }

        public enum BatchEvent
        {
            /// <summary>
            /// Equal to Save (3), so this event ends in ProcessSaveNICCBatchData.
            /// </summary>
            SaveVendorBatchEvent = BatchManagementUserEvents.Save
        }

        /// <summary>
        /// Owners of a result: which message the batch view shows.
        /// </summary>
        public enum UINotificationMessage
        {
            /// <summary>
            /// These names are sent to the view as Owner strings via ToString, for example
            /// "ShowBatchMessage".
            /// </summary>
            ShowBatchMessage,
            DontShowBatchMessage,
            ValidateVendorBatchManagement,
            BatchNumberMandatory,
            InvalidBatchNumber,
            QuantityDifferMessage
        }
        #endregion

        #region Fields

        /// <summary>
        /// business serves most lookups; dataAccess is called directly for the vendor batch check
        /// in ValidateUserInput, the blocked batch check, the planned item lookup and the upsert.
        /// </summary>
        BatchManagementManager business;
        BatchManagementDA    dataAccess;
        #endregion

        #region ILNGController implementation

        /// <summary>
        /// Each controller instance creates its own manager and data access object.
        /// </summary>
        public BatchManagementController()
        {
            business = new BatchManagementManager();
            dataAccess = new BatchManagementDA();
        }

        /// <summary>
        /// The material number is upper-cased before the lookup, so a null argument throws
        /// NullReferenceException.
        /// </summary>
        public bool ValidateBatchManagement(String materialNo)
        {           
           return business.ValidateBatchManagement(materialNo.ToUpperInvariant());            
        }

        public int GetMaterialIDByNumber(String materialNumber)
        {            
             return business.GetMaterialIDByNumber(materialNumber);           
        }

        /// <summary>
        /// Only the material number is upper-cased; the delivery number is passed on exactly as
        /// given, with no zero padding.
        /// </summary>
        public bool CheckForBatchEntery(String material_number, string deliveryNumber = null)      
        {
            return business.CheckForBatchEntery(material_number.ToUpperInvariant(),deliveryNumber);

        }

        /// <summary>
        /// Unlike the methods above, the material number is passed unchanged here.
        /// </summary>
        public bool CheckForBatchEnteryForbarcode(String material_number,String barcode)
        {
            return business.CheckForBatchEnteryForbarcode(material_number, barcode);
        }

        public String GetBatchDetailForMaterialWithBarcode(String materialNumber, String barcode)
        {
            return business.GetBatchDetailForMaterialWithBarcode(materialNumber, barcode);
        }
        public string GetBatchNumberForNICC(int materialID, string deliveryNumber)
        {
            return business.GetBatchNumberForNICC(materialID, deliveryNumber);
        }

        public void DeleteBatchNumberForNICC(int materialID, string deliveryNumber)
        {
            business.DeleteBatchNumberForNICC(materialID, deliveryNumber);
        }

        /// <summary>
        /// Validate VendorBatch Management 
        /// </summary>
        /// <param name="materialNumber"></param>
        /// <returns>boolean</returns>
        public bool ValidateVendorBatchManagement(string materialNumber)
        {
            return business.ValidateVendorBatchManagement(materialNumber.ToUpperInvariant());
        }

        /// <summary>
        /// Events from SingleDelivery and TripDelivery go to ProcessBatchManagement; every other
        /// who value is handed to the base class's ProcessUserEventDefault.
        /// </summary>
        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data)
        {
            if (who == (int)BatchManagementViews.SingleDelivery ||
                who == (int)BatchManagementViews.TripDelivery)
            {
                return ProcessBatchManagement(what, data);
            }

            else

                return ProcessUserEventDefault(who, what, data);
        }

        /// <summary>
        /// Resolves the material id and then reads the NICC batch string for the delivery. Any
        /// exception is logged and an empty string is returned, so the caller sees no batches
        /// instead of a failure.
        /// </summary>
        private String GetBatchDetailsForNICCMaterial(String material_number, string deliveryNo)
        {

            String Batchs = string.Empty;

            try
            {
                var Material_id = business.GetMaterialIDByNumber(material_number);
                Batchs = business.GetBatchNumberForNICC(Material_id, deliveryNo);
            }
            catch(Exception e)
            {
                NGLog.Logger().Error(e, "Exception");

            }

            return Batchs;
        }


        /// <summary>
        /// The event codes are tested one after another; a what value matching none of them returns
        /// null.
        /// </summary>
        private LNGControllerResult ProcessBatchManagement(int what, object data)
        {
            if (what == (int)BatchManagementUserEvents.ValidateBatch)
            {

                // data must be a Dictionary<string, dynamic>, and its "Mode" entry selects the
                // check.
                var input = data as Dictionary<string, dynamic>;
                var mode = input["Mode"] as string;
                switch (mode)
                {
                    case "Batch":
                        string material_no = input["MaterialNumber"];                        
                        // isVisited stays true unless IsReturn is present and true, so a return
                        // never asks for a batch.
                        bool isVisited = true;
                        if (input.ContainsKey("IsReturn"))
                        {
                            isVisited = Convert.ToBoolean(input["IsReturn"]) == true ? false : true;
                        }
                        // BatchRequired needs three things together: the DeliverCylinder section's
                        // AskForBatchNbr set to "Yes", a non-return delivery, and a batch managed
                        // material. For example, with IsReturn false, the setting "Yes" and a
                        // batch managed material, Owner is "BatchRequired".
                        if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder",
                                                                                    "AskForBatchNbr", "Yes") && isVisited && 
                            business.ValidateBatchManagement(material_no.ToUpperInvariant()))
                        {
                            return new LNGControllerResult()
                            {
                                Result = LNGControllerResult.ResultCode.Ok,
                                Data = null,
                                Owner = "BatchRequired"                                
                            };
                        }
                        return new LNGControllerResult()
                        {
                            Result = LNGControllerResult.ResultCode.Ok,
                            Data = null,                            
                            Owner = "BatchNotRequired"
                        };

                    case "CheckForBatchEntry":
                        bool batchEntryCheck;
                        // The delivery number is left-padded with zeros to 10 characters, so
                        // "12345" becomes "0000012345". The boolean result travels in Data.
                        string delivery_number = input["DeliveryNumber"];
                        if (business.CheckForBatchEntery(input["Material"], delivery_number.PadLeft(10, '0')))
                        {
                            batchEntryCheck = true;
                        }
                        else
                        {
                            batchEntryCheck = false;
                        }
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, batchEntryCheck);
                    // An unknown mode returns null.
                    default:
                        return null;
                }
            }

            if (what == (int)BatchManagementUserEvents.ReadBatchInformation)
            {
                var input = data as Dictionary<string, dynamic>;
                // The two named modes return a dictionary with the keys batchNumber and
                // VariableVolume. The ICC mode looks up by material number and barcode, and the
                // NICC mode by material id and delivery number.
                if (Convert.ToString(input["Mode"]) == "BatchAndVariableNumber")
                {

                    var batchVariableData = new Dictionary<string, dynamic>();
                    batchVariableData.Add("batchNumber",business.GetBatchDetailForMaterialWithBarcode(Convert.ToString(input["MaterialNumber"]), Convert.ToString(input["Barcode"])));
                    batchVariableData.Add("VariableVolume", business.GetVariableVolumeDetailForMaterialWithBarcode(Convert.ToString(input["MaterialNumber"]), Convert.ToString(input["Barcode"])));
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, batchVariableData);                
                    
                }
                else if (Convert.ToString(input["Mode"]) == "NiccBatchAndVariableNumber")
                {
                    var batchVariableNiccData = new Dictionary<string, dynamic>();
                    batchVariableNiccData.Add("batchNumber", business.GetBatchNumberForNICC(Convert.ToInt32(input["MaterialId"]) ,Convert.ToString(input["DeliveryNumber"])));
                    batchVariableNiccData.Add("VariableVolume", business.GetVariableVolumeForNICC(Convert.ToInt32(input["MaterialId"]), Convert.ToString(input["DeliveryNumber"])));
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, batchVariableNiccData);

                }

                // Any other mode falls through to here, where IsICC chooses between a single
                // barcode lookup and a delivery-wide NICC batch listing.
                var material = Convert.ToString(input["Material"]);
                bool isICC= Convert.ToBoolean(input["IsICC"]);
                string batchdetail = string.Empty;
                var data2 = new StringBuilder();

                if (isICC == true)
                {
                    // With a material, the batch detail is inserted into the VendorBatchNo or
                    // BatchNo resource format, chosen by vendor batch management. An empty
                    // material yields DontShowBatchMessage with empty text.
                    if(!string.IsNullOrEmpty(material))
                    {
                        var barcode = Convert.ToString(input["Barcode"]);
                        batchdetail = business.GetBatchDetailForMaterialWithBarcode(material, barcode);
                        if (business.ValidateVendorBatchManagement(material))
                        {
                            data2.Append(string.Format(LNGResourceManager.Instance.GetString("VendorBatchNo"), batchdetail));
                        }
                        else
                        {
                            data2.Append(string.Format(LNGResourceManager.Instance.GetString("BatchNo"), batchdetail));
                        }
                        data2.AppendLine();
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, UINotificationMessage.ShowBatchMessage.ToString(), data2.ToString());
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, UINotificationMessage.DontShowBatchMessage.ToString(), data2.ToString());
                    }

                }
                else
                {           
                       
                    // For non-ICC materials, the whole batch string for the material on the
                    // delivery is read and turned into one text line per batch.
                    batchdetail = GetBatchDetailsForNICCMaterial(material,Convert.ToString(input["DeliveryNumber"]));
                    var checkVendorBatch = business.ValidateVendorBatchManagement(material);
                    // The string is a semicolon-separated list of "batch,quantity" entries. For
                    // example, "B1,2.5;B2,1;" gives ["B1,2.5", "B2,1"], and the trailing empty
                    // entry is dropped.
                    List<string> batchList = batchdetail.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                    data2.AppendLine();
                    if (batchList.Count > 0)
                    {


                        for (int i = 0; i < batchList.Count; i++)
                        {
                            List<string> batch = ((object)batchList[i]).ToString().Split(',').ToList();
                            // Each entry needs a comma, because batch[1] is its quantity. The
                            // quantity is parsed with the current culture and rounded up, so "2.5"
                            // shows as 3.
                            string CeilVal = Math.Ceiling(Convert.ToDouble(batch[1])).ToString();
                            if (checkVendorBatch)
                            {
                                data2.Append(string.Format("Vendor Batch: {0} , Qty:  {1} ", batch[0], CeilVal));
                            }
                            else
                            {
                                data2.Append(string.Format("BatchNo: {0} , Qty:  {1} ", batch[0], CeilVal));
                            }
                            data2.AppendLine();
                        }
                    }
                    // Blank lines frame the list. With no batches the text is just two line
                    // breaks, and Owner is still ShowBatchMessage.
                    data2.AppendLine();
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, UINotificationMessage.ShowBatchMessage.ToString(), data2.ToString());

                }

            }
            if (what == (int)BatchManagementUserEvents.DeleteBatch)
            {
                var input = data as Dictionary<string, dynamic>;
                var mat = Convert.ToString(input["Material"]);
                // Padded to 10 characters the same way as in CheckForBatchEntry before the NICC
                // batch rows for this material are deleted.
                var delno = Convert.ToString(input["DeliveryNumber"]).PadLeft(10, '0');
                var materialID = business.GetMaterialIDByNumber(mat);
                business.DeleteBatchNumberForNICC(materialID, delno);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
            }
            if (what == (int)BatchManagementUserEvents.Save)
            {
                return ProcessSaveNICCBatchData(data); 
            }
            return null;
        }

        /// <summary>
        /// Builds a result; owner and data default to null.
        /// </summary>
        private static LNGControllerResult GetControllerResult(LNGControllerResult.ResultCode resultCode, string owner = null, object data = null)
        {
            return new LNGControllerResult()
            {
                Result = resultCode,
                Owner = owner,
                Data = data
            };

        }

        /// <summary>
        /// Only the two delivery views are handled. Any other view, or any mode not listed below,
        /// returns null.
        /// </summary>
        public override LNGControllerResult ValidateUserInput(int who, object data)
        {

            if (who == (int)BatchManagementViews.SingleDelivery ||
                 who == (int)BatchManagementViews.TripDelivery
                )
            {
                var input = data as Dictionary<string, dynamic>;
                var mode = input["Mode"] as string;
                switch (mode)
                {
                    case "CheckForBatchEntry":
                        // Unlike the ValidateBatch path, the delivery number is not zero-padded
                        // here.
                        if (business.CheckForBatchEntery(Convert.ToString(input["Material"]), Convert.ToString(input["DeliveryNumber"])))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, true);
                        }
                        else
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, false);
                        }
                    case "CheckIfMaterialIsBatchManaged":
                        if (business.CheckMaterialForBatchManaged(Convert.ToString(input["Material"])))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, true);
                        }
                        else
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, false);
                        }
                    case "CheckForBarcodeBatchEntry":
                        String material_number = Convert.ToString(input["MaterialNumber"]);
                        String barcode = Convert.ToString(input["Barcode"]);
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, business.CheckForBatchEnteryForbarcode(material_number, barcode));
                    case "ValidateVendorBatchManagement":
                        // Goes straight to the data access layer with the material number as
                        // given, without the upper-casing that the public
                        // ValidateVendorBatchManagement applies.
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, UINotificationMessage.ValidateVendorBatchManagement.ToString(), dataAccess.ValidateVendorBatchManagement(input["MaterialNumber"] as string));
                    case "ValidateEnteredBatchData":
                        return ProcessValidateBatchInputData(input);


                }                
            }
            return null;

        }

        /// <summary>
        /// The checks run in this order: a missing mandatory batch number, then a blocked batch,
        /// then the manager's validation. The first one that fails decides the error Owner.
        /// </summary>
        private LNGControllerResult ProcessValidateBatchInputData(Dictionary<string, dynamic> input)
        {
            try
            {
                string batchNumber = input["batchNumber"] as string;
                bool batchNumMandatory = business.ValidateBatchNumberMandatory();
                // The blocked lookup runs before the mandatory check, so it is queried even for an
                // empty batch number.
                bool isBlocked = dataAccess.ValidateBlockedBatchNumber(batchNumber);
                if (batchNumMandatory && string.IsNullOrWhiteSpace(batchNumber))
                {
                    CommonBase.playRumble(CommonBase.Sound.Beep);
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UINotificationMessage.BatchNumberMandatory.ToString(), LNGResourceManager.Instance.GetString("BatchNumberMandatoryMessage"));
                }
                // A blocked batch beeps and reports Owner "BatchNumberBlocked" with the blocked
                // batch message.
                if ( isBlocked == true)
                {
                    CommonBase.playRumble(CommonBase.Sound.Beep);
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "BatchNumberBlocked", LNGResourceManager.Instance.GetString("MessageForBlockedBatch"));
                }
                else if (business.ValidateBatchNumber(batchNumber).Equals("Valid") && isBlocked == false)
                {
                    BatchManagementNICCItems batchdata = new BatchManagementNICCItems();
                    batchdata.Batch_Number = batchNumber;
                    // Quantity is parsed as Int16, so values outside -32768..32767, such as
                    // "40000", throw OverflowException and end in the catch below. A missing or
                    // non-string value becomes null and converts to 0.
                    batchdata.Qty = (Int32)Convert.ToInt16(input["Quantity"] as string);
                    // Leaving Serial empty makes CreateDeliveryItemForNICCBatch use Qty as the
                    // actual quantity.
                    batchdata.Serial = string.Empty;
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, batchdata);
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UINotificationMessage.InvalidBatchNumber.ToString(), business.ValidateBatchNumber(batchNumber));
                }
            }
            catch(Exception e)
            {
                // Any exception, including a missing dictionary key, is reported as
                // InvalidBatchNumber with the exception message as Data.
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, UINotificationMessage.InvalidBatchNumber.ToString(), e.Message);
            }

        }

        #endregion

        #region Generic

        /// <summary>
        /// Every call creates a new controller and replaces the shared instance in
        /// LNGControllerBase.
        /// </summary>
        public static ILNGController CreateInstance()
        {
            BatchManagementController balanceCtrlr = new BatchManagementController();
            LNGControllerBase.instance = balanceCtrlr;
            return balanceCtrlr;
        }

        #endregion

        #region Helper

        /// <summary>
        /// To Save the Entered Batch
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private LNGControllerResult ProcessSaveNICCBatchData(object data)
        {
            var input = data as Dictionary<string, dynamic>;
            // "Items" must hold a List<BatchManagementNICCItems>; anything else makes the cast
            // throw.
            List<BatchManagementNICCItems> batchItems = (List<BatchManagementNICCItems>)input["Items"];
            string entryQuantity = Convert.ToString(input["Quantity"] as string);
            if (batchItems.Count > 0)
            {
                string quantity = string.Empty;
                // The expected quantity is the sum of the items' Qty values, or the item count
                // when that sum is zero. For example, Qty 2 and 3 give "5", and three items with
                // Qty 0 give "3".
                if (batchItems.Sum(item => item.Qty) != 0)
                {
                    quantity = Convert.ToString(batchItems.Sum(item => item.Qty));
                }
                else
                {
                    quantity = Convert.ToString(batchItems.Count);
                }

                // The comparison is on strings, so an entered "05" does not match "5". On a
                // mismatch the handset beeps, nothing is saved, and a ShowMessage result asks the
                // user to fix the quantity.
                if(!entryQuantity.Equals(quantity))
                {
                    CommonBase.playRumble(CommonBase.Sound.Beep);
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, UINotificationMessage.QuantityDifferMessage.ToString(), LNGResourceManager.Instance.GetString("QuantityDifferMessageForBatch"));
                }
                // Each batch item is turned into a delivery item and upserted separately, in list
                // order.
                foreach (var batchData in batchItems)
                {
                    var item = CreateDeliveryItemForNICCBatch(batchData, input);
                    if (item != null)
                    {
                        dataAccess.UpsertBatchManagedData(item);
                    }
                }
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);

            }
            else
            {
                // An empty item list saves nothing and returns DoNothing.
                return GetControllerResult(LNGControllerResult.ResultCode.DoNothing, null, null);

            }

        }

        /// <summary>
        /// Creating the NONMCV BACKGOURD MATERIAL ITEM based on Material and Delivery Numbers
        /// </summary>
        /// <param name="batchData"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        public DeliveryItemActual CreateDeliveryItemForNICCBatch(BatchManagementNICCItems batchData, Dictionary<string, dynamic> input)
        {
            // If a planned item exists for the material on this delivery, its fields are copied.
            // Otherwise an unplanned item is built with fixed defaults.
            DeliveryItemActual deliveryItemActual = new DeliveryItemActual();
            String materialNumber = input["MaterialNumber"];
            String deliveryNumber = input["DeliveryNumber"];
            DeliveryItemPlanned deliveryItemOfMaterial = dataAccess.GetDeliveryItemForMaterial(materialNumber, deliveryNumber);            
            // Both new keys are the current primary key value plus one and are computed before
            // branching. newDeliveryKey is used only when the delivery number is unknown.
            Int32 newDeliveryItemActualKey = business.GetPrimaryKeyValue("DeliveryItemActual") + 1;
            Int32 newDeliveryKey = business.GetPrimaryKeyValue("Delivery") + 1;
            Boolean isVendorBatch = dataAccess.ValidateVendorBatchManagement(materialNumber);

            if (deliveryItemOfMaterial != null)
            {
                deliveryItemActual.id = newDeliveryItemActualKey;
                deliveryItemActual.material_id = business.GetMaterialIDByNumber(materialNumber);
                deliveryItemActual.delivery_id = deliveryItemOfMaterial.delivery_id;
                deliveryItemActual.planned_delivery_item_id = deliveryItemOfMaterial.id;
                deliveryItemActual.reason_code_id = deliveryItemOfMaterial.reason_code_id;
                deliveryItemActual.material_type = deliveryItemOfMaterial.type;
                // Reads barcodeEntry and IsScanned from the same input dictionary as
                // MaterialNumber and DeliveryNumber.
                deliveryItemActual.barcode = input["barcodeEntry"];
                deliveryItemActual.is_scanned = Convert.ToInt32(input["IsScanned"]);
                deliveryItemActual.is_return = deliveryItemOfMaterial.is_return;
                deliveryItemActual.is_confirmed = 1;
                deliveryItemActual.quantity_planned = Convert.ToString(deliveryItemOfMaterial.quantity);
                // A serial forces the actual quantity to "1" and is stored trimmed. Without one,
                // the entered Qty becomes the actual quantity.
                if (string.IsNullOrEmpty(batchData.Serial))
                {
                    //quantity should be one or what ever entered to enter multiple batch
                    deliveryItemActual.quantity_actual = Convert.ToString(batchData.Qty);
                }
                else
                {
                    deliveryItemActual.vendor_serial = batchData.Serial.Trim();
                    //Vendor serial should be unique and Vendor Batch can be same for that material 
                    deliveryItemActual.quantity_actual = "1";
                }
               
                // The trimmed batch number goes into exactly one field, vendor_batch for vendor
                // batch managed materials and batch_number otherwise.
                if (isVendorBatch)
                {
                    deliveryItemActual.vendor_batch = batchData.Batch_Number.Trim();
                }
                else
                {
                    deliveryItemActual.batch_number = batchData.Batch_Number.Trim();
                }
                // The timestamp is the local time, formatted with the current culture.
                deliveryItemActual.time_stamp = System.DateTime.Now.ToString();
            }
            else
            {
                deliveryItemActual.id = newDeliveryItemActualKey;
                deliveryItemActual.material_id = business.GetMaterialIDByNumber(materialNumber);
                   
                // A delivery id of 0 is treated as an unknown delivery, and the newly computed
                // delivery key is used in its place.
                Int32 deliveryId = business.GetDeliveryIdByNumber(deliveryNumber);
                deliveryItemActual.delivery_id = deliveryId == 0 ? newDeliveryKey : deliveryId ;

                deliveryItemActual.barcode = input["barcodeEntry"];
                deliveryItemActual.is_scanned = Convert.ToInt32(input["IsScanned"]);
                if (isVendorBatch)
                {
                    deliveryItemActual.vendor_batch = batchData.Batch_Number.Trim();
                }
                else
                {
                    deliveryItemActual.batch_number = batchData.Batch_Number.Trim();
                }
                if (string.IsNullOrEmpty(batchData.Serial))
                {
                    deliveryItemActual.quantity_actual = Convert.ToString(batchData.Qty);
                }
                else
                {
                    deliveryItemActual.vendor_serial = batchData.Serial.Trim();
                    deliveryItemActual.quantity_actual = "1" ;
                }

                // An unplanned item gets material type "n", is_return 0, reason code -1 and a
                // DIFOT reason of 0, and quantity_planned is left unset.
                deliveryItemActual.material_type = "n";
                deliveryItemActual.is_return = 0;
                deliveryItemActual.is_confirmed = 1;
                deliveryItemActual.reason_code_id = -1;
                deliveryItemActual.difot_reason_code_id = 0;
                deliveryItemActual.time_stamp = System.DateTime.Now.ToString();
            }
            return deliveryItemActual;
        }

        #endregion

    }

}
