/*
 * Shows a dialog listing reason codes; when one is tapped, it passes that code to the schedule
 * trip activity, processes the result and closes. NewInstance stores the delivery number, the
 * list, the item adapter and the recycler view on the instance it is called on. It returns a new
 * fragment that holds only the bundle. OnCreateView builds the list from _dataModel and attaches
 * ItemClickLstner, which needs the host activity to be a SchduleTripActivity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    public class reasonCodeLayout : LNGFragment
    {
        public string deliveryNumber { get; set; }
        public RecyclerView _cycler { get; set; }
        public string ReasonCode { get; set; }
        public string ReasonDesc { get; set;}
        public ItemAdapter adapter { get; set; }

        public List<ReasonCodeModel> _dataModel { get; set; }
        public reasonCodeLayout()
        {
            
        }

        /// <summary>
        /// Any exception while creating the fragment is logged, and null is returned.
        /// </summary>
        public reasonCodeLayout NewInstance(Bundle bundle, string deliverNumber, List<ReasonCodeModel> dataModel, ItemAdapter adapt, RecyclerView _cycler)
        {
            reasonCodeLayout fragment = null;
            try
            {
                fragment = new reasonCodeLayout { Arguments = bundle };
                deliveryNumber = deliverNumber;
                _dataModel = dataModel;
                adapter = adapt;
                this._cycler = _cycler;

            }
            catch (Exception ex)
            {
                ex.Logger()
                  .Error(ex, "Exception");
            }

            return fragment;
           
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetStyle(Android.App.DialogFragmentStyle.NoFrame, Resource.Style.lge_theme_fragment);

            }
            catch (Exception ex)
            {
                ex.Logger()
                  .Error(ex, "Exception");
            }
        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();
                // Uses the same sizing as the other reason dialog: full width, with the height
                // less 460 pixels.
                Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, (Resources.DisplayMetrics.HeightPixels) - 460);
            }
            catch (Exception ex)
            {
                ex.Logger()
                  .Error(ex, "Exception");
            }
        }

        public override View OnCreateView(Android.Views.LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var v = inflater.Inflate(Resource.Layout.reasoncode, container, false);
            try
            {
                var lView = v.FindViewById<ListView>(Resource.Id.lm_actv_list);

                lView.SetAdapter(new ReasonAdapter(Activity, _dataModel));

                var backbtn = v.FindViewById<ImageButton>(Resource.Id.bx_al_back);

                backbtn.Click += (a, b) =>
                {
                    // Back closes the dialog without choosing a code.
                    Dismiss();
                };

                // The listener's constructor casts the activity. If the host is not a
                // SchduleTripActivity, the cast throws, the error is logged and no click handling
                // is attached.
                lView.OnItemClickListener = new ItemClickLstner(Activity, deliveryNumber, adapter, _cycler, this);
            }
            catch (Exception ex)
            {
                ex.Logger()
                  .Error(ex, "Exception");
            }
            return v;
        }
    }

    public class ItemClickLstner : Java.Lang.Object, AdapterView.IOnItemClickListener
    {
        string delivId;

        ItemAdapter adapter;

        reasonCodeLayout reasonCodeLayout;

        SchduleTripActivity scheduleTripActivity;
        public ItemClickLstner(Activity activity,string delivId, ItemAdapter adapter, RecyclerView _cycler, reasonCodeLayout reasonCodeLayout)
        {
            this.delivId = delivId;

            this.adapter = adapter;

            this.reasonCodeLayout = reasonCodeLayout;

            scheduleTripActivity = (SchduleTripActivity)activity;
            
        }

        /// <summary>
        /// Runs as async void, so this try block is what catches failures from the awaited calls.
        /// On any failure the error is logged and the dialog stays open, because Dismiss is
        /// skipped.
        /// </summary>
        public async void OnItemClick(AdapterView _parent, View view, int position, long id)
        {
            try
            {
                var current_item = (ViewGroup)_parent;
                current_item.GetChildAt(position);
                view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#BFE4F3"));
                // Reads the code from the row's text view, which ReasonAdapter fills with the
                // reason code and not the description.
                var selectedReasonCode = view.FindViewById<TextView>(Resource.Id.lyt_delete_hmburgrref).Text;
                var result = await scheduleTripActivity.HandleRestoreAndReasonCode(selectedReasonCode, true);

                // The result of HandleRestoreAndReasonCode, called with true, is processed before
                // the dialog is dismissed.
                await scheduleTripActivity.ProcessResult(result);

                this.reasonCodeLayout.Dismiss();
            }

            catch (Exception ex)
            {
                ex.Logger()
                  .Error(ex, "Exception");
            }
        }
    }
}
