using System;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// A work process state of a <see cref="IStateMachine"/> which performs a specific step in an application work process program flow.
    /// </summary>
    /// <remarks>
    /// Typically, a state will control an Android.App.Activity (e.g. the user interface for a certain step), so this state will have an internal context, similar to the one from a STA COM object. All context data should be initialized and/or cached when a state is entered (<see cref="Enter"/>), so preloading might be possible.
    /// </remarks>
    public interface IState : IEventSink, IComparable
    {
        /// <summary>
        /// Context data should be loaded here, because an Android activity may be recreated and a
        /// state can be re-entered more than once.
        /// </summary>
        void Enter(StateMachineEventArgs arg);
        void Leave();
        object GetContext();
        void SetContext(object c);
        /// <summary>
        /// Name is the key used by IStateMachine.SwitchToState to find the state.
        /// </summary>
        string Name { get; } // May be user/device-unique or not, depending on its usage/scope
    }
}
