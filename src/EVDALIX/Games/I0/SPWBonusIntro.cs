/*
 * Plays a queue of bonus intro animations one after another and tells the dialog message when the
 * queue runs out. Callers fill the queue with addAnim and then call playFirstAnim, which sets the
 * intro label text, starts the brand clip on animator layer 1 and calls play. Each play call takes
 * the head id, picks the sound, sprite names and clip index for it, plays that clip on layer 0 and
 * schedules the next call through a coroutine. When no ids remain, the list is cleared and
 * SPWDialogMsg.animationFinish is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Genesis;
using Genesis.Audio;

namespace EVDALIX.Games.I0
{
	public class SPWBonusIntro : MonoBehaviour {
		[SerializeField]
		SPWBonusLabel label;
		[SerializeField]
		SPWSlotDialogMessage SPWDialogMsg;
		[SerializeField]
		Animator anim;
		[SerializeField]
		AnimationClip[] clip;
		[SerializeField]
		AnimationClip brandClip;
		[SerializeField]
		UISprite[] sprite;
		[SerializeField]
		UILabel freeSpinLabel;

		int animId = 0;
		List<int> animList = new List<int>();


		void Start()
		{
			freeSpinLabel.text = SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.QUEST.MISSION.SHORT10");
		}


		/// <summary>
		/// Consumes one queued id per call; ids 1 to 3 share clip 1 and differ only in sprite
		/// names, and ids 6 and 7 share clip 4.
		/// </summary>
		void play()
		{
			AudioManager am = AudioManager.Get();

			if(animList.Count > 0)
			{
				switch(animList[0])
				{
				case 0:
					am.Play("Bonus.Normal_SpinIn");
					animId = 0;
					break;
				case 1:
					am.Play("Bonus.Multiplier_Intro");
					sprite[0].spriteName = "Multis_x9";
					sprite[1].spriteName = "MultiMans_x3";
					sprite[2].spriteName = "MultiMans_x3";
					animId = 1;
					break;
				case 2:
					am.Play("Bonus.Multiplier_Intro");
					sprite[0].spriteName = "Multis_x4";
					sprite[1].spriteName = "MultiMans_x2";
					sprite[2].spriteName = "MultiMans_x2";
					animId = 1;
					break;
				case 3:
					am.Play("Bonus.Multiplier_Intro");
					sprite[0].spriteName = "Multis_x6";
					sprite[1].spriteName = "MultiMans_x3";
					sprite[2].spriteName = "MultiMans_x2";
					animId = 1;
					break;
				case 4:
					am.Play("Bonus.Multiplier_Intro");
					animId = 2;
					break;
				case 5:
					am.Play("Bonus.Multiplier_Intro");
					sprite[2].spriteName = "MultiMans_x3";
					animId = 3;
					break;
				case 6:
					am.Play("Bonus.Spin_Twins");
					am.Play("Bonus.SpinTwin_Intro");
					sprite[3].spriteName = "15";
					animId = 4;
					break;
				case 7:
					am.Play("Bonus.Spin_Twins");
					am.Play("Bonus.SpinTwin_Intro");
					sprite[3].spriteName = "20";
					animId = 4;
					break;
				case 8:
					am.Play("Bonus.ExpandIntro");
					animId = 5;
					break;
				// An id outside 0 to 8 leaves animId unchanged, so the previous clip, or clip 0 on
				// the first call, is played again.
				default:
					break;
				}
				anim.Play(clip[animId].name, 0, 0f);
				float sec = clip[animId].length;
				// The wait is the clip length plus one second, e.g. a 2.5 s clip schedules the
				// next entry at 3.5 s.
				StartCoroutine(playNextAnim(sec+1));
				// Removing the head after scheduling means the next call reads the following id.
				animList.RemoveAt(0);
			}
			else
			{
				animList.Clear();
				SPWDialogMsg.animationFinish();
			}
		}

		public void addAnim(int a)
		{
			animList.Add(a);
		}
			

		public void playFirstAnim(int key, int FSCount)
		{
			label.changeLabel(key, FSCount);
			// Layer 1 keeps the brand clip running alongside the layer 0 clips that play starts.
			anim.Play(brandClip.name, 1, 0f);
			play();
		}

		IEnumerator playNextAnim(float sec)
		{
			yield return new WaitForSeconds(sec);
			play();
		}
	}
}
