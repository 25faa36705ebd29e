using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// The codes several screens (005) pass to their controllers under one name: each member is
    /// the screen ("who") or event ("what") code the controller named in its comment dispatches on.
    /// </summary>
    public static class LNGController
    {
        /// <summary>
        /// Screens of the trip controller (TripDeliveryController.TripViews).
        /// </summary>
        public enum PROCESS
        {
            TRIP_PREVIEW = (int)TripDeliveryController.TripViews.TripPreview,
            TRIP_MEMO_VIEW = (int)TripDeliveryController.TripViews.MemoView
        }

        /// <summary>
        /// TripController is the US health care screen of the trip controller; PacPushController
        /// the sender of the variable volume dialogs' results.
        /// </summary>
        public enum ControllerIDConstants
        {
            TripController = (int)TripDeliveryController.TripViews.UsHealthCare,
            PacPushController = 1000
        }

        /// <summary>
        /// Screens of the direct delivery controller and of the transaction list controller.
        /// </summary>
        public enum UserEventView
        {
            DisptchViewDirectDelivery = (int)Constants.DirectDeliveryViews.ViewDeliveriesView,
            DispatchViewTransactions = 0
        }

        /// <summary>
        /// Events of the direct delivery list; DIRECT_DELIVERY_EDIT is the screen's own (it shows the
        /// edit buttons) and never reaches the controller.
        /// </summary>
        public enum UserEventStatus
        {
            DIRECT_DELIVERY_SELECTED = (int)Constants.DirectDeliveryEvents.ListItemClick,
            DIRECT_DELIVERY_PRESENT = (int)Constants.DirectDeliveryEvents.ListItemClick,
            DIRECT_DELIVERY_DELETE = (int)Constants.DirectDeliveryEvents.DeleteSelected,
            DIRECT_DELIVERY_RESET = (int)Constants.DirectDeliveryEvents.ChangeStatusSelected,
            DIRECT_DELIVERY_EDIT = -1
        }

        public enum UserEventButton
        {
            BUTTON_BACK = (int)Constants.DirectDeliveryEvents.BackButtonPressed
        }

        /// <summary>
        /// Events of the transaction list (ViewTransactionController); View_Transaction asks
        /// GetInteractionData for the list.
        /// </summary>
        public enum ViewTransactionEvent
        {
            View_Print = 0,
            View_Transaction = 0,
            View_Delete = 1,
            View_Delete_Confirm = 2,
            View_Edit = 3,
            View_IsCanDelete = 4,
            View_Logout = 6
        }

        /// <summary>
        /// Event of the street filling delivery number screen, validated by StreetFillingController.
        /// </summary>
        public enum UserEvents
        {
            ClickedContinue = (int)StreetFillingController.Anchor.MaintenanceCtrl
        }
    }
}
