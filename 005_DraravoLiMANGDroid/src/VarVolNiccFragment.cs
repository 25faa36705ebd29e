/*
 * A form fragment collects several volume and quantity pairs for one material, lists them, and
 * submits the whole list to its owner through the PacPush controller. Confirming the quantity
 * entry validates the volume against the material number and appends an item. The item then
 * appears in a rebuilt list view, and the running total is refreshed. Row taps and editor actions
 * edit a quantity in place, using oldQty to find the matching item. Row deletes remove one
 * matching item.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draravo.LiMA_NG.Droid.Common;
using static Android.Views.View;
using Xamarin.Essentials;
using Draravo.LiMA_NG.Integration;
using static Draravo.LiMA_NG.TripDeliveryController;

namespace Draravo.LiMA_NG.Droid
{
    public class VarVolNiccFragment : LNGFragment
    {
        private View view;
        private EditText inputVarVol;
        private EditText inputQuanity;
        Android.App.Activity _context;
        /// <summary>
        /// This list is the one submitted. Between a delete and the next add, it and the adapter's
        /// list are different objects.
        /// </summary>
        private List<VarVolNiccItem> varVolList;
        private VarVolListAdapter adapter;
        /// <summary>
        /// The variable-volume entry is checked against the material number before any item is
        /// added.
        /// </summary>
        private VarVolController valController = new VarVolController();
        RecyclerView listbatchtype;
        /// <summary>
        /// Holds the quantity of the last tapped row. The editor-action handler uses it both to
        /// find the item being edited and as the value restored when the new entry is empty or not
        /// positive. It starts at 0, so an edit without a prior tap matches only items of quantity
        /// 0.
        /// </summary>
        private float oldQty = 0;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.varvol_form_nicc, container, false);
            _context = Activity;

            // Obtain references to UI elements
            ImageButton btnClose = view.FindViewById<ImageButton>(Resource.Id.btnClose);
            view.FindViewById<ImageButton>(Resource.Id.btnRemoveList);
            Button btnSubmit = view.FindViewById<Button>(Resource.Id.btnSubmit);
            inputVarVol = view.FindViewById<EditText>(Resource.Id.etVarVol);
            inputQuanity = view.FindViewById<EditText>(Resource.Id.etQuantity);

            // Submit sends the current list as it stands, and it may be empty if nothing was
            // added.
            btnSubmit.Click += async delegate (object s, EventArgs e)
            {
                await owner.ProcessFragmentResult((int)LNGController.ControllerIDConstants.PacPushController, (int)PacPushController.ActionResultCode.VarVolSubmitted, varVolList);
            };

            btnClose.Click += async delegate (object s, EventArgs e)
            {
                await owner.ProcessFragmentResult((int)LNGController.ControllerIDConstants.PacPushController, (int)PacPushController.ActionResultCode.VarVolClosed, null);
            };

            inputQuanity.EditorAction += InputQuanity_EditorAction;
            // The list is created before any click can fire, so the submit handler never sees it
            // unset.
            varVolList = new List<VarVolNiccItem>();
            SetDataToControls();
            return view;
        }

        /// <summary>
        /// The owner is required because submit and close both report through it.
        /// </summary>
        internal static VarVolNiccFragment Create(IFragmentOwner o)
        {
            return new VarVolNiccFragment { owner = o };

        }

        /// <summary>
        /// Runs in order: hide the keyboard, validate the volume, check the quantity for emptiness,
        /// then add the item. An error at any step shows a popup and adds nothing.
        /// </summary>
        private void InputQuanity_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            try
            {
                InputMethodManager imm = (InputMethodManager)_context.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(inputVarVol.WindowToken, 0);
                // Failed is tested first, so a result holding both keys counts as a failure. A
                // result with neither key does nothing.
                Dictionary<CommonBase.ValidationType, string> result = valController.IsValidInput(inputVarVol.Text, Arguments.GetString("material_number"));
                if (result.ContainsKey(CommonBase.ValidationType.Failed))
                {
                    ShowErrorMessage(result[CommonBase.ValidationType.Failed]);
                }
                else if (result.ContainsKey(CommonBase.ValidationType.Successful))
                {
                    // Only emptiness is checked here. A non-numeric quantity makes
                    // ProcessVarVolumeData throw, and that exception is logged and thrown again
                    // from this handler.
                    if (string.IsNullOrEmpty(inputQuanity.Text))
                    {
                        ShowErrorMessage(GetString(Resource.String.emptyQuantity));
                    }
                    else
                    {
                        inputVarVol.ClearFocus();
                        ProcessVarVolumeData();
                    }
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                throw ex;
            }
        }

        /// <summary>
        /// Reads four string arguments, so Arguments must be set before the view is created. A
        /// missing key gives null and shows an empty text.
        /// </summary>
        private void SetDataToControls()
        {
            string materialNumber = Arguments.GetString("material_number");
            string materialDescription = Arguments.GetString("materialDesciption");
            string materialQuantity = Arguments.GetString("materialQuantity");
            string uom = Arguments.GetString("UOM");

            view.FindViewById<TextView>(Resource.Id.txtMaterial).SetText(materialNumber, TextView.BufferType.Normal);
            view.FindViewById<TextView>(Resource.Id.txtMaterialDesc).SetText(materialDescription, TextView.BufferType.Normal);
            view.FindViewById<TextView>(Resource.Id.txtQuantity).SetText(materialQuantity, TextView.BufferType.Normal);
            view.FindViewById<TextView>(Resource.Id.txtUOM).SetText(uom, TextView.BufferType.Normal);
        }

        private void ShowErrorMessage(string errorMsg)
        {
            ShowPopupOk(errorMsg, null);
        }

        private void ProcessVarVolumeData()
        {
            try
            {
                VarVolNiccItem volItem = new VarVolNiccItem();
                // Both values are parsed in the current culture. Volume 2.5 with quantity 4 adds
                // the item (2.5, 4), even when an equal item already exists.
                volItem.varVolume = Convert.ToSingle(inputVarVol.Text.ToString());
                volItem.quantity = Convert.ToSingle(inputQuanity.Text.ToString());
                varVolList.Add(volItem);
                // The list view is rebuilt after every add, which also puts the adapter back on
                // the same list object as varVolList after a delete.
                SetAdapterView();
                ResetEditFields();
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                throw ex;
            }
        }

        private void SetAdapterView()
        {
            listbatchtype = view.FindViewById<RecyclerView>(Resource.Id.list_varvol_icc);
            listbatchtype.SetLayoutManager(new LinearLayoutManager(_context));
            // Every rebuild creates a new adapter and subscribes the three handlers to it.
            // Handlers on earlier adapters stop firing once those adapters are replaced.
            adapter = new VarVolListAdapter(_context, varVolList);
            listbatchtype.SetAdapter(adapter);
            adapter.deleteListner += Adapter_deleteListner;
            adapter.oneditorAction += Adapter_batchEditorListner;
            adapter.onEditorClickListner += Adapter_onClick;
        }

        private void ResetEditFields()
        {
            // The total is the sum of all quantities. Items with quantities 4 and 3 show 7.
            float total = Convert.ToSingle(varVolList.Sum(item => item.quantity));
            view.FindViewById<TextView>(Resource.Id.txtTotalQuanity).SetText(total.ToString(), TextView.BufferType.Normal);
            inputVarVol.SetText(string.Empty, TextView.BufferType.Normal);
            inputQuanity.SetText(string.Empty, TextView.BufferType.Normal);
            inputVarVol.Hint = "Enter";
            inputQuanity.Hint = "000";
            InputMethodManager imm = (InputMethodManager)_context.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(inputQuanity.WindowToken, 0);
            inputQuanity.ClearFocus();

        }

        /// <summary>
        /// Makes the tapped quantity editable and saves its current value in oldQty before any
        /// change, so the later editor action can find the item by its old value.
        /// </summary>
        private void Adapter_onClick(object sender, VarVolListAdapter.VarVolAdapterArguments e)
        {
            EditText tvQuantity = e.View.FindViewById<EditText>(Resource.Id.txtQuantityVarvol);
            tvQuantity.FocusableInTouchMode = true;
            tvQuantity.RequestFocusFromTouch();
            oldQty = Convert.ToSingle(tvQuantity.Text);
            LNGUIManager.Instance.ShowSoftKeyboard(tvQuantity);
            tvQuantity.SetSelection(tvQuantity.Text.Length); // Setting Cursor position in last. 
        }

        /// <summary>
        /// Example: a row shows 2.5 with quantity 4. Tapping sets oldQty to 4. Typing 6 and
        /// confirming finds the first item equal to (2.5, 4) and sets it and oldQty to 6. Typing 0
        /// or leaving the field blank puts 4 back in the field, so the item keeps 4.
        /// </summary>
        private void Adapter_batchEditorListner(object sender, VarVolListAdapter.VarVolAdapterArguments e)
        {
            var selectedWeight = e.View.FindViewById<TextView>(Resource.Id.txtWeightVarvol);
            float batchID = Convert.ToSingle(selectedWeight.Text);
            string value = Convert.ToString(e.View.FindViewById<EditText>(Resource.Id.txtQuantityVarvol).Text);
            var tvBatchQty = e.View.FindViewById<EditText>(Resource.Id.txtQuantityVarvol);
            if (String.IsNullOrEmpty(value) || Convert.ToSingle(tvBatchQty.Text) <= 0)
            {
                tvBatchQty.Text = Convert.ToString(oldQty);
            }
            VarVolNiccItem volItem = new VarVolNiccItem() { };

            // Items are matched by value, not position, so among equal rows the first equal item
            // is the one changed.
            volItem = varVolList.Where(s => s.varVolume == batchID && s.quantity == Convert.ToSingle(oldQty)).FirstOrDefault();
            // Updates both the item and oldQty. If no item matched, nothing is updated.
            if (volItem != null)
            {
                oldQty = volItem.quantity = Convert.ToSingle(e.View.FindViewById<EditText>(Resource.Id.txtQuantityVarvol).Text.Trim());
            }

            UpdateQuantiyInView(e);
        }

        /// <summary>
        /// Recomputes the total from varVolList, hides the keyboard opened for the row, and redraws
        /// all rows from the adapter's list.
        /// </summary>
        private void UpdateQuantiyInView(VarVolListAdapter.VarVolAdapterArguments e)
        {
            TextView total = view.FindViewById<TextView>(Resource.Id.txtTotalQuanity);

            if (varVolList.Count > 0)
            {
                total.SetText(Convert.ToString(varVolList.Sum(item => item.quantity)), TextView.BufferType.Normal);
            }
            else
            {
                
                // An empty list shows 0 rather than the result of an empty sum.
                total.Text = "0";

            }
            InputMethodManager imm = (InputMethodManager)_context.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(e.View.FindViewById<EditText>(Resource.Id.txtQuantityVarvol).WindowToken, 0);
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Removes one item equal in both volume and quantity to the tapped row, so duplicate
        /// rows are removed from varVolList one at a time.
        /// </summary>
        private void Adapter_deleteListner(object sender, VarVolListAdapter.VarVolAdapterArguments e)
        {
            // An empty list means no rows, so there is nothing to delete.
            if (varVolList.Count > 0)
            {
                VarVolNiccItem volItem = new VarVolNiccItem() { };
                var selectedWeight = e.View.FindViewById<TextView>(Resource.Id.txtWeightVarvol);
                float batchID = Convert.ToSingle(selectedWeight.Text.ToString());
                // The row's shown volume and quantity are parsed back to match items by value, as
                // in the edit handler.
                float volQuantity = Convert.ToSingle(e.View.FindViewById<EditText>(Resource.Id.txtQuantityVarvol).Text.ToString());
                // A new list is built, so the adapter still holds the old list, and
                // RemoveItem below then removes that row by position.
                VarVolNiccItem removedItem = varVolList.FirstOrDefault(a => a.varVolume == batchID && a.quantity == volQuantity);
                // Filtering by reference drops exactly one instance. When nothing matches,
                // removedItem is null and no item is equal to it by reference, so the list keeps
                // every item.
                varVolList = varVolList.Where(a => !ReferenceEquals(a, removedItem)).ToList();

                // The total here comes from the new list. The adapter's list still holds the
                // deleted row until RemoveItem below.
                UpdateQuantiyInView(e);
                listbatchtype.RemoveView(e.View);
                adapter.RemoveItem(e.Position);
                // NotifyItemRemoved lets the RecyclerView drop the single row at that position
                // instead of redrawing every row.
                adapter.NotifyItemRemoved(e.Position);
            }
        }
    }
}
