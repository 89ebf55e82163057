/*
 * Game intro pages whose background music follows their visibility; leaving the last page hides
 * the intro and fires a close callback.
 */
using UnityEngine;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I012/Intro")]
    public class RDWSlotMachineIntro : SlotIntro
    {
        [SerializeField]
        private UISprite spScatter;

        /// <summary>
        /// Localization is re-applied on every Reset, and the page index returns to 0 only after
        /// the base class has closed the intro.
        /// </summary>
        public override void Reset()
        {
            SetLocalization();

            if (animationCamera != null)
            {
                animationCamera.enabled = false;
            }

            base.Close();

            CurrentPage = 0;

        }
        private void SetLocalization()
        {
            if (SingletonNetwork<LocalizationSystem>.Instance.CurrentLanguage == SystemLanguage.Korean)
            {
                if (spScatter != null)
                {
                    spScatter.enabled = false;
                }
            }
        }
        /// <summary>
        /// With 3 pages, pages 0 and 1 advance; on page 2 the intro hides through the override
        /// below, which stops the music, rewinds to page 0, and calls OnCloseCallBack by name 0.3
        /// seconds later.
        /// </summary>
        protected override void NextPage()
        {
            if (CurrentPage < TotalPages - 1)
                CurrentPage++;
            else
            {
                Show(false);
                CurrentPage = 0;
                Invoke("OnCloseCallBack", 0.3f);
            }
        }
        public override void Show(bool show)
        {
            // The as cast yields null when the current manager is not an RDWAudioManager; the
            // music is then skipped and only the base Show runs.
            Genesis.Audio.RDWAudioManager audioSystem = Genesis.Audio.AudioManager.Get() as Genesis.Audio.RDWAudioManager;
            if (show)
            {

                if (null != audioSystem)
                {
                    audioSystem.PlayBGM("Music.GameIntro", true);
                }
            }
            else
            {
                if (null != audioSystem)
                {
                    audioSystem.StopBGM("Music.GameIntro", true);
                }
            }
            base.Show(show);
        }
    }
}
