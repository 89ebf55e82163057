using System;
using System.Collections.Generic;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Events;
using Genesis.M4.Web.Data;
using UnityEngine;
using Genesis.M4.BusinessLogic.Utils;

namespace Genesis.M4.Web.Client
{
    /// <summary>
    /// A class to help interface with the gameservice Service
    /// </summary>
    [AddComponentMenu("Genesis/M4/M4Client")]
    [RequireComponent(typeof(JsonRestClient))]
    public class M4GamePlayClient : MonoBehaviour
    {
        private const string msc_sUserNameProperty = "username";
        private const string msc_sPasswordProperty = "password";

        #region Events
        public EventHandler<EventArgs> login;

        public EventHandler<InitEvent> init;

        public EventHandler<SpinResponseEvent> spinCompleted;

        public EventHandler<BalanceEvent> balance;

        public EventHandler<SpinRequestKeyEvent> spinKey;

        public EventHandler<CanPlayFeatureEvent> canPlayFeature;
        #endregion

        #region Member variables
        [SerializeField]
        public string userName;

        [SerializeField]
        public string password;
        
        [SerializeField] protected JsonRestClient _client;

        [SerializeField] protected string _sessionId;

        [SerializeField] protected string _userId;

        [SerializeField] protected string _partnerToken;

        /// <summary>
        /// Flag set while an async request is in progress
        /// </summary>
        [SerializeField] private bool _requestInProgress;

        /// <summary>
        /// Flag to toggle usage of dev and no bank methods
        /// </summary>
        [SerializeField] private bool _useDevAPI;

        /// <summary>
        /// Lock used to set _requestInProgress
        /// </summary>
        private readonly object _lock = new object();

        #endregion

        #region Public Interface

