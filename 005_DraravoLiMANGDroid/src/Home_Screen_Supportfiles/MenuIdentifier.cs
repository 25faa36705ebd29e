/*
 * Turns configured menu entries into home-screen tiles and runs the action for a tapped tile.
 * ValidateMenuItems reads a flow name and a parameter string from each entry by reflection and
 * picks a drawable for the tile. AssignMenuCalls later switches on that same drawable id, so the
 * icon is the only link between a configured flow and what a tap does. Most actions set a
 * MenuResult code on the calling activity and finish it; some first set shared singletons such as
 * SingleDeliveryInfo or PlantInventoryInfo. Sync and logout do network work before finishing, and
 * a static flag keeps a second sync from starting while one runs.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.Integration.Communication;
using Draravo.LiMA_NG.Model;
using Serilog;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using static Android.Graphics.Paint;

namespace Draravo.LiMA_NG.Droid.Home_Screen_Supportfiles
{
    public class MenuIdentifier
    {
        /// <summary>
        /// Being static, the flag is shared by every MenuIdentifier instance, so it blocks a second
        /// sync even when each tap uses a new instance.
        /// </summary>
        static bool bIsSynchronizing;

        /// <summary>
        /// Static and never set: the Paperless tile has its own icon and action, which marks its
        /// trip as RSP, so a trip-number tap is not marked as an RSP trip.
        /// </summary>
        static bool isRsp = false;

        // Activity result codes handed back to the home screen.
        private static class MenuResult
        {
            /// <summary>
            /// Each value is cast from a plain integer to Android's Result type so SetResult
            /// accepts it. The screen receiving the result must compare against the same numbers.
            /// </summary>
            public const Result Logout = (Result)4;
            public const Result Sync = (Result)5;
            public const Result Change_Pass = (Result)7;
            public const Result Delivery = (Result)8;
            public const Result Delivery_by_Number = (Result)13;
            public const Result PaperlessDelivery = (Result)14;
            public const Result Delivery_by_Date = (Result)15;
            public const Result ViewTrip = (Result)16;
            public const Result MultipleDelivery = (Result)17;
            public const Result PlantInventory = (Result)20;
            public const Result SingleDeliveryButton = (Result)23;
            public const Result FlowWithoutAction = (Result)25;
            public const Result SignaturePad = (Result)66;
            public const Result GoodsReceipt = (Result)67;
            public const Result CryoBatchPopupCtrl = (Result)74;
            public const Result ViewTransactionCtrl = (Result)9100;
            public const Result StreetFillingFlowCtrl = (Result)9500;
            public const Result ShipmentControlSubMenu = (Result)10100;
            public const Result MaterialMovement = (Result)12000;
            public const Result CustomInventory = (Result)16100;
            public const Result CrossDock = (Result)18100;
            public const Result UGCProcessFlowCtrl = (Result)21000;
        }

        /// <summary>
        /// Reads the entry's Flow, Label and Param string properties by reflection, so T can be any
        /// type that has them. If a property is missing, GetProperty returns null and the following
        /// GetValue throws; the catch logs this and gridItem is returned without the new label or
        /// icon. Once a case is reached the label is always copied, and only the icon differs
        /// between cases.
        /// </summary>
        public GridItems ValidateMenuItems<T>(GridItems gridItem, T item)
        {
            try
            {
                var flow = (string)typeof(T).GetProperty("Flow").GetValue(item);
                var label = (string)typeof(T).GetProperty("Label").GetValue(item);
                var param = (string)typeof(T).GetProperty("Param").GetValue(item);

                SubMenuItems[] subMenus = null;
                // Sub-menus are read only for menu-type entries, so the folder case below can only
                // match an entry already typed as menu.
                if (gridItem.menuType == MenuType.menu)
                {
                    subMenus = (SubMenuItems[])typeof(T).GetProperty("Item").GetValue(item);
                }

                // Flow names are matched exactly and case-sensitively. An unknown flow falls to
                // the default ContactUs icon, which AssignMenuCalls has no case for, so tapping
                // that tile only shows the toast message.
                switch (flow)
                {
                    case "DeliverCylinderFlowCtrl":
                    case "DirectDeliveryFlowCtrl":
                        // Change Menu Icon for Online Ordering
                        if (param.Contains("Option=Order"))
                        {
                            // Contains matches Option=Order anywhere in Param.
                            // DirectDelivery_Order is the same icon that GetDeliveryOrderFlowCtrl
                            // gives for Option=Order, so both tiles run MultipleDeliveryBtnClick
                            // with the by-order request type, not DirectDeliveryBtnClick.
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.DirectDelivery_Order;
                        }
                        else
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.DirectDelivery;
                        }
                        break;
                    case "SynchronizeFlowCtrl":
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.Button_Sync;
                        break;
                    case "ExitApplicationFlowCtrl":
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.Button_Logout;
                        break;
                    case "PasswordChangeFlowCtrl":
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.ButtonChangePass;
                        break;
                    case "ManageTripFlowCtrl":
                        // Param must equal one of the three options exactly, with no extra keys
                        // and no change of case; anything else gets ContactUs.
                        if (param == "Option=DownloadMyTrip")
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.Download_Trip_By_Date;
                        }
                        else if (param == "Option=ViewTrip")
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.ViewTRIP;
                        }
                        else if (param == "Option=DownloadTripNo")
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.download_trip;
                        }
                        else
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.ContactUs;
                        }
                        break;
                    case "RetailDeliverFlowCtrl":
                        // Unlike most flows here, this comparison ignores case by upper-casing
                        // both sides, so "option=downloadsingledelivery" also matches.
                        if (param != null && param.ToUpper().Equals("Option=DownloadSingleDelivery".ToUpper()))
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.Download_Delivery_By_Number;
                        }
                        else if (param.ToUpper().Equals("Option=DownloadSingleDeliveryOnline".ToUpper()))
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.Delivery_OnlineON;
                        }
                        else
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.ContactUs;
                        }
                        break;
                    case "InventoryFlowCtrl":
                    case "PlantInventoryFlowCtrl":
                        // The checks run in order. A Param such as "TransId=51;Option=Online" ends
                        // with the online option and gets Cy_Inv_ON, not CustomerInventory;
                        // TRANSID=51 wins only when the string does not end with Option=Online.
                        if (param.ToUpper().EndsWith("Option=Online".ToUpper()))
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.Cy_Inv_ON;
                        }
                        else if (param.ToUpper().Contains("TRANSID=51"))
                        {
                            // CustomerInventoryFlowCtrl gets this same icon, so this tile also
                            // runs CustomInventoryBtnClick rather than the plant-inventory action.
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.CustomerInventory;
                        }
                        else
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.Cy_Inv;
                        }
                        break;
                    case "MaterialMovementFlowCtrl":
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.Material_Movement;
                        break;
                    case "CustomerInventoryFlowCtrl":
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.CustomerInventory;
                        break;
                    case "CrossDockFlowCtrl":
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.CrossDock;
                        break;
                    case "UGCProcessFlowCtrl":
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.UGCProcess;
                        break;
                    case "GoodsReceiptFlowCtrl":
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.Goods_Receipt;
                        break;
                    case "ViewTransactionFlowCtrl":
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.ViewTransaction;
                        break;
                    case "LoadCylinderFlowCtrl":
                    case "UnloadFlowCtrl":
                        // The whole Param is matched exactly and case-sensitively, so "TransId=80"
                        // and "TransId=80;Option=Online" get different icons. A reordered
                        // "Option=Online;TransId=80" falls to ShipmentControl, which
                        // AssignMenuCalls has no case for.
                        switch (param)
                        {
                            case "TransId=80":
                                gridItem.label = label;
                                gridItem.imageIcon = Resource.Drawable.Enter_Load;
                                break;
                            case "TransId=82":
                                gridItem.label = label;
                                gridItem.imageIcon = Resource.Drawable.Delivery_Load;
                                break;
                            case "TransId=81":
                                gridItem.label = label;
                                gridItem.imageIcon = Resource.Drawable.Edit_Load;
                                break;
                            case "TransId=80;Option=Online":
                                gridItem.label = label;
                                gridItem.imageIcon = Resource.Drawable.Enter_LoadON;
                                break;
                            case "TransId=81;Option=Online":
                                gridItem.label = label;
                                gridItem.imageIcon = Resource.Drawable.Edit_LoadON;
                                break;
                            case "TransId=83":
                                gridItem.label = label;
                                gridItem.imageIcon = Resource.Drawable.Return_Load;
                                break;
                            default:
                                gridItem.label = label;
                                gridItem.imageIcon = Resource.Drawable.ShipmentControl;
                                break;
                        }
                        break;
                    case "GetDeliveryOrderFlowCtrl":
                        // Shipment and Order map to the two icons that AssignMenuCalls sends to
                        // MultipleDeliveryBtnClick with the by-shipment or by-order request type.
                        if (param == "Option=Shipment")
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.DirectDelivery_Shipment;
                        }
                        else if (param == "Option=Order")
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.DirectDelivery_Order;
                        }
                        else
                        {
                            gridItem.label = label;
                            gridItem.imageIcon = Resource.Drawable.ContactUs;
                        }
                        break;
                    case "PaperlessFlowCtrl":
                        gridItem.label = label;
                        // Its own icon, so the tap runs PaperlessDeliveryBtnClick.
                        gridItem.imageIcon = Resource.Drawable.PaperlessDelivery;
                        break;
                    case "SignaturePadFlowCtrl":
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.SignaturePad;
                        break;
                    case "StreetFillingFlowCtrl":
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.StreetFilling;
                        break;
                    case "CryoBatchFlowCtrl":
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.CryoBatch;
                        break;
                    // Matches only when Flow is null and sub-menus were read. The tile is then
                    // turned into a folder and its menuType is changed too. A null Flow without
                    // sub-menus falls to the default case.
                    case null when subMenus != null:
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.Folder;
                        gridItem.menuType = MenuType.folder;
                        break;
                    default:
                        gridItem.label = label;
                        gridItem.imageIcon = Resource.Drawable.ContactUs;
                        break;
                }
            }
            catch (Exception exception)
            {
                // Log.
                NGLog.Logger().Error(exception, "Exception");
            }
            // The caller gets back the updated label, icon and, for folders, menuType.
            return gridItem;
        }

        /// <summary>
        /// Dispatches on the drawable id that ValidateMenuItems gave the tile, so two flows given
        /// the same icon take the same action. type and label are used only by the folder case.
        /// message is the toast shown for any icon without a case, such as ContactUs or
        /// ShipmentControl. Any exception, including one from the awaited sync or end-shift upload,
        /// is logged and swallowed, which leaves the activity open.
        /// </summary>
        public async Task AssignMenuCalls(int icon, string label, MenuType type, string message, Activity activity)
        {
            try
            {
                switch (icon)
                {
                    case Resource.Drawable.Folder:
                        // The folder choice travels through the static
                        // ConfigurationController.SelectedMenuFolder, not through the result code.
                        FolderBtnClick(type, label, activity);
                        break;
                    case Resource.Drawable.DirectDelivery:
                        DirectDeliveryBtnClick(activity);
                        break;
                    case Resource.Drawable.Button_Logout:
                    case Resource.Drawable.home_logoff:
                        // home_logoff is also accepted here, although ValidateMenuItems never
                        // assigns it. The end-shift message is awaited first; if it throws, the
                        // catch below skips LogoutBtnClick and the user stays on the home screen.
                        await GenerateAndUploadEndShiftMsg();
                        LogoutBtnClick(activity);
                        break;
                    case Resource.Drawable.ButtonChangePass:
                        ChangePasswordBtnClick(activity);
                        break;
                    case Resource.Drawable.Button_Sync:
                        await SyncBtnClick(activity);
                        break;

                    //handles deliver by trip number button
                    case Resource.Drawable.download_trip:
                        TripDeliverybyNumberBtnClick(activity);
                        break;

                    //handles deliver by trip date button
                    case Resource.Drawable.Download_Trip_By_Date:
                        // The singleton flag is set before SetResult and Finish. This is what
                        // separates the by-date path from the trip-number path, which sets
                        // nothing.
                        TripDeliveryInfo.Instance.IsFromTripDate = true;
                        TripDeliverybyDateBtnClick(activity);
                        break;

                    //handles View trip button
                    case Resource.Drawable.ViewTRIP:
                        TripDeliveryInfo.Instance.IsFromTripSelection = true;
                        ViewTripsBtnClick(activity);
                        break;
                    case Resource.Drawable.Download_Delivery_By_Number:
                        // SetResult and Finish run first, and the SingleDeliveryInfo flags are set
                        // right after in the same synchronous run on the UI thread, before Android
                        // delivers the result. The offline case sets RequestType to Dod; the
                        // online case below leaves RequestType as it was.
                        SingleDeliveryBtnClick(activity);
                        SingleDeliveryInfo.Instance.IsSingleDeliveryOnline = false;
                        SingleDeliveryInfo.Instance.SwitchedToOnline = false;
                        SingleDeliveryInfo.Instance.RequestType = (CommonBase.DeliveryDueListRequestTypes?)CommonBase.DeliveryDueListRequestTypes.Dod;
                        break;
                    case Resource.Drawable.Delivery_OnlineON:
                        SingleDeliveryBtnClick(activity);
                        SingleDeliveryInfo.Instance.IsSingleDeliveryOnline = true;
                        SingleDeliveryInfo.Instance.SwitchedToOnline = true;
                        break;

                    //handles View transaction button
                    case Resource.Drawable.ViewTransaction:
                        ViewTransactionBtnClick(activity);
                        break;

                    case Resource.Drawable.Enter_Load:
                        // Each load icon passes back the exact Param string that chose it, so the
                        // shipment-control step receives the same TransId and option that was
                        // configured.
                        ShipmentControlSubMenuBtnClick(activity, "TransId=80");
                        break;
                    case Resource.Drawable.Enter_LoadON:
                        ShipmentControlSubMenuBtnClick(activity, "TransId=80;Option=Online");
                        break;
                    case Resource.Drawable.Delivery_Load:
                        ShipmentControlSubMenuBtnClick(activity, "TransId=82");
                        break;
                    case Resource.Drawable.Edit_Load:
                        ShipmentControlSubMenuBtnClick(activity, "TransId=81");
                        break;
                    case Resource.Drawable.Edit_LoadON:
                        ShipmentControlSubMenuBtnClick(activity, "TransId=81;Option=Online");
                        break;
                    case Resource.Drawable.Return_Load:
                        ShipmentControlSubMenuBtnClick(activity, "TransId=83");
                        break;
                    case Resource.Drawable.CustomerInventory:
                        CustomInventoryBtnClick(activity);
                        break;
                    case Resource.Drawable.CrossDock:
                        CrossDockBtnClick(activity);
                        break;

                    case Resource.Drawable.Cy_Inv:
                        // Offline and online plant inventory share one result code; only the
                        // PlantInventoryInfo flags set here tell them apart.
                        PlantInventoryInfo.Instance.IsplantInventoryOnline = false;
                        PlantInventoryInfo.Instance.SwitchedToOnline = false;
                        PlantInventoryBtnClick(activity);
                        break;
                    case Resource.Drawable.Cy_Inv_ON:
                        PlantInventoryInfo.Instance.IsplantInventoryOnline = true;
                        PlantInventoryInfo.Instance.SwitchedToOnline = true;
                        PlantInventoryBtnClick(activity);
                        break;
                    case Resource.Drawable.DirectDelivery_Shipment:
                        // By-shipment and by-order delivery both return the MultipleDelivery
                        // result; only RequestType distinguishes them.
                        MultipleDeliveryBtnClick(activity);
                        SingleDeliveryInfo.Instance.IsSingleDeliveryOnline = false;
                        SingleDeliveryInfo.Instance.SwitchedToOnline = false;
                        SingleDeliveryInfo.Instance.RequestType = (CommonBase.DeliveryDueListRequestTypes?)CommonBase.DeliveryDueListRequestTypes.MultipleDeliveryByShipment;
                        break;
                    case Resource.Drawable.DirectDelivery_Order:
                        MultipleDeliveryBtnClick(activity);
                        SingleDeliveryInfo.Instance.IsSingleDeliveryOnline = false;
                        SingleDeliveryInfo.Instance.SwitchedToOnline = false;
                        SingleDeliveryInfo.Instance.RequestType = (CommonBase.DeliveryDueListRequestTypes?)CommonBase.DeliveryDueListRequestTypes.MultipleDeliveryByOrder;
                        break;
                    case Resource.Drawable.UGCProcess:
                        UGCProcessBtnClick(activity);
                        break;
                    // Only the Paperless action reaches this case; the tile built for Paperless
                    // uses this icon.
                    case Resource.Drawable.PaperlessDelivery:
                        PaperlessDeliveryBtnClick(activity);
                        break;
                    case Resource.Drawable.SignaturePad:
                        SignaturePadBtnClick(activity);
                        break;
                    case Resource.Drawable.Goods_Receipt:
                        GoodsReceiptBtnClick(activity);
                        break;
                    case Resource.Drawable.Material_Movement:
                        MaterialMovementBtnClick(activity);
                        break;
                    case Resource.Drawable.StreetFilling:
                        StreetFillingBtnClick(activity);
                        break;
                    case Resource.Drawable.CryoBatch:
                        CryoBatchBtnClick(activity);
                        break;
                    default:
                        // Reached for any icon not listed above, including ContactUs and
                        // ShipmentControl, which ValidateMenuItems hands out for unrecognised
                        // parameters.
                        Toast.MakeText(activity, message, ToastLength.Long).Show();
                        break;
                }
            }
            catch (Exception exception)
            {
                //log.
                NGLog.Logger().Error(exception, "Exception");
            }
        }

        private void GoodsReceiptBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.GoodsReceipt);
            activity.Finish();
        }

        private void SignaturePadBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.SignaturePad);
            activity.Finish();
        }
        private void FolderBtnClick(MenuType type, string label, Activity activity)
        {
            ConfigurationController.SelectedMenuFolder = label;
            activity.SetResult(MenuResult.FlowWithoutAction);
            activity.Finish();
        }

        private void DirectDeliveryBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.Delivery);
            activity.Finish();
        }

        /// <summary>
        /// Only the LiMA-LT template sends the end-shift message. For any other template this
        /// completes at once and logout goes ahead.
        /// </summary>
        private async Task GenerateAndUploadEndShiftMsg()
        {
            var controller = new HomeController();

            // Generate and upload "END" shift msg
            if (CommonBase.Template == "LiMA-LT")
                await controller.ProcessUserEvent((int)HomeController.EventIdentifier.EndShiftMsg, (int)HomeController.EventType.EndShiftMsg);
        }

        private void LogoutBtnClick(Activity activity)
        {

            activity.SetResult(MenuResult.Logout);
            activity.Finish();

        }

        /// <summary>
        /// Password change needs the server, so with no connectivity the tap only rumbles and shows
        /// a toast, and the home screen stays open.
        /// </summary>
        private void ChangePasswordBtnClick(Activity activity)
        {
            HomeController controller = new HomeController();
            string error_txt = activity.GetString(Resource.String.ConnectionError);
            if (!controller.CheckForConnectivity())
            {
                CommonBase.playRumble(CommonBase.Sound.FAILURE);
                Android.Widget.Toast.MakeText(activity, error_txt, ToastLength.Long).Show();
            }
            else
            {
                activity.SetResult(MenuResult.Change_Pass);
                activity.Finish();
            }

        }

        /// <summary>
        /// The order of steps is: check the guard, check connectivity, show any password warning
        /// and a spinner, then await a full server sync. The Sync result is set only after success.
        /// On an activity implementing IPopUpDisplayService, finishing waits for the user to press
        /// OK; otherwise it happens right after the toast. Failures show a message and leave the
        /// activity open.
        /// </summary>
        private async Task SyncBtnClick(Activity activity)
        {
            ProgressDialog dialog = null;
            // A tap during a running sync returns at once and shows no message.
            if (bIsSynchronizing)
            {
                return;
            }

            try
            {
                HomeController controller = new HomeController();
                if (!controller.CheckForConnectivity())
                {
                    CommonBase.playRumble(CommonBase.Sound.FAILURE);
                    if (activity is IPopUpDisplayService)
                    {
                        (activity as IPopUpDisplayService).ShowPopupOk(activity.GetString(Resource.String.ConnectionError), null);
                    }
                    else
                    {
                        Android.Widget.Toast.MakeText(activity, activity.GetString(Resource.String.ConnectionError), ToastLength.Long).Show();
                    }
                }
                else
                {
                    // Set only once connectivity is confirmed. The finally block clears it on
                    // every path, including the offline path where it was never set.
                    bIsSynchronizing = true;

                    // A null or empty warning shows nothing; otherwise the toast appears before
                    // the spinner.
                    String warning = Communicator.Instance.ShowPasswordWarningMessage();
                    if (!String.IsNullOrEmpty(warning)) {
                        Android.Widget.Toast.MakeText(activity, warning, ToastLength.Long).Show();
                    }

                    // Kept in a local declared outside the try, so finally can dismiss the dialog
                    // whether Sync succeeds or throws.
                    dialog = ProgressDialog.Show(activity, string.Empty, activity.GetString(Resource.String.Preparing), false);
                    dialog.SetProgressStyle(Android.App.ProgressDialogStyle.Spinner);
                    await ServerManagerFactory.Instance.Manager.Sync(false);
                    
                    // finally dismisses the spinner as soon as the popup is shown, while SetResult
                    // and Finish wait for the popup's OK callback.
                    if (activity is IPopUpDisplayService)
                    {
                        (activity as IPopUpDisplayService).ShowPopupOk(activity.GetString(Resource.String.sync_successful), (s, e) =>
                     {
                         activity.SetResult(MenuResult.Sync);
                         activity.Finish();
                     });
                    }
                    else
                    {
                        Android.Widget.Toast.MakeText(activity, activity.GetString(Resource.String.sync_successful), ToastLength.Long).Show();
                        activity.SetResult(MenuResult.Sync);
                        activity.Finish();
                    }
                }
            }
            catch (Integration.Communication.ProtocolException exception)
            {
                NGLog.Logger().Error(exception, "Exception while sync action");

                // NoConnection gets the more specific ConnectionFailed text. Every other protocol
                // reason, and any other exception below, gets the default sync_failed text.
                if (exception.ExceptionReason.Equals(Integration.Communication.ProtocolException.Reason.NoConnection))
                {
                    ShowSyncFailMsg(activity, Resource.String.ConnectionFailed);
                }
                else
                {
                    ShowSyncFailMsg(activity);
                }
            }
            catch (Exception exception)
            {
                NGLog.Logger().Error(exception, "Exception while sync action");
                ShowSyncFailMsg(activity);
            }
            finally
            {
                bIsSynchronizing = false;
                if (dialog != null)
                {
                    dialog.Dismiss();
                }
            }
        }

        /// <summary>
        /// Shared failure feedback: a rumble, then a popup when the activity can show one,
        /// otherwise a long toast. msgId defaults to sync_failed.
        /// </summary>
        private static void ShowSyncFailMsg(Activity activity, int msgId = Resource.String.sync_failed)
        {
            CommonBase.playRumble(CommonBase.Sound.FAILURE);
            if (activity is IPopUpDisplayService)
            {
                (activity as IPopUpDisplayService).ShowPopupOk(activity.GetString(msgId),null);
            }
            else
            {
                Android.Widget.Toast.MakeText(activity, activity.GetString(msgId), ToastLength.Long).Show();
            }
        }

        private void TripDeliverybyNumberBtnClick(Activity activity)
        {
            // Because isRsp is false, this branch is skipped, and CommonBase.isRspTrip keeps
            // whatever value it had instead of being cleared.
            if (isRsp)
            {
                CommonBase.isRspTrip = true;
            }

            activity.SetResult(MenuResult.Delivery_by_Number);
            activity.Finish();
        }
        private void PaperlessDeliveryBtnClick(Activity activity)
        {
            // Once set here, the shared CommonBase.isRspTrip flag stays true; nothing in this
            // class sets it back to false.
            CommonBase.isRspTrip = true;
            activity.SetResult(MenuResult.PaperlessDelivery);
            activity.Finish();
        }

        private void TripDeliverybyDateBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.Delivery_by_Date);
            activity.Finish();
        }
        private void SingleDeliveryBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.SingleDeliveryButton);
            activity.Finish();
        }

        private void ViewTripsBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.ViewTrip);
            activity.Finish();
        }
        private void ViewTransactionBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.ViewTransactionCtrl);
            activity.Finish();
        }

        /// <summary>
        /// subMenuTransID is one of the exact strings from AssignMenuCalls, for example
        /// "TransId=81;Option=Online" for Edit_LoadON. It is handed to a new
        /// ShipmentControlController before the ShipmentControlSubMenu result is set.
        /// </summary>
        private void ShipmentControlSubMenuBtnClick(Activity activity, string subMenuTransID)
        {
            (new ShipmentControlController()).SetShipmentMenuTransID(subMenuTransID);
            activity.SetResult(MenuResult.ShipmentControlSubMenu);
            activity.Finish();
        }
        private void PlantInventoryBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.PlantInventory);
            activity.Finish();
        }
        private void CustomInventoryBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.CustomInventory);
            activity.Finish();
        }
        private void UGCProcessBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.UGCProcessFlowCtrl);
            activity.Finish();
        }
        private void CrossDockBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.CrossDock);
            activity.Finish();
        }
        private void MaterialMovementBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.MaterialMovement);
            activity.Finish();
        }
        private void MultipleDeliveryBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.MultipleDelivery);
            activity.Finish();
        }
        private void StreetFillingBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.StreetFillingFlowCtrl);
            activity.Finish();
        }
        private void CryoBatchBtnClick(Activity activity)
        {
            activity.SetResult(MenuResult.CryoBatchPopupCtrl);
            activity.Finish();
        }
       
    }
}
