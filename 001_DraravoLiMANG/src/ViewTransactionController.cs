/*
 * Controller behind the view-transactions screen: it builds the transaction list and turns the
 * screen's print, delete, edit (approve toggle), row-check and configure events into controller
 * results. A leading "*" on a row's formatted sequence number marks the approved state.
 * GetTransactionDetails adds the star from each type's stored status, EditTransactions reads it
 * and flips both the database status and the star, and DeleteTransaction reads it before removing
 * the queued transaction. Database writes go through DataAccessManager, queued transactions
 * through TransactionManager and ITransaction, and printing through PrintController with the
 * signature kept in signModel slot 0.
 */
using Android.Graphics;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG
{
    public class ViewTransactionController : LNGControllerBase
    {
        /// <summary>
        /// Values line up with the integer `what` codes in ProcessUserEvent: Print is 0,
        /// DeleteConfirmation 1, Delete 2, Edit 3, OnCheck 4 and Configuration 5.
        /// </summary>
        public enum TransactionEvents
        {
            Print,
            DeleteConfirmation,
            Delete,
            Edit,
            OnCheck,
            Configuration
        }

        /// <summary>
        /// ViewTransaction has ordinal 0, the only `who` value that ProcessUserEvent and
        /// GetInteractionData act on.
        /// </summary>
        public enum TransactionViews
        {
            ViewTransaction
        }

        /// <summary>
        /// Names are passed through ToString as the owner string of a controller result, so the
        /// screen can tell which action produced it.
        /// </summary>
        public enum TransactionOwner
        {
            Print,
            DirectDelivery,
            CustomerAudit,
            Delete,
            Edit
        }
        /// <summary>
        /// Supplies the raw transaction rows, the per-feature permission flags and the data models
        /// used for printing.
        /// </summary>
        private ViewTransactionProcess viewTransactionProcess;

        /// <summary>
        /// Performs the database status updates behind edits, the per-type deletes and the
        /// printed-flag updates.
        /// </summary>
        private DataAccessManager dataAccessManager;

        public ViewTransactionController()
        {
            this.viewTransactionProcess = new ViewTransactionProcess();
            this.dataAccessManager = new DataAccessManager();
        }

        /// <summary>
        /// The new controller is written to the base class's static instance field, so it replaces
        /// any controller stored there earlier.
        /// </summary>
        public static ILNGController CreateInstance()
        {
            ViewTransactionController instance = new ViewTransactionController();
            LNGControllerBase.instance = instance;
            return instance;
        }

        /// <summary>
        /// Returns the rows exactly as the process layer gives them, without the star prefix, the
        /// device ID or the Yes/No Printed text that GetTransactionDetails adds.
        /// </summary>
        public List<ViewTransactions> GetViewTransactionDetails()
        {
            return this.viewTransactionProcess.GetViewTransactionDetails();
        }

        public override Task<object> GetModel(object key)
        {
            return null;
        }

        /// <summary>
        /// Any `who` other than 0 and any `what` outside 0 to 5 fall through to DoNothingResult, so
        /// unknown events are ignored rather than reported.
        /// </summary>
        public async override Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data)
        {
            if (who != 0)
            {
                return LNGControllerResult.DoNothingResult;
            }
            if (what == 0)
            {
                return await this.PrintTransaction(data);
            }
            // Delete is split across two events: this step only asks for confirmation and passes
            // the list along with the message, and the screen is expected to send it back as event
            // 2.
            if (what == 1)
            {
                List<ViewTransactions> transactionsList = data as List<ViewTransactions>;
                if (transactionsList.Count > 0)
                {
                    Tuple<string, List<ViewTransactions>> confirmationMessageAndDeleteList = new Tuple<string, List<ViewTransactions>>(LNGResourceManager.Instance.GetString("DeleteTranConfirmationMessage"), transactionsList);
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, TransactionOwner.Delete.ToString(), confirmationMessageAndDeleteList);
                }
                // An empty selection shows the "SelectTransaction" error instead of a
                // confirmation.
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, TransactionOwner.Delete.ToString(), LNGResourceManager.Instance.GetString("SelectTransaction"));
            }
            if (what == 2)
            {
                return await this.DeleteTransaction(data as List<ViewTransactions>);
            }
            if (what == 3)
            {
                return await this.EditTransactions(data);
            }
            if (what == 4)
            {
                return this.ProcessCheckedTransaction(data);
            }
            // The flag is set on the shared TripDeliveryInfo singleton before the configure action
            // is returned, so the configuration flow can tell that it was opened from this screen.
            if (what == 5)
            {
                TripDeliveryInfo.Instance.IsFromViewAllTransactions = true;
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, ProcessFlowConstants.actionResultCode.configure);
            }
            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Runs when a row is checked. An allowed row gives Ok with a false payload, and a row that
        /// may not be deleted gives a "CannotDeleteTransaction" message.
        /// </summary>
        private LNGControllerResult ProcessCheckedTransaction(object data)
        {
            if (!this.TransactionAllowedToDelete(data as ViewTransactions))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, string.Empty, LNGResourceManager.Instance.GetString("CannotDeleteTransaction"));
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, false);
        }

        /// <summary>
        /// On a non-NIPP backend, any type whose name contains MaterialMovement or
        /// CustomerInventory is refused outright. Every other case is decided by the type's feature
        /// flag in GetConfiguration.
        /// </summary>
        private bool TransactionAllowedToDelete(ViewTransactions transaction)
        {
            bool transactionAllowed = false;
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                transactionAllowed = GetConfiguration(transaction);
            }
            else
            {
                if (transaction.TransactionType.Contains("MaterialMovement") || transaction.TransactionType.Contains("CustomerInventory"))
                {
                    transactionAllowed = false;
                    return transactionAllowed;
                }
                transactionAllowed = GetConfiguration(transaction);
            }
            return transactionAllowed;
        }

        /// <summary>
        /// The row's star decides the direction of the toggle. A starred (approved) row is set back
        /// to its unapproved status and its queued transaction is switched off, while an unstarred
        /// row is approved and its transaction switched on. The returned row carries the new star
        /// state.
        /// </summary>
        private async Task<LNGControllerResult> EditTransactions(object data)
        {
            ViewTransactions transaction = data as ViewTransactions;
            if (this.TransactionAllowedToChange(transaction))
            {
                bool isApproved = transaction.SequenceNumber.Contains("*");
                List<ITransaction> items = await TransactionManager.Instance.GetAllTransactions();
                // This call has to run before the lookup below because, for the two delivery
                // types, it fills in transaction.TSN from the queued transactions. For the other
                // types the TSN already on the row is used.
                transaction = this.SelectTransactionType(transaction, isApproved, items);
                ITransaction item = items.FirstOrDefault((ITransaction x) => x.GetTrasactionSequenceNumber() == transaction.TSN);
                if (item != null)
                {
                    if (isApproved)
                    {
                        item.SwitchOff();
                    }
                    else
                    {
                        item.SwitchOn();
                    }
                }
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, TransactionOwner.Edit.ToString(), transaction);
            }
            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("CannotChangeTranstatus"));
        }

        /// <summary>
        /// Writes the new status and flips the star on the row. For example, a starred
        /// DirectDelivery row "*X007" gets delivery_status "U" and becomes "X007", and an unstarred
        /// one gets "D" and becomes "*X007". Remove(0, 1) relies on the star being the first
        /// character, which GetFormattedSequenceNumber guarantees. Types not listed are returned
        /// unchanged.
        /// </summary>
        private ViewTransactions SelectTransactionType(ViewTransactions transaction, bool isApproved, List<ITransaction> xmlTransactions)
        {
            switch (transaction.TransactionType)
            {
                case "DirectDelivery":
                case "SingleDelivery":
                    this.dataAccessManager.UpdateTransactionStatus(transaction.Id, "Delivery", "delivery_status", isApproved ? "U" : "D");
                    transaction.SequenceNumber = (isApproved ? transaction.SequenceNumber.Remove(0, 1) : ("*" + transaction.SequenceNumber));
                    // Queued delivery transactions are matched by record id and type code: "2122"
                    // for DirectDelivery and "2123" for SingleDelivery. When no match is found,
                    // the TSN is left as it was.
                    ITransaction iTransaction = xmlTransactions.FirstOrDefault((ITransaction x) => x.GetTransactionId() == Convert.ToString(transaction.Id) && x.GetTransactionType() == ((transaction.TransactionType.Equals("DirectDelivery")) ? "2122" : "2123"));
                    if (iTransaction != null)
                    {
                        transaction.TSN = iTransaction.GetTrasactionSequenceNumber();
                    }
                    break;
                case "ShipmentControl":
                    // The statuses chosen here mirror the star rule in GetTransactionDetails:
                    // Calculated is shown starred and Loaded unstarred.
                    this.dataAccessManager.UpdateTransactionStatus(transaction.Id, "ShipmentInventory", "record_state", isApproved ? ShipmentStatus.Loaded.ToString() : ShipmentStatus.Calculated.ToString());
                    transaction.SequenceNumber = (isApproved ? transaction.SequenceNumber.Remove(0, 1) : ("*" + transaction.SequenceNumber));
                    break;
                case "PlantInventory":
                    this.dataAccessManager.UpdateTransactionStatus(transaction.Id, "PlantInventory", "is_approved", isApproved ? "0" : "1");
                    transaction.SequenceNumber = (isApproved ? transaction.SequenceNumber.Remove(0, 1) : ("*" + transaction.SequenceNumber));
                    break;
                case "CustomerInventory":
                    this.dataAccessManager.UpdateTransactionStatus(transaction.Id, "CustomerInventory", "record_state", isApproved ? CustomerInventoryStatus.Submitted.ToString() : CustomerInventoryStatus.Created.ToString());
                    transaction.SequenceNumber = (isApproved ? transaction.SequenceNumber.Remove(0, 1) : ("*" + transaction.SequenceNumber));
                    break;
                case "MaterialMovement":
                    // The mapping is inverted for this type: an approved row goes back to
                    // "Created", and an unapproved one becomes "Approved".
                    this.dataAccessManager.UpdateTransactionStatus(transaction.Id, "MaterialMovement", "record_state", isApproved ? "Created" : "Approved");
                    transaction.SequenceNumber = (isApproved ? transaction.SequenceNumber.Remove(0, 1) : ("*" + transaction.SequenceNumber));
                    break;
            }
            return transaction;
        }

        /// <summary>
        /// Uses the same rule as TransactionAllowedToDelete, so a row that can be edited can also
        /// be deleted, and the reverse.
        /// </summary>
        private bool TransactionAllowedToChange(ViewTransactions transaction)
        {
            bool transactionAllowed = false;
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                transactionAllowed = GetConfiguration(transaction);
            }
            else
            {
                if (transaction.TransactionType.Contains("MaterialMovement") || transaction.TransactionType.Contains("CustomerInventory"))
                {
                    transactionAllowed = false;
                    return transactionAllowed;
                }
                transactionAllowed = GetConfiguration(transaction);
            }
            return transactionAllowed;
        }

        /// <summary>
        /// Maps each transaction type to a feature key and returns that feature's flag.
        /// DirectDelivery uses DeliverCylinder, ShipmentControl uses Load, and PlantInventory uses
        /// Inventory. CustomerInventory and MaterialMovement use Inventory only on a NIPP backend.
        /// Any unlisted type is refused.
        /// </summary>
        private bool GetConfiguration(ViewTransactions transaction)
        {
            switch (transaction.TransactionType)
            {
                case "DirectDelivery":
                    return this.viewTransactionProcess.GetConfiguration("DeliverCylinder");
                case "ShipmentControl":
                    return this.viewTransactionProcess.GetConfiguration("Load");
                case "PlantInventory":
                    return this.viewTransactionProcess.GetConfiguration("Inventory");
                case "CustomerInventory":
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                        return this.viewTransactionProcess.GetConfiguration("Inventory");
                    return false;
                case "MaterialMovement":
                    if (!ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                        return false;
                    return this.viewTransactionProcess.GetConfiguration("Inventory");
                case "SingleDelivery":
                    {
                        bool transactionAllowed = this.viewTransactionProcess.GetConfiguration("DeliverCylinder");
                        // A SingleDelivery whose status is anything other than "D" is always
                        // allowed. A "D" row is allowed only when DeliverCylinder is enabled.
                        return !transaction.Status.Equals("D") | transactionAllowed;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Each row is deleted from the database by type and then has its queued transaction
        /// removed. If any row throws, the error is logged and returned at once, and rows handled
        /// before it stay deleted. On success, the freshly formatted list is returned under the
        /// Delete owner.
        /// </summary>
        private async Task<LNGControllerResult> DeleteTransaction(List<ViewTransactions> deleteList)
        {
            try
            {
                // The queued transactions are loaded once before the loop and shared by every
                // row's lookup.
                List<ITransaction> xmlTransactions = await TransactionManager.Instance.GetAllTransactions();
                foreach (ViewTransactions viewTransactionModel in deleteList)
                {
                    try
                    {
                        switch (viewTransactionModel.TransactionType)
                        {
                            case "DirectDelivery":
                                this.dataAccessManager.DeleteSentDDTransaction(viewTransactionModel.Id);
                                ITransaction iTransaction = xmlTransactions.FirstOrDefault((ITransaction x) => x.GetTransactionId() == Convert.ToString(viewTransactionModel.Id) && x.GetTransactionType() == "2122");
                                if (iTransaction != null)
                                {
                                    viewTransactionModel.TSN = iTransaction.GetTrasactionSequenceNumber();
                                }
                                break;
                            case "ShipmentControl":
                                this.dataAccessManager.DeleteShipmentControlPostSync(viewTransactionModel.Id);
                                break;
                            case "PlantInventory":
                                this.dataAccessManager.DeleteUploadedPlanInventories(viewTransactionModel.Id);
                                break;
                            case "CustomerInventory":
                                this.dataAccessManager.DeleteCustomerInventory(viewTransactionModel.Id);
                                break;
                            case "MaterialMovement":
                                this.dataAccessManager.DeleteMaterialMovement(viewTransactionModel.Id);
                                break;
                            case "SingleDelivery":
                                this.dataAccessManager.DeleteUploadedDeliveries(viewTransactionModel.Id, true);
                                // The type code for SingleDelivery depends on the backend: "2122"
                                // on NIPP and "2123" otherwise.
                                ITransaction iTransaction2 = xmlTransactions.FirstOrDefault((ITransaction x) => x.GetTransactionId() == Convert.ToString(viewTransactionModel.Id) && x.GetTransactionType() == ((!ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP) ? "2123" : "2122"));
                                if (iTransaction2 != null)
                                {
                                    viewTransactionModel.TSN = iTransaction2.GetTrasactionSequenceNumber();
                                }
                                break;
                        }
                        // The queued transaction is found by TSN, so ShipmentControl,
                        // PlantInventory, CustomerInventory and MaterialMovement rows depend on a
                        // TSN already present on the row.
                        ITransaction iTransaction3 = xmlTransactions.FirstOrDefault((ITransaction x) => x.GetTrasactionSequenceNumber() == Convert.ToString(viewTransactionModel.TSN));
                        if (iTransaction3 != null)
                        {
                            // An unstarred row's transaction is switched on before it is deleted,
                            // while a starred row's transaction is deleted as it is.
                            if (!viewTransactionModel.SequenceNumber.Contains("*") && iTransaction3 != null)
                            {
                                iTransaction3.SwitchOn();
                            }
                            if (iTransaction3 != null)
                            {
                                iTransaction3.Delete();
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        NGLog.Logger().Error(exception, "Exception");
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ErrorDeleteTransactions"));
                    }
                }
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, TransactionOwner.Delete.ToString(), this.GetTransactionDetails());
            }
            catch (Exception exception2)
            {
                NGLog.Logger().Error(exception2, "Exception");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ErrorDeleteTransactions"));
            }
        }

        /// <summary>
        /// Only DirectDelivery and CustomerInventory rows can be printed. Any other type gives
        /// "CannotPrintTransaction" under the Print owner.
        /// </summary>
        private async Task<LNGControllerResult> PrintTransaction(object data)
        {
            ViewTransactions transaction = data as ViewTransactions;
            if (transaction.TransactionType == "DirectDelivery" || transaction.TransactionType == "CustomerInventory")
            {
                return await this.SelectTransactionType(transaction);
            }
            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, TransactionOwner.Print.ToString(), LNGResourceManager.Instance.GetString("CannotPrintTransaction"));
        }

        /// <summary>
        /// A CustomerInventory row prints only on a non-NIPP backend. On NIPP it falls out of the
        /// switch to "LayoutNotConfigured", just as any unlisted type would.
        /// </summary>
        private async Task<LNGControllerResult> SelectTransactionType(ViewTransactions transaction)
        {
            switch (transaction.TransactionType)
            {
                case "DirectDelivery":
                    return await this.PrintTransactionDirectDelivery(this.viewTransactionProcess.GetDirectDeliveryData(transaction.Id));
                case "CustomerInventory":
                    if (!ConfigurationController.ConfiguredBackendType.IsNIPP)
                    {
                        return await this.PrintTransactionCustomerBindAudit(transaction.Id, this.viewTransactionProcess.GetCustomerBlindAuditData(transaction.Id));
                    }
                    break;
            }
            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("LayoutNotConfigured"));
        }

        /// <summary>
        /// Sorts the items, prints them with the "CustomerInventoryNG" layout, and only after the
        /// print succeeds sets the audit's printed flag to 1, which makes the row show "Yes" on the
        /// next listing. The signature comes from signModel slot 0 as it stands; this method does
        /// not load it.
        /// </summary>
        private async Task<LNGControllerResult> PrintTransactionCustomerBindAudit(int id, CustomerInventoryPrintModel customerInventoryPrintModel)
        {
            try
            {
                customerInventoryPrintModel.Items = ((customerInventoryPrintModel.Items.Equals("ScanTime")) ? customerInventoryPrintModel.Items.OrderBy((CustomerInventoryItem x) => x.time_stamp).ToList() : customerInventoryPrintModel.Items.OrderBy((CustomerInventoryItem x) => x.material_number).ToList());
                Dictionary<string, object> data = new Dictionary<string, object>
                {
                    ["dataobject"] = customerInventoryPrintModel,
                    ["signature"] = signModel.Bitmap[0]
                };
                await PrintController.Print("CustomerInventoryNG", data);
                NGLog.Logger().Information("Printing completed successfully.");
                this.viewTransactionProcess.UpdateCustomerBindAuditPrintStatus(id, 1);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, TransactionOwner.Print.ToString(), LNGResourceManager.Instance.GetString("Yes"));
            }
            catch (PrintController.PrintControllerException pce)
            {
                NGLog.Logger().Error(pce, "Exception while trying to print");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, pce.Message);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception while trying to print");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("PrinterGeneralFailure"));
            }
        }

        /// <summary>
        /// Loads the stored signature, if there is one, and prints the receipt. A non-NIPP backend
        /// prints the Delivery model directly. NIPP builds a DeliveryPrintReportModel and prepares
        /// the layout first. Either successful path sets the delivery's printed flag to 1.
        /// </summary>
        private async Task<LNGControllerResult> PrintTransactionDirectDelivery(Draravo.LiMA_NG.Model.Delivery delivery)
        {
            try
            {
                DeliveryPrintReportModel deliveryPrintReportModel = new DeliveryPrintReportModel();
                // When the delivery has no signature resource, whatever bitmap is already in
                // signModel slot 0 is printed.
                if (delivery.Resource != null)
                {
                    // The stored bytes are decoded to a bitmap and then replaced by a 305 by 246
                    // filtered copy, so the printed signature has a fixed size whatever its source
                    // size.
                    signModel.Bitmap[0] = BitmapFactory.DecodeByteArray(delivery.Resource.resource_object, 0, delivery.Resource.resource_object.Length);
                    signModel.ReceiverName[0] = delivery.Resource.signer_name;
                    signModel.HasDriverSigned = delivery.Resource.has_driver_signed != 0;
                    Bitmap bitmap = Bitmap.CreateScaledBitmap(signModel.Bitmap[0], 305, 246, filter: true);
                    signModel.Bitmap[0] = bitmap;
                }
                if (!ConfigurationController.ConfiguredBackendType.IsNIPP)
                {
                    Dictionary<string, object> data = new Dictionary<string, object>
                    {
                        ["dataobject"] = delivery,
                        ["signature"] = signModel.Bitmap[0]
                    };
                    await PrintController.Print("DirectDeliveryReceiptNG", data);
                    NGLog.Logger().Information("Printing completed successfully.");
                    this.dataAccessManager.UpdateDDPrintStatus(delivery.id, 1);
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, TransactionOwner.Print.ToString(), LNGResourceManager.Instance.GetString("Yes"));
                }
                deliveryPrintReportModel = await this.viewTransactionProcess.GetDeliveryPrintModel(delivery.delivery_number);
                // PrintDataCooking returning null means there is no usable layout for this
                // receipt, which is reported as "DeliveryLanguageNotConfigured" and nothing is
                // printed.
                ParsedLayout parsedLayout = PrintController.PrintDataCooking("DirectDeliveryReceiptNG", new Dictionary<string, object>(2)
                {
                    ["dataobject"] = deliveryPrintReportModel,
                    ["signature"] = signModel.Bitmap[0]
                }, null);
                if (parsedLayout != null)
                {
                    NGLog.Logger().Information("Started printing DirectDeliveryReceiptNG for " + deliveryPrintReportModel.DeliveryNbr + ".");
                    await PrintController.Print(parsedLayout);
                    NGLog.Logger().Information("Printing completed successfully.");
                    this.dataAccessManager.UpdateDDPrintStatus(delivery.id, 1);
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, TransactionOwner.Print.ToString(), LNGResourceManager.Instance.GetString("Yes"));
                }
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("DeliveryLanguageNotConfigured"));
            }
            catch (PrintController.PrintControllerException pce)
            {
                NGLog.Logger().Error(pce, "Print failed!");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, pce.Message);
            }
            catch (Exception)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("PrinterGeneralFailure"));
            }
        }

        /// <summary>
        /// For the ViewTransaction view (`who` 0) the screen receives the formatted list under the
        /// "TransactionList" key, whatever `data` and `what` are. Any other `who` returns null.
        /// </summary>
        public async override Task<Dictionary<string, object>> GetInteractionData(object data, int who = 0, int what = 0)
        {
            if (who == 0)
            {
                return new Dictionary<string, object>
                {
                    {
                        "TransactionList",
                        GetTransactionDetails()
                    }
                };
            }
            return null;
        }

        /// <summary>
        /// Formats every row in place and returns them sorted. The star rule differs by type:
        /// DirectDelivery is starred when its status is "D" or "C", ShipmentControl when
        /// Calculated, PlantInventory when "1", MaterialMovement when "Approved", CustomerInventory
        /// when Created, and SingleDelivery when "D". Printed becomes "Yes" only for the three
        /// printable-flag types with a stored "1", and is always "No" for the others.
        /// </summary>
        private List<ViewTransactions> GetTransactionDetails()
        {
            List<ViewTransactions> transactionList = viewTransactionProcess.GetViewTransactionDetails();
            foreach (ViewTransactions view in transactionList)
            {
                switch (view.TransactionType)
                {
                    case "DirectDelivery":
                        view.SequenceNumber = GetFormattedSequenceNumber(view.SequenceNumber, view.Status == "D" || view.Status == "C");
                        view.Printed = (view.Printed == "1") ? LNGResourceManager.Instance.GetString("Yes") : LNGResourceManager.Instance.GetString("No");
                        break;
                    case "ShipmentControl":
                        view.SequenceNumber = GetFormattedSequenceNumber(view.SequenceNumber, view.Status == ShipmentStatus.Calculated.ToString());
                        view.Printed = LNGResourceManager.Instance.GetString("No");
                        break;
                    case "PlantInventory":
                        view.SequenceNumber = GetFormattedSequenceNumber(view.SequenceNumber, view.Status == "1");
                        view.Printed = LNGResourceManager.Instance.GetString("No");
                        break;
                    case "MaterialMovement":
                        view.SequenceNumber = GetFormattedSequenceNumber(view.SequenceNumber, view.Status == "Approved");
                        view.Printed = LNGResourceManager.Instance.GetString("No");
                        break;
                    case "CustomerInventory":
                        view.SequenceNumber = GetFormattedSequenceNumber(view.SequenceNumber, view.Status == CustomerInventoryStatus.Created.ToString());
                        view.Printed = (view.Printed == "1") ? LNGResourceManager.Instance.GetString("Yes") : LNGResourceManager.Instance.GetString("No");
                        break;
                    case "SingleDelivery":
                        view.SequenceNumber = GetFormattedSequenceNumber(view.SequenceNumber, view.Status == "D");
                        view.Printed = (view.Printed == "1") ? LNGResourceManager.Instance.GetString("Yes") : LNGResourceManager.Instance.GetString("No");
                        break;
                }
            }
            // The sort ignores the leading star, so "*X007" and "X012" are ordered by "X007" and
            // "X012" and approved rows stay in sequence with the rest.
            return transactionList.OrderBy((ViewTransactions t) => t.SequenceNumber.TrimStart('*')).ToList();
        }

        /// <summary>
        /// Builds the star (when status is true), then the device ID, then the sequence number
        /// left-padded with '0' to at least three characters. For example, status true with
        /// sequence "7" gives "*" + DeviceID + "007". A null sequence number adds nothing after the
        /// device ID.
        /// </summary>
        private string GetFormattedSequenceNumber(string sequenceNumber, bool status)
        {
            return string.Format("{0}{1}{2:D4}", status ? "*" : string.Empty, ConfigurationController.DeviceID, sequenceNumber?.PadLeft(3, '0'));
        }

        protected override string GetName()
        {
            return "ViewTransaction";
        }
    }
}
