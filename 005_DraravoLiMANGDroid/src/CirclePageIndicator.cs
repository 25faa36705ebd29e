using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Row of circles under a ViewPager, one per page, with the current page filled. The layouts
    /// place it as Draravo.LiMA_NG.Droid.CirclePageIndicator; SetViewPager makes it the pager's
    /// page listener, and a listener set with SetOnPageChangeListener still gets every page event.
    /// </summary>
    [Register("Draravo.LiMA_NG.Droid.CirclePageIndicator")]
    public class CirclePageIndicator : View, IPageIndicator
    {
        private const float radius = 6f;

        private const float spacing = 3 * radius;

        private readonly Paint pageFill = new Paint(PaintFlags.AntiAlias) { Color = Color.ParseColor("#A7B4B7") };

        private readonly Paint currentFill = new Paint(PaintFlags.AntiAlias) { Color = Color.ParseColor("#008AC4") };

        private ViewPager viewPager;

        private ViewPager.IOnPageChangeListener pageChangeListener;

        private int currentPage;

        public CirclePageIndicator(Context context) : base(context)
        {
        }

        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The page shown as filled.
        /// </summary>
        public int CurrentPage
        {
            get { return currentPage; }
        }

        /// <summary>
        /// Number of circles: the pages of the pager's adapter, none without a pager.
        /// </summary>
        public int PageCount
        {
            get { return viewPager?.Adapter?.Count ?? 0; }
        }

        public void SetViewPager(ViewPager view)
        {
            if (viewPager == view)
            {
                return;
            }
            if (view.Adapter == null)
            {
                throw new InvalidOperationException("ViewPager does not have adapter instance.");
            }
            viewPager = view;
            viewPager.AddOnPageChangeListener(this);
            currentPage = viewPager.CurrentItem;
            Invalidate();
        }

        public void SetViewPager(ViewPager view, int initialPosition)
        {
            SetViewPager(view);
            SetCurrentItem(initialPosition);
        }

        public void SetCurrentItem(int item)
        {
            if (viewPager == null)
            {
                throw new InvalidOperationException("ViewPager has not been bound.");
            }
            viewPager.CurrentItem = item;
            currentPage = item;
            Invalidate();
        }

        public void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener)
        {
            pageChangeListener = listener;
        }

        public void NotifyDataSetChanged()
        {
            // The adapter may now hold fewer pages than the one marked.
            if (currentPage >= PageCount)
            {
                currentPage = Math.Max(0, PageCount - 1);
            }
            Invalidate();
        }

        public void OnPageScrollStateChanged(int state)
        {
            pageChangeListener?.OnPageScrollStateChanged(state);
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            pageChangeListener?.OnPageScrolled(position, positionOffset, positionOffsetPixels);
        }

        public void OnPageSelected(int position)
        {
            currentPage = position;
            Invalidate();
            pageChangeListener?.OnPageSelected(position);
        }

        /// <summary>
        /// Draws the circles centred in the view: every page in the page colour, the current one
        /// over it in the highlight colour.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            int count = PageCount;
            if (count == 0)
            {
                return;
            }

            float firstX = (Width - (count - 1) * spacing) / 2f;
            float centerY = Height / 2f;
            for (int page = 0; page < count; page++)
            {
                canvas.DrawCircle(firstX + page * spacing, centerY, radius, pageFill);
            }
            canvas.DrawCircle(firstX + currentPage * spacing, centerY, radius, currentFill);
        }
    }
}
