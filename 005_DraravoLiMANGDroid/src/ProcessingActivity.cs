/*
 * Runs the landscape street filling screen. It loads the delivery number and the line items
 * already recorded from the controller and shows them in a list. User actions such as manual add,
 * quantity edits, delete, reset, finalize and the printer menu items are sent to the controller as
 * an event number with a dictionary of inputs. Most controller answers go through ProcessResult,
 * which chooses a popup, a follow-up event or finishing the activity from the result code and the
 * owner string. A long click, handled by ItemLongClickStreetFilling, starts delete mode, where
 * ticked checkboxes fill deleteItems. The line list and the delivery number view are static so the
 * static UpdateQuantity can reach them, so OnCreate must run before any quantity is edited.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using AToolbar = Android.Support.V7.Widget.Toolbar;
using Android.Views.InputMethods;

using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using DBModels = Draravo.LiMA_NG.Model;
using AlertDialog = Android.App.AlertDialog;

namespace Draravo.LiMA_NG.Droid
{

    /// <summary>
    /// Pins the screen to landscape, and MainLauncher = false keeps it out of the launcher, so it
    /// is only opened by an intent.
    /// </summary>
    [Activity(Label = "ProcessingActivity", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
    public class ProcessingActivity : LNGActivity
    {
        /// <summary>
        /// Keys and modes of the data this screen sends the street filling controller.
        /// </summary>
        private static class ProcessingConstants
        {
            public const string Key_Mode = "Mode";
            public const string Key_Items = "Items";
            public const string Key_itemId = "itemId";
            public const string Key_Quantity = "Quantity";
            public const string UserMode_Finalize = "FinalizeItem";
        }

        /// <summary>
        /// Static because the static UpdateQuantity reads it. OnCreate replaces it with an empty
        /// list, and LoadInteractionData and SaveStreetFillingData append to it. The adapter is
        /// built over this same instance, so clearing it empties the view once the adapter is
        /// notified.
        /// </summary>
        public static List<StreetFillingLineItems> lstItems;
        StreetFillingListAdapter listAdapter;
        /// <summary>
        /// Static for the same reason as lstItems: ProcessUpdateQuantity reads the delivery number
        /// from it without an activity instance.
        /// </summary>
        private static TextView tvDeliveryNumber;
        /// <summary>
        /// Set from ItemLongClickStreetFilling when a row is long-clicked, and reset by the toolbar
        /// icon or by a finished delete.
        /// </summary>
        internal bool IsDeleteMode = false; internal ImageButton btnDelete;
        internal AdapterView Parent;
        internal View View;
        ProgressDialog progressDialog;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // Android only accepts window features before the content view is set, so this call
            // must stay ahead of SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);
            
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.StreetFillingProcessing);
                InitializeBurgerMenu(Resource.Id.toolbar, Resource.Id.drawerLayout, Resource.Id.nav_view);

                // A fresh list on each creation, because LoadInteractionData appends rather than
                // replaces; keeping the static list of an earlier instance would show its lines
                // twice.
                lstItems = new List<StreetFillingLineItems>();
                FindViewById<FloatingActionButton>(Resource.Id.fab).Click += AddDetailsManually_Click;
                btnDelete = FindViewById<ImageButton>(Resource.Id.btnDelete);
                btnDelete.Click += DeleteBtn_Click;
                FindViewById<Button>(Resource.Id.btn_Finalize).Click += OnFinalizeClick;
                tvDeliveryNumber = FindViewById<TextView>(Resource.Id.tv_deliveryno);

                //SFDeliveryNumber
                await SetDeliveryNumberText();                                   
                // OnCreate returns to Android at the first await, so the screen shows an empty
                // list until the delivery number and then the lines arrive. A failure in either
                // call lands in the catch below.
                await LoadInteractionData();
            }
            catch (Exception ex)
            {
                // Any setup failure, including a failed controller call, is shown once, and the
                // activity closes with Cancel when the user confirms.
                ShowPopupOk($"Exception '{ex.GetType()}' while initializing processing activity - {ex.Message}", (s, e) =>
                {
                    Finish(ProcessFlowConstants.actionResultCode.Cancel);
                });
                NGLog.Logger().Error(ex, "Exception while initializing street filling processing activity");
            }        
        }

        private async void OnFinalizeClick(object sender, EventArgs e)
        {
            ProgressDialog progressDialog = null;
            try
            {                                                                       
                // With no recorded line, finalizing is refused locally with msg_noitems, so the
                // controller only gets finalize requests for a non-empty delivery.
                if (lstItems.Count > 0)
                {
                    ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.busy_text));                   
                    var input = new Dictionary<string, object>
                    {
                       { ProcessingConstants.Key_Mode, ProcessingConstants.UserMode_Finalize },
                       { "DeliveryNumber", tvDeliveryNumber.Text.Trim() }
                    };

                    // StartNew with a lambda that returns the controller's task yields a task of a
                    // task. This await unwraps the outer task, the next await waits for the
                    // controller itself, and so reading Result afterwards does not block the UI
                    // thread.
                    var finaliseTripTask = await Task.Factory.StartNew(() => { return GetController().ProcessUserEvent((int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.FinalizeItem, input); });
                    await finaliseTripTask;
                    HideProgressBar(progressDialog);
                    ProcessResult(finaliseTripTask.Result);
                }
                else
                {
                    ShowPopupOk(Resources.GetString(Resource.String.msg_noitems), null);
                }
            }
            catch (Exception ex)
            {
                // An exception here hides the busy dialog, is shown to the user and is logged.
                if (progressDialog != null)
                    HideProgressBar(progressDialog);
                ShowPopupOk($"Exception '{ex.GetType()}' while finalizing - {ex.Message}", null);
                NGLog.Logger().Error(ex, "Exception while finalizing street filling processing activity");
            }
        }

        private void DeleteBtn_Click(object sender, EventArgs e)
        {            
            // Sends only the number of ticked lines. A Success answer owned by
            // ValidateItemForDelete then asks for confirmation in ProcessResult, and only the yes
            // answer runs PrcoessDelete.
            var data = new Dictionary<string, object>
            {
                { "Owner", StreetFillingController.Owner.Delete.ToString() },
                { "ItemCount", deleteItems.Count }
            };
            ProcessResult(GetController().ValidateUserInput((int)ProcessFlowConstants.processType.StreetFilling, data));
        }

        private async Task SetDeliveryNumberText()
        {            
            // Reads the SFDeliveryNumber entry of the GetDeliveryNumber data, and a null or blank
            // value leaves the view empty. The trimmed text of this view is what finalize, submit,
            // print answers and quantity updates send as DeliveryNumber.
            string data = (await GetController().GetInteractionData(null, (int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.GetDeliveryNumber))["SFDeliveryNumber"] as String;
            tvDeliveryNumber.Text = (string.IsNullOrWhiteSpace(data) ? string.Empty : data);
           
        }

        public override void OnBackPressed()
        {
            // Back finishes the activity with the Cancel result code instead of using the default
            // back behaviour.
            Finish(ProcessFlowConstants.actionResultCode.Cancel);
        }

        protected void AddDetailsManually_Click(object sender, EventArgs e)
        {
            try
            {
                FragmentTransaction ft = FragmentManager.BeginTransaction();

                // A dialog fragment still registered under the tag is removed in the same
                // transaction, so a second tap does not stack two add dialogs.
                Android.App.Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    ft.Remove(prev);
                }
                ft.AddToBackStack("dailog");

                // Create and show the dialog.
                var newFragment = AddStreetFillingManually.NewInstance(this);
                // Not cancelable, so back or a tap outside does not dismiss the add dialog.
                newFragment.Cancelable = false;
                newFragment.Show(ft, "dialog");
            }
            catch (Exception es)
            {
                NGLog.Logger().Error(es, "Exception");
            }

        }

        protected override void InitializeBurgerMenu(int toolbarResourceID, int drawerResourceID, int navigationResourceID, Dictionary<int, int> menuItems = null)
        {
            // Forwards to the base menu setup without menuItems, so a map passed here is dropped
            // and the base default applies.
            base.InitializeBurgerMenu(toolbarResourceID, drawerResourceID, navigationResourceID);
        }

        /// <summary>
        /// The caller has to tell four outcomes apart. An exception carries a message for the user.
        /// The ValidationSuccess owner name means the input passed. Other text comes from a Success
        /// answer owned by AddManuallyFragment. An empty string means no owner matched.
        /// </summary>
        internal string ValidateInput(Dictionary<string, object> data)
        {            
            // TankID, Material and Qty must be strings, because any other type reads as null here;
            // a missing key makes the dictionary indexer throw KeyNotFoundException.
            string TanksID = (data as Dictionary<string, object>)["TankID"] as string;
            string Material = (data as Dictionary<string, object>)["Material"] as string;
            string Qty = (data as Dictionary<string, object>)["Qty"] as string;
            // Duplicate check against the local list: tank and material are compared ignoring
            // case, and quantity as an exact string. With a line T1/M1/10, the input t1/m1/10 is
            // rejected with msg_rcvd, while t1/m1/10.0 goes on to the controller.
            if (lstItems.Any(x => x.TankId.Equals(TanksID, StringComparison.OrdinalIgnoreCase) && x.Material.Equals(Material, StringComparison.OrdinalIgnoreCase) && x.Quantity.Equals(Qty)))
            {
                throw new Exception(Resources.GetString(Resource.String.msg_rcvd));
            }
            // The anchor value is passed in the slot where other calls pass the process type.
            var controllerResult = this.GetController().ValidateUserInput((int)StreetFillingController.Anchor.StandardMaterialCtrl_Speedy, data);
            if (controllerResult.Result == LNGControllerResult.ResultCode.Failed)
            {
                if (controllerResult.Owner == StreetFillingController.Views.AddManuallyFragment.ToString())
                {
                    throw new Exception(controllerResult.Data as string);                   
                }
            }
            else if (controllerResult.Result == LNGControllerResult.ResultCode.Success)
            {
                if (controllerResult.Owner == StreetFillingController.Views.AddManuallyFragment.ToString())
                {                    
                    return controllerResult.Data as string;
                }
            }           
            else if (controllerResult.Result == LNGControllerResult.ResultCode.ValidationOk)
            {
                // A Failed or Success answer with any other owner, or any other result code, falls
                // through to the empty string.
                if (controllerResult.Owner == StreetFillingController.Owner.ValidationSuccess.ToString())
                {
                    return StreetFillingController.Owner.ValidationSuccess.ToString();
                }                
            }
            return string.Empty;
        }

        internal async Task SaveStreetFillingData(Dictionary<string, object> data)
        {
            // Only a Navigation answer owned by Submit adds a line. Every other answer is dropped
            // without a message.
            var processResult = await this.GetController().ProcessUserEvent((int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.Submit, data);
            if (processResult.Result == LNGControllerResult.ResultCode.Navigation)
            {
                if (processResult.Owner == StreetFillingController.UserEvents.Submit.ToString())
                {
                    var res = processResult.Data as DBModels.DeliveryItemActual;
                    // A null tank id becomes an empty string, so the comparison in ValidateInput
                    // can call Equals on every line. The adapter is then rebuilt over the longer
                    // list.
                    lstItems.Add(new StreetFillingLineItems { Id = res.id, TankId = res.tankid == null ? string.Empty : res.tankid, Material = res.material_number, Quantity = res.quantity_actual, MaterialId = res.material_id });
                    BindListViewAdapter();
                }
            }
        }

        protected async void PrcoessDelete()
        {
            try
            {
                // With nothing ticked, no event is sent. Ids go as strings in the Items entry, and
                // a Success answer owned by DeleteBarcodes is what clears the screen in
                // ProcessResult.
                if (deleteItems.Count > 0)
                {                    
                    List<string> selectedItems = new List<string>();
                    foreach (var item in deleteItems)
                    {
                        selectedItems.Add(item.Id.ToString());
                    }
                    var input = new Dictionary<string, object> {
                        { ProcessingConstants.Key_Mode, StreetFillingController.UserEvents.DeleteItems.ToString() },
                        { ProcessingConstants.Key_Items, selectedItems }
                    };
                    ProcessResult(await this.GetController().ProcessUserEvent((int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.DeleteItems, input));                 
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and delete mode and the ticked items stay as they were.
                NGLog.Logger().Error(ex, "Exception");
            }
        }
        protected async Task PrcoessReset()
        {
            // Sends the id of every line, not only the ticked ones, with the Reset event, and an
            // empty list sends nothing. There is no catch, so a failure propagates to the awaiting
            // confirmation handler.
            if (lstItems.Count > 0)
            {
                List<string> selectedItems = new List<string>();
                foreach (var item in lstItems)
                {
                    selectedItems.Add(item.Id.ToString());
                }
                var input = new Dictionary<string, object> {
                    { ProcessingConstants.Key_Mode, StreetFillingController.UserEvents.Reset.ToString() },
                    { ProcessingConstants.Key_Items, selectedItems }
                };
                ProcessResult(await this.GetController().ProcessUserEvent((int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.Reset, input));
            }            
        }


        void ProcessResult(LNGControllerResult response)
        {
            // Dispatches on the result code first and then on the owner string. A pair that
            // matches no branch is ignored, and an exception raised while handling is only logged.
            // Several branches start further controller events whose answers come back into this
            // method.
            try
            {
                if (response.Result == LNGControllerResult.ResultCode.Success)
                {                   
                    if (response.Owner == "ValidateItemForDelete")
                    {
                        // Declared before ShowPopupYesNo assigns it, so the yes handler can
                        // capture the variable and dismiss the dialog that was shown; the no
                        // answer has no handler.
                        AlertDialog alertDialog = null;                         
                        alertDialog = ShowPopupYesNo(response.Data as string, (s, e) =>
                        {
                            DismissDialog(alertDialog);
                            PrcoessDelete();
                        }, null);
                    }
                    else if (response.Owner == "ValidateItemForReset")
                    {
                        AlertDialog alertDialog = null;                        
                        alertDialog = ShowPopupYesNo(response.Data as string, async (s, e) =>
                        {
                            DismissDialog(alertDialog);
                            await PrcoessReset();
                        }, null);
                    }
                    else if (response.Owner == "DeleteBarcodes")
                    {
                        // A finished delete clears both lists, leaves delete mode, restores the
                        // back icon and reloads the lines from the controller. lstItems must be
                        // cleared first because LoadInteractionData appends.
                        deleteItems.Clear();
                        lstItems.Clear();
                        IsDeleteMode = false;
                        btnDelete.Visibility = ViewStates.Gone;
                        ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ABC_ic_ab_back_material);
                        LoadInteractionData();
                        listAdapter.NotifyDataSetChanged();
                    }
                }
                else if (response.Result == LNGControllerResult.ResultCode.ShowMessage)
                {
                    if (response.Owner == "ValidateItem")
                    {
                        ShowPopupOk(response.Data as string, null);
                    }
                    else if (response.Owner == StreetFillingController.Owner.AddItemConfirmation.ToString())
                    {                        
                        // Both answers send the same Submit event with the delivery number on a
                        // thread-pool task and route the answer back into this method. Only the
                        // yes path dismisses the question dialog explicitly.
                        var input = new Dictionary<string, object> {                            
                            { "DeliveryNumber", tvDeliveryNumber.Text.Trim() } 
                        };
                        AlertDialog dialog = null;
                        dialog = ShowPopupYesNo(response.Data as string, async (s, e) =>
                        {
                            ProgressDialog progressDialog = null;
                            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.busy_text));
                            var processResult = await Task.Factory.StartNew(() => { return this.GetController().ProcessUserEvent((int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.Submit, input); });
                            await processResult;
                            DismissDialog(dialog);
                            HideProgressBar(progressDialog);
                            ProcessResult(processResult.Result);
                        }, async (s, e) =>
                        {
                            ProgressDialog progressDialog = null;
                            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.busy_text));
                            var processResult = await Task.Factory.StartNew(() => { return this.GetController().ProcessUserEvent((int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.Submit, input); });
                            await processResult;
                            HideProgressBar(progressDialog);
                            ProcessResult(processResult.Result);
                        });
                    }
                    else if (response.Owner == StreetFillingController.Owner.AddSFListItem.ToString())
                    {
                        ShowPopupOk(response.Data as string, null);
                    }
                    else if (response.Owner == StreetFillingController.Views.AddManuallyFragment.ToString() || response.Owner == StreetFillingController.Owner.OkPopUp.ToString())
                    {
                        ShowPopupOk(response.Data as string, null);
                    }
                    else if (response.Owner == StreetFillingController.Owner.PrintConfirm.ToString())
                    {
                        // The answer to the print question finalises with or without printing.
                        var answer = new Dictionary<string, object> { { "DeliveryNumber", tvDeliveryNumber.Text.Trim() } };
                        // Neither answer shows a busy dialog, and each controller answer is
                        // dispatched here again.
                        ShowPopupYesNo(response.Data as string,
                            async (s, e) => ProcessResult(await GetController().ProcessUserEvent((int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.AnswerYes, answer)),
                            async (s, e) => ProcessResult(await GetController().ProcessUserEvent((int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.AnswerNo, answer)));
                    }
                }
                else if (response.Result == LNGControllerResult.ResultCode.Failed)
                {
                    if (response.Owner == StreetFillingController.Views.AddManuallyFragment.ToString())
                    {
                        ShowPopupOk(response.Data as string, null);
                    }
                    else if (response.Owner == StreetFillingController.Owner.Validation.ToString() || response.Owner == StreetFillingController.Owner.PrinterLayout.ToString())
                    {
                        ShowPopupOk(response.Data as string, null);
                    }
                }
                else if (response.Result == LNGControllerResult.ResultCode.Navigation)
                {
                    if (response.Owner == "Finalize")
                    {
                        // Finalize first deregisters barcodes, then finishes with Cancel and sets
                        // IsMainMenu to the string true in the result bundle.
                        DeregisterForBarcodes();
                        LNGActivityResultBundle resultBundle = LNGActivityResultBundle.Create(null);
                        resultBundle["IsMainMenu"] = "true";
                        Finish(ProcessFlowConstants.actionResultCode.Cancel, resultBundle);
                    }
                    else if (response.Owner == "ConfigurePrinterFlowCtrl")
                    {
                        // Printer configuration navigation is left to the base class handler.
                        base.ProcessControllerResult(response);
                    }
                }      


            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }

        void BindListViewAdapter()
        {
            // Builds a new adapter over lstItems on every call instead of notifying the old one,
            // and attaches the long-click listener that starts delete mode again.
            ListView listView = FindViewById<ListView>(Resource.Id.lv_StreetFillingProcessing);
           
            listAdapter = new StreetFillingListAdapter(this, lstItems);
            listView.Adapter = listAdapter;
            listView.OnItemLongClickListener = new ItemLongClickStreetFilling(this);
        }

        private async Task LoadInteractionData()
        {
            // Reads the ListItem entry of the Load data and appends each record to lstItems, so
            // callers must start from an empty list. A null entry makes the foreach throw.
            List<DBModels.DeliveryItemActual> data = (await GetController().GetInteractionData(null, (int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.Load))["ListItem"] as List<DBModels.DeliveryItemActual>;
            foreach (var item in data)
            {
                lstItems.Add(new StreetFillingLineItems { Id = item.id, TankId = string.IsNullOrEmpty(item.tankid) ? string.Empty : item.tankid, Material = item.material_number, Quantity = item.quantity_actual, MaterialId = item.material_id });
            }
            BindListViewAdapter();          
        }


        /// <summary>
        /// Lines ticked in delete mode, filled by the checkbox handler of
        /// ItemLongClickStreetFilling. Only their count goes to validation, and only their ids go
        /// to the delete event.
        /// </summary>
        internal List<StreetFillingLineItems> deleteItems = new List<StreetFillingLineItems>();     
        protected override void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
            // In delete mode the toolbar icon leaves delete mode instead of navigating: the ticks
            // are dropped, the delete button is hidden and the normal back icon comes back.
            if (IsDeleteMode)
            {
                IsDeleteMode = false;
                btnDelete.Visibility = ViewStates.Gone;
                deleteItems.Clear();
                ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ABC_ic_ab_back_material);
                listAdapter.NotifyDataSetChanged();
            }
            else
                base.ToolBar_NavigationOnClick(sender, e);
        }

        protected override async Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            switch (itemID)
            {
                case Resource.Id.menu_printerconfig:
                    // The answer is dispatched by ProcessResult like any other controller result.
                    var printsettingResult = await GetController().ProcessUserEvent((int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.PrinterConfiguration, null);
                    ProcessResult(printsettingResult);
                    return true;
                case Resource.Id.menu_deliveryno:
                    // Not awaited, so the menu reports the item as handled at once while the
                    // layout request runs.
                    SelectDeliveryLayout();                    
                    return true;
                default:
                    return await base.HandleBurgerMenuItemSelection(itemID);
            }
        }

        async void SelectDeliveryLayout()
        {
            // Only a Navigation answer acts: its Data is unboxed to the result code the activity
            // finishes with, and other answers are ignored.
            var deliverynoresult = await GetController().ProcessUserEvent((int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.SelectPrintLayout, null);
            if (deliverynoresult.Result == LNGControllerResult.ResultCode.Navigation)
            {
                Finish((ProcessFlowConstants.actionResultCode)deliverynoresult.Data);
            }
        }

        /// <summary>
        /// Static so it can be called with only the row's EditText and line. It reads the static
        /// lstItems and, through ProcessUpdateQuantity, the static delivery number view.
        /// </summary>
        internal static void UpdateQuantity(EditText etQuantity, StreetFillingLineItems item)
        {
            // Kept so it can be put back into the field whenever the new text is rejected.
            var lastquantityvalue = string.IsNullOrEmpty(item.Quantity) ? item.Quantity.ToString() : item.Quantity.ToString();
            var NewQuantityvalue = etQuantity.Text;
            // Empty text, a lone dot, exactly 0 and anything above 99999 are rejected by restoring
            // the previous value. Text that is not a number makes Convert.ToSingle throw before
            // any branch is chosen.
            if (NewQuantityvalue.Length == 0 ||
            NewQuantityvalue == "." ||
            Convert.ToSingle(NewQuantityvalue) > 99999 ||
            (NewQuantityvalue.Length >= 1 && NewQuantityvalue.Equals("0", StringComparison.Ordinal)))
            {
                etQuantity.Text = lastquantityvalue;
            }
            else
            {
                // Only values strictly between 0 and 99999 are stored. 0.0 passes the check above
                // but is restored here, as is 99999 itself, and 12.50 is stored as 12.5 because
                // the float is turned back into text.
                if (Convert.ToSingle(NewQuantityvalue) > 0 && Convert.ToSingle(NewQuantityvalue) < 99999)
                {
                    float Quantity = Convert.ToSingle(NewQuantityvalue);                    
                    // The line is looked up in lstItems by Id, so the change lands on the list the
                    // adapter shows.
                    StreetFillingLineItems data = lstItems.FirstOrDefault(s => s.Id == item.Id);
                    // Not awaited, so the local quantity is updated before the controller has
                    // stored it; a failure there is logged and the previous quantity restored.
                    ProcessUpdateQuantity(data, Quantity.ToString()).ContinueWith(t =>
                    {
                        if (t.IsFaulted)
                        {
                            NGLog.Logger().Error(t.Exception, "Exception while updating quantity");
                            data.Quantity = lastquantityvalue;
                            etQuantity.Text = lastquantityvalue;
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                    data.Quantity = Quantity.ToString();
                }
                else
                {
                    etQuantity.Text = lastquantityvalue; 
                }                
            }
        }

        static async Task ProcessUpdateQuantity(StreetFillingLineItems data, string quantity)
        {
            // Uses a newly constructed StreetFillingController, because this static method has no
            // activity for GetController. The controller's answer is discarded, and only an
            // exception reaches the caller, as a faulted task.
            var input = new Dictionary<string, object> {   
                { ProcessingConstants.Key_Mode, StreetFillingController.UserEvents.UpdateQuantity.ToString() },
                { ProcessingConstants.Key_itemId, data.Id },
                { ProcessingConstants.Key_Quantity, quantity },
                { "DeliveryNumber", tvDeliveryNumber.Text.Trim() }
            };
            var result = await new StreetFillingController().ProcessUserEvent((int)ProcessFlowConstants.processType.StreetFilling, (int)StreetFillingController.UserEvents.UpdateQuantity, input);
        }

    }

    /// <summary>
    /// Long-click listener that switches the activity into delete mode and prepares the checkbox of
    /// each row on screen.
    /// </summary>
    public class ItemLongClickStreetFilling : Java.Lang.Object, AdapterView.IOnItemLongClickListener
    {
        ProcessingActivity processingActivity;
        public ItemLongClickStreetFilling(ProcessingActivity activity)
        {
            this.processingActivity = activity;
        }
        /// <summary>
        /// Snapshot of a row's texts, stored as the Tag of the row's checkbox so CheckBox_Click can
        /// build a line from it.
        /// </summary>
        public class StreetFillingDataHolder : Java.Lang.Object
        {
            public int Position;
            public int Id;
            public string TankId;
            public string Material;
            public string Qty;
            public View convertView;
        }
        public bool OnItemLongClick(AdapterView parent, Android.Views.View view, int position, long id)
        {
            try
            {

                // The delete-mode state lives on the activity, which clears it again through the
                // toolbar icon or after a delete.
                processingActivity.IsDeleteMode = true;
                processingActivity.btnDelete.Visibility = ViewStates.Visible;
                processingActivity.Parent = parent;
                processingActivity.View = view;
                processingActivity.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ABC_ic_ab_back_b_material);
                // Only rows currently created by the ListView are covered: GetChildAt indexes the
                // shown rows, not the list's items.
                for (int i = 0; i < parent.ChildCount; i++)
                {
                    View itemview = parent.GetChildAt(i);

                    // Every shown row is reset to white and gets a visible checkbox, whichever row
                    // was long-clicked.
                    itemview.SetBackgroundColor(Android.Graphics.Color.White);
                    CheckBox chkDelete = itemview.FindViewById<CheckBox>(Resource.Id.chkDelete);

                    chkDelete.Visibility = ViewStates.Visible;
                    // The handler is detached before it is attached, so repeated long clicks leave
                    // a single CheckBox_Click on the checkbox.
                    chkDelete.Click -= CheckBox_Click;
                    chkDelete.Click += CheckBox_Click;
                    TextView idTextViewHolder = itemview.FindViewById(Resource.Id.StreetFilling_Lbl_Position) as TextView;
                    TextView tankidTextViewHolder = itemview.FindViewById(Resource.Id.StreetFilling_Lbl_TankId) as TextView;
                    TextView materialTextViewHolder = itemview.FindViewById(Resource.Id.StreetFilling_Lbl_Material) as TextView;
                    EditText quantityTextViewHolder = itemview.FindViewById(Resource.Id.StreetFilling_Txt_Quantity) as EditText;

                    StreetFillingDataHolder Holder = new StreetFillingDataHolder();
                    Holder.Position = position++;
                    // The Id is parsed from the row's id text, which the adapter fills with the line's Id.
                    Holder.Id = Convert.ToInt32(idTextViewHolder.Text);
                    Holder.TankId = tankidTextViewHolder.Text;
                    Holder.Material = materialTextViewHolder.Text;
                    Holder.Qty = quantityTextViewHolder.Text;
                    Holder.convertView = view;
                    // The holder goes on the checkbox tag and replaces any holder from an earlier
                    // long click.
                    chkDelete.Tag = Holder;

                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            // Returning true consumes the long click, so Android does not also deliver a normal
            // item click.
            return true;
        }

        async void CheckBox_Click(object sender, EventArgs e)
        {
            // The sender is the checkbox whose Tag holds the holder set in OnItemLongClick. A tick
            // adds a new line built from it, without MaterialId, and an untick removes the first
            // line with the same Id.
            View bType = (View)sender;
            StreetFillingDataHolder viewHolder = (StreetFillingDataHolder)bType.Tag;

            if ((sender as CheckBox).Checked)
            {
                StreetFillingLineItems item = new StreetFillingLineItems { Id = viewHolder.Id, TankId = viewHolder.TankId, Material = viewHolder.Material, Quantity = viewHolder.Qty };
                processingActivity.deleteItems.Add(item);
            }
            else
            {
                // The count check skips the lookup on an empty list. When no line has the Id,
                // Remove gets null and leaves the list unchanged.
                if (processingActivity.deleteItems.Count > 0)
                {
                    StreetFillingLineItems item = processingActivity.deleteItems.FirstOrDefault(x => x.Id == viewHolder.Id);
                    processingActivity.deleteItems.Remove(item);
                }
            }
        }
    }

}
