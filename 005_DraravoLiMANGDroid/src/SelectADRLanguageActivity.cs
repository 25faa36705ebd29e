/*
 * Lets the user choose the print language for a print layout type and stores the choice. The
 * layout type comes from the intent bundle, is replaced by the controller's context when a
 * controller exists, and falls back to "DirectDeliveryReceiptNG". HomeController supplies the
 * languages, which the adapter lists with a "*" in front of the stored default. Tapping a row
 * highlights it and records its name; submit saves the tapped name, or the stored default if
 * nothing was tapped, and finishes with Success and a result bundle. The back button finishes with
 * Cancel.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Support.V4.App;
using Android.Database;
using Android.Util;
using Android.Net;
using Android.Icu.Text;
using Android.Provider;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Common;
using static Android.Widget.AdapterView;
using Object = Java.Lang.Object;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "SelectADRLanguageActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SelectADRLanguageActivity : LNGActivity
    {
        /// <summary>
        /// 1 when the intent's "IsRequestFromFinalise" string is "1"; 0 when it is missing or
        /// empty.
        /// </summary>
        private int isRequestFromFinalise;
        /// <summary>
        /// Adapter position of the highlighted row; -1 while no row has been tapped.
        /// </summary>
        private int previousPosition = -1;
        string layoutType = string.Empty;
        /// <summary>
        /// Name of the tapped row; empty until a tap, which lets OnSubmitClick fall back to the
        /// stored default.
        /// </summary>
        string selectedLanguage = string.Empty;
        /// <summary>
        /// Context value read from the controller; compared with "DirectDeliveyFinalize" when going
        /// back.
        /// </summary>
        string resultcode;
        List<PrinterLayout> languagesList = new List<PrinterLayout>();
        HomeController homeController = new HomeController();

        /// <summary>
        /// Stops the page navigation on android device back arrow button.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                // When opened from a finalise step, the flag is set on both exits, back and submit
                // alike.
                if (isRequestFromFinalise == 1)
                    CommonBase.IsReturnFromPrintPreview = true;
                LNGActivityResultBundle resultBundle = LNGActivityResultBundle.Create(null);
                if (resultcode == "DirectDeliveyFinalize")
                {
                    Finish(ProcessFlowConstants.actionResultCode.Cancel);
                }

                Finish(ProcessFlowConstants.actionResultCode.Cancel, resultBundle);

            }
            catch(Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// OnCreate method
        /// </summary>
        /// <param name="savedInstanceState"></param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ADRLanguagePrinter);
                if (Intent.GetBundleExtra("data") is Bundle viewdata)
                {
                    var isReuestFromFinalise = viewdata.GetString("IsRequestFromFinalise");
                    // A non-numeric value makes Convert.ToInt32 throw; the exception is caught and
                    // logged below.
                    isRequestFromFinalise = !string.IsNullOrEmpty(isReuestFromFinalise) ? Convert.ToInt32(isReuestFromFinalise) : 0;
                    layoutType = viewdata.GetString("layoutType");
                }
                if (GetController() != null)
                {
                    // With a controller present, its context value replaces the layout type read
                    // from the intent, even when that value is null; the next line then supplies
                    // the default.
                    layoutType = GetController().GetContext((int)ProcessFlowConstants.actionResultCode.AdrLanguagePrint) as string;
                    resultcode = GetController().GetContext((int)ProcessFlowConstants.actionResultCode.DirectDeliveyFinalize) as string;
                }
                if (layoutType == null) layoutType = "DirectDeliveryReceiptNG";
                TextView ADRText = FindViewById<TextView>(Resource.Id.toolbarTopTitle);
                // "ADRReportNG" gets the ADR title; every other layout type gets the delivery
                // receipt title, and the same rule picks the toast text in OnSubmitClick.
                FindViewById<TextView>(Resource.Id.toolbarPageTitle).SetText(layoutType == "ADRReportNG" ? Resource.String.select_adr_language_title : Resource.String.select_Adr_Language_title_Delivery_Receipt);
                ADRText.SetText(layoutType == "ADRReportNG" ? Resource.String.select_adr_language_title : Resource.String.select_Adr_Language_title_Delivery_Receipt);
                ADRText.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                ListView languageRecyclerView = FindViewById<ListView>(Resource.Id.adr_recycler_view);
                Button submitBtn = FindViewById<Button>(Resource.Id.btnSubmit);
                TextView nolanguagetext = FindViewById<TextView>(Resource.Id.nolanguageText);
                submitBtn.Click += OnSubmitClick;
                //To fetch print layout languages list
                languagesList = homeController.GetAdrLanguage(layoutType);

                // No Language data is displayed if no Layout Name is available
                if (languagesList != null && languagesList.Count <= 0)
                {
                    // With an empty list the submit button is hidden, so OnSubmitClick cannot run
                    // for this layout type.
                    submitBtn.Visibility = ViewStates.Gone;
                    nolanguagetext.Visibility = ViewStates.Visible;
                }
                else
                {
                    nolanguagetext.Visibility = ViewStates.Gone;
                    languageRecyclerView.Adapter = new SelectADRLanguageAdapter(this, languagesList);
                    languageRecyclerView.ItemClick += AdrLanguageRecyclerView_ItemClick;
                }


            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Submit button will trigger printing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnSubmitClick(object sender, System.EventArgs e)
        {
            // Check if language is selected
            PrinterLayout language = languagesList.Where(x => x.is_selected == 1).FirstOrDefault();
            // Precedence: a tapped row wins, then the entry flagged is_selected == 1. Example:
            // with "EN" (0) and "DE" (1) and no tap, "DE" is saved; after tapping "EN", "EN" is
            // saved. With no tap and no flagged entry, a toast is shown and nothing is saved.
            string selectedLanguage_name = string.Empty;
            if (language != null)
            {
                selectedLanguage_name = language.layout_name;

                if (string.IsNullOrEmpty(selectedLanguage))
                {
                    selectedLanguage = selectedLanguage_name;
                }
            }
            else if (string.IsNullOrEmpty(selectedLanguage))
            {
                Toast.MakeText(this, layoutType == "ADRReportNG" ? Resource.String.select_language_error : Resource.String.select_language_error_Delivery_Receipt, ToastLength.Short).Show();
                return;
            }
            if(isRequestFromFinalise == 1)
                CommonBase.IsReturnFromPrintPreview = true;
            // The choice is stored before finishing so the caller can read it through the layout
            // type placed in the result bundle.
            homeController.SaveAdrLanguage(selectedLanguage, layoutType);
            LNGActivityResultBundle resultBundle = LNGActivityResultBundle.Create(null);
            resultBundle["layoutType"] = layoutType;
            // The caller can tell this result came from the language page by the enum name stored
            // here.
            resultBundle["CallingPageCode"] = ProcessFlowConstants.actionResultCode.AdrLanguagePrint.ToString();
            NGLog.Logger().Information("User selected print layout as [" + selectedLanguage + "] for layout type [" + layoutType + "]");
            Finish(ProcessFlowConstants.actionResultCode.Success, resultBundle);
        }

        private void AdrLanguageRecyclerView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            ListView listView = (ListView)sender;
            // GetChildAt counts only visible child views, so the index is offset by the first
            // visible position.
            View child = e.View;
            // The old row is restored to white; when it has scrolled out of view GetChildAt
            // returns null and the null-conditional call skips it.
            if (previousPosition != -1)
            {
                View previouschild = listView.GetChildAt(previousPosition - listView.FirstVisiblePosition);
                previouschild?.SetBackgroundColor(CommonBase.ColorCodes.SolidWhiteText);
            }
            child.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
            // The absolute adapter position is kept, so the offset above still finds the row after
            // scrolling.
            previousPosition = e.Position;
            // The tapped row's language name is read from the list, without the "*" marker the
            // adapter puts in front of the stored default.
            selectedLanguage = languagesList[e.Position].layout_name;

        }
    }

    // Adapter class for ADR Language
    public class SelectADRLanguageAdapter : BaseAdapter<PrinterLayout>
    {
        /// <summary>
        /// The activity supplies the LayoutInflater for new rows.
        /// </summary>
        private readonly Activity _context;
        /// <summary>
        /// The same list instance the activity reads in OnSubmitClick, so both see the same
        /// is_selected flags and order.
        /// </summary>
        private List<PrinterLayout> languages;

        /// <summary>
        /// Method to Initialize adapter
        /// </summary>
        /// <param name="context"></param>
        /// <param name="printerLanguages"></param>
        public SelectADRLanguageAdapter(Activity context, List<PrinterLayout> printerLanguages)
        {
            this._context = context;
            this.languages = printerLanguages;

        }

        /// <summary>
        /// Get Count
        /// </summary>
        public override int Count => languages.Count;

        /// <summary>
        /// Get Item from position
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public override PrinterLayout this[int position] => this.languages[position];

        /// <summary>
        /// Get ItemId of a selected item from the position
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public override long GetItemId(int position) => position;

        /// <summary>
        /// Method to create view
        /// </summary>
        /// <param name="position"></param>
        /// <param name="convertView"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
                try
                {
                    ViewHolder holder;
                    // Recycled rows reuse the holder stored in their Tag, so the lookup and font
                    // loading run once per inflated row, not once per bind.
                    if (convertView == null)
                    {
                        convertView = _context.LayoutInflater.Inflate(Resource.Layout.ADRLanguageItem, parent, false);
                        holder = new ViewHolder();
                        holder.adrLanguageText = convertView.FindViewById<TextView>(Resource.Id.ADRLanguageText);
                        holder.adrLanguageText.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                        convertView.Tag = holder;
                    }

                    else
                    {
                        holder = (ViewHolder)convertView.Tag;
                    }

                    // Set the data in recyclerview
                    if (languages != null && languages.Count > 0)
                    {

                        // The entry stored as the default (is_selected == 1) is shown with a "*"
                        // in front of its name, e.g. "*DE".
                        holder.adrLanguageText.Text = (languages[position].is_selected == 1 ? "*" : string.Empty) + languages[position].layout_name;
                        // The row's position is stored on its text view.
                        holder.adrLanguageText.Tag = position;
                    }
                }
                catch (Exception e)
                {
                    NGLog.Logger().Error(e, "Exception");
                }
                // On an exception the row is still returned, possibly without text, so the list
                // keeps drawing.
                return convertView;

        }

        #region ViewHolder nested class

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag only accepts Java objects.
        /// </summary>
        public class ViewHolder : Object
        {
            public TextView adrLanguageText;
        }

        #endregion
    }
}
