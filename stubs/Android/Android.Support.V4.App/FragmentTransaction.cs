// Stand-in for Android Support Library v4 (Android-only library): a set of support fragment changes, made on commit.
using System.Collections.Generic;
using Android.App;

namespace Android.Support.V4.App
{
    public partial class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<FragmentStore.Operation> operations = new List<FragmentStore.Operation>();

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        internal FragmentTransaction Add(Fragment fragment, string tag) { operations.Add(new FragmentStore.Operation(FragmentStore.OperationKind.Add, fragment, 0, tag)); return this; }
        internal FragmentTransaction Remove(Fragment fragment) { operations.Add(new FragmentStore.Operation(FragmentStore.OperationKind.Remove, fragment, 0, null)); return this; }
        /// <summary>
        /// Applies the changes at once and returns 0, unlike Android, which schedules the commit.
        /// </summary>
        internal int Commit() { manager.Store.Commit(operations, false); return 0; }
    }
}
