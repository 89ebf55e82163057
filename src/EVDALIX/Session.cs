/*
 * Merges the states of the auth, connection, lobby and game network subsystems into one session
 * State and raises ActionChangeState on each change. Awake subscribes to those subsystems' events.
 * A successful login creates the connection session and raises ActionOpen. A logout, or a failed
 * logout, runs Close, which tears the subsystems down and returns to the Startup scene. Update
 * handles the Escape key and turns ShowVideo back on after it has been off for 30 seconds. On the
 * PCS service an hourly repeating timer shows a PopupOverface with a rising hour count.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using ELTATEC;
using EVDALIX.Games;
using EVDALIX.Popup;
using EVDALIX.UI.Lobby;
using EVDALIX.ELTATEC;
using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX
{
    public sealed class Session : BaseSystem<Session>
	{
		#region Define 
		public enum State
		{
			Ready,
			ProgressAuth,
			ProgressConnection,
			ProgressLobby,
			ProgressGame,
			InLobby,
			InGame,
			LocalMode
		}
		#endregion

		#region Attribute
		private State currentState = State.Ready;
		private float timeSpan = 0;
		/// <summary>
		/// Seconds that showVideo must stay false before Update sets it back to true.
		/// </summary>
		private float videoTimeCheck = 30;
		private bool showVideo = true;

		public System.Action<State> ActionChangeState;
		public System.Action ActionOpen;
		public System.Action ActionClose;
		#endregion

		#region Implementation MonoBehaviour
		public override void Initialize()
		{
			base.Initialize();
		}

		protected override void Awake()
		{
			base.Awake();

			// A failed logout is routed to the same handler as a successful one, so both end in
			// Close.
			SingletonNetwork<SessionAuth>.Instance.ActionLoginSuccess += OnAuthLogin;
			SingletonNetwork<SessionAuth>.Instance.ActionLogoutSuccess += OnAuthLogout;
			SingletonNetwork<SessionAuth>.Instance.ActionLogoutFail += OnAuthLogout;
			SingletonNetwork<SessionAuth>.Instance.ActionChangeState += OnChangeAuthState;
			SingletonNetwork<SessionConnection>.Instance.ActionChangeState += OnChangeConnectionState;
			SingletonNetwork<SessionLobby>.Instance.ActionChangeState += OnChangeLobbyState;
			SingletonNetwork<SessionGame>.Instance.ActionChangeState += OnChangeGameState;

			// StartOverface also runs from OnApplicationPause when the app resumes.
			StartOverface();
		}
		#endregion

		#region Attribute
		public State CurrentState
		{
			get
			{
				return this.currentState;
			}
			set
			{
				// The setter logs and notifies listeners even when the new value equals the
				// current state.
				Log(MethodInfo.GetCurrentMethod().Name + " > the state changed: " + value.ToString());

				this.currentState = value;
				if (ActionChangeState != null)
					ActionChangeState(this.currentState);
			}
		}

		SessionAuth.State AuthState
		{
			set { SingletonNetwork<SessionAuth>.Instance.CurrentState = value; }
			get { return SingletonNetwork<SessionAuth>.Instance.CurrentState; }
		}

		SessionConnection.State ConnectionState
		{
			set { SingletonNetwork<SessionConnection>.Instance.CurrentState = value; }
			get { return SingletonNetwork<SessionConnection>.Instance.CurrentState; }
		}

		SessionLobby.State LobbyState
		{
			set { SingletonNetwork<SessionLobby>.Instance.CurrentState = value; }
			get { return SingletonNetwork<SessionLobby>.Instance.CurrentState; }
		}

		SessionGame.State GameState
		{
			set { SingletonNetwork<SessionGame>.Instance.CurrentState = value; }
			get { return SingletonNetwork<SessionGame>.Instance.CurrentState; }
		}

		public string CommandLine { set; get; }

		public bool ShowVideo
		{
			set
			{
				if (value)
				{
					// Resetting timeSpan when enabling means a later switch to false starts the
					// 30-second countdown from zero.
					this.timeSpan = 0.0f;
				}
				this.showVideo = value;
			}
			get
			{
				return showVideo;
			}
		}
		#endregion

		#region Event
		private void OnChangeAuthState(SessionAuth.State state)
		{
			// Every auth state change maps to ProgressAuth, whatever the auth state value is.
			this.CurrentState = Session.State.ProgressAuth;
		}

		private void OnChangeConnectionState(SessionConnection.State state)
		{
			switch (state)
			{
				// Only LocalMode passes through directly; every other connection state counts as
				// ProgressConnection.
				case global::EVDALIX.SessionConnection.State.LocalMode:
					this.CurrentState = Session.State.LocalMode;
					break;
				default:
					this.CurrentState = Session.State.ProgressConnection;
					break;
			}
		}

		private void OnChangeLobbyState(SessionLobby.State state)
		{
			switch (state)
			{
				case global::EVDALIX.SessionLobby.State.JoinLobbySuccess:
					this.CurrentState = Session.State.InLobby;
					break;
				default:
					this.CurrentState = Session.State.ProgressLobby;
					break;
			}
		}

		private void OnChangeGameState(SessionGame.State state)
		{
			switch (state)
			{
				case global::EVDALIX.SessionGame.State.JoinRoomSuccess:
				// Either joining or creating a room successfully puts the session InGame; all
				// other game states count as ProgressGame.
				case global::EVDALIX.SessionGame.State.CreateRoomSuccess:
					this.CurrentState = Session.State.InGame;
					break;
				default:
					this.CurrentState = Session.State.ProgressGame;
					break;
			}
        }
        #endregion

        #region Callback
        public void Open(bool autoLogin)
		{
            Log(MethodInfo.GetCurrentMethod().Name);
            if (autoLogin)
				SingletonNetwork<SessionAuth>.Instance.AutoLogin();
			else
				SingletonNetwork<SessionAuth>.Instance.Login();
		}

		private int PlayingHour { get; set; }
		private void StartOverface()
		{
			if (ClientInfo.Instance.ServiceType == ClientInfo.Service.PCS)
			{
				PlayingHour = 0;
				// Cancelling first keeps a repeated call, such as on resume, from stacking timers.
				// The call also restarts the count at hour 0 with a fresh 3600-second delay.
				CancelInvoke("OpenOverface");
				InvokeRepeating("OpenOverface", 3600f, 3600f);
			}
		}

		private void OpenOverface()
		{
			// Pre-increment makes the first popup receive 1 and the second receive 2.
			PopupOverface popup = PopupOverface.Create(++PlayingHour);
		}

		private void OnAuthLogin(object msg)
		{
			Log(MethodInfo.GetCurrentMethod().Name);
            
			bool b = SingletonNetwork<SessionConnection>.Instance.CreateSession();
			// ActionOpen is raised right after CreateSession is called, whatever that call
			// returns.
			if (ActionOpen != null)
				ActionOpen();
		}

		public void Close()
		{
			Log(MethodInfo.GetCurrentMethod().Name);

            // Subsystems are cleared in the order game, lobby, service, connection, and popups are
            // closed afterwards.
            SingletonNetwork<SessionGame>.Instance.ClearSession();
			SingletonNetwork<SessionLobby>.Instance.ClearSession();
			SingletonNetwork<SessionService>.Instance.ClearSession();
			SingletonNetwork<SessionConnection>.Instance.ClearSession();
			SingletonNetwork<PopupBaseSystem>.Instance.CloseAll();
			SingletonNetwork<SessionAuth>.Instance.CloseExchangePopup();	// call exchange popup close

			// The Startup scene is loaded only when it is not already active, so a Close issued on
			// Startup does not reload it.
			if (!Startup.IsActive)
			{
				CommonTools.LoadScene("Startup", false, true);
			}

			if (ActionClose != null)
				ActionClose();
		}

		private void OnAuthLogout(object msg)
		{
			this.Close();
		}
		#endregion

		#region Engine Life Cycle
		private void Update()
		{
			if (Input.GetKeyUp(KeyCode.Escape))
				OnKeyUpEscape();

			// The timer advances only while showVideo is false. At roughly 60 frames per second,
			// about 1800 frames reach 30 seconds and turn it back on.
			if (this.showVideo == false)
			{
				this.timeSpan += Time.deltaTime;
				if (this.timeSpan >= this.videoTimeCheck)
				{
					this.timeSpan = 0.0f;
					this.showVideo = true;
				}
			}
		}

		private void OnKeyUpEscape()
		{
			// On the Startup screen, Escape quits at once, whatever the session state is.
			if (Startup.IsActive)
			{
				Application.Quit();
				return;
			}
			
			// Escape is ignored while the session is Ready or in any Progress state.
			if (this.CurrentState != State.InLobby && this.CurrentState != State.InGame && this.CurrentState != State.LocalMode)
				return;

			// If the popup system consumes the key, the game and lobby handling below is skipped.
			if (SingletonNetwork<PopupBaseSystem>.Instance.OnKeyUpEscape())
				return;

			//팝업에서 returnkey 처리하고 return 되었을 경우는 아래 코드 실행하지 않는다.
			bool b = OnEscapeGame();
		}

		/// <summary>
		/// Runs the Escape action for whichever screen is active. A visible web view receives the
		/// key but does not stop the chain. Game takes precedence over Lobby, and Lobby over
		/// Startup. The method returns true only when it quits from Startup.
		/// </summary>
		public bool OnEscapeGame()
		{
			if (Popup.PopupWebView.IsVisible)
			{
				Popup.PopupWebView.Instance.OnKeyUpEscape();
			}

			//--- 실행중인 game의 UI OnKeyUp 처리
			if (GameMain.IsActive)
			{
				bool b = GameMain.Instance.OnKeyUpEscape();
				return false;
			}
			else if (Lobby.IsActive)
			{
				PopupEpilogue popupQuit = PopupEpilogue.Create();
				return false;
			}
			else if (Startup.IsActive)
			{
				Application.Quit();
				return true;
			}

			return false;
		}

		void OnApplicationPause(bool state)
		{
			// A false pause state means the app has resumed, so the hourly timer is restarted from
			// zero.
			if (state == false)
			{
				StartOverface();
			}
		}
		#endregion
	}
}
