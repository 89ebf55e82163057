/*
 * Drives a game session against the M4 service over chained HTTP posts, where each response
 * handler issues the next request. After init, RequestLastSpin reads the stored user data. If none
 * is stored, it first writes a default bet, then fetches the last spin and raises lastSpinReceived
 * and gameInit. Spin saves a changed bet first, then runs list_features, first_order,
 * spin_request_key and run_feature in turn. The results are shared through fields (req, features,
 * order, key, serverUserData), and pendingRequestOnServerUserDataComplete defers a step until a
 * user-data write returns. OverridenInjectedSpin runs the same chain with isDemo set, so SetupReq
 * injects a supplied symbol matrix.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Events;
using System.Text;
using Genesis.M4.Web.Data;
using EVDALIX;
using EVDALIX.Games.I0.I018;

namespace Genesis.M4.Web.Client
{
    public class CTCEvsaVoClient : EvsaVoClient
    {
        public const string LAST_SPIN_SAVE_KEY = "LastSpinKey";

        /// <summary>
        /// Prefix put before the base64 reel matrix in the demo player choice.
        /// </summary>
        private string demoType = "DEV:REELS|";

        /// <summary>
        /// Per-session data stored through the user_data read and write endpoints; only the bet is
        /// kept.
        /// </summary>
        public class ServerUserData
        {
            public long bet;
        }

        protected override void OnInitGame(object sender, PostEventArgs e)
        {
            responseHelper(OnInitGame);

            // The session token parsed here forms the last segment of every later request URL.
            initResponse = JsonRestClient.FromJsonString<UserSessionStartResponse>(e.Data);

            _sessionId = initResponse.SessionToken;

            OnInitGameCallback();
        }

        private UserSessionStartResponse initResponse;

        /// <summary>
        /// Read by CreateSpinRequest, createFeatureRequest and the demo branch of SetupReq, so
        /// those need the last-spin response to have arrived.
        /// </summary>
        private CTCSpinResult lastSpinResult;

        private ServerUserData serverUserData;
        /// <summary>
        /// One-shot continuation run by onServerUserDataSaved once a user-data write returns.
        /// </summary>
        private Action pendingRequestOnServerUserDataComplete;

        public EventHandler<PostEventArgs> lastSpinReceived;
        public EventHandler<InitEvent> gameInit;

        public void RequestLastSpin()
        {
            // With UseDevAPI false this is rootUri + "/m4/gameservice/user_data/read/" + token.
            string url = getBaseUserDataUrl() + "read/" + _sessionId;
            requestHelper("{}", url, onUserDataReceived);
        }

        private void onUserDataReceived(object sender, PostEventArgs e)
        {
            responseHelper(onUserDataReceived);

            // An empty body means nothing is stored yet. The default bet is written first, and the
            // last spin is fetched only after that write returns.
            if (string.IsNullOrEmpty(e.Data))
            {
                serverUserData = new ServerUserData();
                // initial settings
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

        private void requestLastSpin()
        {
            // Dev example: rootUri/m4/development/dev/last_spin/<token>/LastSpinKey. Otherwise:
            // rootUri/m4/gameservice/last_spin/<token>.
            string url = rootUri +
                "/m4/" +
                (UseDevAPI ? "development/dev" : "gameservice") +
                "/last_spin/" +
                _sessionId +
                (UseDevAPI ? "/" + LAST_SPIN_SAVE_KEY : string.Empty);
            requestHelper("{}", url, onLastSpinReceived);
        }

        private void onLastSpinReceived(object sender, PostEventArgs e)
        {
            responseHelper(onLastSpinReceived);

            lastSpinResult = JsonRestClient.FromJsonString<CTCSpinResult>(e.Data);

            LastSpinReceivedCallBack(e);
        }

        /// <summary>
        /// Both handlers get the same sender: lastSpinReceived gets the raw response args, and
        /// gameInit gets the stored init response.
        /// </summary>
        private void LastSpinReceivedCallBack(PostEventArgs e)
        {
            EventHandler<PostEventArgs> callback = lastSpinReceived;
            if (callback != null)
            {
                callback(this, e);
            }

            EventHandler<InitEvent> initCallback	=	gameInit;
            if(initCallback	!=	null)
            {
                initCallback(this, new InitEvent(initResponse));
            }
        }

        private bool hasUnfinishedFeature()
        {
            // Each level is checked in turn, so a null anywhere in the chain gives false instead
            // of throwing.
            return lastSpinResult != null && 
                lastSpinResult.State != null &&
                lastSpinResult.State.PlayableFeatures != null &&
                lastSpinResult.State.PlayableFeatures.PlayableFeatures != null;
        }

        private void requestUnfinishedFeature()
        {
            // The handler is attached before the request goes out so that it catches this
            // feature's completion.
            spinCompleted			+=	onUnfinishedFeatureCompleted;

            FeatureRunRequest		featureRunRequest		=	createFeatureRequest();

            if(EVDALIX.Environment.Instance.Target == EnvironmentField.Target.Dev ||
               EVDALIX.Environment.Instance.Target == EnvironmentField.Target.DQ
               )
            {
                EvsaVoClient.Instance.InvokeFeatureDev		(	featureRunRequest	);
            }
            else
            {
                EvsaVoClient.Instance.InvokeFeature			(	featureRunRequest	);
            }
        }

        private void onUnfinishedFeatureCompleted(object sender, SpinResponseEvent e)
        {
            // It detaches first so it runs for one completion only. The win is then added to the
            // balance before init is raised; for example, a balance of 1000 and a win of 250
            // become 1250.
            spinCompleted			-=	onUnfinishedFeatureCompleted;

            CTCSpinResult			result	=	e.response.SpinResult as CTCSpinResult;

            long 					totalWin	=	result.TotalWin;

            initResponse.Balance			+= totalWin;

            OnInitGameCallback();
        }

        private void OnInitGameCallback()
        {
            EventHandler<InitEvent> callback = init;
            if (callback != null)
            {
                callback(this, new InitEvent(initResponse));
            }
        }

        private int getTotalWin(Genesis.M4.BusinessLogic.StandardSpinSummary[] spins)
        {
            int result = 0;

            // Each round's win is cast to int before summing; for example, rounds of 10 and 15
            // give 25.
            for (int i = 0; i < spins.Length; i++)
            {
                result	+=	(int)spins[i].TotalWonThisRound;
            }

            return result;
        }

        // message requests

        private string getRandomFeature()
        {
            // The upper bound of Range(int, int) is exclusive, so this yields "0" to "4" and the
            // choice becomes "Day0" to "Day4".
            return UnityEngine.Random.Range(0, 5).ToString();
        }

        private FeatureRunRequest createFeatureRequest()
        {
            FeatureRunRequest	result	=	new	Genesis.M4.BusinessLogic.FeatureRunRequest();

            result.	Order				=	lastSpinResult.State.Order;
            result.	CurrentReels		=	lastSpinResult.Reels;
            result.	SpinRequest			=	CreateSpinRequest();

            result.	FeatureToPlay								=	new Genesis.M4.BusinessLogic.CanPlayFeatureMessage();
            result.	FeatureToPlay.Parent						=	1;
            // Only the first playable feature is played.
            result.	FeatureToPlay.Key							=	lastSpinResult.State.PlayableFeatures.PlayableFeatures [0].Key;
            result.	FeatureToPlay.FeatureRunner					=	"com.genesis.m4.ext.tw.v1.SelectWeatherRunner";	
            result.	FeatureToPlay.PlayerChoices					=	new string[] { "Day" + getRandomFeature() };

            return result;
        }

        // messages

        private SpinRequest CreateSpinRequest()
        {
            return	new	Genesis.M4.BusinessLogic.SpinRequest()
            {
                // The bet comes from the stored user data, and the key comes from the last spin's
                // state.
                Currency				=	"evsavo",
                Key						=	lastSpinResult.State.SpinRequestKey,
                Bet						=	serverUserData.bet,
                Lines					=	initResponse.Game.Lines.NumberOfLines,
                InducedMultiplier		=	"0"
            };
        }

        /// <summary>
        /// Collects the multiplier values truncated to int, sorted ascending, and uses DefaultBet
        /// as an index into them. For example, values {5, 1, 10} sort to {1, 5, 10}, so DefaultBet
        /// 1 gives 5 and DefaultBet 7 falls back to 1. An empty multiplier set makes
        /// betMultipliers[0] throw ArgumentOutOfRangeException.
        /// </summary>
        private long getDefaultBet()
        {
            List<int>	betMultipliers				=	new	List<int>();

            foreach(KeyValuePair<double, double> multiplier in initResponse.Game.Config.BetMultipliers)
            {
                betMultipliers.Add((int)multiplier.Value);
                betMultipliers.Sort();
            }

            int defaultBet = (int)initResponse.Game.Config.DefaultBet;

            if(defaultBet >= 0 && defaultBet < betMultipliers.Count)
                return betMultipliers[defaultBet];
            return betMultipliers[0];
        }

        // server user data read/write

        private void saveServerUserData()
        {
            string url = getBaseUserDataUrl() + "write/" + _sessionId;
            requestHelper(JsonRestClient.ToJsonString(serverUserData), url, onServerUserDataSaved);
        }

        protected void onServerUserDataSaved(object sender, PostEventArgs e)
        {
            responseHelper(onServerUserDataSaved);
            // The continuation runs once and is then cleared, so a later save does not repeat it.
            if (pendingRequestOnServerUserDataComplete != null)
            {
                pendingRequestOnServerUserDataComplete();
                pendingRequestOnServerUserDataComplete = null;
            }
        }

        private string getBaseUserDataUrl()
        {
            return rootUri +
                "/m4/" +
                    (UseDevAPI ? "development/dev" : "gameservice") +
                "/user_data/";
        }

        /// <summary>
        /// If the requested bet differs from the stored one, the new bet is saved and the spin
        /// chain starts in the save callback; otherwise it starts at once. isDemo is reset so an
        /// ordinary spin never injects a demo matrix.
        /// </summary>
        public override void Spin(SpinRequest spinRequest)
        {
            isDemo = false;
            if (spinRequest != null && serverUserData != null && spinRequest.Bet != serverUserData.bet)
            {
                // bet has changed, post to server
                serverUserData.bet = spinRequest.Bet;
                pendingRequestOnServerUserDataComplete = () =>
                    {
                        req.SpinRequest = spinRequest;
                        RequestFeatures();
                    };
                saveServerUserData();
            }
            else
            {
                req.SpinRequest = spinRequest;
                RequestFeatures();
            }
        }

        /// <summary>
        /// Reused across spins; SetupReq overwrites its per-spin fields before each run_feature
        /// post.
        /// </summary>
        private CTCFeatureRunRequest req = new CTCFeatureRunRequest();

        void RequestFeatures()
        {
            // The dev path here is "development" with no "/dev" segment, for example
            // rootUri/m4/development/play/feature_only_game/list_features/<token>.
            string url = rootUri +
                "/m4/" +
                (UseDevAPI ? "development" : "gameservice") +
                "/play/feature_only_game/list_features/" + _sessionId;
            requestHelper("{}", url, OnFeaturesRequestFinished);
        }

        List<CanPlayFeatureMessage> features;
        private void OnFeaturesRequestFinished(object sender, PostEventArgs e)
        {
            responseHelper(OnFeaturesRequestFinished);
            // SetupReq later plays features[0] from this list.
            features = Genesis.M4.Web.Client.JsonRestClient.FromJsonString<List<CanPlayFeatureMessage>>(e.Data);
            RequestOrder();
        }

        private void RequestOrder()
        {
            string url = rootUri +
                "/m4/" +
                (UseDevAPI ? "development" : "gameservice") +
                "/play/feature_only_game/first_order/" + _sessionId;
            requestHelper("{}", url, OnOrderRequestFinished);
        }

        private OrderResponse order;
        private void OnOrderRequestFinished(object sender, PostEventArgs e)
        {
            responseHelper(OnOrderRequestFinished);
            order = Genesis.M4.Web.Client.JsonRestClient.FromJsonString<OrderResponse>(e.Data);
            RequestKey();
        }

        private void RequestKey()
        {
            string url = rootUri +
                "/m4/" +
                (UseDevAPI ? "development" : "gameservice") +
                "/spin_request_key/" + _sessionId;
            // The spin request itself is the payload, and the response carries the key SetupReq
            // copies into it.
            requestHelper(req.SpinRequest, url, OnKeyRequestFinished);
        }

        private SpinRequestKeyResponse key;
        private void OnKeyRequestFinished(object sender, PostEventArgs e)
        {
            responseHelper(OnKeyRequestFinished);
            key = Genesis.M4.Web.Client.JsonRestClient.FromJsonString<SpinRequestKeyResponse>(e.Data);
            RequestSpin();
        }

        private void RequestSpin()
        {
            // With UseDevAPI, "/dev" goes before "/run_feature".
            string url = rootUri + 
                "/m4/" +
                (UseDevAPI ? "development" : "gameservice") +
                "/play/feature_only_game" + (UseDevAPI ? "/dev" : string.Empty) + "/run_feature/" + _sessionId;
            SetupReq();
            requestHelper(req, url, OnSpinComplete);
        }

        private bool isDemo = false;
        /// <summary>
        /// Needs order, features and key from the three preceding responses. State data, current
        /// reels, next reels and player choices are reset on every call, so values from an earlier
        /// demo spin are not sent again.
        /// </summary>
        void SetupReq()
        {
            req.Order = order.Order;
            req.FeatureToPlay = features[0];

            req.StateData = new Dictionary<string, string>();
            req.CurrentReels = null;
            req.NextReels.Clear();
            req.FeatureToPlay.PlayerChoices = null;
            req.SpinRequest.Key = key.Key;

            // The demo matrix is turned into JSON, then UTF-8 bytes, then base64, and sent after
            // demoType as the only player choice. A 5×3 block of its symbols is copied into the
            // last spin's reels, with ReelPosition 1 and Index 1 to 3. Those reels are sent as the
            // current reels and the only next reels, and the matrix needs at least 5 reels of 3
            // symbols or the copy throws.
            if(isDemo)
            {
                string devDataString = JsonRestClient.ToJsonString(devReq.matrix);
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(devDataString);
                req.FeatureToPlay.PlayerChoices = new string[] { demoType + Convert.ToBase64String(bytes) };
                req.StateData = lastSpinResult.StateContainer.StateData;
                for (int i = 0; i < 5; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        lastSpinResult.Reels[i].Symbols[j].Symbol = devReq.matrix[i].Symbols[j].Symbol;
                        lastSpinResult.Reels[i].Symbols[j].ReelPosition = 1;
                        lastSpinResult.Reels[i].Symbols[j].Index = j + 1;
                    }
                }
                req.CurrentReels = lastSpinResult.Reels;
                req.NextReels.Clear();
                req.NextReels.Add(lastSpinResult.Reels);
                req.SpinRequest.Points = null;
                req.SpinRequest.Multiplier = "1";
                req.FeatureToPlay.Parent = 1;
                req.FeatureToPlay.FeatureRunner = lastSpinResult.State.PlayableFeatures.PlayableFeatures[0].FeatureRunner;
                req.FeatureToPlay.Key = lastSpinResult.State.PlayableFeatures.PlayableFeatures[0].Key;
            }
        }

        DevelopmentSpinRequest devReq;
        /// <summary>
        /// Starts the chain at list_features with the supplied request, skipping the bet save that
        /// Spin performs.
        /// </summary>
        public void OverridenInjectedSpin(DevelopmentSpinRequest developmentReq)
        {
            devReq = developmentReq;
            req.SpinRequest = devReq.request;
            isDemo = true;
            RequestFeatures();
        }
    }

    public class CTCFeatureRunRequest : FeatureRunRequest
    {
        public Dictionary<string, string> StateData;
        /// <summary>
        /// Created with the object, so SetupReq can call Clear and Add on it without a null check.
        /// </summary>
        public List<Reel[]> NextReels = new List<Reel[]>();
    }
}
