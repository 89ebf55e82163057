/*
 * Shows the free-spin result screen. PlayResult switches the widget on, stores the loot and
 * multiplier, and compares their product against the total bet to choose a tier, a close clip and
 * a sound. It then plays the open clip, waits for the money text to finish counting, plays the
 * close clip, stops the sound and calls Reset. A reward that is not above the total bet skips the
 * screen. UpdateSummary and UpdateReward read the stored Loot and Multiplier to fill the labels.
 * Releasing Space stops the showing animation, which cuts short a clip that PlayResult is waiting
 * on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Thrift.Collections;

using EVDALIX.Tools;
using EVDALIX.UI;



namespace EVDALIX.Games.G0
{
    [AddComponentMenu("EVDALIX/SLOTS/G0/G000/Result FreeSpin")]
    public class SlotResultFreeSpin : UIBaseWidget
    {
        [SerializeField]
        protected UILabel                   multiplierText;
        [SerializeField]
        protected UIMoneySpriteText         lootText;
        [SerializeField]
        protected Animation                 showingFx;
        /// <summary>
        /// Indexed by the win tier cast to int. For example, with entries 10, 20, 30, the tier
        /// whose value is 1 gets 20.
        /// </summary>
        [SerializeField]
        protected List<int>                 rewardUpdateCount;
        /// <summary>
        /// Passed to every tier sound played in PlayResult.
        /// </summary>
        [SerializeField]
        protected bool                      loopSound;

        /// <summary>
        /// Set by PlayResult and read through Reward when choosing the tier and formatting the
        /// payout.
        /// </summary>
        protected long                      loot;
        protected long                      multiplier;
        
        
        
        protected SlotLogic                 Logic                       { get { return SlotLogic.Instance; } }
        /// <summary>
        /// The cast gives null when the current game is not a SlotMachine, so TotalBetMoney could
        /// not be read in PlayResult.
        /// </summary>
        protected SlotMachine               Machine                     { get { return GameMain.Instance as SlotMachine; } }
        protected SlotSound                 Sound                       { get { return SlotSound.Instance; } }

        protected long                      Loot                        { get { return loot; }          set { loot = value; } }
        protected long                      Multiplier                  { get { return multiplier; }    set { multiplier = value; } }
        /// <summary>
        /// The payout shown is loot times multiplier. For example, 500 loot at 3x shows 1500.
        /// </summary>
        protected long                      Reward                      { get { return (Loot * Multiplier); } }



        
        public int RewardUpdateCount(SlotLogic.WinTableIndex index)
        {
            int     i   = (int)index;
            // An index outside the list falls back to 1 update step. This check runs before the
            // null check, so a null list would fail here before reaching the fallback of 100.
            if (i < 0 || i >= rewardUpdateCount.Count)     return 1;

            if (rewardUpdateCount != null && rewardUpdateCount.Count > i)   return rewardUpdateCount[i];
            else                                                                return 100;
        }

        // 종료 상태로 만듬.
        public void Reset()
        {
            // 리워드 갱신 종료
            if (lootText != null)   lootText.Reset();

            // 배수 초기화
            if (multiplierText != null)     multiplierText.text = string.Empty;

            CommonTools.SetActive(this, false);
        }




        /// <summary>
        /// The tiers are tested from highest to lowest, so a reward that meets several thresholds
        /// takes the first matching one. For example, a reward that counts as both super and big
        /// win uses the super win clip and sound.
        /// </summary>
        public IEnumerator PlayResult(long loot, long multiplier)
        {
            CommonTools.SetActive(this, true);
            
            Loot                                    = loot;
            Multiplier                              = multiplier;
            
            bool                                    fxEnable                    = false;
            string                                  action                      = string.Empty;
            AudioSource                             player                      = null;
            // This is null when lootText is not a SlotMoneySpriteText, and then the fx switch
            // below is not applied.
            SlotMoneySpriteText                     text                        = lootText as SlotMoneySpriteText;
            // Every branch that continues overwrites this default, so it only matters as the
            // initial value.
            SlotLogic.WinTableIndex                 winTable                    = SlotLogic.WinTableIndex.BigWin;

            // 상금에 따른 연출방식 설정
            if (Logic.IsMegaWin(Machine.TotalBetMoney, Reward))
            {
                fxEnable                            = true;
                action                              = "RESULT.FreeSpins.Close.MegaWin";
                winTable                            = SlotLogic.WinTableIndex.MegaWin;
                // The returned source is kept so the sound can be stopped once the close clip
                // ends.
                player                              = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.MegaWinSound.clip, 0.0f, loopSound);
            }
            else if (Logic.IsSuperWin(Machine.TotalBetMoney, Reward))
            {
                fxEnable                            = true;
                action                              = "RESULT.FreeSpins.Close.SuperWin";
                winTable                            = SlotLogic.WinTableIndex.SuperWin;
                player                              = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.SuperWinSound.clip, 0.0f, loopSound);
            }
            else if (Logic.IsBigWin(Machine.TotalBetMoney, Reward))
            {
                fxEnable                            = false;
                action                              = "RESULT.FreeSpins.Close.BigWin";
                winTable                            = SlotLogic.WinTableIndex.BigWin;
                player                              = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.BigWinSound.clip, 0.0f, loopSound);
            }
            else if (Reward > Machine.TotalBetMoney)
            {
                fxEnable                            = false;
                action                              = "RESULT.FreeSpins.Close";
                // This tier reuses the big win sound but has no fx and uses the plain close clip.
                // Its counting speed comes from the Nothing entry.
                winTable                            = SlotLogic.WinTableIndex.Nothing;
                player                              = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.BigWinSound.clip, 0.0f, loopSound);
            }
            else
            {
                // A reward that is not above the total bet skips the whole screen. Reset hides it
                // right away.
                Reset();
                
                yield break;
            }

            // 리워드 카운팅 갱신 시간 단위 설정
            if (lootText != null)   lootText.UpdateCount            = RewardUpdateCount(winTable);
            // The update count must be set before the open clip starts, because the counting wait
            // below depends on lootText finishing on its own.
            if (text != null)       text.EnableFx                   = fxEnable;

            // 결과 오픈 애니메이션
            if (showingFx != null)      showingFx.Play("RESULT.FreeSpins.Open");
            while (showingFx != null && showingFx.isPlaying)    yield return null;
            
            // 리워드 카운팅 종료 대기
            if (lootText != null)
            {
                while (lootText.IsPlaying)      yield return null;
            }

            // 결과 종료 애니메이션
            if (showingFx != null)      showingFx.Play(action);
            while (showingFx != null && showingFx.isPlaying)    yield return null;

            // 종료
            if (player != null)     SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(player, true);
            // Reset runs only after both clips and the counting have ended, so the screen stays
            // visible for the whole sequence.
            Reset();
        }
        
        
        
        // Text 설정
        public void UpdateSummary()
        {
            if (lootText != null)           lootText.Money      = Loot;
            // The multiplier shows as, for example, "3x".
            if (multiplierText != null)     multiplierText.text = Multiplier + "x";
        }
        
        public virtual void UpdateReward()
        {
            // The reward is formatted from loot times the multiplier, not from the loot alone.
            if (lootText != null)           lootText.Text   = CommonTools.MoneyFormat(Reward, lootText.MoneyCurrency, lootText.MoneyType, true, false, false, true);
        }
        
        public virtual void PlaySoundFX(AudioClip sound)
        {
            // No handle is kept, so this sound is not stopped by anything in this class.
            AudioSource     Player      = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(sound);
        }
        
        // 스페이스로 결과창 종료
        protected void Update()
        {
            // GetKeyUp is true only on the frame the key is released, so holding Space calls close
            // once.
            if (Input.GetKeyUp(KeyCode.Space))
                OnClickClose();
        }

        /// <summary>
        /// Stops the playing result clip, so a running PlayResult ends its wait and goes on.
        /// </summary>
        protected void OnClickClose()
        {
            // Stop ends every clip on the Animation, so the isPlaying wait exits on its next
            // check. It does not end the wait on lootText counting.
            if (showingFx != null)      showingFx.Stop();
        }
    }
}
