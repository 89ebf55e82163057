using UnityEngine;
using System.Collections;

namespace Genesis.Extensions
{
    /// <summary>
    /// Coroutine helpers that hold a caller until an Animation component stops playing. Each yield
    /// of null waits one frame, so the finish is seen at most one frame late.
    /// </summary>
    public static class AnimationExtension 
    {
        /// <summary>
        /// Returns an enumerator that while a given animation is playing (such as when a coroutine yields). 
        /// <example> For example: 
        /// public IEnumerator Wait 
        /// {
        /// yield return animation.WhilePlaying();
        /// Debug.Log("Animation has finished playing!");
        /// }
        /// </example>
        /// </summary>
        /// <param name="animation">The animation being played</param>
        public static IEnumerator WhilePlaying(this Animation animation)
        {
            // The test runs before the first yield, so a component that is already idle ends the
            // wait at once.
            while (animation.isPlaying) 
                yield return null;
        }
        /// <summary>
        /// Returns an enumerator that while a specific animation is playing in a queue on a given animation object. (such as when a coroutine yields)
        /// <example> For example: 
        /// public IEnumerator Wait 
        /// {
        /// yield return animation.WhilePlaying("Standing");
        /// Debug.Log("Animation has finished playing!");
        /// }
        /// </example>
        /// </summary>
        /// <param name="animation">The animation being played</param>
        /// <param name="animationName">The specific animation being played amongst the queue</param>
        public static IEnumerator WhilePlaying(this Animation animation, string animationName) 
        {
            // This queues the named clip behind whatever is running and then waits for the whole
            // component to stop, so every clip queued before it also has to finish.
            AnimationState queuedAnimation = animation.PlayQueued(animationName);
            yield return animation.WhilePlaying();
        }
    } 
}
