// Stand-in for Google Play services tasks (Android-only library): is told when a task completes.
namespace Android.Gms.Tasks
{
    public partial interface IOnCompleteListener : Android.Runtime.IJavaObject
    {
        void OnComplete(Task task);
    }
}
