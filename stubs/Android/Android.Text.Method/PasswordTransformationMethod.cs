// Stand-in for the Android host (Mono.Android): shows typed text as dots.
namespace Android.Text.Method
{
    public partial class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }
}
