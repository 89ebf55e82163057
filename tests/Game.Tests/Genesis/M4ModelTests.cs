/*
 * Checks how M4 model types read from JSON. An "@class" tag picks the concrete artifact or
 * behaviour type through the matching converter, and a missing tag throws. A dynamic node
 * populates an artifact, leaving a null child's array null while filling the other fields.
 */
using System.Collections.Generic;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.M4.BusinessLogic.Artifacts.Behaviors;
using Genesis.M4.BusinessLogic.Utils;
using Newtonsoft.Json;
using Xunit;

namespace Game.Tests.Genesis
{
	public class M4ModelTests
	{
		/// <summary>
		/// Every test reads through the same settings: the CamelCase resolver, nulls ignored, and
		/// the converters it is given.
		/// </summary>
		static T Read<T>(string json, params JsonConverter[] converters)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings();
			settings.ContractResolver = new CamelCase();
			settings.NullValueHandling = NullValueHandling.Ignore;
			settings.Converters = new List<JsonConverter>(converters);
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		[Fact]
		public void ClassTagPicksTheArtifactType()
		{
			TriggerContainer container = Read<TriggerContainer>(
				"{\"triggers\":[{\"@class\":\"com.genesis.m4.business_logic.artifacts.standard_trigger_artifact\",\"symbol\":\"SCATTER\",\"trigger_quantity\":3}]}",
				new TriggerConverter());

			// IsType demands the exact type and returns it already cast.
			StandardTriggerArtifact trigger = Assert.IsType<StandardTriggerArtifact>(container.Triggers[0]);
			Assert.Equal("SCATTER", trigger.Symbol);
			Assert.Equal(3, trigger.TriggerQuantity);
		}

		[Fact]
		public void AnArtifactWithoutClassTagIsRefused()
		{
			// ThrowsAny accepts any exception type, so only the message is pinned; ToString also
			// covers the text of inner exceptions.
			System.Exception e = Assert.ThrowsAny<System.Exception>(() => Read<TriggerContainer>(
				"{\"triggers\":[{\"symbol\":\"SCATTER\"}]}", new TriggerConverter()));

			Assert.Contains("@class not found", e.ToString());
		}

		[Fact]
		public void AReelFillerReadsItsSymbol()
		{
			SymbolReelFillerBehaviour filler = Assert.IsType<SymbolReelFillerBehaviour>(Read<IBehaviour>(
				"{\"@class\":\"com.genesis.m4.business_logic.artifacts.behaviors.symbol_reel_filler_behaviour\",\"symbol_to_fill\":\"WILD\"}",
				new BehaviourConverter()));

			Assert.Equal("WILD", filler.SymbolToFill);
		}

		[Fact]
		public void ANullChildLeavesItsArrayFieldNull()
		{
			// The child is built from a long (5L), so the populated int FreeSpins also checks the
			// conversion.
			GenDynamicObject node = new GenDynamicObject(new Dictionary<string, GenDynamicObject> { { "spin_summaries", null }, { "free_spins", new GenDynamicObject(5L) } });

			FreeSpinProperties free = node.PopulateArtifact<FreeSpinProperties>();

			// A null child stays null, not an empty array.
			Assert.Null(free.SpinSummaries);
			Assert.Equal(5, free.FreeSpins);
		}
	}
}
