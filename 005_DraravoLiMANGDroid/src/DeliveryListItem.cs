/*
 * Groups delivery items that share one material number, one is_empty value and one reason code
 * into a single list row. It exposes the product details and the summed quantity for that row. One
 * factory checks a list of items and fetches the product for their common material number; the
 * other fetches a product and stores a quantity with no items. NoData and DataError return
 * placeholder rows with no product. Equality compares material numbers and, in some cases, reason
 * codes.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG.Droid
{
    public class DeliveryListItem : Java.Lang.Object
    {
        /// <summary>
        /// Marks placeholder rows. Only the NoData and DataError properties set a value other than
        /// Normal.
        /// </summary>
        private enum State
        {
            NoData,
            DataError,
            Normal
        }

        private State internalInstanceData = State.Normal;
        public bool IsNoData { get { return internalInstanceData == State.NoData; } }
        public bool IsDataError { get { return internalInstanceData == State.DataError; } }

        public static DeliveryListItem NoData
        {
            // Each read creates a new instance with no Product, so test placeholders through
            // IsNoData or IsDataError.
            get { return new DeliveryListItem() { internalInstanceData = State.NoData }; }
        }

        public static DeliveryListItem DataError
        {
            get { return new DeliveryListItem() { internalInstanceData = State.DataError }; }
        }

        public DeliveryListItem()
        {
            DeliveryItems = new List<DeliveryItemActual>();
            Selected = false;
        }

        /// <summary>
        /// Throws InvalidOperationException at the first item that differs from the earlier ones in
        /// material number, is_empty or reason code. The caller's list becomes DeliveryItems as is,
        /// so later AddItem and Remove calls change that same list. An empty material number counts
        /// as not yet seen: for numbers "", "A", "A" the check passes with "A".
        /// </summary>
        public static async Task<DeliveryListItem> Create(List<DeliveryItemActual> items)
        {
            // Check first whether all given items refer to the same material
            string firstMatNumber = string.Empty;
            bool? isFirstFull = null;
            int? firstReasonCode = null;
            foreach (DeliveryItemActual item in items)
            {
                if (string.IsNullOrEmpty(firstMatNumber))
                {
                    firstMatNumber = item.material_number;
                }
                else if (firstMatNumber != item.material_number)
                {
                    throw new System.InvalidOperationException("Delivery list item may contain delivery items of one material number only!");
                }

                // Verify that all items share the same full/empty state
                if (!isFirstFull.HasValue)
                {
                    // Records whether the first item has is_empty equal to 1, and every later item
                    // must match it.
                    isFirstFull = item.is_empty == 1;
                }
                else if (isFirstFull != (item.is_empty == 1))
                {
                    throw new System.InvalidOperationException("Delivery list item cannot contain delivery items with mixed full/empty state!");
                }

                if (!firstReasonCode.HasValue)
                {
                    firstReasonCode = item.reason_code_id;
                }
                else if (firstReasonCode != item.reason_code_id)
                {
                    throw new System.InvalidOperationException("Delivery list item cannot contain delivery items with mixed reason codes!");
                }
            }

            return new DeliveryListItem()
            {
                Product = await Product.GetProductByNumber(firstMatNumber),
                DeliveryItems = items
            };
        }

        /// <summary>
        /// Builds a row without delivery items; the quantity argument is stored, so Quantity
        /// reports it until items are added.
        /// </summary>
        public static async Task<DeliveryListItem> Create(string materialNumber, int quantity = 1)
        {
            return new DeliveryListItem 
            {
                Product = await Product.GetProductByNumber(materialNumber),
                Quantity = quantity
            };
        }

        /// <summary>
        /// Maps the product's material type codes to groups: "01", "03" and "05" give 1, "02" gives
        /// 2, and any other code gives 0.
        /// </summary>
        public int MaterialType
        {
            get
            {
                if (Product.MaterialType == "01" || Product.MaterialType == "03" || Product.MaterialType == "05")
                    return 1;
                else if (Product.MaterialType == "02")
                    return 2;
                return 0;
            }
        }

        public Boolean Selected
        {
            get;
            set;
        }

        /// <summary>
        /// Returns true as soon as one item has a batch number, a vendor batch or a variable volume
        /// above zero. It returns false when there are no items.
        /// </summary>
        public Boolean HasBatchOrVarVol
        {
            get
            {
                foreach (DeliveryItemActual item in DeliveryItems)
                {
                    if (string.IsNullOrEmpty(item.batch_number)
                     && string.IsNullOrEmpty(item.vendor_batch)
                     && (!item.variable_volume.HasValue || item.variable_volume.Value <= 0))
                    {
                        continue;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// -1 means no reason code. The getter returns the first item's code that is not -1, and -1
        /// when no item has one or the list is empty.
        /// </summary>
        public int ReasonCode
        {
            get
            {
                foreach (DeliveryItemActual item in DeliveryItems)
                {
                    if (item.reason_code_id != -1)
                    {
                        return item.reason_code_id;
                    }
                }
                return -1;
            }
        }

        double quantity;
        /// <summary>
        /// With items, the result is the sum of quantity_actual parsed with invariant culture. For
        /// example, "2.5" and "1" give 3.5 on any device locale, and text that is not a number
        /// throws. The setter only matters while there are no items.
        /// </summary>
        public double Quantity
        {
            get {
                if (DeliveryItems.Count == 0)
                {
                    return quantity;
                }

                double cumulativeQuantity = 0;
                foreach (DeliveryItemActual item in DeliveryItems)
                {
                    cumulativeQuantity += double.Parse(item.quantity_actual, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
                return cumulativeQuantity;
            }
            set {
                quantity = value;
            }
        }

        public List<DeliveryItemActual> DeliveryItems
        {
            get;
            private set;
        }

        public String MaterialNumber
        {
            get { return Product.Code; }
        }

        public String MaterialDescription
        {
            get { return Product.Description; }
        }

        public Boolean IsUnknownMaterial
        {
            get { return Product.IsUnknownMaterial; }
        }

        public Boolean IsEmpty
        {
            // Reads only the first item, so a row with no items throws here.
            get { return DeliveryItems[0].is_empty == 1; }
        }

        public string UOM
        {
            get { return Product.UOM; }
        }

        public Product Product
        {
            get;
            private set;
        }

        public void AddItem(DeliveryItemActual item)
        {
            // New items go to the front, so the first-item checks in IsEmpty and ReasonCode see
            // the newest item.
            DeliveryItems.Insert(0, item);
        }

        public void RemoveDeliveryItem(DeliveryItemActual item)
        {
            DeliveryItems.Remove(item);
        }

        public void RemoveDeliveryItemByBarcode(string barcode)
        {
            // Removes only the first item with a matching barcode. With no match, the list is left
            // unchanged.
            DeliveryItemActual itemToRemove = DeliveryItems.Find(a => { return a.barcode == barcode; });
            if (itemToRemove != null)
            {
                DeliveryItems.Remove(itemToRemove);
            }
        }

        /// <summary>
        /// Rows are equal when their material numbers match. Reason codes must also match, unless
        /// this row's product is ICC or one of this row's items carries a barcode.
        /// </summary>
        public override bool Equals(Java.Lang.Object obj)
        {
            DeliveryListItem rhs = obj as DeliveryListItem;
            bool ret;
            if (rhs != null)
            {
                ret = MaterialNumber.Equals(rhs.MaterialNumber);

                if (!this.Product.IsICC && !this.HasICCBarcodes())
                {
                    ret &= this.ReasonCode == rhs.ReasonCode;
                }
            }
            else
            {
                ret = false;
            }

            return ret;
        }

        private bool HasICCBarcodes()
        {
            // Returns true if any item has a non-empty barcode.
            if (DeliveryItems != null)
            {
                foreach (DeliveryItemActual i in DeliveryItems)
                {
                    if (!string.IsNullOrEmpty(i.barcode))
                        return true;
                }
            }
            return false;
        }
    }
}
