using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// The readers of a delivery download (DT_BOCT_GetDelivery_Response): trips (Trips/Trip),
    /// delivery headers (Headers/Header), planned items (Items/Item), customer addresses
    /// (AddressList/Address), customer holdings and delivery texts. Numbers of trips and deliveries
    /// are stored padded with zeros to ten characters.
    /// </summary>
    public partial class BusinessBase
    {
        /// <summary>
        /// The trip the deliveries read next belong to when their header names none: set by
        /// SetCurrentTripID for the deliveries added to a trip already stored.
        /// </summary>
        protected int trip_id;

        /// <summary>
        /// Numbers of the deliveries stored by this download that were not stored before.
        /// </summary>
        private readonly List<string> newDeliveryNumbers = new List<string>();

        /// <summary>
        /// Doubles single quotes, so the download's texts can stand in quoted SQL literals.
        /// </summary>
        protected string EscapeCharSingleQuote(string dataString)
        {
            return dataString?.Replace("'", "''");
        }

        /// <summary>
        /// True when the first trip of the response is stored already.
        /// </summary>
        protected bool IsExistingTrip(XElement response)
        {
            string tripNumber = TripElements(response).FirstOrDefault()?.Attribute("TripNumber")?.Value;
            return !string.IsNullOrEmpty(tripNumber) && dataAccessManager.IsExistingTrip(tripNumber);
        }

        /// <summary>
        /// True when the delivery of this header is stored already.
        /// </summary>
        protected bool IsExistingDelivery(XElement header)
        {
            return dataAccessManager.IsExistingDelivery(header.Attribute("DeliveryNumber")?.Value, false);
        }

        /// <summary>
        /// Stores the trips of the response and returns their ids.
        /// </summary>
        protected async Task<List<int>> SaveTripData(XElement response, bool isPaperlessDelivery)
        {
            return await Task.Run(() =>
            {
                var tripIds = new List<int>();
                int sequence = 0;
                foreach (XElement tripElement in TripElements(response))
                {
                    var trip = new Trip
                    {
                        id = dataAccessManager.GetPrimaryKeyValue(nameof(Trip)) + 1,
                        shipment_number = tripElement.Attribute("TripNumber")?.Value.PadLeft(10, '0'),
                        shipment_type = tripElement.Attribute("ShipmentType")?.Value,
                        delivery_date = tripElement.Attribute("DeliveryDate")?.Value,
                        default_vehicle_code = tripElement.Attribute("VehicleCode")?.Value,
                        driver_id = tripElement.Attribute("Driver")?.Value,
                        sequence_number = ++sequence,
                        status = "N",
                        is_rsp_trip = isPaperlessDelivery ? 1 : 0
                    };
                    dataAccessManager.UpsertTrips(trip);
                    tripIds.Add(trip.id);
                }
                if (tripIds.Count > 0)
                {
                    trip_id = tripIds[0];
                }
                return tripIds;
            });
        }

        /// <summary>
        /// Takes the first trip of the response as the trip of the deliveries read next.
        /// </summary>
        protected void SetCurrentTripID(XElement response)
        {
            string tripNumber = TripElements(response).FirstOrDefault()?.Attribute("TripNumber")?.Value;
            trip_id = string.IsNullOrEmpty(tripNumber) ? 0 : dataAccessManager.GetTripIdByShipmentNumber(tripNumber.PadLeft(10, '0'));
        }

        /// <summary>
        /// The numbers of the deliveries this download added.
        /// </summary>
        protected List<string> GetNewDeliveryList()
        {
            return new List<string>(newDeliveryNumbers);
        }

        /// <summary>
        /// Stores the delivery of one header, reusing the row of a delivery stored already. Its
        /// customer is created from the ship-to party when not stored yet; the address follows
        /// with the address list. Type "LR" is a customer return, every other type a customer
        /// delivery.
        /// </summary>
        protected void ParseHeaderAttributeNode(bool isSingleDelivery, Model.Delivery deliveryItem, XElement header)
        {
            string deliveryNumber = header.Attribute("DeliveryNumber")?.Value.PadLeft(10, '0');
            Model.Delivery stored = dataAccessManager.GetDeliveryDataByNumber(deliveryNumber);
            bool isReturn = header.Attribute("DeliveryType")?.Value == CommonBase.DeliveryTypeStr.TripCustReturnDelivery;

            deliveryItem.id = stored != null ? stored.id : dataAccessManager.GetPrimaryKeyValue(nameof(Model.Delivery)) + 1;
            deliveryItem.delivery_number = deliveryNumber;
            string tripNumber = header.Attribute("TripNumber")?.Value;
            deliveryItem.trip_id = isSingleDelivery ? 0
                : string.IsNullOrEmpty(tripNumber) ? trip_id : dataAccessManager.GetTripIdByShipmentNumber(tripNumber.PadLeft(10, '0'));
            deliveryItem.sequence_number = Convert.ToInt32(header.Attribute("SequenceNumber")?.Value ?? "0");
            deliveryItem.delivery_type = isReturn ? CommonBase.DeliveryTypeStr.CustomerDeliveryReturn : CommonBase.DeliveryTypeStr.CustomerDelivery;
            deliveryItem.delivery_type_id = (int)(isReturn ? CommonBase.DeliveryType.CustomerDeliveryReturn : CommonBase.DeliveryType.CustomerDelivery);
            deliveryItem.delivery_status = stored != null ? stored.delivery_status : "U";
            deliveryItem.delivery_date = header.Attribute("DeliveryDate")?.Value;
            deliveryItem.ship_to_party = header.Attribute("ShiptoParty")?.Value;
            deliveryItem.sold_to_party = header.Attribute("SoldtoParty")?.Value;
            deliveryItem.shipping_point = header.Attribute("ShippingPoint")?.Value;
            deliveryItem.supplying_plant = header.Attribute("SupplyingPlant")?.Value;
            deliveryItem.sales_org_id = Convert.ToInt32(header.Attribute("SalesOrgID")?.Value ?? "0");
            deliveryItem.sales_order_number = header.Attribute("SalesOrderNumber")?.Value;
            deliveryItem.purchase_order_number = header.Attribute("PurchaseOrderNumber")?.Value;
            deliveryItem.currency = header.Attribute("Currency")?.Value;
            deliveryItem.contact_name = header.Attribute("ContactName")?.Value;
            deliveryItem.contact_phone = header.Attribute("ContactPhone")?.Value;

            int customerId = dataAccessManager.GetCustomerIDByCustNum(deliveryItem.ship_to_party);
            if (customerId == 0 && !string.IsNullOrEmpty(deliveryItem.ship_to_party))
            {
                customerId = dataAccessManager.GetPrimaryKeyValue(nameof(Customer)) + 1;
                dataAccessManager.UpsertCustData(new Customer { id = customerId, number = deliveryItem.ship_to_party, sales_org_id = deliveryItem.sales_org_id });
            }
            deliveryItem.customer_id = customerId;

            dataAccessManager.UpsertDelivery(deliveryItem);
            if (stored == null)
            {
                newDeliveryNumbers.Add(deliveryNumber);
            }
        }

        /// <summary>
        /// Fills name, street, city and phone of the customers of the address list: of the
        /// customers delivered on the given trips, or of every customer with that number when no
        /// trips are given (a single delivery).
        /// </summary>
        protected void SaveAddressList(List<int> tripIds, XElement addressList)
        {
            if (addressList.Name.LocalName != "AddressList")
            {
                return;
            }

            foreach (XElement address in addressList.Elements("Address"))
            {
                string customerNumber = address.Attribute("CustomerNumber")?.Value;
                IEnumerable<Customer> customers = tripIds == null
                    ? dataAccessManager.GetCustomerInfoByCustNum(customerNumber) ?? new List<Customer>()
                    : tripIds.SelectMany(id => dataAccessManager.GetCustomerList(id)).Where(c => c.number == customerNumber);
                foreach (Customer customer in customers.GroupBy(c => c.id).Select(g => g.First()))
                {
                    customer.name1 = address.Attribute("Name1")?.Value;
                    customer.name2 = address.Attribute("Name2")?.Value;
                    customer.street1 = address.Attribute("Street")?.Value;
                    customer.postal_code = address.Attribute("PostalCode")?.Value;
                    customer.city = address.Attribute("City")?.Value;
                    customer.country = address.Attribute("Country")?.Value;
                    customer.phone_number = address.Attribute("Telephone")?.Value;
                    dataAccessManager.UpsertCustData(customer);
                }
            }
        }

        /// <summary>
        /// Stores the planned items of the deliveries this download added (for a download into a
        /// stored trip, isDownloadNewDel, these are all it brings) and their planned supply and
        /// return totals. Items of an ICC material get type "i", all others "n".
        /// </summary>
        protected async Task SavePlanedItems(XElement response, bool isPaperlessDelivery, bool isDownloadNewDel = false)
        {
            await Task.Run(() =>
            {
                var items = response.Elements("Items").Elements("Item").ToList();
                foreach (var deliveryItems in items.GroupBy(i => i.Attribute("DeliveryNumber")?.Value))
                {
                    // Looked up by the number as the headers stored it (padded to 10), which a
                    // paperless lookup takes as given.
                    Model.Delivery delivery = dataAccessManager.GetDeliveryDataByNumber(deliveryItems.Key?.PadLeft(10, '0'), isPaperlessDelivery);
                    // A delivery stored before this download keeps the items it came with.
                    if (delivery == null || !newDeliveryNumbers.Contains(delivery.delivery_number))
                    {
                        continue;
                    }

                    double supply = 0, returned = 0;
                    foreach (XElement item in deliveryItems)
                    {
                        string materialNumber = CommonBase.GetTrimmedNumericString(item.Attribute("MaterialNumber")?.Value ?? string.Empty);
                        Material material = dataAccessManager.GetMaterial(materialNumber);
                        float quantity = Convert.ToSingle(item.Attribute("Quantity")?.Value ?? "0", CultureInfo.InvariantCulture);
                        int isReturn = item.Attribute("IsReturn")?.Value == "1" ? 1 : 0;
                        dataAccessManager.UpsertDeliveryItemPlanned(new DeliveryItemPlanned
                        {
                            id = dataAccessManager.GetPrimaryKeyValue(nameof(DeliveryItemPlanned)) + 1,
                            delivery_id = delivery.id,
                            delivery_item_number = Convert.ToInt32(item.Attribute("ItemNumber")?.Value ?? "0"),
                            // On NIPP backends the trip's items are read by their product's id (no Material register there).
                            material_id = material != null ? material.id : ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP
                                ? new DataAccess.DataAccessNIPP().GetProductIDByNumber(materialNumber, ConfigurationManager.Instance.ConfiguredBackendType.IsImpress) : 0,
                            material_number = materialNumber,
                            material_description = item.Attribute("MaterialDescription")?.Value,
                            material_type = material != null ? material.material_type : item.Attribute("MaterialType")?.Value,
                            material_uom = item.Attribute("UOM")?.Value,
                            rece_no = material?.rece_no,
                            type = material != null && material.icc_container == 1 ? "i" : "n",
                            quantity = quantity,
                            is_return = isReturn,
                            is_manually_entered = 0,
                            batchnumber = item.Attribute("BatchNumber")?.Value
                        });
                        if (isReturn == 1)
                        {
                            returned += quantity;
                        }
                        else
                        {
                            supply += quantity;
                        }
                    }
                    delivery.planned_quantity_supply = supply;
                    delivery.planned_quantity_return = returned;
                    dataAccessManager.UpsertDelivery(delivery);
                }
            });
        }

        /// <summary>
        /// Stores what remains of the response: the customers' holdings (unless the download only
        /// adds deliveries, which replaces the holdings of their customers itself) and the delivery
        /// texts.
        /// </summary>
        protected void SaveTripRestData(XElement response, bool isSingleDelivery, bool isDownloadNewDel = false)
        {
            if (!isDownloadNewDel)
            {
                var holdings = response.Elements("CustomerHoldingList").Elements("CustomerHolding").ToList();
                var customerIds = holdings.Select(h => dataAccessManager.GetCustomerIDByCustNum(h.Attribute("CustomerNumber")?.Value))
                    .Where(id => id != 0).Distinct().ToList();
                if (customerIds.Count > 0)
                {
                    dataAccessManager.DeleteExistingCustHoldingItems(string.Join(",", customerIds));
                }
                foreach (XElement holding in holdings)
                {
                    int customerId = dataAccessManager.GetCustomerIDByCustNum(holding.Attribute("CustomerNumber")?.Value);
                    if (customerId == 0)
                    {
                        continue;
                    }
                    string materialNumber = holding.Attribute("MaterialNumber")?.Value ?? string.Empty;
                    int materialId = dataAccessManager.GetMaterialIDByNumber(CommonBase.GetTrimmedNumericString(materialNumber));
                    string expected = holding.Attribute("Holdings")?.Value;
                    dataAccessManager.UpsertcustomerHoldingItem(new CustomerHoldingItem
                    {
                        id = dataAccessManager.GetPrimaryKeyValue(nameof(CustomerHoldingItem)) + 1,
                        customer_id = customerId,
                        material_id = materialId == 0 ? -1 : materialId,
                        expected_quantity = Convert.ToSingle(string.IsNullOrEmpty(expected) ? "0" : expected, CultureInfo.InvariantCulture)
                    });
                }
            }

            foreach (XElement text in response.Elements("DeliveryTextList").Elements("DeliveryText"))
            {
                Model.Delivery delivery = dataAccessManager.GetDeliveryDataByNumber(text.Attribute("DeliveryNumber")?.Value ?? string.Empty);
                if (delivery == null)
                {
                    continue;
                }
                dataAccessManager.UpsertDeliveryText(new DeliveryText
                {
                    id = dataAccessManager.GetPrimaryKeyValue(nameof(DeliveryText)) + 1,
                    delivery_id = delivery.id,
                    language_code = text.Attribute("LanguageCode")?.Value,
                    icc_text_id = text.Attribute("TextId")?.Value,
                    line_number = text.Attribute("LineNumber")?.Value,
                    tag_column = text.Attribute("TagColumn")?.Value,
                    text_line = text.Attribute("TextLine")?.Value
                });
            }
        }

        private static IEnumerable<XElement> TripElements(XElement response)
        {
            return response.Elements("Trips").Elements("Trip");
        }
    }
}
