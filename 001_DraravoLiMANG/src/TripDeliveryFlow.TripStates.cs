/*
 * Defines states of the trip delivery flow's state machine, each a SimpleState tied to one screen.
 * On Enter, a state asks LNGUIManager to show its activity under its own request code and the trip
 * delivery controller ID, sometimes forwarding the entry arguments. When that screen reports back,
 * ProcessEvent matches the request code and result code, then picks the next state with
 * SwitchToState or ends the flow with FinishFlow. The states keep no fields; data moves between
 * them only through event args, the data object given to ProcessEvent, and singletons such as
 * TripDeliveryInfo. Pairs a state does not handle fall through to base.ProcessEvent, except in
 * states that return true for every result of their own screen.
 */
using System;
using Android.App;
using Android.Content;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Droid;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;
using Activity = Android.App.Activity;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Database;

namespace Draravo.LiMA_NG
{
	/// <summary>
	/// State that shows the trip customer details screen and, when it closes with OK or Cancel,
	/// moves on to one of two states chosen by a shared flag.
	/// </summary>
	internal class CustomerDetailState : SimpleState
	{
		public CustomerDetailState(IStateMachine ownerMachine) : base(ownerMachine)
		{
		}

		/// <summary>
		/// Returns the same constant in every state in this document, so the value names the flow
		/// and cannot tell one state from another.
		/// </summary>
		public string Name
		{
			get { return "TripDeliveryFlow"; }
		}

