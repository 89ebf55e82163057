/*
 * Runs a spin as a chain of server calls for a feature-only game: list features, fetch the first
 * order, get a spin request key, then run the feature. Each response handler parses its reply into
 * a field and starts the next request, so RequestSpin can read the features, order and key.
 * Session start works the same way: the last spin is fetched and stored on the slot machine before
 * the init event fires. Spin and OverridenInjectedSpin differ only in the demo flag and in where
 * the spin request comes from.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Genesis.M4.BusinessLogic;
using Genesis.M4.Events;
using Genesis.M4.Web.Client;
using Genesis.M4.Web.Data;
using Newtonsoft.Json;
using UnityEngine;

namespace EVDALIX.Games.I0.I011
{
    public class GumballEvsaVoClient : EvsaVoClient
    {
        /// <summary>
        /// One request object is reused, and each run overwrites its spin request, order, feature,
        /// choices and state data.
        /// </summary>
        private GumballFeatureRunRequest req = new GumballFeatureRunRequest();
        private bool isDemo;
        private DevelopmentSpinRequest devReq;
        private OrderResponse order;
        private List<CanPlayFeatureMessage> features;
        private SpinRequestKeyResponse key;
        private UserSessionStartResponse initResponse;

        /// <summary>
        /// Set by the demo buttons and read only when isDemo is true, which happens after
        /// OverridenInjectedSpin.
        /// </summary>
        [HideInInspector]
        public string demoType;

        public override void Spin(SpinRequest spinRequest)
        {
            req.SpinRequest = spinRequest;

            isDemo = false;

            RequestFeatures();
        }

        protected override void OnInitGame(object sender, PostEventArgs e)
        {
            this.responseHelper(this.OnInitGame);
            initResponse = JsonRestClient.FromJsonString<UserSessionStartResponse>(e.Data);
            // The token must be stored before requestLastSpin runs, because that method puts it in
            // the URL.
            _sessionId = initResponse.SessionToken;

            this.requestLastSpin();
        }

        private void requestLastSpin()
        {
            // In development mode this path uses development/dev, while the list, order and key
            // requests use development.
            var url = this.rootUri + "/m4/" + (this.UseDevAPI ? "development/dev" : "gameservice") + "/last_spin/" + this._sessionId;
            this.requestHelper("{}", url, this.onLastSpinReceived);
        }

        private void onLastSpinReceived(object sender, PostEventArgs e)
        {
            this.responseHelper(this.onLastSpinReceived);
            GumballSlotMachine.gumballSlotMachine.gumballLastSpinResult = JsonRestClient.FromJsonString<GumballSpinResult>(e.Data);

            // Init is raised only after the last spin result is stored, and only when a handler is
            // attached.
            if(init != null) this.init(this, new InitEvent(this.initResponse));
        }

        private void RequestFeatures()
        {
            var url = rootUri + "/m4/" + (UseDevAPI ? "development" : "gameservice") + "/play/feature_only_game/list_features/" + _sessionId;
            requestHelper("{}", url, OnFeaturesRequestFinished);
        }

        private void OnFeaturesRequestFinished(object sender, PostEventArgs e)
        {
            responseHelper(OnFeaturesRequestFinished);

            features = JsonRestClient.FromJsonString<List<CanPlayFeatureMessage>>(e.Data);

            RequestOrder();
        }

        private void RequestOrder()
        {
            var url = rootUri + "/m4/" + (UseDevAPI ? "development" : "gameservice") + "/play/feature_only_game/first_order/" + _sessionId;
            requestHelper("{}", url, OnOrderRequestFinished);
        }

        private void OnOrderRequestFinished(object sender, PostEventArgs e)
        {
            responseHelper(OnOrderRequestFinished);

            order = JsonRestClient.FromJsonString<OrderResponse>(e.Data);

            RequestKey();
        }

        private void RequestKey()
        {
            var url = rootUri + "/m4/" + (UseDevAPI ? "development" : "gameservice") + "/spin_request_key/" + _sessionId;
            // This request posts the spin request rather than an empty JSON object.
            requestHelper(req.SpinRequest, url, OnKeyRequestFinished);
        }

        private void OnKeyRequestFinished(object sender, PostEventArgs e)
        {
            responseHelper(OnKeyRequestFinished);

            key = JsonRestClient.FromJsonString<SpinRequestKeyResponse>(e.Data);

            RequestSpin();
        }

        private void RequestSpin()
        {
            req.Order = order.Order;
            // The first listed feature is always the one played, and an empty list throws here.
            req.FeatureToPlay = features[0];
            req.StateData = new Dictionary<string, string>();

            // Choices are cleared first so that a demo choice never carries into a normal spin.
            req.FeatureToPlay.PlayerChoices = null;
            if(GumballSlotMachine.gumballSlotMachine.stateData != null) req.StateData = GumballSlotMachine.gumballSlotMachine.stateData;
            if (isDemo)
            {
                // For the reels demo type, the development matrix is serialized to JSON, UTF-8
                // encoded, converted to Base64 and appended to the prefix; any other demo type is
                // sent as the bare string.
                if (demoType == "DEV:REELS|")
                {
                    var rr = JsonRestClient.ToJsonString(devReq.matrix);
                    var dd = Encoding.UTF8.GetBytes(rr);
                    req.FeatureToPlay.PlayerChoices = new string[]
                                                      {
                                                          demoType + Convert.ToBase64String(dd)
                                                      };
                }
                else
                    req.FeatureToPlay.PlayerChoices = new string[]
                                                      {
                                                          demoType
                                                      };
            }
            req.SpinRequest.Key = key.Key;

            var url = rootUri + "/m4/" + (UseDevAPI ? "development" : "gameservice") + "/play/feature_only_game" + (UseDevAPI ? "/dev" : string.Empty) + "/run_feature/" + _sessionId;
            requestHelper(req, url, OnSpinComplete);
        }

        public void OverridenInjectedSpin(DevelopmentSpinRequest developmentReq)
        {
            devReq = developmentReq;
            req.SpinRequest = devReq.request;

            isDemo = true;

            RequestFeatures();
        }
    }
}
