// Stand-in for the Android host (Mono.Android): Android.Content.ISharedPreferences.
namespace Android.Content
{
    public partial interface ISharedPreferences
    {
        string GetString(string key, string defValue);
    }
}
