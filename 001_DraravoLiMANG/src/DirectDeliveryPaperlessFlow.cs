/*
 * Drives the paperless direct-delivery screens as a chain of states: each state shows one Android
 * screen on Enter, and ProcessEvent maps that screen's result code to the next state by its full
 * type name. The path runs from reference entry, through an optional quantity screen, to the main
 * delivery screen. From the main screen the flow can branch to print preview, printer setup or
 * trip details, and come back again. Two DeliverCylinder settings decide whether the quantity step
 * appears, and the same test is made going forward and going back, so both directions skip it
 * together. Every screen gets the PAPERLESSDELIVERY action, and three of the five also get an
 * IsPaperLessDelivery flag in their bundle.
 */
using Android.OS;
using Android.Runtime;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid;
using Draravo.LiMA_NG.Droid.DirectDelivery;
using Draravo.LiMA_NG.HardwareAbstraction;
using System;
using System.Linq;
using static Draravo.LiMA_NG.Controller.PrintPreviewController;


namespace Draravo.LiMA_NG
{
    /// <summary>
    /// First step of the flow: asks for a reference number, and leaves for the trip schedule state
    /// on back or cancel.
    /// </summary>
    class PDDEnterReferenceState : SimpleState
    {
        public PDDEnterReferenceState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }
        public string Name => "PaperlessDeliveryFlow";
        public override void Enter(StateMachineEventArgs evt)
        {
            try
            {
                Bundle bundleIsPLD = new Bundle();
                bundleIsPLD.PutBoolean("IsPaperLessDelivery", true);
                LNGUIManager.Instance.DisplayScreen(typeof(EnterRefNumActivity).FullName, (int)LNGUIManager.Screens.Enter_Ref_Num, (int)ProcessFlowConstants.actionResults.PAPERLESSDELIVERY, bundleIsPLD);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the machine stays in this state
                // with no transition.
                NGLog.Logger(nameof(Enter)).Error(ex, "Exception");
            }
        }
        public override void Leave(){}

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // Only results from the reference screen are handled here. Any other request code, or
            // any other result code from this screen, falls through to the base handler.
            if (requestCode == (int)LNGUIManager.Screens.Enter_Ref_Num)
            {
                // Back: the controller's Cancel, which the screen ends with as Cancel.
                if (resultCode == ProcessFlowConstants.actionResultCode.BACK || resultCode == ProcessFlowConstants.actionResultCode.Cancel)
                {
                    SwitchToState($"{typeof(PSchduleTripState).FullName}", null);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.FORWARD)
                {
                    // Both settings are read on each event, default to "Yes" and are compared
                    // without case. A missing key or "yes" gives true; "No" or any other text
                    // gives false. The quantity screen is skipped only when both settings are
                    // something other than Yes.
                    bool askForQuantityDelivery= ConfigurationManager.Instance.GetKeyAsStringOrDefault(String.Join(@"\", "DeliverCylinder", "AskForQuantityDelivery"), "Yes").Equals("Yes", StringComparison.OrdinalIgnoreCase);
                    bool askForQuantityReturn=ConfigurationManager.Instance.GetKeyAsStringOrDefault(String.Join(@"\", "DeliverCylinder", "AskForQuantityReturn"), "Yes").Equals("Yes", StringComparison.OrdinalIgnoreCase);

                    if (askForQuantityReturn || askForQuantityDelivery)
                    {
                        SwitchToState($"{typeof(PDDEnterQuantityState).FullName}", null);
                    }
                    else
                    {
                        // Both quantity settings are off, so the flow goes straight to the main
                        // delivery screen.
                        SwitchToState($"{typeof(PDDMainState).FullName}", null);
                    }
                    return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    class PDDEnterQuantityState : SimpleState
    {
        public PDDEnterQuantityState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }
        public string Name => "PaperlessDeliveryFlow";
        public override void Enter(StateMachineEventArgs evt)
        {
            try
            {
                Bundle bundleIsPLD = new Bundle();
                bundleIsPLD.PutBoolean("IsPaperLessDelivery", true);
                LNGUIManager.Instance.DisplayScreen(typeof(EnterQuantityActivity).FullName, (int)LNGUIManager.Screens.Enter_Quantity, (int)ProcessFlowConstants.actionResults.PAPERLESSDELIVERY, null);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(Enter)).Error(ex, "Exception");
            }
        }
        public override void Leave() { }
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // In this file, this state is entered only when at least one quantity setting is Yes,
            // so FORWARD always leads on to the main screen.
            if (requestCode == (int)LNGUIManager.Screens.Enter_Quantity)
            {
                if (resultCode == ProcessFlowConstants.actionResultCode.FORWARD)
                {
                    SwitchToState($"{typeof(PDDMainState).FullName}", null);
                    return true;
                }
                // Back: the controller's Cancel, which the screen ends with as ActionAborted.
                else if (resultCode == ProcessFlowConstants.actionResultCode.BACK || resultCode == ProcessFlowConstants.actionResultCode.ActionAborted)
                {
                    // Back returns to reference entry by fixed name rather than to whatever state
                    // came before.
                    SwitchToState($"{typeof(PDDEnterReferenceState).FullName}", null);
                    return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Hub of the flow: the main delivery screen, whose result codes branch to preview, printer
    /// setup, trip details, the trip schedule, or back toward entry.
    /// </summary>
    internal class PDDMainState : SimpleState
    {
        public PDDMainState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public string Name => "PaperlessDeliveryFlow";

        public ProcessFlowConstants.actionResultCode resultCode { get; set; }

        public override void Enter(StateMachineEventArgs evt)
        {
            Bundle bundleIsPLD = new Bundle();
            bundleIsPLD.PutBoolean("IsPaperLessDelivery", true);
            LNGUIManager.Instance.DisplayScreen(typeof(DirectDeliveryMainActivity).FullName, (int)LNGUIManager.Screens.Paperless_Delivery_Main_Screen, (int)ProcessFlowConstants.actionResults.PAPERLESSDELIVERY, bundleIsPLD);
        }
        public override void Leave() { }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)LNGUIManager.Screens.Paperless_Delivery_Main_Screen)
            {
                // Back: the controller's Cancel, which the screen ends with as ActionAborted.
                if (resultCode == ProcessFlowConstants.actionResultCode.BACK || resultCode == ProcessFlowConstants.actionResultCode.ActionAborted)
                {
                    // Going back mirrors the forward test in PDDEnterReferenceState. With either
                    // quantity setting on, the quantity screen sits between reference entry and
                    // this screen, so back lands there. With both settings off, back goes to
                    // reference entry.
                    bool askForQuantityDelivery = ConfigurationManager.Instance.GetKeyAsStringOrDefault(String.Join(@"\", "DeliverCylinder", "AskForQuantityDelivery"), "Yes").Equals("Yes", StringComparison.OrdinalIgnoreCase);
                    bool askForQuantityReturn = ConfigurationManager.Instance.GetKeyAsStringOrDefault(String.Join(@"\", "DeliverCylinder", "AskForQuantityReturn"), "Yes").Equals("Yes", StringComparison.OrdinalIgnoreCase);

                    if (askForQuantityReturn || askForQuantityDelivery)
                    {
                        SwitchToState($"{typeof(PDDEnterQuantityState).FullName}", null);
                    }
                    else
                    {
                        SwitchToState($"{typeof(PDDEnterReferenceState).FullName}", null);
                    }
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.FORWARD)
                {
                    // FORWARD carries an optional result bundle. If data is present and its
                    // IsPaperLessDelivery value converts to true, the flow moves to the trip
                    // schedule. If data is present and the flag is false, the event is consumed
                    // and no switch happens. If there is no data at all, the flow restarts at
                    // reference entry.
                    if (data != null)
                    {
                        if (Convert.ToBoolean(LNGActivityResultBundle.Create(data)["IsPaperLessDelivery"]))
                        {
                            SwitchToState($"{typeof(PSchduleTripState).FullName}", null);
                        }
                    }
                    else
                    {
                        SwitchToState($"{typeof(PDDEnterReferenceState).FullName}", null);
                    }
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.SUBFLOW)
                {
                    // Printer configuration returns through owner.PreviousState, which brings
                    // control back to this state.
                    SwitchToState($"{typeof(PDirectDeliveryPrinterConfigurationState).FullName}", null);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.TRUCK || resultCode == ProcessFlowConstants.actionResultCode.WatermarkResult)
                {
                    // TRUCK and WatermarkResult both open the print preview.
                    SwitchToState($"{typeof(PLPrintPreviewFlowState).FullName}", null);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.DETAIL)
                {
                    SwitchToState($"{typeof(PTripDeliveryDetailsState).FullName}", null);
                    return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }
    internal class PLPrintPreviewFlowState : SimpleState
    {
        public PLPrintPreviewFlowState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        public string Name => "PaperlessDeliveryFlow";

        public string RenderedText { get; set; }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            try
            {
                Bundle bundleIsPLD = new Bundle();
                bundleIsPLD.PutBoolean("IsPaperLessDelivery", true);
                LNGUIManager.Instance.DisplayScreen(typeof(PreviewNoteActivity).FullName, (int)LNGUIManager.Screens.PreviewDocument, (int)ProcessFlowConstants.actionResults.PAPERLESSDELIVERY, bundleIsPLD);
            }
            catch (Exception ex)
            {
                NGLog.Logger(nameof(Enter)).Error(ex, "Exception");
            }
        }
        public override void Leave() { }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {

            // Every result from the preview screen is consumed here (the method returns true).
            // Only BACK and Back cause a switch; any other code leaves the preview state current.
            if (requestCode == (int)LNGUIManager.Screens.PreviewDocument)
            {
                // The preview screen's back answers Back.
                if (resultCode == ProcessFlowConstants.actionResultCode.BACK || resultCode == ProcessFlowConstants.actionResultCode.Back)
                {
                    // Returns to whichever state was active before the preview, using the name the
                    // owner machine keeps for it. This lets the same preview state serve any
                    // caller.
                    SwitchToState(owner.PreviousState.Name, null);
                }
                return true;
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }

    class PDirectDeliveryPrinterConfigurationState : SimpleState
    {
        public PDirectDeliveryPrinterConfigurationState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }
        public string Name => "PaperlessDeliveryFlow";
        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);

            // The screen is named by a literal string rather than by typeof, so it must match the
            // activity's full name exactly.
            LNGUIManager.Instance.DisplayScreen("Draravo.LiMA_NG.Droid.PrinterConfiguration", (int)LNGUIManager.Screens.Printer_Config, (int)ProcessFlowConstants.actionResults.PAPERLESSDELIVERY, null);
        }
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (requestCode == (int)LNGUIManager.Screens.Printer_Config)
            {
                // FORWARD and BACK both return to the calling state, so finishing or leaving
                // printer setup ends up in the same place.
                if (resultCode == ProcessFlowConstants.actionResultCode.FORWARD || resultCode == ProcessFlowConstants.actionResultCode.BACK)
                {
                    SwitchToState(owner.PreviousState.Name, null);
                    return true;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
        public override void Leave()
        {
        }
    }
}
