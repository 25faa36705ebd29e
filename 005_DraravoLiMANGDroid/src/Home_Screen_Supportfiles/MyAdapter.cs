/*
 * Pages either top-level grid fragments or sub-menu grid fragments. The constructor stores
 * subMenuFragments only when fragments is null, and Count and GetItem check fragments first, then
 * use whichever list is set.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Model;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Droid.Home_Screen_Supportfiles
{
    public class MyAdapter : FragmentStatePagerAdapter
    {
        /// <summary>
        /// A list replaced through these setters does not refresh the pager until
        /// NotifyDataSetChanged is called. A non-null Fragments list takes priority over
        /// SubMenuFragments.
        /// </summary>
        public List<GridFragment> Fragments { get { return fragments; } set { fragments = value; } }
        public List<SubMenuGridFragment> SubMenuFragments { get { return subMenuFragments; } set { subMenuFragments = value; } }
        public MyAdapter(FragmentManager fm, List<GridFragment> fragments, List<SubMenuGridFragment> subMenuFragments) : base(fm)
        {
            if (fragments != null)
                this.fragments = fragments;
            else
                this.subMenuFragments = subMenuFragments;
        }

        List<GridFragment> fragments = null;
        List<SubMenuGridFragment> subMenuFragments = null;
        public override int Count
        {
            get
            {
                if (fragments != null)
                    return fragments.Count;
                return subMenuFragments.Count;
            }
        }
        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
        }
        /// <summary>
        /// position is not range-checked here; the pager asks only for positions below Count.
        /// </summary>
        public override Fragment GetItem(int position)
        {
            if (fragments != null)
                return fragments[position];
            return subMenuFragments[position];
        }
    }
}
