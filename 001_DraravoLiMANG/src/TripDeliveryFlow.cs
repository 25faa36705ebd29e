/*
 * Runs trip delivery as a child state machine. The constructor registers its many screen states,
 * Start opens a TripDelivery controller transaction and picks the first screen, and Stop closes
 * that transaction and resets shared trip values. The first screen depends on flags in the
 * TripDeliveryInfo singleton, so they have to be set before the flow starts. The print preview
 * state is kept in a field, so RenderedTextForPreview can hand text straight to that registered
 * instance. The state classes shown here drive the shift start and end capture screen, which one
 * activity serves with a boolean bundle flag, plus the configure form and questionnaire screens,
 * each routing its results to the next trip state.
 */
using Android.OS;
using System;
using System.Security.Principal;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;
using Serilog;

namespace Draravo.LiMA_NG
{
    public class TripDeliveryFlow : StateMachineEngine
    {
        /// <summary>
        /// Write-only. It works from construction on, since the constructor assigns the field
        /// before any caller can reach the setter.
        /// </summary>
        public string RenderedTextForPreview { set => printPreviewFlowState.RenderedText = value; }

        /// <summary>
        /// Holds the instance passed to AddState below, so the setter can reach it without a lookup
        /// by name.
        /// </summary>
        TripPrintPreviewFlowState printPreviewFlowState;


        public TripDeliveryFlow(object context) : base(context)
        {
            AddState(new EnterTripNumberState(this));
            AddState(new SelectDateState(this));
            AddState(new ViewTripsState(this));
            AddState(new SelectVehicleState(this));
            AddState(new RSPEnterVehicleNumberState(this));
            AddState(new MemoCreateState(this));
            AddState(new BeginOdometerState(this));
            AddState(new MemoViewState(this));
            AddState(new MemoReplyState(this));
            AddState(new TripPreviewState(this));
            AddState(new SchduleTripState(this));
            AddState(new TripDeliveryDetailsState(this));
            AddState(new TripDeliveryProcessState(this));
            AddState(new DifotState(this));
            AddState(new AmendLoadState(this));
            AddState(new ConfigFormState(this));
            AddState(new AddDeliveryToTrip(this));
            AddState(new PrinterConfigurationState(this));
            AddState(new ConfigFormTypeState(this));
            AddState(new ConfigFormFinaliseState(this));
            AddState(new EndOdometerState(this));
            // Created and stored in the field first, then passed to AddState, so both hold the
            // same reference.
            printPreviewFlowState = new TripPrintPreviewFlowState(this);
            AddState(printPreviewFlowState);
            AddState(new SelectMaterialState(this));
            AddState(new CreateDeliveryManually(this));
            AddState(new CustomerDetailState(this));
            AddState(new InitiateUnplannedComplaintProcessState(this));
            AddState(new UnplannedComplaintProcessState(this));
            AddState(new UnplannedComplaintFinalizeState(this));
            AddState(new UnplannedComplaintCustomerSignatureState(this));
            AddState(new UkLifeLineState(this));
            AddState(new UsHealthCareState(this));
            AddState(new CustomerInventorySubFlow(this));
            AddState(new DDSubFlowState(this));
            AddState(new SelectPrintLayoutState(this));
            AddState(new CaptureShiftStartState(this));
            AddState(new CaptureShiftEndState(this));
            AddState(new HomeCareDetailsState(this));
            AddState(new questionnaireFormState(this));
            AddState(new CustomerHoldingState(this));
        }

        public override bool DispatchEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // pass the events back to the parent (GlobalFlow)
            return base.DispatchEvent(requestCode, resultCode, data);
        }