		/// <summary>
		/// Forwards the entry arguments to the screen when arg is non-null, and null otherwise. Any
		/// exception from DisplayScreen is logged and swallowed, so Enter returns normally and the
		/// machine stays in this state even if no screen appeared.
		/// </summary>
		public override void Enter(StateMachineEventArgs arg)
		{
			base.Enter(arg);

			try
			{
				LNGUIManager.Instance.DisplayScreen(typeof(TripCustomerDetails).FullName,
					ReqCodes.TripCustomerDetailsView,
					LNGDataConstants.TripDeliveryControllerID, (arg != null) ? arg.args : null);
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		/// <summary>
		/// Nothing to undo on exit, since the state holds no fields of its own.
		/// </summary>
		public override void Leave()
		{
		}

		/// <summary>
		/// Returns true once the result is handled and a transition has been requested. Any other
		/// result code, including other codes from this same screen, is passed to
		/// base.ProcessEvent.
		/// </summary>
		public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
		{
			switch (requestCode)
			{
				case ReqCodes.TripCustomerDetailsView:
					switch (resultCode)
					{
						case ProcessFlowConstants.actionResultCode.OK:
						case ProcessFlowConstants.actionResultCode.Cancel:
							// OK and Cancel take the same route. The target depends only on
							// TripDeliveryInfo.Instance.IsFromTripProcessing: true returns to
							// TripDeliveryProcessState, and false goes to HomeCareDetailsState.
							if (TripDeliveryInfo.Instance.IsFromTripProcessing)
							{
								SwitchToState(typeof(TripDeliveryProcessState).FullName);
							}
							else
							{
								SwitchToState(typeof(HomeCareDetailsState).FullName);
							}

							return true;
					}

					break;
			}

			return base.ProcessEvent(requestCode, resultCode, data);
		}
	}

	/// <summary>
	/// State for the configuration form type screen. Every result it handles leaves for one of two
	/// config-form states.
	/// </summary>
	internal class ConfigFormTypeState : SimpleState
	{
		public ConfigFormTypeState(IStateMachine ownerMachine) : base(ownerMachine)
		{
		}

		public string Name
		{
			get { return "TripDeliveryFlow"; }
		}

		public override void Enter(StateMachineEventArgs arg)
		{
			base.Enter(arg);

			try
			{
				LNGUIManager.Instance.DisplayScreen(typeof(ConfigFormActivity).FullName,
					ReqCodes.ConfigFormType,
					LNGDataConstants.TripDeliveryControllerID,
					(arg != null) ? arg.args : null);
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		public override void Leave()
		{
		}

		public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
		{
			switch (requestCode)
			{
				case ReqCodes.ConfigFormType:
					// Cancel, UpdateDelivery, RetryPrint and ConfigFormSubflow all return to
					// ConfigFormState. Only UpdateDeliveryAndPrint and ConfigFormTypeVCFOnly go on
					// to ConfigFormFinaliseState. Any other code reaches the base class.
					switch (resultCode)
					{
						case ProcessFlowConstants.actionResultCode.Cancel:
							SwitchToState(typeof(ConfigFormState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.UpdateDelivery:
						// The form is kept unprinted: the driver said no to printing it.
						case ProcessFlowConstants.actionResultCode.RetryPrint:
						case ProcessFlowConstants.actionResultCode.ConfigFormSubflow:
							SwitchToState(typeof(ConfigFormState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.UpdateDeliveryAndPrint:
						case ProcessFlowConstants.actionResultCode.ConfigFormTypeVCFOnly:
							SwitchToState(typeof(ConfigFormFinaliseState).FullName);
							return true;
					}

					break;
			}

			return base.ProcessEvent(requestCode, resultCode, data);
		}
	}

	/// <summary>
	/// State for the Difot summary screen. Every result it handles returns to
	/// TripDeliveryProcessState.
	/// </summary>
	internal class DifotState : SimpleState
	{
		public DifotState(IStateMachine ownerMachine) : base(ownerMachine)
		{
		}

		public string Name
		{
			get { return "TripDeliveryFlow"; }
		}

		public override void Enter(StateMachineEventArgs arg)
		{
			base.Enter(arg);
			
			try
			{
				// The entry arguments are forwarded, and any failure is logged and swallowed as in
				// the other states.
				LNGUIManager.Instance.DisplayScreen(typeof(DifotSummeryActivity).FullName,
					ReqCodes.DifotSummerySubmitView,
					LNGDataConstants.TripDeliveryControllerID, (arg != null) ? arg.args : null);
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}


		public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
		{
			switch (requestCode)
			{
				case ReqCodes.DifotSummerySubmitView:
					// Confirmed, cancelled, new and reset outcomes all lead to the same state.
					// Result codes outside these four break out to base.ProcessEvent.
					switch (resultCode)
					{
						case ProcessFlowConstants.actionResultCode.OK:
						case ProcessFlowConstants.actionResultCode.Cancel:
						// The controller ends the summary with NewInstance (reason codes given) or
						// ResetInstance (cancelled).
						case ProcessFlowConstants.actionResultCode.NewInstance:
						case ProcessFlowConstants.actionResultCode.ResetInstance:
							SwitchToState(typeof(TripDeliveryProcessState).FullName);
							return true;
					}

					break;
			}

			return base.ProcessEvent(requestCode, resultCode, data);
		}

		public override void Leave() { }
	}

	/// <summary>
	/// State for picking a date. Confirming it leads to the trip list, and cancelling it ends the
	/// flow.
	/// </summary>
	internal class SelectDateState : SimpleState
	{
		public SelectDateState(IStateMachine ownerMachine) : base(ownerMachine)
		{
		}

		public string Name
		{
			get { return "TripDeliveryFlow"; }
		}

		public override void Enter(StateMachineEventArgs arg)
		{
			base.Enter(arg);

			try
			{
				LNGUIManager.Instance.DisplayScreen(typeof(SelectDate).FullName,
					ReqCodes.SelectDateView,
					LNGDataConstants.TripDeliveryControllerID,
					(arg != null) ? arg.args : null);
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
		{
			switch (requestCode)
			{
				case ReqCodes.SelectDateView:
					// The result enum has both ok and OK, and this state accepts either one. Code
					// that reports success with either spelling reaches ViewTripsState.
					switch (resultCode)
					{
						// The trip controller ends the date screen with ok once the trips are downloaded.
						case ProcessFlowConstants.actionResultCode.ok:
						case ProcessFlowConstants.actionResultCode.OK:
							SwitchToState(typeof(ViewTripsState).FullName);
							return true;

						// Cancel ends the whole flow instead of stepping back. In this document
						// FinishFlow gets true on cancel paths and false on AddPartsSubFlow and
						// Finish.
						case ProcessFlowConstants.actionResultCode.Cancel:
							FinishFlow(true);
							return true;
					}

					break;
			}

			return base.ProcessEvent(requestCode, resultCode, data);
		}

		public override void Leave()
		{
		}
	}

	/// <summary>
	/// State for typing a trip number. It can go to the trip list, start print layout selection, or
	/// end the flow.
	/// </summary>
	internal class EnterTripNumberState : SimpleState
	{
		public EnterTripNumberState(IStateMachine ownerMachine) : base(ownerMachine)
		{
		}

		public string Name
		{
			get { return "TripDeliveryFlow"; }
		}

		public override void Enter(StateMachineEventArgs arg)
		{
			base.Enter(arg);

			try
			{
				// Unlike the states that forward arg.args, this one always passes null, so
				// arguments given on entry never reach the screen.
				LNGUIManager.Instance.DisplayScreen(typeof(EnterTripNumber).FullName,
					ReqCodes.EnterTripNumberView,
					LNGDataConstants.TripDeliveryControllerID, null);
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
		{
			switch (requestCode)
			{
				case ReqCodes.EnterTripNumberView:
					switch (resultCode)
					{
						case ProcessFlowConstants.actionResultCode.Cancel:
							FinishFlow(true);
							return true;

						case ProcessFlowConstants.actionResultCode.OK:
							SwitchToState(typeof(ViewTripsState).FullName);
							return true;

						// Uses CreateBundleData to wrap the screen's data object in event args
						// under the BundleConstants.ShowPrintLayoutView key. These args are handed
						// to the print layout state as it is entered.
						case ProcessFlowConstants.actionResultCode.TripLoadOK:
							var createBundleData = new CreateBundleData();
							var args1 =
								createBundleData.GetStateMachineEventArgs(data, BundleConstants.ShowPrintLayoutView);
							// The target is named with nameof, which gives the short class name.
							// Every other transition here uses typeof(...).FullName, which also
							// carries the namespace, so the two kinds of name are different
							// strings.
							SwitchToState(nameof(SelectPrintLayoutState), args1);
							return true;
					}

					break;
			}

			return base.ProcessEvent(requestCode, resultCode, data);
		}

		public override void Leave()
		{
		}
	}

	/// <summary>
	/// State for choosing a vehicle before a trip. Depending on the result, it leads to trip
	/// preview, the start odometer, the schedule screen or shift start capture.
	/// </summary>
	internal class SelectVehicleState : SimpleState
	{
		public SelectVehicleState(IStateMachine ownerMachine) : base(ownerMachine)
		{
		}

		public string Name
		{
			get { return "TripDeliveryFlow"; }
		}

		public override void Enter(StateMachineEventArgs arg)
		{
			base.Enter(arg);

			try
			{
				LNGUIManager.Instance.DisplayScreen(typeof(SelectVehicleActivity).FullName,
					ReqCodes.SelectVehicleView,
					LNGDataConstants.TripDeliveryControllerID, (arg != null) ? arg.args : null);
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
		{
			switch (requestCode)
			{
				case ReqCodes.SelectVehicleView:
					// Each case breaks instead of returning, and the return true below covers
					// every result from this screen. An unlisted result code is therefore consumed
					// with no transition and never reaches base.ProcessEvent.
					switch (resultCode)
					{
						case ProcessFlowConstants.actionResultCode.Cancel:
							SwitchToState(typeof(TripPreviewState).FullName);
							break;

						case ProcessFlowConstants.actionResultCode.BeginOdometerSubflow:
							SwitchToState(typeof(BeginOdometerState).FullName);
							break;

						case ProcessFlowConstants.actionResultCode.ConfirmFinalSubFlow:
							SwitchToState(typeof(SchduleTripState).FullName);
							break;

						case ProcessFlowConstants.actionResultCode.ConfirmShiftStartSubflow:
							SwitchToState(typeof(CaptureShiftStartState).FullName);
							break;
					}

					return true;
			}

			return base.ProcessEvent(requestCode, resultCode, data);
		}

		public override void Leave()
		{
		}
	}

	/// <summary>
	/// State for entering a vehicle number. Its routing table and catch-all return true match
	/// SelectVehicleState's, but it reacts only to its own request code.
	/// </summary>
	internal class RSPEnterVehicleNumberState : SimpleState
	{
		public RSPEnterVehicleNumberState(IStateMachine ownerMachine) : base(ownerMachine)
		{
		}

		public string Name
		{
			get { return "TripDeliveryFlow"; }
		}

		public override void Enter(StateMachineEventArgs arg)
		{
			base.Enter(arg);

			try
			{
				LNGUIManager.Instance.DisplayScreen(typeof(RSPEnterVehicleNumber).FullName,
					ReqCodes.RSPEnterVehicleNumberView,
					LNGDataConstants.TripDeliveryControllerID, (arg != null) ? arg.args : null);
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
		{
			switch (requestCode)
			{
				case ReqCodes.RSPEnterVehicleNumberView:
					// Same four targets as the vehicle selection state. Unlisted result codes are
					// swallowed here too, by the return true below.
					switch (resultCode)
					{
						case ProcessFlowConstants.actionResultCode.Cancel:
							SwitchToState(typeof(TripPreviewState).FullName);
							break;

						case ProcessFlowConstants.actionResultCode.BeginOdometerSubflow:
							SwitchToState(typeof(BeginOdometerState).FullName);
							break;

						case ProcessFlowConstants.actionResultCode.ConfirmFinalSubFlow:
							SwitchToState(typeof(SchduleTripState).FullName);
							break;

						case ProcessFlowConstants.actionResultCode.ConfirmShiftStartSubflow:
							SwitchToState(typeof(CaptureShiftStartState).FullName);
							break;
					}

					return true;
			}

			return base.ProcessEvent(requestCode, resultCode, data);
		}

		public override void Leave()
		{
		}
	}

	/// <summary>
	/// State for the trip list, the hub most other trip states come back to.
	/// </summary>
	internal class ViewTripsState : SimpleState
	{
		public ViewTripsState(IStateMachine ownerMachine) : base(ownerMachine)
		{
		}

		public string Name
		{
			get { return "TripDeliveryFlow"; }
		}

		public override void Enter(StateMachineEventArgs arg)
		{
			base.Enter(arg);

			try
			{
				// Entry arguments are ignored, because the screen is always shown with null.
				LNGUIManager.Instance.DisplayScreen(typeof(TripSelectionActivity).FullName,
					ReqCodes.ViewTripsView,
					LNGDataConstants.TripDeliveryControllerID, null);
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
		{
			switch (requestCode)
			{
				case ReqCodes.ViewTripsView:
					// As in the vehicle states, the return true after this switch swallows
					// unlisted result codes. TripLoadOK and Cancel return early, but the outcome
					// is the same.
					switch (resultCode)
					{
						case ProcessFlowConstants.actionResultCode.OK:
						case ProcessFlowConstants.actionResultCode.TripPreview:
							SwitchToState(typeof(TripPreviewState).FullName);
							break;

						// Targets this same state rather than another one.
						case ProcessFlowConstants.actionResultCode.TripsView:
							SwitchToState(typeof(ViewTripsState).FullName);
							break;

						case ProcessFlowConstants.actionResultCode.ConfirmFinalSubFlow:
							SwitchToState(typeof(SchduleTripState).FullName);
							break;

						case ProcessFlowConstants.actionResultCode.HandleMemoSubFlow:
							SwitchToState(typeof(MemoViewState).FullName);
							break;

						case ProcessFlowConstants.actionResultCode.SelectDateSubFlow:
							SwitchToState(typeof(SelectDateState).FullName);
							break;

						case ProcessFlowConstants.actionResultCode.EnterTripNumberSubFlow:
							SwitchToState(typeof(EnterTripNumberState).FullName);
							break;

						// Same print layout hand-off as in EnterTripNumberState: the data object
						// is bundled under ShowPrintLayoutView and switched to by short name.
						case ProcessFlowConstants.actionResultCode.TripLoadOK:
							var createBundleData = new CreateBundleData();
							var args1 =
								createBundleData.GetStateMachineEventArgs(data, BundleConstants.ShowPrintLayoutView);
							SwitchToState(nameof(SelectPrintLayoutState), args1);
							return true;

						case ProcessFlowConstants.actionResultCode.BeginOdometerSubflow:
							SwitchToState(typeof(BeginOdometerState).FullName);
							break;

						case ProcessFlowConstants.actionResultCode.ConfirmShiftStartSubflow:
							SwitchToState(typeof(CaptureShiftStartState).FullName);
							break;

						// Cancel ends the flow with true, like the cancel paths of the date and
						// trip number screens.
						case ProcessFlowConstants.actionResultCode.Cancel:
							FinishFlow(true);
							return true;
					}

					return true;
			}

			return base.ProcessEvent(requestCode, resultCode, data);
		}

		public override void Leave()
		{
		}
	}

	/// <summary>
	/// State for previewing a selected trip. From here the driver can go to memos, details, vehicle
	/// entry, odometer, shift start or the schedule screen.
	/// </summary>
	internal class TripPreviewState : SimpleState
	{
		public TripPreviewState(IStateMachine ownerMachine) : base(ownerMachine)
		{
		}

		public string Name
		{
			get { return "TripDeliveryFlow"; }
		}

		public override void Enter(StateMachineEventArgs arg)
		{
			base.Enter(arg);

			try
			{
				// Always shows the preview with null arguments, whatever the state was entered
				// with.
				LNGUIManager.Instance.DisplayScreen(typeof(TripPreview).FullName,
					ReqCodes.TripPreview,
					LNGDataConstants.TripDeliveryControllerID, null);
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		public override void Leave()
		{
		}

		public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
		{
			switch (requestCode)
			{
				case ReqCodes.TripPreview:
					// StartTripSubFlow and TripPreview both lead back to the trip list, while
					// AddPartsSubFlow ends the flow with false. Unlisted codes break out to the
					// base class, unlike in the trip list state.
					switch (resultCode)
					{
						case ProcessFlowConstants.actionResultCode.HandleMemoSubFlow:
							SwitchToState(typeof(MemoViewState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.StartTripSubFlow:
						case ProcessFlowConstants.actionResultCode.TripPreview:
							SwitchToState(typeof(ViewTripsState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.TripDeliveryDetailsSubFlow:
							SwitchToState(typeof(TripDeliveryDetailsState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.SelectVehicleSubFlow:
							SwitchToState(typeof(SelectVehicleState).FullName);
							return true;

						// Vehicle number entry and vehicle selection are separate states, chosen
						// by the result code the preview screen returns.
						case ProcessFlowConstants.actionResultCode.RSPEnterVehicleNumberSubFlow:
							SwitchToState(typeof(RSPEnterVehicleNumberState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.BeginOdometerSubflow:
							SwitchToState(typeof(BeginOdometerState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.ConfirmFinalSubFlow:
							SwitchToState(typeof(SchduleTripState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.ConfirmShiftStartSubflow:
							SwitchToState(typeof(CaptureShiftStartState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.AddPartsSubFlow:
							FinishFlow(false);
							return true;
					}

					break;
			}

			return base.ProcessEvent(requestCode, resultCode, data);
		}
	}

	/// <summary>
	/// State for the scheduled trip screen. It routes to the most targets in this document:
	/// printing, memos, load changes, forms, deliveries, complaints, odometer, notes and shift end.
	/// </summary>
	internal class SchduleTripState : SimpleState
	{
		public SchduleTripState(IStateMachine ownerMachine) : base(ownerMachine)
		{
		}

		public string Name
		{
			get { return "TripDeliveryFlow"; }
		}

		public override void Enter(StateMachineEventArgs arg)
		{
			base.Enter(arg);
			// There is no try/catch here, unlike the other states. An exception from DisplayScreen
			// propagates out of Enter to the caller that is entering the state.
			LNGUIManager.Instance.DisplayScreen(typeof(SchduleTripActivity).FullName,
				ReqCodes.SchduleTripView,
				LNGDataConstants.TripDeliveryControllerID, null);
		}

		public override void Leave()
		{
		}

		public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
		{
			switch (requestCode)
			{
				case ReqCodes.SchduleTripView:
					// Every listed code returns true, and unlisted ones break to
					// base.ProcessEvent.
					switch (resultCode)
					{
						case ProcessFlowConstants.actionResultCode.PrintOptionsSubFlow:
							SwitchToState(typeof(PrinterConfigurationState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.HandleMemoSubFlow:
							SwitchToState(typeof(MemoViewState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.AmendLoadSubFlow:
							SwitchToState(typeof(AmendLoadState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.CreateMemoSubFlow:
							SwitchToState(typeof(MemoCreateState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.ConfigFormSubflow:
							SwitchToState(typeof(ConfigFormState).FullName);
							return true;

						// AddDeliveryToTrip, CustomerInventorySubFlow and
						// TripPrintPreviewFlowState are reached by their FullName, just like the
						// states whose names end in State.
						case ProcessFlowConstants.actionResultCode.AddDeliveryFunction:
							SwitchToState(typeof(AddDeliveryToTrip).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.AddPartsSubFlow:
							FinishFlow(false);
							return true;

						case ProcessFlowConstants.actionResultCode.DoPrintSubFunction:
							SwitchToState(typeof(TripPrintPreviewFlowState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.CollectEmptiesFunction:
							SwitchToState(typeof(CustomerInventorySubFlow).FullName);
							return true;

						// An unplanned complaint subflow and a complaint start enter the same
						// complaint state.
						case ProcessFlowConstants.actionResultCode.UnplannedComplaintsSubflow:
						case ProcessFlowConstants.actionResultCode.ComplaintStart:
							SwitchToState(typeof(InitiateUnplannedComplaintProcessState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.TripDeliverySummarySubFlow:
							SwitchToState(typeof(TripDeliveryProcessState).FullName);
							return true;

						// Finalising the trip asks for its end odometer (ASKODOMETER).
						case ProcessFlowConstants.actionResultCode.ASKODOMETER:
						case ProcessFlowConstants.actionResultCode.EndOdometerSubflow:
							SwitchToState(typeof(EndOdometerState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.TripDeliveryDetailsSubFlow:
							SwitchToState(typeof(TripDeliveryDetailsState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.TripsView:
							SwitchToState(typeof(ViewTripsState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.DDFormSubFunction:
							SwitchToState(typeof(DDSubFlowState).FullName);
							return true;

						// NotesSubFlow and StartDeliveryActionResultHomeCare both open the home
						// care details state, which is also where CustomerDetailState goes outside
						// trip processing.
						case ProcessFlowConstants.actionResultCode.NotesSubFlow:
						case ProcessFlowConstants.actionResultCode.StartDeliveryActionResultHomeCare:
							SwitchToState(typeof(HomeCareDetailsState).FullName);
							return true;

						// Finish and AddPartsSubFlow both end the flow with false.
						case ProcessFlowConstants.actionResultCode.Finish:
							FinishFlow(false);
							return true;

						// In this state ConfirmShiftStartSubflow leads to CaptureShiftEndState.
						// The vehicle, trip list and preview states send the same code to
						// CaptureShiftStartState.
						case ProcessFlowConstants.actionResultCode.ConfirmShiftStartSubflow:
							SwitchToState(typeof(CaptureShiftEndState).FullName);
							return true;

						// Same print layout hand-off as in EnterTripNumberState and
						// ViewTripsState.
						case ProcessFlowConstants.actionResultCode.TripLoadOK:
							var createBundleData = new CreateBundleData();
							var args1 =
								createBundleData.GetStateMachineEventArgs(data, BundleConstants.ShowPrintLayoutView);
							SwitchToState(nameof(SelectPrintLayoutState), args1);
							return true;
					}

					break;
			}

			return base.ProcessEvent(requestCode, resultCode, data);
		}
	}

	/// <summary>
	/// State for the trip delivery details screen. When the screen closes, it goes back to
	/// whichever state opened it.
	/// </summary>
	internal class TripDeliveryDetailsState : SimpleState
	{
		public TripDeliveryDetailsState(IStateMachine ownerMachine) : base(ownerMachine)
		{
		}

		public string Name
		{
			get { return "TripDeliveryFlow"; }
		}

		public override void Enter(StateMachineEventArgs arg)
		{
			base.Enter(arg);

			try
			{
				// Always passes null, so no entry arguments reach the details screen.
				LNGUIManager.Instance.DisplayScreen(typeof(TripDeliveryDetails).FullName,
					ReqCodes.TripDeliveryDetailsView,
					LNGDataConstants.TripDeliveryControllerID, null);
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		public override void Leave()
		{
		}

		public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
		{
			// Every result code from the details screen, cancel included, returns to
			// owner.PreviousState by name. For example, when opened from TripPreviewState or
			// SchduleTripState, it goes back there. PreviousState must be non-null here, or
			// reading Name throws.
			switch (requestCode)
			{
				case ReqCodes.TripDeliveryDetailsView:
					SwitchToState(owner.PreviousState.Name);
					return true;
			}

			return base.ProcessEvent(requestCode, resultCode, data);
		}
	}

	/// <summary>
	/// State for viewing trip memos. From here the driver can create or reply to memos, or return
	/// to the schedule screen, trip preview or trip list.
	/// </summary>
	internal class MemoViewState : SimpleState
	{
		public MemoViewState(IStateMachine ownerMachine) : base(ownerMachine)
		{
		}

		public string Name
		{
			get { return "TripDeliveryFlow"; }
		}

		public override void Enter(StateMachineEventArgs arg)
		{
			base.Enter(arg);

			try
			{
				// Forwards the entry arguments, so callers can pass memo context along with the
				// switch.
				LNGUIManager.Instance.DisplayScreen(typeof(TripMemoView).FullName,
					ReqCodes.TripMemoViewView,
					LNGDataConstants.TripDeliveryControllerID,
					(arg != null) ? arg.args : null);
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
		{
			switch (requestCode)
			{
				case ReqCodes.TripMemoViewView:
					// HandleMemoSubFlow targets this state itself, while the other handled codes
					// move to another state. Unlisted codes break out to base.ProcessEvent.
					switch (resultCode)
					{
						case ProcessFlowConstants.actionResultCode.HandleMemoSubFlow:
							SwitchToState(typeof(MemoViewState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.CreateMemoSubFlow:
							SwitchToState(typeof(MemoCreateState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.ConfirmFinalSubFlow:
							SwitchToState(typeof(SchduleTripState).FullName);
							return true;

						// Replies have their own state, MemoReplyState, separate from creating a
						// new memo.
						case ProcessFlowConstants.actionResultCode.ReplySubflow:
							SwitchToState(typeof(MemoReplyState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.TripPreview:
							SwitchToState(typeof(TripPreviewState).FullName);
							return true;

						case ProcessFlowConstants.actionResultCode.TripsView:
							SwitchToState(typeof(ViewTripsState).FullName);
							return true;
					}

					break;
			}

			return base.ProcessEvent(requestCode, resultCode, data);
		}

		public override void Leave()
		{
		}
	}
}
