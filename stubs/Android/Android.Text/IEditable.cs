// Stand-in for the Android host (Mono.Android): text that can be changed.
namespace Android.Text
{
    public partial interface IEditable : ISpannable
    {
    }
}
