/*
 * Tracks the client's lobby state and turns server notifications into callbacks and UI actions.
 * Every assignment to CurrentState logs and raises ActionChangeState, so JoinLobby and LeaveLobby
 * report their steps through it. Awake registers answer callbacks by handler name; the
 * forwarded-object handler replaces the broadcast list, and the notice handler shows a popup by
 * announce type before raising its action. LoadLobby waits for the startup screen to report Done
 * before the guarded scene load in OnLoadLobby. Broadcast refreshes go through Unity's delayed
 * Invoke, cancelled whenever a refresh actually runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

using ELTATEC;
using EVDALIX.DataPool;

namespace EVDALIX
{
	public sealed class SessionLobby : BaseSystem<SessionLobby> 
	{
        //-- Type --//	
        public enum State
		{
			Ready			 = 0,
			
			InitLobbyWait	 = 1,
			InitLobbySuccess = 2,
			InitLobbyFail	 = 3,
			
			JoinLobbyWait	 = 4,
			JoinLobbySuccess = 5,
			JoinLobbyFail	 = 6,
	
			LeaveLobbyWait	 = 7,
			LeaveLobbySuccess= 8,
			LeaveLobbyFail	 = 9,
		};
		
		//-- Field --//	
		private State currentState = State.Ready;
		
        public Action<State> ActionChangeState;
        public Action<object> ActionInitLobby;
        public Action<object> ActionJoinLobby;
        public Action<object> ActionLeaveLobby;
		
		public Action<object> ActionPMSNotify;
		public Action<object> ActionChangeMoneyNotify;
		public Action<object> ActionUpdateBroadcastingNotify;
		public Action<object> ActionAddMsgNotify;
		public Action<object> ActionForwardObject;
		public Action<object> ActionNotice;
		
		//-- Property --//	
		public State CurrentState	{ 
			get { return this.currentState; } 
			// The setter does not compare with the old value, so assigning the same state again
			// still logs and raises ActionChangeState.
			set { 
				this.Log(MethodBase.GetCurrentMethod().Name + " > the state changed: " + value.ToString());
				this.currentState = value;
				if (this.ActionChangeState != null)
					this.ActionChangeState(this.currentState);
			} 
		}
		
		/// <summary>
		/// These wrappers read and write the state of the shared network singletons directly, so
		/// setting one changes that session object's state for all its users.
		/// </summary>
		private Session.State SessionState	{ 
			get { return SingletonNetwork<Session>.Instance.CurrentState; } 
			set { SingletonNetwork<Session>.Instance.CurrentState = value; } 
		}
		
		private SessionAuth.State AuthState	{ 
			get { return SingletonNetwork<SessionAuth>.Instance.CurrentState; } 
			set { SingletonNetwork<SessionAuth>.Instance.CurrentState = value; } 
		}
		
		private SessionConnection.State ConnectionState	{ 
			get { return SingletonNetwork<SessionConnection>.Instance.CurrentState; } 
			set { SingletonNetwork<SessionConnection>.Instance.CurrentState = value; } 
		}
		
		private SessionGame.State GameState	{ 
			get { return SingletonNetwork<SessionGame>.Instance.CurrentState; } 
			set { SingletonNetwork<SessionGame>.Instance.CurrentState = value; } 
		}

		//-- Method --//		
		protected override void Awake()
		{
            base.Awake();
			// The strings match the private handler names below, so renaming either handler means
			// changing the string here too.
			Singleton<ELTATEC.NoticeNtf>       .Instance.AddAnswerCallback(this, "OnNoticeNtf");
			Singleton<ELTATEC.ForwardObject>   .Instance.AddAnswerCallback(this, "OnForwardObject");
			
			SingletonNetwork<SessionConnection>.Instance.ActionConnectionClosed += this.OnConnectionClosed;
		}
		
		// ---------------------------------------------------------------------
		// Network Interface
		// ---------------------------------------------------------------------
		
		#region [Network]
		private void OnConnectionClosed(object message)
		{
			this.Log(MethodBase.GetCurrentMethod().Name);
		}
		
		public void JoinLobby()
		{
			this.Log(MethodBase.GetCurrentMethod().Name);
			
			this.CurrentState = State.JoinLobbyWait;
			// Joining completes in the same call, so listeners see JoinLobbyWait then
			// JoinLobbySuccess at once, and ActionJoinLobby receives null.
			this.OnJoinLobby(null);
		}

		private void OnJoinLobby(object message)
		{
			this.Log(MethodBase.GetCurrentMethod().Name);
			this.CurrentState = State.JoinLobbySuccess;
			
			if (this.ActionJoinLobby != null)
				this.ActionJoinLobby(message);
		}
		
		public void LoadLobby()
		{
			this.Log(MethodBase.GetCurrentMethod().Name);
			
			// If the startup screen is still running, the scene load waits until it reports Done.
			// The handler removes itself the first time Startup changes to Done, so it loads only
			// once.
			if (UI.Lobby.Startup.IsActive)
			{
				if (UI.Lobby.Startup.Instance.CurrentState == UI.Lobby.Startup.State.Done)
					OnLoadLobby();
				else
				{
					// Declaring the variable before the lambda lets the lambda capture it and
					// unsubscribe its own delegate.
					Action<UI.Lobby.Startup.State> onStartupState = null;
					onStartupState = state => {
						if (state == UI.Lobby.Startup.State.Done)
						{
							UI.Lobby.Startup.Instance.ActionChangeState -= onStartupState;
							OnLoadLobby();
						}
					};
					UI.Lobby.Startup.Instance.ActionChangeState += onStartupState;
				}
			}
			else
				OnLoadLobby();
		}
		
		private void OnLoadLobby()
		{
			// Both checks return without retrying, so a LoadLobby made while disconnected or
			// outside the InLobby session state loads nothing.
			if (!ELTATEC.KLPConnector.Instance.Connected)
				return;
			if (SingletonNetwork<Session>.Instance.CurrentState != Session.State.InLobby)
				return;
				
			Tools.CommonTools.LoadScene("Lobby", false, true);
		}
		
		public void LeaveLobby()
		{
			this.Log(MethodBase.GetCurrentMethod().Name);
			
			// Only the wait state is set here; nothing in this class moves it on to
			// LeaveLobbySuccess or LeaveLobbyFail.
			this.CurrentState = State.LeaveLobbyWait;
		}
		
		private void OnUpdateBroadcastingNotify()
		{
			// CancelInvoke drops every pending scheduled call of this method, so one run clears
			// the rest. Example: three UpdateBroadcastingNotify calls within a few seconds fire
			// once, 20 seconds after the first.
			CancelInvoke("OnUpdateBroadcastingNotify");
			if (this.ActionUpdateBroadcastingNotify != null)
				this.ActionUpdateBroadcastingNotify(null);
		}
		
		public void UpdateBroadcastingNotify()
		{
			// Each call adds another scheduled call 20 seconds later rather than restarting a
			// timer.
			Invoke("OnUpdateBroadcastingNotify", 20);
		}
		#endregion
		
		public void ClearSession()
		{
			this.Log(MethodBase.GetCurrentMethod().Name);
			
			// Only a completed join is left; in the wait states nothing is sent before clearing.
			if (this.CurrentState == State.JoinLobbySuccess)
				this.LeaveLobby();
			
			this.ClearMessage();
		}
		
		// ---------------------------------------------------------------------
		// Answer Handler
		// ---------------------------------------------------------------------
		
		private void OnForwardObject(object message)
		{
			this.Log(MethodBase.GetCurrentMethod().Name);
			
			ForwardFromObject request = message as ForwardFromObject;
			if (request == null) {
				this.Error(MethodBase.GetCurrentMethod().Name + " > invalid message");
				return;
			}
			// The casts below need header and body objects holding every key with these types; a
			// missing key or other type throws out of the handler.
			var json = MiniJSON.Json.Deserialize(request.Message) as Dictionary<string, object>;
			var header = json ["header"] as Dictionary<string, object>;
			var body = json ["body"] as Dictionary<string, object>;

			List<BroadcastData> broadcastList = new List<BroadcastData> ();
			broadcastList.Add (
				new BroadcastData {
					GSN = (long)header["gsn"],
					Machine = (string)header["slot"],
					Type = (string)header["type"],
					Win = (long)body["win_money"],
					ProfileImage = (string)body["profile_image"],
					NickName = (string)body["nickname"],
					});
			// Each forwarded message replaces the whole list with one entry rather than adding to
			// it.
			Singleton<BroadcastInfo>.Instance.BroadcastDatas = broadcastList;

			// Calling the refresh directly also cancels any delayed refresh still pending.
			OnUpdateBroadcastingNotify ();
			if (this.ActionForwardObject != null)
				this.ActionForwardObject(message);
		}
		
		private void OnNoticeNtf(object message)
		{
			this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
			
			NtfNotice request = message as NtfNotice;
			if (request == null) {
				this.Error(MethodBase.GetCurrentMethod().Name + " > invalid message");
				return;
			}
			
			ELTATEC.EN_ANNOUNCE_TYPE type = ELTATEC.EN_ANNOUNCE_TYPE.EN_ANNOUNCE_UNKNOWN;

			// The first field holds the type number and the rest is the text. Example:
			// "1$Hello$World" gives type 1 and text "Hello\nWorld"; an empty or non-numeric first
			// field leaves the type unknown.
			var body = request.NoticeMessage.Split('$');
			if (body.Length > 0)
			{
				try
				{
					type = (ELTATEC.EN_ANNOUNCE_TYPE)System.Convert.ToInt32(body[0]);
				}
				catch (System.FormatException)
				{
					type = ELTATEC.EN_ANNOUNCE_TYPE.EN_ANNOUNCE_UNKNOWN;
				}
			}
			
			var notice = string.Empty;
			for (var i=1; i<body.Length; ++i)
			{
				notice += body[i] + "\n";
			}
			// Trailing empty fields add only newlines, so "1$a$" yields "a".
			var msg = notice.TrimEnd('\n');

			// Types not listed show no popup, but ActionNotice is still raised.
			switch (type)
			{
			case ELTATEC.EN_ANNOUNCE_TYPE.EN_ANNOUNCE_NOTICE:
			case ELTATEC.EN_ANNOUNCE_TYPE.EN_ANNOUNCE_INSPECTION_SOON:
				Popup.PopupNotice.Create(msg, 0);
				break;

			case ELTATEC.EN_ANNOUNCE_TYPE.EN_ANNOUNCE_INSPECTION_INSTANTLY:
				Popup.PopupMessage popup = Popup.PopupMessage.Create(
					"POPUP.MESSAGE.Notice.Title",
					msg,
					10f,
					Popup.PopupMessage.Type.Ok,
					UIWidget.Pivot.Center
					);
				// Any command closes the application; clearing ActionCommand first keeps the
				// handler from running twice.
				popup.ActionCommand = (command) => {
	                popup.ActionCommand = null;
					Application.Quit();
				};
				break;
			}
			
			if (this.ActionNotice != null)
				this.ActionNotice(message);
		}
	}
}
