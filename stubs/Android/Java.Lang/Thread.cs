// Stand-in for the Android host (Mono.Android): java.lang.Thread.
namespace Java.Lang
{
    public partial class Thread : Object, IRunnable
    {
        public virtual void Start() { }
        public virtual void Run() { }
    }
}
