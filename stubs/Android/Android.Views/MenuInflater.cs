// Stand-in for the Android host (Mono.Android): builds menus from menu resources.
namespace Android.Views
{
    public partial class MenuInflater : Java.Lang.Object
    {
        public virtual void Inflate(int menuRes, IMenu menu) { }
    }
}
