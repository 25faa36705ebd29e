/*
 * Expandable list that replaces the height constraint on every measure with an at-most limit of
 * 2000 pixels, so it is sized to its content up to that cap; Java exceptions during measuring are
 * logged and swallowed.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using System;

namespace Draravo.LiMA_NG.Droid
{
    class CustomListView : ExpandableListView
    {
        public CustomListView(Context context) : base(context)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            try
            {
                heightMeasureSpec = MeasureSpec.MakeMeasureSpec(2000, MeasureSpecMode.AtMost);
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            }
            catch (Java.Lang.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }
}
