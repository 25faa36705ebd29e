/*
 * Turns XML downloads from a backend into local rows, checks scanned cylinder barcodes against
 * configuration and stored prefix lists, and handles smaller jobs: downloading the language list
 * and turning questionnaire answers into stored responses and a printable image. A delivery
 * download is parsed once. The first root child is the delivery response and an optional second
 * child holds non-standard materials. That element is then passed down a fixed chain of private
 * Save methods, each of which scans for its own named section and upserts rows through
 * dataAccessManager. New rows get their id as the current primary-key value plus one, read just
 * before each upsert, so rows are written one at a time and each write must land before the next
 * id is read. Barcode checks report rejection by throwing BarcodeValidationException, and they
 * report other failures through the returned string.
 */
using Java.IO;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using static Draravo.LiMA_NG.Business.Transaction.TransactionManager;

namespace Draravo.LiMA_NG.Business
{
    public class CoreBusinessProcessGenFive : BusinessBase, IBusinessBase
    {

        public CoreBusinessProcessGenFive()
            : base()
        { }

        /// <summary>
        /// Saves one delivery download outside a full trip download. It returns true whenever
        /// nothing throws, including when the first root child is not DT_BOCT_GetDelivery_Response;
        /// in that case nothing is saved. isSingleDelivery is passed on to the header parsing. A
        /// null trip id list goes to the customer-time save, so this path attaches no trip ids to
        /// the address data it saves.
        /// </summary>
        public async Task<bool> SaveSingleDeliveryData(string dataString,
            bool isSingleDelivery = true)
        {

            try
            {
                // Escaping happens before parsing, so every attribute value read by the Save
                // methods below comes from the escaped text.
                dataString = EscapeCharSingleQuote(dataString);
                Model.Delivery deliveryItem = new Model.Delivery();
                Customer custItem = new Customer();
                List<Model.Delivery> returnList = new List<Model.Delivery>();
                XDocument xDoc = XDocument.Parse(dataString);
                XMLDataAccessGenFive dataAccess = new XMLDataAccessGenFive();


                // Position matters in this sequence. Index 0 must be the delivery response and
                // index 1 may be the materials section. Any other root children are ignored.
                var elements = from el in xDoc.Root.Elements() select el;

                var xeRestxResponse = elements.ElementAtOrDefault(0);
                // Only the local name is compared, so the response is accepted whatever XML
                // namespace it carries.
                if (xeRestxResponse != null && (xeRestxResponse.Name.LocalName) == "DT_BOCT_GetDelivery_Response")
                {
                    // Save non-standard materials.
                    var saveNonStandardMaterialsXElement = elements.ElementAtOrDefault(1);
                    // The materials section is optional. When it is present, its materials are
                    // upserted before any delivery, customer or planned-item data from the same
                    // download.
                    if (saveNonStandardMaterialsXElement != null && (saveNonStandardMaterialsXElement.Name.LocalName) == "NonStandardMaterials")
                    {
                        SaveNonStandardMaterials(saveNonStandardMaterialsXElement);
                    }

                    SaveDeliveryData(xeRestxResponse, isSingleDelivery);

                    SaveCustomerTimeListData(xeRestxResponse, null);

                    await SavePlanedItems(xeRestxResponse, false);

                    SaveMemoItems(xeRestxResponse);

                    // SaveTripRestData runs on a thread-pool thread, but the task is awaited, so
                    // it has finished before the method returns true.
                    await Task.Run(() => SaveTripRestData(xeRestxResponse, true));

                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Saves a trip download in one of two modes. If the trip is not yet stored, everything in
        /// the response is saved and audits are generated per trip id. If the trip is stored and
        /// isDownloadNewDel is set, only deliveries missing locally are added, and memos and
        /// holdings are replaced for the customers of those new deliveries. If the trip is stored
        /// and the flag is clear, nothing is written. It returns true in every case that does not
        /// throw.
        /// </summary>
        public async Task<bool> SaveTripData(string dataString, bool isPaperlessDelivery, bool isDownloadNewDel)
        {

            try
            {
                dataString = EscapeCharSingleQuote(dataString);
                Model.Delivery deliveryItem = new Model.Delivery();
                Customer custItem = new Customer();
                List<Model.Delivery> returnList = new List<Model.Delivery>();
                XDocument xDoc = XDocument.Parse(dataString);
                XMLDataAccessGenFive dataAccess = new XMLDataAccessGenFive();

                var elements = from el in xDoc.Root.Elements() select el;

                List<int> TripIds = new List<int>();

                var xeRestxResponse = elements.ElementAtOrDefault(0);
                if (xeRestxResponse != null && (xeRestxResponse.Name.LocalName) == "DT_BOCT_GetDelivery_Response")
                {

                    // The existence check decides between the full save below and the
                    // new-deliveries-only path. It must run before anything is written, because
                    // the full save would store the same trip again.
                    if (!IsExistingTrip(xeRestxResponse))
                    {
                        // Save non-standard materials.
                        var saveNonStandardMaterialsXElement = elements.ElementAtOrDefault(1);
                        if (saveNonStandardMaterialsXElement != null && (saveNonStandardMaterialsXElement.Name.LocalName) == "NonStandardMaterials")
                        {
                            SaveNonStandardMaterials(saveNonStandardMaterialsXElement);
                        }

                        // The XElement overload of SaveTripData saves the trip rows and returns
                        // their ids. Those ids are needed by the customer-time save and by the
                        // audit step further down, so this call must come first.
                        TripIds = await SaveTripData(xeRestxResponse, isPaperlessDelivery);

                        SaveDeliveryData(xeRestxResponse, false);

                        SaveCustomerTimeListData(xeRestxResponse, TripIds);

                        SavePatientData(xeRestxResponse);

                        SavePatientConcentrator(xeRestxResponse);

                        await SavePlanedItems(xeRestxResponse, isPaperlessDelivery);

                        SaveMemoItems(xeRestxResponse);

                        await Task.Run(() => SaveTripRestData(xeRestxResponse, false, false));

                        // The audit transactions are generated only after every section has been
                        // saved, because GenerateSendDeliveryAudit re-reads the deliveries from
                        // the database. They are generated only when patient data exists for the
                        // trips.
                        if (dataAccessManager.HasPatientData(TripIds))
                        {
                            await GenerateSendDeliveryAudit(TripIds);
                        }
                    }
                    else if (isDownloadNewDel)
                    {

                        var saveNonStandardMaterialsXElement = elements.ElementAtOrDefault(1);
                        if (saveNonStandardMaterialsXElement != null && (saveNonStandardMaterialsXElement.Name.LocalName) == "NonStandardMaterials")
                        {
                            SaveNonStandardMaterials(saveNonStandardMaterialsXElement);
                        }

                        // SetCurrentTripID is called before the saves in this branch. The
                        // customer-time save right after it passes trip_id as its single trip id.
                        SetCurrentTripID(xeRestxResponse);

                        // The third argument makes SaveDeliveryData skip every header whose
                        // delivery is already stored, so existing deliveries keep their local
                        // state.
                        SaveDeliveryData(xeRestxResponse, false, true);
                        SaveCustomerTimeListData(xeRestxResponse, new List<int> { trip_id }, true);

                        SavePatientData(xeRestxResponse);

                        SavePatientConcentrator(xeRestxResponse);

                        await SavePlanedItems(xeRestxResponse, isPaperlessDelivery, true);

                        // This is read after the header save, and its entries are delivery
                        // numbers: they are matched against Header DeliveryNumber attributes and
                        // passed to the audit overload that takes delivery numbers.
                        var newDeliveries = GetNewDeliveryList();
                        var existingCustomers = new List<string>();
                        if (newDeliveries.Count > 0)
                        {
                            // Collects the ShiptoParty customer number of each Header whose
                            // delivery is new. A customer with two new deliveries is added twice,
                            // and a missing attribute adds null. Both kinds of entry flow into the
                            // id lists built by the update methods.
                            foreach (var e1 in xeRestxResponse.Elements())
                            {
                                if (e1.Name.LocalName == "Headers")
                                {
                                    foreach (var e2 in e1.Elements())
                                    {
                                        if(e2.Name.LocalName == "Header")
                                        {
                                            if (newDeliveries.Contains(e2.Attribute("DeliveryNumber")?.Value))
                                            {
                                                existingCustomers.Add(e2.Attribute("ShiptoParty")?.Value);
                                            }
                                        }
                                    }
                                    
                                }
                            }

                            // Memos and holdings are deleted and re-inserted only for customers of
                            // new deliveries. When there are no new deliveries, both steps are
                            // skipped and existing rows stay as they are.
                            UpdateMemoItems(xeRestxResponse, existingCustomers);

                            UpdateCustomerHoldings(xeRestxResponse, existingCustomers);
                        }

                        // The flag pair passed here differs from the full-trip call, so
                        // SaveTripRestData runs in its new-delivery mode.
                        await Task.Run(() => SaveTripRestData(xeRestxResponse,false,true));

                        // The audit here uses the delivery-number overload. Every new delivery
                        // found goes into one transaction instead of one transaction per trip.
                        if (dataAccessManager.HasPatientData(newDeliveries))
                        {
                            await GenerateSendDeliveryAudit(newDeliveries, isPaperlessDelivery);
                        }

                    }

                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Generates one SendDeliveryAudit transaction per trip id, loading the trip's deliveries
        /// with the configured backend's IsNIPP flag. A trip with no delivery data produces no
        /// transaction. Transactions are awaited one after another, in list order.
        /// </summary>
        private async Task GenerateSendDeliveryAudit(List<int> tripIDs)
        {
            foreach (var tripID in tripIDs)
            {
                var deliveryItemsActual = dataAccessManager.GetTripDelivery(tripID, ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP);
                if (deliveryItemsActual != null)
                {
                    await TransactionManager.Instance.GenerateTransaction(TransactionType.SendDeliveryAudit, deliveryItemsActual);
                }
            }
        }

        /// <summary>
        /// Batches the deliveries found for the given numbers into a single SendDeliveryAudit
        /// transaction. Customer info is attached to each delivery before sending. Numbers with no
        /// stored delivery are dropped, and no transaction is created when none are found.
        /// </summary>
        private async Task GenerateSendDeliveryAudit(List<string> deliveryNumbers, bool isPaperlessDelivery)
        {
            var deliveryInfo = new List<Model.Delivery>();
            foreach (var deliveryNumber in deliveryNumbers)
            {
                var item = dataAccessManager.GetDeliveryDataByNumber(deliveryNumber, isPaperlessDelivery);
                if (item != null)
                {
                    item.customerInfo = dataAccessManager.GetCustomerInfoByID(item.customer_id);
                    deliveryInfo.Add(item);
                }
            }
            if (deliveryInfo.Count > 0)
            {
                await TransactionManager.Instance.GenerateTransaction(TransactionType.SendDeliveryAudit, deliveryInfo);
            }
        }

        /// <summary>
        /// Upserts every CustomerMemo under CustomerMemoList. One Memo object is reused for all
        /// entries. Each field written here is overwritten on every pass, so values do not carry
        /// over from one memo to the next. Memos for customer numbers with no local customer are
        /// skipped without error.
        /// </summary>
        private void SaveMemoItems(XElement RestxElement)
        {
            var memo = new Model.Memo();
            foreach (var e1 in RestxElement.Elements())
            {
                if (e1.Name.LocalName == "CustomerMemoList")
                {
                    foreach (var e2 in e1.Elements())
                    {
                        if (e2.Name.LocalName == "CustomerMemo")
                        {
                            // The id is read anew for each memo as the current key value plus one,
                            // so the previous upsert must already be stored, or two memos would
                            // get the same id.
                            memo.id = dataAccessManager.GetPrimaryKeyValue("Memo") + 1;
                            var customer = dataAccessManager.GetCustomerInfo(e2.Attribute("CustomerNumber").Value);
                            if (customer != null)
                            {
                                memo.customer_id = customer.id;
                                var deliveryItem = dataAccessManager.GetDeliveryDataByCustomerId(customer.id);
                                // A customer with no delivery gets trip_id -1. The memo subject
                                // and user lookups below use -1 in the same way when nothing
                                // matches.
                                memo.trip_id = deliveryItem != null ? deliveryItem.trip_id : -1;
                                memo.crm_activity_number = e2.Attribute("TelequeryNumber")?.Value;
                                memo.description = e2.Attribute("Description")?.Value;
                                // Leading zeros are removed before the lookup, so "0012" is looked
                                // up and stored as "12". A missing SubjectCode attribute throws
                                // here, because .Value is read without a null check.
                                var memoSubId = dataAccessManager.GetMemoSubjectDatabySubjectCode(e2.Attribute("SubjectCode").Value.TrimStart('0'));
                                memo.memo_subject_id = memoSubId != null ? memoSubId.id : -1;
                                memo.memo_subject = e2.Attribute("SubjectCode")?.Value.TrimStart('0');
                                var ngUserId = dataAccessManager.GetUserDatabyUserName(e2.Attribute("UserID").Value);
                                memo.ng_user_id = ngUserId != null ? ngUserId.id : -1;
                                memo.ng_user = e2.Attribute("UserID")?.Value;
                                // Only the exact value "N" maps to 0. Any other value, and a
                                // missing ActionFlag, gives 1.
                                memo.action_flag = e2.Attribute("ActionFlag")?.Value == "N" ? 0 : 1;
                                memo.reply_description = string.Empty;
                                dataAccessManager.UpsertMemo(memo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads Item entries whose Material child is upserted as a material and whose MaterialText
        /// children are upserted as descriptions. One Material object and one material number are
        /// shared within an Item, so a MaterialText takes its material id and number from the
        /// Material element processed before it in the same Item. If no Material element has been
        /// processed yet, the description gets the object's default id and an empty number.
        /// </summary>
        private void SaveNonStandardMaterials(XElement saveNonStandardMaterialsXElement)
        {
            foreach (var e1 in saveNonStandardMaterialsXElement.Elements())
            {
                if (e1.Name.LocalName == "Item")
                {
                    var elements = e1.Elements();
                    var material = new Material();
                    string materialNumber = string.Empty;

                    foreach (var e2 in elements)
                    {
                        if (e2.Name.LocalName == "Material")
                        {
                            // A Material with an empty MaterialId is skipped. A missing attribute
                            // is not skipped: Attribute returns null and reading .Value throws.
                            if (string.IsNullOrEmpty(e2.Attribute("MaterialId").Value))
                            {
                                continue;
                            }

                            material.id = Convert.ToInt32(e2.Attribute("MaterialId").Value);
                            materialNumber = e2.Attribute("Material_Number").Value;
                            // Trimming is applied only to non-empty numbers. An empty material
                            // number is stored as it is.
                            material.material_number = string.IsNullOrEmpty(materialNumber) ? materialNumber : CommonBase.GetTrimmedNumericString(materialNumber);
                            material.material_type = e2.Attribute("Material_Type").Value;
                            material.f_e_id = e2.Attribute("F_E_ID").Value;
                            material.rece_no = e2.Attribute("RECE_No").Value;
                            material.sales_uom = e2.Attribute("Sales_UOM").Value;
                            material.business_line_id = Convert.ToInt32(e2.Attribute("businessline_id").Value);

                            var timestamp = e2.Attribute("Last_change_date").Value;
                            DateTime dateResult = DateTime.MinValue;
                            // Parsing uses the current culture. A date that cannot be parsed is
                            // stored as null instead of failing the whole save. A parsed date is
                            // re-written with ToString, so it is stored in the current culture's
                            // format.
                            if (DateTime.TryParse(timestamp, out dateResult))
                            {
                                material.time_stamp = dateResult.ToString();
                            }
                            else
                            {
                                material.time_stamp = null;
                            }

                            // Convert.ToInt32 and Convert.ToSingle throw FormatException on empty
                            // text, and ToSingle reads decimals in the current culture. A bad
                            // numeric attribute therefore aborts the rest of the materials section
                            // and the download save that called it.
                            material.is_variable_volume = Convert.ToInt32(e2.Attribute("IsVariableVolume").Value);
                            material.full_weight = Convert.ToSingle(e2.Attribute("Full_Weight").Value);
                            material.empty_weight = Convert.ToSingle(e2.Attribute("Empty_Weight").Value);
                            material.un_number = e2.Attribute("UN_Number").Value;
                            material.hazardous_material_number = e2.Attribute("Hazardous_Material_Number").Value;
                            material.cylinder_volume = Convert.ToSingle(e2.Attribute("Cylinder_Volume").Value);
                            material.un_transport_units = e2.Attribute("UN_Transport_Units").Value;
                            material.tdg_quantity = Convert.ToSingle(e2.Attribute("TDG_Quantity").Value);
                            material.barcoded_material_code = e2.Attribute("Barcoded_material_code").Value;
                            material.icc_container = Convert.ToInt32(e2.Attribute("IsICC").Value);
                            material.availability_check = e2.Attribute("Availability_Check").Value;
                            material.typical_volume = Convert.ToSingle(e2.Attribute("Typical_Volume").Value);
                            material.volume_uom = e2.Attribute("Volume_UoM").Value;
                            //Purge flag 1 for NEW material
                            material.purge_flag = 1;
                            dataAccessManager.UpsertMaterial(material);
                        }


                        // Descriptions are upserted even when the Item's Material element was
                        // skipped. In that case they are linked to whatever id the shared Material
                        // object holds at that point.
                        if (e2.Name.LocalName == "MaterialText")
                        {
                            if (string.IsNullOrEmpty(e2.Attribute("Material_Desc_Id").Value))
                            {
                                continue;
                            }

                            var materialDescription = new MaterialDescriptionModel();
                            materialDescription.Description = e2.Attribute("Description").Value;
                            materialDescription.Language_Code = e2.Attribute("Language_Code").Value;
                            materialDescription.MaterialID = Convert.ToString(material.id);
                            materialDescription.MaterialNumber = materialNumber;
                            materialDescription.MaterialDescriptionId = e2.Attribute("Material_Desc_Id").Value;
                            dataAccessManager.UpsertMaterialDescription(materialDescription);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates patient data for each child of PatientsData, looking up the customer id from
        /// PartnerNumber. Child element names are not checked. This save only inserts: if details
        /// already exist for that customer id, the incoming values are ignored and nothing is
        /// updated. Every value is stored as raw attribute text, and missing attributes become
        /// null.
        /// </summary>
        private void SavePatientData(XElement xElement)
        {
            try
            {
                var elements = from el in xElement.Elements() select el;
                foreach (var e1 in elements)
                {
                    if (e1.Name.LocalName == "PatientsData")
                    {
                        foreach (var e2 in e1.Elements())
                        {
                            var patient_id = dataAccessManager.GetCustomerIDByCustNum(e2.Attribute("PartnerNumber")?.Value);
                            var isPatientDetailsExists = dataAccessManager.IsPatientDetailsExists(patient_id);
                            if (!isPatientDetailsExists)
                            {
                                var patientData = new PatientData();
                                // The new id is the table's key value plus one, so each insert
                                // must be stored before the next patient entry reads the key.
                                patientData.id = dataAccessManager.GetPrimaryKeyValue("PatientData") + 1;
                                patientData.customer_id = patient_id;
                                patientData.date_of_birth = e2.Attribute("DateOfBirth")?.Value;
                                patientData.domiciliary_flow_rate = e2.Attribute("DomiciliaryFlowRate")?.Value;
                                patientData.domiciliary_hours_per_day = e2.Attribute("DomiciliaryHourPerDay")?.Value;
                                patientData.domiciliary_flow_from = e2.Attribute("DomiciliaryFlowFrom")?.Value;
                                patientData.domiciliary_flow_to = e2.Attribute("DomiciliaryFlowTo")?.Value;
                                patientData.mask_type = e2.Attribute("MaskType")?.Value;
                                patientData.humidifier_flag = e2.Attribute("HumidifierFlag")?.Value;
                                patientData.ambulatory_flow_rate = e2.Attribute("AmbulatoryFlowRate")?.Value;
                                patientData.ambulatory_hours_per_day = e2.Attribute("AmbulatoryHoursPerDay")?.Value;
                                patientData.ambulatory_flow_from = e2.Attribute("AmbulatoryFlowFrom")?.Value;
                                patientData.ambulatory_flow_to = e2.Attribute("AmbulatoryFlowTo")?.Value;
                                patientData.cannula_required = e2.Attribute("CannulaRequired")?.Value;
                                patientData.suitable_for_conserving_device = e2.Attribute("SuitableForConservingDevice")?.Value;
                                patientData.special_needs = e2.Attribute("SpecialNeeds")?.Value;
                                patientData.ambulatory_rate_to = e2.Attribute("AmbulatoryRateTo")?.Value;
                                patientData.patient_status = e2.Attribute("PatientStatus")?.Value;
                                patientData.electricity_company = e2.Attribute("ElectricityCompany")?.Value;

                                dataAccessManager.UpsertPatientData(patientData);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts concentrators keyed by SerialNumber. A serial that already exists is left
        /// unchanged, even if the download assigns it to another PartnerNumber or gives a newer
        /// MeterReading.
        /// </summary>
        private void SavePatientConcentrator(XElement xElement)
        {
            try
            {
                var elements = from el in xElement.Elements() select el;
                foreach (var e1 in elements)
                {
                    if (e1.Name.LocalName == "PatientConcentrators")
                    {
                        foreach (var e2 in e1.Elements())
                        {
                            var serialNbr = e2.Attribute("SerialNumber")?.Value;

                            var isPatientConNbrExists = dataAccessManager.IsPatientConcentratorExists(serialNbr);
                            if (!isPatientConNbrExists)
                            {
                                var patientConcentrators = new PatientConcentrators();
                                patientConcentrators.id = dataAccessManager.GetPrimaryKeyValue("PatientConcentrators") + 1;
                                patientConcentrators.customer_id = dataAccessManager.GetCustomerIDByCustNum(e2.Attribute("PartnerNumber")?.Value);
                                patientConcentrators.serial_number = serialNbr;
                                patientConcentrators.meter_reading = e2.Attribute("MeterReading")?.Value;
                                
                                dataAccessManager.UpsertPatientConcentrator(patientConcentrators);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Passes every top-level child of the response to three savers. Each saver checks for its
        /// own section: address lists, CustomerTimeList, and ContactPerson entries nested one level
        /// below any section. TripIds may be null, as it is in the single-delivery path.
        /// </summary>
        private void SaveCustomerTimeListData(XElement xElement, List<int> TripIds, bool isDownloadNewDel = false)
        {
            try
            {
                var elements = from el in xElement.Elements() select el;
                foreach (var e1 in elements)
                {
                    SaveAddressList(TripIds, e1);
                    SaveCustomerList(e1);
                    SaveContactPersonList(e1,isDownloadNewDel);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Inserts a ContactPerson found directly under the given section element, keyed by
        /// ContactPersonNumber. A number that already exists is not updated. Because this is called
        /// for every top-level section, a ContactPerson under any section is picked up.
        /// </summary>
        private void SaveContactPersonList(XElement xElement, bool isDownloadNewDel = false)
        {
            try
            {
                var elements = from el in xElement.Elements() select el;
                foreach (var e1 in elements)
                {
                    if (e1.Name.LocalName == "ContactPerson")
                    {
                        var contactPersonNumber = e1.Attribute("ContactPersonNumber")?.Value;
                        var isContactPersonExists = dataAccessManager.IsContactPersonExists(contactPersonNumber);
                        if (!isContactPersonExists)
                        {
                            var contactPerson = new ContactPerson();
                            contactPerson.id = dataAccessManager.GetPrimaryKeyValue("ContactPerson") + 1;
                            contactPerson.customer_id = dataAccessManager.GetCustomerIDByCustNum(e1.Attribute("PartnerNumber")?.Value);
                            contactPerson.contact_person_number = contactPersonNumber;
                            contactPerson.first_name = e1.Attribute("FirstName")?.Value;
                            contactPerson.surname = e1.Attribute("Surname")?.Value;
                            contactPerson.telephone = e1.Attribute("Telephone")?.Value;
                            contactPerson.function = e1.Attribute("Function")?.Value;
                            contactPerson.department = e1.Attribute("Department")?.Value;
                            dataAccessManager.UpsertContactPerson(contactPerson);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes the weekly delivery windows from each CustomerTime onto every stored customer row
        /// with that customer number. The lookup can return several rows, and all of them get the
        /// same values. Numbers with no match are skipped.
        /// </summary>
        private void SaveCustomerList(XElement xe1)
        {
            if (xe1.Name.LocalName == "CustomerTimeList")
            {
                foreach (var e2 in xe1.Elements())
                {
                    if (e2.Name.LocalName == "CustomerTime")
                    {
                        var custData = dataAccessManager.GetCustomerInfoByCustNum(e2.Attribute("CustomerNumber").Value);
                        if (custData != null)
                        {
                            foreach (var cust in custData)
                            {
                                Customer custdetails = new Customer();
                                custdetails = cust;
                                custdetails.uploading_point = e2.Attribute("UploadingPoint")?.Value;
                                // Each window follows the same rule: a missing or empty attribute
                                // becomes null, and anything else is parsed with
                                // Convert.ToDateTime and re-written in the current culture. For
                                // example, "08:00" is parsed as today's date at 08:00, so the
                                // stored text includes today's date. Text that cannot be parsed
                                // throws and ends the whole customer-time save.
                                custdetails.monday_morning_from = string.IsNullOrEmpty(e2.Attribute("MondayMorningFrom")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("MondayMorningFrom").Value).ToString();
                                custdetails.monday_morning_till = string.IsNullOrEmpty(e2.Attribute("MondayMorningTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("MondayMorningTill").Value).ToString();
                                custdetails.monday_noon_from = string.IsNullOrEmpty(e2.Attribute("MondayNoonFrom")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("MondayNoonFrom").Value).ToString();
                                custdetails.monday_noon_till = string.IsNullOrEmpty(e2.Attribute("MondayNoonTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("MondayNoonTill").Value).ToString();

                                custdetails.tuesday_morning_from = string.IsNullOrEmpty(e2.Attribute("TuesdayMorningFrom")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("TuesdayMorningFrom").Value).ToString();
                                custdetails.tuesday_morning_till = string.IsNullOrEmpty(e2.Attribute("TuesdayMorningTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("TuesdayMorningTill").Value).ToString();
                                custdetails.tuesday_noon_from = string.IsNullOrEmpty(e2.Attribute("TuesdayNoonFrom")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("TuesdayNoonFrom").Value).ToString();
                                custdetails.tuesday_noon_till = string.IsNullOrEmpty(e2.Attribute("TuesdayNoonTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("TuesdayNoonTill").Value).ToString();

                                custdetails.wednesday_morning_from = string.IsNullOrEmpty(e2.Attribute("WednesdayMorningFrom")?.Value) ?
                                   null : Convert.ToDateTime(e2.Attribute("WednesdayMorningFrom").Value).ToString();
                                custdetails.wednesday_morning_till = string.IsNullOrEmpty(e2.Attribute("WednesdayMorningTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("WednesdayMorningTill").Value).ToString();
                                custdetails.wednesday_noon_from = string.IsNullOrEmpty(e2.Attribute("WednesdayNoonFrom")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("WednesdayNoonFrom").Value).ToString();
                                custdetails.wednesday_noon_till = string.IsNullOrEmpty(e2.Attribute("WednesdayNoonTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("WednesdayNoonTill").Value).ToString();

                                custdetails.thursday_morning_from = string.IsNullOrEmpty(e2.Attribute("ThursdayMorningFrom")?.Value) ?
                                   null : Convert.ToDateTime(e2.Attribute("ThursdayMorningFrom").Value).ToString();
                                custdetails.thursday_morning_till = string.IsNullOrEmpty(e2.Attribute("ThursdayMorningTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("ThursdayMorningTill").Value).ToString();
                                custdetails.thursday_noon_from = string.IsNullOrEmpty(e2.Attribute("ThursdayNoonFrom")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("ThursdayNoonFrom").Value).ToString();
                                custdetails.thursday_noon_till = string.IsNullOrEmpty(e2.Attribute("ThursdayNoonTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("ThursdayNoonTill").Value).ToString();

                                custdetails.friday_morning_from = string.IsNullOrEmpty(e2.Attribute("FridayMorningFrom")?.Value) ?
                                  null : Convert.ToDateTime(e2.Attribute("FridayMorningFrom").Value).ToString();
                                custdetails.friday_morning_till = string.IsNullOrEmpty(e2.Attribute("FridayMorningTill")?.Value) ?
                                   null : Convert.ToDateTime(e2.Attribute("FridayMorningTill").Value).ToString();
                                custdetails.friday_noon_from = string.IsNullOrEmpty(e2.Attribute("FridayNoonFrom")?.Value) ?
                                   null : Convert.ToDateTime(e2.Attribute("FridayNoonFrom").Value).ToString();
                                custdetails.friday_noon_till = string.IsNullOrEmpty(e2.Attribute("FridayNoonTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("FridayNoonTill").Value).ToString();

                                custdetails.saturday_morning_from = string.IsNullOrEmpty(e2.Attribute("SaturdayMorningFrom")?.Value) ?
                                   null : Convert.ToDateTime(e2.Attribute("SaturdayMorningFrom").Value).ToString();
                                custdetails.saturday_morning_till = string.IsNullOrEmpty(e2.Attribute("SaturdayMorningTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("SaturdayMorningTill").Value).ToString();
                                custdetails.saturday_noon_from = string.IsNullOrEmpty(e2.Attribute("SaturdayNoonFrom")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("SaturdayNoonFrom").Value).ToString();
                                custdetails.saturday_noon_till = string.IsNullOrEmpty(e2.Attribute("SaturdayNoonTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("SaturdayNoonTill").Value).ToString();

                                custdetails.sunday_morning_from = string.IsNullOrEmpty(e2.Attribute("SundayMorningFrom")?.Value) ?
                                   null : Convert.ToDateTime(e2.Attribute("SundayMorningFrom").Value).ToString();
                                custdetails.sunday_morning_till = string.IsNullOrEmpty(e2.Attribute("SundayMorningTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("SundayMorningTill").Value).ToString();
                                custdetails.sunday_noon_from = string.IsNullOrEmpty(e2.Attribute("SundayNoonFrom")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("SundayNoonFrom").Value).ToString();
                                custdetails.sunday_noon_till = string.IsNullOrEmpty(e2.Attribute("SundayNoonTill")?.Value) ?
                                    null : Convert.ToDateTime(e2.Attribute("SundayNoonTill").Value).ToString();
                                // DeliveryDate is stored as raw text, unlike the time windows
                                // above, which are parsed and re-written.
                                var deliveryTime = e2.Attribute("DeliveryDate")?.Value;
                                custdetails.delivery_date = deliveryTime;
                                dataAccessManager.UpsertCustData(custdetails);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Handles four sections of the response, in document order. Headers become deliveries
        /// through ParseHeaderAttributeNode, with one Delivery object shared by every header.
        /// HeaderExtensions update deliveries that are already stored. BarcodeMaterialList and
        /// PlantAddressList are upserted. Because the sections are handled in the order they
        /// appear, an extension finds a delivery added by this download only if the Headers section
        /// comes before it.
        /// </summary>
        private void SaveDeliveryData(XElement xe, bool isSingleDelivery = false, bool isDownloadNewDel = false)
        {
            try
            {
                Model.Delivery deliveryItem = new Model.Delivery();
                var elements = from el in xe.Elements() select el;
                foreach (var e1 in elements)
                {
                    if (e1.Name.LocalName == "Headers")
                    {
                        foreach (var e2 in e1.Elements())
                        {
                            // In new-delivery mode only headers whose delivery is not yet stored
                            // are parsed. In the other modes every header is parsed, so stored
                            // deliveries are rewritten from the download.
                            if (isDownloadNewDel == true)
                            {
                                if (!IsExistingDelivery(e2))
                                {
                                    ParseHeaderAttributeNode(isSingleDelivery, deliveryItem, e2);
                                }
                            }
                            else
                            {
                                ParseHeaderAttributeNode(isSingleDelivery, deliveryItem, e2);
                            }
                        }
                    }
                    else if (e1.Name.LocalName == "HeaderExtensions")
                    {
                        foreach (var e2 in e1.Elements())
                        {
                            if (e2.Name.LocalName == "HeaderExtension")
                            {
                                Model.Delivery deliveryItemEXT = new Model.Delivery();
                                var deliveryResult = dataAccessManager.GetDeliveryDataByNumber(e2.Attribute("DeliveryNumber").Value);
                                // An extension for a delivery number with no stored delivery is
                                // ignored. An empty HeaderCallOff is stored as an empty string.
                                if (deliveryResult != null)
                                {
                                    deliveryItemEXT = deliveryResult;
                                    deliveryItemEXT.purchase_order_number = e2.Attribute("HeaderCustomerPurchaseOrderNumber").Value;
                                    deliveryItemEXT.header_call_off = string.IsNullOrEmpty(e2.Attribute("HeaderCallOff").Value) ? string.Empty : e2.Attribute("HeaderCallOff").Value;
                                    dataAccessManager.UpsertDelivery(deliveryItemEXT);
                                }
                            }
                        }
                    }
                    else if (e1.Name.LocalName == "BarcodeMaterialList")
                    {
                        foreach (var e2 in e1.Elements())
                        {
                            var matBarCode = new MaterialBarcode();
                            if (matBarCode.id == 0)
                            {
                                matBarCode.id = dataAccessManager.GetPrimaryKeyValue("MaterialBarcode") + 1;
                            }

                            matBarCode.material_number = e2.Attribute("MaterialNumber").Value;
                            // Leading zeros are removed, so "000123" is stored as "123". Every
                            // barcode from a download is marked as coming from a trip and not
                            // entered by hand.
                            matBarCode.barcode = e2.Attribute("Barcode").Value.TrimStart('0');
                            matBarCode.is_trip = 1;
                            matBarCode.is_manual = 0;
                            dataAccessManager.UpsertBarcodeMaterial(matBarCode);
                        }
                    }
                    else if (e1.Name.LocalName == "PlantAddressList")
                    {
                        foreach (var e2 in e1.Elements())
                        {
                            if (e2 != null)
                            {
                                // -1 marks a plant code not yet stored. Such a plant gets a new id
                                // of the key value plus one. Otherwise the existing id is reused,
                                // so the upsert overwrites that plant.
                                int? plant_id = -1;

                                Plant plant = new Plant();
                                // A missing PlantCode attribute throws here, because .Value is
                                // read on a null attribute. The remaining attributes are optional
                                // and are assigned only when present.
                                if (e2.Attribute("PlantCode").Value != null)
                                {
                                    plant_id = dataAccessManager.GetPlantId(e2.Attribute("PlantCode").Value);
                                }

                                if (plant_id == -1)
                                {
                                    plant.id = dataAccessManager.GetPrimaryKeyValue("Plant") + 1;
                                }
                                else
                                {
                                    plant.id = plant_id;
                                }

                                if (e2.Attribute("SalesOrgID") != null)
                                {
                                    plant.sales_org_id = Convert.ToInt32(e2.Attribute("SalesOrgID").Value);
                                }
                                if (e2.Attribute("PlantCode").Value != null)
                                {
                                    plant.plant_code = e2.Attribute("PlantCode").Value;
                                }
                                // config_id, cluster_id and language_code are always set to null
                                // in the object passed to the upsert, whatever the download
                                // contains.
                                plant.config_id = null;
                                plant.cluster_id = null;
                                plant.language_code = null;
                                if (e2.Attribute("PlantName1") != null)
                                {
                                    plant.name1 = e2.Attribute("PlantName1").Value;
                                }
                                if (e2.Attribute("PlantName2") != null)
                                {
                                    plant.name2 = e2.Attribute("PlantName2").Value;
                                }
                                if (e2.Attribute("PlantHouseNumberStreet") != null)
                                {
                                    plant.house_number_street = e2.Attribute("PlantHouseNumberStreet").Value;
                                }
                                if (e2.Attribute("PlantPostalCode") != null)
                                {
                                    plant.postal_code = e2.Attribute("PlantPostalCode").Value;
                                }
                                dataAccessManager.UpsertPlant(plant);
                            }
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Checks a barcode and returns a localized "ValidTempTag" or "Valid" string. Temp tags are
        /// tried first, then prefixes from the LDB list, then the ordinary serial rules. A
        /// rejection by the ordinary or LDB rules throws BarcodeValidationException to the caller.
        /// Any other exception, including a wrong temp-tag length, is caught: it is logged and
        /// turned into an empty string when isScanned is set, and otherwise returned as its message
        /// after the failure sound.
        /// </summary>
        public string ValidateBarcode(string barcode, bool isTempTagAllowed, bool isScanned, bool isFromDirectDelivery = false)
        {
            try
            {
                string result = string.Empty;
                var defaultPrefixes = new List<string>();

                /* Load Master data info */
                var isUseTempTag = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "UseTempTag", "Yes");
                var isSerialNbrValidation = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "SerialNbrValidation", "Yes");

                var flag = false;
                if (isSerialNbrValidation
                    && (isUseTempTag && isTempTagAllowed))
                {
                    // Both this check and the retry in the else branch pass the same arguments.
                    // The net effect is that a barcode counts as a temp tag whenever UseTempTag is
                    // on, the caller allows temp tags and the barcode has a temp-tag prefix,
                    // whether serial-number validation is on or not.
                    flag = ValidateTempTagConfigurations(isUseTempTag, barcode, isTempTagAllowed);
                }

                if (flag)
                {
                    // A wrong temp-tag length throws a plain Exception, not
                    // BarcodeValidationException. The general catch below therefore turns it into
                    // a returned message or an empty string instead of rethrowing it.
                    ValidateTempTagValues(barcode);
                    result = LNGResourceManager.Instance.GetString("ValidTempTag");
                }
                else
                {
                    flag = ValidateTempTagConfigurations(isUseTempTag, barcode, isTempTagAllowed);
                    if (flag)
                    {
                        ValidateTempTagValues(barcode);
                        result = LNGResourceManager.Instance.GetString("ValidTempTag");
                    }
                    else
                    {
                        // An LDB barcode skips the character, size, prefix and duplicate checks
                        // below. It is accepted unless LDBSerialNbrValidation is on and the
                        // ValidSerialCharLDB check for this barcode fails.
                        if (ValidateLDBBarcode(barcode))
                        {
                            var isLDBSerialNbrValidation = ConfigurationManager.Instance.
                                checkByKeyInSection("EnterCylinder", "LDBSerialNbrValidation", "Yes");
                            var isValidSerialCharLDB = ConfigurationManager.Instance.
                                checkByKeyInSection("EnterCylinder", "ValidSerialCharLDB", barcode);
                            if (!isLDBSerialNbrValidation)
                            {
                                return LNGResourceManager.Instance.GetString("Valid");
                            }

                            if (!isValidSerialCharLDB)
                            {
                                throw new BarcodeValidationException(LNGResourceManager.Instance.GetString("InvalidBarcodeScanned"));
                            }

                            return LNGResourceManager.Instance.GetString("Valid");
                        }

                        /* Barcode Validation */

                        var isValidSerialChar = ConfigurationManager.Instance.
                            checkByKeyInSection("EnterCylinder", "ValidSerialChar", barcode);
                        if (!isValidSerialChar)
                        {
                            throw new BarcodeValidationException(LNGResourceManager.Instance.GetString("InvalidBarcodeScanned"));
                        }

                        // Serial Number Size (min length ; max length)
                        var serialNbrSizeValue = ConfigurationManager.Instance.
                            checkByKeyInSection("EnterCylinder", "SerialNbrSize");
                        var isSerialNbrFixed = ConfigurationManager.Instance.
                            checkByKeyInSection("EnterCylinder", "SerialNbrFixed", "Yes");
                        // SerialNbrSize holds semicolon-separated lengths. With "10;12" and
                        // SerialNbrFixed set to Yes, an 11-character barcode is rejected, and the
                        // message lists "10 or 12".
                        var availableSerialNbrSize = serialNbrSizeValue.ToString().Split(';').ToList();
                        defaultPrefixes = dataAccessManager.GetBarcodeDefaultPrefixes();
                        var invalidPrefixes = new List<string>();
                        invalidPrefixes = dataAccessManager.GetInvalidBarcodeType();

                        if (isSerialNbrFixed && !availableSerialNbrSize.Any(x => x.Equals(barcode.Length.ToString())))
                        {
                            throw new BarcodeValidationException(string.Format(LNGResourceManager.Instance.GetString("errorBarcodeMustBeOflength"), serialNbrSizeValue.ToString().Replace(";", " or ")));
                        }

                        // Prefixes here are compared with the barcode as entered, not lowercased
                        // as in the temp-tag and LDB checks. With serial validation on, a barcode
                        // must avoid every invalid prefix and start with a default prefix. With it
                        // off, only invalid prefixes are rejected.
                        if (isSerialNbrValidation)
                        {
                            if (invalidPrefixes.Any(barcode.StartsWith))
                            {
                                throw new BarcodeValidationException(LNGResourceManager.Instance.GetString("ErrorTempTagNotAllowed"));
                            }
                            if (!defaultPrefixes.Any(barcode.StartsWith))
                            {
                                throw new BarcodeValidationException(LNGResourceManager.Instance.GetString("invalidBarCode"));
                            }
                        }
                        else
                        {
                            if (invalidPrefixes.Any(barcode.StartsWith))
                            {
                                throw new BarcodeValidationException(LNGResourceManager.Instance.GetString("invalidBarCode"));
                            }
                        }

                        var isAllowMultipleDeliver = ConfigurationManager.Instance.
                            checkByKeyInSection("DeliverCylinder", "AllowMultipleDeliver", "Yes");

                        // The duplicate check runs only when the scan is not from a direct
                        // delivery and AllowMultipleDeliver is not Yes. A barcode already stored
                        // is then rejected.
                        if (!isFromDirectDelivery && !isAllowMultipleDeliver && dataAccessManager.ValidateBarcodeExists(barcode))
                        {
                            isScanned = false;
                            throw new BarcodeValidationException(LNGResourceManager.Instance.GetString("BarcodeMessage"));
                        }

                        result = LNGResourceManager.Instance.GetString("Valid");
                    }
                }
                return result;
            }
            catch (BarcodeValidationException bve)
            {
                throw bve;
            }
            catch (Exception ex)
            {

                if (isScanned)
                {
                    NGLog.Logger().Error(ex, "Exception");
                    return string.Empty;
                }
                else
                {
                    CommonBase.playRumble(CommonBase.Sound.FAILURE);
                    return ex.Message;
                }
            }
        }

        /// <summary>
        /// True when the lowercased barcode starts with any stored LDB prefix. Since the barcode is
        /// lowercased, only lower-case prefixes can match.
        /// </summary>
        private bool ValidateLDBBarcode(string barcode)
        {
            var defaultPrefixes = new List<string>();

            defaultPrefixes = dataAccessManager.GetLDBDefaultPrefixes();
            barcode = barcode.ToLower();

            if (defaultPrefixes.Any(barcode.StartsWith))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts the length message from UseTempTag into a plain Exception. No exception is
        /// thrown when the length passes.
        /// </summary>
        private void ValidateTempTagValues(string barcode)
        {
            var validationResult = UseTempTag(barcode);
            if (!string.IsNullOrEmpty(validationResult))
            {
                throw new Exception(validationResult);
            }
        }

        /// <summary>
        /// Returns an empty string when the temp-tag length is acceptable, and otherwise a message
        /// ending with the allowed sizes. TempTagSize such as "8;10" becomes "8 or 10". The barcode
        /// length is then looked for as text inside that string, so a 10-character tag passes
        /// because "10" occurs in it. When TempTagFixed is not Yes, the length is never rejected.
        /// </summary>
        public string UseTempTag(string barcode)
        {
            try
            {
                string result = string.Empty;

                bool isTempTagSizeFixed = ConfigurationManager.Instance.
                    checkByKeyInSection("EnterCylinder", "TempTagFixed", "Yes");
                string tempTagSizeValue = ConfigurationManager.Instance.
                    checkByKeyInSection("EnterCylinder", "TempTagSize");

                string availableTempTagSize = tempTagSizeValue.ToString().Replace(";", " or ");
                if (!availableTempTagSize.Contains(barcode.Length.ToString()) && isTempTagSizeFixed)
                {
                    result = LNGResourceManager.Instance.GetString("TempBarcodeMustBeOfLength") + availableTempTagSize;
                }

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// True only when temp tags are enabled, isReturn is set, and the lowercased barcode starts
        /// with a stored temp-tag prefix. ValidateBarcode passes its isTempTagAllowed flag as
        /// isReturn. Any failure is rethrown as a new Exception that keeps only the message.
        /// </summary>
        public bool ValidateTempTagConfigurations(bool isTempTagEnabled, string barcode, bool isReturn)
        {
            try
            {
                if (isTempTagEnabled && isReturn)
                {
                    var defaultPrefixes = new List<string>();
                    defaultPrefixes = dataAccessManager.GetTempTagDefaultPrefixes();
                    barcode = barcode.ToLower();
                    if (defaultPrefixes.Any(barcode.StartsWith))
                    {
                        return true;
                    }
                }


                return false;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Lists the files in the app's Logs directory as Java.IO.File objects from the Android
        /// file API.
        /// </summary>
        public async Task<Java.IO.File[]> GetLogFilePath()
        {
            try
            {
                return await LNGFileManager.Instance.GetDirectoryPath("Logs").ListFilesAsync();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Returns false only when the scan is not a return and the barcode has a temp-tag prefix.
        /// Every return scan gets true without the prefixes being read.
        /// </summary>
        public bool ValidateIsTempTag(string barcode, bool isReturn)
        {
            try
            {
                if (!isReturn)
                {
                    var defaultPrefixes = new List<string>();
                    defaultPrefixes = dataAccessManager.GetTempTagDefaultPrefixes();
                    if (defaultPrefixes.Any(barcode.ToLower().StartsWith))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Asks the server about a container and reduces the XML reply to a message type and
        /// message texts. The planned item for the current single delivery and material decides
        /// whether a reason code is reported with the request. A server failure returns "E" with
        /// one text describing the exception. An empty reply returns an empty type and null texts.
        /// </summary>
        public async Task<Tuple<string, List<string>>> OnlineContainerCheck(
            string barcode, string scanContext,
            string material_number = null,
            bool isReturn = false, int stockType = 0)
        {
            int totalCount = 0, attributeCount = 0;
            Tuple<string, List<string>> resultInformation = new Tuple<string, List<string>>(string.Empty, null);
            DeliveryItemPlanned deliveryItem = null;
            // These lookups run before the try block, so their exceptions reach the caller instead
            // of becoming an "E" result.
            var deliveryId = dataAccessManager.GetDeliveryId(SingleDeliveryInfo.Instance.DeliveryNumber);
            var deliveryItemPlanned = dataAccessManager.GetDeliveryItemPlannedByDeliveryId(deliveryId);
            var material_id = dataAccessManager.GetMaterialIDByNumber(material_number);
            if (deliveryItemPlanned.Count > 0)
            {
                deliveryItem = new DeliveryItemPlanned();
                // Only the first planned item with this material is used. Its reason_code_id above
                // zero is sent as a flag.
                deliveryItem = deliveryItemPlanned.FirstOrDefault(x => x.material_id == material_id);
            }

            string onlineMessageContent;
            try
            {
                onlineMessageContent = await ServerManagerFactory.Instance.Manager.OnlineContainerCheck(
                barcode, material_number, isReturn, deliveryItem != null && deliveryItem.reason_code_id > 0, scanContext, stockType);
            }
            catch (Exception exception)
            {
                NGLog.Logger().Error(exception, "Exception while performing Online Container Check!");
                return new Tuple<string, List<string>>("E", new List<string>() { "Exception [" + exception.GetType().ToString() + "] while performing online container check! Message [" + exception.Message + "]" });
            }


            if (!string.IsNullOrEmpty(onlineMessageContent))
            {
                List<string> attributeValues = new List<string>();
                attributeValues.Add("E");
                attributeValues.Add("W");
                attributeValues.Add("I");
                attributeValues.Add("P");
                XDocument onlinemessageDocument = XDocument.Parse(onlineMessageContent);
                var notificationMesssageElements = onlinemessageDocument.Root.Descendants("MessageType");
                // Types are tried in priority order E, W, I, P. The first type present decides the
                // returned code. The texts and the P test, however, use the Type of the first
                // MessageType element in the reply. For example, if the first element is W and a
                // later one is E, the result is "E" with the W texts.
                foreach (string AttributeTypeValue in attributeValues)
                {
                    totalCount = notificationMesssageElements.Where(xelements => (string)xelements.Attribute("Type") == AttributeTypeValue).Count();
                    if (totalCount > 0)
                    {
                        var messageType = notificationMesssageElements.Select(xelements => (string)xelements.Attribute("Type")).FirstOrDefault();
                        // Silent Message should not get show onthe message box, hence it is hided!
                        if (messageType != "P")
                        {
                            var allMessageElements = onlinemessageDocument.Root.Descendants("MessageType");
                            var allMessages = allMessageElements.Where(xelements => (string)xelements.Attribute("Type") == messageType).ToList().Descendants("Text").ToList().Select(xelements => xelements.Value).ToList();
                            return new Tuple<string, List<string>>(AttributeTypeValue, allMessages);
                        }
                        else // 'P' messages, hide the message from the user!
                        {
                            return new Tuple<string, List<string>>(AttributeTypeValue, null);
                        }
                    }
                    else
                    {
                        attributeCount++;
                        // The counter reaches 4 only when none of the four types occurs in the
                        // reply, and then "P" with null texts is returned.
                        if (attributeCount == 4) // If we dont find type 2,3,4 means, we are recievig New cylinder!
                        {

                            if (totalCount <= 0)
                            {
                                return new Tuple<string, List<string>>("P", null);
                            }
                        }
                    }
                }
            }

            return new Tuple<string, List<string>>(string.Empty, null);
        }

        /// <summary>
        /// Downloads the language list from the configured backend and stores it through the static
        /// overload. It returns CommonBase.DefaultLanguageCode as that overload has set it.
        /// Download or parse errors are logged and rethrown.
        /// </summary>
        public async Task<string> ProcessLanguageData()
        {
            try
            {
                NGLog.Logger().Information("Downloading languages");

                IntegrationManager integrationManager = new IntegrationManager();
                var languageUri = MakeLanguageURL();

                var datastring = await integrationManager.LaunchURLForUpdate(languageUri);
                ProcessLanguageData(datastring);
                return CommonBase.DefaultLanguageCode;
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception while downloading languages");
                throw e;
            }
        }

        /// <summary>
        /// Treats each root child as one language with languageid, languagename, languagecode and
        /// defaultlang children. It replaces the stored languages with the parsed list, sets the
        /// default language code, and returns the number of root children.
        /// </summary>
        public static int ProcessLanguageData(string dataString)
        {

            string defaultLang = string.Empty;
            XDocument xDoc = XDocument.Parse(dataString);
            Int32 Count = 0;
            var elements = from el in xDoc.Root.Elements() select el;

            var LanguageList = new List<Language>();
            foreach (XElement xe in from el in xDoc.Root.Elements() select el)
            {
                int id = 0;
                string name = String.Empty;
                string code = String.Empty;
                var XElements = from el in xe.Elements() select el;
                var XSubElements = xDoc.Root.Element(xe.Name.LocalName).Elements();
                Count++;
                foreach (var e1 in XElements)
                {
                    switch (e1.Name.LocalName)
                    {
                        case "languageid":
                            id = Convert.ToInt32(e1.Value);
                            break;

                        case "languagename":
                            name = e1.Value;
                            break;
                        case "languagecode":
                            code = e1.Value;
                            break;
                        // The default takes whatever code has been read so far in this element.
                        // languagecode must therefore come before defaultlang, or an empty code is
                        // recorded. When several languages are flagged, the last one wins. When
                        // none is flagged, the default becomes an empty string.
                        case "defaultlang":
                            if (e1.Value == "1")
                            {
                                defaultLang = code;
                            }
                            break;
                        default:
                            break;
                    }
                }
                LanguageList.Add(new Language() { id = id, language_name = name, language_code = code });
            }

            new XMLDataAccessGenFive().processLanguages(LanguageList);
            NGLog.Logger().Information(string.Format("Languages downloaded -> {0} items processed", Count));

            CommonBase.DefaultLanguageCode = defaultLang;

            return Count;

        }

        /// <summary>
        /// Builds the language service URL from the configured backend. The scheme is https only
        /// when usehttps is "1", otherwise UriBuilder's default of http applies. The path is the
        /// backend path followed by /languages.asmx/GetLanguages.
        /// </summary>
        public Uri MakeLanguageURL()
        {
            try
            {
                system server = ConfigurationManager.Instance.ConfiguredBackend;
                UriBuilder urlBuilder = new UriBuilder();
                if (server.usehttps == "1")
                {
                    urlBuilder.Scheme = "https";
                }
                urlBuilder.Host = server.host;
                urlBuilder.Port = Convert.ToInt32(server.port);
                urlBuilder.Path = server.path + @"/languages.asmx/GetLanguages";
                return urlBuilder.Uri;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Parses the questionnaire answer string into response rows, renders them, and saves the
        /// form. An existing form for this customer, type, material and delivery is updated under
        /// its id. Otherwise a new form is inserted under the key value plus one. Empty input and
        /// the literal "null" save nothing.
        /// </summary>
        public async Task ProcessQuestioneries(string formResponse, string materialNumber, string comment, int isReturn)
        {

            int formId = dataAccessManager.GetFormId(TripDeliveryInfo.Instance.CustomerId, Convert.ToInt32(TripDeliveryInfo.Instance.TypeCode), materialNumber, TripDeliveryInfo.Instance.DeliveryId);
            int cnfgFormId = dataAccessManager.GetPrimaryKeyValue("ConfigurableForm") + 1;

            if (!string.IsNullOrWhiteSpace(formResponse) && formResponse != "null")
            {

                // Quote characters and bracket markers are removed, and the rest is split on "},"
                // so each piece is one question record of comma-separated "key:value" fields.
                string[] formArray = formResponse.Replace("\"", string.Empty).Replace("]Â§[", ",").Replace("[[", string.Empty).Replace("]]Â§", string.Empty).Replace("[", string.Empty).Split(new string[] { "}," }, StringSplitOptions.None);
                List<string> lstFormArr = formArray.ToList();
                var lstFormResponse = new List<ConfigurableFormResponse>();
                for (int i = 0; i < lstFormArr.Count(); i++)
                {
                    string questionField = lstFormArr[i];
                    string[] qfeildArray = questionField.Split(new char[] { ',' });
                    var formRespData = new ConfigurableFormResponse();
                    // Only the text between the first and second colon is kept, so a value that
                    // itself contains a colon is cut at that colon.
                    formRespData.question = Convert.ToString(qfeildArray[0].Split(new char[] { ':' })[1]);
                    formRespData.answer = Convert.ToString(qfeildArray[1].Split(new char[] { ':' })[1]);
                    formRespData.configurable_form_id = formId == 0 ? Convert.ToInt32(cnfgFormId) : formId;
                    formRespData.language_code = "EN";

                    // Commas inside a label or value split it into extra pieces, so the
                    // answer_print_label piece marks the boundary. For example, the pieces
                    // "question:Q", "answer:A", "print_label:Size", "Large",
                    // "answer_print_label:Big", "heavy" give index 4, the label "Size,Large" and
                    // the value "Big,heavy". A record with no such piece throws from First.
                    var answerPrintIndex = Array.IndexOf(qfeildArray, qfeildArray.First(x => x.Contains("answer_print_label")));
                    formRespData.print_label = Convert.ToString(qfeildArray[2].Split(new char[] { ':' })[1]);
                    if (answerPrintIndex != 3)
                    {
                        for (int j = 3; j < answerPrintIndex; j++)
                        {
                            formRespData.print_label = formRespData.print_label + "," + Convert.ToString(qfeildArray[j]);
                        }
                    }
                    formRespData.print_value = string.Join(",", new[] { Convert.ToString(qfeildArray[answerPrintIndex].Split(new char[] { ':' })[1]) }.Concat(qfeildArray.Skip(answerPrintIndex + 1)));
                    // Literal backslash-n sequences become spaces. An empty trim array makes
                    // TrimStart remove leading whitespace.
                    formRespData.print_value = formRespData.print_value.Replace("\\n", " ").TrimStart(new char[] { });
                    lstFormResponse.Add(formRespData);
                }
                
                var DocumentByteArray = await ProcessQuestionaries(isReturn, lstFormResponse, true, comment);
                if (formId > 0)
                {
                    dataAccessManager.InsertOrUpdateQuestionarieFormData(formId, Convert.ToInt32(TripDeliveryInfo.Instance.TypeCode), TripDeliveryInfo.Instance.CustomerId, comment, DateTime.Now.ToString(), materialNumber, TripDeliveryInfo.Instance.DeliveryId, DocumentByteArray, formResponse);
                    dataAccessManager.UpdateConfigFormResponseData(lstFormResponse, formId);
                    NGLog.Logger().Information("Created a Questionarie Actual Item: " + materialNumber);
                }
                else
                {
                    dataAccessManager.InsertOrUpdateQuestionarieFormData(cnfgFormId, Convert.ToInt32(TripDeliveryInfo.Instance.TypeCode), TripDeliveryInfo.Instance.CustomerId, comment, DateTime.Now.ToString(), materialNumber, TripDeliveryInfo.Instance.DeliveryId, DocumentByteArray, formResponse);
                    dataAccessManager.ConfigFormResponseData(lstFormResponse);
                    NGLog.Logger().Information("Updated a Questionarie Actual Item: " + materialNumber);
                }
            }
        }

        /// <summary>
        /// Makes sure the delivery has a non-scanned "s" actual item for the questionnaire
        /// material, creating one if none exists. It returns the rendered image bytes only when the
        /// archive config for the delivery type is 1, and null otherwise. The material comes from
        /// TripDeliveryInfo.Instance.QuestionarieMaterial.
        /// </summary>
        private async Task<Byte[]> ProcessQuestionaries(int isReturn, List<ConfigurableFormResponse> lstModel, bool mirror, string comment)
        {
            var deliveryId = TripDeliveryInfo.Instance.DeliveryId;
            var custID = TripDeliveryInfo.Instance.CustomerId;
            var materialNumber = TripDeliveryInfo.Instance.QuestionarieMaterial;

            var itemId = await DataObjects.Product.GetProductByNumber(materialNumber, false);
            if (dataAccessManager.GetDeliveryItemActualIdByMaterialID(itemId.Id, deliveryId, isReturn, "s") == -1)
            {
                await CreateQuestionariesActualItem(isReturn, materialNumber, deliveryId);
            }
            int isArchiveCount = dataAccessManager.GetArchiveConfig(TripDeliveryInfo.Instance.TypeCode);

            Byte[] imageBytes = null;
            if (isArchiveCount == 1)
            {
                var imageText = new List<string>();
                imageBytes = await CreateImagePayload(lstModel, mirror, comment, deliveryId, custID, materialNumber, imageBytes, imageText);
            }
            return imageBytes;

        }

        /// <summary>
        /// Builds a 60-column text layout: a header with customer, delivery, user and time, a
        /// divider, one line per answer, then the comment. The layout is printed to a PNG.
        /// Backslashes, "}" and "]" are removed from each field first. Single quotes in labels are
        /// doubled, so "Tank's" is measured and printed as "Tank''s".
        /// </summary>
        private async Task<byte[]> CreateImagePayload(List<ConfigurableFormResponse> lstModel, bool mirror, string comment, int deliveryId, int custID, string materialNumber, byte[] imageBytes, List<string> imageText)
        {
            imageText.Add(string.Empty);
            imageText.Add("CUSTOMER NUMBER : " + dataAccessManager.GetCustomerNumber(custID));
            imageText.Add("DELIVERY NUMBER : " + dataAccessManager.GetDeliveryById(deliveryId).delivery_number);
            imageText.Add("USERID : " + ConfigurationManager.Instance.CurrentUser.userId);
            imageText.Add("DATE OF EVENT : " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
            imageText.Add(" ".PadRight(10));
            imageText.Add("-".PadRight(60, '-'));
            imageText.Add(" ".PadRight(10));

            foreach (var obj in lstModel)
            {
                obj.question = Regex.Replace(obj.question, @"\\|\}|\]", "");
                obj.print_value = Regex.Replace(obj.print_value, @"\\|\}|\]", "");
                obj.print_label = Regex.Replace(obj.print_label, @"\\|\}|\]", "");
                if (obj.print_label.Contains("'"))
                {
                    obj.print_label = obj.print_label.Replace("'", "''");
                }
                int labelLength = obj.print_label.ToCharArray().Count();
                int valueLength = obj.print_value.ToCharArray().Count();
                // A label of 20 characters with a 50-character value exceeds 60, so the value is
                // uppercased and cut into 40-character chunks. The second line holds the remaining
                // 10 characters, padded with 23 spaces so it lines up under the value after the
                // label and " : ". Values that fit keep their original case.
                if (labelLength + valueLength > 60)
                {
                    var formatedValues = Split(obj.print_value.ToUpperInvariant(), valueLength, labelLength);

                    imageText.Add(obj.print_label + " : " + formatedValues[0]);
                    for (int i = 1; i < formatedValues.Count(); i++)
                    {
                        imageText.Add(formatedValues[i].PadLeft(formatedValues[i].Length + labelLength + 3));
                    }
                    imageText.Add(" ".PadRight(10));
                }
                else
                {
                    imageText.Add(obj.print_label + " : " + obj.print_value);
                }
            }

            // "COMMENT : " is 10 characters wide, but Split is given 7, so chunks are 53
            // characters. A 120-character comment gives chunks of 53, 53 and 14, with continuation
            // lines indented 10 spaces.
            if (comment.Length > 60)
            {
                var formatedValues = Split(comment.ToUpperInvariant(), comment.Length, 7);
                imageText.Add("COMMENT : " + formatedValues[0]);
                for (int i = 1; i < formatedValues.Count(); i++)
                {
                    imageText.Add(formatedValues[i].PadLeft(formatedValues[i].Length + 10));
                }
                imageText.Add(" ".PadRight(10));
            }
            else
            {
                imageText.Add("COMMENT : " + comment);
            }

            imageBytes = await PrintManager.PrintToPNGImage(null, mirror, false, imageText, materialNumber);
            return imageBytes;
        }

        /// <summary>
        /// Splits value into chunks of (60 - totalQuestionLength) characters so each printed line,
        /// label included, fits in 60 columns. Example: a 50-character value with a 20-character
        /// label gives a chunk size of 40, so the array holds 2 entries, "40 chars" and
        /// "10 chars". The chunk size must be above zero, so a label of 60 or more characters
        /// cannot be split here.
        /// </summary>
        private string[] Split(string value, int totalAnswerLength, int totalQuestionLength)
        {
            // One-character strings let String.Join take a slice by start index and count.
            string[] split = value.ToCharArray().Select(c => c.ToString()).ToArray();
            var length = 60 - totalQuestionLength;
            // The array holds one slot per chunk, rounding up for a shorter last chunk.
            string[] strs = new string[(totalAnswerLength + length - 1) / length];

            // The first chunk is always a full slice. Both callers split only when the text runs
            // past 60 columns, so the value is longer than one chunk and the slice is in range.
            strs[0] = String.Join("", split, 0, length);
            int i = 1;
            int lengths = strs[0].Length;
            int lengthNbr = totalAnswerLength - lengths;
            // Each pass takes a full chunk or the remainder, whichever is shorter. For 50
            // characters in chunks of 40, the first slice ends at 40, this loop takes the last 10,
            // and it stops at 50.
            while (lengths < totalAnswerLength)
            {
                strs[i] = String.Join("", split, lengths, length < lengthNbr ? length : lengthNbr);
                lengths += strs[i].Length;
                lengthNbr = totalAnswerLength - lengths;
                i++;
            }

            return strs;
        }

        /// <summary>
        /// Creates a non-scanned actual item of type "s" with quantity "1" for the questionnaire
        /// material, using the key value plus one as its id. When a matching planned item exists,
        /// its reason code and item number are copied. Otherwise they are -1 and "0". The delivery
        /// status is then updated through UpdateCanceledDeliveryStatus.
        /// </summary>
        private async Task CreateQuestionariesActualItem(int isReturn, string materialNumber, int deliveryId)
        {
            TripDeliveryProcess tripDeliveryProcess = new TripDeliveryProcess();
            var deliveryItem = new DeliveryItemActual();
            var itemId = await DataObjects.Product.GetProductByNumber(materialNumber, false);
            int deliveryitemplannedId = dataAccessManager.GetDeliveryItemPlannedIdByMaterialID(itemId.Id, deliveryId, isReturn, "");

            int lastActualItemId = dataAccessManager.GetPrimaryKeyValue("DeliveryItemActual");
            lastActualItemId++;
            deliveryItem.id = lastActualItemId;
            deliveryItem.material_id = itemId.Id;
            deliveryItem.material_type = "s";
            deliveryItem.barcode = string.Empty;
            deliveryItem.delivery_id = deliveryId;
            deliveryItem.planned_delivery_item_id = deliveryitemplannedId;
            deliveryItem.quantity_actual = "1";
            deliveryItem.is_scanned = 0;
            deliveryItem.is_return = isReturn;
            deliveryItem.variable_volume = 0f;
            deliveryItem.material_number = materialNumber;
            deliveryItem.material_description = itemId != null ? itemId.Description : string.Empty;
            deliveryItem.time_stamp = DateTime.Now.ToString();

            if (deliveryitemplannedId == -1)
            {
                deliveryItem.reason_code_id = -1;
                deliveryItem.delivery_item_number = "0";
            }
            else
            {
                var delPlannedResult = dataAccessManager.GetPlannedItemByID(deliveryitemplannedId);
                deliveryItem.reason_code_id = delPlannedResult != null ? delPlannedResult.reason_code_id : -1;
                deliveryItem.delivery_item_number = delPlannedResult != null ? delPlannedResult.delivery_item_number.ToString() : "0";
            }

            tripDeliveryProcess.CreateDeliveryItemActual(deliveryItem);
            dataAccessManager.UpdateCanceledDeliveryStatus(0, "P", dataAccessManager.GetDeliveryById(deliveryId).delivery_number);
        }

        /// <summary>
        /// Replaces the memos of the given customers. It deletes the memos for their local ids,
        /// then inserts every CustomerMemo whose number is in the list and whose customer is
        /// stored. Ids 5 and 9 give the list "5,9". Memos for other customers in the download are
        /// not touched.
        /// </summary>
        private void UpdateMemoItems(XElement RestxElement, List<string> existingCustomers)
        {
            var memo = new Model.Memo();
            StringBuilder customerNbrBuilder = new StringBuilder();
            foreach (var existingcustomer in existingCustomers)
            {
                var customerID = dataAccessManager.GetCustomerIDByCustNum(existingcustomer);
                if (customerNbrBuilder.Length == 0)
                    customerNbrBuilder.Append(customerID.ToString());
                else
                {
                    customerNbrBuilder.Append(",");
                    customerNbrBuilder.Append(customerID.ToString());
                }
            }
            var customerIDList = customerNbrBuilder.ToString();
            dataAccessManager.DeleteExistingMemoItems(customerIDList);
            foreach (var e1 in RestxElement.Elements())
            {
                if (e1.Name.LocalName == "CustomerMemoList")
                {
                    foreach (var e2 in e1.Elements())
                    {
                        if (e2.Name.LocalName == "CustomerMemo")
                        {       
                            var customerNumber = e2.Attribute("CustomerNumber").Value;
                            if (!existingCustomers.Contains(customerNumber))
                            {
                                continue;
                            }

                            var customer = dataAccessManager.GetCustomerInfo(customerNumber);
                            if (customer != null)
                            {
                                memo.id = dataAccessManager.GetPrimaryKeyValue("Memo") + 1;
                                memo.customer_id = customer.id;
                                var deliveryItem = dataAccessManager.GetDeliveryDataByCustomerId(customer.id);
                                memo.trip_id = deliveryItem != null ? deliveryItem.trip_id : -1;
                                memo.crm_activity_number = e2.Attribute("TelequeryNumber")?.Value;
                                memo.description = e2.Attribute("Description")?.Value;
                                var memoSubId = dataAccessManager.GetMemoSubjectDatabySubjectCode(e2.Attribute("SubjectCode").Value.TrimStart('0'));
                                memo.memo_subject_id = memoSubId != null ? memoSubId.id : -1;
                                memo.memo_subject = e2.Attribute("SubjectCode")?.Value.TrimStart('0');
                                var ngUserId = dataAccessManager.GetUserDatabyUserName(e2.Attribute("UserID").Value);
                                memo.ng_user_id = ngUserId != null ? ngUserId.id : -1;
                                memo.ng_user = e2.Attribute("UserID")?.Value;
                                memo.action_flag = e2.Attribute("ActionFlag")?.Value == "N" ? 0 : 1;
                                memo.reply_description = string.Empty;
                                dataAccessManager.UpsertMemo(memo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the holdings of the given customers in the same delete-then-insert way as the
        /// memo update. Unlike memos, a holding is still saved when the customer lookup fails, with
        /// customer_id -1. An unknown material gives material_id -1, and an empty Holdings value
        /// gives an expected quantity of 0.
        /// </summary>
        private void UpdateCustomerHoldings(XElement RestxElement, List<string> existingCustomers) 
        { 
            StringBuilder customerBuilder = new StringBuilder();
            foreach (var existingCustomer in existingCustomers)
            {
                var customerID = dataAccessManager.GetCustomerIDByCustNum(existingCustomer);
                if (customerBuilder.Length == 0)
                    customerBuilder.Append(customerID.ToString());
                else
                {
                    customerBuilder.Append(",");
                    customerBuilder.Append(customerID.ToString());
                }
            }
            var customerIDList = customerBuilder.ToString();
            dataAccessManager.DeleteExistingCustHoldingItems(customerIDList);
            var customerHoldingItem = new CustomerHoldingItem();
            foreach (var e1 in RestxElement.Elements())
            {
                if (e1.Name.LocalName == "CustomerHoldingList")
                {
                    foreach (var e2 in e1.Elements())
                    {
                        
                        if (e2.Name.LocalName == "CustomerHolding")
                        {
                            var customerNo = e2.Attribute("CustomerNumber").Value;
                            if (!existingCustomers.Contains(customerNo))
                            {
                                continue;
                            }
                            // One CustomerHoldingItem object is reused for every entry. Each field
                            // is assigned again before each upsert, and the id is read anew each
                            // time, so every upsert must be stored before the next one.
                            customerHoldingItem.id = dataAccessManager.GetPrimaryKeyValue("CustomerHoldingItem") + 1;
                            var customer = dataAccessManager.GetCustomerInfo(e2.Attribute("CustomerNumber").Value);
                            customerHoldingItem.customer_id = customer != null ? customer.id : -1;
                            var materialNumber = e2.Attribute("MaterialNumber").Value;
                            var material = dataAccessManager.GetMaterialIDByNumber(
                                string.IsNullOrWhiteSpace(materialNumber) ? materialNumber : CommonBase.GetTrimmedNumericString(materialNumber));
                            customerHoldingItem.material_id = material == 0 ? -1 : material;
                            var expectedQuantity = e2.Attribute("Holdings").Value;
                            customerHoldingItem.expected_quantity = Convert.ToSingle(expectedQuantity == string.Empty ? "0" : expectedQuantity);
                            dataAccessManager.UpsertcustomerHoldingItem(customerHoldingItem);
                        }
                    }
                }
            }
        }

    }
}
