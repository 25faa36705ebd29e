/*
 * Shows one page of home menu items in a GridView and forwards taps to MenuIdentifier. The view is
 * inflated in OnCreateView. The adapter is bound in OnActivityCreated only when an activity was
 * supplied, and it uses the same array that the tap handler indexes. A tap looks up the item by
 * position and passes its icon, label, menu type and the virtual_key string to AssignMenuCalls.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System;
using Android.Content;
using Android.Views;
using Android.Runtime;
using Android.Support.V4.App;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Droid.Home_Screen_Supportfiles;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.NGLog;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Home menu grid page; the items and the activity come in through the constructor. The
    /// parameterless constructor lets the system recreate the fragment, leaving the grid empty.
    /// </summary>
    public class GridFragment : Android.Support.V4.App.Fragment
    {
        GridView mGridView;
        GridAdapter mGridAdapter;
        Activity activity;
        /// <summary>
        /// The default is an empty array, so the adapter never gets a null item list.
        /// </summary>
        GridItems[] gridItems = new GridItems[] { };
        public GridFragment()
        {
        }
        public GridFragment(GridItems[] gridItems, Activity activity)
        {
            this.gridItems = gridItems;
            this.activity = activity;
        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                view = inflater.Inflate(Resource.Layout.LNGHomeLayoutGrid, container, false);
                mGridView = (GridView)view.FindViewById(Resource.Id.Gridview);
                return view;
            }
            catch (Exception ex)
            {
                Logger("OnCreateView")
                    .Error(ex, "Exception");
            }
            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            try
            {

                base.OnActivityCreated(savedInstanceState);

                // Without an activity no adapter is created and no tap handler is attached, so the
                // grid stays empty.
                if (activity != null)
                {
                    mGridAdapter = new GridAdapter(activity, gridItems);

                    if (mGridView != null)
                    {
                        mGridView.Adapter = mGridAdapter;
                    }
                    mGridView.ItemClick += MGridView_ItemClick;
                }
            }
            catch (Exception ex)
            {
                Logger("OnActivityCreated")
                    .Error(ex, "Exception");
            }
        }
        async void MGridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes gridItems directly, which matches the adapter because it was
            // built from the same array.
            var menuType = gridItems[e.Position].menuType;
            var label = gridItems[e.Position].label;
            var imageIcon = gridItems[e.Position].imageIcon;
            Logger("MGridView_ItemClick")
                .Information($"Main menu item with label \"{label}\" selected");
            MenuIdentifier menuIdentifier = new MenuIdentifier();
            // The icon, label and menu type of the tapped item select the action, and the owning
            // activity is passed along.
            await menuIdentifier.AssignMenuCalls(imageIcon, label, menuType, GetString(Resource.String.virtual_key), activity);
        }
    }
}
