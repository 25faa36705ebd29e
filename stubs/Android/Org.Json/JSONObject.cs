// Stand-in for the Android host (Mono.Android): org.json.JSONObject.
namespace Org.Json
{
    public partial class JSONObject : Java.Lang.Object
    {
    }
}
