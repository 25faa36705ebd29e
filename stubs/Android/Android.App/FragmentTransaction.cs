// Stand-in for the Android host (Mono.Android): a set of fragment changes, made on commit.
using System.Collections.Generic;

namespace Android.App
{
    public partial class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<FragmentStore.Operation> operations = new List<FragmentStore.Operation>();
        private bool addToBackStack;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        private FragmentTransaction Put(FragmentStore.OperationKind kind, Fragment fragment, int containerId, string tag)
        {
            operations.Add(new FragmentStore.Operation(kind, fragment, containerId, tag));
            return this;
        }

        public virtual FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { return Put(FragmentStore.OperationKind.Add, fragment, containerViewId, tag); }
        public virtual FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { return Put(FragmentStore.OperationKind.Replace, fragment, containerViewId, tag); }
        public virtual FragmentTransaction Remove(Fragment fragment) { return Put(FragmentStore.OperationKind.Remove, fragment, 0, null); }
        public virtual FragmentTransaction AddToBackStack(string name) { addToBackStack = true; return this; }
        /// <summary>
        /// The animations are ignored here; Android plays them on the changes.
        /// </summary>
        public virtual FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) { return this; }
        /// <summary>
        /// Always 0 here; Android returns the back stack entry's id, or a negative number when
        /// AddToBackStack was not called.
        /// </summary>
        public virtual int Commit() { manager.Store.Commit(operations, addToBackStack); return 0; }

        public virtual FragmentTransaction Add(int containerViewId, Fragment fragment) { return Add(containerViewId, fragment, null); }
        public virtual FragmentTransaction Add(Fragment fragment, string tag) { return Add(0, fragment, tag); }
        public virtual FragmentTransaction Replace(int containerViewId, Fragment fragment) { return Replace(containerViewId, fragment, null); }
    }
}
