/*
 * Extends a GAF reel symbol with three states, normal, pot of gold and respin, and the state
 * decides which sprite and movies show as the reel blurs, stops and lets the symbol go. IsRespin
 * and Play(bool, long) set the state. offReel puts it back to normal unless a respin is running,
 * so respin state lasts across reel cycles while pot-of-gold state does not. Sprite swaps go
 * through a list of the renderers found in Awake: one is shown and the rest are hidden. During a
 * respin, a scatter reports the end of its win movie through SpecialSymbolWinMovieFinish, and the
 * optional SymbolShake stops when the respin ends.
 */
namespace Genesis.Presentation.Symbols.GAF
{
    using System;
    using System.Collections.Generic;
    using Genesis.Audio;
    using GAFInternal.Core;
    using UnityEngine;

    public class LPLGAFSymbol : GAFSymbol
    {
        [SerializeField]
        protected SpriteRenderer BlurLoseSprite;

        [SerializeField]
        private string WinSoundTrigger;

        [SerializeField]
        private EVDALIX.UI.UIMoneySpriteText SymbolWinMoney;

        [SerializeField]
        protected SymbolShake symbolShaker;

        public EventHandler<EventArgs> SpecialSymbolWinMovieFinish;

        /// <summary>
        /// Blur, onReelStop and Stop each branch on this state. IsRespin and Play(bool, long) set
        /// it, and offReel clears it.
        /// </summary>
        private E_SymbolStatus eStatus;

        private bool m_bIsOnRespin;

        private bool m_bIsReadyToStop;

        private IList<SpriteRenderer> sprites;

        public enum E_SymbolStatus
        {
            eNromal,
            ePotOfGold,
            eRespin
        }

        public bool IsReadyToStop
        {
            get
            {
                return m_bIsReadyToStop;
            }
            set
            {
                m_bIsReadyToStop = value;
                // Setting this true during a respin drops the symbol straight to its lose sprite,
                // even for scatter or rainbow. Blur, called afterwards, gives those two their
                // static sprite back.
                if (value && eStatus == E_SymbolStatus.eRespin)
                {
                    UsingLoseSprite();
                }
            }
        }

        public bool IsRespin
        {
            get
            {
                return m_bIsOnRespin;
            }
            set
            {
                // Leaving a respin stops any shaking, but entering one does not start it, so
                // EnableSymbolShaker must be called on its own. Setting false always lands on
                // normal, even from pot of gold.
                if (eStatus == E_SymbolStatus.eRespin && !value)
                {
                    DisableSymbolShaker();
                }
                m_bIsOnRespin = value;
                eStatus = value ? E_SymbolStatus.eRespin : E_SymbolStatus.eNromal;
            }
        }

        public bool IsSpecialSymbolDuringRespin
        {
            get;
            private set;
        }

        public bool IsScatter
        {
            get;
            private set;
        }

        private void Awake()
        {
            // Only renderers assigned in the inspector go into the list, so ActiveSpecifySprite
            // never touches an unassigned one.
            sprites = new List<SpriteRenderer>();

            if (spStaticSymbol) 
            {
                sprites.Add(spStaticSymbol);
            }

            if (BlurSprite) 
            {
                sprites.Add(BlurSprite);
            }

            if (BlurLoseSprite)
            {
                sprites.Add(BlurLoseSprite);
            }

            if (LoseSprite) 
            {
                sprites.Add(LoseSprite);
            }

            // Both flags are fixed here for the life of the component. For example, RAINBOW counts
            // as special during a respin but is not a scatter: it keeps its static sprite on stop
            // but never raises SpecialSymbolWinMovieFinish.
            IsSpecialSymbolDuringRespin = (SymbolName.Equals("SCATTER") || SymbolName.Equals("RAINBOW"));

            IsScatter = SymbolName.Equals("SCATTER");
            if (IsScatter && WinMovie != null)
            {
                // The scatter win movie would play one more time, so we approximately call trigger one frame before finish.
                WinMovie.addTrigger(OnScatterWinMoviePlayFinish, WinMovie.getFramesCount() - 1u);        
            }
        }


        /// <summary>
        /// Overriding Symbol's method
        /// </summary>
        public override void Blur()
        {
            // 無獎盤面
            if (eStatus == E_SymbolStatus.eNromal)
            {
                // With no feature running, the blurred sprite shows and both movies are off.
                ActiveSpecifySprite(BlurSprite);
                SetMovieActive(WinMovie, false);
                SetMovieActive(IdleMovie, false);
            }
            else if (eStatus == E_SymbolStatus.eRespin)
            {
                // During a respin, a symbol still spinning shows the blurred lose sprite. Once it
                // is ready to stop, scatter and rainbow show their static sprite and every other
                // symbol shows the lose sprite.
                if (IsReadyToStop)
                {
                    if (IsSpecialSymbolDuringRespin)
                    {
                        UsingNormalSprite();
                    }
                    else
                    {
                        UsingLoseSprite();
                    }
                }
                else
                {
                    UsingBlurLoseSprite();
                }
            }
            else
            {
                // A pot-of-gold symbol stays on its lose sprite while the reel blurs.
                UsingLoseSprite();
            }
        }

        /// <summary>
        /// Play the specified bLoop.
        /// This method was overridered by SlotMachine.
        /// </summary>
        /// <param name="bLoop">If set to <c>true</c> b loop.</param>
        public override void Play(bool bLoop)
        {
            // The extra sound plays before the base animation starts. With no trigger name set,
            // only base.Play runs.
            if (!string.IsNullOrEmpty(WinSoundTrigger))
            {
                AudioManager am = AudioManager.Get();
                if (null != am)
                    am.Play(WinSoundTrigger);
            }
            base.Play(bLoop);
        }

