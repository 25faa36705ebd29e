using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Dialog of the trip delivery processing list in which the driver gives a material, or one
    /// barcode of it, a reason code. The list adapter opens it and lets no second one open until
    /// it closes.
    /// </summary>
    public class reasonTripDialog : LNGFragment
    {
        private TripDeliveryProcessingListAdapter adapter;
        private TripDeliveryProcessing processing;
        private string materialNumber;
        private string barcode;
        private List<ReasonCodeModel> reasonCodes = new List<ReasonCodeModel>();

        /// <summary>
        /// Sets up this dialog (as reasonCodeLayout does): the list it belongs to, the material
        /// and barcode (empty for the whole material) and the processing screen.
        /// </summary>
        public reasonTripDialog NewInstance(TripDeliveryProcessingListAdapter listAdapter, string material, string selectedBarcode, TripDeliveryProcessing activity)
        {
            adapter = listAdapter;
            materialNumber = material;
            barcode = selectedBarcode;
            processing = activity;
            return this;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.reasoncode, container, false);
            try
            {
                var list = view.FindViewById<ListView>(Resource.Id.lm_actv_list);
                view.FindViewById<ImageButton>(Resource.Id.bx_al_back).Click += (s, e) => Close();
                list.ItemClick += async (s, e) =>
                {
                    await processing.SetReasonCode(materialNumber, barcode, reasonCodes[e.Position]);
                    Close();
                };
                LoadReasonCodes(list);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
        }

        private async void LoadReasonCodes(ListView list)
        {
            reasonCodes = (await processing.GetReasonCodes()).ToList();
            list.Adapter = new ArrayAdapter<string>(Activity, Resource.Layout.dialog_list_row,
                reasonCodes.Select(code => code.reasonCode + " - " + code.description).ToList());
        }

        private void Close()
        {
            if (adapter != null)
            {
                adapter.IsFragmentShown = false;
            }
            Finish();
        }
    }
}
