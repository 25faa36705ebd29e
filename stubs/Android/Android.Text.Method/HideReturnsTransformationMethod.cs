// Stand-in for the Android host (Mono.Android): shows typed text as it is.
namespace Android.Text.Method
{
    public partial class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
    }
}
