/*
 * Defines the Android state-machine states that start each feature from the main menu. Most states
 * wrap a sub-flow. The constructor builds the flow once from the owner machine's context. Enter
 * attaches an OnFinished handler and runs the base entry, Leave detaches the handler, and the
 * handler switches the machine back to the main menu state by name. The cross dock state instead
 * dispatches an event to the owner machine when its flow finishes. The UGC and cryo batch states
 * open a transaction on a factory controller and show an activity; they return to the main menu
 * when that activity reports OK or Cancel, and commit the transaction on Leave.
 */
using System;
using Draravo.LiMA_NG.Flows;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Trip Delivery sub-flow start state. 
    /// </summary>
    class TripDeliveryFlowState : SubFlowState
    {
        /// <summary>
        /// Declared with new, so it hides the base Name rather than overriding it. Code that holds
        /// this object as its base type reads the base property, not this string. The same holds
        /// for every Name in this file.
        /// </summary>
        public new string Name { get { return "Draravo.LiMA_NG.Droid.TripDeliveryFlowState"; } }

        public TripDeliveryFlowState (IStateMachine ownerMachine) : base(ownerMachine)
        {
            // The sub-flow is built once per state object and reused on every entry. This is why
            // Enter and Leave must pair the += and -= on this same instance.
            subflow = new TripDeliveryFlow(owner.context);
        }

        public override void Enter (StateMachineEventArgs arg)
        {
            // Exceptions from subscribing or entering are logged and swallowed, so the caller
            // never sees a failed entry. If base.Enter throws after the subscription, the handler
            // stays attached until Leave removes it.
            try
            {
                // The handler is attached before base.Enter runs, so an OnFinished raised while
                // base.Enter is running already reaches it.
                subflow.OnFinished += Subflow_OnFinished;
                base.Enter(arg);

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        void Subflow_OnFinished(object sender, EventArgs e)
        {
            // The end of the sub-flow is the only thing here that moves the machine back to the
            // main menu. The target state is named by a string, so that string must match the main
            // menu state's name.
            base.SwitchToState("Draravo.LiMA_NG.MainMenuState");
        }

        public override void Leave ()
        {
            try
            {
                // Without this removal, each later entry would add another handler to the same
                // reused sub-flow. A single finish would then request the switch several times.
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

    /// <summary>
    /// Customer inventory sub-flow start state.
    /// </summary>
    class CustomerInventoryFlowState : SubFlowState
    {
        public new string Name { get { return "Draravo.LiMA_NG.Droid.CustomerInventoryFlowState"; } }

        public CustomerInventoryFlowState (IStateMachine ownerMachine) : base(ownerMachine)
        {
            // Follows the same pattern as the trip delivery state: one sub-flow per state object,
            // with the handler attached on Enter and removed on Leave.
            subflow = new CustomerInventoryMainFlow(owner.context);
        }

        public override void Enter (StateMachineEventArgs arg)
        {
            try
            {
                // Attached before base.Enter, as in the other sub-flow states, so a finish raised
                // during entry is not missed.
                subflow.OnFinished += (Subflow_OnFinished);
                base.Enter (arg);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        void Subflow_OnFinished (object sender, EventArgs e)
        {
            base.SwitchToState("Draravo.LiMA_NG.MainMenuState");
        }

        public override void Leave ()
        {
            try
            {
                // Keeps the reused customer inventory sub-flow at exactly one handler per entry.
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

    /// <summary>
    /// Cross dock sub-flow start state.
    /// </summary>
    class CrossDockFlowState : SubFlowState
    {
        public new string Name { get { return "Draravo.LiMA_NG.Droid.CrossDockFlowState"; } }

        public CrossDockFlowState (IStateMachine ownerMachine) : base(ownerMachine)
        {
            // The cross dock sub-flow is reused across entries, like the others, but its finish is
            // handled differently.
            subflow = new CrossDockFlow(owner.context);
        }

        public override void Enter (StateMachineEventArgs arg)
        {
            try
            {
                subflow.OnFinished += (Subflow_OnFinished);
                base.Enter(arg);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        void Subflow_OnFinished (object sender, EventArgs e)
        {
            // Unlike the other sub-flow states, this handler does not switch state directly. It
            // hands request code 100 with an OK result to the owner machine's event dispatch, so
            // what happens next depends on how the machine processes that event rather than on a
            // fixed state name.
            owner.DispatchEvent(100, ProcessFlowConstants.actionResultCode.OK, null);
        }

        public override void Leave ()
        {
            try
            {
                // Removes the dispatching handler, so a finish after leaving does not send request
                // code 100 again.
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

    /// <summary>
    /// Plant inventory sub-flow start state.
    /// </summary>
    class PlantInventoryFlowState : SubFlowState
    {
        public new string Name { get { return "Draravo.LiMA_NG.Droid.PlantInventoryFlowState"; } }

        public PlantInventoryFlowState (IStateMachine ownerMachine) : base(ownerMachine)
        {
            // Built once here and reused by every Enter, so the subscribe and unsubscribe pairing
            // applies as in the trip delivery state.
            subflow = new PlantInventoryFlow (owner.context);
        }

        public override void Enter (StateMachineEventArgs arg)
        {
            try
            {
                subflow.OnFinished += (Subflow_OnFinished);
                base.Enter (arg);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        void Subflow_OnFinished (object sender, EventArgs e)
        {
            // Plant inventory returns to the main menu when its sub-flow finishes.
            base.SwitchToState("Draravo.LiMA_NG.MainMenuState");
        }

        public override void Leave ()
        {
            try
            {
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

    /// <summary>
    /// Shipment Control flow state.
    /// </summary>
    class ShipmentControlState : SubFlowState
    {
        public new string Name { get { return "Draravo.LiMA_NG.Droid.ShipmentControlState"; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="Draravo.LiMA_NG.Droid.ShipmentControlState"/> class.
        /// </summary>
        /// <param name="ownerMachine">Owner machine.</param>
        public ShipmentControlState (IStateMachine ownerMachine) : base(ownerMachine)
        {
            // The shipment control sub-flow is created with the owner machine's context, which it
            // shares with the other flows built in this file.
            subflow = new ShipmentControlFlow(owner.context);
        }

        public override void Enter (StateMachineEventArgs arg)
        {
            try
            {
                subflow.OnFinished += (Subflow_OnFinished);

                // Call base interface
                base.Enter (arg);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        void Subflow_OnFinished (object sender, EventArgs e)
        {
            base.SwitchToState("Draravo.LiMA_NG.MainMenuState");
        }

        public override void Leave ()
        {
            try
            {
                // Leave only detaches the handler.
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

    /// <summary>
    /// UGC main flow.
    /// </summary>
    class UGCActivityState : SimpleState
    {
        public new string Name { get { return "Draravo.LiMA_NG.Droid.UGCActivityState"; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="Draravo.LiMA_NG.Droid.UGCActivityState"/> class.
        /// </summary>
        /// <param name="ownerMachine">Owner machine.</param>
        public UGCActivityState (IStateMachine ownerMachine) : base(ownerMachine) { }

        /// <summary>
        /// Enter UGC state. Launch UGC activity
        /// </summary>
        /// <param name="arg">Event arguments.</param>
        public override void Enter (StateMachineEventArgs arg)
        {
            // The steps run in this order: base entry, then opening the transaction, then showing
            // the activity. The transaction is therefore already open when the UGC activity is
            // displayed.
            try
            {
                // Call base interface/
                base.Enter (arg);

                // Take correct controller from factory
                ILNGController controller = LNGControllerFactory.Instance.GetController (LNGControllerFactory.Controllers.UGC);

                // Paired with CommitTransaction in Leave. Both calls fetch the controller from the
                // factory by the same UGC key instead of keeping a reference between them.
                controller.BeginTransaction ();

                // Launch main UGC Activity
                LNGUIManager.Instance.DisplayScreen ("Draravo.LiMA_NG.Droid.UGCActivity", (int)ProcessFlowConstants.activityRequestCode.ugcActivity, (int)LNGControllerFactory.Controllers.UGC, arg?.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override bool ProcessEvent (int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // Only the UGC activity's own request code with an OK or Cancel result is handled
            // here. For example, an OK carrying another request code, or any other result code
            // from this activity, falls through to the base handler. OK and Cancel both lead back
            // to the main menu.
            if (requestCode == (int)ProcessFlowConstants.activityRequestCode.ugcActivity && ((resultCode == ProcessFlowConstants.actionResultCode.Cancel) || (resultCode == ProcessFlowConstants.actionResultCode.OK)))
            {
                SwitchToState ("Draravo.LiMA_NG.MainMenuState");
                // Returning true reports the event as consumed, so it does not reach the base
                // handler.
                return true;
            }

            // Any event not matched above goes to the base state's handling, and its result is
            // returned unchanged.
            return base.ProcessEvent (requestCode, resultCode, data);
        }

        /// <summary>
        /// Leave UGC state. Commits the UGC controller transaction.
        /// </summary>
        public override void Leave ()
        {
            try
            {
                // The base leave runs before the commit. Leave does not look at the activity
                // result, so the transaction is committed after both OK and Cancel.
                base.Leave();

                // Take current controller from factory
                ILNGController controller = LNGControllerFactory.Instance.GetController (LNGControllerFactory.Controllers.UGC);

                // Commits on the controller the factory returns now for the UGC key. This is
                // expected to be the one whose transaction Enter began.
                controller.CommitTransaction ();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

    /// <summary>
    /// Multile delivery flow state. This flow initiate multiple delievry logic.
    /// </summary>
    class MultipleDeliveryFlowState : SubFlowState
    {
        public new string Name { get { return "Draravo.LiMA_NG.Droid.MultipleDeliveryFlowState"; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="Draravo.LiMA_NG.Droid.MultipleDeliveryFlowState"/> class.
        /// </summary>
        /// <param name="ownerMachine">Owner machine.</param>
        public MultipleDeliveryFlowState (IStateMachine ownerMachine) : base(ownerMachine)
        {
            // The multiple delivery flow is created once and reused on each entry of this state.
            subflow = new MultipleDeliveryFlow(owner.context);
        }

        public override void Enter (StateMachineEventArgs arg)
        {
            try
            {
                subflow.OnFinished += (Subflow_OnFinished);
                base.Enter (arg);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        void Subflow_OnFinished (object sender, EventArgs e)
        {
            base.SwitchToState("Draravo.LiMA_NG.MainMenuState");
        }

        public override void Leave ()
        {
            try
            {
                // Detaching here keeps a single handler on the reused multiple delivery sub-flow.
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

    /// <summary>
    /// View transaction sub-flow start state. 
    /// </summary>
    class ViewTransactionFlowState : SubFlowState 
    {
        public ViewTransactionFlowState (IStateMachine ownerMachine) : base(ownerMachine)
        {
            // The constructor builds the view transaction sub-flow from the owner context before
            // any Enter call.
            subflow = new ViewTransactionFlow(owner.context);
        }

        public new string Name { get { return "Draravo.LiMA_NG.ViewTransactionFlowState"; } }

        public override void Enter (StateMachineEventArgs arg)
        {
            try
            {
                subflow.OnFinished += Subflow_OnFinished;
                base.Enter (arg);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        void Subflow_OnFinished (object sender, EventArgs e)
        {
            // When the transaction view flow finishes, the machine goes back to the main menu.
            base.SwitchToState("Draravo.LiMA_NG.MainMenuState");
        }

        public override void Leave ()
        {
            try
            {
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

    class PaperlessDeliveryFlowState : SubFlowState
    {
        public new string Name { get { return "Draravo.LiMA_NG.PaperlessDeliveryFlowState"; } }

        public PaperlessDeliveryFlowState (IStateMachine ownerMachine) : base(ownerMachine)
        {
            // The paperless delivery sub-flow is created once per state object.
            subflow = new PaperlessDeliveryFlow(owner.context);
        }

        public override void Enter (StateMachineEventArgs arg)
        {
            try
            {
                subflow.OnFinished += Subflow_OnFinished;
                base.Enter(arg);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error (ex, "Exception");
            }
        }

        private void Subflow_OnFinished (object sender, EventArgs e)
        {
            base.SwitchToState ("Draravo.LiMA_NG.MainMenuState");

        }
        public override void Leave ()
        {
            try
            {
                // The handler is detached first, and this state then also runs the base Leave.
                subflow.OnFinished -= Subflow_OnFinished;
                base.Leave ();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error (ex, "Exception");
            }
        }
    }

    class MobileSignatuePadFlowState : SubFlowState
    {
        public MobileSignatuePadFlowState (IStateMachine ownerMachine) : base(
			ownerMachine)
        {
            // The signature pad sub-flow is built from the owner context and reused across
            // entries.
            subflow = new Draravo.LiMA_NG.Flows.SignaturePadSubFlow (owner.context);
        }

        public new string Name { get { return "Draravo.LiMA_NG.Droid.MobileSignatuePadFlowState"; } }

        public override void Enter (StateMachineEventArgs evt)
        {
            // Here base.Enter runs before the handler is attached, so an OnFinished raised while
            // base.Enter is running would not reach this handler. This order differs from the
            // other sub-flow states.
            base.Enter (evt);
            subflow.OnFinished += Subflow_OnFinished;
        }

        void Subflow_OnFinished (object sender, EventArgs e)
        {
            base.SwitchToState("Draravo.LiMA_NG.MainMenuState");
        }

        public override void Leave ()
        {
            try
            {
                // Removal keeps the handler count at one for each entry of the signature pad
                // state.
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error (ex, "Exception");
            }
        }
    }

    class StreetFillingFlowState : SubFlowState
    {
        public new string Name { get { return "Draravo.LiMA_NG.Droid.StreetFillingFlowState"; } }

        public StreetFillingFlowState (IStateMachine ownerMachine) : base(ownerMachine)
        {
            // The street filling flow is reused across entries, so the handler pairing in Enter
            // and Leave applies.
            subflow = new StreetFillingFlow(owner.context);
        }

        public override void Enter (StateMachineEventArgs arg)
        {
            try
            {
                subflow.OnFinished += Subflow_OnFinished;
                base.Enter (arg);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void Leave ()
        {
            try
            {
                subflow.OnFinished -= Subflow_OnFinished;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Declared after Leave, but it behaves like the other handlers: a finish returns the
        /// machine to the main menu.
        /// </summary>
        void Subflow_OnFinished (object sender, EventArgs e)
        {
            base.SwitchToState ("Draravo.LiMA_NG.MainMenuState");
        }
    }

    /// <summary>
    /// Cryo batch flow state. Launches the cryo batch activity.
    /// </summary>
    class CryoBatchFlowState : SimpleState
    {
        /// <summary>
        /// State name.
        /// </summary>
        /// <value>The name.</value>
        public new string Name { get { return "Draravo.LiMA_NG.Droid.CryoBatchFlowState"; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="Draravo.LiMA_NG.Droid.CryoBatchFlowState"/> class.
        /// </summary>
        /// <param name="ownerMachine">Owner machine.</param>
        public CryoBatchFlowState (IStateMachine ownerMachine) : base(ownerMachine) { }

        /// <summary>
        /// Enter cryo batch state. Launch cryo batch activity
        /// </summary>
        /// <param name="arg">Event arguments.</param>
        public override void Enter (StateMachineEventArgs arg)
        {
            // The steps follow the UGC order: base entry, then opening the cryo batch transaction,
            // then showing the activity.
            try
            {
                // Call base interface
                base.Enter (arg);

                // Take correct controller from factory
                ILNGController controller = LNGControllerFactory.Instance.GetController (LNGControllerFactory.Controllers.CryoBatch);

                // Paired with CommitTransaction in Leave, with both calls looking up the
                // controller by the CryoBatch key.
                controller.BeginTransaction ();

                // Launch cryo batch Activity
                LNGUIManager.Instance.DisplayScreen ("Draravo.LiMA_NG.Droid.CryoBatchActivity", (int)ProcessFlowConstants.activityRequestCode.CryoBatchActivity, (int)LNGControllerFactory.Controllers.CryoBatch, arg?.args);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Process incoming event
        /// </summary>
        /// <param name="requestCode">Request code.</param>
        /// <param name="resultCode">Result code.</param>
        /// <param name="data">Data.</param>
        public override bool ProcessEvent (int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            // Handles only the cryo batch activity's request code with an OK or Cancel result.
            // Anything else, such as an OK for another request code, falls through to the base
            // handler.
            if (requestCode == (int)ProcessFlowConstants.activityRequestCode.CryoBatchActivity && ((resultCode == ProcessFlowConstants.actionResultCode.Cancel) || (resultCode == ProcessFlowConstants.actionResultCode.OK)))
            {
                SwitchToState ("Draravo.LiMA_NG.MainMenuState");
                return true;
            }

            return base.ProcessEvent (requestCode, resultCode, data);
        }

        /// <summary>
        /// Leave cryo batch state. Commits the cryo batch controller transaction.
        /// </summary>
        public override void Leave ()
        {
            try
            {
                // The base leave runs first, and the transaction is then committed whether the
                // activity ended with OK or Cancel.
                base.Leave();

                // Take current controller from factory
                ILNGController controller = LNGControllerFactory.Instance.GetController (LNGControllerFactory.Controllers.CryoBatch);

                controller.CommitTransaction ();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }
}
