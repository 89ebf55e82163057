using UnityEngine;
using System;
using System.Collections.Generic;

using EVDALIX.Games;
using EVDALIX.ELTATEC;
using EVDALIX.DataPool;
using EVDALIX.Popup;
using EVDALIX.Tools;

namespace EVDALIX.UI.Lobby
{
	public sealed class Startup : UIBaseLayout<Startup>
	{
		[SerializeField] private Startup.StartupFX startupFX;
		[SerializeField] private Startup.ProgressFX progressFX;

		[SerializeField] private List<Startup.StatusObject> statuses;

		[SerializeField] private GameObject loginButton;
		[SerializeField] private GameObject retryButton;
		[SerializeField] private GameObject csButton;
		[SerializeField] private UILabel errorMessage;
		[SerializeField] private UILabel version;
		[SerializeField] private UILabel commandLine;

		public enum State
		{
			Ready, ReadyToLogin, Done
		}

		private State currentState = State.Ready;
		public State CurrentState {
			get { return this.currentState; }
			set {
				this.currentState = value;

				if(this.ActionChangeState != null)
				{
					this.ActionChangeState(this.currentState);
				}
			}
		}

		public Action<State> ActionChangeState;

		#region - Unity -
		protected override void Awake()
		{
			base.Awake();

			this.Initialize();
			this.SetupConfig();
		}
		#endregion

		public override void Initialize()
		{
			SettingSystem.Instance.Initialize();
			Environment.Instance.Initialize();

			SoundSystem.Instance.Initialize();
			ApplicationSystem.Instance.Initialize();
			GraphicSystem.Instance.Initialize();
			Vibration.Instance.Initialize();
			DebugSystem.Instance.Initialize();
			VideoAdsSystem.Instance.Initialize();

			UserTracking.Instance.Initialize();
			LocalModeLogSystem.Instance.Initialize();

			BannerSystem.Instance.Initialize();
			CachedImage.Instance.Initialize();

			GameModule.Instance.Initialize();

			KLPDispatcher.Instance.Initialize();

			Session.Instance.Initialize();

			SessionConfig.Instance.Initialize();
			SessionAuth.Instance.Initialize();
			SessionConnection.Instance.Initialize();
			SessionLobby.Instance.Initialize();
			SessionGame.Instance.Initialize();
			SessionService.Instance.Initialize();
		}

		#region - Unity -
		private void Start()
		{
			this.SetupUI();
			this.SetupFX();
		}

		private void OnEnable()
		{
			Session.Instance.ActionOpen += this.OnOpenSession;
			Session.Instance.ActionClose += this.OnCloseSession;
			Session.Instance.ActionChangeState += this.OnChangeSessionState;

			GraphicSystem.Instance.SetupFrameRate(false);
		}

		private void OnDisable()
		{
			Session.Instance.ActionOpen -= this.OnOpenSession;
			Session.Instance.ActionClose -= this.OnCloseSession;
			Session.Instance.ActionChangeState -= this.OnChangeSessionState;

			GraphicSystem.Instance.SetupAntiAliasing(false);
		}

		private void OnApplicationPause(bool state)
		{
#if UNITY_ANDROID
			if (!state)
			{
				bool CheckVersion = this.CheckVersion();
			}
#endif
		}
		#endregion

		private void SetupUI()
		{
			CommonTools.SetActive(loginButton, false);
			CommonTools.SetActive(retryButton, false);
			CommonTools.SetActive(csButton, false);
			CommonTools.SetActive(errorMessage, false);

			foreach (Startup.StatusObject stateObject in statuses)
			{
				CommonTools.SetActive(stateObject.targetObject, false);
			}

			if(this.version != null)
			{
				string target = (Environment.Instance.Target == EnvironmentField.Target.Live) ? "v " : Environment.Instance.Target.ToString() + " ";
				this.version.text = target + Environment.Instance.Version;
			}

			PopupScreenBorder popupScreenBorder = PopupScreenBorder.Create();
		}

