/*
 * Game-specific web client for a slot session on the M4 service. OnInitGame parses the start
 * response, keeps its session token for every later URL and raises the init event. When the
 * player's bet has changed, Spin first saves it to the user-data store and sends the spin request
 * only once that save has answered; otherwise it spins at once. The helpers build spin and feature
 * requests from the stored start response, the last spin result and the saved bet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Genesis.M4.Events;
using Genesis.M4.Web.Client;
using Genesis.M4.Web.Data;
using Genesis.M4.BusinessLogic;
using System.Linq;
using StartResponse = Genesis.M4.Web.Data.UserSessionStartResponse;

public class MysticEvsaVoClient : EvsaVoClient {
    public const string PLAYER_CHOICES_PREFIX = "SubSymbolStickyWildBehaviour";
    public const string LAST_SPIN_SAVE_KEY = "mysticmonkeys20170403";

    private string[] featureSymbols = new string[] { "PIC1", "PIC2", "PIC3" };
    private StartResponse initResponse;
    private SpinResult lastSpinResult;

    private ServerUserData serverUserData;

    public class ServerUserData {
        public long bet;
    }

    /// <summary>
    /// The spin to send once the bet save completes; it runs once and is then cleared.
    /// </summary>
    private Action pendingRequestOnServerUserDataComplete;

    protected override void OnInitGame(object sender, PostEventArgs e) {
        responseHelper(OnInitGame);
        initResponse = JsonRestClient.FromJsonString<StartResponse>(e.Data);
        // Stored before the init event is raised, so its handlers can already make calls that put
        // the session in the URL.
        _sessionId = initResponse.SessionToken;
        executeInitEvent();
    }

    private string getRandomFeatureSymbol() {
        // Range with int bounds excludes the upper bound, so each of the three names is equally
        // likely.
        return featureSymbols[UnityEngine.Random.Range(0, featureSymbols.Length)];
    }

    private FeatureRunRequest createFeatureRequest() {
        // Needs lastSpinResult to be set and at least one playable feature; First() throws on an
        // empty list.
        FeatureRunRequest request = new FeatureRunRequest {
            SpinRequest = createSpinRequest(),
            Order = lastSpinResult.State.Order,
            CurrentReels = lastSpinResult.Reels,
            FeatureToPlay = lastSpinResult.State.PlayableFeatures.
                PlayableFeatures.First()
        };

        return request;
    }

    private SpinRequest createSpinRequest() {
        SpinRequest request = new SpinRequest {
            Currency = "evsavo",
            Key = lastSpinResult.State.SpinRequestKey,
            Bet = serverUserData.bet,
            Lines = initResponse.Game.Lines.NumberOfLines,
            InducedMultiplier = "0",
        };

        return request;
    }

    private long getDefaultBet() {
        List<int> validBetAmounts = new List<int>();

        // Multiplier values are truncated to int, and the list ends up sorted ascending.
        // DefaultBet is read as an index into that list: multipliers 5, 1, 10 with DefaultBet 1
        // give 5, and an out-of-range DefaultBet falls back to the smallest, 1.
        foreach (var pair in initResponse.Game.Config.BetMultipliers) {
            validBetAmounts.Add((int)pair.Value);
            validBetAmounts.Sort();
        }

        int defaultBetIndex = (int)initResponse.Game.Config.DefaultBet;
        if (defaultBetIndex >= 0 && defaultBetIndex < validBetAmounts.Count) {
            return validBetAmounts[defaultBetIndex];
        }
        return validBetAmounts[0];
    }

    private void executeInitEvent() {
        // Copying the delegate first means a handler removed between the null check and the call
        // cannot cause a null invocation.
        EventHandler<InitEvent> initEvent = init;
        if (initEvent != null) {
            initEvent(this, new InitEvent(initResponse));
        }
    }

    private void saveServerUserData() {
        string userDataUrl = getBaseUserDataUrl() + "write/" + _sessionId;
        // Dev builds address a fixed test user after the session id.
        if (EVDALIX.Environment.Instance.Target == EVDALIX.EnvironmentField.Target.Dev)
            userDataUrl += "/testUser1";

        requestHelper(JsonRestClient.ToJsonString(serverUserData), userDataUrl, onServerUserDataSaved);
    }

    protected void onServerUserDataSaved(object sender, PostEventArgs e) {
        responseHelper(onServerUserDataSaved);

        if (pendingRequestOnServerUserDataComplete != null) {
            pendingRequestOnServerUserDataComplete();
            pendingRequestOnServerUserDataComplete = null;
        }
    }

    private string getBaseUserDataUrl() {
        string envUrl = rootUri;
        string m4Part = "/m4/";
        // Dev user data lives under development/dev, while requestSpin uses development alone.
        string svcIdPart = UseDevAPI ? 
            "development/dev" : "gameservice";
        return envUrl + m4Part + svcIdPart + "/user_data/";
    }

    public override void Spin(SpinRequest spinRequest) {
        // A null request, missing user data or an unchanged bet skips the save and spins at once.
        if (spinRequest != null && serverUserData != null && (spinRequest.Bet != serverUserData.bet)) {
            serverUserData.bet = spinRequest.Bet;
            // Assigning replaces any spin still waiting, so a second Spin before the save answers
            // sends only the newer request.
            pendingRequestOnServerUserDataComplete = () => requestSpin(spinRequest);
            saveServerUserData();
        } else {
            requestSpin(spinRequest);
        }
    }

    private void requestSpin(SpinRequest spinRequest) {
        string envUrl = rootUri;
        string m4Part = "/m4/";
        string svcIdPart = UseDevAPI ? 
            "development" : "gameservice"; 
        string path = "/play/spin/";

        // Outside dev this gives rootUri + "/m4/gameservice/play/spin/" + the session id.
        string url = envUrl + m4Part + svcIdPart + path + _sessionId;
        requestHelper(spinRequest, url, OnSpinComplete);
    }
}
