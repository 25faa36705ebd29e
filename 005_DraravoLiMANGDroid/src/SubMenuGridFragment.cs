/*
 * Shows one page of the submenu grid. The hosting activity passes in this page's slice of items
 * and a reference to itself. OnCreateView inflates the grid. OnActivityCreated then attaches a
 * GridAdapter built from the same item array and subscribes the click handler. A tap forwards the
 * tapped item's icon, label and menu type to MenuIdentifier.AssignMenuCalls.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Home_Screen_Supportfiles;
using Draravo.LiMA_NG.Model;
using System;

namespace Draravo.LiMA_NG.Droid
{
    public class SubMenuGridFragment : Android.Support.V4.App.Fragment
    {
        GridView mGridView;
        GridAdapter mGridAdapter;
        /// <summary>
        /// Defaults to an empty array so that a fragment made without arguments has no items rather
        /// than a null array.
        /// </summary>
        GridItems[] gridItems = new GridItems[] { };
        Activity activity;
        /// <summary>
        /// The parameterless constructor lets the system recreate the fragment, leaving the grid empty.
        /// </summary>
        public SubMenuGridFragment()
        {
        }
        public SubMenuGridFragment(GridItems[] gridItems, Activity activity)
        {
            this.gridItems = gridItems;
            this.activity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                // If inflation or the lookup throws, the error is logged and a null view may be
                // returned.
                view = inflater.Inflate(Resource.Layout.GridLayout, container, false);
                mGridView = (GridView)view.FindViewById(Resource.Id.myGrid);
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreateView").Error(ex,"Exception");
            }
            return view;
        }       

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            try
            {
                base.OnActivityCreated(savedInstanceState);

                // The activity is null when the fragment was created through the parameterless
                // constructor, so in that case no adapter or click handler is attached.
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
                NGLog.Logger("OnActivityCreated").Error(ex, "Exception");
            }
        }
        /// <summary>
        /// e.Position indexes gridItems directly. This holds because the adapter was built from the
        /// same array in the same order.
        /// </summary>
        private async void MGridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            MenuType menuType = gridItems[e.Position].menuType;
            string label = gridItems[e.Position].label;
            int imageIcon = gridItems[e.Position].imageIcon;
            await new MenuIdentifier().AssignMenuCalls(imageIcon, label, menuType, GetString(Resource.String.perform_tasks), activity);
  
        }
    }
}
