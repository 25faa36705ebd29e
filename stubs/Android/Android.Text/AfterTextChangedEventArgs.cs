// Stand-in for the Android host (Mono.Android): the arguments of an AfterTextChanged event.
using System;

namespace Android.Text
{
    public partial class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }
}
