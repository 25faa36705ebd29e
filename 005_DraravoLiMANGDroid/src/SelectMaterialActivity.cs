/*
 * Shows a dialog listing the distinct planned materials of a delivery, lets the user pick one,
 * then validates the choice and hands it back to the hosting activity. The "isSingleDelivery"
 * argument decides whether the host is cast to SingleDeliveryProcessing or TripDeliveryProcessing.
 * That cast also decides where planned items are loaded from, where validation runs and where the
 * picked material is added. LoadMaterials fills the list asynchronously after the view is
 * returned. A row click stores the material number, and OK validates it, showing the error message
 * if it is refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Dialog in which the driver picks, from the planned cylinders of the delivery, the material
    /// of a barcode whose material could not be determined. It serves the single delivery
    /// ("isSingleDelivery" true) and the trip delivery processing screens; the barcode waiting
    /// there is then added to the material picked. The bundle gives "deliveryNumber", "IsReturn"
    /// and, for liquid dewars only, "MaterialType" "l".
    /// </summary>
    public class SelectMaterialActivity : LNGFragment
    {
        /// <summary>
        /// Holds the filtered, de-duplicated planned items in the order shown; list positions index
        /// straight into it.
        /// </summary>
        private List<DeliveryItemPlanned> materials = new List<DeliveryItemPlanned>();
        /// <summary>
        /// Stays null until a row is clicked; Submit passes it to validation as it is.
        /// </summary>
        private string selectedMaterial;
        private TextView tvError;

        public static SelectMaterialActivity NewInstance(Bundle bundle, IFragmentOwner fragmentOwner)
        {
            return new SelectMaterialActivity { Arguments = bundle, owner = fragmentOwner };
        }

        /// <summary>
        /// Missing arguments count as a trip delivery.
        /// </summary>
        private bool IsSingleDelivery => Arguments?.GetBoolean("isSingleDelivery") ?? false;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.select_material, container, false);
            try
            {
                var list = view.FindViewById<ListView>(Resource.Id.lvSelectMaterial);
                tvError = view.FindViewById<TextView>(Resource.Id.tvSelectMaterialError);
                list.ItemClick += (s, e) =>
                {
                    // The clicked position indexes materials directly, which works because the
                    // adapter rows are built from materials in the same order.
                    selectedMaterial = materials[e.Position].material_number;
                    tvError.Visibility = ViewStates.Gone;
                    for (int row = 0; row < list.ChildCount; row++)
                    {
                        list.GetChildAt(row).SetBackgroundColor(row == e.Position ? CommonBase.ColorCodes.BackgroundSelected : CommonBase.ColorCodes.BackgroundUnSelected);
                    }
                };
                view.FindViewById<Button>(Resource.Id.btnSelectMaterialOk).Click += (s, e) => Submit();
                view.FindViewById<Button>(Resource.Id.btnSelectMaterialCancel).Click += (s, e) => Finish();
                LoadMaterials(list);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
        }

        private async void LoadMaterials(ListView list)
        {
            bool isReturn = Arguments?.GetBoolean("IsReturn") ?? false;
            string deliveryNumber = Arguments?.GetString("deliveryNumber");
            // A "MaterialType" of "l" narrows the list to dewars; without it, items of type "i"
            // and "l" are both kept.
            bool dewarsOnly = Arguments?.GetString("MaterialType") == "l";
            // The single delivery host is called with an extra third argument true, which the trip
            // host's call does not take.
            var planned = IsSingleDelivery
                ? await ((SingleDeliveryProcessing)Activity).GetDeliveryItemPlanned(isReturn, deliveryNumber, true)
                : await ((TripDeliveryProcessing)Activity).GetDeliveryItemPlanned(isReturn, deliveryNumber);
            // Items are filtered by type, then grouped by material number, keeping the first item
            // of each. Two planned lines of material 100 therefore show as one row. A null planned
            // list gives an empty dialog.
            materials = (planned ?? new List<DeliveryItemPlanned>())
                .Where(item => dewarsOnly ? item.material_type == "l" : item.material_type == "i" || item.material_type == "l")
                .GroupBy(item => item.material_number).Select(group => group.First()).ToList();
            // Each row reads "number - description", built from the same materials list the click
            // handler indexes.
            list.Adapter = new ArrayAdapter<string>(Activity, Resource.Layout.dialog_list_row,
                materials.Select(item => item.material_number + " - " + item.material_description).ToList());
        }

        private void Submit()
        {
            var result = IsSingleDelivery
                ? ((SingleDeliveryProcessing)Activity).ValidateSelectMaterial(selectedMaterial)
                : ((TripDeliveryProcessing)Activity).ValidateSelectMaterial(selectedMaterial);
            // On refusal the dialog stays open. The message is read from the "ErrorMsg" entry when
            // Data is a dictionary; any other Data leaves the text empty.
            if (result.Result != LNGControllerResult.ResultCode.Ok)
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                tvError.Text = (result.Data as Dictionary<string, object>)?["ErrorMsg"] as string;
                tvError.Visibility = ViewStates.Visible;
                return;
            }
            // The dialog is finished with the material before the host adds the waiting barcode to
            // it.
            Finish(selectedMaterial);
            if (IsSingleDelivery)
            {
                ((SingleDeliveryProcessing)Activity).AddBarcodeFromSelectScreen(selectedMaterial);
            }
            else
            {
                ((TripDeliveryProcessing)Activity).AddBarcodeFromSelectScreen(selectedMaterial);
            }
        }
    }
}
