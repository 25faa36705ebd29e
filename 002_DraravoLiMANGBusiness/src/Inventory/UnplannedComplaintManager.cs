/*
 * Supports the unplanned complaint flow on top of UnplannedComplaintDA. Most methods pass straight
 * through to the data access object. A few add rules of their own: they check material numbers and
 * quantities, assign new row ids, reuse a customer's existing delivery, and map barcodes to
 * materials. Customer data for the complaint in progress lives in one process-wide
 * UnplannedComplaintProcessInfo object, which SetInitialCustomerInformation fills and
 * GetUnplannedComplaintsInstance hands out, and DisposeInstance drops it so the next access starts
 * empty. Settings come from ConfigurationManager, and the validation methods throw exceptions
 * carrying localized texts from LNGResourceManager.
 */
using System;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using System.Collections.Generic;
using Draravo.LiMA_NG.Business.Others;

namespace Draravo.LiMA_NG.Business.Inventory
{
    using Delivery = Draravo.LiMA_NG.Model.Delivery;
    /// <summary>
    /// Class for Unplanned Complaint
    /// </summary>
    public class UnplannedComplaintManager
    {
        /// <summary>
        /// referance variable for data access manager object.
        /// </summary>
        UnplannedComplaintDA dataAccess;

        /// <summary>
        /// Constructor for data access manager.
        /// </summary>
        public UnplannedComplaintManager()
        {
            dataAccess = new UnplannedComplaintDA();
        }

        /// <summary>
        /// Holds the customer and contact data for the complaint being worked on as one shared
        /// object for the whole process. The private constructor means the only way to get an
        /// instance is the Instance property. Fields keep their values across screens until they
        /// are overwritten or DisposeInstance discards the object.
        /// </summary>
        public sealed class UnplannedComplaintProcessInfo
        {
            private UnplannedComplaintProcessInfo()
            {
            }

            /// <summary>
            /// Static lock object that serializes the null check and creation in Instance, so two
            /// threads reaching it first cannot create two separate objects.
            /// </summary>
            private static readonly object Padlock = new object();
            private int? customerId = null;
            private int? customerInventoryId = null;
            private string customerNumber;
            private string customerName;
            private string customerAddress;
            private string postalCode;
            private string contactName;
            private string contactPhone;
            private string contactComment;
            private ParsedLayout parsedLayout;

            /// <summary>
            /// Created lazily on first access to Instance and set back to null by DisposeInstance.
            /// </summary>
            private static UnplannedComplaintProcessInfo instance = null;

            public static UnplannedComplaintProcessInfo Instance
            {
                get
                {
                    // The check and the assignment both sit inside the lock; without it,
                    // concurrent first calls could each see null and hand out different objects.
                    lock (Padlock)
                    {
                        if (instance == null)
                        {
                            instance = new UnplannedComplaintProcessInfo();
                        }
                        return instance;
                    }
                }
            }

            public int? CustomerId
            {
                get
                {
                    return customerId;
                }
                set
                {
                    customerId = value;
                }
            }

            public int? CustomerInventoryId
            {
                get
                {
                    return customerInventoryId;
                }
                set
                {
                    customerInventoryId = value;
                }
            }

            public string CustomerNumber
            {
                get
                {
                    return customerNumber;
                }

                set
                {
                    customerNumber = value;
                }
            }

            public string CustomerName
            {
                get
                {
                    return customerName;
                }

                set
                {
                    customerName = value;
                }
            }

            public string CustomerAddress
            {
                get
                {
                    return customerAddress;
                }

                set
                {
                    customerAddress = value;
                }
            }

            public string PostalCode
            {
                get
                {
                    return postalCode;
                }

                set
                {
                    postalCode = value;
                }
            }

            public string ContactPhone
            {
                get
                {
                    return contactPhone;
                }

                set
                {
                    contactPhone = value;
                }
            }

            public string ContactName
            {
                get
                {
                    return contactName;
                }

                set
                {
                    contactName = value;
                }
            }

            public string ContactComment
            {
                get
                {
                    return contactComment;
                }

                set
                {
                    contactComment = value;
                }
            }

            /// <summary>
            /// Clears only the static reference; callers that already hold the old object keep it,
            /// and the next Instance call builds a fresh object with every field null.
            /// </summary>
            public void DisposeInstance()
            {
                instance = null;
            }