        /// <summary>
        /// Derived clients must override this. An empty root makes every request throw in
        /// CheckValidInit.
        /// </summary>
        protected virtual string rootUri
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Flag used to decide whether or not to use the dev methods defined as api/development/*
        /// API or regular api.
        /// </summary>
        public bool UseDevAPI
        {
            get
            {
                // The dev setting takes effect only on a DEVELOPMENT build target. On any other
                // target this returns false whatever was serialized or assigned, so live endpoints
                // are used.
                if (EVDALIX.Environment.Instance.Target == EVDALIX.EnvironmentField.Target.Dev)
                {
                    return _useDevAPI;
                }
                return false;
            }
            set { _useDevAPI = value; }
        }

        /// <summary>
        /// Get and set the partner token in use
        /// </summary>
        public virtual string partnerToken
        {
            get { return _partnerToken; }
            set
            {
                _partnerToken = value;
                // The token is passed to the client only if it already exists. A value set before
                // Awake stays in the field until Awake copies it to the client.
                if (null != _client)
                {
                    _client.PartnerToken = value;
                }
            }
        }

        /// <summary>
        /// Gets the user id string 
        /// </summary>
        public string UserId
        {
            get { return _userId; }
        }

        /// <summary>
        /// Getter to determine if the user has been authenticated with userid or not
        /// </summary>
        public bool IsLoggedIn
        {
            get { return !string.IsNullOrEmpty(_userId); }
        }

        /// <summary>
        /// Getter to determine if the game service has been initiated and game session token is set
        /// </summary>
        public bool Initialized
        {
            get
            {
                return !(string.IsNullOrEmpty(_sessionId));
            }
        }

        /// <summary>
        /// Function to set the login credentials as opposed to directly setting the vars
        /// </summary>
        /// <param name="sUserId">The UserId to set</param>
        /// <param name="sPass">The password to set</param>
        public void SetLoginCredentials(string sUserId, string sPass)
        {
            if (null != _client)
            {
                _client.Username = sUserId;
                _client.Password = sPass;

            }
            userName = sUserId;
            password = sPass;
        }

        public virtual void Awake()
        {
            _client = gameObject.GetComponent<JsonRestClient>();
            // Credentials from the inspector or from SetLoginCredentials are copied here. After
            // login, the username is replaced with the server's user id.
            _client.Username = userName;
            _client.Password = password;
            _client.PartnerToken = _partnerToken;
            // The client strips this root from request URLs (runPost), so it must know it.
            _client.urlRoot = rootUri;

            _requestInProgress = false;
        }

        /// <summary>
        /// Used to identify if GameServiceService is busy with an async request
        /// </summary>
        public bool IsBusy
        {
            get { return _requestInProgress; }
        }

        /// <summary>
        /// Uses thread safe method to make service call and register event
        /// </summary>
        protected void requestHelper(object args, string uri, EventHandler<PostEventArgs> callback)
        {
            lock (_lock)
            {
                // A call made while another request is in flight is dropped without an error or a
                // callback. Callers should check IsBusy first if the request must not be lost.
                if (!_requestInProgress)
                {
                    _requestInProgress = true;

                    // The callback is attached before DoPost, so a response that arrives
                    // immediately still reaches it. Every callback must call responseHelper with
                    // itself, or the busy flag stays set and all later requests are ignored.
                    _client.postResponse += callback;

                    _client.DoPost(args, uri);
                }
            }
        }


        /// <summary>
        /// Uses thread safe method to handle response and un-register event
        /// </summary>
        protected void responseHelper(EventHandler<PostEventArgs> callback)
        {
            // This unsubscribes outside the lock. The handler list is only changed by the request
            // that set the busy flag, so no other request can add a callback at the same time.
            _client.postResponse -= callback;
            lock (_lock)
            {
                _requestInProgress = false;
                // Clearing the busy flag under the same lock that requestHelper checks means a new
                // request can start only after this point. Resetting the spin parsing delegate
                // here ensures it is set before any spin response is parsed, since no spin can be
                // handled without first passing through a response.
                _spinResponceParsingDelegate = (string s) => { return JsonRestClient.FromJsonString<SpinResponse>(s); };
            }
        }

        public virtual PartnerUserLoginRequest GetUserLoginRequest()
        {
            var loginProps = new PartnerUserLoginRequest();
            var nucleusUsername = new Property();
            nucleusUsername.Name = msc_sUserNameProperty;
            nucleusUsername.Value = userName;
            var nucleusPassword = new Property();
            nucleusPassword.Name = msc_sPasswordProperty;
            nucleusPassword.Value = password;
            loginProps.LoginProperties.Add(nucleusUsername);
            loginProps.LoginProperties.Add(nucleusPassword);

            return loginProps;
        }

        public virtual void Login()
        {
            if (null == _client)
            {
                // Login can run before Unity calls Awake, so the client reference is fetched here
                // on demand.
                Awake();
            }
            var loginProps = GetUserLoginRequest();
            this.Login(loginProps);
        }

        /// <summary>
        /// Login Call
        /// </summary>
        public void Login(PartnerUserLoginRequest loginProps)
        {
            if (null == _client)
            {
                Awake();
            }
            CheckValidInit();

            String uri = rootUri + "/m4/" + (UseDevAPI ? "development" : "gameservice") + "/login";

            requestHelper(loginProps, uri, OnLogin);
        }


        private void OnLogin(object sender, PostEventArgs e)
        {
            responseHelper(OnLogin);
            UserIdResponse uid = JsonRestClient.FromJsonString<UserIdResponse>(e.Data);
            _userId = uid.UserId;
            // Requests after login authenticate with the returned user id rather than the login
            // name.
            _client.Username = _userId;

            EventHandler<System.EventArgs> handler = login;
            if (null != handler)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts a game session for the given game
        /// </summary>
        /// <param name="gameName"></param>
        public void InitGame(string gameName)
        {
            if (string.IsNullOrEmpty(gameName))
            {
                throw new GameException("No game name");
            }

            CheckValidInit();

            // A game session needs a logged in user, so Login must complete before InitGame.
            if (string.IsNullOrEmpty(_userId))
            {
                throw new GameException("No user id");
            }

            String unitURL = rootUri + "/m4/" + (UseDevAPI ? "development" : "gameservice") + "/init/" + gameName;
            requestHelper(null, unitURL, OnInitGame);
        }

        /// <summary>
        ///  Init Response
        /// </summary>
        protected virtual void OnInitGame(object sender, PostEventArgs e)
        {
            responseHelper(OnInitGame);

            UserSessionStartResponse initResp = JsonRestClient.FromJsonString<UserSessionStartResponse>(e.Data);
            // A non-empty session token is what makes Initialized true and lets CheckValid pass
            // for the play, balance and feature calls.
            _sessionId = initResp.SessionToken;
            EventHandler<InitEvent> handler = init;
            if (null != handler)
            {
                handler(this, new InitEvent(initResp));
            }
        }

        /// <summary>
        /// Execute a spin
        /// </summary>
        /// <param name="spinRequest"></param>
        public virtual void Spin(SpinRequest spinRequest)
        {
            Verifier.CheckNull(spinRequest);
            CheckValid();
            String uri = rootUri + "/m4/" + (UseDevAPI ? "development" : "gameservice") + "/play/spin/" + _sessionId;
            requestHelper(spinRequest, uri, OnSpinComplete);
        }

        /// <summary>
        /// Performs an injected spin, used as special feature or reel set testing spin
        /// </summary>
        /// <param name="spinRequest">Injected</param>
        public void InjectedSpin(DevelopmentSpinRequest spinRequest)
        {
            Verifier.CheckNull(spinRequest);
            CheckValid();
            // This always uses the development path, whatever the UseDevAPI setting.
            String uri = rootUri + "/m4/development/play/dev/spin/" + _sessionId;
            requestHelper(spinRequest, uri, OnSpinComplete);
        }

        /// <summary>
        /// Response to spin call
        /// </summary>
        protected void OnSpinComplete(object sender, PostEventArgs e)
        {
            responseHelper(OnSpinComplete);
            EventHandler<SpinResponseEvent> handler = spinCompleted;
            if (null != handler)
            {
                // The busy flag is already cleared, so another request can be sent before this
                // spin's event fires.
                StartCoroutine(OnParseSpinResponseCoroutine(e.Data));
            }
        }

        private JSONProcessDelegate _spinResponceParsingDelegate;
        private System.Collections.IEnumerator OnParseSpinResponseCoroutine(string data)
        {
            // The parse runs on a thread pool thread (a task: delegate BeginInvoke does not exist
            // on .NET). The coroutine then polls it once a frame so the main thread is not blocked
            // while a large spin response is parsed.
            JSONProcessDelegate parse = _spinResponceParsingDelegate;
            System.Threading.Tasks.Task<SpinResponse> ar = System.Threading.Tasks.Task.Run(() => parse(data));
            while (!ar.IsCompleted)
            {
                yield return null;
            }
            var spinResp = ar.Result;
            // This raises spinCompleted directly, not a copied handler. If every listener
            // unsubscribes while parsing is in progress, this line throws a
            // NullReferenceException.
            spinCompleted(this, new SpinResponseEvent(spinResp));
        }

        private void OnSpinResponceParsingComplete(IAsyncResult result)
        {
            
        }

        /// <summary>
        /// Development GetBalance call
        /// </summary>
        public void GetBalanceDev()
        {
            CheckValid();
            String uri = rootUri + "/m4/development/balance";
            requestHelper(null, uri, OnGetBalance);
        }

        /// <summary>
        /// Response to get balance call
        /// </summary>
        private void OnGetBalance(object sender, PostEventArgs e)
        {
            responseHelper(OnGetBalance);
            EventHandler<BalanceEvent> handler = balance;
            if (null != handler)
            {
                // The response body is parsed only when a listener exists.
                UserBalanceResponse ubr = JsonRestClient.FromJsonString<UserBalanceResponse>(e.Data);
                handler(this, new BalanceEvent(ubr));
            }
        }

        /// <summary>
        /// Live GetBalance call
        /// </summary>
        public void GetBalance()
        {
            CheckValid();
            // This always uses the live path, whatever the UseDevAPI setting. GetBalanceDev is the
            // development counterpart.
            String uri = rootUri + "/m4/gameservice/balance";
            requestHelper(null, uri, OnGetBalance);
        }

        public void GetSpinRequestKeyDev(SpinRequest spinRequest)
        {
            Verifier.CheckNull(spinRequest);
            CheckValid();
            String uri = rootUri + "/m4/development/spin_request_key/" + _sessionId;
            requestHelper(spinRequest, uri, OnGetSpinKey);
        }

        private void OnGetSpinKey(object sender, PostEventArgs e)
        {
            responseHelper(OnGetSpinKey);
            EventHandler<SpinRequestKeyEvent> handler = spinKey;
            if (null != handler)
            {
                SpinRequestKeyResponse response = JsonRestClient.FromJsonString<SpinRequestKeyResponse>(e.Data);
                handler(this, new SpinRequestKeyEvent(response));
            }
        }

        public void GetSpinRequestKey(SpinRequest spinRequest)
        {
            Verifier.CheckNull(spinRequest);
            CheckValid();
            String uri = rootUri + "/m4/" + (UseDevAPI ? "development" : "gameservice") + "/spin_request_key/" + _sessionId;
            requestHelper(spinRequest, uri, OnGetSpinKey);
        }

        /// <summary>
        /// Sends a GetDevListFeatures API request to the M4.API.Service and sets the event handler
        /// to the OnGetFeatureMessage method that will do the processing on the response event
        /// </summary>
        public void GetDevListFeatures()
        {
            CheckValid();
            String uri = rootUri + "/m4/development/list_features/" + _sessionId;
            requestHelper(null, uri, OnGetFeatureMessage);
        }

        /// <summary>
        /// Reads the response and passes the feature messages on to the canPlayFeature handler
        /// </summary>
        private void OnGetFeatureMessage(object sender, PostEventArgs e)
        {
            responseHelper(OnGetFeatureMessage);
            EventHandler<CanPlayFeatureEvent> handler = canPlayFeature;
            if (null != handler)
            {
                CanPlayFeatureMessage[] response = JsonRestClient.FromJsonString<CanPlayFeatureMessage[]>(e.Data);                
                handler(this, new CanPlayFeatureEvent(response));                
            }

        }

        public void InvokeFeatureDev(FeatureRunRequest frr)
        {
            CheckValid();
            // With dev on this gives "/m4/development/play/dev/run_feature/{session}". With dev
            // off it gives "/m4/gameservice/play/run_feature/{session}", the same URL as
            // InvokeFeature.
            String uri =
                rootUri + "/m4/" + (UseDevAPI ? "development" : "gameservice") + "/play" + (UseDevAPI ? "/dev" : "") +
                "/run_feature/" + _sessionId;
            // Feature runs reuse the spin callback, so their results arrive through spinCompleted.
            requestHelper(frr, uri, OnSpinComplete);
        }

        public void InvokeCreditFeatureDev(CreditFeatureRunRequest frr)
        {
            CheckValid();
            String uri = rootUri + "/m4/development/play/dev/run_credit_feature/" + _sessionId;
            requestHelper(frr, uri, OnSpinComplete);
        }

        public void InvokePointsFeatureDev(PointFeatureRunRequest frr)
        {
            CheckValid();
            String uri = rootUri + "/m4/development/play/dev/run_points_feature/" + _sessionId;
            requestHelper(frr, uri, OnSpinComplete);
        }

        public void InvokeFeatureDevPure(FeatureRunRequest frr)
        {
            CheckValid();
            // This is the development path without the "/dev" segment.
            String uri = rootUri + "/m4/development/play/run_feature/" + _sessionId;
            requestHelper(frr, uri, OnSpinComplete);
        }

        public void InvokeCreditFeatureDevPure(CreditFeatureRunRequest frr)
        {
            CheckValid();
            String uri = rootUri + "/m4/development/play/run_credit_feature/" + _sessionId;
            requestHelper(frr, uri, OnSpinComplete);
        }

        public void InvokePointsFeatureDevPure(PointFeatureRunRequest frr)
        {
            CheckValid();
            String uri = rootUri + "/m4/development/play/run_points_feature/" + _sessionId;
            requestHelper(frr, uri, OnSpinComplete);
        }

        public void FeatureOnlyInvokeFeature(FeatureRunRequest frr)
        {
            CheckValid();
            String uri = rootUri + "/m4/gameservice/play/feature_only_game/run_feature/" + _sessionId;
            requestHelper(frr, uri, OnSpinComplete);
        }

        public void InvokeFeature(FeatureRunRequest frr)
        {
            CheckValid();
            String uri = rootUri + "/m4/gameservice/play/run_feature/" + _sessionId;
            requestHelper(frr, uri, OnSpinComplete);
        }

        public void InvokeCreditFeature(CreditFeatureRunRequest frr)
        {
            CheckValid();
            String uri = rootUri + "/m4/gameservice/play/run_credit_feature/" + _sessionId;
            requestHelper(frr, uri, OnSpinComplete);
        }

        public void InvokePointsFeature(PointFeatureRunRequest frr)
        {
            CheckValid();
            String uri = rootUri + "/m4/gameservice/play/run_points_feature/" + _sessionId;
            requestHelper(frr, uri, OnSpinComplete);
        }
        #endregion
        private delegate SpinResponse JSONProcessDelegate(string data);

        #region Protected Functions
        protected List<Property> _CreateHeaders()
        {
            var headers = new List<Property>();

            var ucPt = new Property();
            ucPt.Name = "X-Genesis-PartnerToken";
            ucPt.Value = _partnerToken;
            headers.Add(ucPt);

            // Get the uid for use in the header
            ucPt = new Property();
            ucPt.Name = "X-Genesis-UserId";
            ucPt.Value = _userId;
            headers.Add(ucPt);

            return headers;
        }

        /// <summary>
        /// Login needs only a partner token and a root URI. Every session call also needs a session
        /// id, which CheckValid adds.
        /// </summary>
        private void CheckValidInit()
        {
            if (string.IsNullOrEmpty(_partnerToken))
            {
                throw new GameException("No Partner token set");
            }
            if (string.IsNullOrEmpty(rootUri))
            {
                throw new GameException("No root uri");
            }
        }

        private void CheckValid()
        {
            CheckValidInit();
            if (string.IsNullOrEmpty(_sessionId))
            {
                throw new GameException("No game session");
            }
        }
        #endregion
}
}
