/*
 * Logs a player into the Genesis M4 game server for the Evsavo vendor in two steps: it first gets
 * a Torbetia access token, then a one-time session token. A Torbetia login or guest join posts a
 * form through the sibling WWWFormClient, and its handler stores the user data, caches the token
 * in PlayerPrefs and calls DoGenesisLogin, which asks the session service for a token. When that
 * token arrives SessionTokenValid is raised, and Login goes on only once m_sSessionToken is set,
 * sending it with game, vendor and channel properties. Hosts and the partner token are chosen from
 * the current environment target, and the first component to wake becomes the static Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.M4.Web;
using Genesis.M4.Web.Common;
using Genesis.M4.Web.Data;
using Genesis.M4.Web.Data.Evsavo;
using EVDALIX;
using UnityEngine;
using System.Text;
using EVDALIX.DataPool;
using EVDALIX.Games;
using EVDALIX.UI;
using EVDALIX.UI.CommonSlot;
using EVDALIX.Games.I0;

namespace Genesis.M4.Web.Client
{	
	/// <summary>
	/// RequireComponent keeps a WWWFormClient on the same GameObject, which Awake fetches into
	/// _wwwClient and every Torbetia form request uses.
	/// </summary>
	[RequireComponent(typeof(WWWFormClient))]
	public class EvsaVoClient : M4GamePlayClient
	{
		#region Constants
		/// <summary>
		/// Torbetia auth and Genesis API base hosts per target; TorbetiaAuthUrl and GenesisApiUrl
		/// pick among them, and request paths are appended to the chosen one.
		/// </summary>
		private const string DEV_TorbetiaAuthUrl = "https://dev-auth.platform.example/en/api/";
        private const string DEV_GenesisApiUrl = "https://dev-webapi.platform.example/api/external/genesis/";
        private const string QA_TorbetiaAuthUrl = "https://dq-auth.platform.example/en/api/";
        private const string QA_GenesisApiUrl = "https://dq-webapi.platform.example/api/external/genesis/";

        private const string REVIEW_TorbetiaAuthUrl = "https://review-auth.platform.example/en/api/";
        private const string REVIEW_GenesisApiUrl = "https://review-webapi.platform.example/api/external/genesis/";

        private const string REAL_TorbetiaAuthUrl = "https://auth.platform.example/en/api/";
        private const string REAL_GenesisApiUrl = "https://webapi.platform.example/api/external/genesis/";

		/// <summary>
		/// PlayerPrefs key under which CachedTorbetiaAccessToken keeps the access token between
		/// runs.
		/// </summary>
		private const string mc_sAccessTokenString = "TorbetiaAccessToken";

		/// <summary>
		/// Not const because the partnerToken setter overwrites it with the token for the current
		/// target before handing it to the base class.
		/// </summary>
		private string mc_sPartnerToken = "YOUR_DEV_PARTNER_TOKEN";

		/// <summary>
		/// Property names written by GetUserLoginRequest, one per login property.
		/// </summary>
		private const string mc_sSessionTokenProperty = "session_token";
		private const string mc_sGameIdProperty = "game_id";
		private const string mc_sVendorIdProperty = "vendor_id";
		private const string msc_sChannelProperty = "channel";

		/// <summary>
		/// XML RSA key with only Modulus and Exponent elements, so Encrypt can encrypt with it but
		/// nothing here can decrypt.
		/// </summary>
		private const string mc_sRSAKey = "<RSAKeyValue><Modulus>ALOZbU0sjbN7pS3qUdd1bOpTID6bgd5pihGpZJmQPFGac5mxEI7XlPWbH/rimuIssUJmdG1lQjzURQKyVW1AJL3srwIF9iram1wYnuUYAnKLpsM9ff4c8OuHlHQYULIjc1SH2VigaYgoXu45NWZQR/8dYSpR7fUKtE6MS539NbYZ</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

		// Evsavo Vendor ID
		// vendor.id = 900
		private const int mc_nVendorID = 900;
		#endregion

        /// <summary>
        /// Raised once m_sSessionToken has been set, by the DoGenesisLogin callback or by
        /// OnGenesisLogin; a listener may then call Login, which returns early until that token
        /// exists.
        /// </summary>
        public EventHandler<EventArgs> SessionTokenValid;
        
        [SerializeField]
        private int kindOfSlot = 1;

        /// <summary>
        /// Sent as the app_version field by both Torbetia forms.
        /// </summary>
        [SerializeField]
        private string clientVersion = "2.1.27";
        
        #region Singleton

        /// <summary>
        /// Set by the first Awake and never replaced; later instances remove themselves.
        /// </summary>
        static private EvsaVoClient	ms_oInstance = null;
		#endregion
		
        #region Evsavo Features

		// Torbetia Properties
		[System.ComponentModel.DefaultValue(MemberType.Invalid)]
		public MemberType TorbetiaAccessTokenType	{ get; set; }
		
		// User Informations
		public Int64 USN { get; set; }

		/// <summary>
		/// UserID, UserNickName, UserMemType and UserProfileImage, together with USN, are copied
		/// from the auth body whenever login or guest join succeeds.
		/// </summary>
		public string UserID { get; set; }

		public string UserNickName { get; set; }

		public string UserMemType { get; set; }

		public string UserProfileImage { get; set; }
		#endregion
		
		#region Values for login.
		/// <summary>
		/// Sent as the game_id login property; GameID reads and writes it.
		/// </summary>
		[SerializeField]
		private int 	m_nGameID 			= 3;

		/// <summary>
		/// Stays null until a Genesis one-time token arrives; Login checks it before going on.
		/// </summary>
		[SerializeField]
		private string		m_sSessionToken;
		#endregion

		/// <summary>
		/// Filled in Awake from the same GameObject; its PostComplete event carries the Torbetia
		/// responses.
		/// </summary>
		[SerializeField]
		protected WWWFormClient _wwwClient;
		


		#region Properties
		protected override string rootUri {
			get {
				// The environment settings may name the M4 root (GenesisAPIURL); it wins over the built-in hosts.
				if (!string.IsNullOrEmpty(EVDALIX.Environment.Instance.TargetProperty.GenesisAPIURL))
					return EVDALIX.Environment.Instance.TargetProperty.GenesisAPIURL;
                // Built-in M4 hosts by target; Review and any other target fall back to
                // base.rootUri.
                switch (EVDALIX.Environment.Instance.Target)
                {
                    case EnvironmentField.Target.Dev:
                        return "https://dev.partner-games.example";
                    case EnvironmentField.Target.TQ:
                        return "https://qt.partner-games.example";
                    case EnvironmentField.Target.DQ:
                        return "https://qa.partner-games.example";
                    case EnvironmentField.Target.Live:
                        return "https://live.partner-games.example";
                    default:
                        return base.rootUri;
                }
			}
		}
		
		/// <summary>
		/// Null until the first EvsaVoClient wakes.
		/// </summary>
		public static EvsaVoClient Instance {
			get {
				return ms_oInstance;
			}
		}
		

		/// <summary>
		/// Constant sent as the platform field in both Torbetia forms.
		/// </summary>
		public static string Platform {
			get 
			{
				return "A";
			}
		}

		public static string GetSKey()
		{
			// 1970-01-01T00:00:00을 기준으로 몇초가 흘렀는가.
			TimeSpan currentSpan =  DateTime.UtcNow.Subtract( new DateTime(1970, 1, 1, 0, 0, 0) );
			
			// Truncates to whole seconds, so a span of 100.9 s gives 100; an int holds up to
			// 2147483647 seconds.
			int timeOffset = (int)currentSpan.TotalSeconds;
			
			// The plain key is a fixed prefix, a pipe, and the seconds count.
			string skey = "YOUR_SKEY_PREFIX|" + timeOffset;
			
			// Encrypted to base64, then URL-escaped because base64 output may contain +, / and =.
			return WWW.EscapeURL(Encrypt(skey));
		}

		/// <summary>
		/// Builds a new provider on each call and loads the public key from mc_sRSAKey. The false
		/// flag selects PKCS#1 v1.5 padding, which adds random bytes, so the same input gives a
		/// different base64 string each time. Input longer than the key size minus 11 bytes makes
		/// Encrypt throw.
		/// </summary>
		public static string Encrypt(string data)
		{
			string keyXML = mc_sRSAKey;
			RSACryptoServiceProvider encryptor = new RSACryptoServiceProvider();
			encryptor.FromXmlString(keyXML);
			byte[] dataAsBytes = System.Text.Encoding.UTF8.GetBytes(data);
			byte[] encryptedBytes = encryptor.Encrypt(dataAsBytes,false); 
			return Convert.ToBase64String(encryptedBytes);
		}

		/// <summary>
		/// Returns the local offset from UTC at this moment, daylight saving included, as a seconds
		/// string: UTC+9 gives "32400" and UTC-5 gives "-18000".
		/// </summary>
		public static string GetUtcOffsetSeconds()
		{	
			System.TimeZone timeZone = TimeZone.CurrentTimeZone;
			return timeZone.GetUtcOffset(DateTime.Now).TotalSeconds.ToString();
		}
		
		/// <summary>
		/// Torbetia auth base for the current target; TQ and any unlisted target get an empty
		/// string, so URLs built from it hold only the path.
		/// </summary>
		public string TorbetiaAuthUrl {
			get {
                switch (EVDALIX.Environment.Instance.Target)
                {
                    case EnvironmentField.Target.Dev:
                        return DEV_TorbetiaAuthUrl;
                    case EnvironmentField.Target.DQ:
                        return QA_TorbetiaAuthUrl;
                    case EnvironmentField.Target.Review:
                        return REVIEW_TorbetiaAuthUrl;
                    case EnvironmentField.Target.Live:
                        return REAL_TorbetiaAuthUrl;
                    default:
                        return string.Empty;
                }
			}
		}
		
		/// <summary>
		/// Genesis API base, chosen per target in the same way as TorbetiaAuthUrl and empty for TQ
		/// and unlisted targets.
		/// </summary>
		public string GenesisApiUrl {
			get {
                switch (EVDALIX.Environment.Instance.Target)
                {
                    case EnvironmentField.Target.Dev:
                        return DEV_GenesisApiUrl;
                    case EnvironmentField.Target.DQ:
                        return QA_GenesisApiUrl;
                    case EnvironmentField.Target.Review:
                        return REVIEW_GenesisApiUrl;
                    case EnvironmentField.Target.Live:
                        return REAL_GenesisApiUrl;
                    default:
                        return string.Empty;
                }
			}
		}
		
		/// <summary>
		/// In-memory access token; both auth handlers set it and then copy it into
		/// CachedTorbetiaAccessToken.
		/// </summary>
		public string TorbetiaAccessToken
		{
			get;
			set;
		}

		/// <summary>
		/// Persists through EVDALIX.PlayerPrefs and trims on both read and write, and a missing
		/// entry reads as empty. The setter calls Trim on the value, so the value must not be null.
		/// </summary>
		public string CachedTorbetiaAccessToken
		{
			get
			{
				return EVDALIX.PlayerPrefs.GetString(mc_sAccessTokenString, string.Empty).Trim();
			}
			set
			{
				string accessTokenString = value.Trim();
				EVDALIX.PlayerPrefs.SetString(mc_sAccessTokenString, accessTokenString);
			}
		}
		
		public int GameID
		{
			get
			{
				return m_nGameID;
			}
			set
			{
				m_nGameID = value;
			}
		}

		/// <summary>
		/// The setter ignores the value passed in. It picks the token for the current target, keeps
		/// the previous one for Review or unlisted targets, and then passes it on to
		/// base.partnerToken.
		/// </summary>
		public override string partnerToken
		{
			get 
			{
				return mc_sPartnerToken;
			}
			set
			{
                switch (EVDALIX.Environment.Instance.Target)
                {
                    case EnvironmentField.Target.Dev:
                        mc_sPartnerToken = "YOUR_DEV_PARTNER_TOKEN";
                        break;
                    case EnvironmentField.Target.DQ:
                        mc_sPartnerToken = "YOUR_DQ_PARTNER_TOKEN";
                        break;
                    case EnvironmentField.Target.TQ:
                        mc_sPartnerToken = "YOUR_TQ_PARTNER_TOKEN";
                        break;
                    case EnvironmentField.Target.Live:
                        mc_sPartnerToken = "YOUR_LIVE_PARTNER_TOKEN";
                        break;
                }
                base.partnerToken = mc_sPartnerToken;
			}
		}
		#endregion

		#region Enumerators
		/// <summary>
		/// Only Guest is acted on: Authorize(MemberType) starts a request just for Guest, and both
		/// auth handlers mark the token as Guest.
		/// </summary>
		public enum MemberType
		{
			Invalid		= 0,

			Guest		= 1,
			
			Facebook	= 2,
			
			Torbetia		= 3,
			
			MAX			= 4,
		}
		#endregion
		
		#region Implementation of MonoBehaviour
		/// <summary>
		/// Singleton setup: the first instance registers itself, while a later one destroys only
		/// this component and returns before base.Awake runs.
		/// </summary>
		public override void Awake () {
			lock(typeof(EvsaVoClient)) {
				if (null == ms_oInstance) {
					ms_oInstance = this;
				} else {
					GameObject.Destroy(this);
					
					return;
				}
			}
			
			base.Awake();

			_wwwClient = gameObject.GetComponent<WWWFormClient>();
			// Assigning runs the partnerToken setter, which swaps in the target's token and pushes
			// it to the base class.
			partnerToken = mc_sPartnerToken;
		}
		#endregion
		
		#region Implementation of AbstractWebClient

		private bool HaveLoginHistory(){

            return false;
		}

		/// <summary>
		/// Goes straight to DoGenesisLogin without a Torbetia request; the result comes back
		/// through SessionTokenValid.
		/// </summary>
		public void GetSessionToken()
		{
				DoGenesisLogin();
		}
		
		/// <summary>
		/// Logs in with the cached Torbetia token. s_key is a freshly encrypted timestamp and
		/// loc_time the local UTC offset. The handler is subscribed before the request so the reply
		/// reaches OnTorbetiaLogin. True is returned even when WWWFormClient drops the request
		/// because another one is still running.
		/// </summary>
		private bool Authorize() 
		{
			WWWForm _obj = new WWWForm();
		
			_obj.AddField("route", "G");
			_obj.AddField("acc_token", CachedTorbetiaAccessToken);
			_obj.AddField("client_id", 1);
			_obj.AddField("d_token", "dummy");
			_obj.AddField("device", "dummy");
			_obj.AddField("s_key", GetSKey());
			_obj.AddField("loc_time", GetUtcOffsetSeconds());
			_obj.AddField("platform", Platform);
			_obj.AddField("app_version", clientVersion);
            

			string url = TorbetiaAuthUrl + "auth_mobile/login";
            
			_wwwClient.PostComplete += new EventHandler<Events.WWWFormEventArgs>(OnTorbetiaLogin);
			_wwwClient.DoFormRequest(url, _obj);

			return true;
		}
        
        //등록, 정보 설정하고, DoGemesisLogin
		private void OnTorbetiaLogin(object sender, Events.WWWFormEventArgs e)
		{
			// Unsubscribes first so later PostComplete events from other requests don't reach this
			// handler; removal works because delegates for the same method and target compare
			// equal.
			_wwwClient.PostComplete -= new EventHandler<Events.WWWFormEventArgs>(OnTorbetiaLogin);
						
			AuthResponse response = JsonRestClient.FromJsonString<AuthResponse>(e.Data);
            
            Authorization auth = response.Auth;

			// On success it stores the user data and token and then asks for the Genesis token;
			// any other code shows the connection error with code -1.
			if (auth.Code == ResultCode.SUCCEEDED)
			{
				AuthorizationData ad = auth.Body;
                
				TorbetiaAccessTokenType = MemberType.Guest;
			
				TorbetiaAccessToken = ad.AccToken;
			
				CachedTorbetiaAccessToken = TorbetiaAccessToken;
                
				USN = ad.Usn;
			
				UserID = ad.UsrId ;
			
				UserNickName = ad.Nickname;
			
				UserMemType = ad.MemType;
			
				UserProfileImage = ad.ImgUrl;
                    
                DoGenesisLogin();
			} else {
				RequestTimedOutNotify("-1");
			}
		}

		/// <summary>
		/// Only Guest starts a request, through RequestGuestRegistration; Facebook, Torbetia and
		/// any other type return false and send nothing.
		/// </summary>
		private bool Authorize(MemberType type) {
			switch (type) {
			case MemberType.Guest:
				
				return RequestGuestRegistration();
				
			case MemberType.Facebook:
			case MemberType.Torbetia:
			default:
                return false;
			}
		}
		
		/// <summary>
		/// Sends the same form as Authorize, without acc_token and with root_yn "N", to the join
		/// endpoint. OnGuestRegister handles the reply, and true is returned whatever WWWFormClient
		/// does with the request.
		/// </summary>
		private bool RequestGuestRegistration()
		{
			WWWForm _obj = new WWWForm();
		
			_obj.AddField("route", "G");
			_obj.AddField("client_id", 1);
			_obj.AddField("d_token", "dummy");
			_obj.AddField("root_yn", "N");
			_obj.AddField("device", "dummy");
			_obj.AddField("s_key", GetSKey());
			_obj.AddField("loc_time", GetUtcOffsetSeconds());
			_obj.AddField("platform", Platform);
			_obj.AddField("app_version", clientVersion);
			
			string url = TorbetiaAuthUrl + "account_mobile/join";
			
			_wwwClient.PostComplete += new EventHandler<Events.WWWFormEventArgs>(OnGuestRegister);
			_wwwClient.DoFormRequest(url, _obj);

			return true;
		}
		
		private void OnGuestRegister(object sender, Events.WWWFormEventArgs e)
		{
			// Detached first, as in OnTorbetiaLogin, so it handles a single response.
			_wwwClient.PostComplete -= new EventHandler<Events.WWWFormEventArgs>(OnGuestRegister);


			// Any exception while parsing or handling shows the connection error with code -3,
			// including one thrown inside DoGenesisLogin; a parsed reply with a non-success code
			// gives -2.
			try
			{
				AuthResponse response = JsonRestClient.FromJsonString<AuthResponse>(e.Data);
				
				Authorization auth = response.Auth;
				
				if (auth.Code == ResultCode.SUCCEEDED)
				{
					AuthorizationData ad = auth.Body;
					
					TorbetiaAccessTokenType = MemberType.Guest;
					
					TorbetiaAccessToken = ad.AccToken;
					
					CachedTorbetiaAccessToken = TorbetiaAccessToken;
					
					USN = ad.Usn;
					
					UserID = ad.UsrId ;
					
					UserNickName = ad.Nickname;
					
					UserMemType = ad.MemType;
					
					UserProfileImage = ad.ImgUrl;
                    
					DoGenesisLogin();

				}
				else {
					RequestTimedOutNotify("-2");
				}
			}
			catch(Exception)
			{
				RequestTimedOutNotify("-3");
			}
		}
		
		/// <summary>
		/// Coroutine that sends raw bytes with the given headers and waits up to 10 seconds. The
		/// wait counts down by Time.deltaTime, so it runs in scaled game time; at 60 frames per
		/// second it ends after about 600 frames. A timeout calls back with false and an empty
		/// string. Otherwise success means an empty error, and the response text is passed either
		/// way.
		/// </summary>
		public static IEnumerator WWWRequest(
		                                     string url, 
		                                     byte[] data, 
		                                     Dictionary<string, string> header, 
		                                     System.Action<bool, string> callback) {
			WWW _client = new WWW(url, data, header);
			float timeOut = 10.0f;
			while(!_client.isDone) {
				yield return null;
				timeOut -= Time.deltaTime;
				if (timeOut <= 0 && !_client.isDone) {
					if (null != callback) {
						callback(false, string.Empty);
					}
					yield break;
				}
			}

			
			if (null != callback) {
				if (String.IsNullOrEmpty(_client.error)) {
					callback(true, _client.text);
				} else {
					callback(false, _client.text);
				}
			}
		}

		// 플랫폼으로 Genesis Login API 전달
		private void DoGenesisLogin()
		{
			// Asks the session service for a one-time token, with a JSON body built by string
			// concatenation from the access token, platform type and room id.
			SingletonNetwork<EVDALIX.SessionService>.Instance.Request("/genesis_ott", "{\"accessToken\":\"" + MyInfo.Instance.AccessToken + "\",\"platform\":\"" + ClientInfo.Instance.PlatformType + "\",\"roomId\":\"" + GameDataInfo.Instance.EvsavoRoomID + "\"}");
			// Assignment replaces any earlier callback. The callback expects msg to be a
			// Dictionary<string, object> holding a string under "token"; it stores that string as
			// the session token and raises SessionTokenValid.
			SingletonNetwork<EVDALIX.SessionService>.Instance.ActionGenesisOTT = delegate(object msg) {
				Dictionary<string, object> temp = msg as Dictionary<string, object>;
				this.m_sSessionToken = (string)temp["token"];
				if (SessionTokenValid != null)
					SessionTokenValid(this, EventArgs.Empty);
			};
		}

		/// <summary>
		/// Reaches the same state as the DoGenesisLogin callback: it passes itself to
		/// responseHelper, parses the body as GenLoginResponse, stores Ott as the session token and
		/// raises SessionTokenValid.
		/// </summary>
		private void OnGenesisLogin(object sender, Events.PostEventArgs e)
		{
			responseHelper(new EventHandler<Events.PostEventArgs>(OnGenesisLogin));

			GenLoginResponse loginResponse = JsonRestClient.FromJsonString<GenLoginResponse>(e.Data);

			m_sSessionToken = loginResponse.Ott;

			if (SessionTokenValid != null)
				SessionTokenValid(this, EventArgs.Empty);
		}
		
		/// <summary>
		/// Only a null token stops here, silently; an empty string still goes on to base.Login.
		/// </summary>
		public override void Login()
		{
			if( m_sSessionToken == null)
			{
				
				return;
			}



			base.Login();
		}
		
		/// <summary>
		/// 네오위즈 플랫폼에 맞는 로그인 객체를 반환합니다.
		/// </summary>
		/// <returns>The user login request.</returns>
		public override Genesis.M4.Web.Data.PartnerUserLoginRequest GetUserLoginRequest()
		{
			// Login properties go in a fixed order: session_token, game_id, vendor_id, channel.
			// With the defaults the last three values are "3", "900" and "mobile". The session
			// token is null if this runs before the Genesis token arrives.
			PartnerUserLoginRequest request = new PartnerUserLoginRequest();
			
			Property sessionTokenProperty = new Property();
			sessionTokenProperty.Name = mc_sSessionTokenProperty;
			sessionTokenProperty.Value = m_sSessionToken;
			
			Property gameIdProperty = new Property();
			gameIdProperty.Name = mc_sGameIdProperty;
			gameIdProperty.Value = m_nGameID.ToString();
			
			Property vendorIdProperty = new Property();
			vendorIdProperty.Name = mc_sVendorIdProperty;
			vendorIdProperty.Value = mc_nVendorID.ToString();
			
			Property channelProperty = new Property();
			channelProperty.Name = msc_sChannelProperty;
			string tempChannel;
			tempChannel = "mobile";
			channelProperty.Value = tempChannel;
			
			request.LoginProperties.Add(sessionTokenProperty);
			request.LoginProperties.Add(gameIdProperty);
			request.LoginProperties.Add(vendorIdProperty);
			request.LoginProperties.Add(channelProperty);
			
			return request;
		}

		#endregion
	
		/// <summary>
		/// Shows the connection-error system dialog with the given code; this file uses it for
		/// every auth failure, codes -1, -2 and -3, not only for timeouts.
		/// </summary>
		private void RequestTimedOutNotify(string srtErroeCode){
			SlotSystemDialogMessage.Instance.ShowSystemMessage(
				SlotSystemDialogMessage.E_SystemMessageId.eConnectionError, srtErroeCode);
		}
	}
}
