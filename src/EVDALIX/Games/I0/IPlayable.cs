/*
 * Contract for playable items: play, pause and stop, plus a finish event.
 */
using System;

namespace EVDALIX.Games.I0
{
    public interface IPlayable
    {
        event EventHandler<EventArgs> OnPlayFinish;

        void Play();
        void Pause();
        void Stop();
    }
}
