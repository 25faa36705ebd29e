/*
 * Plain data holders passed between the direct-delivery controller and its screens: paired context
 * and result-container classes for the reference-number, quantity and main screens, plus a
 * delivery-item holder and a view-deliveries holder. Only two of them hold logic.
 * EnterRefNumContext falls back to a configured default delivery number when none has been set.
 * DirectDeliveryMainContext reads its delivery and reference numbers through the Delivery it
 * holds.
 */
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business.Delivery;
using Draravo.LiMA_NG.Business.Utilities;
using Delivery = Draravo.LiMA_NG.Business.Delivery.Delivery;


namespace Draravo.LiMA_NG.Controllers.DirectDelivery
{
    public class EnterRefNumContext
    {
        public string ReferenceNumber;

        private string deliveryNumber = string.Empty;

        /// <summary>
        /// The default is read once per instance from the DeliverCylinder\DefaultDeliverNbr
        /// configuration key, falling back to an empty string.
        /// </summary>
        private string defaultDeliveryNumber = ConfigurationManager.Instance.GetKeyAsStringOrDefault(
            string.Join("\\", new string[]{"DeliverCylinder", "DefaultDeliverNbr"}), string.Empty);

        public string DeliveryNumber
        {
            get { 
                // Null and empty both count as unset. For example, setting "" and then reading
                // gives back the configured default, not "".
                if (string.IsNullOrEmpty(deliveryNumber)){                    
                    return defaultDeliveryNumber;                    
                }
                else{
                    return deliveryNumber;
                }
            }
            set { deliveryNumber = value; }
        }

        public bool IsRefNumberNumeric;

        public BackendType BackendType;

        public bool RefNumVisible;

        public bool DeliveryNumVisible;
    }

    public class EnterRefNumResultContainer
    {
        public string ReferenceNumber;

        public string DeliveryNumber;
    }

    public class EnterQuantityContext
    {
        public bool AskSupplyQuantity;
        public bool AskReturnQuantity;

        public double SupplyQuantity;
        public double ReturnQuantity;
    }

    public class EnterQuantityResultContainer
    {
        public double SupplyQuantity;
        public double ReturnQuantity;
       
    }

    public class DeliveryItemContainer
    {
        public string ICCSerialNumber;
        public string MaterialNumber;
        public int Quantity;
    }

    public class DirectDeliveryMainContext
    {
        public Delivery Delivery;
        /// <summary>
        /// DeliveryNumber and ReferenceNumber have no storage of their own; they read Delivery,
        /// which has to be assigned before either is read.
        /// </summary>
        public string DeliveryNumber
		{
            get { return Delivery.DeliveryNumber; }            
		}
        public string ReferenceNumber
		{
            get { return Delivery.ReferenceNumber; }
		}
        public string enteredProduct = string.Empty;
        public DirectDeliveryController.ScreenTabs ActiveScreenTab;
        public List<ReasonCodeModel> ReasonCodes;
        /// <summary>
        /// Starts at -1 rather than 0.
        /// </summary>
        public int selectedComplaintReasonCodeId = -1;
        public bool EmptyIndicator;
        public ParsedLayout DeliveryReceipt;
        public bool IsSignatureCapturingEnabled;

        public SmartBarcode smartBarcode;

        public double enteredQuantity;

        public bool isPaperLessDelivery;
        public IEnumerable<DeliveryItemActual> selectedItems;
    }

    public class ViewDeliveriesContext
    {
        public IEnumerable<Model.Delivery> SelectedDeliveries;
        
    }

    public class DirectDeliveryMainResultContainer
    {
        /// <summary>
        /// The signor name and signature are fixed at construction because the setters are private;
        /// the signature is kept as an untyped object.
        /// </summary>
        public DirectDeliveryMainResultContainer(string sn, object s)
        {
            SignorName = sn;
            Signature = s;
        }
        public string SignorName { get; private set; }
        public object Signature { get; private set; }
    
    }

}
