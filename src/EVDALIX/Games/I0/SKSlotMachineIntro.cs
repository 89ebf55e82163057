/*
 * Intro pages for this slot. Showing the intro starts its music and hiding it stops it. Paging
 * past the last page closes the intro and fires the close callback after a short delay. Reset
 * re-applies the language rule, turns off the animation camera, closes the intro and returns to
 * the first page.
 */
namespace EVDALIX.Games.I0
{
    using Genesis.Audio;
    using UnityEngine;

    [AddComponentMenu("EVDALIX/SLOTS/I0/I004/Intro")]
    public class SKSlotMachineIntro : SlotIntro
    {
        [SerializeField]
        private UISprite spScatter;

        public override void Reset()
        {
            this.SetLocalization();
            if (this.animationCamera != null)
            {
                this.animationCamera.enabled = false;
            }
            base.Close();
            base.CurrentPage = 0;
        }

        private void SetLocalization()
        {
            // In Korean the scatter sprite is hidden; nothing here turns it back on for other
            // languages.
            if ((SingletonNetwork<LocalizationSystem>.Instance.CurrentLanguage == SystemLanguage.Korean) && (this.spScatter != null))
            {
                this.spScatter.enabled = false;
            }
        }

        public override void Show(bool show)
        {
            SKAudioManager manager = AudioManager.Get() as SKAudioManager;
            if (show)
            {
                if (null != manager)
                {
                    manager.PlayBGM("Music.GameIntro", true);
                }
            }
            else if (null != manager)
            {
                manager.StopBGM("Music.GameIntro", true);
            }
            base.Show(show);
        }

        protected override void NextPage()
        {
            if (base.CurrentPage < (base.TotalPages - 1))
            {
                base.CurrentPage++;
            }
            else
            {
                // On the last page the intro hides and rewinds to page 0, so a later show starts
                // from the beginning. It then runs OnCloseCallBack by name 0.3 s later through
                // Unity's Invoke.
                this.Show(false);
                base.CurrentPage = 0;
                base.Invoke("OnCloseCallBack", 0.3f);
            }
        }
    }
}
