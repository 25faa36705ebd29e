// Stand-in for the Android host (Mono.Android): writes shared preferences.
namespace Android.Content
{
    public partial interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
        bool Commit();
    }
}
