/*
 * Drives the direct delivery process as a state machine. On Enter each state shows one Android
 * screen through the UI manager; in ProcessEvent it maps that screen's request code and result
 * code to the next state. Start opens a transaction on the DirectDelivery controller and enters
 * reference number entry. The forward path is reference number, then quantity when either quantity
 * key reads yes (the default), then the main screen. Success on the main screen finishes the flow
 * for commit, and backing out of reference entry finishes it for rollback. Side states for printer
 * configuration, print preview, delivery details and print layout return to owner.PreviousState.
 * Data moves between states as StateMachineEventArgs, converted to and from an Android Bundle
 * under StateMachineEventArgs.PaperlessString.
 */
using Android.OS;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using System;

namespace Draravo.LiMA_NG.Flows
{
    public class DirectDeliveryFlow : StateMachineEngine
    {
        /// <summary>
        /// These codes are handed to the owning sequence. MainState forwards DeliveryPreview when
        /// the main screen reports SendeRequestForwardDirectToSeller.
        /// </summary>
        public enum ExternalEvents 
        { 
            DeliveryPreview,
            ScheduleTrip
        }

        #region States
        /// <summary>
        /// This is the first state entered by Start. Each Name string here equals its class's
        /// simple name, which is what the typeof(...).Name calls in SwitchToState pass, so a rename
        /// must change both.
        /// </summary>
        internal class EnterReferenceNumberState : SimpleState
        {
            public EnterReferenceNumberState(IStateMachine ownerMachine) : base(ownerMachine) { }
            public override string Name { get { return "EnterReferenceNumberState"; } }

                public override void Enter(StateMachineEventArgs arg)
                {
                    base.Enter(arg);
                    // Packs the incoming args into a Bundle for the screen; the screen's result
                    // data is unpacked again in ProcessEvent.
                    Bundle bundleData = new CreateBundleData().GetBundleData(arg, StateMachineEventArgs.PaperlessString);
                    LNGUIManager.Instance.DisplayScreen(LNGDroidConstants.EnterRefNumActivity, LNGDroidConstants.RequestCode.EnterRefNum,
                                                          LNGDroidConstants.ModeHorizontal, bundleData);
                }

                public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
                {
                    if (requestCode == LNGDroidConstants.RequestCode.EnterRefNum)
                    {
                        // Turns the screen's returned data back into state machine args, so the
                        // next state receives what the user entered.
                        StateMachineEventArgs stateMachineData = new CreateBundleData().GetStateMachineEventArgs(data, StateMachineEventArgs.PaperlessString);
                        if (resultCode == ProcessFlowConstants.actionResultCode.Finished || resultCode == ProcessFlowConstants.actionResultCode.Cancel)
                        {
                            // Finished, or the controller's Cancel on back, means the user backed
                            // out, so the flow ends as cancelled and the transaction is rolled back.
                            FinishFlow(true);
                            return true;
                        }
                        else if (resultCode == ProcessFlowConstants.actionResultCode.NextState)
                        {
                            // Quantity entry is shown when either AskForQuantityDelivery or
                            // AskForQuantityReturn equals yes, ignoring case. A missing key counts
                            // as yes, so the quantity step is skipped only when both keys are
                            // present and read something else.
                            if (ConfigurationManager.Instance.GetKeyAsStringOrDefault(ConfigurationKeys.AskForQuantityDelivery, Strings.YesString).Equals(Strings.YesString, StringComparison.OrdinalIgnoreCase) ||
                                ConfigurationManager.Instance.GetKeyAsStringOrDefault(ConfigurationKeys.AskForQuantityReturn, Strings.YesString).Equals(Strings.YesString, StringComparison.OrdinalIgnoreCase))
                                SwitchToState(typeof(EnterQuantityState).Name, stateMachineData);
                            else
                                SwitchToState(typeof(MainState).Name, stateMachineData);
                            return true;
                        }
                        else if (resultCode == ProcessFlowConstants.actionResultCode.ActionScanner)
                        {
                            // The side states get null args and return to owner.PreviousState when
                            // their screen reports done.
                            SwitchToState(typeof(ViewDirectDeliveryDetailsState).Name, null);
                            return true;

                        }
                        else if (resultCode == ProcessFlowConstants.actionResultCode.ActionADR)
                        {
                            SwitchToState(typeof(SelectPrintLayoutState).Name, null);
                            return true;
                        }
                    }
                    // Other request codes and unhandled results fall to the base state's generic
                    // handling.
                    return base.ProcessEvent(requestCode, resultCode, data); // Generic state should remain handled
                }
            }

