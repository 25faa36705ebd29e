// Stand-in for the Android host (Mono.Android): enums of Android.Content.
namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        Append = 32768
    }
}
