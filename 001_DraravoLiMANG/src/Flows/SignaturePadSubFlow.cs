/*
 * Runs a three-state sub-flow for signature pad capture: delivery number entry, signature capture
 * and print layout selection, each shown in portrait mode. Start opens a transaction on the
 * SignaturePad controller and enters delivery number entry. Success there moves to capture, and
 * Success in capture finishes for commit; Finished at delivery number entry finishes for rollback.
 * These states are switched by full type name, and each Name returns the matching
 * namespace-qualified string, so a rename or namespace move must update both.
 */
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using System;

namespace Draravo.LiMA_NG.Flows
{
    public class SignaturePadSubFlow:StateMachineEngine
    {
        /// <summary>
        /// SelectPrintLayoutState here is the namespace-level class, separate from the class of the
        /// same name nested in DirectDeliveryFlow.
        /// </summary>
        public SignaturePadSubFlow(Object ownerContext) : base(ownerContext)
        {
            AddState(new EnterDeliveryNumberSubState(this));
            AddState(new CaptureSignaturePadFlowState(this));
            AddState(new SelectPrintLayoutState(this));
        }
        public override void Start(IStateMachine owner, StateMachineEventArgs arg)
        {
            base.Start(owner, arg);
            // An exception from BeginTransaction or the first switch is logged and swallowed, so
            // Start returns normally even when no state was entered.
            try { 
            LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SignaturePad).BeginTransaction();

            SwitchToState(typeof(EnterDeliveryNumberSubState).FullName, arg);
            }catch(Exception e) { NGLog.Logger().Error(e, "Exception"); }
            }
        /// <summary>
        /// Rolls back on cancel and commits otherwise, on the SignaturePad controller, before the
        /// base engine stops.
        /// </summary>
        public override void Stop(bool cancel)
        { 
            if (cancel)
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SignaturePad).RollbackTransaction();
            }
            else
            {
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.SignaturePad).CommitTransaction();
            }
            base.Stop(cancel);
        }

    }



    #region states
    internal class EnterDeliveryNumberSubState : SimpleState
    {
        public EnterDeliveryNumberSubState(IStateMachine ownerMachine) : base(ownerMachine) { }
        public override string Name { get { return "Draravo.LiMA_NG.Flows.EnterDeliveryNumberSubState"; } }
        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            LNGUIManager.Instance.DisplayScreen(LNGDroidConstants.SignaturePadEnterDeliveryNumber, LNGDroidConstants.RequestCode.SignaturePadDeliveryNumberCode,
                                                  LNGDroidConstants.ModePortrait);
        }

        /// <summary>
        /// The request code is not checked: Success from any screen moves to capture, and Finished
        /// ends the sub-flow as cancelled.
        /// </summary>
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
                if (resultCode == ProcessFlowConstants.actionResultCode.Success)
                {
                    SwitchToState(typeof(CaptureSignaturePadFlowState).FullName, null);
                    return true;
                }
                else if (resultCode == ProcessFlowConstants.actionResultCode.Finished)
                {
                    FinishFlow(true);
                    return true;
                }
            return base.ProcessEvent(requestCode, resultCode, data); // Generic state should remain handled
        }
    }


    /// <summary>
    /// Success finishes the sub-flow and PrepareADR opens layout selection. Other results, as with
    /// the other states, go to the base handler.
    /// </summary>
    internal class CaptureSignaturePadFlowState : SimpleState
    {
        public CaptureSignaturePadFlowState(IStateMachine ownerMachine) : base(ownerMachine) { }
        public override string Name { get { return "Draravo.LiMA_NG.Flows.CaptureSignaturePadFlowState"; } }
        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            LNGUIManager.Instance.DisplayScreen(LNGDroidConstants.SignaturePadCaptureSignature, LNGDroidConstants.RequestCode.SignaturePadCaptureSignatureCode,
                                                  LNGDroidConstants.ModePortrait);
        }
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // Result codes are matched without checking the request code.
            switch (resultCode)
            {
                // Finished returns to delivery number entry rather than cancelling; Success alone
                // ends and commits.
                case ProcessFlowConstants.actionResultCode.Finished:
                    {
                        SwitchToState(typeof(EnterDeliveryNumberSubState).FullName, null);
                        return true;
                    }
                case ProcessFlowConstants.actionResultCode.Success:
                    {
                        FinishFlow(false);
                        return true;
                    }
                case ProcessFlowConstants.actionResultCode.PrepareADR:
                    {

                        // Layout selection returns here through owner.PreviousState once its
                        // screen reports.
                        SwitchToState(typeof(SelectPrintLayoutState).FullName, null);
                        return true;
                    }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }
    /// <summary>
    /// Shows the ADR language and layout screen in portrait mode.
    /// </summary>
    internal class SelectPrintLayoutState : SimpleState
    {
        public SelectPrintLayoutState(IStateMachine ownerMachine) : base(ownerMachine) { }
        public override string Name { get { return "Draravo.LiMA_NG.Flows.SelectPrintLayoutState"; } }

        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);
            LNGUIManager.Instance.DisplayScreen(LNGDroidConstants.SelectADRLanguageActivity, LNGDroidConstants.RequestCode.SelectADRLanguage, LNGDroidConstants.ModePortrait);
        }

        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // Any result from the layout screen, whatever its code, returns to the state that
            // opened it. Other request codes go to the base handler.
            if (requestCode == LNGDroidConstants.RequestCode.SelectADRLanguage)
            {
                SwitchToState(owner.PreviousState.Name, null);
                return true;
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }
    }
    #endregion
}
