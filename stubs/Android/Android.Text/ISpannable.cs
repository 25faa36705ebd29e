// Stand-in for the Android host (Mono.Android): text whose markup spans can be changed.
namespace Android.Text
{
    public partial interface ISpannable : ISpanned
    {
    }
}
