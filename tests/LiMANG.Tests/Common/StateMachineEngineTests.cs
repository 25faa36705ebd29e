/*
 * Uses small recording states to check how StateMachineEngine switches states and routes events.
 * Each RecordingState writes "enter X" or "leave X" into a shared log with its concrete type name,
 * and an optional handler answers events before the base class does. ChildFlowState puts a child
 * engine into the protected subflow field, so a parent state can host a whole child flow.
 * OwnerFlow and RestartCountingFlow override DispatchEvent and Start to record how the engine
 * calls them. The tests compare the log with the expected order of enters and leaves.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Common;
using Xunit;

namespace LiMANG.Tests.Common
{
    // The rules every flow of the app rests on: states are switched by name with Leave before
    // Enter, a sub-flow hands the work back to its parent when it finishes, and an event a state
    // does not handle travels up to the owner.
    public class StateMachineEngineTests
    {
        private const ProcessFlowConstants.actionResultCode Ok = ProcessFlowConstants.actionResultCode.OK;
        private const ProcessFlowConstants.actionResultCode Cancel = ProcessFlowConstants.actionResultCode.CANCEL;

        /// <summary>
        /// The log is shared by the states of one test, so the order of entries across states is
        /// the order the engine called them.
        /// </summary>
        private class RecordingState : SimpleState
        {
            private readonly List<string> log;
            private readonly Func<RecordingState, int, bool> handler;

            public RecordingState(IStateMachine owner, List<string> log, Func<RecordingState, int, bool> handler = null) : base(owner)
            {
                this.log = log;
                this.handler = handler;
            }

            public StateMachineEventArgs LastArgs { get; private set; }

            public override void Enter(StateMachineEventArgs arg)
            {
                // base.Enter runs before the arguments are kept and the entry is logged.
                base.Enter(arg);
                LastArgs = arg;
                log.Add("enter " + GetType().Name);
            }

            public override void Leave()
            {
                base.Leave();
                log.Add("leave " + GetType().Name);
            }

            public override bool ProcessEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
            {
                // The handler gets the first chance; base.ProcessEvent runs only when there is no
                // handler or the handler returns false.
                return (handler != null && handler(this, requestCode)) || base.ProcessEvent(requestCode, resultCode, data);
            }
        }

        /// <summary>
        /// FirstState differs from RecordingState only by its type name, which is the key it is
        /// registered and logged under.
        /// </summary>
        private class FirstState : RecordingState
        {
            public FirstState(IStateMachine o, List<string> l, Func<RecordingState, int, bool> h = null) : base(o, l, h) { }
        }

        private class SecondState : RecordingState
        {
            // A Name hidden with "new", as most of the app's states do: the machine still finds the
            // state by its full type name.
            public new string Name { get { return "not the key"; } }
            public SecondState(IStateMachine o, List<string> l, Func<RecordingState, int, bool> h = null) : base(o, l, h) { }
        }

        private class ShortNamedState : RecordingState
        {
            /// <summary>
            /// This state overrides Name, so it is switched to by the short string
            /// "ShortNamedState" and not by its full type name.
            /// </summary>
            public override string Name { get { return "ShortNamedState"; } }
            public ShortNamedState(IStateMachine o, List<string> l) : base(o, l) { }
        }

        /// <summary>
        /// The child engine is stored in subflow before the state is added to its parent.
        /// </summary>
        private class ChildFlowState : SubFlowState
        {
            public ChildFlowState(IStateMachine owner, StateMachineEngine child) : base(owner)
            {
                subflow = child;
            }

            public IStateMachine Child { get { return subflow; } }
        }

        [Fact]
        public void SwitchingByNameLeavesTheCurrentStateBeforeEnteringTheNext()
        {
            var log = new List<string>();
            var flow = new StateMachineEngine(null);
            var first = new FirstState(flow, log);
            flow.AddState(first);
            flow.AddState(new SecondState(flow, log));
            flow.AddState(new ShortNamedState(flow, log));
            flow.Start();

            // The trace: enter FirstState; leave it and enter SecondState with "IsReturn" set;
            // leave that and enter ShortNamedState; then go back to the previous state.
            flow.SwitchToState(typeof(FirstState).FullName);
            flow.SwitchToState(typeof(SecondState).FullName, new StateMachineEventArgs("IsReturn", true));
            flow.SwitchToState("ShortNamedState");
            // PreviousState is SecondState here. Its Name is called through a base type, so the
            // "not the key" property hidden with new is not used and the name works as a key.
            flow.SwitchToState(flow.PreviousState.Name);

            Assert.Equal(new[] { "enter FirstState", "leave FirstState", "enter SecondState", "leave SecondState",
                                 "enter ShortNamedState", "leave ShortNamedState", "enter SecondState" }, log);
            Assert.Equal("ShortNamedState", flow.PreviousState.Name);
            // An unregistered name raises KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => flow.SwitchToState("Draravo.LiMA_NG.NoSuchState"));
        }

        [Fact]
        public void SubFlowGetsTheEventsWhileItRunsAndHandsBackToItsParentWhenFinished()
        {
            var log = new List<string>();
            var parent = new StateMachineEngine("activity");
            // The child is built with the parent's context, and the last assert checks it still
            // holds "activity".
            var child = new StateMachineEngine(parent.context);
            // The child's only state ends the child flow on request code 5.
            child.AddState(new FirstState(child, log, (state, requestCode) =>
            {
                if (requestCode != 5) return false;
                // FinishFlow ends the child flow, which raises OnFinished; the handler wired to
                // OnFinished switches the parent to SecondState.
                state.FinishFlow(false);
                return true;
            }));
            var host = new ChildFlowState(parent, child);
            parent.AddState(host);
            parent.AddState(new SecondState(parent, log));
            child.OnFinished += (s, e) => parent.SwitchToState(typeof(SecondState).FullName);
            parent.Start();
            // The parent enters the host state first, and the child is then switched to
            // FirstState. ChildFlowState is no RecordingState, so it adds nothing to the log.
            parent.SwitchToState(typeof(ChildFlowState).FullName);
            child.SwitchToState(typeof(FirstState).FullName);

            // The event is given to the parent but reaches the child's FirstState, which finishes
            // the child. The log then shows the child's state left before the parent's SecondState
            // is entered.
            Assert.True(parent.DispatchEvent(5, Ok, null));

            Assert.Equal(new[] { "enter FirstState", "leave FirstState", "enter SecondState" }, log);
            Assert.Same(host, parent.PreviousState);
            Assert.Equal("activity", child.context);
        }

        [Fact]
        public void AnEventNoChildStateHandlesGoesUpToTheOwner()
        {
            var log = new List<string>();
            // -1 marks that the owner was never called.
            int ownerSaw = -1;
            var parent = new StateMachineEngine(null);
            var child = new StateMachineEngine(null);
            child.AddState(new FirstState(child, log));
            // The parent's own state is the host of the child; the parent answers code 7 itself.
            parent.AddState(new ChildFlowState(parent, child));
            var grandParent = new OwnerFlow(code => { ownerSaw = code; return code == 7; });
            // grandParent becomes the parent's owner, the place where events that nothing handles
            // end up.
            parent.Start(grandParent, null);
            parent.SwitchToState(typeof(ChildFlowState).FullName);
            child.SwitchToState(typeof(FirstState).FullName);

            // The child's FirstState has no handler, so code 7 passes through the host to the
            // owner, which answers true.
            Assert.True(parent.DispatchEvent(7, Cancel, null));
            Assert.Equal(7, ownerSaw);
            // The owner's handler refuses code 8. The OwnerFlow base then has no states to handle
            // it, so the dispatch returns false.
            Assert.False(parent.DispatchEvent(8, Cancel, null));
        }

        [Fact]
        public void APausedSubFlowIsContinuedInsteadOfRestarted()
        {
            var log = new List<string>();
            var parent = new StateMachineEngine(null);
            var child = new RestartCountingFlow();
            child.AddState(new FirstState(child, log));
            var host = new ChildFlowState(parent, child);
            parent.AddState(host);
            parent.AddState(new SecondState(parent, log));
            parent.Start();
            parent.SwitchToState(typeof(ChildFlowState).FullName);

            // The paused child is left and re-entered by switching the parent away to SecondState
            // and back with new arguments.
            child.Pause();
            parent.SwitchToState(typeof(SecondState).FullName);
            parent.SwitchToState(typeof(ChildFlowState).FullName, new StateMachineEventArgs("IsPaperLessDelivery", true));

            // A single Start means the child was continued and not started again. FirstState is
            // still entered a second time, without a leave between the two enters.
            Assert.Equal(1, child.Starts);
            Assert.False(child.Paused);
            Assert.Equal(new[] { "enter FirstState", "enter SecondState", "leave SecondState", "enter FirstState" }, log);
        }

        private class OwnerFlow : StateMachineEngine
        {
            private readonly Func<int, bool> handler;

            public OwnerFlow(Func<int, bool> handler) : base(null)
            {
                this.handler = handler;
            }

            public override bool DispatchEvent(int requestCode, ProcessFlowConstants.actionResultCode resultCode, object data)
            {
                // The handler gets the first chance; the normal dispatch runs only when the
                // handler returns false.
                return handler(requestCode) || base.DispatchEvent(requestCode, resultCode, data);
            }
        }

        private class RestartCountingFlow : StateMachineEngine
        {
            public RestartCountingFlow() : base(null) { }

            public int Starts { get; private set; }

            /// <summary>
            /// Each Start is counted and switches straight to FirstState with the given arguments;
            /// that first switch is the first "enter FirstState" in the log.
            /// </summary>
            public override void Start(IStateMachine owner, StateMachineEventArgs args)
            {
                base.Start(owner, args);
                Starts++;
                SwitchToState(typeof(FirstState).FullName, args);
            }
        }
    }
}