		private void SetupFX()
		{
			if(progressFX.target != null)
			{
				this.progressFX.target.playAutomatically = true;
				this.UpdateProgress(Startup.ProgressFX.Speed.Stop);
			}

			if(this.startupFX.target != null)
			{
                string clipName = (Session.Instance.CurrentState == Session.State.Ready) ? startupFX.animationGRB.name : startupFX.animationLogin.name;
                float duration = CommonTools.PlayAnimation(this.startupFX.target, clipName, 1f);

				this.Invoke("OnTimeout", duration);
			}
			else
			{
				this.OnTimeout();
			}
		}

		private void OnTimeout()
		{
			this.CurrentState = State.Done;
		}

		#region - Config -
		private void SetupConfig()
		{
			SessionConfig.Instance.Setup((SessionConfig.ErrorCode code, string message) =>
			{
				string popupMessage = string.Empty;

				if(code == SessionConfig.ErrorCode.None)
				{
					this.OnStartup();
					return;
				}
				else
				{
					popupMessage = "POPUP.MESSAGE.ConfigLost";
				}

				if(code != SessionConfig.ErrorCode.None)
				{
					PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Error.Title", popupMessage, 10f, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
					popup.ActionCommand = (PopupMessage.Command command) => {
						popup.ActionCommand = null;
						Application.Quit();
					};
				}
			});
		}
		#endregion

		#region - Startup -
		private void OnStartup()
		{
#if UNITY_ANDROID
			if(!this.CheckVersion())
			{
				this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > need to upgrade.");
				return;
			}
#endif

			SessionAuth.Instance.CheckMaintenance(() => {
				this.Log("Check Maintenance");
				SessionAuth.Instance.CheckPPPermissions(() => {
					this.Log("Check PP Permissions");
					SessionAuth.Instance.CheckImeiTerms(() => {
						this.Log("Check Imei Terms");
						this.Login();
					});
				});
			});
		}

		private bool CheckVersion()
		{
			if(!CommonTools.NeedToUpgrade())
			{
				return true;
			}

			PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.NeedToUpgrade.Title", "POPUP.MESSAGE.NeedToUpgrade", 10f, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
			popup.ActionCommand = (PopupMessage.Command command) =>
			{
				popup.ActionCommand = null;

				Application.OpenURL(ConfigInfo.Instance.FindInfo("app_info.install_url"));
			};

			return false;
		}

		private bool Login()
		{
			if(Session.Instance.CurrentState == Session.State.Ready)
			{
				this.OnLogin(true);
			}
			else if(SessionAuth.Instance.CurrentState == SessionAuth.State.LogoutFromDashboard)
			{
				CommonTools.SetActive(loginButton, true);
			}
			else
			{
				CommonTools.SetActive(csButton, true);
				CommonTools.SetActive(retryButton, true);
			}

			return true;
		}

		private void OnLogin(bool autoLogin)
		{
			CommonTools.SetActive(loginButton, false);
			CommonTools.SetActive(retryButton, false);
			CommonTools.SetActive(errorMessage, false);

			Session.Instance.Open(autoLogin);
			this.StartProgress();
		}

		private void OnClickLogin()
		{
			this.OnLogin(false);
		}

		private void OnClickRetry()
		{
			this.OnLogin(true);
		}
		#endregion

		private void OnShowLogin()
		{
			GraphicSystem.Instance.SetupAntiAliasing(true);

			SessionAuth.State stateAuth = SessionAuth.Instance.CurrentState;
			if(stateAuth == SessionAuth.State.AutoLoginFail)
			{
				this.OnLogin(false);
			}
			else
			{
				this.CurrentState = State.ReadyToLogin;
			}
		}

		#region - Not Owner -
		private void OnClickCS()
		{
			SessionAuth.Instance.OpenCustomerCenter();
		}
		#endregion

