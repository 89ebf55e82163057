/*
 * Runs the bonus pick game on one stage, made of a map button whose lock, unlock and enabled
 * animations play on mapShowingFx, a game panel of SlotBonusGameItem tiles, and a result panel.
 * StartGame shows the panel and plays its opening animation. A click disables every tile, opens
 * the chosen one and sends its index to the game server through SlotGRC. OnResult then takes the
 * list of item outcomes, reveals the chosen tile and then all tiles, closes the panel and writes
 * the chosen reward into the result labels. Reset returns the stage and every tile to the hidden,
 * clickable start state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KLP = EVDALIX.ELTATEC;
using Tools = EVDALIX.Tools;
using UI = EVDALIX.UI;

namespace EVDALIX.Games.A0
{
    [AddComponentMenu("EVDALIX/SLOTS/A0/A000/BonusGame Stage")]
    public class SlotBonusGameStage : UI.UIBaseWidget
    {
        [SerializeField]
        protected Animation gameShowingFx;

        [SerializeField]
        protected GameObject gameBackground;

        [SerializeField]
        protected GameObject gameContainer;

        [SerializeField]
        protected SlotBonusGameItem[] gameItems;

        [SerializeField]
        protected GameObject resultContainer;

        [SerializeField]
        protected UILabel[] resultLabel;

        [SerializeField]
        protected Animation mapShowingFx;

        [SerializeField]
        protected UIButton mapButton;

        protected override void Awake()
        {
            base.Awake();

            // Reset, Update and the click and result handlers index gameItems without further
            // checks, so an empty or missing array is reported at startup.
            if (gameItems == null || gameItems.Length <= 0)
                Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Game Items] must not be empty");
        }

        protected SlotLogic Logic
        { get { return SlotLogic.Instance; } }

        protected SlotMachine Machine
        { get { return GameMain.Instance as SlotMachine; } }

        protected SlotGRC Server
        { get { return SlotGRC.Instance; } }

        /// <summary>
        /// Stops any map animation, hides the background, game and result panels, and resets every
        /// tile to closed and clickable.
        /// </summary>
        public void Reset()
        {
            Tools.CommonTools.StopAnimation(mapShowingFx);

            Tools.CommonTools.SetActive(gameBackground, false);
            Tools.CommonTools.SetActive(gameContainer, false);
            Tools.CommonTools.SetActive(resultContainer, false);

            for (int i = 0; i < gameItems.Length; i++)
                gameItems[i].Reset();
        }

        public bool IsYourButton(UIButton button)
        {
            return (mapButton == button);
        }

        public bool EnableButton
        {
            get { return (mapButton != null) ? mapButton.isEnabled : false; }
            set { Tools.CommonTools.SetButtonEnable(mapButton, value); }
        }

        /// <summary>
        /// Disables the map button and returns the unlock clip length so the caller can wait it
        /// out. Returns 0 when no map animation is assigned.
        /// </summary>
        public float UnlockStage()
        {
            EnableButton = false;

            if (mapShowingFx != null)
            {
                mapShowingFx.Play("BONUSGAME.Stage.Unlock");
                return mapShowingFx.GetClip("BONUSGAME.Stage.Unlock").length;
            }

            return 0f;
        }

        /// <summary>
        /// Mirrors UnlockStage, but plays and times the lock clip instead.
        /// </summary>
        public float LockStage()
        {
            EnableButton = false;

            if (mapShowingFx != null)
            {
                mapShowingFx.Play("BONUSGAME.Stage.Lock");
                return mapShowingFx.GetClip("BONUSGAME.Stage.Lock").length;
            }

            return 0f;
        }

        /// <summary>
        /// Enabling starts OnEnableStage, so the Enabled animation follows any running lock or
        /// unlock animation. Disabling only turns the button off.
        /// </summary>
        public bool EnableStage
        {
            get { return EnableButton; }
            set
            {

                EnableButton = value;

                if (value)
                    StartCoroutine(OnEnableStage());
            }
        }

        /// <summary>
        /// Polls once per frame until neither the lock nor the unlock clip is playing, so that
        /// starting Enabled does not cut them short.
        /// </summary>
        protected IEnumerator OnEnableStage()
        {
            if (mapShowingFx != null)
            {
                while (mapShowingFx.IsPlaying("BONUSGAME.Stage.Lock") || mapShowingFx.IsPlaying("BONUSGAME.Stage.Unlock"))
                    yield return null;

                mapShowingFx.Play("BONUSGAME.Stage.Enabled");
            }
        }

        /// <summary>
        /// Returns -1 when the button belongs to no tile.
        /// </summary>
        protected int FindItemIndexFromButton(UIButton button)
        {
            for (int i = 0; i < gameItems.Length; i++)
                if (gameItems[i].IsYourButton(button))
                    return i;

            return -1;
        }

        public void StartGame()
        {
            Tools.CommonTools.SetActive(gameBackground, true);
            Tools.CommonTools.SetActive(gameContainer, true);

            float duration = Tools.CommonTools.PlayAnimation(gameShowingFx, "BONUSGAME.Stage.Open", 1f);
        }

        public IEnumerator OnCloseGame()
        {
            if (gameShowingFx != null)
            {
                gameShowingFx.Play("BONUSGAME.Stage.Close");
                yield return new WaitForSeconds(gameShowingFx.GetClip("BONUSGAME.Stage.Close").length);
            }

            Tools.CommonTools.SetActive(gameBackground, false);
            Tools.CommonTools.SetActive(gameContainer, false);
        }

        public void OnClickItem(GameObject button)
        {
            OnClickItem(button.GetComponent<UIButton>());
        }

        /// <summary>
        /// Every tile is disabled before the request goes out, so only one pick can be sent. The
        /// request carries the tile's position in gameItems.
        /// </summary>
        public void OnClickItem(UIButton button)
        {
            int index = FindItemIndexFromButton(button);

            Assert(index >= 0);

            for (int i = 0; i < gameItems.Length; i++)
                gameItems[i].EnableButton = false;

            gameItems[index].Select();

            Server.SendToGRC(KLP.GameAdlGroupID.GAGID_SlotMachineA0, KLP.SlotMachineA0.TAGID._BonusGameReq_Tag, index);
        }

        /// <summary>
        /// resultItems must hold one entry per tile, in gameItems order. Both waits use the chosen
        /// tile's duration, so revealing all the tiles gets the same time as the first reveal. The
        /// chosen tile's ShowResult runs a second time inside the loop.
        /// </summary>
        public IEnumerator OnResult(int index, List<KLP.SlotMachineA0.SlotMachineA0_BonusItem> resultItems)
        {
            PlayItemSound(resultItems[index]);

            float elapsed = gameItems[index].ShowResult(resultItems[index]);

            yield return new WaitForSeconds(elapsed);

            for (int i = 0; i < gameItems.Length; i++)
                gameItems[i].ShowResult(resultItems[i]);

            yield return new WaitForSeconds(elapsed);

            // The summary is written only after the close animation has finished and the panel has
            // been hidden.
            yield return StartCoroutine(OnCloseGame());

            ShowResult(resultItems[index]);
        }

        /// <summary>
        /// Only the money and multiplier types fill the result panel; other types leave it
        /// untouched.
        /// </summary>
        protected void ShowResult(KLP.SlotMachineA0.SlotMachineA0_BonusItem item)
        {
            switch (item.Type)
            {
                case 0:
                    UpdateRewardMoney(item.Reward);
                    break;
                case 1:
                    UpdateRewardMultiple(item.Reward);
                    break;
            }
        }

        /// <summary>
        /// Chooses the worse or better sound by type. A zero reward for types 0 and 3 gets the
        /// worse sound. For type 1, any reward below 100 also gets the worse sound; for example, 80
        /// is a multiplier of X0.8.
        /// </summary>
        protected void PlayItemSound(KLP.SlotMachineA0.SlotMachineA0_BonusItem item)
        {
            switch (item.Type)
            {
                case 0:
                    if (item.Reward == 0)
                        SoundSystem.Instance.PlaySoundEFX(Machine.WorseItemSound);
                    else
                        SoundSystem.Instance.PlaySoundEFX(Machine.BetterItemSound);
                    break;
                case 1:
                    if (item.Reward < 100)
                        SoundSystem.Instance.PlaySoundEFX(Machine.WorseItemSound);
                    else
                        SoundSystem.Instance.PlaySoundEFX(Machine.BetterItemSound);
                    break;
                case 3:
                    if (item.Reward == 0)
                        SoundSystem.Instance.PlaySoundEFX(Machine.WorseItemSound);
                    else
                        SoundSystem.Instance.PlaySoundEFX(Machine.BetterItemSound);
                    break;

            }
        }

        /// <summary>
        /// Uses the same hundredths scale as the tile: TotalBetMoney 500 with reward 300 shows
        /// MoneyFormat(1500). Null labels are skipped.
        /// </summary>
        public void UpdateRewardMoney(long reward)
        {
            Tools.CommonTools.SetActive(resultContainer, true);

            if (resultLabel != null)
                for (int i = 0; i < resultLabel.Length; i++)
                    if (resultLabel[i] != null)
                        resultLabel[i].text = Tools.CommonTools.MoneyFormat((long)(Machine.TotalBetMoney * (reward / 100f)));
        }

        /// <summary>
        /// For a reward of 250, every non-null label shows X2.5.
        /// </summary>
        public void UpdateRewardMultiple(long reward)
        {
            Tools.CommonTools.SetActive(resultContainer, true);

            if (resultLabel != null)
                for (int i = 0; i < resultLabel.Length; i++)
                    if (resultLabel[i] != null)
                        resultLabel[i].text = "X" + (reward / 100f).ToString();
        }

        /// <summary>
        /// While the game panel is active, this clicks the first tile whose button is enabled and
        /// whose ShortCut is true. The break limits it to one click per frame, and OnClickItem then
        /// disables the rest of the tiles.
        /// </summary>
        protected void Update()
        {
            if (gameContainer.activeSelf)
                foreach (SlotBonusGameItem item in gameItems)
                    if (item.EnableButton && item.ShortCut)
                    {
                        OnClickItem(item.Button);
                        break;
                    }
        }
    }
}
