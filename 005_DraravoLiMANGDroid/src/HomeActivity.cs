/*
 * Runs the home screen. It builds a paged grid of menu tiles, six per page, from the home
 * controller's menu descriptor, adds a log-off tile at the end, and shows the transaction count in
 * the toolbar. A side drawer, trimmed for the Impress backend, either opens an about dialog, hands
 * work to MenuIdentifier, or finishes the activity with a process-flow result code for the calling
 * activity to act on. Controller results go through ProcessResult, which shows popups and can
 * chain further controller events. The current popup is tracked in the one _dialog field. OnPause
 * starts the logout service and OnStart stops it, logging off when the user was away longer than
 * the configured hours.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common.LNGLocationHandler;
using Draravo.LiMA_NG.Droid.Home_Screen_Supportfiles;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.CommonBase;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.Integration.Communication;
using Draravo.LiMA_NG.Business.ParagonEventHandler;

namespace Draravo.LiMA_NG.Droid
{
    // HomeActivity is the new screen for LiMA-NG solution
    [Activity(Label = "Draravo.LiMA_NG.Droid", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, Icon = "@drawable/icon")]
    public partial class HomeActivity : FragmentActivity
    {      
        Typeface customFontTypeMed = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");

        /// <summary>
        /// Indicator, pager and adapter are assigned in SetPagerView; the indicator is bound to the
        /// pager only after the adapter is set.
        /// </summary>
        CirclePageIndicator mIndicator;
        ViewPager pageView;
        PagerAdapter pageAdaptor;
        DrawerLayout drawerLayout;
        NavigationView navigationView;
        /// <summary>
        /// Shown when a ParsedLayout success starts the ADR report step, and cleared only by
        /// DismissProgressDialog on a Print result.
        /// </summary>
        ProgressDialog progressDialog;
        /// <summary>
        /// Holds the most recently shown popup. Each ShowPopup call overwrites it, so DismissDialog
        /// closes only the latest one.
        /// </summary>
        AlertDialog _dialog;
        /// <summary>
        /// Obtained from LNGControllerFactory in OnCreate; every grid, print and delete event in
        /// this class goes through it.
        /// </summary>
        ILNGController homeController;
        ILNGController loginController;
        /// <summary>
        /// Static, so the flag outlives this activity instance; only the drawer's settings item
        /// sets it to true.
        /// </summary>
        public static bool isFromMainmenu=false;

        /// <summary>
        /// The base is not called, so the back button does nothing here. The screen is left only
        /// through the Finish paths below.
        /// </summary>
        public override void OnBackPressed()
        {
        }

        /// <summary>
        /// Update controlling activity about result of this activity
        /// </summary>
        /// <param name="resultCode">Result code of this activity, to be set</param>
        /// <param name="bundle">Data to hand back to the controlling activity</param>
        private void Finish(ProcessFlowConstants.actionResultCode resultCode,  LNGActivityResultBundle bundle = null)
        {
            // Stays null when no bundle is given, so SetResult then reports only the code with no
            // extra data.
            Intent intent = null;
            if (bundle != null)
            {
                intent = new Intent();
                intent.PutExtras(bundle.ToBundle() as Bundle);
            }
            // The process-flow enum value is cast to Android's Result, so the calling activity
            // receives it as the result code.
            SetResult((Result)resultCode, intent);
            // Calls the parameterless Activity.Finish, not this overload.
            Finish();
        }

        /// <summary>
        /// OnCreate method for the activity
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state</param>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // Any exception below is logged and swallowed, which can leave the screen partly set
            // up, for example with drawer handlers not attached.
            try
            {
                //create all the views
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.Homepage);
                homeController = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.Home);
                loginController = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.Login);
                // SetPagerView is async void and not awaited, so the grid fills in once the
                // transaction count query completes while OnCreate carries on.
                SetPagerView();

                //append navigation view 
                drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
                Android.Widget.Toolbar toolbar = this.FindViewById<Android.Widget.Toolbar>(Resource.Id.toolbar);
                // set the Toolbar to act as the ActionBar for this Activity window.
                // Hamburger icon on Toolbar will not be visible until this is set.
                ActionBarSettings(toolbar);
                // Must run before the header lookup below, because navigationView is assigned
                // inside it.
                SetNavigationView();
                // Header view index 0 is the drawer header that holds the close button.
                var myView = navigationView.GetHeaderView(0);  //adding close button on navigation layout
                EventHandler handler = this.BtnCloseNavigationBar_Click;
                myView.FindViewById<ImageButton>(Resource.Id.imgBtnClose).Click += handler;
                EventHandler handler2 = this.ToolBar_NavigationOnClick;
                toolbar.NavigationOnClick += handler2;
                EventHandler<NavigationView.NavigationItemSelectedEventArgs> handler1 = this.NavigationView_NavigationItemSelected;
                navigationView.NavigationItemSelected += handler1;
                //set line between the menu 
                LNGActivity.CreateDividerLineBetweenMenuItem(this, navigationView);
                //tinting the side menu icon image
                navigationView.ItemIconTintList = null;            
                // Runs after SetNavigationView has inflated and trimmed the menu, so only the
                // items left get restyled.
                ChangeMenuItemFontSize();
                //initialize latitude longitude
                LNGLocationManagerDroid.Initialize((Activity)this);
                //initialize Paragon event manager to register all the events of paragon
                ParagonEventManager.Initialize();
                // Initialize user interactions home            
                LNGControllerResult controllerResult = await homeController.ProcessUserEvent((int)HomeController.InteractionCode.Access, (int)HomeController.EventCode.Access_GetHomeMenu);
                // The result's Owner and ResultCode decide in ProcessResult which popup, if any,
                // appears.
                await ProcessResult(controllerResult);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(OnCreate)).Error(ex, "Exception");
            }
        }

        private void SetNavigationView()
        {
            navigationView = FindViewById<NavigationView>(Resource.Id.navigationView);    //side menu
            // For the Impress backend the default menu is replaced: it is cleared, the Impress
            // menu is inflated, and four items are removed. Their cases in the item handler cannot
            // fire under that backend.
            if (ConfigurationController.ConfiguredBackendType.IsImpress)
            {
                navigationView = FindViewById<NavigationView>(Resource.Id.navigationView);    
                navigationView.Menu.Clear();
                navigationView.InflateMenu(Resource.Menu.TopNavigationMenu_Impress);
                navigationView.Menu.RemoveItem(Resource.Id.navigation_menu_search);
                navigationView.Menu.RemoveItem(Resource.Id.navigation_List_Of_Fills);
                navigationView.Menu.RemoveItem(Resource.Id.navigation_transaction);
                navigationView.Menu.RemoveItem(Resource.Id.navigation_menu_sync);
            }
        }
        /// <summary>
        /// Toolbar initalized on android action bar
        /// </summary>
        /// <param name="toolBar">ToolBar obj</param>
        private void ActionBarSettings(Android.Widget.Toolbar toolBar)
        {
            
            // The toolbar must become the action bar before the ActionBar property calls below
            // have anything to configure.
            SetActionBar(toolBar);
            ActionBar.SetDisplayHomeAsUpEnabled(true);
            ActionBar.SetDisplayShowTitleEnabled(false);
            ActionBar.SetHomeButtonEnabled(true);
            // Replaces the default up arrow with the hamburger drawable; a tap arrives in
            // ToolBar_NavigationOnClick.
            ActionBar.SetHomeAsUpIndicator(Resource.Drawable.header_hamburger);
            
        }

        /// <summary>
        /// OnClick of Menu button on side navigation's header
        /// </summary>
        private void BtnCloseNavigationBar_Click(object sender, EventArgs e)
        {
            // Guard so the close button acts only when the drawer is actually open.
            if (drawerLayout.IsDrawerOpen(navigationView))
            {
                drawerLayout.CloseDrawer((View)navigationView);
            }
        }

        /// <summary>
        /// Onclick of Menu button on action bar
        /// </summary>
        private void ToolBar_NavigationOnClick(System.Object sender, EventArgs e)
        {  
            drawerLayout.OpenDrawer((View)navigationView);
        }

        /// <summary>
        /// Change title size in navigation menu bar
        /// </summary>
        private void ChangeMenuItemFontSize()
        {
            // Menu.Size and GetItem cover top-level items only, so items inside submenus keep
            // their original styling.
            for (int i = 0; i < navigationView.Menu.Size(); i++)
            {
                IMenuItem menuItem = navigationView.Menu.GetItem(i);
                // TitleFormatted is turned into a plain string, so any spans already on the title
                // are dropped before the new ones are applied.
                string title = Convert.ToString(navigationView.Menu.GetItem(i).TitleFormatted);
                if (!string.IsNullOrEmpty(title))
                {
                    SpannableString styledString = new SpannableString(title);
                    styledString.SetSpan(new CustomTypefaceSpan(string.Empty), 0, styledString.Length(), SpanTypes.ExclusiveExclusive);
                    // Scales the title by 1.2; for example, a 16sp title becomes 19.2sp.
                    styledString.SetSpan(new RelativeSizeSpan(1.2f), 0, styledString.Length(), SpanTypes.ExclusiveExclusive);
                    menuItem.SetTitle(styledString);
                    navigationView.Menu.GetItem(i).SetTitle(styledString);
                }
            }
        }


        /// <summary>
        /// Navigation View item click listener
        /// </summary>
        private async void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            Android.App.FragmentTransaction transaction;
            Android.App.Fragment prev;
            var itemID = e.MenuItem.ItemId;
            // Item ids not matched below fall through to closing the drawer with no other action.
            switch (itemID)
            {
                case Resource.Id.navigation_menu_about:
                    transaction = FragmentManager.BeginTransaction();
                    // An existing fragment tagged "dialog" is removed in the same transaction, so
                    // only one about dialog is on screen at a time.
                    prev = FragmentManager.FindFragmentByTag("dialog");
                    if (prev != null)
                        transaction.Remove(prev);
                    transaction.AddToBackStack("dailog");
                    AboutDetails about = AboutDetails.NewInstance(null, true);
                    // The about dialog cannot be dismissed by back or an outside tap; it must
                    // close itself.
                    about.Cancelable = false;
                    about.Show(transaction, "dialog");
                    break;
                case Resource.Id.navigation_menu_settings:
                    // The flag is set before finishing so the code that reads it sees true. The
                    // settings result carries no intent data.
                    isFromMainmenu = true;
                    SetResult((Result)ProcessFlowConstants.actionResultCode.ToSettingsPageFromHomePage);
                    Finish();
                    break;
                case Resource.Id.navigation_transaction:
                    // MenuIdentifier picks the action from the drawable resource id, here the
                    // view-transaction icon.
                    await new MenuIdentifier().AssignMenuCalls(Resource.Drawable.ViewTransaction, null, MenuType.SingleActivity, null, this);
                    break;
                case Resource.Id.navigation_menu_sync:
                    // Same dispatch as above, keyed by the sync button drawable.
                    await new MenuIdentifier().AssignMenuCalls(Resource.Drawable.Button_Sync, null, MenuType.SingleActivity, null, this);
                    break;
                case Resource.Id.navigation_menu_adr_languages:
                    SelectADRLanugaes();
                    break;

                case Resource.Id.navigation_reset_app:
                    DeleteAndRestartApp();
                    break;
            }
            // Runs after every case, including after awaited menu calls complete and after cases
            // that already called Finish.
            drawerLayout.CloseDrawer((View)navigationView);
        }

        /// <summary>
        /// Delete and Restart app
        /// </summary>
        private void DeleteAndRestartApp()
        {
            // The error sound plays before the confirmation appears to mark a destructive action.
            playRumble(Sound.Error);
            // Yes closes the popup, then deletes. No is left to ShowPopup's default handler, which
            // only dismisses.
            ShowPopup(Resource.Layout.ConfirmationAlertDialog, GetString(Resource.String.clean_application), async (object s, EventArgs e) =>
            {
                DismissDialog();
                await ProcessDeleteAndRestart();
            });
        }

        /// <summary>
        /// Delete and Restart app
        /// </summary>
        private async Task ProcessDeleteAndRestart()
        {
            NGLog.Logger(nameof(ProcessDeleteAndRestart)).Information("Resetting all local data except log file");
            // The root is resolved through LNGFileManager; only its immediate subdirectories are
            // visited below.
            DirectoryInfo parentDirectory = new DirectoryInfo(LNGFileManager.Instance.GetDirectoryPath("/LiMA-NG").AbsolutePath);
            DirectoryInfo[] subDirectories = parentDirectory.GetDirectories();
            foreach (DirectoryInfo subDirectory in subDirectories)
            {
                // Exact, case-sensitive match on "Logs". Files that sit directly in the root are
                // not touched by this loop.
                if (subDirectory.Name != "Logs")
                {
                    // The subdirectory name is resolved again through GetDirectoryPath before the
                    // file manager deletes it.
                    LNGFileManager.Instance.DeleteDirectory(LNGFileManager.Instance.GetDirectoryPath(subDirectory.Name));
                }
            }
            NGLog.Logger(nameof(ProcessDeleteAndRestart)).Information("Reset all local data except log file completed");
            // Restarting is left to the calling activity, which receives
            // DeleteAppSettingsComplete.
            Finish(ProcessFlowConstants.actionResultCode.DeleteAppSettingsComplete);
        }

        private void SelectADRLanugaes()
        {
            try
            {
                // The calling page code and layout type travel to the caller inside the result
                // intent built by the Finish overload.
                LNGActivityResultBundle bundle = LNGActivityResultBundle.Create();
                bundle["CallingPageCode"] = ProcessFlowConstants.actionResultCode.SuccessGoToADR.ToString();
                bundle["layoutType"] = "ADRReportNG";
                // Leaves the home screen with GoToADRActivity; any exception while building the
                // bundle is only logged.
                Finish(ProcessFlowConstants.actionResultCode.GoToADRActivity, bundle);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(SelectADRLanugaes)).Error(ex, "Exception");
            }           
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Stop service  
            if (LNGLogoutService.isLogoutServiceStarted)
            {
                try
                {
                    // Reads the login time saved under "LoggedInTime" in the private "AutoLogout"
                    // preferences and parses it with Convert.ToDateTime.
                    string timedetails = Android.App.Application.Context.GetSharedPreferences("AutoLogout", FileCreationMode.Private).GetString("LoggedInTime", string.Empty);
                    // Measured against local DateTime.Now, so it is the wall-clock time since the
                    // stored login time.
                    TimeSpan difference = DateTime.Now - Convert.ToDateTime(timedetails);
                    // The flag is cleared and the service stopped before the timeout check, so the
                    // service stops whether or not logoff follows.
                    LNGLogoutService.isLogoutServiceStarted = false;
                    StopService(new Intent(ApplicationContext, typeof(LNGLogoutService)));
                    int timeInHrs = Communicator.Instance.GetAutoLogoutTime();
                    //Auto-Logout
                    if (timeInHrs != 0 && difference.TotalHours > timeInHrs)
                    {
                        NGLog.Logger(nameof(OnStart)).Information("NG app logging out. App was inactive since last " + difference.TotalHours.ToString() + " hours");
                        Finish(ProcessFlowConstants.actionResultCode.LogoffFromAutologout);
                    }
                }
                catch (Exception e)
                {
                    NGLog.Logger(nameof(OnStart)).Information("Exception in LNGLogoutService in Home Activity.");
                    NGLog.Logger(nameof(OnStart)).Error(e, "Exception");
                }
            }
        }

        /// <summary>
        /// Pairs with OnStart: the logout service is started here only when a positive auto-logout
        /// time is configured.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            // Create service
            if (Communicator.Instance.GetAutoLogoutTime() > 0)
            {
                this.StartService(new Intent(ApplicationContext, typeof(LNGLogoutService)));
            }
        }  

        private async void SetPagerView()
        {
            try
            {
                pageView = (Android.Support.V4.View.ViewPager)FindViewById(Resource.Id.viewpager);
                mIndicator = (CirclePageIndicator)FindViewById(Resource.Id.viewpagerindicator);
                // The transaction-count TextView sits inside the toolbar and is made visible
                // before its text arrives.
                View parentView = (View)FindViewById<Android.Widget.Toolbar>(Resource.Id.toolbar);
                TextView syncTransaction = parentView.FindViewById<TextView>(Resource.Id.tv_syncTransactions);
                syncTransaction.Visibility = ViewStates.Visible;
                
                // The returned dictionary must contain "TransactionCount" and "MenuDesciptor". A
                // missing key throws, and the catch below leaves the pager with no adapter.
                Dictionary<string, object> result = await (Task<Dictionary<string, object>>)homeController.GetInteractionData(null, (int)HomeController.InteractionCode.Transactions, (int)HomeController.EventCode.Transaction_GetCount);
                syncTransaction.Text = Convert.ToString(result["TransactionCount"]);
                List<GridItems> itemsList = GetGridItemsList(result["MenuDesciptor"]);
                // The log-off tile is appended after all descriptor items, so it is always last on
                // the final page. The list also always has at least one item.
                GridItems logOffItem = new GridItems();
                logOffItem.imageIcon = Resource.Drawable.home_logoff;
                logOffItem.label = Resources.GetString(Resource.String.logOFF);
                logOffItem.menuType = MenuType.SingleActivity;
                itemsList.Add(logOffItem);
                
                List<GridFragment> gridFragments = new List<GridFragment>();
                int remainder, quotient, loopRunCount = 0;
                // Pages hold six tiles each. For example, 14 items gives quotient 2 and remainder
                // 2, so three pages of 6, 6 and 2. With 12 items, remainder 0 gives two full
                // pages.
                quotient = Math.DivRem(itemsList.Count, 6, out remainder);
                if (quotient > 0)
                {
                    loopRunCount = (remainder == 0) ? quotient : quotient + 1;

                    for (int i = 0; i < loopRunCount; i++)
                    {
                        List<GridItems> itemsListChunk = new List<GridItems>();
                        int rangeCount = 6;
                        // Fewer than six items are left only on the final pass, and only when the
                        // remainder is nonzero; that pass takes exactly the remainder.
                        if (itemsList.Count < 6)
                            rangeCount = remainder;

                        // Taking from the front and then removing the same range shrinks the list
                        // each pass, so every page starts at index 0.
                        itemsListChunk.AddRange(itemsList.GetRange(0, rangeCount));
                        itemsList.RemoveRange(0, rangeCount);

                        gridFragments.Add(new GridFragment(itemsListChunk.ToArray(), this));
                    }
                }
                else
                {
                    // With fewer than six tiles, every tile goes on a single page.
                    gridFragments.Add(new GridFragment(itemsList.ToArray(), this));
                }

                // Built on SupportFragmentManager with one GridFragment per page, each given this
                // activity.
                pageAdaptor = new MyAdapter(SupportFragmentManager, gridFragments, null);
                pageView.Adapter = pageAdaptor;
                mIndicator.SetViewPager(pageView);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(SetPagerView)).Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Reads a property named "Item" by reflection and casts it to UserMenuItem[]. A missing
        /// property or a null value throws, is caught, and gives an empty list. A failure partway
        /// through returns the tiles added so far.
        /// </summary>
        private List<GridItems> GetGridItemsList<T>(T menuDesciptor)
        {
            List<GridItems> gridItemsList = new List<GridItems>();
            try
            {
                UserMenuItem[] menuItems = (UserMenuItem[])menuDesciptor.GetType().GetProperty("Item").GetValue(menuDesciptor);

                if (menuItems.Length != 0)
                {
                    foreach (UserMenuItem item in menuItems)
                    {
                        gridItemsList.Add(GetListItem(item));
                    }
                }
            }
            catch (Exception e) {
                NGLog.Logger(nameof(GetGridItemsList)).Error(e, "Exception");
            }
            return gridItemsList;
        }

        private GridItems GetListItem(UserMenuItem item)
        {

            // Each tile starts as SingleActivity; ValidateMenuItems then fills it from the menu
            // item, and its return value is what gets added.
            GridItems menuItem = new GridItems();
            menuItem.menuType = MenuType.SingleActivity;
            MenuIdentifier menuIdentity = new MenuIdentifier();
            return menuIdentity.ValidateMenuItems(menuItem, item);

        }

        private async Task PrintADRReport()
        {
            // The Local_PrintAdr result goes back through ProcessResult. A printed-report
            // confirmation there can call this method again, so printing can repeat.
            LNGControllerResult controllerResult = await homeController.ProcessUserEvent((int)HomeController.InteractionCode.Local, (int)HomeController.EventCode.Local_PrintAdr);
            await ProcessResult(controllerResult);
        }

        /// <summary>
        /// A null result is ignored. Owner/result pairs not listed below have no effect.
        /// </summary>
        private async Task ProcessResult(LNGControllerResult result){
            if (result == null)
                return;
            if (result.Result == LNGControllerResult.ResultCode.Failure)
            {
                // These three owners show their failure text from Data in an information popup. A
                // Print failure also clears the spinner and plays the error sound first.
                if(result.Owner == "ParsedLayout" || result.Owner == "PrintAdr" || result.Owner == "DeleteAdr")
                    ShowPopup(Resource.Layout.InformationAlertDialog, Convert.ToString(result.Data));
                else if(result.Owner == "Print")
                {
                    DismissProgressDialog();
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    ShowPopup(Resource.Layout.InformationAlertDialog, Convert.ToString(result.Data));
                } 
            }else if(result.Result == LNGControllerResult.ResultCode.Sucess)
            {
                // Data must be the tuple of a list and a ParsedLayout. The spinner shown here
                // stays up until a later Print result calls DismissProgressDialog.
                if (result.Owner == "ParsedLayout")
                {
                    // use progress indicator
                    Tuple<List<object>, ParsedLayout> searchByAdrNumberResult = (Tuple<List<object>, ParsedLayout>)result.Data;
                    progressDialog = ProgressDialog.Show(this, "", Resources.GetString(Resource.String.loading), false);
                    progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);                                   
                    LNGControllerResult controllerResult = await homeController.ProcessUserEvent((int)HomeController.InteractionCode.Local, (int)HomeController.EventCode.Local_ADRReport, searchByAdrNumberResult);
                    await ProcessResult(controllerResult);
                }
                else if (result.Owner == "Print")
                {
                    DismissProgressDialog();
                    NGLog.Logger(nameof(ProcessResult)).Information("Printing completed successfully.");
                    // Yes closes the popup and prints again through PrintADRReport; No falls back
                    // to the default dismiss.
                    ShowPopup(Resource.Layout.ConfirmationAlertDialog, GetString(Resource.String.adr_printed), async (object s, EventArgs e) =>
                    {
                        DismissDialog();
                        await PrintADRReport();
                    });
                }
                else if (result.Owner == "DeleteAdr")
                {
                    // Data gives the confirmation text. Yes sends Local_DeleteAllADR and leaves
                    // the popup open until the DeleteAllAdr result dismisses it.
                    ShowPopup(Resource.Layout.ConfirmationAlertDialog, Convert.ToString(result.Data), async (object s, EventArgs e) =>
                    {
                        LNGControllerResult controllerResult = await homeController.ProcessUserEvent((int)HomeController.InteractionCode.Local, (int)HomeController.EventCode.Local_DeleteAllADR);
                        await ProcessResult(controllerResult);
                    });
                }
                else if (result.Owner == "DeleteAllAdr")
                {
                    DismissDialog();
                }
                else if (result.Owner == "OnCreate")
                {
                    // OK finishes the screen with CancelGoToAdrActivity, passing no intent data.
                    ShowPopup(Resource.Layout.InformationAlertDialog, Convert.ToString(result.Data), (object s, EventArgs e) =>
                    {
                        SetResult((Result)ProcessFlowConstants.actionResultCode.CancelGoToAdrActivity);
                        Finish();
                    });
                }
            }                   
        }

        private void DismissProgressDialog()
        {
            // Null-safe and resets the field, so calling it twice or with no dialog open does
            // nothing.
            progressDialog?.Dismiss();
            progressDialog = null;
        }
        private void DismissDialog()
        {
            _dialog?.Dismiss();
            _dialog = null;
        }    

        /// <summary>
        /// Show a popup with the given layout and message
        /// </summary>
        /// <param name="dialog">Layout of the popup</param>
        /// <param name="txtmsg">Message to show</param>
        /// <param name="onYesOk">Handler of the yes / ok button</param>
        /// <param name="onNo">Handler of the no button</param>
        private AlertDialog ShowPopup(int dialog, string txtmsg, EventHandler onYesOk = null, EventHandler onNo = null)
        {
            // Inflated without a parent. The layout must contain txtMessage plus either btnOk or
            // btnYes and btnNo.
            View popupView = LayoutInflater.Inflate(dialog, null);
            TextView message = (TextView)popupView.FindViewById(Resource.Id.txtMessage);
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetView(popupView);
            // Stored before Show, so the default dismiss handlers close whatever dialog the field
            // holds when they run.
            _dialog = builder.Create();
            // Neither back nor an outside tap closes the popup, so a button must be pressed.
            _dialog.SetCancelable(false);
            _dialog.SetCanceledOnTouchOutside(false);
            Typeface popupFont = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
            message.Text = txtmsg;
            // The information layout gets a single OK button and the error sound. Any other layout
            // is treated as a yes/no confirmation.
            if (dialog == Resource.Layout.InformationAlertDialog)
            {
                Button btnOk = (Button)popupView.FindViewById(Resource.Id.btnOk);
                btnOk.Typeface = popupFont;
                // A supplied handler replaces the default dismiss, so it must close the popup
                // itself, as callers here do with DismissDialog.
                if (onYesOk != null)
                    btnOk.Click += onYesOk;
                else
                    btnOk.Click += (object s, EventArgs e) => _dialog.Dismiss();
                playRumble(Sound.Error);
            }
            else
            {
                Button btnYes = (Button)popupView.FindViewById(Resource.Id.btnYes);
                btnYes.Typeface = popupFont;
                if (onYesOk != null)
                    btnYes.Click += onYesOk;
                else
                    btnYes.Click += (object s, EventArgs e) => _dialog.Dismiss();
                Button btnNo = (Button)popupView.FindViewById(Resource.Id.btnNo);
                btnNo.Typeface = popupFont;
                if (onNo != null)
                    btnNo.Click += onNo;
                else
                    btnNo.Click += (object s, EventArgs e) => _dialog.Dismiss();
            }
            _dialog.Show();
            // Returned as well as stored in _dialog; callers here rely on the field.
            return _dialog;
        }
    }

    /// <summary>
    /// ImageView subclass whose three constructors and OnMeasure all forward to ImageView, so it
    /// measures and draws like the base view.
    /// </summary>
    public class SquareImageView : ImageView
    {
        public SquareImageView(Context context)
           : base(context)
        {
        }
        public SquareImageView(Context context, Android.Util.IAttributeSet attrs)
           : base(context, attrs)
        {
        }
        public SquareImageView(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr)
          : base(context, attrs, defStyleAttr)
        {
        }
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }
    }
}
