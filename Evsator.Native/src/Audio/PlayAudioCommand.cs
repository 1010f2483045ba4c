/*
 * Runs a play-audio request by checking that a player exists, parsing the audioTrack parameter
 * into an AudioTrack and playing it. Problems are reported as a message string in State rather
 * than as an exception. On success, State stays null.
 */
using System;

namespace Evsator.Native.Audio
{
    public class PlayAudioCommand : INativeCommand
    {
        private readonly IAudioPlayer _audioPlayer;
        private readonly CommandParameters _parameters;

        public object State { get; private set; }

        public PlayAudioCommand(IAudioPlayer audioPlayer, CommandParameters parameters)
        {
            _audioPlayer = audioPlayer;
            _parameters = parameters;
        }

        public void Execute()
        {
            if (_audioPlayer == null)
            {
                State = "Audio playback is not supported";
                return;
            }
            // Enum.TryParse accepts numeric strings, so "7" parses without error to an undefined
            // value; IsDefined rejects it, while "1" or "Found" pass.
            if (!_parameters.ContainsKey("audioTrack")
                || !Enum.TryParse(_parameters["audioTrack"], out AudioTrack audioTrack)
                || !Enum.IsDefined(typeof(AudioTrack), audioTrack))
            {
                State = "Audio track is invalid";
                return;
            }

            this._audioPlayer.Play(audioTrack);
        }
    }
}
