/*
 * Defines the screen states of the trip delivery flow: each state shows one Android activity when
 * entered, then switches the owning state machine to the next state by name when that activity
 * reports a result. Each state passes DisplayScreen the same request code that its ProcessEvent
 * later compares against, so that code is what ties a result to its screen.
 * TripDeliveryProcessState is the hub that the load, healthcare and lifeline screens return to.
 * Some states hand data on to the next state through StateMachineEventArgs, such as the print
 * layout payload or the delivery type flag. Results a state does not map are passed to
 * SimpleState.ProcessEvent.
 */
using System;
using Draravo.LiMA_NG.HardwareAbstraction;
using Android.OS;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Central delivery processing screen. Its ProcessEvent maps result codes onto side screens
    /// (load, printing, customer, DIFOT, healthcare, lifeline, questionnaires) and back to the trip
    /// schedule.
    /// </summary>
    class TripDeliveryProcessState : SimpleState
    {
        public TripDeliveryProcessState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            // Unlike most states here, Enter has no try/catch, so an exception from DisplayScreen
            // propagates to whatever entered the state.
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.TripDeliveryProcessing", (int)ProcessFlowConstants.screenCodeTripDelivery.tripDeliveryProcess, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
        }
        public override void Leave()
        {

        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.screenCodeTripDelivery.tripDeliveryProcess)
            {
                switch (resultCode)
                {

                    // The load amendment screen's LoadConfirmed result brings the flow back to
                    // this state.
                    case ProcessFlowConstants.actionResultCode.AmendLoad:
                        SwitchToState("Draravo.LiMA_NG.AmendLoadState");

                        return true;
                    case ProcessFlowConstants.actionResultCode.PrintPreview:
                        SwitchToState("Draravo.LiMA_NG.TripPrintPreviewFlowState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.SelectCustomer:
                        SwitchToState("Draravo.LiMA_NG.CustomerDetailState");
                        return true;
                    // The printer configuration state returns on Close to the owner's
                    // PreviousState rather than to a fixed target.
                    case ProcessFlowConstants.actionResultCode.PrinterConfigurator:
                        SwitchToState("Draravo.LiMA_NG.PrinterConfigurationState");
                        return true;
                    // Each pair of cases here maps two different results from the processing
                    // screen onto the same target state.
                    case ProcessFlowConstants.actionResultCode.DifotDetails:
                    case ProcessFlowConstants.actionResultCode.Difot:
                        SwitchToState("Draravo.LiMA_NG.DifotState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.PrescriptionInformation:
                    case ProcessFlowConstants.actionResultCode.Ushealthcare:
                        SwitchToState("Draravo.LiMA_NG.UsHealthCareState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.LifeLineUK:
                    case ProcessFlowConstants.actionResultCode.Uklifeline:
                        SwitchToState("Draravo.LiMA_NG.UkLifeLineState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.Submit:
                    // Submit falls through to ViewTrip, so finishing processing returns to the
                    // trip schedule.
                    // A finalised delivery ends its processing with OK (actionResultCode 0).
                    case ProcessFlowConstants.actionResultCode.OK:
                    case ProcessFlowConstants.actionResultCode.ViewTrip:
                        SwitchToState("Draravo.LiMA_NG.SchduleTripState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.CustomerHolding:
                        SwitchToState("Draravo.LiMA_NG.CustomerHoldingState");
                        return true;
                    // The result data is wrapped under the key "PrintLayout", and
                    // SelectPrintLayoutState reads it back with that same key, so both sides must
                    // change together. The target name has no namespace prefix; it matches the
                    // Name that state returns.
                    case ProcessFlowConstants.actionResultCode.Activity_SelectPrintLayout:
                        StateMachineEventArgs args = new CreateBundleData().GetStateMachineEventArgs(data, "PrintLayout");
                        SwitchToState("SelectPrintLayoutState", args);
                        return true;
                    case ProcessFlowConstants.actionResultCode.HomecareDetails:
                        SwitchToState("Draravo.LiMA_NG.HomeCareDetailsState");
                        return true;
                    // Both questionnaire results pack their data under the key "Questionaries"
                    // before switching, so the receiving state gets it through its arguments.
                    case ProcessFlowConstants.actionResultCode.QuestionariesDetail:
                    case ProcessFlowConstants.actionResultCode.Questionaries:
                        StateMachineEventArgs argsquestionnaire = new CreateBundleData().GetStateMachineEventArgs(data, "Questionaries");
                        SwitchToState("Draravo.LiMA_NG.questionnaireFormState", argsquestionnaire);
                        return true;
                    default:

                        break;
                }
            }
            // Unmapped results, and results from any other screen code, go to the base handling.
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Lets the driver choose a print layout, then returns to the state the owner reports as
    /// PreviousState instead of to a fixed state.
    /// </summary>
    class SelectPrintLayoutState : SimpleState
    {
        public SelectPrintLayoutState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        /// <summary>
        /// Overrides Name rather than hiding it. Its value equals the name TripDeliveryProcessState
        /// passes to SwitchToState.
        /// </summary>
        public override string Name { get { return "SelectPrintLayoutState"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            // Unpacks the payload stored under "PrintLayout". The as-cast hands DisplayScreen null
            // when the result is not a Bundle.
            var bundle = new CreateBundleData().GetBundleData(arg, "PrintLayout");
            // This screen is keyed by an activityRequestCode value rather than a
            // screenCodeTripDelivery one, and ProcessEvent checks that same enum value.
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.SelectADRLanguageActivity", (int)ProcessFlowConstants.activityRequestCode.selectAdrLanguageActivity, (int)LNGControllerFactory.Controllers.TripDelivery, bundle as Bundle);
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.activityRequestCode.selectAdrLanguageActivity)
            {
                // The layout screen ends with Success once a layout is chosen.
                if (resultCode == ProcessFlowConstants.actionResultCode.Close || resultCode == ProcessFlowConstants.actionResultCode.Submit || resultCode == ProcessFlowConstants.actionResultCode.Success)
                {

                    // Close, Submit and Success all leave by the same route; any other result from
                    // this screen reaches the base handling.
                    SwitchToState(owner.PreviousState.Name);
       
                    return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Shows the vehicle load amendment screen. LoadConfirmed continues to delivery processing,
    /// while AmendLoad switches to this state's own name.
    /// </summary>
    class AmendLoadState : SimpleState
    {
        public AmendLoadState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);

            // As in TripDeliveryProcessState, no try/catch surrounds the display call.
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.AmendVehicleLoadActivity", (int)ProcessFlowConstants.screenCodeTripDelivery.amendLoad, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
        }
        public override void Leave()
        {

        }
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.screenCodeTripDelivery.amendLoad)
            {
                switch (resultCode)
                {

                    case ProcessFlowConstants.actionResultCode.AmendLoad:
                        SwitchToState("Draravo.LiMA_NG.AmendLoadState");

                        return true;
                    case ProcessFlowConstants.actionResultCode.LoadConfirmed:
                        SwitchToState("Draravo.LiMA_NG.TripDeliveryProcessState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.OdometerGoBack:
                        SwitchToState("Draravo.LiMA_NG.BeginOdometerState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.ViewTrip:
                        SwitchToState("Draravo.LiMA_NG.SchduleTripState");
                        return true;
                    default:

                        break;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Lets the driver add a delivery to the trip. Submit reads the delivery type from the screen's
    /// result bundle and passes it on to the manual creation state.
    /// </summary>
    class AddDeliveryToTrip : SimpleState
    {
        public AddDeliveryToTrip(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.AddDeliveryToTripActivity", (int)ProcessFlowConstants.screenCodeTripDelivery.addDeliveryToTrip, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }
        public override void Leave()
        {

        }
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.screenCodeTripDelivery.addDeliveryToTrip)
            {
                switch (resultCode)
                {

                    case ProcessFlowConstants.actionResultCode.Close:
                        SwitchToState("Draravo.LiMA_NG.SchduleTripState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.Submit:

                        var bdlData = LNGActivityResultBundle.Create(data);
                        // Convert.ToBoolean gives false for a null value and parses "True"/"False"
                        // strings. Any other text throws FormatException, which this method does
                        // not catch.
                        bool IsDeliveryTypeCustomer = Convert.ToBoolean(bdlData["IsDeliveryTypeCustomer"]);

                        // The flag travels under the same key name, and CreateDeliveryManually
                        // forwards arg.args unchanged to both its controller and its screen.
                        Common.StateMachineEventArgs arg = new Common.StateMachineEventArgs("IsDeliveryTypeCustomer", IsDeliveryTypeCustomer);
                        SwitchToState("Draravo.LiMA_NG.CreateDeliveryManually", arg);
                        return true;
                    // ViewTrip, a cancelled precondition check and ok all end on the trip
                    // schedule, the same target as Close.
                    case ProcessFlowConstants.actionResultCode.ViewTrip:
                    case ProcessFlowConstants.actionResultCode.TripPreconditionCheckCancel:
                    // The controller's ok once a downloaded stock delivery's direction is chosen.
                    case ProcessFlowConstants.actionResultCode.ok:
                        SwitchToState("Draravo.LiMA_NG.SchduleTripState");
                        return true;
                    default:

                        break;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Shows the printer configuration screen and, on Close, switches to the state the owner
    /// reports as PreviousState.
    /// </summary>
    class PrinterConfigurationState : SimpleState
    {
        public PrinterConfigurationState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PrinterConfiguration", (int)ProcessFlowConstants.screenCodeTripDelivery.printerConfiguration, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }
        public override void Leave()
        {

        }
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // Unlike the other states, this one does not check the request code: while this state
            // is active, a Close result carrying any screen code triggers the return.
            if (resultCode == ProcessFlowConstants.actionResultCode.Close)
            {
                SwitchToState(owner.PreviousState.Name);
                return true;
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Final step of the config form. Success or Close goes to the form type state, while
    /// UpdateDelivery, RetryPrint and Flip switch back to the config form state.
    /// </summary>
    class ConfigFormFinaliseState : SimpleState
    {
        public ConfigFormFinaliseState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.ConfigFormFinalise", (int)ProcessFlowConstants.screenCodeTripDelivery.configformFinalise, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }
        public override void Leave()
        {

        }
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.screenCodeTripDelivery.configformFinalise)
            {
                switch (resultCode)
                {

                    case ProcessFlowConstants.actionResultCode.Success:
                    case ProcessFlowConstants.actionResultCode.Close:
                        SwitchToState("Draravo.LiMA_NG.ConfigFormTypeState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.UpdateDelivery:
                    // The form is kept unprinted: the driver said no to printing it.
                    case ProcessFlowConstants.actionResultCode.RetryPrint:
                    case ProcessFlowConstants.actionResultCode.Flip:
                        SwitchToState("Draravo.LiMA_NG.ConfigFormState");
                        return true;
                    // Print preview and printer setup go to the same targets that
                    // TripDeliveryProcessState uses for these codes.
                    case ProcessFlowConstants.actionResultCode.PrintPreview:
                        SwitchToState("Draravo.LiMA_NG.TripPrintPreviewFlowState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.PrinterConfigurator:
                        SwitchToState("Draravo.LiMA_NG.PrinterConfigurationState");
                        return true;
                    default:

                        break;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Only shows the material selection screen. It has no ProcessEvent override, so SimpleState
    /// handles every result it produces.
    /// </summary>
    class SelectMaterialState : SimpleState
    {
        public SelectMaterialState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.SelectMaterialActivity", (int)ProcessFlowConstants.screenCodeTripDelivery.selectMaterialState, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }
        public override void Leave()
        {

        }
    }

    /// <summary>
    /// Shares the BeginEndOdometer activity with EndOdometerState. The two are told apart by the
    /// "BeginOdometer" bundle flag and by their separate request codes.
    /// </summary>
    class BeginOdometerState : SimpleState
    {

        public BeginOdometerState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                // A fresh bundle is built here, so any arguments handed to this state reach
                // base.Enter but not the screen.
                var bundle = new Bundle();
                bundle.PutBoolean("BeginOdometer", true);
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.BeginEndOdometer", (int)ProcessFlowConstants.screenCodeTripDelivery.beginOdometer, (int)LNGControllerFactory.Controllers.TripDelivery, bundle);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }
        public override void Leave()
        {

        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.screenCodeTripDelivery.beginOdometer)
            {
                switch (resultCode)
                {

                    // Close returns to the owner's PreviousState, whereas EndOdometerState's Close
                    // goes to the trip schedule.
                    case ProcessFlowConstants.actionResultCode.Close:
                        SwitchToState(owner.PreviousState.Name);
                        return true;
                    // Submitting the start reading moves on to the end-reading screen.
                    case ProcessFlowConstants.actionResultCode.OdometerSubmitted:
                        SwitchToState("Draravo.LiMA_NG.EndOdometerState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.ViewTrip:
                        SwitchToState("Draravo.LiMA_NG.SchduleTripState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.ViewAllTrip:
                        SwitchToState("Draravo.LiMA_NG.ViewTripsState");
                        return true;
                    // From the start reading, shift capture goes to the shift start state; the end
                    // reading goes to the shift end state instead.
                    case ProcessFlowConstants.actionResultCode.ViewShiftEndCapture:
                        SwitchToState("Draravo.LiMA_NG.CaptureShiftStartState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.ViewDashboard:
                        // Leaves the whole flow with true, while EndOdometerState passes false for
                        // the same result.
                        FinishFlow(true);
                        return true;
                    default:

                        break;
                }
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Same activity as BeginOdometerState, but with the flag set to false. Submit and
    /// OdometerGoBack both switch back to the start-reading state.
    /// </summary>
    class EndOdometerState : Draravo.LiMA_NG.Common.SimpleState
    {

        public EndOdometerState(Draravo.LiMA_NG.Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }

        public override void Enter(Draravo.LiMA_NG.Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                var bundle = new Bundle();
                bundle.PutBoolean("BeginOdometer", false);
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.BeginEndOdometer", (int)ProcessFlowConstants.screenCodeTripDelivery.endOdometer, (int)LNGControllerFactory.Controllers.TripDelivery, bundle);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }
        public override void Leave()
        {

        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.screenCodeTripDelivery.endOdometer)
            {
                switch (resultCode)
                {
                    case ProcessFlowConstants.actionResultCode.Close:
                        SwitchToState("Draravo.LiMA_NG.SchduleTripState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.Submit:
                    case ProcessFlowConstants.actionResultCode.OdometerGoBack:
                        SwitchToState("Draravo.LiMA_NG.BeginOdometerState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.ViewTrip:
                        SwitchToState("Draravo.LiMA_NG.SchduleTripState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.ViewAllTrip:
                        SwitchToState("Draravo.LiMA_NG.ViewTripsState");
                        return true;
                    case ProcessFlowConstants.actionResultCode.ViewShiftEndCapture:
                        SwitchToState("Draravo.LiMA_NG.CaptureShiftEndState");
                        return true;
                    // The last trip is uploaded: the controller sends the driver to the main screen.
                    case ProcessFlowConstants.actionResultCode.MOVETOTRIPSELECTIONSCREEN:
                    case ProcessFlowConstants.actionResultCode.ViewDashboard:
                        FinishFlow(false);
                        return true;
                    default:

                        break;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Creates a delivery by hand. AddDeliveryToTrip enters it with the IsDeliveryTypeCustomer flag
    /// in its arguments.
    /// </summary>
    class CreateDeliveryManually : SimpleState
    {

        public CreateDeliveryManually(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                // SetContext runs before DisplayScreen, and both receive the same args, or null
                // when arg is null. If SetContext throws, the screen is not shown and the
                // exception is only logged.
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.TripDelivery).SetContext(7920, arg != null ? arg.args : null);

                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.CreateManualDeliveryActivity", (int)ProcessFlowConstants.screenCodeTripDelivery.createManualDelivery, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.screenCodeTripDelivery.createManualDelivery)
            {
                switch (resultCode)
                {

                    // A submitted or done delivery goes to processing, while Close and cancel go
                    // back to the add-delivery screen.
                    case ProcessFlowConstants.actionResultCode.Submit:
                    case ProcessFlowConstants.actionResultCode.ActionResultCodeDone:
                        SwitchToState("Draravo.LiMA_NG.TripDeliveryProcessState");

                        return true;
                    case ProcessFlowConstants.actionResultCode.Close:
                    case ProcessFlowConstants.actionResultCode.ActionResultCancel:
                        SwitchToState("Draravo.LiMA_NG.AddDeliveryToTrip");
                        return true;
                    default:

                        break;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
        public override void Leave()
        {

        }
    }

    /// <summary>
    /// Shows the UK lifeline screen and returns to delivery processing on every result it maps.
    /// </summary>
    class UkLifeLineState : SimpleState
    {
        public UkLifeLineState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.UkLifeLineActivity", (int)ProcessFlowConstants.screenCodeTripDelivery.ukLifeLine, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }
        public override void Leave()
        {

        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.screenCodeTripDelivery.ukLifeLine)
            {
                switch (resultCode)
                {
                    case ProcessFlowConstants.actionResultCode.ok:
                    case ProcessFlowConstants.actionResultCode.Submit:

                        SwitchToState("Draravo.LiMA_NG.TripDeliveryProcessState");

                        return true;
                    // This group has the same target as the ok/Submit group above, so all four
                    // results end in TripDeliveryProcessState.
                    case ProcessFlowConstants.actionResultCode.back:
                    case ProcessFlowConstants.actionResultCode.Close:

                        SwitchToState("Draravo.LiMA_NG.TripDeliveryProcessState");

                        return true;
                    default:

                        break;
                }
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }


    /// <summary>
    /// Mirrors UkLifeLineState for the US healthcare screen: the same four results all return to
    /// delivery processing.
    /// </summary>
    class UsHealthCareState : SimpleState
    {
        public UsHealthCareState(Common.IStateMachine ownerMachine) : base(ownerMachine) { }

        public String Name { get { return "TripDeliveryFlow"; } }

        public override void Enter(Common.StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.UshealthCareActivity", (int)ProcessFlowConstants.screenCodeTripDelivery.usHealthCare, (int)LNGControllerFactory.Controllers.TripDelivery, arg != null ? arg.args : null);
            }
            catch (Exception e)
            {
                Common.NGLog.Logger().Error(e, "Exception");
            }
        }
        public override void Leave()
        {

        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)ProcessFlowConstants.screenCodeTripDelivery.usHealthCare)
            {
                switch (resultCode)
                {
                    case ProcessFlowConstants.actionResultCode.ok:
                    case ProcessFlowConstants.actionResultCode.Submit:

                        SwitchToState("Draravo.LiMA_NG.TripDeliveryProcessState");

                        return true;
                    case ProcessFlowConstants.actionResultCode.back:
                    case ProcessFlowConstants.actionResultCode.Close:

                        SwitchToState("Draravo.LiMA_NG.TripDeliveryProcessState");

                        return true;
                    default:

                        break;
                }
            }

            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }
}
