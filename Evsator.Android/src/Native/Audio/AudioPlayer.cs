using Android.Media;

namespace Evsator.Native.Audio
{
    /// <summary>
    /// Plays each cue as a short tone of its own; a single instance keeps one tone generator.
    /// </summary>
    [Component(typeof(IAudioPlayer), Lifetime = ComponentLifetime.SingleInstance)]
    public class AudioPlayer : IAudioPlayer
    {
        private const int ToneDuration = 200; // milliseconds
        private const int Volume = 100;
        private readonly ToneGenerator _toneGenerator = new ToneGenerator(Stream.Notification, Volume);

        public void Play(AudioTrack audioTrack)
        {
            _toneGenerator.StartTone(audioTrack == AudioTrack.Found ? Tone.PropAck : Tone.PropNack, ToneDuration);
        }
    }
}
