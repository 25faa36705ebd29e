// Stand-in for the Android host (Mono.Android): Android.Media.AudioTrack.
using System;

namespace Android.Media
{
    public partial class AudioTrack : Java.Lang.Object
    {
        public AudioTrack(Stream streamType, int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat, int bufferSizeInBytes, AudioTrackMode mode)
        {
        }

        public virtual int Write(byte[] audioData, int offsetInBytes, int sizeInBytes)
        {
            return 0;
        }

        public event EventHandler MarkerReached;

        public virtual void SetNotificationMarkerPosition(int markerInFrames)
        {
        }

        public virtual void Play()
        {
        }

        public virtual void Release()
        {
        }
    }
}
