/*
 * Shows a dialog that lists reason codes through ReasonAdapter. It finishes with the
 * ReasonCodeModel of the tapped row, or with null when back is pressed. Create checks its inputs
 * and sets the owner and the list. The click listener tints the tapped row and hands the row's
 * underlying model to OnSelection.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    public class SelectReasonCodeFragment : LNGFragment
    {
        private List<ReasonCodeModel> reasonCodes;

        public SelectReasonCodeFragment(List<ReasonCodeModel> reasonCodeList = null)
        {
            reasonCodes = reasonCodeList;
        }

        /// <summary>
        /// Throws InvalidOperationException when the owner or the list is null, so on this path the
        /// list given to ReasonAdapter is never null.
        /// </summary>
        public static SelectReasonCodeFragment Create(IFragmentOwner o, List<ReasonCodeModel> rc)
        {
            if (o == null)
            {
                throw new InvalidOperationException("Fragment owner expected!");
            }

            if (rc == null)
            {
                throw new InvalidOperationException("List of reason codes expected!");
            }

            var fg = new SelectReasonCodeFragment { owner = o, reasonCodes = rc };
            return fg;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetStyle(Android.App.DialogFragmentStyle.NoFrame, Resource.Style.lge_theme_fragment);
        }

        public override void OnStart()
        {
            base.OnStart();
            // The dialog takes the full screen width and the screen height less 460 pixels; a
            // 1920-pixel-high screen gives a 1460-pixel-high dialog.
            Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, (Resources.DisplayMetrics.HeightPixels) - 460);
           
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var v = inflater.Inflate(Resource.Layout.reasoncode, container, false);
            
            try
            {
                var lView = v.FindViewById<ListView>(Resource.Id.lm_actv_list);

                lView.SetAdapter(new ReasonAdapter(Activity, reasonCodes));

                var backbtn = v.FindViewById<ImageButton>(Resource.Id.bx_al_back);

                backbtn.Click += (sender, args) =>
                {
                    Finish(null);
                };

                lView.OnItemClickListener = new ItemClickLtner(this);

            }
            catch (Exception ex)
            {
                ex.Logger()
                  .Error(ex, "Exception");
            }

            return v;
        }

        /// <summary>
        /// Ends the dialog with the chosen model as its result.
        /// </summary>
        public void OnSelection(ReasonCodeModel selection)
        {
            Finish(selection);
        }


        public struct SelectedComplaintReason
        {
            public int ReasonCodeId { get; set; }
            public string ReasonCode { get; set; }
        }
    }


    /// <summary>
    /// Forwards a row tap to the fragment that owns the list.
    /// </summary>
    public class ItemClickLtner : Java.Lang.Object, AdapterView.IOnItemClickListener
    {
        private readonly SelectReasonCodeFragment parent;

        public ItemClickLtner(SelectReasonCodeFragment parentFragment)
        {
            parent = parentFragment;
        }

        public void OnItemClick(AdapterView adapterView, View view, int position, long id)
        {
            var test = (ViewGroup)adapterView;
            test.GetChildAt(position);         
            view.SetBackgroundColor(Color.ParseColor("#BFE4F3"));
            // The adapter's item is a ReasonModel whose RawData is the ReasonCodeModel it was
            // built from, so the original model is passed on rather than the displayed text.
            parent.OnSelection((adapterView.GetItemAtPosition(position) as ReasonModel).RawData);
        }
    }
}
