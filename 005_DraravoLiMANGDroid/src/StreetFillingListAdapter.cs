/*
 * Binds a list of street-filling lines to list view rows, each showing position, tank, material
 * and an editable quantity. Tapping a row's quantity field opens the soft keyboard. An editor
 * action passes the field and its item to ProcessingActivity.UpdateQuantity, hides the keyboard
 * and redraws the list.
 */
using Android.App;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Data for one row; Quantity is held as text, the same way it appears in the edit field.
    /// </summary>
    public class StreetFillingLineItems
    {
        public int Id { get; set; }
        public string TankId { get; set; }
        public string Material { get; set; }
        public int MaterialId { get; set; }
        public string Quantity { get; set; }
    }

    public class StreetFillingListAdapter : BaseAdapter<StreetFillingLineItems>
    {
        private Activity context;
        /// <summary>
        /// Holds the caller's list by reference, so later changes to that list show after the next
        /// NotifyDataSetChanged.
        /// </summary>
        internal List<StreetFillingLineItems> lstLineItems;

        public StreetFillingListAdapter(Activity context, List<StreetFillingLineItems> listItem)
        {
            this.context = context;
            lstLineItems = listItem;
        }

        public override StreetFillingLineItems this[int position]
        {
            get { return lstLineItems[position]; }
        }

        public override int Count
        {
            get { return lstLineItems.Count; }
        }

        public override long GetItemId(int position)
        {

            // The row id is the position, so ids follow list order rather than the item's Id.
            return position;
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            EditText txtQuantity;
            StreetFillingLineItems item;
            Android.Views.View view = null;
            try
            {
                item = lstLineItems[position];

                // A new row is inflated on every call and convertView is ignored, so each call
                // attaches fresh handlers to its own field.
                view = context.LayoutInflater.Inflate(Resource.Layout.street_filling_list_item, parent, false);
                TextView txtId = view.FindViewById(Resource.Id.StreetFilling_Lbl_Position) as TextView;
                TextView txtTankId = view.FindViewById(Resource.Id.StreetFilling_Lbl_TankId) as TextView;
                TextView txtMaterial = view.FindViewById(Resource.Id.StreetFilling_Lbl_Material) as TextView;
                txtQuantity = view.FindViewById(Resource.Id.StreetFilling_Txt_Quantity) as EditText;

                txtId.Text = item.Id.ToString();
                txtTankId.Text = item.TankId;
                txtMaterial.Text = item.Material;
                // If Quantity is null this throws. The catch logs it and the row is returned with
                // the earlier labels filled but no quantity or handlers.
                txtQuantity.Text = item.Quantity.ToString();

                txtQuantity.Enabled = true;
                txtQuantity.Click += delegate
                {
                    // Touch focus is enabled only once the field is tapped, and the caret is then
                    // moved to the end of the text.
                    txtQuantity.FocusableInTouchMode = true;
                    txtQuantity.RequestFocusFromTouch();
                    LNGUIManager.Instance.ShowSoftKeyboard(txtQuantity, true);
                    txtQuantity.SetSelection(txtQuantity.Text.Length);
                };

                txtQuantity.EditorAction += delegate
                {
                    // Any editor action commits the value. NotifyDataSetChanged then rebuilds the
                    // rows so the updated quantity is shown.
                    ProcessingActivity.UpdateQuantity(txtQuantity, item);
                    var inputManager = (Android.Views.InputMethods.InputMethodManager)context.GetSystemService(Android.Content.Context.InputMethodService);
                    inputManager.HideSoftInputFromWindow
                    (txtQuantity.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                    NotifyDataSetChanged();
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

            return view;
        }
    }
}
