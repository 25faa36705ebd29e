/*
 * Handles the odometer steps at the start and end of a trip, the manual trip-number download step,
 * and routes input validation for many delivery screens. ProcessBeginOdometer and
 * ProcessEndOdometer take a dictionary from the view and check it with ValidateOdometerReadings.
 * They store the reading in the trip row, reload the trip to compare start against end, and then
 * generate transactions for paperless trips and upload or sync. They share state through the
 * TripDeliveryInfo.Instance singleton: its isFromEndOdometer flag is set when an end reading is
 * rejected or the begin step is cancelled, and CheckTriplistCount clears it. ValidateUserInput
 * picks a validator from the screen id and falls back to ValidateUserInputDefault.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Others;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using Serilog;

namespace Draravo.LiMA_NG
{
    public partial class TripDeliveryController : LNGControllerBase
    {
		#region - Process Methods (DO NOT REMOVE THIS COMMENT) -
		// Collect callback methods categorized per scenario, in respective sections, each prefixed with Process keyword.
		// Below is the ProcessEndOdometer method, as an example.
		private async Task<LNGControllerResult> ProcessEndOdometer(int what, object data)
		{
			// A submitted reading is handled under Request.OK, a cancel under
			// ValidationForOdometerReading, and any other request returns default, which is null
			// because this method also returns null elsewhere.
			if (what == (int)Request.OK)
			{

				try
				{
					// When this setting is not "yes", the end reading is stored and the trip
					// uploaded without comparing it to the start reading.
					var hasAskedForOdometer = ConfigurationManager.Instance.checkByKeyInSection(Constants.KeyConfigLimaTrip,
																			   Constants.KeyAskForOdometer,
																			   Constants.KeyValueYes);
					string odometerReading;
					var paramData = data as Dictionary<string, object>;
					// A missing key or a non-dictionary payload throws here, and the catch below
					// turns that into the trip-uploading error.
					var isPaperlessTrip = Convert.ToBoolean(paramData["IsPaperLessDelivery"]);
					// Both odometer steps read the entered value from the "BeginOdometer" key, so
					// the end reading arrives under that same key.
					var odomaeterValidationResult = ValidateOdometerReadings(data, out odometerReading);
					if (odomaeterValidationResult.Result == LNGControllerResult.ResultCode.Ok)
					{
						var triplistCount = dataAccessManager.GetTripDelivery(TripDeliveryInfo.Instance.TripId, ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP,
																				 ConfigurationManager.Instance.ConfiguredBackendType.IsImpress).Count;

						if (hasAskedForOdometer)
						{
							if (!string.IsNullOrEmpty(Convert.ToString(odometerReading)))
							{
								// The end reading is stored before comparing; a rejected
								// reading is taken out again below.
								dataAccessManager.UpdateTripTable(Convert.ToString(odometerReading), false);
								// The trip is reloaded so the comparison uses the start and end
								// values as stored, not the entered string.
								var updatedTrip = dataAccessManager.GetTripDetails(TripDeliveryInfo.Instance.TripId);
								// Example: a start of 120000 and an end of 120350 pass this check.
								// If the trip is missing or either value is null, neither branch
								// runs and control reaches the trip-uploading error below.
								if (updatedTrip != null && updatedTrip.odometer_start != null && updatedTrip.odometer_end != null &&
									updatedTrip.odometer_start < updatedTrip.odometer_end)
								{
									 ITransaction transactionData = null;
                            
									// Paperless trips get a TripLate transaction built from the
									// freshly reloaded trip row. It is uploaded here only in the
									// shift-capture branch.
									if (isPaperlessTrip)
                            		{
                                		transactionData = await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.TripLate, dataAccessManager.GetTripDetails(TripDeliveryInfo.Instance.TripId));
                            		}
									// The key path is section\key, and a missing key counts as
									// false.
									if (ConfigurationManager.Instance.GetKeyAsBoolOrDefault($"{Constants.KeyConfigLimaTrip}\\{Constants.KeyConfigCaptureShiftDateTime}", false))
									{
										// The transaction is uploaded only when one was produced
										// and the device is online. Otherwise it is left
										// un-uploaded at this point.
										if (transactionData != null && isPaperlessTrip && integrationManager.CheckForConnectivity())
										{
											var uploadResult = await ServerManagerFactory.Instance.Manager.UploadTransaction(transactionData);
											await ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult(uploadResult);
										}
										// With shift capture on, the step finishes with the
										// driver-stop-time action code instead of calling
										// UploadTripToServer.
										return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), (int)Common.ProcessFlowConstants.actionResultCode.action_result_driver_stop_time);
                            		}
									else
									{
										return await UploadTripToServer();
									}
								}
								else if (updatedTrip != null && updatedTrip.odometer_start != null && updatedTrip.odometer_end != null && updatedTrip.odometer_start >= updatedTrip.odometer_end)
								{
									// The flag makes the next ProcessBeginOdometer take its
									// re-entry branch. The rejected end reading is then cleared
									// from the trip row before the error goes back to the
									// EndOdometer owner.
									TripDeliveryInfo.Instance.isFromEndOdometer = true;
									dataAccessManager.UpdateTripTable(null, false);
									return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.EndOdometer.ToString(), LNGResourceManager.Instance.GetString("errorMessageEndOdoMeter"));
								}
							}
							else
							{
								return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, TripOwner.EndOdometer.ToString(), LNGResourceManager.Instance.GetString("errorMessageNumericOdometer"));
							}

							// Reached when the trip or either stored reading is null, so no
							// comparison could be made.
							return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ermsgTripUploading"));
						}
						else
						{
							// Without the ask-for-odometer setting, the reading is stored and, for
							// paperless trips, a TripLate transaction is generated but not
							// uploaded here before the trip upload.
							if (!string.IsNullOrEmpty(Convert.ToString(odometerReading)))
							{
								dataAccessManager.UpdateTripTable(Convert.ToString(odometerReading), false);

								if (isPaperlessTrip)
                            	{
                                	await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.TripLate, dataAccessManager.GetTripDetails(TripDeliveryInfo.Instance.TripId));
                            	}
								return await UploadTripToServer();
							}
							else
							{
								return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, TripOwner.EndOdometer.ToString(), LNGResourceManager.Instance.GetString("errorMessageNumericOdometer"));
							}
						}
					}
					else
					{
						// Owner carries the resource key chosen by ValidateOdometerReadings,
						// either "OdometerDoesntMatch" or "errorMessageNumericOdometer", and the
						// message is looked up from it.
						return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString(odomaeterValidationResult.Owner));
					}

				}
				catch (Exception ex)
				{
					// Any failure in the block, including transaction generation or upload, is
					// logged and shown as the trip-uploading error.
					NGLog.Logger().Error(ex, "Exception");
					return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ermsgTripUploading"));
				}
			}
			else if (what == (int)Request.ValidationForOdometerReading)
			{
				return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), (int)Common.ProcessFlowConstants.actionResultCode.action_result_finalisation_cancelled);
			}
			else
			{
				return default(LNGControllerResult);
			}

		}

		/// <summary>
		/// Returns Ok, or ShowError with a resource key in Owner. With the ask-twice setting on,
		/// only the confirm value is range-checked and must then equal the first value as a string.
		/// Because the two strings must then be identical, the first value is valid too. Example:
		/// "1200" and "1200.0" are both in range but fail as "OdometerDoesntMatch"; "0" and "0"
		/// fail as "errorMessageNumericOdometer".
		/// </summary>
		private LNGControllerResult ValidateOdometerReadings(object data, out string odometerReading)
		{
			var odometerModel = data as Dictionary<string, object>;
			// Convert.ToString of a null value gives an empty string, which IsValidOdometerReading
			// rejects. A missing key throws instead.
			odometerReading = Convert.ToString(odometerModel["BeginOdometer"]);
			var isOdometerReadingvalid = IsValidOdometerReading(odometerReading);
			if (ConfigurationManager.Instance.GetKeyAsBoolOrDefault($"{Constants.KeyConfigLimaTrip}\\{Constants.KeyConfigAskforOdometerTwice}", false))
			{
				// The confirm key is read only when the setting is on, so views that do not send
				// it still work with the setting off.
				var confirmOdometerReading = Convert.ToString(odometerModel["ConfirmOdometer"]);
				var isConfirmOdometerReadingvalid = IsValidOdometerReading(confirmOdometerReading);
				if (isConfirmOdometerReadingvalid)
				{
					// The comparison is ordinal text, not numeric, so "01200" and "1200" do not
					// match.
					if (!confirmOdometerReading.Equals(odometerReading))
					{
						return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Owner = "OdometerDoesntMatch" };
					}
					else
						return new LNGControllerResult { Result = LNGControllerResult.ResultCode.Ok };
				}
				else if (!isConfirmOdometerReadingvalid)
					return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Owner = "errorMessageNumericOdometer", Data = null };

				else return new LNGControllerResult { Result = LNGControllerResult.ResultCode.Ok, Data = null, Owner = null };
			}
			else if (!isOdometerReadingvalid)
				return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Owner = "errorMessageNumericOdometer", Data = null };

			else return new LNGControllerResult { Result = LNGControllerResult.ResultCode.Ok, Data = null, Owner = null };


		}

		/// <summary>
		/// Accepts values from 1 to 9999999 inclusive after parsing as a float with the current
		/// culture. Example: "0.5" and "10000000" are out of range, "abc" throws FormatException
		/// and is logged at information level, and "9999999.4" rounds to 9999999 in a float and
		/// passes.
		/// </summary>
		private bool IsValidOdometerReading(string odometerReading)
		{
			try
			{
				if (string.IsNullOrEmpty(odometerReading) || Convert.ToSingle(odometerReading) < 1f ||
												   Convert.ToSingle(odometerReading) > 9999999f)
				{
					return false;//To set showmsg based on odomerter reading
				}
				else
					return true;
			}
			catch (Exception e)
			{
				NGLog.Logger().Information("Not a valid odometer reading, exception is =>" + e.StackTrace);
				return false;
			}
		}

		/// <summary>
		/// The finalization transaction is generated before the finalized deliveries are uploaded.
		/// A failure in either step gives the trip-uploading error.
		/// </summary>
		private async Task<LNGControllerResult> UploadTripToServer()
		{
			try
			{
				await GenerateTransactionOnFinalizingTrip();
				return await UploadFinalizedDeliveries(true);
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
				return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ermsgTripUploading"));
			}
		}
   
		/// <summary>
		/// Processes the begin odometer.
		/// </summary>
		/// <returns>The begin odometer.</returns>
		/// <param name="what">What.</param>
		/// <param name="data">Data.</param>
		private async Task<LNGControllerResult> ProcessBeginOdometer(int what, object data)
		{

			// Request.OK stores a start reading; ValidationForOdometerReading cancels; any other
			// request returns null.
			if (what == (int)Request.OK)
			{
				string odometerReading;
				var paramData = data as Dictionary<string, object>;
				var isPaperlessTrip = Convert.ToBoolean(paramData["IsPaperLessDelivery"]);
				var odomaeterValidationResult = ValidateOdometerReadings(data, out odometerReading);
				if (odomaeterValidationResult.Result == LNGControllerResult.ResultCode.Ok)
				{

					// This is the re-entry path after an end reading was rejected or the begin
					// step was cancelled. The new start reading is compared against whatever end
					// value is stored in the trip row.
					if (TripDeliveryInfo.Instance.isFromEndOdometer)
					{
						if (!string.IsNullOrEmpty(Convert.ToString(odometerReading)))
						{
							// true marks the value as the start reading, matching the false passed
							// for end readings.
							dataAccessManager.UpdateTripTable(Convert.ToString(odometerReading), true);
							// If the stored end value is null, neither comparison below matches
							// and the trip-uploading error is returned.
							var updatedTrip = dataAccessManager.GetTripDetails(TripDeliveryInfo.Instance.TripId);
							if (updatedTrip != null && updatedTrip.odometer_start != null && updatedTrip.odometer_end != null &&
								updatedTrip.odometer_start < updatedTrip.odometer_end)
							{
								if (isPaperlessTrip)
								{
									await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.TripLate, dataAccessManager.GetTripDetails(TripDeliveryInfo.Instance.TripId));
								}
								try
								{
									// Sync failures are reported as the trip-uploading error. On
									// success, CheckTriplistCount picks the next view and clears
									// the flag.
									await serverManagerGenFive.Sync(false);
								}
								catch (Exception ex)
								{
									NGLog.Logger().Error(ex, "Exception");
									return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ermsgTripUploading"));
								}
								return CheckTriplistCount();
							}
							else if (updatedTrip != null && updatedTrip.odometer_start != null && updatedTrip.odometer_end != null && updatedTrip.odometer_start >= updatedTrip.odometer_end)
							{
								// The flag stays set, so after the message the driver is sent back
								// to the end-odometer step.
								TripDeliveryInfo.Instance.isFromEndOdometer = true;
								return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, TripOwner.EndOdometer.ToString(), LNGResourceManager.Instance.GetString("errorMessageEndOdoMeter"));
							}

							return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ermsgTripUploading"));
						}

						// Unlike the first-time path, this error uses the NumericOdometer owner.
						return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, TripOwner.NumericOdometer.ToString(), LNGResourceManager.Instance.GetString("errorMessageNumericOdometer"));
					}

					// On the first-time path, the start reading is stored before any transaction
					// is built, so the TripOnTime transaction reads it from the reloaded trip.
					if (!string.IsNullOrEmpty(Convert.ToString(odometerReading)))
					{
						dataAccessManager.UpdateTripTable(Convert.ToString(odometerReading), true);


						if (isPaperlessTrip)
						{
							var transationData = await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.TripOnTime, dataAccessManager.GetTripDetails(TripDeliveryInfo.Instance.TripId));
							// When offline, the transaction is generated but not uploaded here.
							if (integrationManager.CheckForConnectivity())
							{
								var uploadResult = await ServerManagerFactory.Instance.Manager.UploadTransaction(transationData);
								#region Process the returned results on Response
								await ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult(uploadResult);
								#endregion
							}
						}
						//-----------------------------------END PAPERLESSDELIVERY------------------
						if (ConfigurationManager.Instance.GetKeyAsBoolOrDefault($"{Constants.KeyConfigLimaTrip}\\{Constants.KeyConfigCaptureShiftDateTime}", false))
						{
							// With shift capture on, the step finishes before
							// CaptureTripStartEvent, so no trip-start event is recorded on this
							// path.
							return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), (int)Common.ProcessFlowConstants.actionResultCode.action_result_driver_stop_time);

						}

						CaptureTripStartEvent();
						return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), (int)Common.ProcessFlowConstants.actionResultCode.action_result_begin_odometer_ok);
					}
					else
					{
						return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, TripOwner.NumericOdometer.ToString(), LNGResourceManager.Instance.GetString("errorMessageNumericOdometer"));
					}
				}
				else
				{
					return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString(odomaeterValidationResult.Owner));
				}

			}
			else if (what == (int)Request.ValidationForOdometerReading)
			{
				// Setting the flag on cancel sends the next begin submission through the re-entry
				// branch above.
				TripDeliveryInfo.Instance.isFromEndOdometer = true;
				return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), (int)Common.ProcessFlowConstants.actionResultCode.action_result_begin_odmemetr_cancel);
			}

			return null;
		}


		/// <summary>
		/// Check the trip list to determine next view to navigate.
		/// </summary>
		/// <returns>LNGControllerResult type</returns>
		private LNGControllerResult CheckTriplistCount()
		{
			// The flag is cleared first so a later begin step takes the normal path.
			TripDeliveryInfo.Instance.isFromEndOdometer = false;
			var tripList = dataAccessManager.GetTriplist();
			// A null or empty trip list leads back to trip preview; otherwise the step finishes
			// with the download-has-result code.
			if (tripList != null && tripList.Count > 0)
				return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), (int)Common.ProcessFlowConstants.actionResultCode.action_result_trip_download_has_result);
			return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), (int)Common.ProcessFlowConstants.actionResultCode.action_result_trip_back_from_trip_preview);
		}

		/// <summary>
		/// Processes the enter trip number.
		/// </summary>
		/// <returns>The enter trip number.</returns>
		/// <param name="what">What.</param>
		/// <param name="data">Data.</param>
		private async Task<LNGControllerResult> ProcessEnterTripNumber(int what, object data)
		{
			
			// The connectivity check result is returned as the data under the CheckConnectivity
			// owner.
			if (what == (int)Request.RequestConnectivity)

			{
				return GetControllerResult(LNGControllerResult.ResultCode.Ok, TripOwner.CheckConnectivity.ToString(), integrationManager.CheckForConnectivity());
			}

			else if (what == (int)Request.PrintADRReport)
			{
				// The GUI context is switched to the ADR report before finishing with the
				// trip-download action code.
				SetContext((int)GUIState.AdrReport, "ADRReportNG");
				return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, (int)Common.ProcessFlowConstants.actionResultCode.action_result_tripdownload);
			}

			else if (what == (int)Request.DownloadTrip)
			{

				try
				{
					// This payload is a string dictionary, so IsPaperLessDelivery is parsed from
					// text. Text other than "true" or "false", in any case, throws and ends in the
					// outer catch.
					var parameterData = data as Dictionary<string, string>;
					var tripNumber = parameterData["TripNumber"];
					if (string.IsNullOrEmpty(tripNumber))
					{
						return GetControllerResult(LNGControllerResult.ResultCode.ShowError, TripOwner.TripNumber.ToString(), LNGResourceManager.Instance.GetString("errMandTitle"));
					}

					NGLog.Logger().Information("Downloading trip #" + tripNumber);

					// A trip that already exists locally is reused and no download request is
					// sent.
					if (!business.IsExistingTrip(tripNumber))
					{ 
						try
						{
							var downloadTripResultPack = await ServerManagerFactory.
														 Instance.Manager.DownloadTrip(TripRequestType.MANUALDOWNLOAD, tripNumber,
														 Convert.ToBoolean(parameterData["IsPaperLessDelivery"]), false);


							// Every result other than DOWNLOAD_SUCCESSFUL is mapped to a message
							// by PickTripDownloadFailureMessage and returned without an owner.
							if (downloadTripResultPack.Result != Draravo.LiMA_NG.Business.Others.TripDownloadResultPack.TripDownloadResult.DOWNLOAD_SUCCESSFUL)
							{
								NGLog.Logger().Error("Trip download failed with result " + downloadTripResultPack.Result.ToString());
								return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Data = PickTripDownloadFailureMessage(downloadTripResultPack) };
							}
						}
						catch (Exception x)
						{
							NGLog.Logger().Error(x, "Failed to download trip!");
							// Exceptions from the download call itself are reported as the back
							// end not responding.
							return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("BackEndNotResponding") };
						}
					}
					else
					{
						NGLog.Logger().Information("Trip " + tripNumber + " found - no download request sent");
					}

					// The shared singleton is updated here so later steps work on this trip.
					var info = TripDeliveryInfo.Instance;
					info.IsFromTripDate = false;
					if (Convert.ToBoolean(parameterData["IsPaperLessDelivery"]))
					{
						var tripData = GetTripDatafromDB().Data as List<Model.Trip>;
						// Shipment numbers are matched after left-padding with zeros to ten
						// characters, for example "12345" becomes "0000012345". If nothing
						// matches, trip is null, the next line throws, and the outer catch reports
						// the back end not responding.
						var trip = tripData.Where(x => x.shipment_number.Equals(tripNumber.PadLeft(10, '0'))).FirstOrDefault();

						//changes added for RSP cs trip follow up
						CommonBase.isRspTrip = trip.is_rsp_trip == 0 ? false : true;

						// TripId set here is what the odometer steps use to reload the trip row.
						info.TripId = trip.id;
						info.shipmentNumber = trip.shipment_number;
						info.IsFromTripPreview = false;
					}

					// An Impress back end with ADR printing enabled asks a question first;
					// otherwise the step finishes directly with the ok code.
					if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress && ConfigurationManager.Instance.HasPrintADRIsEnbled)
						return GetControllerResult(LNGControllerResult.ResultCode.ShowQuestion, TripOwner.TripNumber.ToString(), (int)Common.ProcessFlowConstants.actionResultCode.action_result_ok);
					else
						return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.TripNumber.ToString(), (int)Common.ProcessFlowConstants.actionResultCode.action_result_ok);
				}
				catch (Exception e)
				{
					// Any other failure in the download step, such as a missing dictionary key,
					// ends here.
					NGLog.Logger().Error(e.Message, "Failed to process trip download request!");
					return GetControllerResult(LNGControllerResult.ResultCode.ShowError, TripOwner.TripNumber.ToString(), LNGResourceManager.Instance.GetString("BackEndNotResponding"));
				}
			}
			else if (what == (int)Request.ProcessMemoTChkADR)
			{
				// The ADR prompt appears only when ADR info is found and ADR printing is enabled.
				if (tripDeliveryProcess.CheckforADRInfo(string.Empty) && ConfigurationManager.Instance.HasPrintADRIsEnbled)
				{
					return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("MultipleDeliveryConfirmPrintADR"));
				}
				else
				{
					return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, (int)Common.ProcessFlowConstants.actionResultCode.action_result_ok);
				}
			}
			else if (what == (int)Request.PrintADRFromEnterTrip)
			{
				var dataDict = data as Dictionary<string, string>;
				var tripNumber = dataDict["TripNumber"];
				// The trip number comes from the same string dictionary shape used for
				// DownloadTrip.
				return await PrintADRReport(tripNumber, string.Empty);
			}

			return default(LNGControllerResult);
		}

		/// <summary>
		/// This method validates the mandatory inputs in the data dictionary passed, from View and returns result in
		/// LNGControllerResult format.
		/// </summary>
		/// <param name="who">Who.</param>
		/// <param name="what">What.</param>
		/// <returns>Execution status in LNGControllerResult object.</returns>
		public override LNGControllerResult ValidateUserInput(int who, object what)
		{
			// The first matching screen id wins. DriverSubmitSelected is compared as an int
			// constant rather than an enum cast, and ids with no match go to
			// ValidateUserInputDefault.
			if (who == (int)Common.Constants.Name.AddDelivery)
			{
				return ValidateAddDeliveryOnSubmit(what);
			}
			else if (who == (int)Common.Constants.Name.CustomerDeliveryUpdate)
			{
				return ValidateCustomerDeliveryInputs(what as Dictionary<string, object>);
			}
			else if (who == (int)Common.Constants.Name.StockDeliveryUpdate)
			{
				return ValidateStockDeliveryInputs(what as Dictionary<string, object>);
			}
			else if (who == (int)Common.Constants.Name.SelectDate)
			{
				return ValidateSelectDate(what as Dictionary<string, object>);
			}
			else if (who == (int)Common.Constants.Name.PONumber)
			{
				return ValidatePurchaseOrderNumber(what as Dictionary<string, object>);
			}
			else if (who == (int)Common.Constants.Name.AddICCItem)
			{
				return ValidateAddICCItemManually(what as Dictionary<string, object>);
			}
			else if (who == (int)Common.Constants.Name.AddConcentrator)
			{
				return ValidateConcentratorBarcode(what as Dictionary<string, object>);
			}
			else if (who == (int)Common.Constants.Name.AddMaterial)
			{
				return ValidateAddMaterial(what as Dictionary<string, object>);
			}
			else if (who == (int)Common.Constants.Name.AddMaterialForIcc)
			{
				return ValidateAddMaterialForIcc(what as Dictionary<string, object>);
			}
			else if (who == (int)Common.Constants.Name.UpdateBarcodedMaterial)
			{
				return UpdateBarcodedMaterialDetails(what as Dictionary<string, object>);
			}

			else if (who == (int)Common.Constants.Name.SelectMaterial)
			{
				return ValidateSelectMaterial(what as Dictionary<string, object>);
			}
			else if (who == (int)Common.Constants.Name.Memos)
			{
				// Memos are checked in two modes: a full submit check when "SubmitValidation" is
				// present, and a per-keystroke check otherwise.
				var errMsgCustSpinner = string.Empty;
				var errMsgMemoSub = string.Empty;
				LNGControllerResult.ResultCode result = LNGControllerResult.ResultCode.Ok;
				var data = what as Dictionary<string, object>;
				if (data.ContainsKey("SubmitValidation"))
				{ 
					var selectedCustName = data["selectedCustName"] as string;
					var selectedMemoSubject = data["selectedMemoSubject"] as string;
					var etMemoText = data["etMemoText"] as string;
					// Fields are checked in order: customer, subject, then text, and only the
					// first failure is reported. Owner names the view field to flag and Data holds
					// the message. Example: with a customer chosen but the subject still on its
					// placeholder, the result is ShowError with "errMsgMemoSubSpinner". The
					// customer placeholder is compared after TrimStart.
					if (string.IsNullOrEmpty(selectedCustName) || selectedCustName.TrimStart() == LNGResourceManager.Instance.GetString("SelectCustomer"))
					{
						result = LNGControllerResult.ResultCode.ShowError;
						errMsgCustSpinner = "errMsgCustSpinner";
						errMsgMemoSub = LNGResourceManager.Instance.GetString("SelectCustomerErrMsg");
					}
					else if (string.IsNullOrEmpty(selectedMemoSubject) || selectedMemoSubject == LNGResourceManager.Instance.GetString("SelectMemoSubject"))
					{
						result = LNGControllerResult.ResultCode.ShowError;
						errMsgCustSpinner = "errMsgMemoSubSpinner";
						errMsgMemoSub = LNGResourceManager.Instance.GetString("SelectMemoSubErrMsg");
					}
					else if (string.IsNullOrEmpty(etMemoText))
					{
						result = LNGControllerResult.ResultCode.ShowError;
						errMsgCustSpinner = "errMsgMemoText";
						errMsgMemoSub = LNGResourceManager.Instance.GetString("MemoTextErrMsg");
					}
					return GetControllerResult(result, errMsgCustSpinner, errMsgMemoSub);
				}
				else
				{
					// Returning an empty string for "errMsgMemoText" lets the view clear a
					// previous memo-text error once typing resumes.
					var errorResponse = new Dictionary<string, object>();
					// A missing key throws; a value that is not a boxed int counts as 0.
					var charAcountCount = data["etMemoTextTextLength"] as int? ?? 0;
					if (data.ContainsKey("errMsgMemoText") && !string.IsNullOrEmpty(data["errMsgMemoText"] as string))
						errorResponse.Add("errMsgMemoText", string.Empty);
					// Example: a length of 256 returns ShowError with the phrase-limit message,
					// while 255 passes with result still Ok.
					if (charAcountCount > 255)
					{
                        errorResponse.Add("ExceedReplyMemoPhraseLimit", LNGResourceManager.Instance.GetString("ExceedReplyMemoPhraseLimit"));
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null,errorResponse);
                    }
					return GetControllerResult(result, null, errorResponse);
				}
			}
			else if (who == (int)Common.Constants.Name.ReplyMemo)
			{
				return ValidateMemoReply(what as Dictionary<string, object>);
			}
			else if (who == (int)Common.Constants.Name.Finalize)
			{
				return FinaliseBtnClickValidation(what as Dictionary<string, object>);
			}
			else if (who == Common.Constants.DriverSubmitSelected)
			{
				return DriverSubmitBtnClickValidation(what as Dictionary<string, object>);
			}
			else if (who == (int)Common.Constants.Name.DeliveryProcessing)
			{
				return ValidateDeliveryProcessing(what as Dictionary<string, object>);
			}
			else if (who == (int)Common.Constants.Name.DifotSummery || who == (int)UIView.CustomerHoldingInventoryView)
			{
				return ValidateDIFOTSummery(what as List<DifotItem>);
			}
			else if (who == (int)Common.Constants.Name.BatchManagement)
			{
				// The batch-management task is waited on with .Result, which blocks the calling
				// thread until it completes.
				return ProcessBatchManagement(what as Dictionary<string, object>).Result;
			}
            else if (who == (int)Common.Constants.Name.NICCMaterialDelivery)
            {
				return ValidateNICCMaterial(what as Dictionary<string, object>);
            }
			return ValidateUserInputDefault(who, what);
		}
		/// <summary>
		/// Returns three flags in a dictionary: IsDuplicateBarcode, UnknownBarcode and
		/// AssigenedToDifferentCustomer. The result code comes from the duplicate check or from
		/// ValidateBarcode.
		/// </summary>
		LNGControllerResult ValidateConcentratorBarcode(Dictionary<string, object> data)
		{
			var barcode = data["Barcode"] as string;
			var isScanned = Convert.ToBoolean(data["IsScanned"]);
			var barcodeList = data["barcodeList"] as List<string>;
			var isConcentratorInstall =  Convert.ToBoolean(data["IsConcentratorInstall"]);
			bool unknownBarcode = false;
			bool assigenedToDifferentCustomer = false;
			// A barcode is a duplicate when it is already in the view's list or among the stored
			// actual-item barcodes. The duplicate response reports both other flags as false.
			if (barcodeList.Contains(barcode) || dataAccessManager.GetActualItemsBarcode().Contains(barcode))
			{
				int result = (int)LNGControllerResult.ResultCode.ShowError;
				var duplicateData = new Dictionary<string, object>();
				duplicateData.Add("IsDuplicateBarcode", true);
				duplicateData.Add("UnknownBarcode",unknownBarcode );
				duplicateData.Add("AssigenedToDifferentCustomer", assigenedToDifferentCustomer);

				return GetControllerResult((LNGControllerResult.ResultCode)result, null, duplicateData);
			}
			else
			{
				// The Result and Owner of this check are passed through unchanged, and its Data
				// becomes ValidationMsg.
				var res = ValidateBarcode(barcode, false, isScanned, true);

				// Only when IsConcentratorInstall is false must the barcode match a known
				// concentrator serial. The lookup compares the upper-cased stored serial with the
				// barcode as entered.
				if (isConcentratorInstall==false)
                {
					var conentratorResBarcodeList =dataAccessManager.getConcentratorBarcodes();
					if (conentratorResBarcodeList.FirstOrDefault(x=> x.serial_number.ToUpper()==barcode) == null)
                    {
						unknownBarcode = true;

					}
                    else if(TripDeliveryInfo.Instance.CustomerId != conentratorResBarcodeList.First(x => x.serial_number == barcode).customer_id)
                    {
						// A serial that is known but linked to another customer than the current
						// one sets this flag. The result code is still the one from
						// ValidateBarcode.
						assigenedToDifferentCustomer = true;
                    }

				}

				var dataDict = new Dictionary<string, object>();
					dataDict.Add("IsDuplicateBarcode", false);
					dataDict.Add("ValidationMsg", res.Data as string);
				dataDict.Add("UnknownBarcode", unknownBarcode);
				dataDict.Add("AssigenedToDifferentCustomer", assigenedToDifferentCustomer);


				return GetControllerResult(res.Result, res.Owner, dataDict);
			}
		}
	

		/// <summary>
		/// The barcode is lower-cased and tested against each stored default prefix with
		/// StartsWith. Example: the prefix "abc" accepts "ABC123". An empty prefix list returns
		/// false.
		/// </summary>
		private bool ValidateConcentratorBarcode(string barcode)
        {
			List<string> prefixes = dataAccessManager.GetConcentratorsDefaultPrefixes();
			barcode = barcode.ToLower();
			if (prefixes.Any(barcode.StartsWith))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Any item still carrying ReasonCodeId -1 gives ShowMessage asking for a reason code. An
		/// empty list passes, and a null list throws from Where.
		/// </summary>
		private LNGControllerResult ValidateDIFOTSummery(List<DifotItem> difotItems)
		{
			if (difotItems.Where(x => x.ReasonCodeId == -1).Count() > 0)
			{
				return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("SelectReasonCode"));
			}
			else
			{
				return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
			}
		}
		#endregion
	}
}
