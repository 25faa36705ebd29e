// Stand-in for the Android host (Mono.Android): turns key presses into text.
namespace Android.Text.Method
{
    public partial interface IKeyListener : Android.Runtime.IJavaObject
    {
    }
}
