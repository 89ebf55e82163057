/*
 * A component that wraps one game definition. It reports the standard spin feature id, and Verify
 * requires the game and then runs the game's own Verify.
 */
using System.Runtime.Serialization;
using Genesis.M4.BusinessLogic.Artifacts.Normal;
using Newtonsoft.Json;

namespace Genesis.M4.BusinessLogic.Artifacts.Components
{
    [DataContract]
    public class GamePlayComponent : AbstractComponentBase
    {
        [DataMember]
        [JsonProperty("game_to_play")]
        public GameArtifact GameToPlay;

        public GamePlayComponent()
            : base()
        {
        }

        /// <summary>
        /// Implementing <see cref="AbstractComponentBase"/>
        /// </summary>
        /// <returns></returns>
        public override string GetComponentId()
        {
            return StandardRunnableComponents.STANDARD_SPIN_FEATURE;
        }

        public override void Verify()
        {
            // Checked first so that a missing game_to_play fails with GameInitializationException
            // rather than a null reference on the Verify call below.
            if(this.GameToPlay == null)
            {
                throw new GameInitializationException("GamePlayComponent: No game to play!");
            }

            this.GameToPlay.Verify();
        }
    }
}
