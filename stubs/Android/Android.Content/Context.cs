// Stand-in for the Android host (Mono.Android): the base of activities, services and the application.
namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
    }
}
