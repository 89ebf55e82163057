/*
 * Colors a game's menu bar widgets and keeps its balance, level label, level gauge, avatar and
 * local-mode marker in step with the player-info and session singletons. In play mode, enabling
 * subscribes to their change events and pulls the current values at once, and disabling
 * unsubscribes. A checkbox toggles a separate menu popup. The exit, settings and pay-table
 * handlers uncheck that box before passing control to GameMain.
 */
using UnityEngine;


using EVDALIX.Tools;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC;
using Room = EVDALIX.ELTATEC.Room;
using EVDALIX.Popup;
using EVDALIX.UI;

namespace EVDALIX.Games
{
	[AddComponentMenu("EVDALIX/GAMES/Menu")]
	[ExecuteInEditMode]
	public class GameMenu : PopupBase
	{
		[SerializeField]
		protected Color backgroundColor	= Color.white;
		[SerializeField]
		protected Color foregroundColor	= Color.white;
		[SerializeField]
		protected Color textColor		= Color.white;

		[SerializeField]
		protected UIWidget[] backgroundWidgets;
		[SerializeField]
		protected UIWidget[] foregroundWidgets;
		[SerializeField]
		protected UIWidget[] textWidgets;

		[SerializeField]
		protected UILabel balance;
		[SerializeField]
		protected UISprite[] levelGauge;
		[SerializeField]
		protected UILabel levelText;

		[SerializeField]
		protected UIWWWTexture avatar;
		[SerializeField]
		protected UICheckbox menuButton;
		[SerializeField]
		protected PopupBase menuPopup;
		[SerializeField]
		protected GameObject localMode;
		
		/// <summary>
		/// Index into levelGauge: 0 for the normal gauge, 1 for the max-level gauge.
		/// CheckLevelGauge sets it, and OnUpdateLevelInfo reads it to pick which sprite gets the
		/// fill.
		/// </summary>
		private int isMaxLevel = 0;

		protected override void Awake()
		{
			base.Awake();

			SetupUI();
		}

		/// <summary>
		/// Overwrites the inspector colors and repaints the widgets immediately.
		/// </summary>
		public void Initialize(Color background, Color foreground, Color text)
		{
			backgroundColor	= background;
			foregroundColor	= foreground;
			textColor		= text;

			SetupUI();
		}

		/// <summary>
		/// Paints each widget group in its color, then shows the gauge that matches the current
		/// level. None of the three widget arrays may be null, since foreach over a null array
		/// throws.
		/// </summary>
		public void SetupUI()
		{
			foreach(UIWidget widget in backgroundWidgets)
				widget.color	= backgroundColor;

			foreach(UIWidget widget in foregroundWidgets)
				widget.color	= foregroundColor;

			foreach(UIWidget widget in textWidgets)
				widget.color	= textColor;

			CheckLevelGauge();
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// Events are wired only in play mode, so edit-mode enabling leaves the singletons'
			// events untouched.
			if(Application.isPlaying)
			{
				SingletonNetwork<Session>.Instance.ActionChangeState	+= OnChangeSessionState;

				Singleton<MyInfo>.Instance.ActionUpdateProfileImage		+= OnUpdateProfileImage;
				Singleton<MyInfo>.Instance.ActionUpdateAssetInfo		+= OnUpdateAssetInfo;
				Singleton<MyInfo>.Instance.ActionUpdateLevelInfo		+= OnUpdateLevelInfo;

				// Each handler runs once here so the widgets show current values without waiting
				// for the first change event.
				OnUpdateProfileImage();
				OnUpdateAssetInfo();
				OnUpdateLevelInfo();
				OnChangeSessionState(SingletonNetwork<Session>.Instance.CurrentState);
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			if(Application.isPlaying)
			{
				SingletonNetwork<Session>.Instance.ActionChangeState	-= OnChangeSessionState;

				Singleton<MyInfo>.Instance.ActionUpdateProfileImage		-= OnUpdateProfileImage;
				Singleton<MyInfo>.Instance.ActionUpdateAssetInfo		-= OnUpdateAssetInfo;
				Singleton<MyInfo>.Instance.ActionUpdateLevelInfo		-= OnUpdateLevelInfo;
			}
		}

		private void CheckLevelGauge()
		{
			// At or above MaxLevel, gauge 1 is shown and gauge 0 hidden; otherwise the reverse.
			// levelGauge therefore needs at least two entries.
			if(Singleton<MyInfo>.Instance.Level.Level >= Singleton<MyInfo>.Instance.Level.MaxLevel)
			{
				//MAX LEVEL
				isMaxLevel = 1;
				CommonTools.SetActive(levelGauge[1], true);
				CommonTools.SetActive(levelGauge[0], false);
			}
			else
			{
				isMaxLevel = 0;
				CommonTools.SetActive(levelGauge[0], true);
				CommonTools.SetActive(levelGauge[1], false);
			}
		}

		private void OnChangeSessionState(Session.State state)
		{
			// The marker is visible only while the session is in LocalMode.
			CommonTools.SetActive(localMode, Session.State.LocalMode == state);
		}

		protected void OnUpdateProfileImage()
		{
			if(null != avatar)
				avatar.Load(Singleton<MyInfo>.Instance.ProfileImage);
		}

		protected void OnUpdateAssetInfo()
		{
			if(null != balance)
				balance.text	= CommonTools.MoneyFormat(Singleton<MyInfo>.Instance.Balance, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
		}

		protected void OnUpdateLevelInfo()
		{
			// Runs first so that isMaxLevel matches the current level before the fill is written
			// to that gauge.
			CheckLevelGauge();

			if(null != levelText)
				levelText.text	= "Lv." + Singleton<MyInfo>.Instance.Level.Level.ToString();

			if(null != levelGauge[isMaxLevel])
			{
				// The fill is progress within the current level. For example, MinExp 100, MaxExp
				// 300 and Exp 250 give upGrade 200, now 150 and a fill of 0.75. A zero span yields
				// 0 instead of a division by zero.
				long upGrade	= Singleton<MyInfo>.Instance.Level.MaxExp - Singleton<MyInfo>.Instance.Level.MinExp;
				long now		= Singleton<MyInfo>.Instance.Level.Exp - Singleton<MyInfo>.Instance.Level.MinExp;

				levelGauge[isMaxLevel].fillAmount	= (0 == upGrade) ? 0.0f : (now / (float)upGrade);
			}
		}

		protected void OnCheckMenu(bool check)
		{
			// Opens the menu popup when checked and closes it when unchecked. Without an assigned
			// popup, nothing happens.
			if(menuPopup)
			{
				if(check)
					menuPopup.Open(null, true);
				else
					menuPopup.Close();
			}
		}

		protected virtual void OnClickExit()
		{
			// Clears the menu toggle before leaving the game.
			if(menuButton)
				menuButton.isChecked	= false;

			GameMain.Instance.ExitGame(Room.EXIT_TYPE.RESERVE_EXIT, null, 0L, INVITEE_SEAT.INVITEE_SEAT_NONE);
		}

		protected virtual void OnClickSettings()
		{
			if(menuButton)
				menuButton.isChecked	= false;

			GameMain.Instance.ShowSettings();
		}

		protected virtual void OnClickPayTable()
		{
			if(menuButton)
				menuButton.isChecked	= false;

			GameMain.Instance.ShowPayTable();
		}

		/// <summary>
		/// Empty hook that subclasses can override.
		/// </summary>
		protected virtual void Update()
		{
		}
	}
}