            public ParsedLayout ParsedLayout
            {
                get
                {
                    return parsedLayout;
                }

                set
                {
                    parsedLayout = value;
                }
            }
        }

        /// <summary>
        /// To get customer details by Id
        /// </summary>
        /// <param name="customerId">customer Id</param>
        /// <returns>matching customer details</returns>
        public Customer GetCustomerById(int customerId)
        {
            return dataAccess.GetCustomerById(customerId);
        }

        /// <summary>
        /// To get KeyedSerial
        /// </summary>
        /// <returns>matching KeyedSerial</returns>
        public bool ConfirmKeyedSerial()
        {
            // Asks ConfigurationManager to check the ConfirmKeyedSerial key of the DeliverCylinder
            // section against "Yes" and returns that bool unchanged.
            return ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "ConfirmKeyedSerial", "Yes");
        }
        /// <summary>
        ///  To get serialnbrtype
        /// </summary>
        /// <returns></returns>
        public bool SerialNbrType()
        {
            // Same check as above, against the SerialNbrType key of the EnterCylinder section and
            // the value "Num".
            return ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrType", "Num");
        }
        /// <summary>
        /// ValidSerialChar
        /// </summary>
        /// <returns></returns>
        public bool ValidSerialChar()
        {
            // Uses ConfigurationManager's keypad-type check on the ValidSerialChar key rather than
            // a value comparison.
            return ConfigurationManager.Instance.checkForKeyPadType("EnterCylinder", "ValidSerialChar");
        }

        /// <summary>
        /// Updating Resources Table value
        /// </summary>
        /// <param name="resModel"></param>
        /// <returns></returns>
        public string UpsertResourcesData(Resource resModel)
        {
            // Looks up an existing Resource row keyed by this delivery id and "Image"; a non-zero
            // result is reused, so the upsert overwrites that row.
            resModel.id = dataAccess.GetResourceKey("Resource", Convert.ToString(resModel.delivery_id), "Image");
            // A zero key means no row was found, so a new id is built from the table's primary key
            // value.
            if (resModel.id == 0)
            {
                int primaryKey = dataAccess.GetPrimaryKeyValue("Resource") + 1;
                // The value is incremented twice: with GetPrimaryKeyValue returning 10, primaryKey
                // is 11 and the new id is 12.
                resModel.id = primaryKey + 1;
            }
            return dataAccess.UpsertResources(resModel);
        }


        /// <summary>
        /// To get planned materials
        /// </summary>
        /// <returns>List of planned materials</returns>
        public List<string> GetPlannedMaterials()
        {
            return dataAccess.GetPlannedMaterials();
        }

        /// <summary>
        /// returns Complaint Text 
        /// </summary>
        /// <param name="codeType"></param>
        /// <returns></returns>
        public List<ReasonCodeModel> PopulateComplntData(string codeType)
        {
            // The reason texts are fetched in the current user's language, read from
            // ConfigurationManager.Instance.CurrentUser.
            return dataAccess.GetReasonComplaintTextData(codeType, ConfigurationManager.Instance.CurrentUser.language.language_code);
        }

        /// <summary>
        /// To insert delivery actual items
        /// </summary>
        /// <returns>Inserted row id</returns>
        public int InsertDeliveryActualItems(DeliveryItemActual item)
        {
            // The new id is the table's primary key value plus one and is assigned before the
            // insert, so the caller gets it back without a second query.
            item.id = dataAccess.GetPrimaryKeyValue("DeliveryItemActual") + 1;

            // When a material number is given, it replaces any material_id the caller set. When it
            // is null or empty, the caller's material_id is kept.
            if (!string.IsNullOrEmpty(item.material_number))
            {
                item.material_id = GetMaterialIDByNumber(item.material_number);
            }
            dataAccess.InsertDeliveryActualItems(item);
            return item.id;
        }

        /// <summary>
        /// To insert delivery items
        /// </summary>
        /// <returns>Inserted row id</returns>
        public int InsertDeliveryItems(Delivery deliveryItem)
        {
            dataAccess.InsertDeliveryItems(deliveryItem);
            // Returns whatever id the Delivery holds after InsertDeliveryItems; no id is assigned
            // here, unlike InsertDeliveryActualItems.
            return deliveryItem.id;
        }

