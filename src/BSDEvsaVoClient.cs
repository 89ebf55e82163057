/*
 * Drives session startup and spins for this slot against the game service. The session-start
 * response supplies the token, then stored user data holding the saved bet is read, and then the
 * last spin is fetched. When that spin still has a playable feature, the feature is played with a
 * random pick and its free-spin winnings are added to the starting balance before init is raised;
 * otherwise init is raised at once. After a user-data write is answered, control continues through
 * pendingRequestOnServerUserDataComplete, which runs once. A spin whose bet differs from the
 * stored one saves the new bet first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVDALIX.Games.I0.I014;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Events;
using Genesis.M4.Web.Client;
using Genesis.M4.Web.Data;

public class BSDEvsaVoClient : EvsaVoClient
{
	/// <summary>
	/// Prefix of the single player choice sent with a resumed feature, written as prefix:symbol.
	/// </summary>
	public const string PLAYER_CHOICES_PREFIX = "SubSymbolStickyWildBehaviour";
	/// <summary>
	/// Added as the last path segment of the last-spin URL, and only when UseDevAPI is set.
	/// </summary>
	public const string LAST_SPIN_SAVE_KEY = "mysticmonkeys20170403";

	private UserSessionStartResponse initResponse;
	private SpinResult lastSpinResult;
	private ServerUserData serverUserData;
	/// <summary>
	/// Action run once after the next user-data write is answered, then cleared; null means nothing
	/// waits on the write.
	/// </summary>
	private Action pendingRequestOnServerUserDataComplete;
	/// <summary>
	/// Candidates for the random player choice sent when a feature is resumed; one is picked
	/// uniformly.
	/// </summary>
	private string[] featureSymbols = new string[] { "PIC1", "PIC2", "PIC3" };

	public class ServerUserData
	{
		public long bet;
	}

	protected override void OnInitGame(object sender, PostEventArgs e)
	{
		responseHelper(OnInitGame);
		initResponse = JsonRestClient.FromJsonString<UserSessionStartResponse>(e.Data);
		_sessionId = initResponse.SessionToken;
		// The stored user data is read first: its answer asks for the last spin, whose answer raises init.
		requestHelper("{}", getBaseUserDataUrl() + "read/" + _sessionId, onUserDataReceived);
	}

	private void executeInitEvent()
	{
		if (init != null)
		{
			init(this, new InitEvent(initResponse));
		}
	}

	private void onUserDataReceived(object sender, PostEventArgs e)
	{
		responseHelper(onUserDataReceived);
		// An empty answer means nothing is stored yet: a default bet is built and written, and the
		// last-spin request waits until that write is answered.
		if (string.IsNullOrEmpty(e.Data))
		{
			serverUserData = new ServerUserData();
			serverUserData.bet = getDefaultBet();
			pendingRequestOnServerUserDataComplete = requestLastSpin;
			saveServerUserData();
		}
		else
		{
			serverUserData = JsonRestClient.FromJsonString<ServerUserData>(e.Data);
			requestLastSpin();
		}
	}

	/// <summary>
	/// Treats the config's DefaultBet as an index into the bet multiplier values sorted ascending.
	/// For multipliers {5, 1, 10} the list becomes [1, 5, 10]: DefaultBet 1 gives 5, while
	/// DefaultBet 7 is out of range and gives the smallest value, 1.
	/// </summary>
	private long getDefaultBet()
	{
		var multipliers = new List<int>();
		foreach (var pair in initResponse.Game.Config.BetMultipliers)
		{
			multipliers.Add((int)pair.Value);
			multipliers.Sort();
		}
		int defaultIndex = (int)initResponse.Game.Config.DefaultBet;
		if (defaultIndex >= 0 && defaultIndex < multipliers.Count)
		{
			return multipliers[defaultIndex];
		}
		return multipliers[0];
	}

	private void requestLastSpin()
	{
		// With UseDevAPI the path goes through development/dev and ends with the save key;
		// otherwise it goes through gameservice and ends with the session token.
		string url = rootUri + "/m4/" + (UseDevAPI ? "development/dev" : "gameservice") + "/last_spin/" + _sessionId + (UseDevAPI ? "/" + LAST_SPIN_SAVE_KEY : string.Empty);
		requestHelper("{}", url, onLastSpinReceived);
	}

	private void onLastSpinReceived(object sender, PostEventArgs e)
	{
		responseHelper(onLastSpinReceived);
		lastSpinResult = JsonRestClient.FromJsonString<SpinResult>(e.Data);
		if (hasUnfinishedFeature())
		{
			requestUnfinishedFeature();
		}
		else
		{
			OnInitGameCallback();
		}
	}

	/// <summary>
	/// True only when every link down to the playable-feature array is present and that array has
	/// at least one entry.
	/// </summary>
	private bool hasUnfinishedFeature()
	{
		return lastSpinResult != null
			&& lastSpinResult.State != null
			&& lastSpinResult.State.PlayableFeatures != null
			&& lastSpinResult.State.PlayableFeatures.PlayableFeatures != null
			&& lastSpinResult.State.PlayableFeatures.PlayableFeatures.Length > 0;
	}

	private void requestUnfinishedFeature()
	{
		// Subscribed before the request so the feature's answer reaches
		// onUnfinishedFeatureCompleted, which unsubscribes itself so later spins do not reach it.
		spinCompleted += onUnfinishedFeatureCompleted;
		FeatureRunRequest featureRequest = createFeatureRequest();
		featureRequest.FeatureToPlay.PlayerChoices = new string[] { string.Format("{0}:{1}", PLAYER_CHOICES_PREFIX, getRandomFeatureSymbol()) };
		var target = EVDALIX.Environment.Instance.Target;
		// Dev and DQ targets use the development invoke; every other target uses the normal one.
		if (target == EVDALIX.EnvironmentField.Target.Dev || target == EVDALIX.EnvironmentField.Target.DQ)
		{
			EvsaVoClient.Instance.InvokeFeatureDev(featureRequest);
		}
		else
		{
			EvsaVoClient.Instance.InvokeFeature(featureRequest);
		}
	}

	private void onUnfinishedFeatureCompleted(object sender, SpinResponseEvent e)
	{
		spinCompleted -= onUnfinishedFeatureCompleted;
		// Reads the first bonus entry's properties as free-spin data and adds the summed round
		// wins to the balance that init reports.
		BSDFreeSpinProperties properties = e.response.SpinResult.Bonus.BonusData.First().Properties.PopulateArtifact<BSDFreeSpinProperties>();
		int totalWin = getTotalWin(properties.SpinSummaries);
		initResponse.Balance += totalWin;
		OnInitGameCallback();
	}

	private int getTotalWin(StandardSpinSummary[] spins)
	{
		// Each round's win is cast to int before it is added; an empty array gives 0.
		int total = 0;
		for (int i = 0; i < spins.Length; i++)
		{
			total += (int)spins[i].TotalWonThisRound;
		}
		return total;
	}

	private string getRandomFeatureSymbol()
	{
		return featureSymbols[UnityEngine.Random.Range(0, featureSymbols.Length)];
	}

	/// <summary>
	/// Resumes the first playable feature of the last spin, reusing its order, reels and request
	/// key together with the stored bet.
	/// </summary>
	private FeatureRunRequest createFeatureRequest()
	{
		return new FeatureRunRequest
		{
			SpinRequest = createSpinRequest(),
			Order = lastSpinResult.State.Order,
			CurrentReels = lastSpinResult.Reels,
			FeatureToPlay = lastSpinResult.State.PlayableFeatures.PlayableFeatures.First()
		};
	}

	private SpinRequest createSpinRequest()
	{
		return new SpinRequest
		{
			Currency = "evsavo",
			Key = lastSpinResult.State.SpinRequestKey,
			Bet = serverUserData.bet,
			Lines = initResponse.Game.Lines.NumberOfLines,
			InducedMultiplier = "0"
		};
	}

	private void OnInitGameCallback()
	{
		if (init != null)
		{
			init(this, new InitEvent(initResponse));
		}
	}

	private void saveServerUserData()
	{
		string url = getBaseUserDataUrl() + "write/" + _sessionId;
		// On the Dev target the write URL gets an extra user path segment.
		if (EVDALIX.Environment.Instance.Target == EVDALIX.EnvironmentField.Target.Dev)
		{
			url += "/testUser1";
		}
		requestHelper(JsonRestClient.ToJsonString(serverUserData), url, onServerUserDataSaved);
	}

	protected void onServerUserDataSaved(object sender, PostEventArgs e)
	{
		responseHelper(onServerUserDataSaved);
		// The pending action is cleared after it runs, so a later save does not repeat it.
		if (pendingRequestOnServerUserDataComplete != null)
		{
			pendingRequestOnServerUserDataComplete();
			pendingRequestOnServerUserDataComplete = null;
		}
	}

	private string getBaseUserDataUrl()
	{
		return rootUri + "/m4/" + (UseDevAPI ? "development/dev" : "gameservice") + "/user_data/";
	}

	public override void Spin(SpinRequest spinRequest)
	{
		// A changed bet is saved before the spin: the spin is deferred into the pending action and
		// sent once the write is answered. With no user data loaded or a null request, the spin is
		// sent directly.
		if (spinRequest != null && serverUserData != null && spinRequest.Bet != serverUserData.bet)
		{
			serverUserData.bet = spinRequest.Bet;
			pendingRequestOnServerUserDataComplete = () => requestSpin(spinRequest);
			saveServerUserData();
			return;
		}
		requestSpin(spinRequest);
	}

	private void requestSpin(SpinRequest spinRequest)
	{
		// When UseDevAPI is set, spins use the development path without the dev segment that the
		// other requests add.
		string url = rootUri + "/m4/" + (UseDevAPI ? "development" : "gameservice") + "/play/spin/" + _sessionId;
		requestHelper(spinRequest, url, OnSpinComplete);
	}
}
