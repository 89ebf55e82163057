using UnityEngine;
using System.Collections;
using EVDALIX.ELTATEC;
using SlotMachineE0 = EVDALIX.ELTATEC.SlotMachineE0;

namespace EVDALIX.Games.E0
{
	/// <summary>
	/// Members that SlotMachine.PlayInput/.Wheel/.ReelMotion/.SpinAnswer read but that no piece of the class declares (they come
	/// from a newer revision than SlotMachine.cs): the skip/no-delay reel timing of matchReelPlay,
	/// the wheel travel of wheelPlay, the money count-up targets, and the request dispatch.
	/// </summary>
	public partial class SlotMachine : GameMain
	{
		#region Fields
		// Reel timing of matchReelPlay (SlotMachine.Wheel).
		[SerializeField] protected int reelMax = 3;
		[SerializeField] protected int reelDelay = 60;
		[SerializeField] protected int totalLine = 5;
		[SerializeField] protected float skipDelay = 0.1f;
		[SerializeField] protected float subReelSpeed = 0.1f;
		protected float skipReelDelay;
		protected bool nodelelay;
		protected bool NodelaySkipAble;
		protected int NodelaySkipcount;
		protected bool skipButtonEnable;
		protected bool skipSpeed;
		protected bool skipSpeedStart;
		protected bool skipStop;
		protected int skipCount;
		protected float skipMenuDelay;
		protected bool somethingWin;
		protected bool gameEnd;
		protected ReelEndTexture[][] endTextureData;
		protected int[][] texturechange;
		[SerializeField] protected Texture[] reelBGTextureList;

		// Camera and light clips frozen and played by CameraWork(int).
		[SerializeField] protected string[] cameraAnimationName = { "CameraWork" };
		[SerializeField] protected string[] lightAnimationName = { "Light_zoom-out" };

		// Wheel travel of wheelPlay (SlotMachine.Wheel).
		[SerializeField] protected int wheelOutDegree = 360;
		[SerializeField] protected float endOut = -2.2f;
		[SerializeField] protected float beforeIn;
		[SerializeField] protected int wheelTotalRot = 50;
		[SerializeField] protected GameObject wheelResult;
		[SerializeField] protected Material[] wheelChairTopMaterial;
		protected bool wheelPlayCanceled;
		protected int wheelbonusCount;

		// Reel angle bookkeeping of doMoveReelPlay/doQuakeReelPlay (SlotMachine.SpinAnswer).
		protected float initAngle;
		protected float unknown;
		protected bool[] isStartSpin = new bool[3];
		protected bool eventReelPlay;

		// Money count-up (SlotMachine.PlayInput).
		[SerializeField] protected AudioClip tickingSound;
		[SerializeField] protected AudioClip totalSumSound;
		[SerializeField] protected Texture jackPotMessageTexture;
		protected long getMyGetMoney;
		protected bool endWinCount;
		protected long normalCountValue;
		protected bool normalCountValueTextKind;
		#endregion

		/// <summary>
		/// The win label the count-up of inGameMoneyCount writes: the machine's win label (getMoney),
		/// which setGetMoney writes when there is no win.
		/// </summary>
		protected UILabel inGameMoney
		{
			get { return this.getMoney; }
		}

		#region Methods
		/// <summary>
		/// Sends a request of this slot's group one frame later (after the network delay in local
		/// mode) to the handler of its tag.
		/// </summary>
		protected IEnumerator OnSendToGRC(GameAdlGroupID groupID, SlotMachineE0.TAGID tagID, params long[] value)
		{
			if (this.UseLocalServer)
			{
				yield return new WaitForSeconds(this.NetworkDelay);
			}
			else
			{
				yield return null;
			}

			if (groupID == GameAdlGroupID.GAGID_SlotMachineE0)
			{
				switch (tagID)
				{
				case SlotMachineE0.TAGID._ResetReq_Tag:
					this.OnRcvResetReq(groupID, tagID, value);
					break;
				case SlotMachineE0.TAGID._BettingNtf_Tag:
					this.OnRcvBettingNtf(groupID, tagID, value);
					break;
				case SlotMachineE0.TAGID._SpinReq_Tag:
					this.OnRcvSpinReq(groupID, tagID, value);
					break;
				case SlotMachineE0.TAGID._JackpotNtf_Tag:
					if (!this.UseLocalServer)
					{
						GameNetwork.Send(groupID, (uint)tagID);
					}
					break;
				}
			}
		}

		/// <summary>
		/// The match-table display started when the last reel stops in match mode.
		/// </summary>
		protected IEnumerator ViewMadeMatch(bool useTwingcle, float startDelay)
		{
			return this.MadeSybolEffectCopy(startDelay, useTwingcle);
		}

		/// <summary>
		/// Camera shake of the fire mode: jitters the camera's local z by up to 0.1 around where it
		/// started, every 0.01 s for 2 s, then puts it back.
		/// </summary>
		protected IEnumerator CameraWork()
		{
			float startTime = Time.time;
			float baseZ = this.cameraMng.transform.localPosition.z;
			while (true)
			{
				this.isQuake = (Time.time - startTime < 2f);
				Vector3 pos = this.cameraMng.transform.localPosition;
				if (!this.isQuake)
				{
					this.cameraMng.transform.localPosition = new Vector3(pos.x, pos.y, baseZ);
					yield break;
				}
				this.cameraMng.transform.localPosition = new Vector3(pos.x, pos.y, baseZ + Random.Range(-0.1f, 0.1f));
				yield return new WaitForSeconds(0.01f);
			}
		}

		/// <summary>
		/// The z angle (degrees) of a reel turned by radian past initAngle, which counts 1/20
		/// turns.
		/// </summary>
		protected float GetTargetWithAngle(float radian)
		{
			return (this.initAngle * (2f * Mathf.PI / 20f) + radian) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// End of the shrink tween of a button (UseTween type 0): the button is hidden.
		/// </summary>
		protected void offButton()
		{
			if (this.curSelectButton != null)
			{
				this.curSelectButton.SetActive(false);
			}
		}

		/// <summary>
		/// Invoked by wheelPlay once the wheel is back: its idle effect (shown by Reel_ToWheel) goes off.
		/// </summary>
		protected void Hide_Wheel_Idle()
		{
			this.wheelIdleEffect.SetActive(false);
		}

		/// <summary>
		/// Invoked by matchReelPlay after a skip: the skip button takes input again.
		/// </summary>
		protected void SetSkipButtonEnable()
		{
			this.skipButtonEnable = true;
		}

		/// <summary>
		/// Invoked by matchReelPlay after a skip: the no-delay skip may be asked for again.
		/// </summary>
		protected void SetNodelaySkipAble()
		{
			this.NodelaySkipAble = true;
		}

		/// <summary>
		/// Invoked by hideFreeSpinCount (match) once the camera is back on the machine: the match table's
		/// reels roll to the target symbols (MatchReelSpin), which then starts the first match spin.
		/// </summary>
		protected void matchPlay()
		{
			StartCoroutine(this.MatchReelSpin(0f));
		}

		/// <summary>
		/// Clears the line effects left by a match/fire spin.
		/// </summary>
		protected void removeEffect()
		{
			this.ResetLineMadeEffect();
		}
		#endregion
	}
}
