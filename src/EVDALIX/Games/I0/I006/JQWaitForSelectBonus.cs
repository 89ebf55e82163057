/*
 * Controls one bonus-select button that starts a server feature run. Unlock (with its animation)
 * or Upgrade stores the FeatureRunRequest for a level from 1 to 3, fills in the localized
 * description and turns on that level's extra objects. A click is accepted only once the bonus is
 * unlocked. It subscribes to the client's spinCompleted, invokes the feature and disables the
 * button until the next Upgrade or Unlock. The response is then passed on together with this
 * button's BonusType.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Genesis.M4.BusinessLogic;
using Genesis.M4.Web.Client;
using Genesis.M4.Events;

namespace EVDALIX.Games.I0.I006
{
	public class JQWaitForSelectBonus : MonoBehaviour
	{
		public EventHandler<JQFeatureDataEvent> OnReceiveFeatureData = null;
		public EventHandler<EventArgs> OnClickButton = null;

		[SerializeField]
		public JQSlotMachine.BonusType BonusType;
		
		[SerializeField]
		public List<string> Descriptions;
		[SerializeField]
		private List<BonusAdditionalObject> AdditionalObjects;
		
		[SerializeField]	
		int unlockBonusGemCount = 0;
		
		[SerializeField]
		UILabel DescriptionLabel = null;
		
		[SerializeField]
		UISprite LockSprite = null;
		[SerializeField]
		UISprite UnlockSprite = null;

		[SerializeField]
		Animator UnlockAnimation = null;
		
		[SerializeField]
		GameObject LockObject = null;
		
		[SerializeField]
		GameObject Button;

		[SerializeField]
		string SelectBonusSoundName = string.Empty;

		[SerializeField]
		string UnlockSoundName = string.Empty;

		FeatureRunRequest FeatureRunner = null;

		[SerializeField]
		bool hasBeenUnlock = false;
		
		public bool HasBeenUnlock{
			get{
				return hasBeenUnlock;
			}
		}

		public int CurrentLevel{ get; private set; }
		
		public int UnlockBonusGemCount {
			get { return unlockBonusGemCount; }
		}
		
		public void Start()
		{
			if (Button != null)
				UIEventListener.Get(Button).onClick = OnClick;
		}
		
		public void DisableButton()
		{
			Button.GetComponent<UIButton>().isEnabled = false;
		}
		
		private void EnableButton()	{
			Button.GetComponent<UIButton>().isEnabled = true;
		}

		#region Events
		void OnClick(GameObject go){
			if (HasBeenUnlock) {
				if (OnClickButton != null)
					OnClickButton (this, EventArgs.Empty);
				
				EvsaVoClient.Instance.spinCompleted += OnReceiveFeatureDataComplete;
				// The handler is attached before the request is sent and removes itself when
				// called, so each click gets one callback. The Dev and DQ targets use
				// InvokeFeatureDev.
				if (Environment.Instance.Target == EnvironmentField.Target.Dev || Environment.Instance.Target == EnvironmentField.Target.DQ)
					EvsaVoClient.Instance.InvokeFeatureDev(FeatureRunner);
				else
					EvsaVoClient.Instance.InvokeFeature (FeatureRunner);
				
				PlaySound (SelectBonusSoundName);
				DisableButton();
			}
		}

		void OnReceiveFeatureDataComplete(object sender, SpinResponseEvent e){
			EvsaVoClient.Instance.spinCompleted -= OnReceiveFeatureDataComplete;
			
			if (OnReceiveFeatureData != null)
				OnReceiveFeatureData (this, new JQFeatureDataEvent(this.BonusType, e));
		}

		#endregion

		/// <summary>
		/// Valid levels are 1 to 3; 0, 4 and negative values all count as over.
		/// </summary>
		public static bool IsOverLevel(int level)
		{
			if (level <= 3 && level >=1)
				return false;
			return true;
		}

		public void Upgrade(int level, FeatureRunRequest featureRunner)
		{
			if (IsOverLevel(level) || featureRunner == null)
				return;

			// Upgrade unlocks at once, with no animation, unlike Unlock.
			hasBeenUnlock = true;
			FeatureRunner = featureRunner;
			SetupDescription(level);
			ActiveAdditionalObjects(level);
			EnableButton();
		}

		public void Unlock(int upgradeLevel, FeatureRunRequest featureRunner)
		{
			if (IsOverLevel(upgradeLevel) || featureRunner == null)
				return;

			// For a locked bonus, hasBeenUnlock and the visuals change only when the animator's
			// GenericStateBehaviour state exits. Clicks are therefore ignored until then, even
			// though the button is enabled below.
			if (!hasBeenUnlock) {
				if (UnlockAnimation != null) {
					var lockState = UnlockAnimation.GetBehaviour<GenericStateBehaviour>();
					if (lockState != null) {
						EventHandler<EventArgs> onLockStateExit = null;
						// Unsubscribes itself so later exits of the same state don't repeat the
						// unlock.
						onLockStateExit = (sender, e) => {

							lockState.OnExit -= onLockStateExit;

							SetupDescription(upgradeLevel);
							ActiveAdditionalObjects(upgradeLevel);

							LockSprite.enabled = false;
							UnlockSprite.enabled = true;
							LockObject.SetActive(false);
							Button.SetActive(true);
							hasBeenUnlock = true;
							PlaySound(UnlockSoundName);
						};
						lockState.OnExit += onLockStateExit;
					}
					UnlockAnimation.Play("Idle");
					UnlockAnimation.SetTrigger("Start");
				}
			} else {
				SetupDescription(upgradeLevel);
				ActiveAdditionalObjects(upgradeLevel);
			}

			FeatureRunner = featureRunner;
			EnableButton();
		}
		
		void SetupDescription(int level)
		{
			if (IsOverLevel(level) || level > Descriptions.Count)
				return;
			// The level maps to index level - 1, so level 2 reads Descriptions[1]; a level beyond
			// the list leaves the text unchanged.
			DescriptionLabel.text = SingletonNetwork<LocalizationSystem>.Instance.Localize(Descriptions[level - 1]);	
		}

		void ActiveAdditionalObjects(int level)
		{
			if (IsOverLevel(level) || AdditionalObjects == null || level > AdditionalObjects.Count)
				return;

			// This method only activates objects, so it leaves any objects already on still on.
			var bonusAdditionalObject = AdditionalObjects[level - 1];
			foreach(var o in bonusAdditionalObject.AdditionalObjects)
				o.SetActive(true);
		}

		private void PlaySound(string soundName)
		{
			// Empty names are skipped, and so is a sound that is already playing.
			if (soundName.Equals(string.Empty))
				return;

			var sm = Genesis.Audio.AudioManager.Get ();
			if (sm != null && !sm.IsPlaying (soundName))
				sm.Play (soundName);
		}

		#region DEBUG
		/// <summary>
		/// Inspector menu item that puts the lock visuals back and replays the unlock at level 2
		/// with a new, empty request.
		/// </summary>
		[ContextMenu("Test unlock")]
		void TestUnlock()
		{
			LockSprite.enabled = true;
			UnlockSprite.enabled = false;
			Button.SetActive(false);
			hasBeenUnlock = false;
			LockObject.SetActive(true);
			Unlock(2, new FeatureRunRequest());
		}
		#endregion
	}

	[System.Serializable]
	public class BonusAdditionalObject
	{
		public string Name;
		public List<GameObject> AdditionalObjects;
	}
	/// <summary>
	/// Pairs the response of the feature run with the bonus type of the button that started it.
	/// </summary>
	public class JQFeatureDataEvent: EventArgs
	{
		public JQSlotMachine.BonusType Type;
		public SpinResponseEvent EventData;
		public JQFeatureDataEvent(JQSlotMachine.BonusType type, SpinResponseEvent eventData)
		{
			this.Type = type;
			this.EventData = eventData;
		}
	}
}
