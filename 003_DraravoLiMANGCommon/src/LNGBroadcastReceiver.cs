/*
 * Forwards each received broadcast intent, wrapped in LNGExtendedEventArgs, to OnBroadCastRecive
 * subscribers; without subscribers nothing happens.
 */
using Android.Content;
using System;

namespace Draravo.LiMA_NG.Common
{
	public class LNGBroadcastReceiver:BroadcastReceiver
	{
		public event EventHandler OnBroadCastRecive;
		
		public override void OnReceive (Context context, Intent intent)
		{
            OnBroadCastRecive?.Invoke(this,new LNGExtendedEventArgs (intent));
		}
	}
}
