/*
 * Animates three chickens and three eggs from position arrays, where 0 to 5 map to animator states
 * Pos0 to Pos5, and raises CrossComplete when each update's animations have finished.
 * ChickenPosInit snaps the chickens into place. ChickenPosUpdate compares new positions with
 * ChickenPos and builds ChickenCross records for startMoving, which counts finished moves down
 * through ChickenToMove before raising the event. When a chicken reaches 5, triggerBonus opens its
 * egg instead. startBonusGame and startBaseGame switch the layout and CurrentState, and
 * startBaseGame restores the saved pre-demo positions when the demo flag is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace EVDALIX.Games.I0.I018
{
	public class CTCChickenController : MonoBehaviour 
	{
		[SerializeField]
		private Animator[] ChickenAnim;
		[SerializeField]
		private Animator[] EggsAnim;
		[SerializeField]
		private UISprite[] EggMultiValue;
		[SerializeField]
		private CTCSlotLoadingPage Loading;
		[SerializeField]
		private Vector3 BasegamePosition;
		[SerializeField]
		private Vector3 BonusgamePosition;
		/// <summary>
		/// Last applied position per chicken; ChickenPosUpdate compares against it, so
		/// ChickenPosInit must run first.
		/// </summary>
		private long[] ChickenPos;

		private List<ChickenCross> chList = new List<ChickenCross>();
		public System.EventHandler<System.EventArgs> CrossComplete;
		/// <summary>
		/// Number of crossings still animating; the event fires when this drops to zero.
		/// </summary>
		private int ChickenToMove;
		/// <summary>
		/// When set, startBaseGame restores LastBaseGamePos instead of zeroing every chicken.
		/// </summary>
		private bool b_isDemoGame;
		private long[] demoPos = new long[3];
		private long[] LastBaseGamePos;
		private eBonusState CurrentState = eBonusState.none;
		[SerializeField] private UISprite sprEgg2TensValue;

		public enum eBonusState
		{
			none,
			FreeSpin,
			PickGame,
			Wheel,
		}

		/// <summary>
		/// Values outside 0 to 5 leave strPos empty before Play is called. If any chicken starts at
		/// 5, the base game is reset; otherwise only the eggs are. The loading page is notified
		/// either way.
		/// </summary>
		public void ChickenPosInit(long[] chPos)
		{
			for (int i = 0 ; i < 3 ; i++)
			{
				string strPos = string.Empty;
				switch (chPos[i])
				{
				case 0:
					strPos = "Pos0";
					break;
				case 1:
					strPos = "Pos1";
					break;
				case 2:
					strPos = "Pos2";
					break;
				case 3:
					strPos = "Pos3";
					break;
				case 4:
					strPos = "Pos4";
					break;
				case 5:
					strPos = "Pos5";
					break;
				default:
					break;
				}
				ChickenAnim[i].Play(strPos, 1, 0f);
			}
			ChickenPos = chPos;

			if ((ChickenPos[0] == 5) || (ChickenPos[1] == 5) || (ChickenPos[2] == 5))
			{
				startBaseGame();
			}
			else
			{
				EggReset();
			}
			Loading.CTCChickenReplaced();
		}

		public void SetPosBeforeDemo(long[] chPos)
		{
			demoPos = chPos;
			LastBaseGamePos = chPos;
		}

		public long[] GetNextChickenPosition()
		{
			return LastBaseGamePos;
		}

		public long[] GetCurrentChickenPosition()
		{
			return ChickenPos;
		}
		
		/// <summary>
		/// Scanning stops at the first chicken at 5. With old {1,2,3} and new {2,5,3}, chicken 0 is
		/// recorded, then chicken 1 starts the bonus and the method returns, so startMoving never
		/// runs.
		/// </summary>
		public void ChickenPosUpdate(long[] chPos, long[] eggMultis, CTCDemoType demoT)
		{
			// During free spins, positions are ignored and completion is reported at once.
			if (eBonusState.FreeSpin == CurrentState)
			{
				CrossCallBack();
				return;
			}

			int CrossingCount = 0;
			chList.Clear();

			for (int i = 0 ; i < 3 ; i++)
			{
				if (chPos[i] == 5)
				{
					// In a demo, the saved pre-demo array replaces chPos and becomes ChickenPos.
					if (demoT != CTCDemoType.none)
					{
						b_isDemoGame = true;
						LastBaseGamePos = demoPos;
						chPos = demoPos;
					}
					StartCoroutine(triggerBonus(i, eggMultis[i]));
					ChickenPos =  chPos;
					return;
				}
				else if (chPos[i] != ChickenPos[i])
				{
					CrossingCount++;
					ChickenCross chc = new ChickenCross(i, ChickenPos[i], chPos[i]);
					chList.Add(chc);
				}
			}

			ChickenPos = chPos;

			// With old {1,2,3} and new {2,2,3}, CrossingCount is 1; with new equal to old,
			// completion fires immediately.
			if (CrossingCount == 0)
			{
				CrossCallBack();
				return;
			}
			else
			{
				ChickenToMove = CrossingCount;
				startMoving();
			}
		}

		/// <summary>
		/// Only egg 2 shows two digits. For 12, EggMultiValue[2] shows "1" and sprEgg2TensValue
		/// shows "2".
		/// </summary>
		public void SetEggMultiValue(long lValue)
		{
			if (lValue >= 10)
			{
				sprEgg2TensValue.spriteName = (lValue % 10).ToString();
				EggMultiValue[2].spriteName = (lValue / 10).ToString();
				sprEgg2TensValue.enabled = true;
			}
			else
			{
				sprEgg2TensValue.enabled = false;
				EggMultiValue[2].spriteName = lValue.ToString();	
			}
		}

		public void ResetEggMultiValue()
		{
			sprEgg2TensValue.enabled = false;
		}

		/// <summary>
		/// A chicken at 6 snaps to Pos5. Any other chicken runs for one second while cross-fading
		/// there. Then the egg shows the multiplier, breaks, and completion fires one second later.
		/// </summary>
		IEnumerator triggerBonus(int id, long eggMulti)
		{
			if (ChickenPos[id] == 6)
			{
				ChickenAnim[id].Play("Pos5", 1, 0f);
			}
			else
			{
				ChickenAnim[id].CrossFade("Pos5", 1f, 1, 0f);
				ChickenAnim[id].Play("CTC_ChickenRun", 0, 0f);
				yield return new WaitForSeconds(1f);
				ChickenAnim[id].Play("CTC_ChickenIdle", 0, 0f);
			}

			EggMultiValue[id].spriteName = eggMulti.ToString();
			EggsAnim[id].Play("CTC_BaseBreak", 0, 0f);

			yield return new WaitForSeconds(1f);

			CrossCallBack();
			yield break;
		}

		/// <summary>
		/// Type 0 gives FreeSpin, 1 gives Wheel, and any other value gives PickGame. The egg at
		/// index BonusType takes the bonus pose and the rest are hidden.
		/// </summary>
		public void startBonusGame(int BonusType)
		{
			transform.localPosition = BonusgamePosition;

			for (int i = 0; i < EggsAnim.Length; i++)
			{
				if (i == BonusType)
				{
					EggsAnim[i].Play("CTC_EggPosBonus", 1, 0f);
				}
				else
				{
					EggsAnim[i].Play("CTC_EggPosHide", 1, 0f);
				}
			}

			if (BonusType == 0)
			{
				CurrentState = eBonusState.FreeSpin;
			}
			else if (BonusType == 1)
			{
				CurrentState = eBonusState.Wheel;
			}
			else
			{
				CurrentState = eBonusState.PickGame;
			}
		}
		
		public void LastPosAfterDemoLinewin()
		{
			b_isDemoGame = true;
		}

		public void startBaseGame()
		{
			string strPos;
			if (b_isDemoGame)
			{
				ChickenPos = LastBaseGamePos;
				strPos = "Pos0";
				// A 5 is reset to 0. An unmatched value keeps the previous chicken's strPos.
				for (int i = 0 ; i < ChickenAnim.Length ; i++)
				{
					switch (ChickenPos[i])
					{
					case 0:
						strPos = "Pos0";
						break;
					case 1:
						strPos = "Pos1";
						break;
					case 2:
						strPos = "Pos2";
						break;
					case 3:
						strPos = "Pos3";
						break;
					case 4:
						strPos = "Pos4";
						break;
					case 5:
						strPos = "Pos0";
						ChickenPos[i] = 0;
						break;
					default:
						break;
					}
					ChickenAnim[i].Play(strPos, 1, 0f);
				}
				b_isDemoGame = false;
			}
			else
			{
				for (int i = 0 ; i < ChickenAnim.Length ; i++)
				{
					ChickenPos[i] = 0;
					ChickenAnim[i].Play("Pos0", 1, 0f);
				}
			}

			transform.localPosition = BasegamePosition;
			EggReset();

			CurrentState = eBonusState.none;
		}

		private void EggReset()
		{
			EggsAnim[0].Play("CTC_EggPos0", 1, 0f);
			EggsAnim[0].Play("CTC_BaseUnopen", 0, 0f);
			EggsAnim[1].Play("CTC_EggPos1", 1, 0f);
			EggsAnim[1].Play("CTC_BaseUnopen", 0, 0f);
			EggsAnim[2].Play("CTC_EggPos2", 1, 0f);
			EggsAnim[2].Play("CTC_BaseUnopen", 0, 0f);
		}

		/// <summary>
		/// Forward moves run, cross-fade and count down after CrossingTime's one-second wait.
		/// Backward moves snap and count down at once. The audio key numbers chickens from 1.
		/// </summary>
		private void startMoving()
		{
			foreach (ChickenCross chc in chList)
			{
				string strPos = string.Empty;
				switch (chc.TargetPos)
				{
				case 0:
					strPos = "Pos0";
					break;
				case 1:
					strPos = "Pos1";
					break;
				case 2:
					strPos = "Pos2";
					break;
				case 3:
					strPos = "Pos3";
					break;
				case 4:
					strPos = "Pos4";
					break;
				case 5:
					strPos = "Pos5";
					break;
				default:
					break;
				}

				if (chc.TargetPos > chc.StartPos)
				{
					ChickenAnim[chc.ChickId].Play("CTC_ChickenRun", 0, 0f);
					ChickenAnim[chc.ChickId].CrossFade(strPos, 1f, 1, 0f);
					StartCoroutine(CrossingTime(chc.ChickId));
					PlayAudio("Walk." + (chc.ChickId + 1).ToString());
				}
				else
				{
					ChickenAnim[chc.ChickId].Play(strPos, 1, 0);
					chickenMoveCountDown();
				}
			}
		}

		/// <summary>
		/// Puts every chicken in state 6, which triggerBonus treats as snapping directly to Pos5.
		/// </summary>
		public void ChangeBetPosition()
		{
			for (int i = 0 ; i < 3 ; i++)
			{
				ChickenPos[i] = 6;
				ChickenAnim[i].Play("Pos6", 1, 0f);
			}
		}

		IEnumerator CrossingTime(int id)
		{
			yield return new WaitForSeconds(1f);
			ChickenAnim[id].Play("CTC_ChickenIdle", 0, 0f);
			chickenMoveCountDown();
			yield break;
		}

		/// <summary>
		/// Each crossing decrements once; a snapped crossing does so synchronously inside
		/// startMoving.
		/// </summary>
		private void chickenMoveCountDown()
		{
			ChickenToMove--;
			if (ChickenToMove == 0)
			{
				CrossCallBack();
			}
		}

		private void CrossCallBack()
		{
			if (null != CrossComplete)
				CrossComplete(this, System.EventArgs.Empty);
		}

		private void PlayAudio(string strAudioKey)
		{
			if (null != Genesis.Audio.AudioManager.Get())
			{
				Genesis.Audio.AudioManager.Get().Play(strAudioKey);
			}
		}
	}

	/// <summary>
	/// One chicken's move from StartPos to TargetPos; startMoving uses the pair's order to choose
	/// between running and snapping.
	/// </summary>
	public class ChickenCross
	{
		public int ChickId;
		public long StartPos;
		public long TargetPos;

		public ChickenCross(int id, long spos, long tpos)
		{
			ChickId = id;
			StartPos = spos;
			TargetPos = tpos;
		}
	}

	public class CTCDemoProperties : MonoBehaviour
	{

	}
}
