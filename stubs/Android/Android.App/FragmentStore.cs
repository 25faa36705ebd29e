// Stand-in for the Android host (Mono.Android): the fragments of one activity and the back stack of
// their transactions, shared by the platform's and the support library's fragment managers.
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Android.App
{
    /// <summary>A fragment as the host runs it (Android.App.Fragment and the support library's).</summary>
    internal partial interface IHostedFragment
    {
        string HostedTag { get; }
        int HostedContainerId { get; }
        void PerformAdd(Activity activity, ViewGroup container, int containerId, string tag);
        void PerformRemove();
    }

    internal sealed partial class FragmentStore
    {
        private readonly List<IHostedFragment> added = new List<IHostedFragment>();
        private readonly List<List<Operation>> backStack = new List<List<Operation>>();

        public FragmentStore(Activity activity)
        {
            Activity = activity;
        }

        public Activity Activity { get; }

        public IHostedFragment FindByTag(string tag) { return added.LastOrDefault(f => f.HostedTag == tag); }

        /// <summary>Runs the operations on the UI thread, as Android commits after the current work.</summary>
        public void Commit(List<Operation> operations, bool addToBackStack)
        {
            ActivityThread.Post(() => Execute(operations, addToBackStack));
        }

        public void Execute(List<Operation> operations, bool addToBackStack)
        {
            var done = new List<Operation>();
            foreach (var operation in operations)
            {
                if (operation.Kind == OperationKind.Replace)
                {
                    foreach (var old in added.Where(f => f.HostedContainerId == operation.ContainerId).ToList())
                    {
                        done.Add(Do(new Operation(OperationKind.Remove, old, old.HostedContainerId, old.HostedTag)));
                    }

                    done.Add(Do(new Operation(OperationKind.Add, operation.Fragment, operation.ContainerId, operation.Tag)));
                }
                else
                {
                    done.Add(Do(operation));
                }
            }

            if (addToBackStack)
            {
                backStack.Add(done);
            }
        }

        /// <summary>Adds the fragment now, its view into the container (a view pager's page).</summary>
        public void AddTo(IHostedFragment fragment, ViewGroup container)
        {
            if (added.Contains(fragment))
            {
                added.Remove(fragment);
                fragment.PerformRemove();
            }

            added.Add(fragment);
            fragment.PerformAdd(Activity, container, container.Id, null);
        }

        /// <summary>Undoes the last transaction put on the back stack; false if there is none.</summary>
        public bool PopBackStack()
        {
            if (backStack.Count == 0)
            {
                return false;
            }

            var last = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            foreach (var operation in Enumerable.Reverse(last))
            {
                // A Remove made by FragmentTransaction.Remove carries container 0, so undoing it
                // adds the fragment with no container view, where Android puts it back into the
                // container it was in.
                Do(new Operation(operation.Kind == OperationKind.Add ? OperationKind.Remove : OperationKind.Add, operation.Fragment, operation.ContainerId, operation.Tag));
            }

            return true;
        }

        private Operation Do(Operation operation)
        {
            if (operation.Kind == OperationKind.Add)
            {
                var container = operation.ContainerId != 0 ? Activity.FindViewById(operation.ContainerId) as ViewGroup : null;
                // A fragment that is already added goes into the list a second time here; Android
                // throws IllegalStateException for it.
                added.Add(operation.Fragment);
                operation.Fragment.PerformAdd(Activity, container, operation.ContainerId, operation.Tag);
            }
            else if (added.Remove(operation.Fragment))
            {
                operation.Fragment.PerformRemove();
            }

            return operation;
        }

        internal enum OperationKind
        {
            Add,
            Remove,
            Replace,
        }

        internal sealed partial class Operation
        {
            public Operation(OperationKind kind, IHostedFragment fragment, int containerId, string tag)
            {
                Kind = kind;
                Fragment = fragment;
                ContainerId = containerId;
                Tag = tag;
            }

            public OperationKind Kind { get; }
            public IHostedFragment Fragment { get; }
            public int ContainerId { get; }
            public string Tag { get; }
        }
    }
}
