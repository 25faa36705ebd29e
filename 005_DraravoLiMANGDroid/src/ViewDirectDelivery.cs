using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;

using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.Design.Widget;
using Android.Graphics;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Droid.Common;
using Java.Lang;
using Draravo.LiMA_NG.Common;
using Serilog;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "ViewDirectDelivery", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ViewDirectDelivery : LNGActivity, IExpandableListAdapterOwner
    {
        AlertDialog _dialog;
        private DrawerLayout drawerLayout;
        private ViewDirectDeliveryAdapter deliveryAdapter;
        private ListView lvDeliveries;
        private NavigationView navigationView;
        private Android.Graphics.Typeface customFontTypeMed = Android.Graphics.Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
        /// <summary>
        /// Static so one instance is shared across activity instances; OnCreate reassigns both on
        /// every creation, so the most recently created screen owns them.
        /// </summary>
        public static ImageButton btnDelete;
        public static ImageButton btnStatus;

        public override int UserEventViewID
        {
            get { return (int)LNGController.UserEventView.DisptchViewDirectDelivery; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ViewDirectDelivery);
                drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
                Android.Widget.Toolbar toolBar = FindViewById<Android.Widget.Toolbar>(Resource.Id.toolBar);
                SetActionBar(toolBar);

                ActionBar.SetDisplayHomeAsUpEnabled(true);
                ActionBar.SetDisplayShowTitleEnabled(false);
                ActionBar.SetHomeButtonEnabled(true);
                ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_burger);

                navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);

                navigationView.NavigationItemSelected += NavigationView_onOptionsItemSelected;
                toolBar.NavigationOnClick += ToolBar_NavigationOnClick;
                ChangeMenuItemFontSize();
                CreateDividerLineBetweenMenuItem();
                navigationView.ItemIconTintList = null;

                View headerLayout = navigationView.GetHeaderView(0);
                ImageButton btnCloseNavigationBar = (ImageButton)headerLayout.FindViewById(Resource.Id.btnCloseNavigationBar);
                btnCloseNavigationBar.Click += BtnCloseNavigationBar_Click;
                ActionBar.SetDisplayHomeAsUpEnabled(true);
                ActionBar.SetDisplayShowTitleEnabled(false);
                ActionBar.SetHomeButtonEnabled(true);
                ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_burger);
                lvDeliveries = FindViewById<ListView>(Resource.Id.lvDirectDelivery);
                btnDelete = FindViewById<ImageButton>(Resource.Id.BtnDelete);
                btnStatus = FindViewById<ImageButton>(Resource.Id.BtnStatus);

                // Both buttons stay hidden until the adapter reports a long press through
                // ProcessUserEvent with DIRECT_DELIVERY_EDIT.
                btnDelete.Visibility = ViewStates.Invisible;
                btnStatus.Visibility = ViewStates.Invisible;

                deliveryAdapter = new ViewDirectDeliveryAdapter(this, this);
                // The controller context is cast with "as", so anything other than a sequence of
                // Delivery gives the adapter null, and Count and GetView would then throw.
                deliveryAdapter.SetContext(GetController().GetContext(
                    (int)LNGController.UserEventView.DisptchViewDirectDelivery) as IEnumerable<Model.Delivery>);
                lvDeliveries.Adapter = deliveryAdapter;

                // The handler passes the adapter's live selection list, not a copy, so the
                // controller sees whatever is selected when it reads it.
                btnDelete.Click += async (s, e) =>
                {
                    NGLog.Logger().Information($"User wants to delete following deliveries: (id, DeliveryNum) -> [{MakeString(deliveryAdapter.SelectedItems)}]");
                    ProcessControllerResult(
                        await GetController().ProcessUserEvent(
                        (int)LNGController.UserEventView.DisptchViewDirectDelivery, 
                        (int)LNGController.UserEventStatus.DIRECT_DELIVERY_DELETE, 
                        deliveryAdapter.SelectedItems));
                };

                btnStatus.Click += async (s, e) =>
                {
                    NGLog.Logger().Information($"User wantd to change status of following deliveries: (id, DeliveryNum) -> [{MakeString(deliveryAdapter.SelectedItems)}]");
                    ProcessControllerResult(
                        await GetController().ProcessUserEvent(
                        (int)LNGController.UserEventView.DisptchViewDirectDelivery,
                        (int)LNGController.UserEventStatus.DIRECT_DELIVERY_RESET,
                        deliveryAdapter.SelectedItems));
                };
            }
            catch (System.Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        /// <summary>
        /// Builds "(id, number), (id, number)" for the log, e.g. two deliveries 5/"A1" and 7/"B2"
        /// give "(5, A1), (7, B2)"; an empty selection gives an empty string.
        /// </summary>
        private object MakeString(IEnumerable<Delivery> selectedItems)
        {
            string result = "";
            foreach(Delivery d in selectedItems)
            {
                // The separator depends on the text built so far, so it is only added once there
                // is text before it.
                if(!string.IsNullOrEmpty(result))
                {
                    result += ", ";
                }
                result += $"({d.id}, {d.delivery_number})";
            }
            return result;
        }

        /// <summary>
        /// UPDATED only redraws the current rows, while RELOADED fetches a fresh sequence from the
        /// controller; every other code falls through to the base handling.
        /// </summary>
        protected override void ProcessControllerResult(LNGControllerResult result)
        {
            NGLog.Logger().Information($"Processing Controller result: Code=[{result.Result}] Owner=[{result.Owner}] Data=[{result.Data}]");

            if (result.Result == LNGControllerResult.ResultCode.VIEW_RLFD_UPDATED)
            {
                deliveryAdapter.NotifyDataSetChanged();
            }
            else if (result.Result == LNGControllerResult.ResultCode.VIEW_RLFD_RELOADED)
            {
                deliveryAdapter.SetContext(GetController().GetContext(
                    (int)LNGController.UserEventView.DisptchViewDirectDelivery) as IEnumerable<Model.Delivery>);
            }
            else
            {
                base.ProcessControllerResult(result);
            }
        }

        /// <summary>
        /// Back first leaves edit mode; only when not editing is the back event sent to the
        /// controller.
        /// </summary>
        public override async void OnBackPressed()
        {
            if (deliveryAdapter.IsInEditMode)
            {
                CancelEditMode();
            }
            else
            {
                NGLog.Logger().Information("NAVIGATION BACK");
                ProcessControllerResult(await GetController().ProcessUserEvent(
                    (int)LNGController.UserEventView.DisptchViewDirectDelivery, 
                    (int)LNGController.UserEventButton.BUTTON_BACK, 
                    null));
            }
        }

        /// <summary>
        /// Restores the burger icon and hides the action buttons. The adapter clears the selected
        /// items list when it leaves edit mode.
        /// </summary>
        private void CancelEditMode()
        {
            ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_burger);
            btnDelete.Visibility = ViewStates.Invisible;
            btnStatus.Visibility = ViewStates.Invisible;
            deliveryAdapter.CancelEditMode();
        }

        public void NavigationView_onOptionsItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            try
            {
                if (e.MenuItem.ItemId == Resource.Id.nav_about)
                {
                    // Any existing fragment tagged "dialog" is removed in the same transaction so
                    // only one about dialog is shown.
                    FragmentTransaction fragmentTransaction1 = this.FragmentManager.BeginTransaction();
                    Android.App.Fragment prev1 = FragmentManager.FindFragmentByTag("dialog");
                    if (prev1 != null)
                    {
                        fragmentTransaction1.Remove(prev1);
                    }
                    fragmentTransaction1.AddToBackStack("dailog");

                    AboutDetails dialogFragment = AboutDetails.NewInstance(null, true);
                    dialogFragment.Cancelable = false;
                    dialogFragment.Show(fragmentTransaction1, "dialog");
                    drawerLayout.CloseDrawer(navigationView);
                }
                else
                {
                    drawerLayout.CloseDrawer(navigationView);
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }

        /// <summary>
        /// The home icon has two roles: in edit mode it shows a close icon and cancels editing,
        /// otherwise it opens the drawer.
        /// </summary>
        private void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
            if(deliveryAdapter.IsInEditMode)
            {
                CancelEditMode();
            }
            else 
            { 
                drawerLayout.OpenDrawer(navigationView);
            }
        }

        void ChangeMenuItemFontSize()
        {
            for (int i = 0; i < navigationView.Menu.Size(); ++i)
            {
                IMenuItem mi = navigationView.Menu.GetItem(i);
                // Items with an empty title are left unstyled; the rest get the custom typeface
                // span and a 1.2x size.
                string title = Convert.ToString(navigationView.Menu.GetItem(i).TitleFormatted);
                if (false == string.IsNullOrEmpty(title))
                {
                    SpannableString spannableString = new SpannableString(title);
                    spannableString.SetSpan(new CustomTypefaceSpan(string.Empty), 0, spannableString.Length(), SpanTypes.ExclusiveExclusive);
                    spannableString.SetSpan(new RelativeSizeSpan(1.2f), 0, spannableString.Length(), SpanTypes.ExclusiveExclusive);
                    mi.SetTitle(spannableString);
                    navigationView.Menu.GetItem(i).SetTitle(spannableString);
                }
            }
        }

        void BtnCloseNavigationBar_Click(object sender, System.EventArgs e)
        {
            if (drawerLayout.IsDrawerOpen(navigationView))
            {
                drawerLayout.CloseDrawer(navigationView);
            }
        }

        /// <summary>
        /// Called back by the adapter: EDIT reveals the action buttons and swaps the home icon to
        /// close, PRESENT forwards the tapped delivery to the controller.
        /// </summary>
        public async Task ProcessUserEvent(int e, object data)
        {
            if(e == (int)LNGController.UserEventStatus.DIRECT_DELIVERY_EDIT)
            {
                btnDelete.Visibility = ViewStates.Visible;
                btnStatus.Visibility = ViewStates.Visible;
                ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_close);
            }
            else if (e == (int)LNGController.UserEventStatus.DIRECT_DELIVERY_PRESENT)
            {
                ProcessControllerResult(
                    await GetController().ProcessUserEvent(
                        (int)LNGController.UserEventView.DisptchViewDirectDelivery,
                        (int)LNGController.UserEventStatus.DIRECT_DELIVERY_PRESENT,
                        data));
            }
        }

        /// <summary>
        /// Returns the controller's result so the adapter can decide whether a row may be selected;
        /// events other than DIRECT_DELIVERY_SELECTED return null, which the adapter reads as
        /// refusal.
        /// </summary>
        public async Task<LNGControllerResult> ProcessUserAction(int e, object data)
        {
            LNGControllerResult result = null;

            if (e == (int)LNGController.UserEventStatus.DIRECT_DELIVERY_SELECTED)
            {
                result = await GetController().ProcessUserEvent(
                        (int)LNGController.UserEventView.DisptchViewDirectDelivery,
                        (int)LNGController.UserEventStatus.DIRECT_DELIVERY_SELECTED,
                        data);
                ProcessControllerResult(result);
                return result;
            }

            return result;
        }

    }

    /// <summary>
    /// List adapter over the current deliveries; it also owns edit mode and the set of selected
    /// deliveries.
    /// </summary>
    class ViewDirectDeliveryAdapter : BaseAdapter<Delivery>
    {
        private Activity context;
        private IEnumerable<Delivery> lstDeliveries;

        private readonly IExpandableListAdapterOwner owner;
        private List<Delivery> selectedItems = new List<Delivery>();

        public ViewDirectDeliveryAdapter(Activity a, IExpandableListAdapterOwner o)
        {
            this.context = a;
            this.owner = o;
        }

        public bool IsInEditMode { get; private set; }

        public void SetContext(IEnumerable<Delivery> deliveries)
        {
            this.lstDeliveries = deliveries;

            this.NotifyDataSetChanged();
        }

        public IEnumerable<Delivery> SelectedItems { get { return this.selectedItems; } }

        public override Delivery this[int position]
        {
            // ElementAt and Count() re-walk the sequence on each call when it is not a list, so
            // the cost per row grows with the list length.
            get { return lstDeliveries.ElementAt(position); }
        }

        public override int Count
        {
            get { return lstDeliveries.Count(); }
        }

        public override long GetItemId(int position)
        {
            // Ids are positions, so they are not stable when the list is reloaded.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                float quantityActualLoad = 0.0f, quantityActualReturn = 0.0f;

                Delivery delivery = lstDeliveries.ElementAt(position);

                // A new row is inflated on every call and convertView is ignored, so fresh
                // handlers are attached each time and none pile up on reused views.
                view = context.LayoutInflater.Inflate(Resource.Layout.DirectDeliveryRow, parent, false);
                view.FindViewById<CheckBox>(Resource.Id.checkbox).Visibility = IsInEditMode ?
                    ViewStates.Visible : ViewStates.Invisible;
                if (this.selectedItems.Contains(delivery))
                {
                    view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#BFE4F3"));
                    view.FindViewById<CheckBox>(Resource.Id.checkbox).Checked = true;
                }

                if (view.FindViewById(Resource.Id.text1) is TextView text1 &&
                    view.FindViewById(Resource.Id.text2) is TextView text2)
                {
                    // Status "D" or "C" is marked with a leading "*".
                    if (delivery.delivery_status == "D" ||
                        delivery.delivery_status == "C")
                    {
                        text1.Text = "*" + delivery.delivery_number;
                    }
                    else
                    {
                        text1.Text = delivery.delivery_number;
                    }

                    // Rows with status "C" always show 0/0; otherwise loaded is the sum of actual
                    // quantities with is_return 0 and returned those with 1, e.g. items 3, 2
                    // (load) and 1 (return) show "5/1".
                    if(delivery.delivery_status != "C")
                    {
                        quantityActualLoad = (delivery.DeliveryItemActual.Where(x =>
                            x.is_return == 0)
                            .Sum(s => Convert.ToSingle(s.quantity_actual)));

                        quantityActualReturn = (delivery.DeliveryItemActual.Where(x =>
                            x.is_return == 1)
                            .Sum(s => Convert.ToSingle(s.quantity_actual)));
                    }

                    text2.Text = $"{quantityActualLoad.ToString()}/{quantityActualReturn.ToString()}";

                    // A long press on either text turns on edit mode, tells the owner, then
                    // redraws so every row's checkbox becomes visible.
                    text1.LongClick += async (s, e) =>
                    {
                        IsInEditMode = true;
                        await owner.ProcessUserEvent((int)LNGController.UserEventStatus.DIRECT_DELIVERY_EDIT, null);
                        NotifyDataSetChanged();
                    };

                    text2.LongClick += async (s, e) =>
                    {
                        IsInEditMode = true;
                        await owner.ProcessUserEvent((int)LNGController.UserEventStatus.DIRECT_DELIVERY_EDIT, null);
                        NotifyDataSetChanged();
                    };

                    // A row is toggled only if the controller accepts the selection; otherwise it
                    // is reset to white and unchecked, even if it was selected before.
                    view.FindViewById<CheckBox>(Resource.Id.checkbox).Click += async (s, e) =>
                    {
                        if (await OnChecked(delivery) == true)
                        {
                            ToggleSelection(view, view.FindViewById<CheckBox>(Resource.Id.checkbox), delivery);
                        }
                        else
                        {
                            view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
                            view.FindViewById<CheckBox>(Resource.Id.checkbox).Checked = false;
                        }
                    };

                    // Outside edit mode a tap opens the delivery instead of selecting it.
                    text1.Click += async (s, e) =>
                    {
                        if (IsInEditMode)
                        {
                            if (await OnChecked(delivery) == true)
                            {
                                ToggleSelection(view, view.FindViewById<CheckBox>(Resource.Id.checkbox), delivery);
                            }
                            else
                            {
                                view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
                                view.FindViewById<CheckBox>(Resource.Id.checkbox).Checked = false;
                            }
                        }
                        else
                        {
                            await owner.ProcessUserEvent((int)LNGController.UserEventStatus.DIRECT_DELIVERY_PRESENT, delivery);
                        }
                    };

                    text2.Click += async (s, e) =>
                    {
                        if (IsInEditMode)
                        {
                            if (await OnChecked(delivery) == true)
                            {
                                ToggleSelection(view, view.FindViewById<CheckBox>(Resource.Id.checkbox), delivery);
                            }
                            else
                            {
                                view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
                                view.FindViewById<CheckBox>(Resource.Id.checkbox).Checked = false;
                            }
                        }
                    };
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
        }

        /// <summary>
        /// Asks the owner whether the delivery may be selected; a null result or a popup result
        /// means no.
        /// </summary>
        private async Task<bool> OnChecked(Delivery delivery)
        {
            LNGControllerResult instanceResult = null;
            instanceResult = await this.owner.ProcessUserAction(
                (int)LNGController.UserEventStatus.DIRECT_DELIVERY_SELECTED, delivery);

            if (instanceResult == null || instanceResult.Result == LNGControllerResult.ResultCode.VIEW_TSN_SHOW_POPUP)
            {
                return false;
            }
            return true;
        }

        private void ToggleSelection(View convertView, CheckBox view, Delivery delivery)
        {
            Android.Graphics.Color selectedColor = Android.Graphics.Color.ParseColor("#BFE4F3");
            Android.Graphics.Color deselectedColor = Android.Graphics.Color.ParseColor("#FFFFFF");

            // Membership in selectedItems decides the toggle, so the checkbox state and colour
            // follow the list rather than the other way round.
            if (this.selectedItems.Contains(delivery))
            {
                convertView.SetBackgroundColor(deselectedColor);
                view.Checked = false;
                this.selectedItems.Remove(delivery);
            }
            else
            {
                convertView.SetBackgroundColor(selectedColor);
                view.Checked = true;
                this.selectedItems.Add(delivery);
            }
        }

        /// <summary>
        /// Redrawing hides the checkboxes on every row; backgrounds return to default because rows
        /// are re-inflated.
        /// </summary>
        internal void CancelEditMode()
        {
            this.IsInEditMode = false;
            this.selectedItems.Clear();
            NotifyDataSetChanged();
        }

    }

    
}