        /// <summary>
        /// The trip screens run inside the TripDelivery controller transaction begun here. arg is
        /// handed unchanged to whichever first state is chosen.
        /// </summary>
        public override void Start(Common.IStateMachine owner, StateMachineEventArgs arg)
        {
            try
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.TripDelivery).BeginTransaction();
                // IsFromTripDate is tested first, so when both flags are set the date screen wins.
                // With neither flag set, the flow starts at trip number entry.
                if (TripDeliveryInfo.Instance.IsFromTripDate)
                {
                    SwitchToState(STATE.SELECT_DATE_STATE, arg);
                }
                else if (TripDeliveryInfo.Instance.IsFromTripSelection)
                {
                    SwitchToState(STATE.VIEW_TRIPS_STATE, arg);
                }
                else
                {
                    SwitchToState(STATE.ENTER_TRIP_NUMBER_STATE, arg);
                }


            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }



        }
        /// <summary>
        /// A cancel rolls the transaction back, and any other stop commits it.
        /// </summary>
        public override void Stop(bool cancel)
        {
            if (cancel)
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.TripDelivery).RollbackTransaction();
            }
            else
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.TripDelivery).CommitTransaction();
            }

            // Runs on both the cancel and the commit path, after the transaction call and before
            // base.Stop. isRspTrip is a static flag, so setting it back to false here affects all
            // later readers.
            TripDeliveryInfo.Instance.ClearInfo();
            CommonBase.isRspTrip = false;
            base.Stop(cancel);
        }


    }

    /**
     * Shift End State
     */
    internal class CaptureShiftEndState : SimpleState
    {

        public CaptureShiftEndState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        /// <summary>
        /// Hides the base Name like the states in the plant inventory file. The string is the
        /// flow's name, shared by all four states below.
        /// </summary>
        public new string Name
        {
            get
            {
                return "TripDeliveryFlow";
            }
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            // base.Enter runs outside the try block, so an exception from it reaches the caller,
            // while errors from opening the screen are only logged.
            base.Enter(arg);
            try
            {
                Bundle bundleData = new Bundle();
                // False in INTENT_CAPTURE_SHIFT_DATETIME puts the shared capture activity into
                // shift end mode; CaptureShiftStartState sends true. A fresh bundle is built, so
                // any args in arg are not forwarded.
                bundleData.PutBoolean(Constants.INTENT_CAPTURE_SHIFT_DATETIME, false);
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.CaptureShiftDateTimeActivity", (int)REQUEST_CODE.CAPTURE_SHIFT_DATETIME, (int)LNGControllerFactory.Controllers.TripDelivery, bundleData);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }

        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, object data)
        {
            if (requestCode == (int)REQUEST_CODE.CAPTURE_SHIFT_DATETIME)
            {
                switch (resultCode)
                {
                    // In both shift states an odometer change leads to the begin odometer state.
                    case actionResultCode.ACTION_RESULT_TASK_CHANGE_ODOMETER:
                        {
                            SwitchToState(STATE.BEGIN_ODOMETER_STATE, null);
                            return true;
                        }
                    case actionResultCode.ACTION_RESULT_TASK_CANCEL:
                        // Cancel switches by name back to the state that preceded this one.
                        SwitchToState(owner.PreviousState.Name, null);
                        return true;
                    case actionResultCode.ACTION_RESULT_TASK_DONE:
                        {
                            SwitchToState(STATE.SCHDULE_TRIP_STATE, null);
                            return true;
                        }
                    case actionResultCode.ACTION_RESULT_TASK_VIEWTRIPS_PAGE:
                        {
                            SwitchToState(STATE.VIEW_TRIPS_STATE, null);
                            break;
                        }
                    // The last trip is uploaded: the controller sends the driver to the main screen.
                    case actionResultCode.MOVETOTRIPSELECTIONSCREEN:
                    // A failure result also ends the flow with the cancel flag clear, exactly like
                    // the trip selection move.
                    case actionResultCode.ACTION_RESULT_TASK_FAILURE:
                        {
                            FinishFlow(false);
                            return true;
                        }
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /**
     * Shift Start Date Time State
     */
    internal class CaptureShiftStartState : SimpleState
    {
        public CaptureShiftStartState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public new string Name
        {
            get
            {
                return "TripDeliveryFlow";
            }
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                Bundle bundleData = new Bundle();
                // True selects the shift start mode of the same activity that CaptureShiftEndState
                // opens with false.
                bundleData.PutBoolean(Constants.INTENT_CAPTURE_SHIFT_DATETIME, true);
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.CaptureShiftDateTimeActivity", (int)REQUEST_CODE.CAPTURE_SHIFT_DATETIME, (int)LNGControllerFactory.Controllers.TripDelivery, bundleData);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }

        }

        public override void Leave()
        {
        }

        /// <summary>
        /// Handles a subset of the shift end results: odometer change, done and cancel. The view
        /// trips, trip selection and failure codes fall through to the base handler here.
        /// </summary>
        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, object data)
        {
            if (requestCode == (int)REQUEST_CODE.CAPTURE_SHIFT_DATETIME)
            {
                switch (resultCode)
                {
                    case actionResultCode.ACTION_RESULT_TASK_CHANGE_ODOMETER:
                        {
                            SwitchToState(STATE.BEGIN_ODOMETER_STATE, null);
                            return true;
                        }
                    case actionResultCode.ACTION_RESULT_TASK_DONE:
                        {
                            SwitchToState(STATE.SCHDULE_TRIP_STATE, null);
                            return true;
                        }
                    case actionResultCode.ACTION_RESULT_TASK_CANCEL:
                        SwitchToState(owner.PreviousState.Name, null);
                        return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }


    /**
     * Configure Form State
     * */
    internal class ConfigFormState : SimpleState
    {

        public ConfigFormState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public new string Name
        {
            get
            {
                return "TripDeliveryFlow";
            }
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                // Opens the form type activity under the CONFIG_FORM_MASTERCARD request code,
                // passing on the caller's args.
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.ConfigureFormTypeActivity", (int)REQUEST_CODE.CONFIG_FORM_MASTERCARD, (int)LNGControllerFactory.Controllers.TripDelivery, arg?.args);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }



        }

        public override void Leave()
        {
        }

        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, object data)
        {
            if (requestCode == (int)REQUEST_CODE.CONFIG_FORM_MASTERCARD)
            {
                switch (resultCode)
                {
                    // ACTION_RESULT_TASK_SUCCESS and the short Success code lead to different
                    // states. The first, grouped with Failure and NavigateConfigFormPage, goes to
                    // the config form type state; the second goes to trip scheduling, like cancel.
                    case actionResultCode.NavigateConfigFormPage:
                    case actionResultCode.Failure:
                    case actionResultCode.ACTION_RESULT_TASK_SUCCESS:
                        {
                            SwitchToState(STATE.CONFIG_FORM_TYPE_STATE, null);

                            return true;
                        }
                    case actionResultCode.Success:
                    case actionResultCode.ACTION_RESULT_TASK_CANCEL:
                        {
                            SwitchToState(STATE.SCHDULE_TRIP_STATE, null);

                            return true;
                        }
                }

            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /**
     * Questionnaire Form State
     * */
    internal class questionnaireFormState : SimpleState
    {

        public questionnaireFormState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public new string Name
        {
            get
            {
                return "TripDeliveryFlow";
            }
        }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.questionnairesFormActivity", (int)REQUEST_CODE.QUESTIONNAIRES_FORM, (int)LNGControllerFactory.Controllers.TripDelivery, arg?.args);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }



        }

        public override void Leave()
        {
        }

        /// <summary>
        /// Success and cancel both return to the trip delivery process state, so the outcome of the
        /// form does not change where the flow goes. Other result codes go to the base handler.
        /// </summary>
        public override bool ProcessEvent(int requestCode, actionResultCode resultCode, object data)
        {
            if (requestCode == (int)REQUEST_CODE.QUESTIONNAIRES_FORM)
            {
                switch (resultCode)
                {
                    case actionResultCode.ACTION_RESULT_TASK_SUCCESS:
                        {
                            SwitchToState(STATE.TRIP_DELIVERY_PROCESS_STATE, null);

                            return true;
                        }
                    case actionResultCode.ACTION_RESULT_TASK_CANCEL:
                        {
                            SwitchToState(STATE.TRIP_DELIVERY_PROCESS_STATE, null);

                            return true;
                        }
                }

            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }
}
