/*
 * Shows the submenu for the folder chosen earlier, ConfigurationController.SelectedMenuFolder, as
 * pages of grid tiles. That same value sets the toolbar title and selects which menu entries are
 * shown. OnCreate sets up the layout and starts SetPagerView, which asynchronously fetches the
 * menu descriptor from the HomeController. SetPagerView then filters the descriptor down to the
 * chosen folder, splits the items into SubMenuGridFragment pages of six, and binds them to a
 * ViewPager and its CirclePageIndicator. The toolbar's up arrow and the back key both end the
 * activity with the kSubMenuReturnToMainMenu result code.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Home_Screen_Supportfiles;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "Draravo.LiMA_NG.Droid", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SubMenuActivity : FragmentActivity
    {
        CirclePageIndicator mIndicator;
        Android.Support.V4.View.ViewPager pageView;
        Android.Support.V4.View.PagerAdapter pageAdaptor;
        UserMenu menuDesciptor;
        string headerTitle;
        TextView title;
       
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // Window features must be requested before any content is added, so this has to
                // come before SetContentView.
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.GridFragment);
                // SetPagerView is async void and returns at its first await. The toolbar setup
                // below therefore runs before the pages exist. Errors inside SetPagerView are
                // logged there and never reach this try block.
                SetPagerView();

                var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                SetActionBar(toolbar);
                ActionBar.SetDisplayHomeAsUpEnabled(true);
                ActionBar.SetDisplayShowTitleEnabled(false);
                ActionBar.SetHomeButtonEnabled(true);
                ActionBar.SetHomeAsUpIndicator(Resource.Drawable.chevron_left);

                toolbar.NavigationOnClick += ToolBar_NavigationOnClick;
                headerTitle = ConfigurationController.SelectedMenuFolder;
                title = FindViewById<TextView>(Resource.Id.toolbar_title);
                title.Text = headerTitle;
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreate").Error(ex,"Exception");
            }
        }

        private void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
           try
            {
                // SetResult has to come before Finish, or the caller would not receive the result
                // code.
                SetResult((Result)ProcessFlowConstants.actionResultCode.kSubMenuReturnToMainMenu);
                    Finish();
            }
            catch (Exception ex)
            {
                NGLog.Logger("ToolBar_NavigationOnClick").Error(ex, "Exception");
            }
        }    
        public override void OnBackPressed()
        {
            NavigateBack();
        }
        /// <summary>
        /// Produces the same result as the toolbar's up arrow, so the back key and the up arrow
        /// look identical to the calling activity.
        /// </summary>
        private void NavigateBack()
        {
            try
            {
                    SetResult((Result)ProcessFlowConstants.actionResultCode.kSubMenuReturnToMainMenu);
                    Finish();             
            }
            catch (Exception ex)
            {
                NGLog.Logger("NavigateBack").Error(ex, "Exception");
            }
        }
       async void SetPagerView()
        {
            try
            {
            pageView = (Android.Support.V4.View.ViewPager)FindViewById(Resource.Id.pager);
            mIndicator = (CirclePageIndicator)FindViewById(Resource.Id.indicator);
            
            var menucallInstance = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.Home) as HomeController;
            // GetInteractionData returns an object, which is cast to the task type here. The
            // awaited dictionary must contain the key "MenuDesciptor". If it does not, the lookup
            // throws and the catch below logs the error, leaving the pager without an adapter.
            var menuDesciptor = await (Task<Dictionary<string, object>>)menucallInstance.GetInteractionData(null, 0, 0);

            var gridItemsList = GetGridItemsList(menuDesciptor["MenuDesciptor"]);

            List<SubMenuGridFragment> gridFragmentsList = new List<SubMenuGridFragment>();

            var subItemCount = gridItemsList.Count;
            // Pages hold six tiles. For 14 items, DivRem gives 2 full pages with 2 left over, so 3
            // pages (6, 6, 2). For 12 items it gives 2 remainder 0, so 2 pages. For 0 to 5 items
            // the quotient is 0, and the else branch builds one page holding everything, which can
            // be empty.
            var pages = Math.DivRem(subItemCount, 6, out int itemCountInPage);

            if (pages > 0)
            {
                var totalPageCount = 0;
                if(itemCountInPage == 0)
                {
                    totalPageCount = pages;
                }
                else
                {
                    totalPageCount = pages + 1;
                }

                for (var i = 0; i < totalPageCount; i++)
                {
                    var subMenu = new List<GridItems>();
                    var gridTypeCount = 6;
                    // Fewer than six items remain only when building the last page, and then
                    // exactly itemCountInPage remain.
                    if (gridItemsList.Count < 6)
                    {
                        gridTypeCount = itemCountInPage;
                    }

                    subMenu.AddRange(gridItemsList.GetRange(0, gridTypeCount));
                    // Removing the taken items shifts the next page's items to index 0, so each
                    // iteration always reads from the front of the list.
                    gridItemsList.RemoveRange(0, gridTypeCount);
                    gridFragmentsList.Add(new SubMenuGridFragment(subMenu.ToArray(), this));
                }
            }
            else
            {
                gridFragmentsList.Add(new SubMenuGridFragment(gridItemsList.ToArray(), this));
            }

            pageAdaptor = new MyAdapter(this.SupportFragmentManager, null, gridFragmentsList);
            pageView.Adapter = pageAdaptor;
            // The indicator is bound only after the pager has its adapter, so it sees the final
            // page count.
            mIndicator.SetViewPager(pageView);
            }
            catch (Exception ex)
            {
                NGLog.Logger("SetPagerView").Error(ex, "Exception");
            }
        }
        /// <summary>
        /// Reads a property named "Item" by reflection and casts it to UserMenuItem[]. The
        /// descriptor's runtime type must expose that property with that array type, or this
        /// throws. Top-level entries are kept only if their Label equals the selected folder and
        /// their Item is not null. If several entries match, their sub-items are appended in order.
        /// </summary>
        List<GridItems> GetGridItemsList<T>(T menuDesciptor)
        {
            var gridItems = new List<GridItems>();
            UserMenuItem[] userMenu = (UserMenuItem[])menuDesciptor.GetType().GetProperty("Item").GetValue(menuDesciptor);

            if (userMenu.Length > 0)
            {
                var selectedFolder = ConfigurationController.SelectedMenuFolder;
                foreach (var menuItem in userMenu.Where(s => s.Item != null && s.Label == selectedFolder).ToList())
                {
                    foreach (SubMenuItems item in menuItem.Item)
                    {
                        gridItems.Add(GetListItem(item));
                    }
                }
            }

            return gridItems;
        }
        /// <summary>
        /// Marks the tile as a UserMenuRow, then hands it to MenuIdentifier.ValidateMenuItems
        /// together with the sub-item. Whatever that call returns is the grid item used.
        /// </summary>
        private GridItems GetListItem(SubMenuItems item)
        {
            var gridItem = new GridItems();
            gridItem.menuType = MenuType.UserMenuRow;

            var controllerInstance = new MenuIdentifier();
            return controllerInstance.ValidateMenuItems(gridItem, item);
        }
    }
}