            /// <summary>
            /// Reached only when a quantity key reads yes. It sits between reference number entry
            /// and the main screen, in both directions.
            /// </summary>
            internal class EnterQuantityState : SimpleState
            {
                public EnterQuantityState(IStateMachine ownerMachine) : base(ownerMachine) { }
                public override string Name { get { return "EnterQuantityState"; } }

                public override void Enter(StateMachineEventArgs arg)
                {
                    base.Enter(arg);
                    Bundle bundleData = new CreateBundleData().GetBundleData(arg, StateMachineEventArgs.PaperlessString);
                    LNGUIManager.Instance.DisplayScreen(LNGDroidConstants.EnterQuantityActivity, LNGDroidConstants.RequestCode.EnterQuantity,
                                                          LNGDroidConstants.ModeHorizontal, bundleData);
                }

                /// <summary>
                /// Only events for the quantity screen's request code are handled here. Next goes
                /// forward to the main screen with the returned data.
                /// </summary>
                public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
                {
                    if (requestCode == LNGDroidConstants.RequestCode.EnterQuantity)
                    {
                        StateMachineEventArgs stateMachineData = new CreateBundleData().GetStateMachineEventArgs(data, StateMachineEventArgs.PaperlessString);
                        if (resultCode == ProcessFlowConstants.actionResultCode.NextState)
                        {
                            SwitchToState(typeof(MainState).Name, stateMachineData);
                            return true;
                        }
                        // The controller answers back with Cancel, which the screen ends with as ActionAborted.
                        else if (resultCode == ProcessFlowConstants.actionResultCode.Finished || resultCode == ProcessFlowConstants.actionResultCode.ActionAborted)
                        {
                            // Going back passes the returned data on to reference number entry.
                            SwitchToState(typeof(EnterReferenceNumberState).Name, stateMachineData);
                            return true;
                        }
                        else if (resultCode == ProcessFlowConstants.actionResultCode.ActionScanner)
                        {
                            // Scanner and ADR actions here open the same side states as in
                            // reference number entry.
                            SwitchToState(typeof(ViewDirectDeliveryDetailsState).Name, null);
                            return true;
                        }
                        else if (resultCode == ProcessFlowConstants.actionResultCode.ActionADR)
                        {
                            SwitchToState(typeof(SelectPrintLayoutState).Name, null);
                            return true;
                        }
                    }
                    return base.ProcessEvent(requestCode, resultCode, data); // Generic state should remain handled
                }
            }

            /// <summary>
            /// This is the central delivery screen. Only its Success finishes the flow for commit.
            /// </summary>
            internal class MainState : SimpleState
            {
                public MainState(IStateMachine ownerMachine) : base(ownerMachine) {}
                public override string Name {get {return "MainState";}}

                public override void Enter(StateMachineEventArgs arg)
                {
                    base.Enter(arg);
                    Bundle bundleData = new CreateBundleData().GetBundleData(arg, StateMachineEventArgs.PaperlessString);
                    LNGUIManager.Instance.DisplayScreen(LNGDroidConstants.DirectDeliveryMainActivity, LNGDroidConstants.RequestCode.DirectDeliveryMain,
                                                          LNGDroidConstants.ModeHorizontal, bundleData);
                }

