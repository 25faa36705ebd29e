/*
 * Binds BatchManagementNICCItems entries to list rows that show each batch number with its
 * quantity, or with its serial when one is set. Every row is inflated anew and gets its own
 * delete, tap and editor handlers. These handlers write changes into the fragment's static
 * batchItemsList, then ask the fragment to recalculate before the list redraws. After a delete,
 * the adapter's list and the fragment's list are separate List objects holding the same item
 * objects, so an edit to an item shows in both, while each list is filtered on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    internal class BatchManagementAdapter : BaseAdapter<BatchManagementNICCItems>
    {
        private Activity context;
        List<BatchManagementNICCItems> ListBatchItems;
        /// <summary>
        /// Batch numbers of bound rows. Each binding adds one, so a number can be listed more than
        /// once, and each delete removes one occurrence.
        /// </summary>
        List<string> SelectionListNICC = new List<string>();
        /// <summary>
        /// Keeps the given list itself rather than a copy, until the first delete replaces it with
        /// a filtered list.
        /// </summary>
        public BatchManagementAdapter(Activity context, List<BatchManagementNICCItems> lstNICCItems, int niccTotalCount)
        {
            this.context = context;
            this.ListBatchItems = lstNICCItems;
        }
        public override BatchManagementNICCItems this[int position]
        {
            get { return ListBatchItems[position]; }
        }
        public override int Count
        {
            get { return ListBatchItems.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Inflates a new row on every call instead of reusing convertView, so the handlers added
        /// below are attached once per row view and never pile up on a reused one. An exception
        /// plays the error rumble, is logged, and returns whatever view had been reached.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                view = convertView;
                Android.Graphics.Typeface arialFont = Android.Graphics.Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/LINDEDAXOMED.TTF");
                view = context.LayoutInflater.Inflate(Resource.Layout.BatchManagementNICCItem, parent, false);

                TextView tvBatchNumber = view.FindViewById<TextView>(Resource.Id.tvBatchNumber);
                EditText tvBatchQty = view.FindViewById<EditText>(Resource.Id.tvBatchQty);
                ImageButton ibtnDelete = view.FindViewById<ImageButton>(Resource.Id.ibDelete);
                LinearLayout llay = view.FindViewById<LinearLayout>(Resource.Id.llBatchItem);

                // With no items, the row layout is hidden.
                if (ListBatchItems.Count == 0)
                {
                    llay.Visibility = ViewStates.Gone;
                }
                else
                {
                    // The handlers below capture this batchItem, so they act on the item bound at
                    // this moment.
                    BatchManagementNICCItems batchItem = this[position];
                    tvBatchNumber.SetText(batchItem.Batch_Number, TextView.BufferType.Normal);
                    tvBatchQty.Enabled = true;
                    if (String.IsNullOrEmpty(batchItem.Serial))
                    {
                        tvBatchQty.SetText(batchItem.Qty.ToString(), TextView.BufferType.Normal);
                    }
                    else
                    {
                        tvBatchQty.SetText(batchItem.Serial.ToString(), TextView.BufferType.Normal);
                    } 
                    SelectionListNICC.Add(batchItem.Batch_Number);

                    ibtnDelete.Click += (a, b) =>
                    {
                        // Proceeds only while some batch number is recorded.
                        if (SelectionListNICC.Count > 0)
                        {
                            SelectionListNICC.Remove(batchItem.Batch_Number);
                            BatchManagementNICCItems item = new BatchManagementNICCItems();
                            item.Batch_Number = batchItem.Batch_Number;
                            item.Qty = batchItem.Qty;
                            item.Serial = batchItem.Serial;
                            // Removes every entry whose batch number, quantity and serial all
                            // match the tapped one, so duplicate lines go together.
                            ListBatchItems = ListBatchItems.Except(ListBatchItems.Where(c => c.Batch_Number == item.Batch_Number && c.Qty == item.Qty && c.Serial == item.Serial).ToList()).ToList();
                            // Filters the already reduced list again, so the fragment gets the
                            // same entries in a List of its own.
                            BatchManagementNICCFragment.batchItemsList = ListBatchItems.Except(ListBatchItems.Where(d => d.Batch_Number == item.Batch_Number
                                                                && d.Qty == item.Qty && d.Serial == item.Serial).ToList()).ToList();
                            BatchManagementNICCFragment.UpdateBatchQuantity();
                            NotifyDataSetChanged();
                        }
                    };

                    tvBatchQty.Click += (a, b) =>
                    {
                        // Focus is enabled only when the field is tapped. On a LiMA5 backend the
                        // keyboard also opens and the cursor moves to the end of the text.
                        tvBatchQty.FocusableInTouchMode = true;
                        tvBatchQty.RequestFocusFromTouch();
                        if (ConfigurationController.ConfiguredBackendType.IsLiMA5)
                        {
                            LNGUIManager.Instance.ShowSoftKeyboard(tvBatchQty, true, false);
                            tvBatchQty.SetSelection(tvBatchQty.Text.Length);
                        }

                    };
                    // On the keyboard action, the entry is checked and stored first, then the
                    // fragment recalculates, the keyboard is hidden and the rows redraw from the
                    // updated items.
                    tvBatchQty.EditorAction += (a, b) =>
                    {
                        UpdateBatchQuantity(tvBatchQty, batchItem);
                        BatchManagementNICCFragment.UpdateBatchQuantity();
                        InputMethodManager imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                        imm.HideSoftInputFromWindow(tvBatchQty.WindowToken, 0);
                        NotifyDataSetChanged();
                    };
                }




            }
            catch (Exception ex)
            {
                CommonBase.playRumble(CommonBase.Sound.e_Error);
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
        }

        /// <summary>
        /// The old value is the serial when one is set, otherwise the quantity. An empty entry or one
        /// of zeros only restores the old value. Longer quantities lose their leading zeros; for
        /// example, "007" becomes "7". A serial keeps its leading zeros.
        /// </summary>
        private void UpdateBatchQuantity(EditText tvBatchQty, BatchManagementNICCItems batchItem)
        {
            // Read before any change, so it also serves as the lookup key below.
            string oldQty = string.IsNullOrEmpty(batchItem.Serial) ? batchItem.Qty.ToString() : batchItem.Serial.ToString();

            string newval = tvBatchQty.Text;

            if (newval.TrimStart('0').Length == 0)
            {
                tvBatchQty.Text = oldQty;
            }
            else if (newval.Length > 1 && string.IsNullOrEmpty(batchItem.Serial))
            {
                tvBatchQty.Text = newval.TrimStart('0');
            }

            // The branch depends on whether the item has a serial, not on what was typed.
            if (string.IsNullOrEmpty(batchItem.Serial))
            {
                // The entry is found by batch number and the old quantity; the rows are the
                // fragment's own entries, so it is there. Text that is no whole number keeps the
                // old quantity.
                int newQty;
                BatchManagementNICCFragment.batchItemsList.FirstOrDefault(s => s.Batch_Number == batchItem.Batch_Number && s.Qty == Convert.ToInt32(oldQty)).Qty = int.TryParse(tvBatchQty.Text.Trim(), out newQty) ? newQty : Convert.ToInt32(oldQty);
            }
            else
            {
                // Matched on batch number and old serial. The trimmed text is stored without
                // parsing, so "0042" stays "0042".
                BatchManagementNICCFragment.batchItemsList.FirstOrDefault(s => s.Batch_Number == batchItem.Batch_Number && s.Serial == oldQty).Serial = tvBatchQty.Text.Trim();
            }
        }
    }
}
