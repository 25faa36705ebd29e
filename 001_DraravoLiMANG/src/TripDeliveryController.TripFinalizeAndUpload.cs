/*
 * Finishes a delivery trip on the device: it uploads the trip's generated transactions, marks
 * uploaded deliveries as done, clears local trip data and picks the next screen, and it also
 * handles uploads during the trip, marking a delivery done without scanning, paperless planned
 * quantities and receipt printing. FinalizeTrip checks connectivity and several configuration
 * switches, then generates transactions through GenerateTransactionOnFinalizingTrip and hands over
 * to UploadFinalizedDeliveries. That method uses UpdateDeliveryStatus and, once every delivery
 * transaction has gone up, RedirectAfterTripUpload. The methods share the TripDeliveryInfo and
 * PaperlessDeliveryInfo singletons, the signModel bitmaps and dataAccessManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Draravo.LiMA_NG;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Delivery;
using Draravo.LiMA_NG.Business.Others;
using Draravo.LiMA_NG.Business.ParagonEventHandler;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;
using Delivery = Draravo.LiMA_NG.Model.Delivery;

using Serilog;
using Trip = Draravo.LiMA_NG.Model.Trip;





namespace Draravo.LiMA_NG
{
    public partial class TripDeliveryController:LNGControllerBase
    {
        /// <summary>
        /// Marks one delivery as "S" both in storage and in the caller's item list, reorders both
        /// lists for display and returns them as a tuple. It expects the dictionary keys
        /// DeliveryData, DeliveredItems and TripDeliveryDetails.
        /// </summary>
        private LNGControllerResult ProcessDeliveryWithoutScan(object data)
        {


            var paramData = data as Dictionary<string, object>;

            var selectedDeliveryDetails = paramData["DeliveryData"] as Delivery;

            var deliveredItems = paramData["DeliveredItems"] as List<ItemModel>;
            var tripDeliveryDetails = paramData["TripDeliveryDetails"] as List<Delivery>;

            ParagonEventManager.Instance.GenerateEvent(EventType.SwitchToTripView, selectedDeliveryDetails.delivery_number);

            // The stored status changes before the in-memory list, so the database holds "S" even
            // if the list update that follows throws.
            dataAccessManager.UpdateDeliverStatus(selectedDeliveryDetails.id, "S");

            // update status of this item in deliveredItems
            deliveredItems.Where(x => x.DeliveryNo.Equals(selectedDeliveryDetails.delivery_number)).FirstOrDefault().Status = "S";

            // Ordering by descending on a bool puts true first, so "U" and "P" items lead, each
            // group by ascending sort_sequence; e.g. A(S,1), B(U,2), C(P,0) becomes C, B, A.
            deliveredItems = deliveredItems?.OrderByDescending(s => s.Status == "U" || s.Status == "P").ThenBy(d => d.sort_sequence).ToList();
            // Lower is_canceled values come first, and within each the highest sort_sequence
            // leads.
            tripDeliveryDetails = tripDeliveryDetails.OrderBy(x => x.is_canceled).ThenByDescending(t => t.sort_sequence).ToList();
            tripDeliveryDetails.GroupBy(g => g.delivery_status).Select(s => s.Key);
            // The task runs on the thread pool and is not awaited, so SwitchToCurrentActivity
            // fires about one second after this method has already returned its result, following
            // the SwitchToTripView event raised above.
            var waitTask = new Task(() => { Task.Delay(1000).Wait(); ParagonEventManager.Instance.GenerateEvent(EventType.SwitchToCurrentActivity, selectedDeliveryDetails.delivery_number); });
            waitTask.Start();
            NGLog.Logger("ProcessDeliveryWithoutScan").Information(String.Format("Status for delivery {0} changed to {1} without scanning any item", selectedDeliveryDetails.delivery_number, "S"));

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, Convert.ToString(TripOwner.ProcessDeliveryWithoutScan), new Tuple< List<Delivery>, List<ItemModel>>(tripDeliveryDetails, deliveredItems));
        }

        /// <summary>
        /// Totals the planned quantities of a delivery into supplied (is_return 0) and returned
        /// (is_return 1) and stores both as strings on the shared paperless info. E.g. planned rows
        /// 5 and 3 with is_return 0 and 2 with is_return 1 give "8" and "2". With no planned rows
        /// both stay "0", and rows with any other is_return value count in neither total.
        /// </summary>
        private void SetDataForPaperLessDelivery( Delivery deliveryItem)
        {
            float suppliedQty = 0;
            float returnedQty = 0;
            var paperLess = PaperlessDeliveryInfo.Instance;
            paperLess.DeliveryNumber = deliveryItem.delivery_number;
            if (deliveryItem.DeliveryItemPlanned != null)
            {

                if (deliveryItem.DeliveryItemPlanned.Where
                    (x => x.is_return == 0) != null)
                {
                    suppliedQty = deliveryItem.DeliveryItemPlanned.Where
                        (x => x.is_return == 0)
                        .Sum(s => Convert.ToSingle(s.quantity));
                }
                if (deliveryItem.DeliveryItemPlanned.Where
                    (x => x.is_return == 1) != null)
                {
                    returnedQty = deliveryItem.DeliveryItemPlanned.Where
                        (x => x.is_return == 1)
                        .Sum(s => Convert.ToSingle(s.quantity));
                }
            }
            paperLess.PlannedSupQty = suppliedQty.ToString();
            paperLess.PlannedRetQty = returnedQty.ToString();
        }

        #region FinalizeTrip

        /// <summary>
        /// Runs the finalize steps in a fixed order, and any early return stops the steps after it.
        /// First comes the odometer prompt, then the shortage upload for RSP trips, then the
        /// shift-time prompt, and only then the delivery upload. Without connectivity nothing is
        /// done and a connection error is returned.
        /// </summary>
        private async Task<LNGControllerResult> FinalizeTrip(object data)
        {

            Dictionary<string, object> paramData = data as Dictionary<string, object>;
            if (integrationManager.CheckForConnectivity())
            {
                // When the odometer must be asked for, the controller returns ASKODOMETER before
                // any transaction is generated or uploaded.
                if (ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "AskForOdometer", "Yes"))
                {
                    NGLog.Logger("FinalizeTrip").Information("Finalising Trip " + Convert.ToString(paramData["TripNumber"]));
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, data: ProcessFlowConstants.actionResultCode.ASKODOMETER);
                }
                if (CommonBase.isRspTrip)
                {
                    // For RSP trips a TripShortageAtPR transaction is built from the stored trip
                    // and uploaded on its own, and its result is processed without deleting the
                    // trip.
                    ITransaction transaction = await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.TripShortageAtPR, dataAccessManager.GetTripDetails(TripDeliveryInfo.Instance.TripId));
                    TransactionsUploadResult result = await ServerManagerFactory.Instance.Manager.UploadTransaction(transaction);
                    await ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult(result, deleteTrip: false);
                }
                // The key is built as "LiMATrip\CaptureShiftDateTime" and defaults to false. This
                // check comes after the RSP shortage upload, so that upload has already happened
                // when ASKCALLCENTER is returned.
                if (ConfigurationManager.Instance.GetKeyAsBoolOrDefault(string.Join(@"\", "LiMATrip", "CaptureShiftDateTime"), false))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, data: ProcessFlowConstants.actionResultCode.ASKCALLCENTER);
                }
                List<ItemModel> deliveryItems = paramData["DeliveryItem"] as List<ItemModel>;
                NGLog.Logger("FinalizeTrip").Information("Begin Finalising Trip " + Convert.ToString(paramData["TripNumber"]));
                // With an empty item list, nothing is uploaded: the local trip is deleted and
                // navigation goes straight to the next screen.
                if (deliveryItems.Count == 0)
                {
                    NGLog.Logger("FinalizeTrip").Information("no data to upload started finalizing process.");
                    dataAccessManager.DeleteTrip();
                    return await RedirectAfterTripUpload();
                }
                else
                {
                    try
                    {
                        await GenerateTransactionOnFinalizingTrip();
                    }
                    catch (Exception)
                    {
                        // Transaction generation failures end finalizing here with the
                        // trip-uploading error, so no upload is attempted.
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ermsgTripUploading"));
                    }
                    return await UploadFinalizedDeliveries(false);
                }
            }
            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "Finalize", LNGResourceManager.Instance.GetString("InternetConnectionErrMsg"));
        }

        private async Task GenerateTransactionOnFinalizingTrip()
        {
            // A failure here is logged and passed on to the caller, so finalizing stops before
            // anything is uploaded.
            try
            {
                await GenerateTransactionForMemoAndConfigForm();
                NGLog.Logger("GenerateTransactionOnFinalizingTrip").Information("Transaction file generated for Memo and ConfigForm");
                // Cancelled-delivery transactions are generated only after the memo and
                // config-form ones succeed.
                await GenerateTransactionForCancelledDelivery();
                NGLog.Logger("GenerateTransactionOnFinalizingTrip").Information("Transaction file generated for cancelled Deliveries");
            }
            catch (Exception ex)
            {
                NGLog.Logger("GenerateTransactionOnFinalizingTrip").Error(ex,ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Sets status "S" for each stored delivery of the current trip whose id matches an
        /// uploaded delivery transaction. Type codes 2123 and 2124, plus 2122 when IsImpress is
        /// set, are the ones treated as delivery transactions here. Each transaction id is compared
        /// as a string with each delivery id, so transaction id "42" matches delivery id 42.
        /// </summary>
        private void UpdateDeliveryStatus(TransactionsUploadResult tur)
        {
            var deliveryDetails = dataAccessManager.GetTripDelivery(TripDeliveryInfo.Instance.TripId, ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP,ConfigurationManager.Instance.ConfiguredBackendType.IsImpress);
            foreach (var transaction in tur.UploadedTransactions.ToList())
            {
                if (transaction.GetTransactionType() == "2123" ||
                    transaction.GetTransactionType() == "2124" ||
                    (IsImpress &&
                    transaction.GetTransactionType() == "2122") )
                {
                    string deliveryId = transaction.GetTransactionId();
                    foreach (Delivery item in deliveryDetails)
                    {
                        if (Convert.ToString(item.id).Equals(deliveryId))
                        {
                            dataAccessManager.UpdateDeliverStatus(item.id, "S");
                            NGLog.Logger("UpdateDeliveryStatus").Information("Delivery Uploaded sucessfully for delivery number - " + item.delivery_number + ".");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uploads every pending transaction and finalizes the trip only if no delivery transaction
        /// failed. Otherwise it keeps the trip and returns the NotAllDeliveriesUploaded message.
        /// Any exception becomes the trip-uploading error.
        /// </summary>
        private async Task<LNGControllerResult> UploadFinalizedDeliveries(bool isFromOdometer)
        {
            try
            {
                TripDeliveryUploadDetails finalizedDeliveryData = new TripDeliveryUploadDetails()
                {
                    TripId = TripDeliveryInfo.Instance.TripId,
                    DeliveryId = new List<int>(),
                    DeliveryNumber = new List<string>(),
                    TotalDeliveryCount = 0,
                    UploadedDeliveryCount = 0
                };
                TransactionsUploadResult result = await ServerManagerFactory.Instance.Manager.UploadTransactions();
                // Stored statuses are updated from the upload result before the counts below
                // decide whether the trip is finalized, so partly uploaded trips still record
                // their uploaded deliveries.
                UpdateDeliveryStatus(result);

                foreach (ITransaction uploadedTransaction in result.UploadedTransactions)
                {
                    if (uploadedTransaction.GetTransactionType() == "2123" ||
                        uploadedTransaction.GetTransactionType() == "2124" ||
                        (IsImpress &&
                    uploadedTransaction.GetTransactionType() == "2122") 
                    )
                    {
                        finalizedDeliveryData.DeliveryNumber.Add(uploadedTransaction.GetTransactionId());
                    }
                    // Every uploaded transaction counts here, whatever its type, but failed ones
                    // count only if they are delivery types. So the two counters differ exactly
                    // when a delivery transaction failed. E.g. 3 uploaded plus 1 failed delivery
                    // gives 3 against 4 and the trip is kept; 3 uploaded plus 1 failed memo gives
                    // 3 against 3 and the trip is finalized.
                    finalizedDeliveryData.UploadedDeliveryCount++;
                    finalizedDeliveryData.TotalDeliveryCount++;
                }

                foreach (Business.Others.TransactionsUploadResult.TransactionFailureInfo transactionFailureInformation in result.FailedTransactions)
                {
                    if (transactionFailureInformation.FailedTransaction.GetTransactionType() == "2123" ||
                        transactionFailureInformation.FailedTransaction.GetTransactionType() == "2124"
                        || (IsImpress &&
                    transactionFailureInformation.FailedTransaction.GetTransactionType() == "2122") )
                    {
                        finalizedDeliveryData.TotalDeliveryCount++;
                    }
                }
                if (finalizedDeliveryData.UploadedDeliveryCount != finalizedDeliveryData.TotalDeliveryCount)
                {
                    NGLog.Logger("UploadFinalizedDeliveries").Information("Trip couldnt be finalised");
                    // On partial success the result is processed with deleteTrip false, and the
                    // flags set here mark the trip to be reopened from trip selection with its
                    // delivered entries removed from the UI.
                    await ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult(result, deleteTrip: false);
                    TripDeliveryInfo.Instance.IsFromTripSelection = true;
                    TripDeliveryInfo.Instance.RemoveDeliveriesFromUI = true;
                    // Both branches carry the same message; only the result code differs,
                    // depending on whether the call came through the odometer path.
                    if (isFromOdometer)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.ScheduleTrip.ToString(), LNGResourceManager.Instance.GetString("NotAllDeliveriesUploaded"));
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, TripOwner.ScheduleTrip.ToString(), LNGResourceManager.Instance.GetString("NotAllDeliveriesUploaded"));
                    }


                }
                else
                {
                    // The null-conditional skips the TripComplete event when there is no event
                    // manager instance; location services are switched off only on this
                    // full-success path.
                    ParagonEventManager.Instance?.GenerateEvent(EventType.TripComplete, Convert.ToString(TripDeliveryInfo.Instance.shipmentNumber));

                    SetLocationServiceStatus(false);
                }

                // The result is processed with deleteTrip true before the local trip and unknown
                // products are deleted and the product data is reset, and only then does
                // navigation to the next screen follow.
                await ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult(result, deleteTrip: true);
                dataAccessManager.DeleteTrip();
                Business.DataObjects.Product.DeleteUnknownProducts();
                Business.DataObjects.Product.Reset();
                return await RedirectAfterTripUpload();
            }
            catch (Exception ex)
            {
                NGLog.Logger("UploadFinalizedDeliveries").Error(ex, "Exception");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ermsgTripUploading"));
            }
            

        }
        /// <summary>
        /// Clears the current trip's shared state, then syncs, and returns the next screen:
        /// STAYONSAMEVIEW while stored trips remain, otherwise MOVETOTRIPSELECTIONSCREEN after ADR
        /// and cylinder master data are deleted.
        /// </summary>
        private async Task<LNGControllerResult> RedirectAfterTripUpload()
        {
            try
            {
                // A failure while clearing, resetting the signature slot or syncing is only
                // logged, so navigation still happens after it.
                TripDeliveryInfo.Instance.ClearInfo();
                signModel.Sign[1] = null;
                await ServerManagerFactory.Instance.Manager.Sync(false);
            }
            catch (Exception ex)
            {
                NGLog.Logger("RedirectAfterTripUpload").Error(ex, "Exception");
            }
            // This reset runs even when the clearing above threw part way.
            TripDeliveryInfo.Instance.isFromEndOdometer = false;
            List<Trip> triplist = dataAccessManager.GetTriplist();
            if (triplist != null && triplist.Count > 0)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), data: ProcessFlowConstants.actionResultCode.STAYONSAMEVIEW); // stay on same page, when there are more trips 
            }
            else
            
            {
                try {
                    dataAccessManager.DeleteCompleteADRInfo();
                    dataAccessManager.DeleteCylinderMasterData();
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), data: ProcessFlowConstants.actionResultCode.MOVETOTRIPSELECTIONSCREEN); // last trip - transfer to main screen
                }
                catch (Exception ex) {
                    // Deletion failures on the last trip go back to the caller; inside
                    // UploadFinalizedDeliveries they become the trip-uploading error, but from the
                    // empty-trip path of FinalizeTrip they leave that method as an exception.
                    throw ex;
                }
                 
            }
            
        }
        /// <summary>
        /// Uploads deliveries during a trip without finalizing it. The caller's list is changed in
        /// place and returned, so uploaded items come back with Status "S". A null list or one with
        /// no delivered ("D") or cancelled items returns NoTripDelivery, and any exception returns
        /// TripDeliveryUploadfailed.
        /// </summary>
        private async Task<LNGControllerResult> UploadTrip(List<ItemModel> deliveryData)
        {
            try
            {
                List<ItemModel> delivered = null;
                if (integrationManager.CheckForConnectivity())
                {
                    if (deliveryData != null)
                    {
                        // generate Transaction - for cancelled deliveries
                        await GenerateTransactionForCancelledDelivery();
                        // Cancelled-delivery transactions are generated before the items are
                        // filtered, so they exist even when the method then returns
                        // NoTripDelivery.
                        delivered = deliveryData.Where((ItemModel d) => { return d.Status == "D" || d.isCanceld == 1; }).ToList();
                    }

                    if (delivered != null && delivered.Count > 0)
                    {
                        #region Upload
                        // All pending transactions are uploaded, not only those of the filtered
                        // items.
                        TransactionsUploadResult deliveryUploadResult = await ServerManagerFactory.Instance.Manager.UploadTransactions();
                        foreach (ITransaction uploadedTransaction in deliveryUploadResult.UploadedTransactions.ToList())
                        {
                            if (uploadedTransaction.GetTransactionType() == "2123" ||
                                uploadedTransaction.GetTransactionType() == "2124" ||
                                (IsImpress &&
                    uploadedTransaction.GetTransactionType() == "2122"))
                            {
                                string deliveryId = uploadedTransaction.GetTransactionId();
                                // The transaction id is parsed as a 64-bit number to match the
                                // item, then narrowed to 32 bits for the storage update. Delivery
                                // transactions with no matching filtered item are skipped.
                                var updatedItem = delivered.Where(x => x.deliveryId == Convert.ToInt64(deliveryId)).FirstOrDefault();
                                if (updatedItem != null)
                                {
                                    updatedItem.Status = "S";
                                    dataAccessManager.UpdateDeliverStatus(Convert.ToInt32(deliveryId), "S");
                                    NGLog.Logger("UploadTrip").Information("Delivery Uploaded sucessfully for delivery number - " + updatedItem.DeliveryNo + ".");
                                }
                            }
                        }

                        // Processed with deleteTrip false, so the trip stays open for further
                        // deliveries.
                        await ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult(deliveryUploadResult, deleteTrip: false);

                        #endregion

                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, TripOwner.Upload.ToString(), deliveryData);
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NoTripDelivery"));

                    }

                }

                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NetworkFailureMessage"));

                }
            }
            catch (Exception ex)
            {
                NGLog.Logger("UploadTrip").Error(ex, "Exception");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("TripDeliveryUploadfailed"));
            }

        }

        #endregion


        #region DeliveryPrinting

        /// <summary>
        /// Loads the customer signature stored for the selected delivery, optionally adds the
        /// driver signature, and prints with a template chosen by the paperless flag. It returns
        /// ShowMessage on success. A null delivery falls through to the general printer-failure
        /// result after the try block.
        /// </summary>
        private async Task<LNGControllerResult> PrintDelivery(Dictionary<string, object> data)
        {
            try
            {
                Delivery selectedDelivery = data["DeliveryData"] as Delivery;
                if (selectedDelivery != null)
                {
                    // If no "Image" resource exists for the delivery, the decode below throws, and
                    // the general catch turns that into PrinterGeneralFailure.
                    Resource sigObject = dataAccessManager.GetResourceByID(selectedDelivery.id, "Image");

                    signModel.Bitmap[0] = Android.Graphics.BitmapFactory.DecodeByteArray(sigObject.resource_object, 0, sigObject.resource_object.Length);
                    signModel.ReceiverName[0] = sigObject.signer_name;
                    // The decoded signature is scaled to 305 by 246 pixels with filtering and
                    // replaces the unscaled bitmap in slot 0, so the print receives the scaled
                    // one.
                    Android.Graphics.Bitmap DecodedSignature = Android.Graphics.Bitmap.CreateScaledBitmap(signModel.Bitmap[0], 305, 246, true);
                    signModel.Bitmap[0] = DecodedSignature;

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param["dataobject"] = selectedDelivery;
                    param["signature"] = signModel.Bitmap[0];
                    // Only the exact string "ENABLE" turns on the driver signature, which is read
                    // from the resource with id -1. When it is off or not stored, DriverSignature
                    // is null.
                    if (ConfigurationManager.Instance.GetKeyAsString("LiMATrip\\DriverSignature") == "ENABLE")
                    {
                        Resource driverSignObject = dataAccessManager.GetResourceByID(-1, "DriverSignImage");
                        if (driverSignObject != null)
                        {
                            signModel.Bitmap[1] = Android.Graphics.BitmapFactory.DecodeByteArray(driverSignObject.resource_object, 0, driverSignObject.resource_object.Length);
                            param["DriverSignature"] = signModel.Bitmap[1];
                        }
                        else
                        {
                            param["DriverSignature"] = null;
                        }
                    }
                    else
                    {
                        param["DriverSignature"] = null;
                    }

                    // Paperless deliveries print the DirectDeliveryReceiptNG template and all
                    // others print TripDeliveryNG.
                    if ((bool)data["IsPaperLessDelivery"])
                    {
                        await PrintController.Print("DirectDeliveryReceiptNG", param);
                    }
                    else
                    {
                        await PrintController.Print("TripDeliveryNG", param);
                    }
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "Print");
                }

            }
            catch (PrintController.PrintControllerException printException)
            {
                NGLog.Logger("PrintDelivery").Error(printException, "Exception while trying to print");
                // Print controller errors show their own message, while other failures show the
                // generic printer message.
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, String.Empty, printException.Message);

            }
            catch (Exception ex)
            {
                NGLog.Logger("PrintDelivery").Error(ex, "Exception while trying to print");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, String.Empty, LNGResourceManager.Instance.GetString("PrinterGeneralFailure"));

            }
            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, String.Empty, LNGResourceManager.Instance.GetString("PrinterGeneralFailure"));

        }

        #endregion

    }
}
