/*
 * Holds the data for one trip delivery as a tree of string properties. TripDataCookingModel wraps
 * a single TripDeliveryCooking, which carries header, company, consignor and customer fields,
 * quantity totals, signature strings and lists of supplied items, returned items, complaint
 * reasons and lifeline entries. Supplied and returned items each keep their own list of TripSerial
 * records. The only behaviour is in the constructors, which allocate the lists so that a new
 * object can be filled with Add calls straight away. Numbers, dates and flags are all strings, so
 * their format is set by whoever fills them.
 */
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Model
{
    public class TripDataCookingModel
    {
        /// <summary>
        /// No constructor creates this object, so TripDelivery is null until assigned, and reading
        /// TripDelivery.SuppliedItems on a fresh TripDataCookingModel throws.
        /// </summary>
        public TripDeliveryCooking TripDelivery { get; set; }
    }

    public class TripDeliveryCooking
    {
        /// <summary>
        /// Allocates the four lists so they start empty rather than null; assigning null later
        /// through a setter removes that guarantee.
        /// </summary>
        public TripDeliveryCooking()
        {
            SuppliedItems = new List<TripSuppliedItem>();
            ReturnedItems = new List<TripReturnedItem>();
            ComplaintReasons = new List<object>();
            LifeLine = new List<TripLifeLine>();
            
        }

        public string CurrentDate { get; set; }
        public string CurrentTime { get; set; }
        public string DeliveryNo { get; set; }
        public string SalesOrderNo { get; set; }
        public string Customer { get; set; }

        public string CompName { get; set; }
        public string CompName2 { get; set; }
        public string CompStreet { get; set; }
        public string CompStreet2 { get; set; }
        public string CompStreet3 { get; set; }
        public string CompStreet4 { get; set; }
        public string CompCity { get; set; }
        public string CompDistrict { get; set; }
        public string CompHouseNumber { get; set; }
        public string CompRegion { get; set; }
        public string CompPostalCode { get; set; }

        public string PurchaseOrderId { get; set; }
        public string HeaderCallOff { get; set; }

        public List<TripSuppliedItem> SuppliedItems { get; set; }

        public List<TripReturnedItem> ReturnedItems { get; set; }

        /// <summary>
        /// A list of object, so any type can be added, and readers must cast each entry back to
        /// whatever was stored.
        /// </summary>
        public List<object> ComplaintReasons { get; set; }

        /// <summary>
        /// Eight totals form a Shp set and a matching Ret set of pre-formatted strings; nothing
        /// here computes them or checks that QtyTotalShp equals the other three Shp values
        /// combined.
        /// </summary>
        public string QtyTotalSerialExTTShp { get; set; }
        public string QtyTotalTTShp { get; set; }
        public string QtyTotalNonSerialsShp { get; set; }
        public string QtyTotalShp { get; set; }
        public string QtyTotalSerialExTTRet { get; set; }
        public string QtyTotalTTRet { get; set; }
        public string QtyTotalNonSerialsRet { get; set; }
        public string QtyTotalRet { get; set; }
         
        public string NextDueDeliveryDate { get; set; }
        
        public string CustName { get; set; }

        /// <summary>
        /// Signatures are held as strings, so any image must be encoded as text before it is stored
        /// here.
        /// </summary>
        public string CustomerSignature { get; set; }
        public string DriverSignature { get; set; }

        public string DriverName { get; set; }

        public string UserId { get; set; }

        public List<TripLifeLine>  LifeLine{ get; set; }

        public string ConsignorName { get; set; }
        public string ConsignorHouseNumber { get; set; }
        public string ConsignorStreet { get; set; }
        public string ConsignorCity { get; set; }
        public string ConsignorRegion { get; set; }
        public string ConsignorPostalCode { get; set; }
        public string ConsignorPhoneNumber { get;  set; }
        /// <summary>
        /// The RE-suffixed fields repeat the company name and address set under separate names, so
        /// both sets can hold different values for the same delivery.
        /// </summary>
        public string CompName2RE { get; set; }
        public string CompNameRE { get; set; }
        public string CompHouseNumberRE { get; set; }
        public string CompStreetRE { get; set; }
        public string CompCityRE { get; set; }
        public string CompRegionRE { get; set; }
        public string CompPostalCodeRE { get; set; }
        public string PrescriptionInformation { get; set; }
        public string CryoBatchNumber { get; set; }
        public string CryoBatchExpiry { get; set; }
        public string SoldToParty { get; set; }
        public string ShipToParty { get; set; }
        public string CustNotAvailable1 { get; set; }
        public string CustNotAvailable2 { get; set; }
    }
    public class TripSuppliedItem
    {
        /// <summary>
        /// Allocates Serials so an item without serial numbers still presents an empty list to
        /// loops over it.
        /// </summary>
        public TripSuppliedItem()
        {
            this.Serials = new List<TripSerial>();
        }

        public string MaterialNo { get; set; }
        public string Quantity { get; set; }
        public string UnitOfMeasure { get; set; }
        public string MaterialDesc { get; set; }
        public string CustomerMatNum { get; set; }
        public string SpecialInstructions { get; set; }
        public string HasComplaints { get; set; }
        public string HasSerial { get; set; }
        public string HasNoSerial { get; set; }
        public string HasBatch { get; set; }
        public string HasBatchQty { get; set; }
        /// <summary>
        /// HasVolume exists only on supplied items; TripReturnedItem has no counterpart.
        /// </summary>
        public string HasVolume { get; set; }
        public string Batch { get; set; }
        public string Expiration { get; set; }
        public List<TripSerial> Serials { get; set; }
    }
    public class TripReturnedItem
    {
        public TripReturnedItem()
        {
            this.Serials = new List<TripSerial>();
        }

        public string MaterialNo { get; set; }
        public string Quantity { get; set; }
        public string UnitOfMeasure { get; set; }
        public string MaterialDesc { get; set; }
        public string CustomerMatNum { get; set; }
        public string SpecialInstructions { get; set; }
        public string HasComplaints { get; set; }
       
        public string HasSerial { get; set; }
        public string HasNoSerial { get; set; }        
        public string HasBatch { get; set; }
        public string HasBatchQty { get; set; }
        public string Batch { get; set; }
        public string Expiration { get; set; }
        
        public List<TripSerial> Serials { get; set; }
    }
    /// <summary>
    /// A checklist entry in which each check has a value property and a matching Text property,
    /// plus one free Comments field.
    /// </summary>
    public class TripLifeLine
    {
        public string SuppliedCylsChecked { get; set; }
        public string SuppliedCylsCheckedText { get; set; }
        public string InstructionsGiven { get; set; }
        public string InstructionsGivenText { get; set; }
        public string CustomerAware { get; set; }
        public string CustomerAwareText { get; set; }
        public string DemonstrateComponents { get; set; }
        public string DemonstrateComponentsText { get; set; }
        public string DemonstrateOperation { get; set; }
        public string DemonstrateOperationText { get; set; }
        public string CylIsLoan { get; set; }
        public string CylIsLoanText { get; set; }
        public string OxigenInfo { get; set; }
        public string OxigenInfoText { get; set; }
        public string HazardOfIgnition { get; set; }
        public string HazardOfIgnitionText { get; set; }
        public string HazardOfOil { get; set; }
        public string HazardOfOilText { get; set; }
        public string SafeStorage { get; set; }
        public string SafeStorageText { get; set; }
        public string NeedForVentilation { get; set; }
        public string NeedForVentilationText { get; set; }
        public string EmergencyPhoneNumber { get; set; }
        public string EmergencyPhoneNumberText { get; set; }
        public string Comments { get; set; }
    }
    /// <summary>
    /// One serial line under a supplied or returned item, with batch, batch quantity, volume and
    /// expiration, all as strings.
    /// </summary>
    public class TripSerial
    {
        public string Serial { get; set; }
        public string Complaint { get; set; }
        public string Batch { get; set; }
        public string BatchQty { get; set; }
        public string VariableVolume { get; set; }
        public string Expiration { get; set; }
    }
}
