/*
 * Drives one clickable hydra head. NGUI hover and click events on TargetCollider show the Over
 * clip while the pointer is over the head. A click plays the Pressed clip once, plays
 * ClickSoundName and raises OnHydraClicked with HeadID. The click handler unsubscribes itself, so
 * each head reports one click until Reset subscribes it again. OnEnable and OnDisable switch the
 * collider object and its BoxCollider along with the component.
 */
using UnityEngine;
using System;
using EVDALIX;
using Genesis.Audio;
using Genesis.M4.BusinessLogic;
using GAF.Core;

namespace EVDALIX.Games.I0.I006
{
    public class HydraSelectingController : MonoBehaviour {
        public EventHandler<HydraEventArgs> OnHydraClicked;

        [SerializeField]
        public int HeadID;

        [SerializeField]
        public GameObject TargetCollider;
        [SerializeField]
        public GAFMovieClip Over;
        [SerializeField]
        public GAFMovieClip Pressed;
        [SerializeField]
        public string ClickSoundName;

        BoxCollider boxCollider;
        /// <summary>
        /// Listeners are attached here once. The BoxCollider is cached for ToggleCollider, which
        /// does nothing while it is null.
        /// </summary>
        void Awake()
        {
            AddObjectsEventListener();
            boxCollider = TargetCollider.GetComponent<BoxCollider>();
        }

        void OnEnable()
        {
            if (TargetCollider != null)
                TargetCollider.SetActive(true);
            ToggleCollider(true);
        }

        void OnDisable()
        {
            if (TargetCollider != null)
                TargetCollider.SetActive(false);

            if (Over != null)
            {
                Over.gameObject.SetActive(false);
                Over.stop();
            }

            if (Pressed != null)
            {
                Pressed.gameObject.SetActive(false);
                Pressed.stop();
            }

            ToggleCollider(false);
        }

        /// <summary>
        /// Re-arms a head after a click. Calling it while the listeners are still attached adds
        /// each handler a second time, so hover and click would then run twice per event.
        /// </summary>
        public void Reset()
        {
            ToggleCollider(true);
            AddObjectsEventListener();
        }

        public void ToggleCollider(bool isEnable)
        {
            if (boxCollider != null)
                boxCollider.enabled = isEnable;
        }

        private void AddObjectsEventListener()
        {
            if (this.TargetCollider != null)
            {
                UIEventListener.Get(TargetCollider).onHover += OnColliderHover;
                UIEventListener.Get(TargetCollider).onClick += OnTargetClick;
            }
        }

        private void RemoveObjectsEventListener()
        {
            if (this.TargetCollider != null)
            {
                UIEventListener.Get(TargetCollider).onHover -= OnColliderHover;
                UIEventListener.Get(TargetCollider).onClick -= OnTargetClick;
            }
        }

        private void OnColliderHover(GameObject go, bool state)
        {
            // Stopping before play restarts the Over clip from its first frame on every hover
            // enter.
            if (state)
            {
                Over.gameObject.SetActive(true);
                Over.stop();
                Over.play();
            }
            else
            {
                Over.gameObject.SetActive(false);
                Over.stop();
            }
        }

        private void OnTargetClick(GameObject go)
        {
            // Detaching first makes later clicks and hovers do nothing until Reset, so one head
            // cannot report twice.
            RemoveObjectsEventListener();

            Over.gameObject.SetActive(false);

            Pressed.gameObject.SetActive(true);
            // Once wrap mode plays the press animation a single time instead of looping.
            Pressed.setAnimationWrapMode(GAFInternal.Core.GAFWrapMode.Once);
            Pressed.stop();
            Pressed.play();

            AudioManager audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                if (!String.IsNullOrEmpty(ClickSoundName))
                {
                    audioManager.Play(ClickSoundName);
                }
            }
            if (OnHydraClicked != null)
            {
                OnHydraClicked(this, new HydraEventArgs(HeadID, -1));
            }
        }
    }
}