                public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
                {
                    if (requestCode == LNGDroidConstants.RequestCode.DirectDeliveryMain)
                    {
                    // These args are used both for the back navigation and for the event forwarded
                    // to the owner sequence.
                    StateMachineEventArgs stateMachineData = new CreateBundleData().GetStateMachineEventArgs(data, StateMachineEventArgs.PaperlessString); 
                    // Back: the controller's Cancel, which the screen ends with as ActionAborted.
                    if (resultCode == ProcessFlowConstants.actionResultCode.Finished || resultCode == ProcessFlowConstants.actionResultCode.ActionAborted)
                        {
                            // Back retraces the forward rule: quantity entry when either quantity
                            // key reads yes (missing counts as yes), otherwise reference number
                            // entry.
                            if (ConfigurationManager.Instance.GetKeyAsStringOrDefault(ConfigurationKeys.AskForQuantityDelivery, Strings.YesString).Equals(Strings.YesString, StringComparison.OrdinalIgnoreCase) ||
                                ConfigurationManager.Instance.GetKeyAsStringOrDefault(ConfigurationKeys.AskForQuantityReturn, Strings.YesString).Equals(Strings.YesString, StringComparison.OrdinalIgnoreCase))
                                SwitchToState(typeof(EnterQuantityState).Name, stateMachineData);
                            else
                                SwitchToState(typeof(EnterReferenceNumberState).Name, stateMachineData);
                            return true;
                        }
                        else if (resultCode == ProcessFlowConstants.actionResultCode.Success)
                        {
                            // Finishes the flow as not cancelled, which pairs with the commit
                            // branch of Stop.
                            FinishFlow(false);
                            return true;
                        }
                        else if (resultCode == ProcessFlowConstants.actionResultCode.OpenConfiguration)
                        {
                            // Configuration, layout selection and preview open side screens
                            // without args; each returns here through owner.PreviousState.
                            SwitchToState(typeof(PrinterConfigurationState).Name, null);
                            return true;
                        }
                        else if (resultCode == ProcessFlowConstants.actionResultCode.PrepareADR)
                        {
                            SwitchToState(typeof(SelectPrintLayoutState).Name, null);
                            return true;
                        }
                        else if (resultCode == ProcessFlowConstants.actionResultCode.PreviewADR || resultCode == ProcessFlowConstants.actionResultCode.WatermarkResult)
                        {
                            // Both an ADR preview request and a watermark result open the print
                            // preview.
                            SwitchToState(typeof(PrintPreviewState).Name, null);
                            return true;
                        }
                        else if (resultCode == ProcessFlowConstants.actionResultCode.SendeRequestForwardDirectToSeller)
                        {
                            // The flow stays in this state: the event goes to the owning sequence
                            // as DeliveryPreview with the current args, and no state switch
                            // happens.
                            PassEventToOwnerSequence((int)ExternalEvents.DeliveryPreview, resultCode, stateMachineData);
                            return true;
                        }
                    }
                    return base.ProcessEvent(requestCode, resultCode, data); // Generic state should remain handled
                }

                /// <summary>
                /// This state keeps no context: it reports null and ignores any context it is
                /// given.
                /// </summary>
                public override object GetContext() { return null; }
                public override void SetContext(object c) { }
            }

            /// <summary>
            /// Shows the printer configuration screen without Bundle data and returns to the
            /// previous state when it is done.
            /// </summary>
            internal class PrinterConfigurationState : SimpleState
            {

                public PrinterConfigurationState(IStateMachine ownerMachine) : base(ownerMachine) { }
                public override string Name { get { return "PrinterConfigurationState"; } }

                public override void Enter(StateMachineEventArgs arg)
                {
                    base.Enter(arg);
                    LNGUIManager.Instance.DisplayScreen(LNGDroidConstants.PrinterConfiguration, LNGDroidConstants.RequestCode.PrinterConfiguration, LNGDroidConstants.ModeHorizontal);
                }

                public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
                {
                    if (requestCode == LNGDroidConstants.RequestCode.PrinterConfiguration)
                    {

                        // After switching back on Success or Finished, the event still goes to the
                        // base handler, and the base handler's result is what this method returns.
                        if (resultCode == ProcessFlowConstants.actionResultCode.Success || resultCode == ProcessFlowConstants.actionResultCode.Finished)
                        {
                            SwitchToState(owner.PreviousState.Name, null);
                        }
                    }
                    return base.ProcessEvent(requestCode, resultCode, data);
                }
            }

            /// <summary>
            /// Shows the rendered note text; RenderedText has a public setter and must be assigned
            /// from outside before this state is entered.
            /// </summary>
            internal class PrintPreviewState : SimpleState
            {

                public PrintPreviewState(IStateMachine ownerMachine) : base(ownerMachine) { }
                public override string Name { get { return "PrintPreviewState"; } }
            public string RenderedText { get; set;}

            public override void Enter(StateMachineEventArgs arg)
                {
                    base.Enter(arg);
                    // RenderedText is passed as the screen data in place of a Bundle built from
                    // the args, so arg does not reach the screen.
                    LNGUIManager.Instance.DisplayScreen(LNGDroidConstants.PreviewNoteActivity, LNGDroidConstants.RequestCode.PreviewNote, LNGDroidConstants.ModeHorizontal, RenderedText);
                }

                public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
                {
                    if (requestCode == LNGDroidConstants.RequestCode.PreviewNote)
                    {
                        // Runs for every result from the preview screen, before the result code is
                        // checked. It marks the print preview in the DirectDelivery controller's
                        // context under DDPRINTPREVIEW.
                        LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.DirectDelivery).SetContext(LNGControllerBase.DDPRINTPREVIEW, true);
                        // The preview screen's back answers Back.
                        if (resultCode == ProcessFlowConstants.actionResultCode.Success || resultCode == ProcessFlowConstants.actionResultCode.Finished || resultCode == ProcessFlowConstants.actionResultCode.Back)
                        {
                 // go back to past state
                 SwitchToState(owner.PreviousState.Name, null);
                            // Results other than Success, Finished or Back go on to the base
                            // handler.
                            return true;
                        }
                    }

