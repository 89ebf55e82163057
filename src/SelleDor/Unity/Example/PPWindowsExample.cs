/*
 * Example component extending PPExampleBase whose public methods each write their name through
 * PPUtils.Log, then a warning through PPUtils.LogWarning, and do nothing else. The constructor,
 * Start and OnDestory are empty, and no shown method depends on another or on call order. A
 * private helper returns one of the stored URL strings at random.
 */
using UnityEngine;
using System;

namespace SelleDor.Unity.Example {
    public class PPWindowsExample:PPExampleBase{
        private string[] urls = new string[]{
            "http://billqa.example\\/Crusader\\/rds?act=pay&site_id=GMS&site_srl=80712030&svc_code=SVC&location=LOC0156&site_tid=80712030%3A1467351888&user_ip=10.69.11.205&seed=0&fingerprint=40d227c6f783830330cd1647c8f6276d",
            "http://portal.example",
            "http://platform.example"
        };

        public PPWindowsExample():base() {

        }

        void Start () {
        }
        
        void OnDestory () {
        }

        /// <summary>
        /// UnityEngine.Random.Range with int arguments excludes the upper bound, so with three
        /// entries the index is 0, 1 or 2. An empty array would give index 0 and throw.
        /// </summary>
        private string getUrl() {
            return this.urls[UnityEngine.Random.Range(0, this.urls.Length)];
        }

        public void LoginByBribevelWeb(string accessToken) {
            PPUtils.Log("PP::LoginByBribevelWeb - accessToken:" + accessToken);
            PPUtils.LogWarning("Only Windows works");
        }

        public void UpdateProfileImage() {
            PPUtils.Log("PP::UpdateProfileImage");
            PPUtils.LogWarning("Only Windows works");
        }

        public void InitWebBrowser() {
            PPUtils.Log("PP::InitWebBrowser");
            PPUtils.LogWarning("Only Windows works");
        }

        public void NavigateModal1 () {
            PPUtils.Log("PP::NavigateModal1");
            PPUtils.LogWarning("Only Windows works");
        }

        public void NavigateModal2 (string  url = null) {
            PPUtils.Log("PP::NavigateModal2");
            PPUtils.LogWarning("Only Windows works");
        }

        public void Navigate1 () {
            PPUtils.Log("PP::Navigate1");
            PPUtils.LogWarning("Only Windows works");
        }

        public void Navigate2 (string url = null) {
            PPUtils.Log("PP::Navigate2");
            PPUtils.LogWarning("Only Windows works");
        }

        public void MessageBox () {
            PPUtils.Log("PP::MessageBox");
            PPUtils.LogWarning("Only Windows works");
        }
    }
}
