/*
 * Describes one game as data read from JSON: ids, config, points config, game type, reels, lines,
 * pay table, triggers and features. It also keeps a set of plugins keyed by name, filled only
 * through AddPlugin. Verify checks the contained features and triggers and then the game's own
 * required parts. GetPerSpinTotalMultiplier turns a bet into a per-spin amount using the game type
 * and config.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Genesis.M4.BusinessLogic.Plugin;
using Genesis.M4.BusinessLogic.Utils;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace Genesis.M4.BusinessLogic.Artifacts
{
    [DataContract]
    public class GameArtifact
    {
		[DataMember]
        [JsonProperty("version")]
        public int Version;

        [DataMember]
        [JsonProperty("genesis_id")]
        public string GenesisId;
        
        [DataMember]
        [JsonProperty("description")]
        public string Description;

        [DataMember]
        [JsonProperty("game_state_collect_key")]
        public string GameStateCollectKey;
        
        [DataMember]
        [JsonProperty("depth")]
        public int Depth;

        [DataMember]
        [JsonProperty("requires_signing")]
        public bool RequiresSigning;

        [DataMember]
        [JsonProperty("config")]
        public GameConfigArtifact Config;

        [DataMember]
        [JsonProperty("points_config")]
        public PointsConfig PointsConfig;

        [DataMember]
        [JsonProperty("game_type")]
        public int gameType;

		[DataMember]
        [JsonProperty("reels")]
        public ReelsArtifact Reels;

        [DataMember]
        [JsonProperty("lines")]
        public LinesArtifact Lines;

        [DataMember]
        [JsonProperty("pay_table")]
        public PayTableArtifact PayTable;

        [DataMember]
        [JsonProperty("triggers")]
        public TriggerContainer Triggers;

        [DataMember]
        [JsonProperty("features")]
        public FeatureContainer Features;

		/// <summary>
		/// Not a DataMember, so it stays out of the data contract; entries are keyed by the
		/// plugin's UnderlyingClass string.
		/// </summary>
		[NonSerialized]
        protected Dictionary<string,M4Plugin> Plugins;

        /// <summary>
        /// Triggers and Features start as empty containers, so Verify can call them when the JSON
        /// omits those keys, because Json.NET keeps constructor values for missing members.
        /// </summary>
        public GameArtifact()
        {
            Triggers = new TriggerContainer();
            Features = new FeatureContainer();
            Plugins = new Dictionary<string, M4Plugin>();
        }

        public M4Plugin GetPlugin(string requestedName) 
        {
            Verifier.StringIsNullOrEmpty(requestedName);

            // Throws for an unknown name; the name must equal the UnderlyingClass string that
            // AddPlugin used as the key.
            if (!Plugins.ContainsKey(requestedName))
            {
                throw new GameInitializationException("Plugin: " + requestedName + " not found in plugins");
            }
            M4Plugin plugin;
            Plugins.TryGetValue(requestedName, out plugin);
            return plugin;
        }

        public void AddPlugin(M4Plugin plugin)
        {
            Verifier.CheckNull(plugin);
            
            // Two plugins with the same underlying class produce the same key, so the second one
            // throws instead of replacing the first.
            if (Plugins.ContainsKey(plugin.UnderlyingClass.ToString()))
            {
                throw new GameInitializationException("Plugin: " + plugin.UnderlyingClass.ToString() + " already in plugins");
            }
            
            Plugins.Add(plugin.UnderlyingClass.ToString(), plugin);
        }

		public List<M4Plugin> GetAllPlugins()
		{
			List<M4Plugin> allPlugins = new List<M4Plugin>();

			// Builds a new list on each call, in the Dictionary's enumeration order, which is not
			// defined; with no plugins the list is empty.
			if(this.Plugins.Count > 0)
			{
				foreach(string name in this.Plugins.Keys)
				{
					M4Plugin plugin;
					this.Plugins.TryGetValue(name, out plugin);
					allPlugins.Add(plugin);
				}
            }
            return allPlugins;
        }
        
        /// <summary>
        /// For ALL_PAYS games the bet is replaced by its Config multiplier, found by exact key;
        /// other games return the bet unchanged. With BetMultipliers {2: 5}, an all-pays bet of 2
        /// gives 5, a lined bet of 2 gives 2, and an all-pays bet of 3 throws GameException.
        /// </summary>
        public double GetPerSpinTotalMultiplier(double amountBet)
        {
            //Should probably be moved elsewhere -- but this class is *much* more easy to access
            //because its referenced freely across the game artifact
            if (this.gameType == GameType.ALL_PAYS)
            {
                double gameMultiplier = this.Config.GetMultiplier(amountBet);
                
                //such as ten cents
                return gameMultiplier;
            }
            else
            {
                return amountBet;
            }
        }
        
        public void Verify()
        {
            //Do not verify PluginClasses and Plugins; the PluginFactory checks these!
            this.Features.Verify();
            this.Triggers.Verify();

			// Only games other than ALL_PAYS need Lines. Every game needs Reels and PayTable, and
			// these are checked after features and triggers.
			if(this.gameType != GameType.ALL_PAYS && this.Lines == null)
			{
				throw new GameInitializationException("GameArtifact: Lined Games need Lines");
			}

			if(Reels == null || this.PayTable == null)
			{
				throw new GameInitializationException("GameArtifact: Incomplete Reels/Paytable");
			}
        }
    }
}
