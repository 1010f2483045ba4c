/*
 * Plays one AudioTrack sound; PlayAudioCommand calls it only after validating the requested track.
 */
namespace Evsator.Native.Audio
{
    public interface IAudioPlayer
    {
        void Play(AudioTrack audioTrack);
    }
}
