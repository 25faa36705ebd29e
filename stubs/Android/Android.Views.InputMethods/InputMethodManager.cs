// Stand-in for the Android host (Mono.Android): shows and hides the soft keyboard.
namespace Android.Views.InputMethods
{
    public sealed partial class InputMethodManager : Java.Lang.Object
    {
    }
}
