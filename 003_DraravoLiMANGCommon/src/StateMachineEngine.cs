using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Base of every workflow: holds the states added to it, keeps one of them current, moves
    /// between them by name and hands device events to the current state, then up the owner chain.
    /// </summary>
    /// <remarks>
    /// A state is found by its <see cref="IState.Name"/> or by its full type name; for a
    /// <see cref="SimpleState"/> that does not override Name the two are the same. While the
    /// machine is paused, switches are queued and taken by <see cref="Continue"/>.
    /// </remarks>
    public class StateMachineEngine : IStateMachine
    {
        private readonly Dictionary<string, IState> states = new Dictionary<string, IState>();

        private readonly Queue<KeyValuePair<string, StateMachineEventArgs>> queuedSwitches = new Queue<KeyValuePair<string, StateMachineEventArgs>>();

        private IStateMachine owner;

        private IState currentState;

        public StateMachineEngine(object context)
        {
            this.context = context;
        }

        #region IStateMachine

        /// <summary>
        /// Context object given at construction (on Android, the activity that hosts the flow);
        /// child flows are built with their owner's context.
        /// </summary>
        public object context
        {
            get;
            private set;
        }

        public bool Paused
        {
            get;
            private set;
        }

        /// <summary>
        /// The state that was current before the last switch; null until the first switch away
        /// from a state.
        /// </summary>
        public IState PreviousState
        {
            get;
            private set;
        }

        public event EventHandler OnFinished;

        /// <summary>
        /// Starts a machine that has no owner, such as the application's main flow.
        /// </summary>
        public void Start()
        {
            Start(null, null);
        }

        /// <summary>
        /// Binds the machine to its owner and makes it ready for work. The first state is chosen by
        /// the derived flow, which switches to it after this call.
        /// </summary>
        public virtual void Start(IStateMachine owner, StateMachineEventArgs args)
        {
            this.owner = owner;
            Paused = false;
            queuedSwitches.Clear();
            NGLog.Logger().Debug("{Machine} started", GetType().FullName);
        }

        /// <summary>
        /// Leaves the current state and tells the subscribers of OnFinished, whether the work was
        /// completed or cancelled.
        /// </summary>
        public virtual void Stop(bool cancel)
        {
            IState lastState = currentState;
            currentState = null;
            if (lastState != null)
            {
                lastState.Leave();
                PreviousState = lastState;
            }
            Paused = false;
            queuedSwitches.Clear();
            NGLog.Logger().Debug("{Machine} stopped (cancel = {Cancel})", GetType().FullName, cancel);

            OnFinished?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Pause()
        {
            Paused = true;
        }

        /// <summary>
        /// Takes the switches queued while paused, in order; one queued without arguments gets the
        /// fresh ones. With nothing queued the current state is entered again with the fresh
        /// arguments, so it shows its screen once more.
        /// </summary>
        public virtual void Continue(StateMachineEventArgs args)
        {
            Paused = false;
            if (queuedSwitches.Count == 0)
            {
                currentState?.Enter(args);
                return;
            }
            while (queuedSwitches.Count > 0 && !Paused)
            {
                var next = queuedSwitches.Dequeue();
                SwitchToState(next.Key, next.Value ?? args);
            }
        }

        /// <summary>
        /// Gives the event to the current state; an event it does not handle goes up the owner
        /// chain. A paused machine hands every event to its owner.
        /// </summary>
        public virtual bool DispatchEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (!Paused && currentState != null && currentState.ProcessEvent(requestCode, resultCode, data))
            {
                return true;
            }
            return PassEventToOwnerSequence(requestCode, resultCode, data);
        }

        /// <summary>
        /// An activity result as Android reports it: its result code is read as the workflow's
        /// action result code of the same value.
        /// </summary>
        public bool DispatchEvent(int requestCode, Android.App.Result resultCode, object data)
        {
            return DispatchEvent(requestCode, (ProcessFlowConstants.actionResultCode)(int)resultCode, data);
        }

        /// <summary>
        /// Leaves the current state and enters the named one. A machine with no state of that name
        /// throws <see cref="KeyNotFoundException"/> and stays where it is.
        /// </summary>
        public virtual void SwitchToState(string nextStateName, StateMachineEventArgs args = null)
        {
            if (Paused)
            {
                queuedSwitches.Enqueue(new KeyValuePair<string, StateMachineEventArgs>(nextStateName, args));
                return;
            }

            IState nextState;
            if (nextStateName == null || !states.TryGetValue(nextStateName, out nextState))
            {
                throw new KeyNotFoundException("No state \"" + nextStateName + "\" in " + GetType().FullName);
            }

            NGLog.Logger().Debug("{Machine}: {From} -> {To}", GetType().FullName, currentState?.Name, nextState.Name);
            if (currentState != null)
            {
                currentState.Leave();
                PreviousState = currentState;
            }
            currentState = nextState;
            nextState.Enter(args);
        }

        /// <summary>
        /// Hands the event to the owner, which gives it to its current state and then to its own
        /// owner. Without an owner nobody takes the event.
        /// </summary>
        public virtual bool PassEventToOwnerSequence(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
        {
            if (owner == null)
            {
                return false;
            }
            return owner.DispatchEvent(requestCode, resultCode, data);
        }

        #endregion

        /// <summary>
        /// Registers a state under its Name and under its full type name; the first state added
        /// under a key keeps it.
        /// </summary>
        public void AddState(IState state)
        {
            if (state.Name != null && !states.ContainsKey(state.Name))
            {
                states.Add(state.Name, state);
            }
            string typeName = state.GetType().FullName;
            if (!states.ContainsKey(typeName))
            {
                states.Add(typeName, state);
            }
        }
    }
}
