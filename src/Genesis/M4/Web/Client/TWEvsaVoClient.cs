using Genesis.M4.BusinessLogic;
using Genesis.M4.Events;
using Genesis.M4.Web.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Genesis.M4.Web.Client
{
	/// <summary>
	/// Game Client for EvsaVo (the publisher) cluster..
	/// TW has its special handling for the calling sequence.
	/// </summary>
	public class TWEvsaVoClient : EvsaVoClient

  {

    #region Members

    /// <summary>
    /// user data save key
    /// </summary>
    public const string LAST_SPIN_SAVE_KEY = "LastSpinKey";

    /// <summary>
    /// The init response
    /// </summary>
    private Web.Data.UserSessionStartResponse initResponse;

    /// <summary>
    /// Last spin result, we init the lastresult by call the apis
    /// </summary>
    private BusinessLogic.SpinResult lastSpinResult;

    /// <summary>
    /// This is the user data proto saved in the evsavo server. It is save as a json string for the flexibility
    /// </summary>
    private ServerUserData serverUserData;

    /// <summary>
    /// The request to perform once the user data has been saved
    /// </summary>
    private Action pendingRequestOnServerUserDataComplete;

    #endregion Members



    /// <summary>
    /// What happens when the game has initialied sessions on evsavo server.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event arguments.</param>
    protected override void OnInitGame(object sender, PostEventArgs e)
    {
      responseHelper(OnInitGame);

      initResponse = JsonRestClient.FromJsonString<UserSessionStartResponse>(e.Data);
      // The session token must be stored before any request, because every later URI ends with
      // _sessionId.
      base._sessionId = initResponse.SessionToken;

      // The stored user data is read first: its answer asks for the last spin, whose answer raises init.
      requestHelper("{}", getBaseUserDataUrl() + "read/" + base._sessionId, onUserDataReceived);
      return;


    }



    /// <summary>
    /// This is for the user data fetch response callback
    /// If no message, it sets the bet to the server eeprom, and init the lastSpins to null
    /// Otherwise, it requests the last spins of the player.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void onUserDataReceived(object sender, PostEventArgs e)
    {
      responseHelper(onUserDataReceived);

      // when no message, it indicates this is the first login..
      if (string.IsNullOrEmpty(e.Data))
      {
        serverUserData = new ServerUserData();


        //default bet is taken from the game config
        serverUserData.bet = getDefaultBet();

        //tell the info center what it should request
        pendingRequestOnServerUserDataComplete = requestLastSpin;

        //sends the init.
        saveServerUserData();
      }
      else
      {
        serverUserData = JsonRestClient.FromJsonString<ServerUserData>(e.Data);
        // The stored bet is used as it is, so the last spin can be requested straight away.
        requestLastSpin();
      }
    }

    /// <summary>
    /// Send a request that retrieves the last spin to the server.
    /// </summary>
    private void requestLastSpin()
    {
      // Gives rootUri/m4/gameservice/last_spin/<session>, or
      // rootUri/m4/development/dev/last_spin/<session>/LastSpinKey on the dev API.
      string requestURI = rootUri + "/m4/" + ((UseDevAPI) ? "development/dev" : "gameservice") +
               "/last_spin/" + base._sessionId + ((UseDevAPI) ? "/" + LAST_SPIN_SAVE_KEY : string.Empty);
      requestHelper("{}", requestURI, onLastSpinReceived);
    }

    /// <summary>
    /// What happens when the Last Spin response is retrieved. The game can
    /// proceed to start the game. It can also inform the game engine about
    /// the last unfinished feature.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event arguments.</param>
    private void onLastSpinReceived(object sender, PostEventArgs e)
    {
      responseHelper(onLastSpinReceived);

      BusinessLogic.SpinResult lastSpinResult = JsonRestClient.FromJsonString<SpinResult>(e.Data);
      // Kept in the field because createFeatureRequest and CreateSpinRequest read it.
      this.lastSpinResult = lastSpinResult;

      // Both branches end in OnInitGameCallback, but on the feature path that happens only after
      // the feature result arrives.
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
    /// Determines if the Spin Response has unfinished feature.
    /// </summary>
    /// <returns><c>true</c> if the client has unfinished feature; otherwise, <c>false</c>.</returns>
    private bool hasUnfinishedFeature()
    {
      // Every link is null-checked because createFeatureRequest dereferences the whole chain.
      return ((null != lastSpinResult) && (lastSpinResult.State != null) && (lastSpinResult.State.PlayableFeatures != null) && (lastSpinResult.State.PlayableFeatures.PlayableFeatures != null));
    }

    /// <summary>
    /// handles the unfinished bonus
    /// </summary>
    private void requestUnfinishedFeature()
    {
      // Subscribed before the request so the result is not missed. The handler unsubscribes
      // itself, so later ordinary spins do not raise init again.
      spinCompleted += onUnfinishedFeatureCompleted;

      FeatureRunRequest featureReq = createFeatureRequest();
      // The DEV and DQ targets both go through the dev feature call.
      if (EVDALIX.Environment.Instance.Target == EVDALIX.EnvironmentField.Target.Dev ||
          EVDALIX.Environment.Instance.Target == EVDALIX.EnvironmentField.Target.DQ)
      {
        EvsaVoClient.Instance.InvokeFeatureDev(featureReq);
      }
      else
      {
        EvsaVoClient.Instance.InvokeFeature(featureReq);
      }
    }

    /// <summary>
    /// Corresponse to the requestUnfinishedBonus
    /// To determine if the player get a chance to play last bonus, if yes, we apply the credits, and switch to the normal state.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void onUnfinishedFeatureCompleted(object sender, SpinResponseEvent e)
    {
      spinCompleted -= onUnfinishedFeatureCompleted;

      SpinResult spinResult = e.response.SpinResult;
      //add unfinished feature credits
      long totalWin = spinResult.TotalWin;

      // The feature win is added to the session balance before init is raised, so the starting
      // balance already includes it.
      initResponse.Balance += totalWin;

      OnInitGameCallback();
    }

    /// <summary>
    /// If there is no last feature, it still calls this function to init the game
    /// </summary>
    private void OnInitGameCallback()
    {
      // Copied to a local so the null check and the call see the same delegate.
      EventHandler<InitEvent> handler = init;
      if (null != handler)
      {
        handler(this, new InitEvent(initResponse));
      }
    }

    /// <summary>
    /// Get the totalWin of this spin
    /// </summary>
    /// <param name="spins"></param>
    /// <returns></returns>
    private int getTotalWin(StandardSpinSummary[] spins)
    {
      int totalWon = 0;
      for (int i = 0; i < spins.Length; i++)
      {
        totalWon += ((int)(spins[i].TotalWonThisRound));
      }
      return totalWon;
    }

    /// <summary>
    /// This is to enter a random weather
    /// </summary>
    /// <returns></returns>
    private string getRandomFeature()
    {
      // Range with int arguments excludes the maximum, so this returns "0" to "4" and the choice
      // is "Day0" to "Day4".
      return UnityEngine.Random.Range(0, 5).ToString();
    }


    /// <summary>
    /// Construct the feature request
    /// </summary>
    /// <returns></returns>
    private FeatureRunRequest createFeatureRequest()
    {
      FeatureRunRequest featureRequest = new FeatureRunRequest();
      featureRequest.Order = lastSpinResult.State.Order;//EEPROM
      featureRequest.CurrentReels = lastSpinResult.Reels;//last spin

      featureRequest.SpinRequest = CreateSpinRequest();

      featureRequest.FeatureToPlay = new CanPlayFeatureMessage();
      featureRequest.FeatureToPlay.Parent = 1;
      featureRequest.FeatureToPlay.Key = lastSpinResult.State.PlayableFeatures.PlayableFeatures[0].Key;
      featureRequest.FeatureToPlay.FeatureRunner = "com.genesis.m4.ext.tw.v1.SelectWeatherRunner";
      featureRequest.FeatureToPlay.PlayerChoices = new string[] { "Day" + getRandomFeature() };

      return featureRequest;
    }







    /// <summary>
    /// create spin request as we need to apply the userData
    /// </summary>
    /// <returns></returns>
    private SpinRequest CreateSpinRequest()
    {
      // The resumed feature uses the bet saved in user data, not a bet from the last spin.
      SpinRequest spinRequest = new SpinRequest()
      {
        Currency = "evsavo",
        Key = lastSpinResult.State.SpinRequestKey, //should use eeprom, rather spinResult
        Bet = serverUserData.bet,
        Lines = initResponse.Game.Lines.NumberOfLines,
        InducedMultiplier = "0"
      };
      return spinRequest;
    }

    /// <summary>
    /// Gets the default bet from the sorted bet multipliers of the game config
    /// </summary>
    /// <returns></returns>
    private long getDefaultBet()
    {
      // DefaultBet is an index into the multipliers in ascending order. Multipliers 5, 1, 2 with
      // DefaultBet 1 give 2. An index out of range falls back to the smallest.
      List<int> int_list = new List<int>();
      foreach (var keyValPair in initResponse.Game.Config.BetMultipliers)
      {
        int_list.Add((int)(keyValPair.Value));
        int_list.Sort();
      }

      int targetIdx = (int)(initResponse.Game.Config.DefaultBet);

      if (targetIdx >= 0 && targetIdx < int_list.Count)
      {
        return int_list[targetIdx];
      }
      else
      {

        return int_list[0];
      }


    }


    /// <summary>
    /// To send the user data to the server
    /// </summary>
    private void saveServerUserData()
    {
      // Gives getBaseUserDataUrl() + "write/<session>", with the whole ServerUserData as the JSON
      // body.
      string requestURI = getBaseUserDataUrl() + "write/" + base._sessionId;
      requestHelper(JsonRestClient.ToJsonString(serverUserData), requestURI, onServerUserDataSaved);
    }

    /// <summary>
    /// When the server responses the user data, we check if there is an operation(
    /// request) pending on it. If there is, we perform
    /// that operation.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event arguments.</param>
    protected void onServerUserDataSaved(object sender, PostEventArgs e)
    {
      responseHelper(onServerUserDataSaved);
      // A pending request runs once and is then cleared, so a later save with nothing pending only
      // acknowledges.
      if (null != pendingRequestOnServerUserDataComplete)
      {
        pendingRequestOnServerUserDataComplete();
        pendingRequestOnServerUserDataComplete = null;
      }
    }

    /// <summary>
    /// Encapsulates the core of the URI to User Data related requests.
    /// </summary>
    /// <returns>Base of the User Data interface URI.</returns>
    private string getBaseUserDataUrl()
    {
      return rootUri + "/m4/" + ((UseDevAPI) ? "development/dev" : "gameservice") + "/user_data/";
    }

    /// <summary>
    /// We override this in TW, as we need to submit the userdata
    /// </summary>
    /// <param name="spinRequest"></param>
    public override void Spin(SpinRequest spinRequest)
    {
      if (null != spinRequest)
      {
        if (serverUserData != null)
        {
          // When the bet changes, the spin is sent only after the new bet is saved, so stored user
          // data matches the bet played. An unchanged bet spins at once.
          if (spinRequest.Bet != serverUserData.bet)
          {
            serverUserData.bet = spinRequest.Bet;


            pendingRequestOnServerUserDataComplete = () => requestSpin(spinRequest);
            saveServerUserData();
            return;
          }
        }
      }

      requestSpin(spinRequest);
      return;
    }

    /// <summary>
    /// Sends the spin request to the server.
    /// </summary>
    /// <param name="spinRequest"></param>
    private void requestSpin(SpinRequest spinRequest)
    {
      // The dev spin path is development/play/spin, without the "dev" segment used by the user
      // data and last spin paths.
      string requestURI = rootUri + "/m4/" + ((UseDevAPI) ? "development" : "gameservice") + "/play/spin/" + base._sessionId;
      requestHelper(spinRequest, requestURI, OnSpinComplete);
    }

    /// <summary>
    /// User Data is a container of user preferences for a game. Currently it
    /// is only a bet amount.
    /// </summary>
    public class ServerUserData
    {
      /// <summary>
      /// Bet amount. This is just an example of user preference.
      /// </summary>
      public long bet;
    }
  }
}
