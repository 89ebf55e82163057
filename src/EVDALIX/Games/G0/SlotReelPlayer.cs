/*
 * Runs the slot reel display for a round. Awake numbers the reels by array position, PlaySpin
 * starts every reel, and OnPlaySpin then gives each reel a final spin count. Each stopped reel
 * reports to OnStopReel, which counts stops. Scatter and bonus counts near their pay thresholds
 * trigger fever effects that speed up and extend the remaining reels. After the last stop, fever
 * effects close and control passes to the machine's OnResult. StoppedReelCount and the two looping
 * audio handles are shared across these calls, and Reset clears them between rounds.
 */
using EVDALIX.Tools;
using EVDALIX.UI;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


namespace EVDALIX.Games.G0
{
    [AddComponentMenu("EVDALIX/SLOTS/G0/G000/Reel Player")]
    public class SlotReelPlayer : UIBaseWidget
    {
        /// <summary>
        /// Awake sets each reel's ReelIndex from its position here, so array order is the index
        /// OnStopReel and the fever effects use to place themselves.
        /// </summary>
        [SerializeField]
        protected SlotReel[]                reels;
        [SerializeField]
        protected SlotLine[]                lines;
        [SerializeField]
        protected GameObject                prefabCard;
        [SerializeField]
		protected GameObject[]				prefabCardAnimation;
        [SerializeField]
		protected Animation					introFx;
		[SerializeField]
		protected Animator					characterFx;
		[SerializeField]
		protected Animation					scatterFeverFx;
        [SerializeField]
		protected Animation					bonusFeverFx;

		/// <summary>
		/// Handle of the looping spin sound, or null when none plays; PlaySpinSound stops any
		/// existing handle before creating another, so at most one loop runs.
		/// </summary>
		protected AudioSource				spinPlayer;
        /// <summary>
        /// Handle of the looping fever sound; PlayFeverSound only starts it while this is null, so
        /// repeated fever triggers within one round share a single loop.
        /// </summary>
        protected AudioSource               feverWheelSoundPlayer;

        /// <summary>
        /// Cleared to zero by Reset.
        /// </summary>
        public int                          FeverSoundIndex { get; set; }
        /// <summary>
        /// Counts reels that have stopped in the current round; OnStopReel increments it and sets
        /// it back to zero when the last reel stops, as does Reset.
        /// </summary>
        public int                          StoppedReelCount { get; set; }
        

        //---------------------------------------------------------------------
        // 프로퍼티
        //---------------------------------------------------------------------

        public SlotReel[]                   Reels                       { get { return reels; } }
        public SlotLine[]                   Lines                       { get { return lines; } }
        public GameObject                   PrefabCard                  { get { return prefabCard; } }
        public GameObject[]				    PrefabCardAnimation         { get { return prefabCardAnimation; } }
		public Animator						CharacterFx					{ get { return characterFx; } }
        public Animation                    ScatterFeverFx              { get { return scatterFeverFx; } }
        public Animation                    BonusFeverFx                { get { return bonusFeverFx; } }
        public Animation                    IntroFx                     { get { return introFx; } }

        /// <summary>
        /// These resolve through their singletons on every access rather than being cached; Machine
        /// is null if GameMain.Instance is not a SlotMachine, because of the as cast.
        /// </summary>
        protected SlotSound                 Sound                       { get { return SlotSound.Instance; } }
        protected SlotLogic                 Logic                       { get { return SlotLogic.Instance; } }
        protected SlotMachine               Machine                     { get { return GameMain.Instance as SlotMachine; } }
        protected SlotGRC                   Server                      { get { return SlotGRC.Instance; } }



        protected override void Awake()
        {
            base.Awake();

            // 릴 존재 체크
            if (reels != null && reels.Length > 0)
            {
                // 릴 번호 부여
                for (int i = 0; i < reels.Length; i ++)
                    reels[i].ReelIndex = i;
            }
            else
            {
                // The reel, line and card prefab checks are separate, so a missing line array or
                // prefab is still checked when reels are empty.
                Error(MethodInfo.GetCurrentMethod().Name + " > [Reels] must not be empty");
            }

            // 라인 존재 체크
            if (lines == null || lines.Length <= 0)
                Error(MethodInfo.GetCurrentMethod().Name + " > [Lines] must not be empty");

            // 카드 프리팹 존재 체크
            if (prefabCard == null)
                Error(MethodInfo.GetCurrentMethod().Name + " > [Prefab Card] must not be empty");
        }
        
