using System.Collections.Generic;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.M4.BusinessLogic.Utils;
using Newtonsoft.Json;
using Xunit;

namespace Game.Tests.Genesis
{
	public class M4ModelTests
	{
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

			StandardTriggerArtifact trigger = Assert.IsType<StandardTriggerArtifact>(container.Triggers[0]);
			Assert.Equal("SCATTER", trigger.Symbol);
			Assert.Equal(3, trigger.TriggerQuantity);
		}

		[Fact]
		public void BonusPropertiesPopulateFreeSpinsAndTheirSummaries()
		{
			BonusData bonus = Read<BonusData>(
				"{\"bonus_type\":\"FreeSpins\",\"properties\":{\"free_spins\":10,\"multiplier\":2,\"unknown\":\"x\"," +
				"\"spin_summaries\":[{\"total_won_this_round\":40,\"retrigger_amount\":0," +
				"\"reels\":[{\"position\":0,\"symbols\":[{\"index\":0,\"symbol\":\"WILD\",\"reel_position\":7}]}]}]}}");

			FreeSpinProperties free = bonus.Properties.PopulateArtifact<FreeSpinProperties>();

			Assert.Equal(10, free.FreeSpins);
			Assert.Equal(2, free.Multiplier);
			Assert.Equal(40, free.SpinSummaries[0].TotalWonThisRound);
			Assert.Equal("WILD", free.SpinSummaries[0].Reels[0].Symbols[0].Symbol);
			Assert.Equal(7, free.SpinSummaries[0].Reels[0].Symbols[0].ReelPosition);
		}
	}
}