        /// <summary>
        /// To get delivery actual items
        /// </summary>
        /// <returns>delivery actual items</returns>
        public List<DeliveryItemActual> GetDeliveryItemActualData(int _deliveryId)
        {
            return dataAccess.GetDeliveryItemActualData(_deliveryId);
        }

        /// <summary>
        /// To get delivery
        /// </summary>
        /// <returns>delivery type</returns>
        public DeliveryType GetDeliveryType()
        {
            return dataAccess.GetDeliveryType();
        }

        /// <summary>
        /// To get material description
        /// </summary>
        /// <returns>material description</returns>
        public string GetMaterialDesc(int material_id)
        {
            return dataAccess.GetMaterialDesc(material_id);
        }

        /// <summary>
        /// To get material iD by Number
        /// </summary>
        /// <returns>material ID</returns>        
        public int GetMaterialIDByNumber(string materialNumber)
        {
            return dataAccess.GetMaterialIDByNumber(materialNumber);
        }

        /// <summary>
        /// To update the customer inventory
        /// </summary>
        public void FinalizeUnplannedComplaint(int customerInventoryId, string status)
        {
            dataAccess.FinalizeUnplannedComplaint(customerInventoryId, status);
        }
        /// <summary>
        /// To update the customer Contact Details
        /// </summary>
        public void UpdateCustomerContactDetails(int deliveryId, string contactName, string contactPhone, string contactComment)
        {
            // Builds a partial Delivery holding only the id and the three contact values. Every
            // other field is left at its default and handed to UpdateCustomerDeliveryDetails as
            // is.
            Delivery objDeliveryData = new Delivery();
            objDeliveryData.id = deliveryId;
            objDeliveryData.contact_name = contactName;
            objDeliveryData.contact_phone = contactPhone;
            // The contact comment is stored in the delivery's complaint_text field.
            objDeliveryData.complaint_text = contactComment;

            dataAccess.UpdateCustomerDeliveryDetails(objDeliveryData);
        }

        /// <summary>
        /// To get material UOM
        /// </summary>
        /// <returns>material UOM</returns>
        public string GetMaterialUOM(int material_id)
        {
            return dataAccess.GetMaterialUOM(material_id);
        }

        public ReasonCode ReasonIdByCode(string rCode)
        {
            return dataAccess.GetReasonCodeDataByCode(rCode);
        }

        /// <summary>
        /// Checks a material number and quantity typed for the non-ICC path and returns two
        /// strings: a description in slot 0 and an empty string in slot 1. The quantity must be
        /// positive, and material types "01" and "03" also need a whole number. A found material
        /// must have icc_container 0, or the method throws PleaseEnterValidNiccMatNum. A material
        /// number with no match is accepted as {"UNKNOWN", ""}.
        /// </summary>
        public string[] ValidateNICCMaterial(string materialNumber, string quantityNumber)
        {
            var deliveryForUnknownProdName = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes");
           
            Material getMaterialForNICC = dataAccess.GetMaterial(materialNumber);
            string[] materialDescription = new string[2];

            // A null or empty quantity skips this check. A non-numeric string makes
            // Convert.ToSingle throw a FormatException before any localized message is raised, and
            // "0" or "-2" throws QuantityGreatherThanZero.
            if (!string.IsNullOrEmpty(quantityNumber) && Convert.ToSingle(quantityNumber) <= 0)
            {
                throw new System.Exception(LNGResourceManager.Instance.GetString("QuantityGreatherThanZero"));
            }

            if (getMaterialForNICC != null)
            {
                if (getMaterialForNICC.material_type == "01" || getMaterialForNICC.material_type == "03")
                {
                    // A decimal point is rejected outright for these types, so "2.0" fails the
                    // same way "2.5" does.
                    if(quantityNumber.Contains("."))
                        throw new System.Exception(LNGResourceManager.Instance.GetString("PleaseEnterValidQuantityNumber"));
                }

                if (getMaterialForNICC.icc_container == 0)
                {
                    // Only types "01", "02" and "03" fill the array. A material of another type
                    // with icc_container 0 returns {null, null}, unless it is flagged unknown.
                    if (getMaterialForNICC.material_type == "01" || getMaterialForNICC.material_type == "02" || getMaterialForNICC.material_type == "03")
                    {
                        // When the material has no text row, both slots become empty strings
                        // instead of null.
                        MaterialText gasDescriptionText = dataAccess.GetMaterialDescrption(Convert.ToInt32(getMaterialForNICC.id));
                        if (gasDescriptionText != null)
                        {
                            materialDescription[0] = gasDescriptionText.description;
                            materialDescription[1] = string.Empty;
                        }
                        else
                        {
                            materialDescription[0] = string.Empty;
                            materialDescription[1] = string.Empty;
                        }
                    }

                    // The unknown flag overrides slot 0 only, after any description was set; slot
                    // 1 keeps its earlier value.
                    if (getMaterialForNICC.is_unknown_material == 1)
                    {
                        materialDescription[0] = "UNKNOWN";
                    }
                }
                else
                {
                    throw new System.Exception(LNGResourceManager.Instance.GetString("PleaseEnterValidNiccMatNum"));
                }
            }
            else
            {
                // A material number that does not resolve is not an error here; the caller gets
                // the UNKNOWN marker.
                materialDescription[0] = "UNKNOWN";
                materialDescription[1] = string.Empty;
            }
            return materialDescription;
        }

