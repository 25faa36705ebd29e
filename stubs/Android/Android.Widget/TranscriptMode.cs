// Stand-in for the Android host (Mono.Android): how a list scrolls to new items.
namespace Android.Widget
{
    public enum TranscriptMode
    {
        Disabled = 0,
        Normal = 1,
        AlwaysScroll = 2,
    }
}
