/*
 * Checks the M4 client's JSON handling. A snake_case spin answer reads into the typed response,
 * and a bonus's generic properties populate as free-spin properties. A request writes out in
 * snake_case without its unset fields. A partner token set on the play client before its object
 * activates reaches the rest client on the same object.
 */
using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Xunit;

namespace Game.Tests.Genesis
{
	public class JsonRestClientTests
	{
		/// <summary>
		/// One reel of two symbols, one line win and one free-spins bonus; each value asserted
		/// below (9950, 12, 2, 3, 25, 10, 50) appears only once.
		/// </summary>
		const string SpinJson =
			"{\"current_balance\":9950,\"currency\":\"evsavo\",\"spin_result\":{\"total_win\":75,\"total_line_wins\":25,\"total_bonus_wins\":50," +
			"\"reels\":[{\"position\":0,\"symbols\":[{\"index\":0,\"symbol\":\"LION\",\"reel_position\":12},{\"index\":1,\"symbol\":\"WILD\",\"reel_position\":13}]}]," +
			"\"reel_wins\":[{\"symbol\":\"LION\",\"of_kind\":3,\"prize\":25,\"line_number\":2,\"line_config\":[\"LION\",\"WILD\",\"LION\",\"*\",\"*\"]}]," +
			"\"bonus\":{\"total_bonus_win_this_round\":50,\"bonus_data\":[{\"bonus_type\":\"FreeSpins\",\"total_bonus_win\":50," +
			"\"properties\":{\"free_spins\":10,\"spin_summaries\":[{\"total_won_this_round\":50,\"spin_number\":1}]}}]}}}";

		[Fact]
		public void SpinResponseReadsReelsWinsAndBonus()
		{
			SpinResponse response = JsonRestClient.FromJsonString<SpinResponse>(SpinJson);

			Assert.Equal(9950, response.CurrentBalance);
			Reel reel = response.SpinResult.Reels[0];
			Assert.Equal(12, reel.Symbols[0].ReelPosition);
			Assert.Equal("WILD", reel.Symbols[1].Symbol);
			PaylineData win = response.SpinResult.ReelWins[0];
			Assert.Equal(2, win.LineNumber);
			Assert.Equal(3, win.OfKind);
			Assert.Equal(25, win.Prize);
			Assert.Equal("WILD", win.LineConfig[1]);
			// The bonus properties stay generic until PopulateArtifact reads them as a given type.
			FreeSpinProperties free = response.SpinResult.Bonus.BonusData[0].Properties.PopulateArtifact<FreeSpinProperties>();
			Assert.Equal(10, free.FreeSpins);
			Assert.Equal(50, free.SpinSummaries[0].TotalWonThisRound);
		}

		[Fact]
		public void RequestsAreWrittenInSnakeCaseWithoutNulls()
		{
			// Currency stays null here and must be left out of the output; InducedMultiplier is a
			// string, so it is written quoted.
			SpinRequest request = new SpinRequest { Bet = 5, Lines = 25, Currency = "evsavo", InducedMultiplier = "0" };

			string json = JsonRestClient.ToJsonString(request);

			// The expected text also fixes the order of the keys.
			Assert.Equal("{\"bet\":5,\"lines\":25,\"currency\":\"evsavo\",\"induced_multiplier\":\"0\"}", json);
		}

		/// <summary>
		/// The subclass exists only to expose the protected _partnerToken field to the assert.
		/// </summary>
		class TokenRestClient : JsonRestClient
		{
			public string Token { get { return _partnerToken; } }
		}

		[Fact]
		public void APartnerTokenSetBeforeAwakeReachesTheRestClient()
		{
			UnityEngine.GameObject go = new UnityEngine.GameObject("m4");
			// In Unity, components added to an inactive object do not run Awake until the object
			// is activated, so the token is set before either Awake runs.
			go.SetActive(false);
			TokenRestClient rest = go.AddComponent<TokenRestClient>();
			go.AddComponent<M4GamePlayClient>().partnerToken = "PT";

			go.SetActive(true);

			Assert.Equal("PT", rest.Token);
		}
	}
}
