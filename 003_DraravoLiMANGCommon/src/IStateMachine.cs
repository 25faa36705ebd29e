using System;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Contract for a nested workflow: a parent starts a child, the child stops itself when its
    /// states are done, and events a state does not handle travel up the owner chain.
    /// </summary>
    public interface IStateMachine
    {
        object context
        {
            get;
        }
        bool Paused
        {
            get;
        }
        IState PreviousState
        {
            get;
        }
        /// <summary>
        /// Raised when the machine stops, whether it completed or was cancelled, so the parent can
        /// continue its own flow.
        /// </summary>
        event EventHandler OnFinished;

        /// <summary>
        /// This is called by a parent IStateMachine to instantiate itself, and to pass all context data to this (child)state machine.
        /// </summary>
        /// <param name="owner">A parent IStateMachine which acts as the context binding for this (child) IStateMachine, and which passes on all its context data as the 'owner'</param>
        /// <param name="args">A parent IStateMachine can pass on process-relevant data to this child IStateMachine. Device-relevant/Platform-specific channels in Android are e.g. 'parent', 'request' and 'data', and they are having their own meanings.</param>
        void Start(IStateMachine owner, StateMachineEventArgs args);

        /// <summary>
        /// This method shall never be called by the owner itself, but by this IStateMachine when all its states are done.
        /// </summary>
        /// <param name="cancel">Signalizes, if the IStateMachine was cancelled/rolled back or completed in a regular fashion</param>
        void Stop(bool cancel);

        /// <summary>
        /// Pause() and Continue() implement a work process queue for this IStateMachine
        /// </summary>
        void Pause();

        /// <summary>
        /// Resumes a machine after Pause with fresh arguments, and takes the next queued step of
        /// work.
        /// </summary>
        void Continue(StateMachineEventArgs args);

        /// <summary>
        /// This methods receives a message from a state, which shall be sent to the owner's IStateMachine instance.
        /// </summary>
        /// <param name="requestCode">Request code of the device event that originated this method call. This usually contains the 'requestCode' to identify the Android.App.Activity class</param>
        /// <param name="resultCode">Result code of the device event that originated this method call. This usually contains the 'resultCode' to signalize the success state of a certain Android.App.Activity</param>
        /// <param name="data">Optional additional bundle of device-relevant context data</param>
        bool DispatchEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data);

        /// <summary>
        /// Moves to the state with the given name, which should end the current state through Leave
        /// and start the new one through Enter with the given arguments.
        /// </summary>
        void SwitchToState(string nextStateName, StateMachineEventArgs args);

        /// <summary>
        /// This methods relays a message from a state up the owner and 'parent' chain of this IStateMachine. If any parent accepts the event (e.g. <see cref="IEventSink.ProcessEvent"/>), the return value will be true.
        /// </summary>
        /// <param name="requestCode">Request code of the device event that originated this method call. This usually contains the 'requestCode' to identify the Android.App.Activity class</param>
        /// <param name="resultCode">Result code of the device event that originated this method call. This usually contains the 'resultCode' to signalize the success state of a certain Android.App.Activity</param>
        /// <param name="data">Optional additional bundle of device-relevant context data</param>
        /// <returns>A value of true signalizes that the event has been absorbed/handled by a state among any parent IStateMachine. Otherwise, the event shall be ignored/considered invalid.</returns>
        bool PassEventToOwnerSequence(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data);
    }
}
