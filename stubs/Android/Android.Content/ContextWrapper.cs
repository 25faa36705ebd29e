// Stand-in for the Android host (Mono.Android): Android.Content.ContextWrapper.
namespace Android.Content
{
    public partial class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context context) { BaseContext = context; }

        public Context BaseContext { get; private set; }

        /// <summary>
        /// This replaces any base here, while Android throws when a base is already set.
        /// </summary>
        protected virtual void AttachBaseContext(Context @base) { BaseContext = @base; }

        internal void AttachBase(Context @base) { AttachBaseContext(@base); }
    }
}