		#region - Handle -
		private void OnOpenSession()
		{

		}

		private void OnCloseSession()
		{
			if(SessionAuth.Instance.CurrentState == SessionAuth.State.AutoLoginFail)
			{
				if((CurrentState == State.ReadyToLogin) || (CurrentState == State.Done))
				{
					this.OnLogin(false);
				}
			}
			else
			{
				CommonTools.SetActive(csButton, true);
				CommonTools.SetActive(retryButton, true);
				CommonTools.SetActive(errorMessage, true);
			}

			this.StopProgress();
		}

		private void OnChangeSessionState(Session.State state)
		{
			Startup.StatusObject target = statuses.Find(x => (x.state == state));
			if(target != null)
			{
				CommonTools.SetActive(target.targetObject, true);

				foreach (Startup.StatusObject temp in statuses)
				{
					if(target.targetObject == temp.targetObject)
					{
						continue;
					}

					CommonTools.SetActive(temp.targetObject, false);
				}
			}

			switch(state)
			{
				case Session.State.ProgressAuth:
				case Session.State.ProgressConnection:
					this.UpdateProgress(Startup.ProgressFX.Speed.Slow);
					break;
				case Session.State.ProgressLobby:
				case Session.State.ProgressGame:
					this.UpdateProgress(Startup.ProgressFX.Speed.Normal);
					break;
				case Session.State.InLobby:
				case Session.State.InGame:
					this.UpdateProgress(Startup.ProgressFX.Speed.Fast);
					break;
			}
		}
		#endregion

		#region - Progress -
		[Serializable]
		private class ProgressFX
		{
			[SerializeField] public Animation target;

			[SerializeField] public float slowSpeed = 0.1f;
			[SerializeField] public float normalSpeed = 0.2f;
			[SerializeField] public float fastSpeed = 1f;

			public enum Speed
			{
				Stop, Slow, Normal, Fast
			}
		}

		[Serializable]
		private class StartupFX {
            [SerializeField] public Animation target;
            [SerializeField] public AnimationClip animationGRB;
            [SerializeField] public AnimationClip animationLogin;
		}

		[Serializable]
		private class StatusObject
		{
			[SerializeField] public Session.State state;
			[SerializeField] public GameObject targetObject;
		}

		private void StartProgress()
		{
			if(this.progressFX.target != null)
			{
				this.progressFX.target.playAutomatically = true;
				CommonTools.PlayAnimation(this.progressFX.target, 1f);

				this.UpdateProgress(Startup.ProgressFX.Speed.Slow);
			}
		}

		private void StopProgress()
		{
			if(this.progressFX.target != null)
			{
				this.progressFX.target.playAutomatically = false;
				CommonTools.StopAnimation(this.progressFX.target);

				this.UpdateProgress(Startup.ProgressFX.Speed.Stop);
			}
		}

		private void UpdateProgress(Startup.ProgressFX.Speed speed)
		{
			if(this.progressFX.target != null)
			{
				AnimationState animationState = this.progressFX.target[this.progressFX.target.clip.name];

				float spped = 0f;
				if(speed == Startup.ProgressFX.Speed.Fast)
				{
					spped = this.progressFX.fastSpeed;
				}
				else if(speed == Startup.ProgressFX.Speed.Normal)
				{
					spped = this.progressFX.normalSpeed;
				}
				else if(speed == Startup.ProgressFX.Speed.Slow)
				{
					spped = this.progressFX.slowSpeed;
				}
				else if(speed == Startup.ProgressFX.Speed.Stop)
				{
					spped = 0f;
				}
				else
				{
					spped = 0f;
				}

				animationState.speed = spped;
			}
		}

		private void OnUpdateProgress()
		{
			if(Session.Instance.CurrentState < Session.State.ProgressLobby)
			{
				this.UpdateProgress(Startup.ProgressFX.Speed.Stop);
			}
		}
		#endregion
	}
}
