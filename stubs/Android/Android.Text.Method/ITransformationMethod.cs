// Stand-in for the Android host (Mono.Android): how a text view shows its text.
namespace Android.Text.Method
{
    public partial interface ITransformationMethod : Android.Runtime.IJavaObject
    {
    }
}
