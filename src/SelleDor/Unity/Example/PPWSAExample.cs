/*
 * Example component extending PPExampleBase that sends one leaderboard request through
 * PPPlugController.Request and logs the success or failure message. The request uses a fixed path
 * and a fixed JSON parameter string.
 */
using UnityEngine;

namespace SelleDor.Unity.Example {
    public class PPWSAExample:PPExampleBase{
        public static readonly string PP_REQ_RANK_LIST = string.Format("/apps/{0}/leaderboards/{1}/@default/@default/friendsAll", "555", "51613");
        /// <summary>
        /// Doubled braces are escapes in string.Format, so the result is the literal JSON {
        /// "app_friend_only" : "1" }.
        /// </summary>
        public static readonly string PP_REQ_RANK_LIST_PARAM = string.Format("{{ \"app_friend_only\" : \"1\" }}");

        public PPWSAExample() : base() {

        }

        void Start () {
        }
        
        void OnDestory () {

        }

        public void PockerFriendsAll() {
            PPUtils.Log("PP::PockerFriendsAll");
            PPPlugController.Instance.Request(PP_REQ_RANK_LIST, PP_REQ_RANK_LIST_PARAM, "GET", true, string.Empty, new PPEventHandler((string msg) =>
            {
                PPUtils.Log("Request succ:", msg);
            }, (string msg) =>
            {
                PPUtils.Log("Request fail:", msg);
            }));
        }
    }

}
