using UnityEngine;
using GAF.Core;
using GAFInternal.Core;
using Genesis.Audio;
using Genesis.Presentation.Symbols.GAF;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I001/Gaf Symbol")]
    public class MMGafSymbol : GAFSymbol
    {
        [SerializeField] public GAFMovieClip TransitionMovie;     

        [SerializeField] private SpriteRenderer spBonusStaticSymbol;
        [SerializeField] private GAFMovieClip BonusWinMovie;
        [SerializeField] private GAFMovieClip BonusIdleMovie;
        [SerializeField] private SpriteRenderer BonusBlurSprite;
        [SerializeField] private string WinSoundTrigger;

        protected bool m_bBonusActive = false;

        public void PlayParticles() { }      

        public override void Reset()
        {
            base.Reset();

            if (null != BonusBlurSprite)
                BonusBlurSprite.gameObject.SetActive(false);

            if (null != BonusIdleMovie)
            {
                BonusIdleMovie.stop();
                BonusIdleMovie.settings.playAutomatically = false;
                SetMovieActive(BonusIdleMovie, false);
            }

            if (null != BonusWinMovie)
            {
                BonusWinMovie.stop();
                BonusWinMovie.settings.playAutomatically = false;

                if (m_bBonusActive == true)
                {
                    if (null != WinMovie)          
                        SetMovieActive(WinMovie, false);

                    BonusWinMovie.setAnimationWrapMode(GAFWrapMode.Once);
                    SetMovieActive(BonusWinMovie, true);
                } 
                else
                    SetMovieActive(BonusWinMovie, false);
            }

            if (TransitionMovie != null)
            {
                SetMovieActive(TransitionMovie, false);
            }
        }

        public override void onReelStop()
        {
            base.onReelStop();

            if (null != BonusIdleMovie)
            {
                if (BonusIdleMovie.gameObject.activeSelf == true)
                {
                    BonusIdleMovie.stop();
                    SetMovieActive(BonusIdleMovie, false);
                }
            }

            if (null != BonusBlurSprite)
            {
                if (BonusBlurSprite.gameObject.activeSelf == true)
                    BonusBlurSprite.gameObject.SetActive(false);
            }

            if (TransitionMovie != null)
            {
                TransitionMovie.stop();
                SetMovieActive(TransitionMovie, false);
            }

            if (m_bBonusActive == true)
            {
                if (null != BonusWinMovie || null != spBonusStaticSymbol)
                {
                    if (null != WinMovie)
                    {
                        WinMovie.stop();
                        SetMovieActive(WinMovie, false);
                    }
                    if (null != spStaticSymbol)
                    {
                        spStaticSymbol.gameObject.SetActive(false);
                    }

                    if (null != BonusWinMovie)
                    {
                        BonusWinMovie.stop();
                        SetMovieActive(BonusWinMovie, true);
                        if (null != spBonusStaticSymbol)
                        {
                            spBonusStaticSymbol.gameObject.SetActive(false);
                        }
                    }
                    else if (null != spBonusStaticSymbol)
                    {
                        spBonusStaticSymbol.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                if (null != BonusWinMovie)
                {
                    BonusWinMovie.stop();
                    SetMovieActive(BonusWinMovie, false);
                }
                if (null != spBonusStaticSymbol)
                {
                    spBonusStaticSymbol.gameObject.SetActive(false);
                }
            }      
        }

        protected override void Awake()
        {
            base.Awake();
            if (null != BonusIdleMovie)
            {
                BonusIdleMovie.addTrigger(OnIdleFinished, BonusIdleMovie.getFramesCount() - 1u);
            }
        }

        public void SetBonus(bool bEnabled, bool bPlayTransition)
        {
            if (m_bBonusActive != bEnabled)
            {
                m_bBonusActive = bEnabled;

                if (TransitionMovie != null)
                {

                    if (null != BonusWinMovie)
                    {
                        SetMovieActive(WinMovie, false);
                        SetMovieActive(IdleMovie, false);
                        EnableSpriteInternal(BlurSprite, false);

                        EnableSpriteInternal(BonusBlurSprite, false);
                        SetMovieActive(TransitionMovie, false);
                        SetMovieActive(BonusWinMovie, false);

                        if (bPlayTransition == true)
                        {                            

                            if (m_bBonusActive == true)
                            {
                                SetMovieActive(TransitionMovie, true);
                                TransitionMovie.settings.wrapMode = GAFWrapMode.Once;
                                var coroutine = StartCoroutine(PlayNextFrame(TransitionMovie));
                            }
                            else if (null != WinMovie)
                            {
                                SetMovieActive(WinMovie, true);
                                WinMovie.settings.wrapMode = GAFWrapMode.Once;
                                var coroutine = StartCoroutine(PlayNextFrame(WinMovie));
                            }
                        }
                        else
                        {
                            SetMovieActive(TransitionMovie, false);
                            if (m_bBonusActive == true)
                                SetMovieActive(BonusWinMovie, true);
                            else
                                SetMovieActive(WinMovie, true);
                        }
                    }
                    else
                    {
                        if (null != WinMovie)
                        {
                            WinMovie.stop();
                            SetMovieActive(WinMovie, true);
                        }
                        SetMovieActive(IdleMovie, false);
                        SetMovieActive(BonusIdleMovie, false);
                        EnableSpriteInternal(BlurSprite, false);
                        EnableSpriteInternal(BonusBlurSprite, false);
                    }
                }
                else
                {
                    if (null != WinMovie)
                    {
                        WinMovie.stop();
                        SetMovieActive(WinMovie, true);
                    }
                    SetMovieActive(IdleMovie, false);
                    SetMovieActive(BonusIdleMovie, false);
                    EnableSpriteInternal(BlurSprite, false);
                    EnableSpriteInternal(BonusBlurSprite, false);
                }              
            }
        }

        public override void Stop()
        {
            if (null != BonusWinMovie)
            {
                BonusWinMovie.stop();
            }

            if (null != WinMovie)
            {
                WinMovie.stop();
            }
        }

        public override void Play(bool bLoop)
        {
            SetMovieActive(BonusIdleMovie, false);
            EnableSpriteInternal(BonusBlurSprite, false);

            if (!string.IsNullOrEmpty(WinSoundTrigger))
            {
                AudioManager pAudio = AudioManager.Get();
                if (pAudio != null)
                    pAudio.Play(WinSoundTrigger);
                else
                {
#if UNITY_EDITOR
                    Debug.LogErrorFormat("MMGafSymbol.Play: Unable to play trigger[Missing AudioManager]:{0}", WinSoundTrigger);
#endif
                }
            }

            if (m_bBonusActive == true)
            {
                SetMovieActive(IdleMovie, false);
                if (null != BonusWinMovie)
                {
                    BonusWinMovie.setAnimationWrapMode(GAFWrapMode.Once);
                    SetMovieActive(BonusWinMovie, true);
                    var coroutine = StartCoroutine(PlayNextFrame(BonusWinMovie));
                    SetMovieActive(WinMovie, false);
                }
                else if (null != WinMovie)
                {
                    WinMovie.setAnimationWrapMode(GAFWrapMode.Once);
                    SetMovieActive(WinMovie, true);
                    var coroutine = StartCoroutine(PlayNextFrame(WinMovie));
                }
            }
            else
            {
                SetMovieActive(BonusWinMovie, false);
                base.Play(bLoop);
            }
        }

        public bool CheckIfPlayIdelClip()
        {
            if (null == WinMovie || !WinMovie.isPlaying())
            {
                return null == BonusWinMovie || !BonusWinMovie.isPlaying();
            }
            return false;
        }

        public override bool Idle(bool bLoop)
        {
            if (m_bBonusActive == true && null != BonusIdleMovie)
            {
                SetMovieActive(WinMovie, false);
                SetMovieActive(BonusWinMovie, true);

                EnableSpriteInternal(BlurSprite, false);
                EnableSpriteInternal(BonusBlurSprite, false);

                if (null != BonusWinMovie)
                    BonusWinMovie.setAnimationWrapMode(GAFWrapMode.Once);
                SetMovieActive(BonusIdleMovie, true);
                var coroutine = StartCoroutine(PlayNextFrame(BonusIdleMovie));
                return true;
            }
            else if (m_bBonusActive == true)
            {
                if (null != BonusWinMovie)
                {
                    SetMovieActive(BonusWinMovie, true);
                    return false;
                }
            }
            SetMovieActive(BonusIdleMovie, false);
            SetMovieActive(BonusWinMovie, false);
            EnableSpriteInternal(BonusBlurSprite, false);

            return base.Idle(bLoop);
        }

        protected override void OnIdleFinished(GAFInternal.Core.GAFBaseClip c)
        {
            SetMovieActive(BonusIdleMovie, false);
            base.OnIdleFinished(c);
        }

        public override void Blur()
        {
            base.Blur();
            SetMovieActive(BonusWinMovie, false);
            SetMovieActive(BonusIdleMovie, false);

            if (null == BonusBlurSprite)
            {
                EnableSpriteInternal(BlurSprite, true);
            }
            else
            {
                EnableSpriteInternal(BlurSprite, !m_bBonusActive);
                EnableSpriteInternal(BonusBlurSprite, m_bBonusActive);
            }            
        }
    }
}
