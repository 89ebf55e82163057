using System.Runtime.Serialization;
using Genesis.M4.BusinessLogic.Plugin;
using Genesis.M4.BusinessLogic.Utils;
using Newtonsoft.Json;

namespace Genesis.M4.BusinessLogic.Artifacts.Behaviors
{
    /// <summary>
    /// Shared base for behaviours. Order and Weight come from JSON as "order" and "weight".
    /// </summary>
    [DataContract]
    public abstract class AbstractBehaviourBase : IBehaviour
    {
        [DataMember]
        [JsonProperty("order")]
        public int Order;

        [JsonProperty("weight")]
        [DataMember]
        public int Weight;

        public AbstractBehaviourBase()
        {
            // Weight defaults to 1, so a behaviour whose JSON leaves out "weight" still counts
            // once.
            Weight = 1;
        }

        /// <summary>
        /// Override this to define particular <see cref="GameStructureConstants.BEHAVIOUR_TYPE"/>
        /// </summary>
        /// <returns></returns>
        public abstract string GetBehaviourType();

        public int GetOrder()
        {
            return Order;
        }
            
        public int GetWeight()
        {
            return Weight;
        }

        public abstract void Verify();

        public abstract IExternalBehaviour GetExternalBehaviour();

        /// <summary>
        /// If your behavioue results in a player choice, return it here. Otherwise, 
        /// just feel free to not override this (null).
        /// </summary>
        /// <returns></returns>
        public virtual string GetPlayerChoice()
        {
            return null;
        }
    }


    /// <summary>
    /// Behaviour holding a multiplier value, read from the JSON key "multiplier".
    /// </summary>
    [DataContract]
    public class MultiplierBehaviour : AbstractBehaviourBase
    {

        [DataMember]
        [JsonProperty("multiplier")]
        public double Multiplier;

        public MultiplierBehaviour()
            : base()
        {

        }

        /// <summary>
        /// Implementing interface from <see cref="IBehaviour"/>
        /// </summary>
        /// <returns></returns>
        public override string GetBehaviourType()
        {
            return GameStructureConstants.MULT_BEHAVIOUR;
        }

        public override void Verify()
        {
            // A multiplier of zero or below is rejected. A weight of zero is allowed here, but a
            // negative weight is not.
            if (Multiplier <= 0)
            {
                throw new GameInitializationException("MultiplierBehaviour: Invalid multiplier");
            }
            if (Weight < 0)
            {
                throw new GameInitializationException("MultiplierBehaviour: Invalid Weight");
            }
        }

        public override IExternalBehaviour GetExternalBehaviour()
        {
            return null;
        }
    }



    /// <summary>
    /// Behaviour that says how many times an action runs, read from the JSON key "times_to_run".
    /// </summary>
    [DataContract]
    public class RepeatActionBehaviour : AbstractBehaviourBase
    {
        [JsonProperty("times_to_run")]
        [DataMember]
        public int TimesToRun;

        public RepeatActionBehaviour()
            : base()
        {

        }

        /// <summary>
        /// Implementing interface from <see cref="IBehaviour"/>
        /// </summary>
        /// <returns></returns>
        public override string GetBehaviourType()
        {
            return GameStructureConstants.REPEAT_ACTION_BEHAVIOUR;
        }

        public override void Verify()
        {
            // At least one run is required, so zero fails verification.
            if (TimesToRun <= 0)
            {
                throw new GameInitializationException("RepeatActionBehaviour: Invalid times to run");
            }
            if (Weight < 0)
            {
                throw new GameInitializationException("RepeatActionBehaviour: Invalid Weight");
            }
        }

        public override IExternalBehaviour GetExternalBehaviour()
        {
            return null;
        }
    }


    /// <summary>
    /// Uses the underlying game chosen wild to determine how much to fill a reel, and
    /// the total reels as well
    /// </summary>
    [DataContract]
    public class SymbolReelFillerBehaviour : AbstractBehaviourBase, IBehaviour, ISpinStateAugmenter
    {

        /// <summary>
        /// The symbol that fills the reels, read from the JSON key "symbol_to_fill".
        /// </summary>
        [DataMember]
        [JsonProperty("symbol_to_fill")]
        public string SymbolToFill;

        public SymbolReelFillerBehaviour()
            : base()
        {

        }

        /// <summary>
        /// Implementing interface from <see cref="IBehaviour"/>
        /// </summary>
        /// <returns></returns>
        public override string GetBehaviourType()
        {
            return GameStructureConstants.SYMBOL_REEL_FILLER_BEHAVIOUR;
        }

        public override void Verify()
        {
            // Only the symbol is checked. Weight is not verified for this behaviour.
            if (string.IsNullOrEmpty(this.SymbolToFill))
            {
                throw new GameInitializationException("SymbolReelFillerBehaviour: No symbol to fill!");
            }
        }

        public override IExternalBehaviour GetExternalBehaviour()
        {
            return null;
        }

        public string GetAugmenterType()
        {
            // Returns the same constant as GetBehaviourType, so this one value names both roles.
            return GameStructureConstants.SYMBOL_REEL_FILLER_BEHAVIOUR;
        }
    }
}
