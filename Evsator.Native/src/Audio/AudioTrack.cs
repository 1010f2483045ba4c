/*
 * Lists the two tracks PlayAudioCommand accepts; its validation rejects any other value.
 */
namespace Evsator.Native.Audio
{
    public enum AudioTrack
    {
        Found = 1,
        NotFound = 2
    }
}
