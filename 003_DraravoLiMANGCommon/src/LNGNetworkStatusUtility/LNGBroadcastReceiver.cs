/*
 * Relays each Android broadcast this receiver gets to subscribers of a C# event, passing on the
 * intent.
 */
using System;
using Android.Content;

namespace Draravo.LiMA_NG.Common.LNGNetworkStatusUtility
{
    public class LNGBroadcastReceiver : BroadcastReceiver
    {
        public event EventHandler<Intent> onBroadcastReceive;

        public override void OnReceive(Context context, Intent intent)
        {
            // With no subscribers, the broadcast is ignored.
            onBroadcastReceive?.Invoke(this, intent);
        }
    }
}