        /// <summary>
        /// Loops run to Logic.LineCount and Logic.ReelCount rather than the array lengths, so the
        /// serialized arrays must hold at least that many entries.
        /// </summary>
        public void Reset()
        {
            StoppedReelCount = 0;
            FeverSoundIndex = 0;

            for (int i = 0; i < Logic.LineCount; i ++)
                Lines[i].Reset();

            for (int i = 0; i < Logic.ReelCount; i ++)
                Reels[i].Reset();

            CommonTools.SetActive(ScatterFeverFx, false);
            CommonTools.SetActive(BonusFeverFx, false);

            // Ends both the spin loop and the fever loop so no sound carries into the next round.
            StopSounds();
        }



        protected void OnDestroy()
        {
            StopSounds();
        }
        protected void StopSounds()
        {
            PlayFeverSound(false);
            PlaySpinSound(false);
        }


        /// <summary>
        /// Unlike most methods here, this and UpdateResult iterate the full Reels array rather than
        /// Logic.ReelCount.
        /// </summary>
        public void UpdateRandom()
        {
            for (int i = 0; i < Reels.Length; i ++)
                Reels[i].UpdateRandom();
        }
        public void UpdateResult()
        {
            for (int i = 0; i < Reels.Length; i ++)
                Reels[i].UpdateResult();
        }





        // 시작 페이드 인 표시
        // 랜덤값으로 표시 해 두고
        // 한줄 단위로 하나씩 보여준다
        public IEnumerator ShowIntro()
        {
            // 사운드 재생
            AudioSource player = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.IntroSound.clip);

            // 캐릭터 애니메이션 재생
            PlayCharacter("Intro");

            // 시작 이펙트 발동.
            if (IntroFx != null)
            {
                IntroFx.Play("REELPLAYER.Intro");

                // Cards are only revealed after the intro clip has finished plus
                // Machine.IntroDelay.
                yield return new WaitForSeconds(IntroFx.GetClip("REELPLAYER.Intro").length + Machine.IntroDelay);
            }

            // 카드 정렬
            SlotCard[,]     visibleCards    = FindVisibleCards();

            // 인트로 : 카드 하나씩 흐려지면서 보임
            for (int i = 0; i < Logic.RowCount; i ++)
            {
                // Cards appear row by row, left to right within a row, waiting IntroCardDelay
                // after each; with 3 rows, 5 reels and a 0.1 s delay the reveal takes 1.5 s.
                for (int j = 0; j < Logic.ReelCount; j ++)
                {
                    float       delay           = visibleCards[i, j].ShowIntro();
                        yield return new WaitForSeconds(Machine.IntroCardDelay);
                }
            }
        }

        public void Show(bool show)
        {
            if (show)
            {
                CommonTools.SetActive(this, true);

                PlayCharacter("Intro");

                if (IntroFx != null)
                    IntroFx.Play("REELPLAYER.Show");
            }
            else
            {
                CommonTools.SetActive(this, false);
            }
        }

        /// <summary>
        /// Transposes reel-major data into a [row, reel] grid, so the card at row 2 of reel 4 lands
        /// at [2, 4]; each reel's VisibleCards must hold at least Logic.RowCount cards.
        /// </summary>
        public SlotCard[,] FindVisibleCards()
        {
            SlotCard[,]     visibleCards    = new SlotCard[Logic.RowCount, Logic.ReelCount];
            for (int i = 0; i < Logic.ReelCount; i ++)
            {
                SlotCard[]      cards           = Reels[i].VisibleCards;

                for (int j = 0; j < Logic.RowCount; j ++)
                    visibleCards[j, i]  = cards[j];
            }

            return visibleCards;
        }

        
        /// <summary>
        /// True as soon as any of the first Logic.ReelCount reels reports it is playing.
        /// </summary>
        public bool IsPlayReels()
        {
            for (int i = 0; i < Logic.ReelCount; i ++)
            {
                if (Reels[i].IsPlay())
                    return true;
            }
            return false;
        }

