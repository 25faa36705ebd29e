using System;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// A state that runs a whole child flow: entering it starts the child (or resumes it, if it
    /// was paused), and while the child runs, the events of this state go to the child. When the
    /// child stops, its OnFinished lets the owner take the work on again.
    /// </summary>
    public class SubFlowState : SimpleState
    {
        /// <summary>
        /// The child flow; a derived state builds it with its owner's context.
        /// </summary>
        protected IStateMachine subflow;

        private bool subflowRunning;

        /// <summary>
        /// Set while an event is being handed to the child, so that the same event coming back up
        /// from the child is not handed down again.
        /// </summary>
        private bool forwardingToSubflow;

        public SubFlowState(IStateMachine ownerMachine) : base(ownerMachine)
        {
        }

        /// <summary>
        /// Starts the child with this state's owner as its owner, or continues it with the
        /// arguments when it was paused.
        /// </summary>
        public override void Enter(StateMachineEventArgs arg)
        {
            base.Enter(arg);

            subflow.OnFinished -= Subflow_Finished;
            subflow.OnFinished += Subflow_Finished;
            subflowRunning = true;

            if (subflow.Paused)
            {
                subflow.Continue(arg);
            }
            else
            {
                subflow.Start(owner, arg);
            }
        }

        /// <summary>
        /// Hands the event to the running child; the child passes what it does not handle up to
        /// the owner itself.
        /// </summary>
        public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (subflowRunning && !forwardingToSubflow && !subflow.Paused)
            {
                forwardingToSubflow = true;
                try
                {
                    return subflow.DispatchEvent(requestCode, resultCode, data);
                }
                finally
                {
                    forwardingToSubflow = false;
                }
            }
            return base.ProcessEvent(requestCode, resultCode, data);
        }

        private void Subflow_Finished(object sender, EventArgs e)
        {
            subflowRunning = false;
            subflow.OnFinished -= Subflow_Finished;
        }
    }
}