        public void UpdateDeliveryItemPlannedQuantity(int deliveryActualItemId, float quantity)
        {
            dataAccess.UpdateDeliveryItemPlannedQuantity(deliveryActualItemId, quantity);
        }

        public void InsertUnknownMaterial(Material material)
        {
            dataAccess.InsertUnknownMaterial(material);
        }

        /// <summary>
        /// Returns the raw configuration string for the section and key, unlike the bool overloads
        /// used above.
        /// </summary>
        public string checkByKeyInSection(string groupCode, string keyCode)
        {
            return ConfigurationManager.Instance.checkByKeyInSection(groupCode,keyCode);
        }

        /// <summary>
        /// True only when the material exists, has type "02" and has icc_container 0. This is the
        /// same case GetMaterialType reports as 2.
        /// </summary>
        public bool ValidateHGMaterialForScan(string materialNumber)
        {
            Material getMaterialForNICC = dataAccess.GetMaterial(materialNumber);
            if (getMaterialForNICC != null)
            {
                if (getMaterialForNICC.material_type == "02" && getMaterialForNICC.icc_container == 0)
                {
                    return true;
                }
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        public void DeleteDeliveryItemActualDataForReset(int _deliveryId)
        {
            dataAccess.DeleteDeliveryItemActualDataForReset(_deliveryId);
        }

        /// <summary>
        /// True only for types "01" or "03" with icc_container 0, which is the case GetMaterialType
        /// reports as 1. A missing material or any other type gives false.
        /// </summary>
        public bool ValidateNICCMaterialForScan(string materialNumber)
        {
            Material getMaterialForNICC = dataAccess.GetMaterial(materialNumber);
            if (getMaterialForNICC != null)
            {
                if (getMaterialForNICC.material_type == "01" || getMaterialForNICC.material_type == "03")
                {
                    return getMaterialForNICC.icc_container == 0;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a GTIN barcode to a material number, accepting only types "01", "02" and "03" with
        /// icc_container 0.
        /// </summary>
        public string GetMaterialByGTINBarcode(string GTINBarcode)
        {
            Material getMaterial = dataAccess.GetMaterialByGTINBarcode(GTINBarcode);
            if (getMaterial != null)
            {
                if (getMaterial.material_type == "01" || getMaterial.material_type == "02" || getMaterial.material_type == "03")
                {
                    if (getMaterial.icc_container == 0)
                    {
                        return getMaterial.material_number;
                    }
                }
            }

            // Reached both when no material matches the barcode and when the match fails the type
            // or container rule, so the caller cannot tell these two cases apart.
            throw new System.Exception(LNGResourceManager.Instance.GetString("GtinBarcodeIsNotRecognized"));
        }

        public List<UnplannedComplaintDeliveryItem> GetUnplannedComplaintDeliveryDataForPrint(int deliveryId)
        {
            // The print data is requested with the fixed language code "EN", whereas
            // PopulateComplntData uses the current user's language.
            return dataAccess.GetUnplannedComplaintDeliveryDataForPrint(deliveryId, "EN");           
        }

        public void UpdateDeliveryItemActualQty(int itemId, string actQty)
        {
            dataAccess.UpdateDeliveryItemActualQty(itemId, actQty);
        }

        /// <summary>
        /// Classifies a material number as 0, 1 or 2. A material of type "01" or "03" with
        /// icc_container 0 gives 1, and type "02" with icc_container 0 gives 2. A missing material,
        /// or any material whose icc_container is not 0, gives 0. The two conditions cannot both
        /// hold, so the second block never overrides a 1.
        /// </summary>
        public int GetMaterialType(string materialNumber)
        {
            int status = 0;
            Material getMaterial = dataAccess.GetMaterial(materialNumber);
            if (getMaterial != null)
            {
                if (getMaterial.material_type == "01" || getMaterial.material_type == "03")
                {
                    if (getMaterial.icc_container == 0)
                    {
                        status = 1;
                    }
                
                }
            }

            if (getMaterial != null && (getMaterial.material_type == "02" && getMaterial.icc_container == 0))
            {
                status = 2;
            }
            return status;
        }

        public string GetDeliveryNumberByID(int customerId)
        {
            return dataAccess.GetDeliveryNumberByID(customerId);
        }

        public void UpdateDeliveryItemActualDataForResolveMaterial(int deliveryId, string barcode, int materialId)
        {
            dataAccess.UpdateDeliveryItemActualDataForResolveMaterial(deliveryId, barcode, materialId);
        }

        public bool CheckForMaterialWithReasionCode(string materialNo, int reasonCodeID = 0)
        {
            return dataAccess.CheckForMaterialWithReasionCode(materialNo, reasonCodeID);
         }

        public bool CheckForMaterialConfirm(int itemId)
        {
            return dataAccess.CheckForMaterialConfirm(itemId);
        }

        public void DeleteDeliveryItemActualMaterials(List<int> materialsList,int deliveryId, int isICC)
        {
            dataAccess.DeleteDeliveryItemActualMaterials(materialsList, deliveryId, isICC);
        }
        /// <summary>
        /// Delegates to a new GetSerialMaterialManager on each call and awaits its SAP sync,
        /// returning its response unchanged.
        /// </summary>
        public async System.Threading.Tasks.Task<SerialMaterialResponse> GetSerialMaterial(SerialMaterialRequest serialMaterial)
        {
            return await new GetSerialMaterialManager().InitiateSerialMaterialSAPSync(serialMaterial);
        }

        /// <summary>
        /// Assigns material ids to delivery items by barcode. Each pair supplies a barcode and a
        /// material code, and the code is resolved to a material id before the update.
        /// </summary>
        public void ResolveBarcodeMaterials(List<BarcodeMaterial> barcodeMaterials, int deliveryId)
        {
            foreach (var item in barcodeMaterials)
            {
                // Entries with a blank barcode or blank material code are skipped silently.
                if (!string.IsNullOrWhiteSpace(item.BarcodeNo) && !string.IsNullOrWhiteSpace(item.MaterialCode))
                {
                    Material materailDetail = dataAccess.GetMaterial(item.MaterialCode);
                    // Codes that resolve to no material, or to id 0, are skipped too, so those
                    // barcodes keep their current material.
                    if (materailDetail != null && materailDetail.id != 0)
                    {
                        dataAccess.UpdateDeliveryItemMaterial(item.BarcodeNo, materailDetail.id, deliveryId);
                    }
                }
            }
        }

        public void UpdateDeliveryItemActualConfirmation(int itemId, bool isConfirm)
        {
            dataAccess.UpdateDeliveryItemActualConfirmation(itemId, isConfirm);
        }

        public void DeleteDeliveryItemActualBarcodes(List<string> barcodesList,int deliveryId)
        {
            dataAccess.DeleteDeliveryItemActualBarcodes(barcodesList, deliveryId);
        }

        public void UpdateDeliveryItemActualReasonCode(int reasonCodeId, int material_ID, string selectedBarcode, int _deliveryId, int actualItemId)
        {
            dataAccess.UpdateDeliveryItemActualReasonCode(reasonCodeId, material_ID, selectedBarcode, _deliveryId, actualItemId);
        }
        public string ReasonCodeById(int reasonCodeID)
        {
            return dataAccess.ReasonCodeById(reasonCodeID);
        }

        public void DeleteDeliveryForCustomer(int customerId)
        {
            dataAccess.DeleteDeliveryForCustomer(customerId);
        }

        /// <summary>
        /// The ICC counterpart of ValidateNICCMaterial, with the same quantity checks and the same
        /// two-slot result. A found material is accepted only with type "01" and icc_container 1;
        /// any other found material throws PleaseEnterValidIccMatNum.
        /// </summary>
        public string[] ValidateICCMaterial(string materialNumber, string quantityNumber)
        {
            var deliveryForUnknownProdName = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes");

            Material getMaterial = dataAccess.GetMaterial(materialNumber);
            string[] materialDescription = new string[2];

            // Same quantity rule as the non-ICC path: an empty quantity skips it, and a value of
            // zero or less throws QuantityGreatherThanZero.
            if (!string.IsNullOrEmpty(quantityNumber) && Convert.ToSingle(quantityNumber) <= 0)
            {
                throw new System.Exception(LNGResourceManager.Instance.GetString("QuantityGreatherThanZero"));
            }

            if (getMaterial != null)
            {
                if (getMaterial.material_type == "01" || getMaterial.material_type == "03")
                {
                    if (quantityNumber.Contains("."))
                        throw new System.Exception("Please enter valid quantity number!");
                }
                // Unlike the non-ICC path, type "03" passes the decimal check above but is then
                // rejected here, because it is not "01".
                if (getMaterial.material_type == "01" && getMaterial.icc_container == 1)
                {
                    MaterialText gasDescriptionText = dataAccess.GetMaterialDescrption(Convert.ToInt32(getMaterial.id));
                    if (gasDescriptionText != null)
                    {
                        materialDescription[0] = gasDescriptionText.description;
                        materialDescription[1] = string.Empty;
                    }
                    else
                    {
                        materialDescription[0] = string.Empty;
                        materialDescription[1] = string.Empty;
                    }

                    // The unknown flag overrides slot 0 after the description lookup, leaving slot
                    // 1 empty.
                    if (getMaterial.is_unknown_material==1)
                    {
                        materialDescription[0] = "UNKNOWN";
                    }
                }
                else
                {
                    throw new System.Exception(LNGResourceManager.Instance.GetString("PleaseEnterValidIccMatNum"));
                }
            }
            else
            {
                // A material number with no match returns the UNKNOWN marker instead of throwing.
                materialDescription[0] = "UNKNOWN";
                materialDescription[1] = string.Empty;
            }

            return materialDescription;
        }

        /// <summary>
        /// Keeps at most one delivery per customer through this method: if GetDeliveryByCustomerId
        /// finds one, its id is returned and nothing is inserted.
        /// </summary>
        public int InsertCustomerDeliveryDetails(Delivery deliveryItem)
        {
            Delivery deliveryByCustomerId = dataAccess.GetDeliveryByCustomerId(deliveryItem.customer_id);

            // Only in this case is the passed Delivery inserted, and the id it then carries is
            // returned.
            if (deliveryByCustomerId == null)
            {
                dataAccess.InsertDeliveryItems(deliveryItem);
                return deliveryItem.id;
            }
            else
                return deliveryByCustomerId.id;
        }

        //sets Unplanned Complaint customer information
        public void SetInitialCustomerInformation(Customer customer, int customerInventoryId)
        {
            // Writes into the shared process object, so every holder of
            // UnplannedComplaintsInstance sees these values at once.
            UnplannedComplaintProcessInfo processInfo = GetUnplannedComplaintProcessInstance();

            // Only name1 and street1 are copied for name and address. Contact fields and
            // ParsedLayout are not touched and keep any values from earlier use until
            // DisposeInstance.
            processInfo.CustomerName = customer.name1;

            processInfo.CustomerAddress = customer.street1;
            processInfo.CustomerNumber = customer.number;
            processInfo.PostalCode = customer.postal_code;
            processInfo.CustomerId = customer.id;
            processInfo.CustomerInventoryId = customerInventoryId;
        }

        private UnplannedComplaintProcessInfo GetUnplannedComplaintProcessInstance()
        {
            return UnplannedComplaintProcessInfo.Instance;
        }

        /// <summary>
        /// Public access to the same shared instance that the private
        /// GetUnplannedComplaintProcessInstance returns.
        /// </summary>
        public UnplannedComplaintProcessInfo GetUnplannedComplaintsInstance()
        {
            return UnplannedComplaintProcessInfo.Instance;
        }
    }
}
