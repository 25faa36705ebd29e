using Android.Widget;
using Draravo.LiMA_NG.Common;
using System;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Single-tap handler that highlights the tapped row and records it as the current selection.
    /// </summary>
    public class ItemClickViewTransaction : Java.Lang.Object, AdapterView.IOnItemClickListener
    {
        private ViewTransactionsActivity viewTransactionsActivity;

        #region Constructor


        public ItemClickViewTransaction(ViewTransactionsActivity viewTransactionsActivity)
        {
            this.viewTransactionsActivity = viewTransactionsActivity;
        }
        #endregion

        #region Event Handler ItemClick
        /// <summary>
        /// Handle list item selection in a list
        /// </summary>
        /// <param name="view">View associated with the item click</param>
        /// <param name="position">Position of the item if selected</param>
        public void OnItemClick(AdapterView parent, Android.Views.View view, int position, long id)
        {
            try
            {
                viewTransactionsActivity.View = view;
                viewTransactionsActivity.Parent = parent;
                // The activity keeps view, parent and position so later actions can act on the
                // chosen transaction.
                viewTransactionsActivity.Position = position;

                view.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
                // The previous highlight is reset through GetChildAt, which counts visible
                // children only; the old position is offset by the first visible position,
                // and a row that is not on screen is skipped.
                if (position != viewTransactionsActivity.LastSelectedposition)
                {
                    var previousRow = ((Android.Views.ViewGroup)parent).GetChildAt(viewTransactionsActivity.LastSelectedposition - parent.FirstVisiblePosition);
                    if (previousRow != null)
                    {
                        previousRow.SetBackgroundColor(Android.Graphics.Color.White);
                    }
                }
                // Stored after the reset so the next tap clears this row.
                viewTransactionsActivity.LastSelectedposition = position;
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnItemClick").Error(ex, "Exception");
            }
        }

        #endregion        
    }
}
