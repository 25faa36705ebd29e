/*
 * Shows the finalise-delivery screen: supply and return lists built from the delivery's actual
 * items, a receiver-name field, a signature pad and an optional customer-not-available checkbox.
 * UpdateControls rebuilds the list data through IntialiseData and binds or refreshes the two
 * adapters. It then restores the entered name and signature from the shared signModel if the
 * delivery number matches the last one shown, and clears them otherwise. checkConfig can disable
 * signing from configuration. OnHiddenChanged saves the name, checkbox state and signature into
 * signModel on hide and restores them on show, and the Finalise button sends the name and
 * signature image to the owner.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using StickyListHeaders;
using Xamarin.Controls;
using Android.Text;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Delivery;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Controllers.DirectDelivery;
using Draravo.LiMA_NG.Droid.Common;
using Object = Java.Lang.Object;
using Logger = Serilog.Core.Logger;
using Delivery = Draravo.LiMA_NG.Business.Delivery.Delivery;

namespace Draravo.LiMA_NG.Droid
{
    public class FinalizeDeliveryFragment : LNGFragment
    {
        #region Properties

        protected List<string> lstReturn, lstSupply;
        /// <summary>
        /// These maps are static, so all instances share them; IntialiseData replaces both on every
        /// call.
        /// </summary>
        protected static Dictionary<string, List<string>> _listDataChild;
        protected static Dictionary<string, List<string>> _listRDataChild;
        protected int _iccTotalCount, _iccRTotalCount;
        protected double _niccTotalCount, _hgTotalCount, _sTotalCount, _niccRTotalCount, _hgRTotalCount, _rTotalCount;
        protected Typeface customFontTypeMed = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
        protected int expandedGroup = 0;
        protected int previousGroup = -1;
        protected Button btnFinalise;
        protected ProgressDialog progressDialog;
        protected RelativeLayout bottomLyt;
        protected ExpandableStickyListHeadersListView spplyListView;
        protected ExpandableStickyListHeadersListView retnListView;
        protected RelativeLayout.LayoutParams listPrms;
        protected static List<string> _listSummaryHeader = new List<string>();
        /// <summary>
        /// These static lists are added to only while empty, so each holds a single label read from
        /// the resources on first use.
        /// </summary>
        protected static List<string> _listDataHeader = new List<string>();
        protected static List<string> _listRDataHeader = new List<string>();
        protected static bool isReturning = false;
        protected string supQty = string.Empty, retQty = string.Empty;
        protected SignaturePadView signLayout;
        protected EditText rcvrName;
        protected CheckBox cbCustNotAvalaible;
        protected TextView deliveryNum;
        /// <summary>
        /// Static number of the last delivery shown. UpdateControls compares against it to decide
        /// whether signModel's saved name and signature belong to the current delivery.
        /// </summary>
        protected static string deliRefPrev = string.Empty;
        protected WebView receiptImageView;
        protected string _deliveryNo;
        protected ScrollView finalScrlView;
        protected List<int> lstDelItems;
        protected static int Countr;

        protected int delivery_id, isPrint;
        protected ParsedLayout ParsedPrintingLayout;
        protected SupplyListViewAdapter supplyListViewAdapter;
        protected ReturnListViewAdapter returnListViewAdapter;
        private DirectDeliveryMainContext mainContext;
        private string isCustNotAvailableCheckBoxReq;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets owner and mainContext, which UpdateControls, checkConfig and the Finalise button
        /// dereference, so the fragment must be built through this method.
        /// </summary>
        public static FinalizeDeliveryFragment Create(IFragmentOwner o, DirectDeliveryMainContext c)
        {
            return new FinalizeDeliveryFragment { owner = o, mainContext = c };
        }

        /// <summary>
        /// Splits the delivery's actual items into supply and return lists of comma-joined strings.
        /// The totals are copied from the delivery's precomputed quantities, not summed from the
        /// items. Errors are logged and the result is always an empty string, which UpdateControls
        /// ignores.
        /// </summary>
        protected string IntialiseData(Delivery d)
        {
            try
            {
                lstSupply = new List<string>();
                lstReturn = new List<string>();

                // A leading empty entry goes into each list, so the first real item sits at index
                // 1; the adapters receive the lists with this entry in place.
                lstSupply.Add(string.Empty);
                lstReturn.Add(string.Empty);

                if (_listDataHeader.Count == 0)
                {
                    _listDataHeader.Add(this.Resources.GetString(Resource.String.lblSupply));
                }

                if (_listRDataHeader.Count == 0)
                {
                    _listRDataHeader.Add(this.Resources.GetString(Resource.String.lblReturn));
                }

                _listDataChild = new Dictionary<string, List<string>>();
                _listRDataChild = new Dictionary<string, List<string>>();
                _iccTotalCount = d.SupplyICCQuantityActual;
                _niccTotalCount = d.SupplyNonICCQuantityActual;
                _sTotalCount = d.SupplyQuantityActual;
                _iccRTotalCount = d.ReturnICCQuantityActual;
                _niccRTotalCount = d.ReturnNonICCQuantityActual;
                _rTotalCount = d.ReturnQuantityActual;

                // An is_return of 0 means supply and any other value means return. A non-empty
                // barcode tags the line ICC, otherwise NICC. For example, an item with a barcode,
                // material 100, description Gas and quantity 2 becomes "ICC,100,Gas,2".
                foreach (DeliveryItemActual obj in d.RawDeliveryData.DeliveryItemActual)
                {
                    if (obj.is_return == 0)
                    {
                        if (!string.IsNullOrEmpty(obj.barcode))
                        {
                            lstSupply.Add("ICC," + obj.material_number + "," + obj.material_description + "," + obj.quantity_actual);
                                }
                        else
                        {
                            lstSupply.Add("NICC," + obj.material_number + "," + obj.material_description + "," + obj.quantity_actual);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(obj.barcode))
                        {
                            lstReturn.Add("ICC," + obj.material_number + "," + obj.material_description + "," + obj.quantity_actual);
                        }
                        else
                        {
                            lstReturn.Add("NICC," + obj.material_number + "," + obj.material_description + "," + obj.quantity_actual);
                        }
                    }
                }

                // Each child map gets one key, the single header label, mapped to the whole list.
                _listDataChild.Add(_listDataHeader[0], lstSupply);
                _listRDataChild.Add(_listRDataHeader[0], lstReturn);
            }
            catch (Exception fe)
            {
                NGLog.Logger().Error(fe, "Exception");
            }
            return string.Empty;
        }

        /// <summary>
        /// Inflates the layout, wires the handlers and loads the saved name and signature. It then
        /// configures the screen, and any exception leaves the partly set-up view returned as is.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = null;
            try
            {
                // Whole-document drawing has to be enabled before any WebView is created, which is
                // why it precedes the inflate.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
                {
                    WebView.EnableSlowWholeDocumentDraw();
                }

                v = inflater.Inflate(Resource.Layout.fragment_finalise_delivery_v2, container, false);

                rcvrName = v.FindViewById<EditText>(Resource.Id.inpRcvrName);
                cbCustNotAvalaible = v.FindViewById<CheckBox>(Resource.Id.cbCustomerNotAvailable);
                rcvrName.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagCapSentences;

                btnFinalise = v.FindViewById<Button>(Resource.Id.btnFinalize);
                signLayout = v.FindViewById<SignaturePadView>(Resource.Id.signatureView);
                spplyListView = v.FindViewById<ExpandableStickyListHeadersListView>(Resource.Id.stickylv_suppply);
                retnListView = v.FindViewById<ExpandableStickyListHeadersListView>(Resource.Id.stickylv_return);
                finalScrlView = v.FindViewById<ScrollView>(Resource.Id.finalizedeliverscrl);
                receiptImageView = v.FindViewById<WebView>(Resource.Id.imgReceipt);

                retnListView.NestedScrollingEnabled = true;
                retnListView.HeaderClick += RetnListView_HeaderClick;

                spplyListView.HeaderClick += SpplyListView_HeaderClick;

                btnFinalise.Click += (s, ev) => SafeOnClick(BtnFinalise_Click, s, ev);

                btnFinalise.SetTypeface(customFontTypeMed, TypefaceStyle.Bold);
                spplyListView.NestedScrollingEnabled = true;

                // The saved name is written before AfterTextChanged is attached, so this
                // assignment does not echo back into signModel.
                rcvrName.Text = signModel.ReceiverName[0];
                rcvrName.AfterTextChanged += (s, ev) => OnReceiverNameTextChanged();

                this.cbCustNotAvalaible.CheckedChange += CbCustNotAvalaible_CheckedChange;

                signLayout.LoadPoints(Draravo.LiMA_NG.Model.signModel.Sign[0]);
                signLayout.StrokeWidth = 3;
                signLayout.CaptionText = string.Empty;
                signLayout.SignatureLine.Visibility = ViewStates.Gone;
                signLayout.SignaturePromptText = string.Empty;
                // Clear wipes the points loaded just above. UpdateControls reloads them from
                // signModel only when the delivery number matches the last one shown.
                signLayout.Clear();

                // checkConfig runs before UpdateControls because UpdateControls shows the checkbox
                // only when signLayout.Enabled is still true after checkConfig.
                checkConfig();
                UpdateControls();
                ChangeCultureForUser();
                
            }
            catch (Exception er)
            {
                NGLog.Logger().Error(er, "Exception");
            }
            return v;
        }

        /// <summary>
        /// isCustNotAvailableCheckBoxReq is read in UpdateControls, which is also the only place
        /// the checkbox is made visible. Unchecking always blanks the name, and HasDriverSigned in
        /// signModel follows the box.
        /// </summary>
        private void CbCustNotAvalaible_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                if (isCustNotAvailableCheckBoxReq.Equals("Yes w name"))
                {
                    // Setting Text fires AfterTextChanged, so the user's full name also lands in
                    // signModel.ReceiverName[0].
                    rcvrName.Text = ConfigurationManager.Instance.CurrentUser.FullUserName;
                }

                Draravo.LiMA_NG.Model.signModel.HasDriverSigned = true; 
            }
            else
            {
                rcvrName.Text = string.Empty;
                Draravo.LiMA_NG.Model.signModel.HasDriverSigned = false; 
            }
           

        }

        void OnReceiverNameTextChanged()
        {
            // Every edit is mirrored into signModel, so UpdateControls can restore the name for
            // the same delivery.
            Draravo.LiMA_NG.Model.signModel.ReceiverName[0] = rcvrName.Text;
        }

        protected void UpdateControls()
        {
            try
            {
                if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
                {
                    WebView.EnableSlowWholeDocumentDraw();
                }

                supQty = mainContext.Delivery.SupplyQuantityActual.ToString();
                retQty = mainContext.Delivery.ReturnQuantityActual.ToString();

                IntialiseData(this.mainContext.Delivery);

                signLayout.Visibility = ViewStates.Visible;
                rcvrName.Visibility = ViewStates.Visible;

                // The default is "No". "Yes" shows the checkbox, "Yes w name" also fills the
                // user's name when checked, and any other value hides it.
                isCustNotAvailableCheckBoxReq = ConfigurationManager.Instance.GetKeyAsStringOrDefault("EnterCylinder\\DirectDel_CustomerSig", "No");
                switch (isCustNotAvailableCheckBoxReq)
                {
                    case "Yes":
                    case "Yes w name":
                        {
                            // visible only if signature is enabled
                            cbCustNotAvalaible.Visibility = signLayout.Enabled ? ViewStates.Visible : ViewStates.Gone;
                            break;
                        }
                    case "No":
                    default:
                        {
                            cbCustNotAvalaible.Visibility = ViewStates.Gone;
                            break;
                        }

                }

                
                // Adapters are created on the first call and refreshed in place afterwards. Each
                // is then reassigned and its first header collapsed, so both lists start folded.
                if (supplyListViewAdapter == null)
                {
                    supplyListViewAdapter = new SupplyListViewAdapter(Activity, mainContext.Delivery.RawDeliveryData, lstSupply, _iccTotalCount, _niccTotalCount, _sTotalCount);
                }
                else
                {
                    supplyListViewAdapter.UpdateSupplyListViewAdapter(Activity, mainContext.Delivery.RawDeliveryData, lstSupply, _iccTotalCount, _niccTotalCount, _sTotalCount);
                }
                spplyListView.Adapter = supplyListViewAdapter;
                spplyListView.Collapse(0);


                if (returnListViewAdapter == null)
                {
                    returnListViewAdapter = new ReturnListViewAdapter(Activity, mainContext.Delivery.RawDeliveryData, lstReturn, _iccRTotalCount, _niccRTotalCount, _rTotalCount);
                }
                else
                {
                    returnListViewAdapter.UpdateReturnListViewAdapter(Activity, mainContext.Delivery.RawDeliveryData, lstReturn, _iccRTotalCount, _niccRTotalCount, _rTotalCount);
                }
                retnListView.Adapter = returnListViewAdapter;
                retnListView.Collapse(0);

                // For the same delivery, the name, signature and checkbox are restored from
                // signModel. Setting Checked raises CheckedChange when the state changes, so
                // restoring true under "Yes w name" refills the name with the user's full name.
                if (mainContext.Delivery.DeliveryNumber == deliRefPrev)
                {
                    rcvrName.Text = signModel.ReceiverName[0];
                    this.signLayout.LoadPoints(Draravo.LiMA_NG.Model.signModel.Sign[0]);

                    if (cbCustNotAvalaible.Visibility == ViewStates.Visible)
                    {
                        this.cbCustNotAvalaible.Checked = Draravo.LiMA_NG.Model.signModel.HasDriverSigned;
                    }


                }
                else
                {
                    if (this.signLayout != null)
                    {
                        signLayout.Clear();
                    }

                    if (this.rcvrName != null)
                    {
                        rcvrName.Text = string.Empty;
                    }
                    // Clearing the name fires AfterTextChanged, which blanks
                    // signModel.ReceiverName[0]. Unchecking a checked box also runs the unchecked
                    // branch of CheckedChange.
                    if (cbCustNotAvalaible.Visibility == ViewStates.Visible)
                    {
                        cbCustNotAvalaible.Checked = false;

                    }
                }
                // The number is recorded after the comparison, so the next call can tell whether
                // the delivery changed.
                deliRefPrev = mainContext.Delivery.DeliveryNumber;

                // A return from the main menu forces the same clearing even for the same delivery.
                // The flag is reset so it applies only once.
                if(CommonBase.IsReturnFromMainMenu)
                {
                    if (this.signLayout != null)
                    {
                        signLayout.Clear();
                    }

                    if (this.rcvrName != null)
                    {
                        rcvrName.Text = string.Empty;
                    }
                    if (cbCustNotAvalaible.Visibility == ViewStates.Visible)
                    {
                        cbCustNotAvalaible.Checked = false;

                    }
                    CommonBase.IsReturnFromMainMenu = false;
                }
                
               
            }
            catch (Exception er)
            {
                NGLog.Logger().Error(er, "Exception");
            }
        }

        /// <summary>
        /// Disables signing when DirectDelSignatureEnabled is empty or "No" in any case, or when
        /// DirectDelSignatureBlock applies. A non-numeric block value throws in Convert.ToInt32;
        /// the exception is logged and signing stays enabled.
        /// </summary>
        protected void checkConfig()
        {
            try
            {
                bool firstTimeDelivery = false;

                // check if its a first time delivery, if so disable DD signature
                string firstTimeDeliverysignatureEnabled = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "DirectDelSignatureEnabled");
                string firstTimeDeliverysignatureBlock = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "DirectDelSignatureBlock");

                // The block applies when its number is at least the length of the delivery number
                // string. For example, a block of "8" disables signing for an 8-character delivery
                // number but not for a 9-character one.
                if (!string.IsNullOrEmpty(firstTimeDeliverysignatureBlock) && Convert.ToInt32(firstTimeDeliverysignatureBlock) >= mainContext.DeliveryNumber.Length)
                {
                    firstTimeDeliverysignatureEnabled = "No";
                }

                if (string.IsNullOrEmpty(firstTimeDeliverysignatureEnabled) ||
                    firstTimeDeliverysignatureEnabled.Equals("No", StringComparison.OrdinalIgnoreCase) || firstTimeDelivery)
                {
                    if (this.signLayout == null)
                        return;
                    this.signLayout.BackgroundImageView.SetImageResource(Resource.Drawable.NoSignature);
                    this.signLayout.BackgroundImageView.SetPadding(9, 9, 9, 9);
                    this.signLayout.BackgroundImageView.SetScaleType(ImageView.ScaleType.CenterInside);
                    this.rcvrName.Enabled = false;
                    this.rcvrName.Focusable = false;
                    // Disabling the pad here is what makes UpdateControls hide the
                    // customer-not-available checkbox.
                    this.signLayout.Enabled = false;
                    this.rcvrName.SetBackgroundColor(Android.Graphics.Color.ParseColor("#CCCCCC"));
                }
            }
            catch (Exception er)
            {
                NGLog.Logger().Error(er, "Exception");
            }
        }

        /// <summary>
        /// On hide, copies the name, the checkbox state (false when the box is hidden), the
        /// signature points and a rendered bitmap into signModel. On show, it restores only the
        /// name and points.
        /// </summary>
        public override void OnHiddenChanged(bool hidden)
        {
            try
            {
                base.OnHiddenChanged(hidden);
                if (this.signLayout == null)
                    return;
                if (hidden)
                {
                    signModel.ReceiverName[0] = this.rcvrName.Text;
                    signModel.HasDriverSigned = cbCustNotAvalaible.Visibility == ViewStates.Visible ? cbCustNotAvalaible.Checked : false;
                    signModel.Sign[0] = this.signLayout.Points;
                    signModel.Bitmap[0] = signLayout.GetImage(Android.Graphics.Color.Black, Android.Graphics.Color.White);

                    if (signModel.Bitmap[0] != null)
                    {
                        // The rendered bitmap is replaced by a copy scaled to 305 by 246 pixels
                        // with filtering on.
                        int width = 305, height = 246;
                        Bitmap bit = Bitmap.CreateScaledBitmap(signModel.Bitmap[0], width, height, true);
                        signModel.Bitmap[0] = bit;
                    }

                }
                else
                {
                    rcvrName.Text = signModel.ReceiverName[0];
                    this.signLayout.LoadPoints(signModel.Sign[0]);
                }
            }
            catch (Exception er)
            {
                NGLog.Logger().Error(er, "Exception");
            }
        }

        /// <summary>
        /// The headers act as an accordion: expanding the return list collapses the supply list,
        /// and the supply adapter's toggle is reset first. Otherwise the return list simply
        /// collapses.
        /// </summary>
        protected void RetnListView_HeaderClick(object sender, ExpandableStickyListHeadersListView.HeaderClickEventArgs e)
        {
            try
            {
                supplyListViewAdapter.UpdateToggleForExpandableListView(false);
                if (retnListView.IsHeaderCollapsed(0))
                {
                    if (!spplyListView.IsHeaderCollapsed(0))
                    {
                        spplyListView.Collapse(0);
                    }

                    retnListView.Expand(0);
                    retnListView.SetTranscriptMode((int)TranscriptMode.Disabled);
                    // The scroll to the bottom is queued on the UI thread, so it runs after the
                    // expand is handled and the opened list comes into view.
                    finalScrlView.Post(new Java.Lang.Runnable(scoll));
                    returnListViewAdapter.UpdateToggleForExpandableListView(true);
                }
                else
                {
                    retnListView.Collapse(0);
                    returnListViewAdapter.UpdateToggleForExpandableListView(false);
                }
            }
            catch (Exception er)
            {
                NGLog.Logger().Error(er, "Exception");
            }
        }

        /// <summary>
        /// Mirrors the return-header handler with the supply and return lists swapped.
        /// </summary>
        protected void SpplyListView_HeaderClick(object sender, ExpandableStickyListHeadersListView.HeaderClickEventArgs e)
        {
            try
            {
                returnListViewAdapter.UpdateToggleForExpandableListView(false);
                if (spplyListView.IsHeaderCollapsed(0))
                {
                    if (!retnListView.IsHeaderCollapsed(0))
                    {
                        retnListView.Collapse(0);
                    }

                    spplyListView.Expand(0);
                    spplyListView.SetTranscriptMode((int)TranscriptMode.Disabled);
                    finalScrlView.Post(new Java.Lang.Runnable(scoll));
                    supplyListViewAdapter.UpdateToggleForExpandableListView(true);
                }
                else
                {
                    spplyListView.Collapse(0);
                    supplyListViewAdapter.UpdateToggleForExpandableListView(false);

                }
            }
            catch (Exception er)
            {
                NGLog.Logger().Error(er, "Exception");
            }
        }

        /// <summary>
        /// Renders the signature into signModel, then hands the owner a result under the
        /// finaliseDelivery request code with result 0.
        /// </summary>
        protected async Task BtnFinalise_Click(object sender, System.EventArgs e)
        {


            signModel.Bitmap[0] = signLayout.GetImage(Android.Graphics.Color.Black, Android.Graphics.Color.White, false, true);
            // The signature image passed is null when the pad is blank; the name is sent as typed,
            // possibly empty.
            await owner.ProcessFragmentResult((int)directDeliveryFlowRequestCode.finaliseDelivery, 0, new FinalizeDeliveryFragmentResult(rcvrName.Text, signLayout.IsBlank ? null : signLayout.GetImage(Android.Graphics.Color.Black, Android.Graphics.Color.White, false, true)));

        }

        /// <summary>
        /// Scrolls the outer scroll view to its bottom; only the header handlers post this.
        /// </summary>
        protected void scoll()
        {
            finalScrlView.FullScroll(FocusSearchDirection.Down);
        }
        #endregion Methods
    }

    /// <summary>
    /// Carries the receiver name and the signature image, or null, from the Finalise button to the
    /// owner's ProcessFragmentResult.
    /// </summary>
    public class FinalizeDeliveryFragmentResult
    {
        public FinalizeDeliveryFragmentResult(string sn, object s)
        {
            SignorName = sn;
            Signature = s;
        }

        public string SignorName { get; private set; }

        /// <summary>
        /// Typed as object; the Finalise button stores the image returned by GetImage here.
        /// </summary>
        public object Signature { get; private set; }
    }
}
