// Stand-in for the LiMA NG backend server: trips, shipments and deliveries (GetDelivery) and the
// cylinder look-ups (online container check, cylinder lookup, serial material), from orders.json,
// customers.json and the Material and Cylinder registers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LiMANG.StubServer
{
    public sealed class Deliveries
    {
        private readonly ServerData data;

        public Deliveries(ServerData data)
        {
            this.data = data;
        }

        private static bool SameNumber(string a, string b)
        {
            return !string.IsNullOrEmpty(a) && !string.IsNullOrEmpty(b) && a.TrimStart('0') == b.TrimStart('0');
        }

        /// <summary>
        /// Dates go out as yyyy-MM-dd: the app stores delivery dates as sent and reads them back with
        /// Convert.ToDateTime.
        /// </summary>
        private static string Date(string date)
        {
            DateTime? value = ServerData.ParseDate(date);
            return value.HasValue ? value.Value.ToString("yyyy-MM-dd") : string.Empty;
        }

        /// <summary>
        /// Type=Trip (the LiMA readers): viewtype D gives the plant's trips of tripDate for the
        /// user, G the trip (or shipment) numbered tripNumber, S the single delivery numbered
        /// tripNumber. Type=Shipment or Type=Delivery (the NIPP readers) gives the shipment or the
        /// delivery as a Shipment.
        /// </summary>
        public Answer GetDelivery(RequestParameters request)
        {
            string type = request.Get("Type") ?? "Trip";
            string number = request.Get("tripNumber", "TripNumber", "ShipmentNumber", "DeliveryNumber");
            string date = request.Get("tripDate");
            string view = (request.Get("viewtype", "ViewType") ?? string.Empty).ToUpperInvariant();
            string plant = request.Get("currentplant", "Currentplant", "PlantId", "plantId") ?? string.Empty;
            string user = request.Get("userId", "UserID") ?? string.Empty;
            Orders orders = data.Orders();

            if (type.Equals("Shipment", StringComparison.OrdinalIgnoreCase) || type.Equals("Delivery", StringComparison.OrdinalIgnoreCase))
            {
                return NippShipment(orders, type, number, plant);
            }
            if (string.IsNullOrEmpty(number) && string.IsNullOrEmpty(date))
            {
                return Answer.Xml(new XElement("GetDelivery", new XAttribute("Status", "0001"), new XAttribute("Message", "tripNumber or tripDate is required")));
            }

            var trips = new List<Trip>();
            var deliveries = new List<Delivery>();
            string subject;
            if (view == "D" || string.IsNullOrEmpty(number))
            {
                string day = Date(date);
                trips = orders.trips.Where(t => t.plant == plant && Date(t.date) == day
                    && (string.IsNullOrEmpty(t.driver) || t.driver.Equals(user, StringComparison.OrdinalIgnoreCase))).ToList();
                subject = string.Format("trips of {0} for {1} at plant {2}", day, user, plant);
            }
            else if (view == "S")
            {
                deliveries = orders.deliveries.Where(d => SameNumber(d.number, number) && (plant.Length == 0 || d.plant == plant)).ToList();
                subject = "delivery " + number;
            }
            else
            {
                trips = orders.trips.Where(t => SameNumber(t.number, number) && t.plant == plant).ToList();
                trips.AddRange(orders.shipments.Where(s => SameNumber(s.number, number) && s.plant == plant).Select(s => new Trip
                {
                    number = s.number, plant = s.plant, date = s.date, shipmentType = "Shipment", deliveries = s.deliveries
                }));
                subject = string.Format("trip {0} at plant {1}", number, plant);
            }
            deliveries.AddRange(trips.SelectMany(t => t.deliveries).Select(n => orders.deliveries.FirstOrDefault(d => d.number == n)).Where(d => d != null));

            var response = new XElement("DT_BOCT_GetDelivery_Response");
            if (trips.Count == 0 && deliveries.Count == 0)
            {
                response.Add(new XElement("ResponseDetails", new XAttribute("ReturnCode", "4"),
                    new XElement("ReturnDetail", new XAttribute("MessageNumber", "404"), new XAttribute("MessageText", "No " + subject + " found"))));
            }
            else
            {
                response.Add(new XElement("ResponseDetails", new XAttribute("ReturnCode", "0"),
                    new XElement("ReturnDetail", new XAttribute("MessageNumber", "000"),
                        new XAttribute("MessageText", string.Format("{0} trip(s), {1} deliveries", trips.Count, deliveries.Count)))));
                AddTripContent(response, trips, deliveries);
            }
            return Answer.Xml(new XElement("GetDelivery", new XAttribute("Status", "0000"), new XAttribute("Message", string.Empty), response,
                NonStandardMaterials(deliveries)));
        }

        /// <summary>
        /// The master data of the deliveries' ICC materials (the register's icc column), which the
        /// streamed Material register cannot tell the app (it reads no ICC flag from the streamed
        /// rows): one Item per material with its Material and its MaterialText per language.
        /// </summary>
        private XElement NonStandardMaterials(List<Delivery> deliveries)
        {
            Table materials = data.Register("Material");
            Table products = data.Register("Product");
            Table texts = data.Register("MaterialDescription");
            var numbers = deliveries.SelectMany(d => d.items).Select(item => item.material).Distinct().ToList();
            return new XElement("NonStandardMaterials", materials.Rows.Where(row => materials.Value(row, "icc") == "1" && numbers.Any(n => SameNumber(n, row[0]))).Select(row =>
            {
                string[] product = products.Rows.FirstOrDefault(p => SameNumber(p[0], row[0]));
                return new XElement("Item",
                    new XElement("Material",
                        new XAttribute("MaterialId", row[0]),
                        new XAttribute("Material_Number", row[0]),
                        new XAttribute("Material_Type", materials.Value(row, "material_type")),
                        new XAttribute("F_E_ID", string.Empty),
                        new XAttribute("RECE_No", string.Empty),
                        new XAttribute("Sales_UOM", materials.Value(row, "unit")),
                        new XAttribute("businessline_id", "0"),
                        new XAttribute("Last_change_date", materials.Changed.ToString("yyyy-MM-dd HH:mm:ss")),
                        new XAttribute("IsVariableVolume", "0"),
                        new XAttribute("Full_Weight", product != null ? products.Value(product, "grossweight") : "0"),
                        new XAttribute("Empty_Weight", product != null ? products.Value(product, "netweight") : "0"),
                        new XAttribute("UN_Number", product != null ? products.Value(product, "unno") : string.Empty),
                        new XAttribute("Hazardous_Material_Number", string.Empty),
                        new XAttribute("Cylinder_Volume", "0"),
                        new XAttribute("UN_Transport_Units", string.Empty),
                        new XAttribute("TDG_Quantity", "0"),
                        new XAttribute("Barcoded_material_code", string.Empty),
                        new XAttribute("IsICC", "1"),
                        new XAttribute("Availability_Check", string.Empty),
                        new XAttribute("Typical_Volume", "0"),
                        new XAttribute("Volume_UoM", string.Empty)),
                    texts.Rows.Where(text => SameNumber(texts.Value(text, "material_number"), row[0])).Select(text => new XElement("MaterialText",
                        new XAttribute("Material_Desc_Id", texts.Value(text, "id")),
                        new XAttribute("Description", texts.Value(text, "description")),
                        new XAttribute("Language_Code", texts.Value(text, "language")))));
            }));
        }

        /// <summary>
        /// Trips, delivery headers and items, the customers' addresses, opening times, contacts,
        /// memos and holdings, the materials' barcodes and the plants' addresses. A trip without
        /// deliveries gives no Headers (the app's "empty trip").
        /// </summary>
        private void AddTripContent(XElement response, List<Trip> trips, List<Delivery> deliveries)
        {
            Table materials = data.Register("Material");
            Table barcodes = data.Register("MaterialBarcode");
            List<Customer> customers = data.Customers().Where(c => deliveries.Any(d => d.customer == c.number)).ToList();
            List<Plant> plants = data.Plants().Where(p => trips.Any(t => t.plant == p.code) || deliveries.Any(d => d.plant == p.code)).ToList();

            response.Add(new XElement("Trips", trips.Select(t => new XElement("Trip",
                new XAttribute("TripNumber", t.number.PadLeft(10, '0')),
                new XAttribute("Plant", t.plant),
                new XAttribute("DeliveryDate", Date(t.date)),
                new XAttribute("Driver", t.driver ?? string.Empty),
                new XAttribute("VehicleCode", t.vehicle ?? string.Empty),
                new XAttribute("ShipmentType", t.shipmentType ?? string.Empty),
                new XAttribute("DeliveryCount", t.deliveries.Count)))));

            if (deliveries.Count == 0)
            {
                return;
            }

            response.Add(new XElement("Headers", deliveries.Select(d =>
            {
                Trip trip = trips.FirstOrDefault(t => t.deliveries.Contains(d.number));
                Plant plant = plants.FirstOrDefault(p => p.code == d.plant);
                return new XElement("Header",
                    new XAttribute("DeliveryNumber", d.number),
                    new XAttribute("TripNumber", trip != null ? trip.number.PadLeft(10, '0') : string.Empty),
                    new XAttribute("SequenceNumber", trip != null ? trip.deliveries.IndexOf(d.number) + 1 : 1),
                    new XAttribute("DeliveryType", d.type ?? "LF"),
                    new XAttribute("DeliveryDate", Date(d.date)),
                    new XAttribute("ShiptoParty", d.customer),
                    new XAttribute("SoldtoParty", d.customer),
                    new XAttribute("ShippingPoint", d.plant),
                    new XAttribute("SupplyingPlant", d.plant),
                    new XAttribute("SalesOrgID", plant != null ? plant.salesOrgId : 0),
                    new XAttribute("SalesOrderNumber", d.salesOrder ?? string.Empty),
                    new XAttribute("PurchaseOrderNumber", d.purchaseOrder ?? string.Empty),
                    new XAttribute("Currency", d.currency ?? string.Empty),
                    new XAttribute("ContactName", d.contactName ?? string.Empty),
                    new XAttribute("ContactPhone", d.contactPhone ?? string.Empty));
            })));

            response.Add(new XElement("HeaderExtensions", deliveries.Select(d => new XElement("HeaderExtension",
                new XAttribute("DeliveryNumber", d.number),
                new XAttribute("HeaderCustomerPurchaseOrderNumber", d.purchaseOrder ?? string.Empty),
                new XAttribute("HeaderCallOff", d.callOff ?? string.Empty)))));

            response.Add(new XElement("Items", deliveries.SelectMany(d => d.items.Select((item, i) =>
            {
                string[] material = materials.Rows.FirstOrDefault(row => SameNumber(row[0], item.material));
                return new XElement("Item",
                    new XAttribute("DeliveryNumber", d.number),
                    new XAttribute("ItemNumber", ((i + 1) * 10).ToString("000000")),
                    new XAttribute("MaterialNumber", item.material),
                    new XAttribute("MaterialDescription", material != null ? materials.Value(material, "description") : string.Empty),
                    new XAttribute("MaterialType", material != null ? materials.Value(material, "material_type") : string.Empty),
                    new XAttribute("Quantity", item.quantity.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    new XAttribute("UOM", material != null ? materials.Value(material, "unit") : string.Empty),
                    new XAttribute("IsReturn", item.isReturn ? "1" : "0"),
                    new XAttribute("BatchNumber", item.batch ?? string.Empty));
            }))));

            response.Add(new XElement("AddressList", customers.Select(c => new XElement("Address",
                new XAttribute("CustomerNumber", c.number),
                new XAttribute("Name1", c.name1 ?? string.Empty),
                new XAttribute("Name2", c.name2 ?? string.Empty),
                new XAttribute("Street", c.street ?? string.Empty),
                new XAttribute("PostalCode", c.postalCode ?? string.Empty),
                new XAttribute("City", c.city ?? string.Empty),
                new XAttribute("Country", c.country ?? string.Empty),
                new XAttribute("Telephone", c.telephone ?? string.Empty)))));

            string[] days = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
            string[] parts = { "MorningFrom", "MorningTill", "NoonFrom", "NoonTill" };
            response.Add(new XElement("CustomerTimeList", customers.Select(c =>
            {
                var time = new XElement("CustomerTime", new XAttribute("CustomerNumber", c.number),
                    new XAttribute("DeliveryDate", Date(deliveries.First(d => d.customer == c.number).date)));
                foreach (string day in days)
                {
                    List<string> hours;
                    c.openingHours.TryGetValue(day, out hours);
                    for (int i = 0; i < parts.Length; i++)
                    {
                        time.Add(new XAttribute(day + parts[i], hours != null && i < hours.Count ? hours[i] : string.Empty));
                    }
                }
                return time;
            })));

            response.Add(new XElement("ContactPersonList", customers.SelectMany(c => c.contacts.Select(p => new XElement("ContactPerson",
                new XAttribute("ContactPersonNumber", p.number),
                new XAttribute("PartnerNumber", c.number),
                new XAttribute("FirstName", p.firstName ?? string.Empty),
                new XAttribute("Surname", p.surname ?? string.Empty),
                new XAttribute("Telephone", p.telephone ?? string.Empty),
                new XAttribute("Function", p.function ?? string.Empty),
                new XAttribute("Department", p.department ?? string.Empty))))));

            response.Add(new XElement("CustomerMemoList", customers.SelectMany(c => c.memos.Select(m => new XElement("CustomerMemo",
                new XAttribute("CustomerNumber", c.number),
                new XAttribute("TelequeryNumber", m.telequeryNumber ?? string.Empty),
                new XAttribute("SubjectCode", m.subjectCode ?? string.Empty),
                new XAttribute("Description", m.description ?? string.Empty),
                new XAttribute("UserID", m.userId ?? string.Empty),
                new XAttribute("ActionFlag", m.actionFlag ?? "N"))))));

            response.Add(new XElement("PatientsData", customers.Where(c => c.patient != null).Select(c => new XElement("PatientData",
                new XAttribute("PartnerNumber", c.number), c.patient.Select(p => new XAttribute(p.Key, p.Value))))));

            response.Add(new XElement("CustomerHoldingList", customers.SelectMany(c => c.holdings.Select(h => new XElement("CustomerHolding",
                new XAttribute("CustomerNumber", c.number),
                new XAttribute("MaterialNumber", h.Key),
                new XAttribute("Holdings", h.Value))))));

            response.Add(new XElement("DeliveryTextList", deliveries.SelectMany(d => d.texts.Select(t => new XElement("DeliveryText",
                new XAttribute("DeliveryNumber", d.number),
                new XAttribute("LanguageCode", t.language ?? "EN"),
                new XAttribute("TextId", t.textId ?? string.Empty),
                new XAttribute("LineNumber", t.lineNumber ?? string.Empty),
                new XAttribute("TagColumn", t.tagColumn ?? "*"),
                new XAttribute("TextLine", t.line ?? string.Empty))))));

            // The register streams a barcode with a 5-character suffix; the trip carries it without.
            var tripMaterials = deliveries.SelectMany(d => d.items).Select(item => item.material).Distinct().ToList();
            response.Add(new XElement("BarcodeMaterialList", barcodes.Rows
                .Where(row => tripMaterials.Any(m => SameNumber(m, barcodes.Value(row, "material_number"))))
                .Select(row =>
                {
                    string barcode = barcodes.Value(row, "barcode");
                    return new XElement("BarcodeMaterial",
                        new XAttribute("MaterialNumber", barcodes.Value(row, "material_number")),
                        new XAttribute("Barcode", barcode.Length > 5 ? barcode.Substring(0, barcode.Length - 5) : barcode));
                })));

            response.Add(new XElement("PlantAddressList", plants.Select(p => new XElement("PlantAddress",
                new XAttribute("PlantCode", p.code),
                new XAttribute("SalesOrgID", p.salesOrgId),
                new XAttribute("PlantName1", p.name1 ?? string.Empty),
                new XAttribute("PlantName2", p.name2 ?? string.Empty),
                new XAttribute("PlantHouseNumberStreet", p.street ?? string.Empty),
                new XAttribute("PlantPostalCode", p.postalCode ?? string.Empty)))));
        }

        /// <summary>
        /// The NIPP form: GetDelivery_Response holding one Shipment (elements only) with its 10-digit
        /// deliveries and their items. Status 0004 when nothing has that number at the plant.
        /// </summary>
        private Answer NippShipment(Orders orders, string type, string number, string plant)
        {
            List<Delivery> deliveries;
            string shipmentNumber;
            if (type.Equals("Shipment", StringComparison.OrdinalIgnoreCase))
            {
                Shipment shipment = orders.shipments.FirstOrDefault(s => SameNumber(s.number, number) && s.plant == plant);
                shipmentNumber = shipment != null ? shipment.number : null;
                deliveries = shipment == null ? new List<Delivery>()
                    : shipment.deliveries.Select(n => orders.deliveries.FirstOrDefault(d => d.number == n)).Where(d => d != null).ToList();
            }
            else
            {
                deliveries = orders.deliveries.Where(d => SameNumber(d.number, number) && d.plant == plant).ToList();
                Shipment shipment = orders.shipments.FirstOrDefault(s => deliveries.Any(d => s.deliveries.Contains(d.number)));
                shipmentNumber = shipment != null ? shipment.number : string.Empty;
            }
            if (deliveries.Count == 0)
            {
                return Answer.Xml(new XElement("GetDelivery", new XAttribute("Status", "0004"),
                    new XAttribute("Message", string.Format("{0} {1} not found at plant {2}", type, number, plant))));
            }

            Table materials = data.Register("Material");
            List<Customer> customers = data.Customers();
            var shipmentElement = new XElement("Shipment",
                new XElement("ShipmentNumber", shipmentNumber),
                new XElement("Plant", plant),
                new XElement("DeliveryDate", Date(deliveries[0].date)),
                deliveries.Select(d =>
                {
                    Customer customer = customers.FirstOrDefault(c => c.number == d.customer) ?? new Customer { number = d.customer };
                    return new XElement("Delivery",
                        new XElement("DeliveryNumber", d.number.PadLeft(10, '0')),
                        new XElement("CustomerNumber", customer.number),
                        new XElement("CustomerName", customer.name1 ?? string.Empty),
                        new XElement("Street", customer.street ?? string.Empty),
                        new XElement("PostalCode", customer.postalCode ?? string.Empty),
                        new XElement("City", customer.city ?? string.Empty),
                        new XElement("PurchaseOrderNumber", d.purchaseOrder ?? string.Empty),
                        d.items.Select(item =>
                        {
                            string[] material = materials.Rows.FirstOrDefault(row => SameNumber(row[0], item.material));
                            return new XElement("Item",
                                new XElement("MaterialNumber", item.material),
                                new XElement("Description", material != null ? materials.Value(material, "description") : string.Empty),
                                new XElement("Quantity", item.quantity.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                                new XElement("UOM", material != null ? materials.Value(material, "unit") : string.Empty),
                                new XElement("IsReturn", item.isReturn ? "1" : "0"));
                        }));
                }));
            return Answer.Xml(new XElement("GetDelivery", new XAttribute("Status", "0000"), new XAttribute("Message", string.Empty),
                new XElement("GetDelivery_Response", shipmentElement)));
        }

        /// <summary>
        /// The load of a trip (GetLoad.asmx/RequestLoad): per material the quantity its deliveries
        /// plan to supply, as LoadData/Item elements with MaterialNumber and Quantity.
        /// </summary>
        public Answer Load(RequestParameters request)
        {
            string number = request.Get("tripNumber", "TripNumber") ?? string.Empty;
            string plant = request.Get("currentplant", "Currentplant", "PlantId") ?? string.Empty;
            Orders orders = data.Orders();
            Trip trip = orders.trips.FirstOrDefault(t => SameNumber(t.number, number) && t.plant == plant);
            if (trip == null)
            {
                return Answer.Xml(new XElement("LoadData", new XAttribute("Status", "0004"),
                    new XAttribute("Message", string.Format("Trip {0} not found at plant {1}", number, plant))));
            }
            var supplied = trip.deliveries.Select(n => orders.deliveries.FirstOrDefault(d => d.number == n)).Where(d => d != null)
                .SelectMany(d => d.items).Where(item => !item.isReturn)
                .GroupBy(item => item.material);
            return Answer.Xml(new XElement("LoadData", new XAttribute("Status", "0000"), new XAttribute("TripNumber", trip.number.PadLeft(10, '0')),
                supplied.Select(g => new XElement("Item",
                    new XAttribute("MaterialNumber", g.Key),
                    new XAttribute("Quantity", g.Sum(item => item.quantity).ToString(System.Globalization.CultureInfo.InvariantCulture))))));
        }

        #region cylinders

        private Table Cylinders()
        {
            return data.Register("Cylinder");
        }

        /// <summary>
        /// Barcodes named in a client XML: BarcodeNo attributes and SerialNumber or Barcode element
        /// texts.
        /// </summary>
        private static List<string> Barcodes(string clientXml)
        {
            if (string.IsNullOrWhiteSpace(clientXml))
            {
                return new List<string>();
            }
            XElement root = XElement.Parse(clientXml);
            return root.DescendantsAndSelf().Attributes("BarcodeNo").Select(a => a.Value)
                .Concat(root.DescendantsAndSelf().Where(e => !e.HasElements && (e.Name.LocalName == "SerialNumber" || e.Name.LocalName == "Barcode")).Select(e => e.Value))
                .Where(value => value.Length > 0).Distinct().ToList();
        }

        /// <summary>
        /// Checks a scanned cylinder for the delivery step: E (unknown, other material, inspection
        /// overdue), W (empty or not at the plant when supplied; at a plant when returned), else P
        /// (silent: all right). Errors come before warnings.
        /// </summary>
        public Answer OnlineContainerCheck(RequestParameters request)
        {
            string barcode = request.Get("barCode") ?? string.Empty;
            string material = request.Get("materialCode") ?? string.Empty;
            bool isReturn = request.Get("fillStatus") == "1";
            string plant = request.Get("currentplant", "Currentplant") ?? string.Empty;
            Table cylinders = Cylinders();
            string[] cylinder = cylinders.Rows.FirstOrDefault(row => cylinders.Value(row, "serial") == barcode);
            var messages = new List<Tuple<string, string>>();

            if (cylinder == null)
            {
                messages.Add(Tuple.Create("E", string.Format("Cylinder {0} is not known", barcode)));
            }
            else
            {
                string cylinderMaterial = cylinders.Value(cylinder, "material");
                string location = cylinders.Value(cylinder, "location");
                DateTime? inspection = ServerData.ParseDate(cylinders.Value(cylinder, "nextInspection"));
                bool atPlant = data.Plants().Any(p => p.code == location);
                if (material.Length > 0 && !SameNumber(material, cylinderMaterial))
                {
                    messages.Add(Tuple.Create("E", string.Format("Cylinder {0} is material {1}, not {2}", barcode, cylinderMaterial, material)));
                }
                if (inspection.HasValue && inspection.Value < DateTime.Today)
                {
                    messages.Add(Tuple.Create("E", string.Format("Cylinder {0} is due for inspection since {1:yyyy-MM-dd}", barcode, inspection.Value)));
                }
                if (!isReturn && cylinders.Value(cylinder, "status") != "Full")
                {
                    messages.Add(Tuple.Create("W", string.Format("Cylinder {0} is empty", barcode)));
                }
                if (!isReturn && location != plant)
                {
                    messages.Add(Tuple.Create("W", string.Format("Cylinder {0} is at {1}, not at plant {2}", barcode, location, plant)));
                }
                if (isReturn && atPlant)
                {
                    messages.Add(Tuple.Create("W", string.Format("Cylinder {0} is at plant {1}, not at a customer", barcode, location)));
                }
                if (messages.Count == 0)
                {
                    messages.Add(Tuple.Create("P", string.Format("Cylinder {0} is all right", barcode)));
                }
            }

            return Answer.Xml(new XElement("ServerResponse", new XAttribute("Barcode", barcode), new XElement("Messages",
                messages.OrderBy(m => "EWIP".IndexOf(m.Item1)).Select(m => new XElement("MessageType", new XAttribute("Type", m.Item1), new XElement("Text", m.Item2))))));
        }

        /// <summary>
        /// The known cylinders among the client XML's barcodes, as DT_CylinderResponse: dates as
        /// yyyy-MM-dd, the container type as SAP's code of a cylinder (02), which the app maps to CYL.
        /// </summary>
        public Answer CylinderLookup(RequestParameters request)
        {
            Table cylinders = Cylinders();
            List<string> barcodes = Barcodes(request.Get("ClientXml", "clientXML"));
            return Answer.Xml(new XElement("DT_CylinderResponse", new XElement("Containers",
                cylinders.Rows.Where(row => barcodes.Contains(cylinders.Value(row, "serial"))).Select(row => new XElement("Container",
                    new XElement("SerialNumber", cylinders.Value(row, "serial")),
                    new XElement("MaterialNumber", cylinders.Value(row, "material")),
                    new XElement("BatchNumber", cylinders.Value(row, "batch")),
                    new XElement("BatchExpiryDate", Date(cylinders.Value(row, "batchExpiry"))),
                    new XElement("CylinderOwnerFlag", cylinders.Value(row, "owner")),
                    new XElement("SubStatusCode", cylinders.Value(row, "status")),
                    new XElement("TechStatus", cylinders.Value(row, "techStatus")),
                    new XElement("CylinderInspectionDateNext", Date(cylinders.Value(row, "nextInspection"))),
                    new XElement("StockType", cylinders.Value(row, "status") == "Full" ? "F" : "E"),
                    new XElement("ContainerType", "02"))))));
        }

        /// <summary>
        /// The materials of the client XML's barcodes (LoadResponse); unknown barcodes give
        /// ReturnCode 4 and are named in the message.
        /// </summary>
        public Answer SerialMaterial(RequestParameters request)
        {
            Table cylinders = Cylinders();
            List<string> barcodes = Barcodes(request.Get("clientXML", "ClientXml"));
            var known = barcodes.Select(b => cylinders.Rows.FirstOrDefault(row => cylinders.Value(row, "serial") == b)).Where(row => row != null).ToList();
            var unknown = barcodes.Where(b => !known.Any(row => cylinders.Value(row, "serial") == b)).ToList();
            return Answer.Xml(new XElement("LoadResponse",
                new XAttribute("Status", "0000"),
                new XAttribute("Message", string.Empty),
                new XElement("BarcodeMaterials", known.Select(row => new XElement("BarcodeMaterial",
                    new XAttribute("BarcodeNo", cylinders.Value(row, "serial")),
                    new XAttribute("MaterialCode", cylinders.Value(row, "material"))))),
                new XElement("ResponseDetails", new XAttribute("ReturnCode", unknown.Count == 0 ? "0" : "4"),
                    new XElement("ReturnDetails", new XAttribute("MessageNumber", unknown.Count == 0 ? "000" : "001"),
                        new XAttribute("MessageText", unknown.Count == 0 ? string.Format("{0} barcodes found", known.Count) : "Unknown barcodes: " + string.Join(" ", unknown))))));
        }

        /// <summary>
        /// Serial numbers that stand more than once in the cylinder register.
        /// </summary>
        public Answer Duplicates(RequestParameters request)
        {
            Table cylinders = Cylinders();
            return Answer.Xml(new XElement("Duplicates", cylinders.Rows.GroupBy(row => cylinders.Value(row, "serial")).Where(g => g.Count() > 1)
                .Select(g => new XElement("Barcode", new XAttribute("BarcodeNo", g.Key), new XAttribute("Count", g.Count()),
                    new XAttribute("Materials", string.Join(" ", g.Select(row => cylinders.Value(row, "material"))))))));
        }

        #endregion
    }
}
