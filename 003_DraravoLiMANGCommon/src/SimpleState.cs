using System;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Base of a workflow step. It belongs to one machine, its owner, and reaches the machine's
    /// switching, stopping and event relaying through it.
    /// </summary>
    public class SimpleState : IState
    {
        /// <summary>
        /// The machine this state was added to.
        /// </summary>
        protected IStateMachine owner;

        private object stateContext;

        public SimpleState(IStateMachine ownerMachine)
        {
            owner = ownerMachine;
        }

        /// <summary>
        /// The key the owner finds this state by: the full type name, unless a state overrides it.
        /// A Name hidden with "new" is not seen by the machine.
        /// </summary>
        public virtual string Name
        {
            get { return GetType().FullName; }
        }

        public virtual void Enter(StateMachineEventArgs arg)
        {
            NGLog.Logger().Debug("Enter {State}", Name);
        }

        public virtual void Leave()
        {
            NGLog.Logger().Debug("Leave {State}", Name);
        }

        /// <summary>
        /// A plain state handles nothing: false lets the machine pass the event to its owner.
        /// </summary>
        public virtual bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            return false;
        }

        public virtual object GetContext()
        {
            return stateContext;
        }

        public virtual void SetContext(object c)
        {
            stateContext = c;
        }

        /// <summary>
        /// Orders states by name.
        /// </summary>
        public int CompareTo(object obj)
        {
            return string.CompareOrdinal(Name, (obj as IState)?.Name);
        }

        /// <summary>
        /// Asks the owner to move to the named state.
        /// </summary>
        public void SwitchToState(string nextStateName, StateMachineEventArgs args = null)
        {
            owner.SwitchToState(nextStateName, args);
        }

        /// <summary>
        /// Ends the owner's flow: completed, or cancelled (rolled back) when cancel is true.
        /// </summary>
        public void FinishFlow(bool cancel)
        {
            owner.Stop(cancel);
        }

        /// <summary>
        /// Sends an event this state raises itself up the owner's chain.
        /// </summary>
        public bool PassEventToOwnerSequence(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            return owner.PassEventToOwnerSequence(requestCode, resultCode, data);
        }
    }
}