        public void Play(bool bLoop, long winMoney)
        {
            // The state is set before Play, so a later Stop keeps the win movie showing instead of
            // running the base stop. A winMoney of zero or less plays the animation with no
            // number.
            eStatus = E_SymbolStatus.ePotOfGold;
            if (winMoney > 0)
            {
                // Adjust proper z order in UIPanel
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -10f);

                // Show number
                ShowWinBigNumber(true, winMoney);
            }

            Play(bLoop);
        }

        /// <summary>
        /// Shows the win big number.
        /// </summary>
        private void ShowWinBigNumber(bool isActive, long winMoney)
        {
            if (SymbolWinMoney != null)
            {
                // Reset runs on both the show and the hide path before the object is toggled.
                SymbolWinMoney.Reset();

                if (isActive)
                {
                    SetGameObjectActive(SymbolWinMoney.gameObject, true);

                    SymbolWinMoney.UpdateCount = 1;
                    SymbolWinMoney.Money = winMoney;
                }
                else
                {
                    SetGameObjectActive(SymbolWinMoney.gameObject, false);
                }
            }
        }

        public override void onReelStop()
        {
            if (eStatus == E_SymbolStatus.eNromal)
            {
                UsingNormalSprite();
            }
            else if (eStatus == E_SymbolStatus.eRespin)
            {
                // A respin stop splits special symbols from the rest; see
                // RespinStopSpriteByCondition.
                RespinStopSpriteByCondition();
            }
            else
            {
                // A pot-of-gold symbol lands on the lose sprite with its idle movie off.
                UsingLoseSprite();
                SetMovieActive(IdleMovie, false);
            }
        }

        public override void Stop()
        {
            // A pot-of-gold symbol keeps its win movie active and skips the base stop. Other
            // symbols turn the static sprite back on before base.Stop runs.
            if (eStatus == E_SymbolStatus.ePotOfGold)
            {
                SetMovieActive(WinMovie, true);
            }
            else
            {
                if (spStaticSymbol != null)
                {
                    EnableSpriteInternal(spStaticSymbol, true);
                }
                base.Stop();
            }
        }

        public override void offReel()
        {
            // Respin state outlives the symbol leaving the reel, so it keeps its respin look on
            // the next stop. The win number is hidden in every case.
            if (eStatus != E_SymbolStatus.eRespin)
            {
                eStatus = E_SymbolStatus.eNromal;
            }
            ShowWinBigNumber(false, 0);
        }
        
        /// <summary>
        /// Shows the given sprite and hides the symbol's other sprites.
        /// </summary>
        private void ActiveSpecifySprite(SpriteRenderer sprite)
        {
            // If sprite is null or not in the list, every listed sprite is hidden.
            foreach (SpriteRenderer s in sprites)
            {
                EnableSpriteInternal(s, s == sprite);
            }
        }

        private void UsingLoseSprite()
        {       
            ActiveSpecifySprite(LoseSprite);
            SetMovieActive(WinMovie, false);
            SetMovieActive(IdleMovie, false);
        }

        private void UsingBlurLoseSprite()
        {
            ActiveSpecifySprite(BlurLoseSprite);
            SetMovieActive(WinMovie, false);
            SetMovieActive(IdleMovie, false);
        }

        private void UsingNormalSprite()
        {
            ActiveSpecifySprite(spStaticSymbol);
            SetMovieActive(IdleMovie, false);
        }

        private void RespinStopSpriteByCondition()
        {
            // This sets each renderer directly instead of going through the sprite list. Scatter
            // and rainbow show their static sprite, every other symbol shows the lose sprite, and
            // both blur sprites and both movies are off.
            EnableSpriteInternal(spStaticSymbol, IsSpecialSymbolDuringRespin);
            EnableSpriteInternal(BlurSprite, false);
            EnableSpriteInternal(BlurLoseSprite, false);
            EnableSpriteInternal(LoseSprite, !IsSpecialSymbolDuringRespin);
            SetMovieActive(WinMovie, false);
            SetMovieActive(IdleMovie, false);
        }

        private void OnScatterWinMoviePlayFinish(GAFBaseClip clip)
        {
            // Called by the GAF trigger added in Awake. The event is raised only for a scatter in
            // respin state that has a listener, so normal and pot-of-gold plays raise nothing.
            if (CanBeDispatchScatterWinMovieEvent())
            {
                SpecialSymbolWinMovieFinish(this, System.EventArgs.Empty);
            }
        }

        public void DisableSymbolShaker()
        {
            if (symbolShaker)
            {
                symbolShaker.DisableShake();
            }
        }

        /// <summary>
        /// Enables the symbol shake.
        /// </summary>
        public void EnableSymbolShaker()
        {
            if (symbolShaker)
            {
                symbolShaker.EnableShake();
            }
        }

        private bool CanBeDispatchScatterWinMovieEvent()
        {
            return (eStatus == E_SymbolStatus.eRespin) && IsScatter && (SpecialSymbolWinMovieFinish != null);
        }

        private void SetGameObjectActive(GameObject go, bool isActive)
        {
            // Nothing happens when the object is already in the wanted state, so the children are
            // changed only when the state really changes.
            if (go != null && go.activeSelf != isActive) 
            {
                go.SetActive(isActive);

                // Passing true includes inactive children. The array also holds go's own
                // transform, which is skipped below, and every descendant gets the same active
                // state.
                Transform[] trfs = go.GetComponentsInChildren<Transform>(true);
                foreach (Transform obj in trfs)
                {
                    if (null == obj || null == obj.gameObject || go == obj.gameObject) continue;
                    obj.gameObject.SetActive(isActive);
                }
            }
        }

    }
}
