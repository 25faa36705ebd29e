/*
 * Runs a paperless trip delivery as a state machine of Android screens. PaperlessDeliveryFlow
 * registers its states and opens TripDelivery and DirectDelivery controller transactions in Start,
 * then enters trip number entry. Stop rolls both transactions back on cancel or commits both
 * otherwise, then clears CommonBase.isRspTrip. From the trip number screen the flow goes to trip
 * preview, which can lead to delivery details, scheduling, a begin odometer reading or vehicle
 * number entry before scheduling. The schedule screen branches to manual delivery, end odometer,
 * printer configuration or finishing. Most screens get a Bundle whose IsPaperLessDelivery flag is
 * true, and results a state does not handle go to the base class.
 */
using Android.OS;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Serilog;
using System;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG
{
    public class PaperlessDeliveryFlow : StateMachineEngine
    {
        /// <summary>
        /// SwitchToState targets in this file are "Draravo.LiMA_NG." followed by a class name added
        /// here; PDDEnterReferenceState, EndOdometerState and
        /// PDirectDeliveryPrinterConfigurationState are reached from the schedule screen's results.
        /// </summary>
        public PaperlessDeliveryFlow(Object context) : base(context)
        {
            this.AddState(new MainMenuState(this));
            this.AddState(new PEnterTripNumberState(this));
            this.AddState(new PTripPreviewState(this));
            this.AddState(new PTripDeliveryDetailsState(this));
            this.AddState(new PSchduleTripState(this));
            this.AddState(new PDDEnterReferenceState(this));
            this.AddState(new PDDEnterQuantityState(this));
            this.AddState(new PDDMainState(this));
            this.AddState(new PLPrintPreviewFlowState(this));
            this.AddState(new PDirectDeliveryPrinterConfigurationState(this));
            this.AddState(new EndOdometerState(this));
            this.AddState(new PBeginOdometerState(this));
            this.AddState(new PRSPEnterVehicleNumberState(this));
        }      

        /// <summary>
        /// Forwards every event unchanged to the base dispatcher.
        /// </summary>
        public override bool DispatchEvent(int requestCode, actionResultCode resultCode, Object data)
        {
            return base.DispatchEvent(requestCode, resultCode, data);
        }

        /// <summary>
        /// base.Start runs outside the try, so its exceptions reach the caller. Inside the try, if
        /// either BeginTransaction throws, the later steps are skipped, including the switch to the
        /// trip number screen, and the exception is only logged.
        /// </summary>
        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);
            try
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.TripDelivery).BeginTransaction();
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.DirectDelivery).BeginTransaction();
                // Unlike the other switches in this file, the start arguments are passed on,
                // though PEnterTripNumberState builds its own Bundle for the screen and hands arg
                // only to base.Enter.
                SwitchToState("Draravo.LiMA_NG.PEnterTripNumberState", arg);
            }
            catch (Exception ex) { NGLog.Logger().Error(ex, "Exception"); }
        }

        public override void Stop(bool cancel)
        {
            // Both controllers take the same decision, TripDelivery first and then DirectDelivery,
            // whichever way cancel points.
            if (cancel)
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.TripDelivery).RollbackTransaction();
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.DirectDelivery).RollbackTransaction();
            }
            else
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.TripDelivery).CommitTransaction();
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.DirectDelivery).CommitTransaction();
            }
            // The RSP flag set by the Paperless tile is reset, so a later ordinary trip is not
            // taken for a paperless one.
            CommonBase.isRspTrip = false;
            base.Stop(cancel);
        }


    }

    internal class PEnterTripNumberState : SimpleState
    {
        public PEnterTripNumberState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        /// <summary>
        /// Each state in this file returns this same Name string, the flow's name rather than the
        /// state's class name.
        /// </summary>
        public string Name { get => "PaperlessDeliveryFlow"; }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                // The screen's extras come from this new Bundle, not from arg; IsPaperLessDelivery
                // true marks the trip number screen as part of the paperless flow.
                Bundle bundle = new Bundle();
                bundle.PutBoolean("IsPaperLessDelivery", true);
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.EnterTripNumber", (int)ActivityRequestCode.ENTER_TRIP_NUMBER_SCREEN, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_CLOSE, bundle);
            }
            catch (Exception ex) { NGLog.Logger().Error(ex, "Exception"); }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            // Only ENTER_TRIP_NUMBER_SCREEN results are acted on. OK moves to the trip preview
            // with null arguments, so nothing the screen returned in data is carried across the
            // switch.
            if (requestCode == (int)ActivityRequestCode.ENTER_TRIP_NUMBER_SCREEN)
            {
                switch (resultCode)
                {
                    case ProcessFlowConstants.actionResultCode.RESULT_OK:
                        {
                            SwitchToState("Draravo.LiMA_NG.PTripPreviewState", null);
                            return true;
                        }

                    case ProcessFlowConstants.actionResultCode.RESULT_CANCEL:
                    case ProcessFlowConstants.actionResultCode.Cancel:
                        {
                            // Cancelling trip entry (its Back) ends the flow with cancel set, which
                            // rolls back both transactions.
                            FinishFlow(true);
                            return true;
                        }
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave()
        {
            // DO nothing
        }
    }

    internal class PTripPreviewState : SimpleState
    {
        public PTripPreviewState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public int TripId { get; set; }
        public string Name { get => "PaperlessDeliveryFlow"; }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                Bundle bundle = new Bundle();
                bundle.PutBoolean("IsPaperLessDelivery", true);
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.TripPreview", (int)ActivityRequestCode.TRIP_PREVIEW_SCREEN, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_CLOSE, bundle);
            }
            catch (Exception ex) { NGLog.Logger().Error(ex, "Exception"); }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            // RESULT_BACK returns to trip number entry. Cancel and RESULT_CANCEL are not handled
            // here, so they go to the base class.
            if (requestCode == (int)ActivityRequestCode.TRIP_PREVIEW_SCREEN)
            {
                switch (resultCode)
                {
                    case ProcessFlowConstants.actionResultCode.RESULT_BACK:
                        {
                            SwitchToState("Draravo.LiMA_NG.PEnterTripNumberState", null);
                            return true;
                        }

                    // Scheduling is reached either directly from here or after the begin odometer
                    // or vehicle number states below, and both of those also end in
                    // PSchduleTripState.
                    case ProcessFlowConstants.actionResultCode.RESULT_START_TRIP_SCHEDULING:
                        {
                            SwitchToState("Draravo.LiMA_NG.PSchduleTripState", null);
                            return true;
                        }

                    // The details state switches back to whichever state was current before it, so
                    // this preview is shown again afterwards.
                    case ProcessFlowConstants.actionResultCode.RESULT_DELIVERY_DETAILS:
                        {
                            SwitchToState("Draravo.LiMA_NG.PTripDeliveryDetailsState", null);
                            return true;
                        }

                    // Starting the trip asks for its begin odometer where the configuration asks
                    // for odometer readings, as in the trip delivery flow.
                    case ProcessFlowConstants.actionResultCode.successWithAskOdometer:
                        {
                            SwitchToState("Draravo.LiMA_NG.PBeginOdometerState", null);
                            return true;
                        }

                    // With no preloaded vehicle the trip's vehicle is typed first, as in the trip
                    // delivery flow.
                    case ProcessFlowConstants.actionResultCode.successWithRSPTrip:
                        {
                            SwitchToState("Draravo.LiMA_NG.PRSPEnterVehicleNumberState", null);
                            return true;
                        }
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
        public override void Leave()
        {
        }
    }

    /// <summary>
    /// The begin odometer of a paperless trip; once it is taken, the trip is scheduled.
    /// </summary>
    internal class PBeginOdometerState : SimpleState
    {
        public PBeginOdometerState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public string Name { get => "PaperlessDeliveryFlow"; }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                Bundle bundle = new Bundle();
                // This screen gets only the BeginOdometer flag, not IsPaperLessDelivery, and is
                // opened under the trip delivery screen code beginOdometer, which ProcessEvent
                // checks.
                bundle.PutBoolean("BeginOdometer", true);
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.BeginEndOdometer", (int)screenCodeTripDelivery.beginOdometer, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_CLOSE, bundle);
            }
            catch (Exception ex) { NGLog.Logger().Error(ex, "Exception"); }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            // Only action_result_begin_odometer_ok is handled. Any other result from this screen
            // goes to the base class, so this state has no route of its own back to the preview.
            if (requestCode == (int)screenCodeTripDelivery.beginOdometer)
            {
                switch (resultCode)
                {
                    case ProcessFlowConstants.actionResultCode.action_result_begin_odometer_ok:
                        {
                            SwitchToState("Draravo.LiMA_NG.PSchduleTripState", null);
                            return true;
                        }
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave()
        {
            // DO nothing
        }
    }

    /// <summary>
    /// The vehicle of a paperless trip started with no preloaded vehicle; once it is typed, the
    /// begin odometer is asked or the trip is scheduled.
    /// </summary>
    internal class PRSPEnterVehicleNumberState : SimpleState
    {
        public PRSPEnterVehicleNumberState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public string Name { get => "PaperlessDeliveryFlow"; }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                Bundle bundle = new Bundle();
                bundle.PutBoolean("IsPaperLessDelivery", true);
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.RSPEnterVehicleNumber", (int)screenCodeTripDelivery.rspEnterVehicleNumber, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_CLOSE, bundle);
            }
            catch (Exception ex) { NGLog.Logger().Error(ex, "Exception"); }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            if (requestCode == (int)screenCodeTripDelivery.rspEnterVehicleNumber)
            {
                // Cancel, BeginOdometerSubflow and ConfirmFinalSubFlow are the only results
                // handled; anything else goes to the base class.
                switch (resultCode)
                {
                    case ProcessFlowConstants.actionResultCode.Cancel:
                        {
                            // Cancel returns to PTripPreviewState, which shows the preview screen
                            // again with a fresh Bundle.
                            SwitchToState("Draravo.LiMA_NG.PTripPreviewState", null);
                            return true;
                        }

                    case ProcessFlowConstants.actionResultCode.BeginOdometerSubflow:
                        {
                            // This reuses PBeginOdometerState, which moves on to scheduling, so
                            // both vehicle routes meet at PSchduleTripState.
                            SwitchToState("Draravo.LiMA_NG.PBeginOdometerState", null);
                            return true;
                        }

                    case ProcessFlowConstants.actionResultCode.ConfirmFinalSubFlow:
                        {
                            SwitchToState("Draravo.LiMA_NG.PSchduleTripState", null);
                            return true;
                        }
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        public override void Leave()
        {
            // DO nothing
        }
    }

    internal class PTripDeliveryDetailsState : SimpleState
    {
        public PTripDeliveryDetailsState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public string Name { get => "PaperlessDeliveryFlow"; }

        public override void Enter(StateMachineEventArgs args)
        {
            try
            {
                Bundle bundle = new Bundle();
                bundle.PutBoolean("IsPaperLessDelivery", true);
                // Like the other screens here, this one gets IsPaperLessDelivery true; unlike
                // them, this Enter does not call base.Enter first.
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.TripDeliveryDetails", (int)ActivityRequestCode.DELIVERY_DETAILS_SCREEN, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_CLOSE, bundle);
            }
            catch (Exception ex) { NGLog.Logger().Error(ex, "Exception"); }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            // Any result from the details screen, whatever its code, returns to the state that was
            // current before this one. In this file that is PTripPreviewState or
            // PSchduleTripState, the two states that switch here.
            if (requestCode == (int)ActivityRequestCode.DELIVERY_DETAILS_SCREEN)
            {
                SwitchToState(owner.PreviousState.Name, null);
                return true;
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
        public override void Leave()
        {
        }
    }

    internal class PSchduleTripState : SimpleState
    {
        public PSchduleTripState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }
        public string Name { get => "PaperlessDeliveryFlow"; }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                Bundle bundle = new Bundle();
                bundle.PutBoolean("IsPaperLessDelivery", true);
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.SchduleTripActivity", (int)ActivityRequestCode.SCHDULE_TRIP_SCREEN, (int)ActionBarModeConstants.CONTEXT_ACTION_MODE_CLOSE, bundle);
            }
            catch (Exception ex) { NGLog.Logger().Error(ex, "Exception"); }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, Object data)
        {
            // Only SCHDULE_TRIP_SCREEN results are routed; results with other request codes, or
            // with codes not listed below, go to the base class.
            if (requestCode == (int)ActivityRequestCode.SCHDULE_TRIP_SCREEN)
            {
                switch (resultCode)
                {
                    case ProcessFlowConstants.actionResultCode.RESULT_DELIVERY_DETAILS:
                        {
                            // Delivery details come back to this schedule state afterwards,
                            // because the details state returns to the previous state.
                            SwitchToState("Draravo.LiMA_NG.PTripDeliveryDetailsState", null);
                            return true;
                        }

                    // Manual delivery hands over to PDDEnterReferenceState, one of the states
                    // registered in the flow's constructor.
                    case ProcessFlowConstants.actionResultCode.RESULT_MANUAL_DELIVERY:
                        {
                            SwitchToState("Draravo.LiMA_NG.PDDEnterReferenceState", null);
                            return true;
                        }

                    // Finalising the trip asks for its end odometer, as in the trip delivery flow.
                    case ProcessFlowConstants.actionResultCode.ASKODOMETER:
                        {
                            SwitchToState("Draravo.LiMA_NG.EndOdometerState", null);
                            return true;
                        }

                    // Printer configuration goes to PDirectDeliveryPrinterConfigurationState, also
                    // registered in the constructor.
                    case ProcessFlowConstants.actionResultCode.RESULT_START_PRINTER_CONFIGURATION:
                        {
                            SwitchToState("Draravo.LiMA_NG.PDirectDeliveryPrinterConfigurationState", null);
                            return true;
                        }

                    // Finishing and a closed trip end the flow the same way, with cancel false,
                    // the value Stop uses to commit both transactions before it clears isRspTrip.
                    case ProcessFlowConstants.actionResultCode.RESULT_FINISH:
                    case ProcessFlowConstants.actionResultCode.RESULT_TRIP_CLOSED:
                        {
                            FinishFlow(false);
                            return true;
                        }

                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
        public override void Leave()
        {
            // DO nothing
        }
    }
}