                    return base.ProcessEvent(requestCode, resultCode, data);
                }
            }

            /// <summary>
            /// Opened by the scanner action from reference or quantity entry. Shows the delivery
            /// details without args and returns to the state that opened it.
            /// </summary>
            internal class ViewDirectDeliveryDetailsState : SimpleState
            {

                public ViewDirectDeliveryDetailsState(IStateMachine ownerMachine) : base(ownerMachine) { }
                public override string Name { get { return "ViewDirectDeliveryDetailsState"; } }

                public override void Enter(StateMachineEventArgs arg)
                {
                    base.Enter(arg);
                    LNGUIManager.Instance.DisplayScreen(LNGDroidConstants.ViewDirectDelivery, LNGDroidConstants.RequestCode.ViewDirectDeliveryDetails, LNGDroidConstants.ModeHorizontal);
                }

                public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
                {
                    if (requestCode == LNGDroidConstants.RequestCode.ViewDirectDeliveryDetails)
                    {

                        // Only Success or Finished return to the previous state; other results go
                        // to the base handler.
                        if (resultCode == ProcessFlowConstants.actionResultCode.Success || resultCode == ProcessFlowConstants.actionResultCode.Finished)
                        {
                            SwitchToState(owner.PreviousState.Name, null);
                            return true;
                        }
                    }
                    return base.ProcessEvent(requestCode, resultCode, data);
                }
            }

            /// <summary>
            /// This layout selection is nested in this flow, so typeof(SelectPrintLayoutState) here
            /// resolves to this class and not the namespace-level one in the signature pad flow.
            /// </summary>
            internal class SelectPrintLayoutState : SimpleState
            {
                public SelectPrintLayoutState(IStateMachine ownerMachine) : base(ownerMachine) { }
                public override string Name { get { return "SelectPrintLayoutState"; } }

                public override void Enter(StateMachineEventArgs arg)
                {
                    base.Enter(arg);
                    LNGUIManager.Instance.DisplayScreen(LNGDroidConstants.SelectADRLanguageActivity, LNGDroidConstants.RequestCode.SelectADRLanguage, LNGDroidConstants.ModeHorizontal);
                }

                public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
                {
                    if (requestCode == LNGDroidConstants.RequestCode.SelectADRLanguage)
                    {
                        // Returns to whichever state opened the layout screen (reference number,
                        // quantity or main) once the screen reports Success or Finished.
                        if (resultCode == ProcessFlowConstants.actionResultCode.Success || resultCode == ProcessFlowConstants.actionResultCode.Finished)
                        {
                            SwitchToState(owner.PreviousState.Name, null);
                            return true;
                        }
                    }
                    return base.ProcessEvent(requestCode, resultCode, data);
                }
            }
        #endregion

        #region DirectDeliveryFlow
        /// <summary>
        /// Registers all seven states before any switch can happen. The context is handed to the
        /// base engine unchanged.
        /// </summary>
        public DirectDeliveryFlow(object context) : base(context)
            {
                AddState(new EnterReferenceNumberState(this));
                AddState(new EnterQuantityState(this));
                AddState(new MainState(this));
                AddState(new PrintPreviewState(this));
                AddState(new PrinterConfigurationState(this));
                AddState(new ViewDirectDeliveryDetailsState(this));
                AddState(new SelectPrintLayoutState(this));
            }

            /// <summary>
            /// The base start runs first, then the controller transaction is opened, then reference
            /// number entry receives the starting args.
            /// </summary>
            public override void Start(IStateMachine owner, StateMachineEventArgs arg)
            {
                base.Start(owner, arg);
                LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.DirectDelivery).BeginTransaction();

                SwitchToState(typeof(EnterReferenceNumberState).Name, arg);
            }

            /// <summary>
            /// FinishFlow(true) in reference entry and FinishFlow(false) in the main state pair
            /// with the rollback and commit branches here. The controller transaction is closed
            /// before the base engine stops.
            /// </summary>
            public override void Stop(bool cancel)
            {
                if (cancel)
                {
                    LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.DirectDelivery).RollbackTransaction();
                }
                else
                {
                    LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.DirectDelivery).CommitTransaction();
                }
                base.Stop(cancel);
            }

            #endregion
    }
}
