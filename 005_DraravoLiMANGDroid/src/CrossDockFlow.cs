/*
 * Drives the cross-dock screens as a state machine. The constructor registers main-menu,
 * processing, printer-configuration and print-preview states, Start opens the processing screen,
 * and DispatchEvent maps each result code a screen returns to the next state to enter. The preview
 * state is also kept in a field, so the rendered note text carried in a result bundle can be
 * handed to it before it is entered. TDGPrintPreviewState then passes that text to
 * PreviewNoteActivity as an intent extra. Each state opens its activity with
 * StartActivityForResult on the owner's context and logs failures instead of throwing.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using ProcessFlowConstants = Draravo.LiMA_NG.Common.ProcessFlowConstants;
using Object = Java.Lang.Object;

namespace Draravo.LiMA_NG.Droid
{
    public class CrossDockFlow : StateMachineEngine
    {
        /// <summary>
        /// This is the same instance passed to AddState, held separately so RenderedTextForPreview
        /// can write into it.
        /// </summary>
        TDGPrintPreviewState printPreviewFlowState;
        public CrossDockFlow(object context) : base(context)
        {
            AddState(new MainMenuState(this));
            AddState(new CrossDockProcessingState(this));
            AddState(new PrinterConfigurationState(this));
            printPreviewFlowState = new TDGPrintPreviewState(this);
            AddState(printPreviewFlowState);
        }
        /// <summary>
        /// The property is write-only. The value is read only when the preview state's Enter builds
        /// its intent, so it must be set before switching to that state.
        /// </summary>
        public string RenderedTextForPreview
        {
            set
            {
                printPreviewFlowState.RenderedText = value;
            }
        }

        public override bool DispatchEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            try
            {
                // Branches are chosen by resultCode alone; requestCode is ignored here. The screens
                // answer with their screen codes (processing 18100, preview 18300); leaving the
                // processing screen answers mainMenu (5).
                if (resultCode == ProcessFlowConstants.actionResultCode.pickUp || resultCode == (ProcessFlowConstants.actionResultCode)((int)ProcessFlowConstants.ScreenCodeCrossDock.CrossDockProcessing))
                {
                    SwitchToState("Draravo.LiMA_NG.Droid.CrossDockProcessingState", null);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.printPreviewForCrossDock || resultCode == (ProcessFlowConstants.actionResultCode)((int)ProcessFlowConstants.ScreenCodeCrossDock.PrintPreview) || resultCode == ProcessFlowConstants.actionResultCode.printPreviewForOrderReconciliation)
                {
                    // Without a bundle, the text from the last preview is kept, or null on first
                    // use. A data object that is not a Bundle throws on the cast; the exception is
                    // logged and the method returns false without switching.
                    if (data != null)
                    {
                        RenderedTextForPreview = ((Bundle)data).GetString("renderedText");
                    }

                    SwitchToState("Draravo.LiMA_NG.Droid.TDGPrintPreviewState", null);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.printerConfigurationFromTDGPrintPreview)
                {
                    SwitchToState("Draravo.LiMA_NG.Droid.PrinterConfigurationState", null);
                    return true;
                }
                else if (resultCode == (ProcessFlowConstants.actionResultCode)((int)directDeliveryFlowRequestCode.requestCodeCrossDockingEnd) || resultCode == ProcessFlowConstants.actionResultCode.mainMenu)
                {
                    // A request-code value cast to a result code also lands here, so a screen can
                    // end cross docking by returning requestCodeCrossDockingEnd as its result.
                    SwitchToState("Draravo.LiMA_NG.MainMenuState", null);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.ok)
                {
                    // An ok result ends the whole flow instead of moving to another state.
                    Stop(false);
                    return true;
                }

            }
            catch (Exception er)
            {
                NGLog.Logger().Error(er, "Exception");
            }

            // Unmatched result codes, and any exception above, return false so the caller knows
            // the event was not consumed.
            return false;
        }

        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);
            // Start skips the main-menu state and opens processing directly; the main menu is
            // reached only through DispatchEvent.
            SwitchToState("Draravo.LiMA_NG.Droid.CrossDockProcessingState", null);
        }

    }
    class CrossDockProcessingState : SimpleState
    {
        public CrossDockProcessingState(IStateMachine ownerMachine) : base(ownerMachine) { }

        public string Name
        {
            get
            {
                return "CrossDockFlow";
            }
        }
        public override void Enter(StateMachineEventArgs evt)
        {
            base.Enter(evt);
            // The activity opens under pickUpRequest, so its result returns to DispatchEvent,
            // which ignores the request code and routes by the result.
            try
            {
                (owner.context as Activity).StartActivityForResult(typeof(CrossDockProcessingActivity), (int)directDeliveryFlowRequestCode.pickUpRequest);

            }
            catch (Exception er)
            {
                NGLog.Logger().Error(er, "Exception");
            }
        }


        public override void Leave()
        {
        }
    }
    class TDGPrintPreviewState : SimpleState
    {
        public TDGPrintPreviewState(IStateMachine ownerMachine) : base(ownerMachine) { }
        public string RenderedText { get; set; }
        public string Name
        {
            get
            {
                return "CrossDockFlow";
            }
        }
        public override void Enter(StateMachineEventArgs evt)
        {
            base.Enter(evt);
            try
            {
                // RenderedText may be null if no bundle text was ever supplied; the extra is put
                // either way.
                Intent intent = new Intent((owner.context as Activity), typeof(PreviewNoteActivity));
                intent.PutExtra("renderedText", RenderedText);
                (owner.context as Activity).StartActivityForResult(intent, (int)directDeliveryFlowRequestCode.printPreview);

            }
            catch (Exception er)
            {
                NGLog.Logger().Error(er, "Exception");
            }
        }


        public override void Leave()
        {
        }
    }

    class PrinterConfigurationState : SimpleState
    {
        public PrinterConfigurationState(IStateMachine ownerMachine) : base(ownerMachine) { }
        public string Name
        {
            get
            {
                return "TripDeliveryFlow";
            }
        }
        public override void Enter(StateMachineEventArgs evt)
        {
            base.Enter(evt);
            // This shares the pickUpRequest code with the processing screen. Routing is unaffected
            // because DispatchEvent looks only at the result code.
            try
            {
                (owner.context as Activity).StartActivityForResult(typeof(PrinterConfiguration), (int)directDeliveryFlowRequestCode.pickUpRequest);

            }
            catch (Exception er)
            {
                NGLog.Logger().Error(er, "Exception");
            }
        }


        public override void Leave()
        {
        }
    }

}