        public void PlaySpinSound(bool play)
        {
            // 기존 사운드 중지
            if (spinPlayer != null)
            {
                // The stop call's second argument is true here but false in PlayFeverSound.
                SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(spinPlayer, true);
                spinPlayer = null;
            }

            // 새로운 사운드 생성
            if (play)
                spinPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.SpinWheelSound.clip, 0.0f, true);
        }

		public void StopSpin()
		{
			for (int i = 0; i < Logic.ReelCount; i ++)
                Reels[i].Stop();

            // The stop sound plays once per StopSpin call, not once per reel.
            AudioSource player = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.SpinStopSound.clip);
		}
        /// <summary>
		/// Plaies the spin.
        /// </summary>
        public void PlaySpin()
        {
            // 스핀 사운드
            PlaySpinSound(true);

            // 캐릭터
            if (Machine.FreeSpinState(Machine.State))
                PlayCharacter("FreeSpin");
            else
                PlayCharacter("Spin");

            // 릴 돌리기
            for (int i = 0; i < Logic.ReelCount; i++)
                Reels[i].Play(Machine.SpinDelay * i, Machine.CurrentSpinSpeed, int.MaxValue);
        }
        /// <summary>
		/// Raises the spin event.
        /// </summary>
        public void OnPlaySpin()
        {
            // 오토스핀 실행중인지 판단
            int     spinCount           = (Reels[0].CurrentSpinCount < Machine.SpinCount) ? Machine.SpinCount : Reels[0].CurrentSpinCount + 1;

            // A reel whose fever test passes gets int.MaxValue instead of spinCount, so it keeps
            // spinning until OnStopReel later gives it a finite count. spinCount itself comes from
            // reel 0: with Machine.SpinCount 10, a current count of 4 gives 10, while a current
            // count of 12 gives 13.
            for (int i = 0; i < Logic.ReelCount; i ++)
            {
                // Fever is flagged one symbol short of the paying count, when the count Logic
                // gives for index i reaches PayCount(11) minus one.
                bool    isFeverScatter      = (Logic.ScatterCount(i) >= Logic.PayCount(11) - 1);
                // Bonus fever is never flagged while the machine is in a free spin state.
                bool    isFeverBonus        = (!Machine.FreeSpinState() && Logic.BonusCount(i) >= Logic.PayCount(12) - 1);

                SlotReel    reel    = Reels[i];

                float       delay                   = -1.0f;
                float       spinSpeed               = -1.0f;
                int         lastCount               = (isFeverScatter || isFeverBonus) ? int.MaxValue : spinCount;

                reel.Play(delay, spinSpeed, lastCount);
            }
		}





		//--------------------------------------------------------------------
		// 릴 돌리기가 끝났을 때를 모니터링 한다
		//     또, 보너스늘 스캐터 등의 이벤트도 모니터링.
		//--------------------------------------------------------------------

		
        
        public void OnStopReel(SlotReel reel)
        {
            // Called once for each reel that stops; the last call of the round takes the else
            // branch.
            StoppedReelCount    ++;

			if (StoppedReelCount < Logic.ReelCount)
			{
                // The looping spin sound ends at the first reel stop, not the last.
                PlaySpinSound(false);

                // Fever checks for the following reels run only when the reel does not yet report
                // IsStop.
                if (!reel.IsStop())
                    OnStopReel(reel.ReelIndex);
			}
			else
			{
                // The counter is zeroed before OnResult so the next round counts from zero even if
                // OnResult starts another spin.
                StoppedReelCount    = 0;

                OnResult();
			}
		}

        protected void OnStopReel(int reelIndex)
        {
            // Counts are read for reelIndex + 1, the next reel to stop, and compared with the same
            // thresholds OnPlaySpin uses.
            int             scatterCount        = Logic.ScatterCount(reelIndex + 1);
            int             bonusFeverCount     = Logic.BonusCount(reelIndex + 1);

            // 피버 유무 판단
            bool            feverScatter        = (scatterCount >= Logic.PayCount(11) - 1);
            bool            feverBonus          = (!Machine.FreeSpinState() && bonusFeverCount >= Logic.PayCount(12) - 1);

            // 피버 관련 애니메이션 실행
            for (int j = 0; j <= reelIndex; j ++)
            {
                // Fever animations replay on matching cards of every reel up to and including the
                // one that just stopped.
                foreach (SlotCard card in Reels[j].VisibleCards)
                {
                    // 스캐터 피버
                    if (feverScatter)
                    {
                        if (card.Kind == SlotSymbol.SLOT_SYMBOL_SCATTER)
                        {
                            float       delay   = card.ScatterFever(scatterCount);
                        }
                    }

                    // 보너스 피버
                    if (feverBonus)
                    {
                        if (card.Kind == SlotSymbol.SLOT_SYMBOL_BONUS)
                        {
                            float       delay   = card.BonusFever(bonusFeverCount);
                        }
                    }
                }
            }

            if (feverScatter)
            {
                // 남은 상태만 추가로 빠르게 터는 연출
                for (int i = reelIndex + 1; i < Logic.ReelCount; i ++)
                {
                    SlotReel    reel    = Reels[i];

                    float       delay       = -1.0f;
                    // The added speed grows with the count. With 5 reels and scatterCount 2 it
                    // adds 2/4 - 0.4 = 0.1, while scatterCount 1 gives -0.15, a slowdown.
                    float       spinSpeed   = Reels[i].CurrentSpinSpeed + (scatterCount / (float)(Logic.ReelCount - 1) - 0.4f);
                    // Only the next reel gets a finite count (current 20 plus scatter 2 plus 1
                    // gives 23); later reels stay at int.MaxValue until their own turn arrives
                    // through this method.
                    int         lastCount   = (i == reelIndex + 1) ? Reels[i].CurrentSpinCount + scatterCount + 1 : int.MaxValue;

                    reel.Play(delay, spinSpeed, lastCount);
                }

                // 피버 표시
                ShowScatterFever(true, reelIndex + 1);

                // Scatter 수 증가로 인한 Vibration
                if (Logic.ScatterCount(reelIndex) < scatterCount)
                {
                    SingletonNetwork<Vibration>.Instance.Vibrate(100L, 1);

                    // The length check keeps scatterCount - 1 inside the FeverMadeSound array.
                    if (Sound.FeverMadeSound.Length >= scatterCount)
                        SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.FeverMadeSound[scatterCount - 1].clip);
                }
            }
            // Mirrors the scatter branch using bonus counts. If both fevers hold, the bonus pass
            // runs second and overrides the speeds and counts the scatter pass set.
            if (feverBonus)
            {
                // 남은 상태만 추가로 빠르게 터는 연출
                for (int i = reelIndex + 1; i < Logic.ReelCount; i ++)
                {
                    SlotReel    reel    = Reels[i];

                    float       delay       = -1.0f;
                    float       spinSpeed   = Reels[i].CurrentSpinSpeed + (bonusFeverCount / (float)(Logic.ReelCount - 1) - 0.4f);
                    int         lastCount   = (i == reelIndex + 1) ? Reels[i].CurrentSpinCount + bonusFeverCount + 1 : int.MaxValue;

                    reel.Play(delay, spinSpeed, lastCount);
                }

                // 피버 표시
                ShowBonusFever(true, reelIndex + 1);

                // Bonus 수 증가로 인한 Vibration
                if (Logic.BonusCount(reelIndex) < bonusFeverCount)
                {
                    SingletonNetwork<Vibration>.Instance.Vibrate(100L, 1);

                    if (Sound.FeverMadeSound.Length >= bonusFeverCount)
                        SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.FeverMadeSound[bonusFeverCount - 1].clip);
                }
            }
        }

		protected void OnResult()
		{
			// 피버 효과 차단
			ShowBonusFever(false, -1);
            // Both fever effects are closed before results so the close animations run while the
            // result is shown.
            ShowScatterFever(false, -1);


			// 돌고난 후 결과를 받고 라인, 심볼들을 보여주기 위한 포지션으로 이동

			// 게임 결과 출력
			Machine.OnResult(SlotMachine.PlayMode.Playing);
		}






		/// <summary>
		/// index selects the reel whose x position the effect moves to; OnResult hides with -1,
		/// which is never read when show is false.
		/// </summary>
		public void ShowScatterFever(bool show, int index)
		{
            if (show)
            {
                if (ScatterFeverFx != null)
				{
                    ScatterFeverFx.gameObject.SetActive(true);
                    ScatterFeverFx.transform.localPosition = new Vector3(Reels[index].transform.localPosition.x, ScatterFeverFx.transform.localPosition.y, ScatterFeverFx.transform.localPosition.z);

                    // Stopping first makes the queued Open clip start fresh, followed by Run, even
                    // if the effect was already playing.
                    ScatterFeverFx.Stop();
                    ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Open");
                    ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Run");
				}
            }
            else
            {
                // The close clip plays only when the effect object is active, so hiding an effect
                // that never opened does nothing.
                if (ScatterFeverFx != null && ScatterFeverFx.gameObject.activeSelf)
					ScatterFeverFx.Play("REELPLAYER.Fever.Close");
            }

			// The fever sound follows show even when ScatterFeverFx is unassigned.
			PlayFeverSound(show);
		}

		public void ShowBonusFever(bool show, int index)
		{
            if (show)
            {
                if (BonusFeverFx != null)
				{
                    BonusFeverFx.gameObject.SetActive(true);
                    BonusFeverFx.transform.localPosition = new Vector3(Reels[index].transform.localPosition.x, BonusFeverFx.transform.localPosition.y, BonusFeverFx.transform.localPosition.z);

					BonusFeverFx.Stop();
                    BonusFeverFx.PlayQueued("REELPLAYER.Fever.Open");
                    BonusFeverFx.PlayQueued("REELPLAYER.Fever.Run");
				}
            }
            else
            {
                if (BonusFeverFx != null && BonusFeverFx.gameObject.activeSelf)
					BonusFeverFx.Play("REELPLAYER.Fever.Close");
            }

			PlayFeverSound(show);
		}

		public void PlayFeverSound(bool play)
		{
			if (play)
			{
				if (feverWheelSoundPlayer == null)
				{
					// Starting the fever loop ends the spin loop, so the two never play together.
					PlaySpinSound(false);
					feverWheelSoundPlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.FeverWheelSound.clip, 0.0f, true, true, false, 1.0f, 1.0f);
				}
			}
			else
			{
				if (feverWheelSoundPlayer != null)
				{
					SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(feverWheelSoundPlayer, false);
					feverWheelSoundPlayer = null;
				}
			}
		}





		//---------------------------------------------------------------------
		// 결과표 계산해서 라인보여주기.
		//---------------------------------------------------------------------

		public float ActivatePayLine(SlotCard[,] resultCards)
		{
			// 라인 걸러내기, length, 패어 제외.
			float	waitTime	= 0.0f;
			
			// Only Line ranks activate cards and lines; the value returned is the wait time of the
			// last line activated, not the longest.
			for (int i = 0; i < Logic.ResultRank.Count; i ++)
			{
				SlotLogic.RankInfo		info		= Logic.ResultRank[i];
				
				// Cards along the line are lit from reel 0 for info.count reels, with LineRule
				// giving the row on each reel.
				if (info.rank == SlotLogic.Rank.Line)
				{
                    // 카드 애니메이션 활성화
					for (int j = 0; j < info.count; j ++)
                        resultCards[Logic.LineRule[info.line, j], j].Activate();
				
					// 라인 활성화
                    waitTime    = Lines[info.line].Activate();
				}
			}

            // If no line produced a positive wait, for example when there are no Line ranks, 0.1 s
            // is returned so callers still wait briefly.
            return ((waitTime > 0.0f) ? waitTime : 0.1f);
		}

		//---------------------------------------------------------------------
		// 활성화된 결과표 감추기.
		//---------------------------------------------------------------------

		public void ShowPayLine(bool show)
		{
			// Lines below Machine.BetLineCount are shown when show is true, and every other line
			// is reset; show false resets all lines.
			for (int i = 0; i < Logic.LineCount; i ++)
				if (show && i < Machine.BetLineCount)
					Lines[i].Show(true);
				else
					Lines[i].Reset();
		}

        
        /// <summary>
        /// Activates the character object before setting the trigger, so a hidden character still
        /// receives the action.
        /// </summary>
        public void PlayCharacter(string action)
        {
            if (CharacterFx != null)
            {
                CharacterFx.gameObject.SetActive(true);
                CharacterFx.SetTrigger(action);
            }
        }
    }
}
