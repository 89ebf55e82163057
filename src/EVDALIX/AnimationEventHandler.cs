/*
 * Runs a set of configured actions when an animation event with a matching key reaches this
 * object. AnimationEventCollector, which RequireComponent keeps on the same GameObject, receives
 * the clip's event and uses SendMessage to reach OnEvent on every handler there. Each handler
 * compares the key with its own eventKey and, on a match, runs its five action lists in a fixed
 * order: animation, sound, vibration, activate, then method calls. The ActionInfo subclasses only
 * hold settings, and OnEvent picks the action by the list an entry is in, not by its Type.
 * Playback and vibration go through CommonTools.PlayAnimation and the SingletonNetwork<Vibration>
 * instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EVDALIX.Tools;

namespace EVDALIX
{
    /// <summary>
    /// アニメーションイベントを処理するクラス
    /// </summary>
    [AddComponentMenu("EVDALIX/FX/Animation Event Handler")]
    [RequireComponent(typeof(AnimationEventCollector))]
    public class AnimationEventHandler : MonoBehaviour
    {
        #region enum
        /// <summary>
        /// One value per action kind. AddAction is only the base class default, since every
        /// subclass constructor below overwrites it with its own kind.
        /// </summary>
        public enum ActionType
        {
            Animation,
            Sound,
            Vibration,
            Activate,
            Method,
            AddAction,
        };

        /// <summary>
        /// Base for the per-kind settings classes, holding the kind and an inspector fold state.
        /// foldOut has no SerializeField and is not public, so Unity does not serialize it and it
        /// resets when the object is reloaded.
        /// </summary>
        [Serializable]
        public class ActionInfo
        {
            // inspector用
            protected bool foldOut = false;

            /// <summary>
            /// Serialized so each stored entry keeps the kind its constructor gave it.
            /// </summary>
            [SerializeField]
            protected ActionType type = ActionType.AddAction;
            public ActionType Type
            {
                get { return type; }
                set { type = value; }
            }

            public bool FoldOut
            {
                get { return foldOut; }
                set { foldOut = value; }
            }
        }

        [Serializable]
        public class AnimationActionInfo : ActionInfo
        {
            [SerializeField]
            protected GameObject target = null;

            /// <summary>
            /// The Target setter fills at most one of these two fields, but the public properties
            /// can set both by hand, and then AnimationAction plays on both.
            /// </summary>
            [SerializeField]
            protected Animation animationComponent = null;
            [SerializeField]
            protected Animator animatorComponent = null;

            /// <summary>
            /// Clip or state name passed unchanged to PlayAnimation for whichever component is set.
            /// </summary>
            [SerializeField]
            protected string animationName = string.Empty;

            /// <summary>
            /// Passed to PlayAnimation as the playback speed; 1 is normal speed.
            /// </summary>
            [SerializeField]
            protected float speed = 1.0f;

            public AnimationActionInfo()
            {
                type = ActionType.Animation;
            }

            public Animation AnimationComponent
            {
                get { return animationComponent; }
                set { animationComponent = value; }
            }

            public Animator AnimatorComponent
            {
                get { return animatorComponent; }
                set { animatorComponent = value; }
            }
            public string AnimationName
            {
                get { return animationName; }
                set { animationName = value; }
            }
            public float Speed
            {
                get { return speed; }
                set { speed = value; }
            }

            public GameObject Target
            {
                get { return target; }
                // Example: assigning an object that has only an Animator leaves animationComponent
                // null and animatorComponent set to that Animator, while an object that has both
                // keeps only the Animation.
                set
                {
                    // Looking up components only on change keeps a value that was set by hand when
                    // the same target is assigned again.
                    if (target != value)
                    {
                        target = value;

                        if (target != null)
                        {
                            // An Animation component wins; Animator is looked up only when there
                            // is none.
                            animationComponent = target.GetComponent<Animation>();
                            animatorComponent = null;
                            if (animationComponent == null)
                            {
                                animatorComponent = target.GetComponent<Animator>();

                                if (animatorComponent == null)
                                {
                                    // A target with neither component is refused and the field is
                                    // set back to null.
                                    target = null;
                                }
                            }
                        }
                        else
                        {
                            animationComponent = null;
                            animatorComponent = null;
                        }
                    }
                }
            }
        }

        [Serializable]
        public class SoundActionInfo : ActionInfo
        {
            /// <summary>
            /// Left null, the entry does nothing, because SoundAction checks it before calling
            /// Play.
            /// </summary>
            [SerializeField]
            protected SoundPlayer soundPlayer = null;

            public SoundActionInfo()
            {
                type = ActionType.Sound;
            }

            public SoundPlayer SoundPlayer
            {
                get { return soundPlayer; }
                set { soundPlayer = value; }
            }
        }

        [Serializable]
        public class VibrationActionInfo : ActionInfo
        {
            /// <summary>
            /// Seconds; the default 0 is sent to Vibrate as 0 milliseconds.
            /// </summary>
            [SerializeField]
            protected float length = 0.0f;

            /// <summary>
            /// Passed to Vibrate unchanged, with no range check here.
            /// </summary>
            [SerializeField]
            protected int intensity = 1;

            public VibrationActionInfo()
            {
                type = ActionType.Vibration;
            }

            public float Length
            {
                get { return length; }
                set { length = value; }
            }

            public int Intensity
            {
                get { return intensity; }
                set { intensity = value; }
            }
        }

        [Serializable]
        public class ActivateActionInfo : ActionInfo
        {
            [SerializeField]
            protected GameObject target = null;

            /// <summary>
            /// Value given to SetActive, so a new entry with the default false deactivates its
            /// target.
            /// </summary>
            [SerializeField]
            protected bool active = false;

            public ActivateActionInfo()
            {
                type = ActionType.Activate;
            }

            public GameObject Target
            {
                get { return target; }
                set { target = value; }
            }

            public bool Active
            {
                get { return active; }
                set { active = value; }
            }
        }

        [Serializable]
        public class MethodActionInfo : ActionInfo
        {
            [SerializeField]
            protected GameObject target = null;

            /// <summary>
            /// Called through SendMessage with no argument, so it reaches every method of this name
            /// on any component of the target.
            /// </summary>
            [SerializeField]
            protected string methodName = string.Empty;

            public MethodActionInfo()
            {
                type = ActionType.Method;
            }

            public GameObject Target
            {
                get { return target; }
                set { target = value; }
            }

            public string MethodName
            {
                get { return methodName; }
                set { methodName = value; }
            }
        }

        #endregion

        /// <summary>
        /// Compared with == against the incoming key, an exact ordinal match, so several handlers
        /// on one object can each react to a different key.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        protected string eventKey = string.Empty;
        /// <summary>
        /// HideInInspector only hides the field from the default inspector, and the list is still
        /// serialized with the scene or prefab.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        protected List<AnimationActionInfo> animationActions = new List<AnimationActionInfo>();
        [SerializeField]
        [HideInInspector]
        protected List<SoundActionInfo> soundActions = new List<SoundActionInfo>();
        [SerializeField]
        [HideInInspector]
        protected List<VibrationActionInfo> vibrationActions = new List<VibrationActionInfo>();
        [SerializeField]
        [HideInInspector]
        protected List<ActivateActionInfo> activateActions = new List<ActivateActionInfo>();
        [SerializeField]
        [HideInInspector]
        protected List<MethodActionInfo> methodActions = new List<MethodActionInfo>();

        #region Public Property

        /// <summary>
        /// The list properties hand out the stored list itself, so callers change it in place. A
        /// list set to null makes OnEvent's foreach throw.
        /// </summary>
        public string EventKey 
        {
            get { return eventKey; }
            set { eventKey = value; }
        }
        public List<AnimationActionInfo> AnimationActions
        {
            get { return animationActions; }
            set { animationActions = value; }
        }
        public List<SoundActionInfo> SoundActions
        {
            get { return soundActions; }
            set { soundActions = value; }
        }
        public List<VibrationActionInfo> VibrationActions
        {
            get { return vibrationActions; }
            set { vibrationActions = value; }
        }
        public List<ActivateActionInfo> ActivateActions
        {
            get { return activateActions; }
            set { activateActions = value; }
        }       
        public List<MethodActionInfo> MethodActions
        {
            get { return methodActions; }
            set { methodActions = value; }
        }

        #endregion

        #region receive event
        // イベント受信部分
        protected void OnEvent(string key)
        {            
            // イベントキーが無効であれば、受け取る意味無し
            // キーが異った場合は同一のコンポーネントで別のイベントの受信であり、なにもしない
            if (eventKey == key)
            {
                // 対応したイベントをその数だけ処理します
                foreach (AnimationActionInfo a in animationActions)
                {
                    // Each list runs in full before the next, so for one key all animations start
                    // before any sound, vibration, activation or method call.
                    AnimationAction(a);
                }

                foreach (SoundActionInfo a in soundActions)
                {
                    SoundAction(a);
                }

                foreach (VibrationActionInfo a in vibrationActions)
                {
                    VibrationAction(a);
                }

                foreach (ActivateActionInfo a in activateActions)
                {
                    ActivateAction(a);
                }

                foreach (MethodActionInfo a in methodActions)
                {
                    // Method calls come last, so their receivers already see objects switched on
                    // or off by the activate actions for the same key.
                    MethodAction(a);
                }
            }
        }
        #endregion

        #region action
        /// <summary>
        /// Entries with no Target return at once. Otherwise the entry plays on each component it
        /// holds, so an entry with both set by hand plays on the Animation and then on the
        /// Animator.
        /// </summary>
        protected void AnimationAction(AnimationActionInfo actionInfo)
        {
            // A null Target also covers an object whose components were never found, since the
            // Target setter clears it.
            if (actionInfo.Target == null)
            {
                return;
            }

            if (actionInfo.AnimationComponent != null)
            {
                // The returned time is not used.
                var time = CommonTools.PlayAnimation(actionInfo.AnimationComponent, actionInfo.AnimationName, actionInfo.Speed);
            }
            // A separate if rather than else-if, which is why both components can play for one
            // entry.
            if (actionInfo.AnimatorComponent != null)
            {
                var time = CommonTools.PlayAnimation(actionInfo.AnimatorComponent, actionInfo.AnimationName, actionInfo.Speed);
            }
        }

        /// <summary>
        /// Public and null-checked, so code outside OnEvent can play the same sound entry directly.
        /// </summary>
        public void SoundAction(SoundActionInfo actionInfo)
        {
            if (actionInfo == null)
                return;

            if (actionInfo.SoundPlayer != null)
            {
                actionInfo.SoundPlayer.Play();
            }
        }

        /// <summary>
        /// Example: Length 1.5 with Intensity 2 becomes Vibrate(1500, 2), and a negative Length
        /// such as -0.5 is passed on as -500.
        /// </summary>
        public void VibrationAction(VibrationActionInfo actionInfo)
        {
            if (actionInfo == null)
                return;

            // Length is in seconds and floored to milliseconds, e.g. 0.25 gives 250 and 0.0009
            // gives 0.
            SingletonNetwork<Vibration>.Instance.Vibrate((long)Mathf.FloorToInt(actionInfo.Length * 1000), actionInfo.Intensity);
        }

        /// <summary>
        /// Public and null-checked like SoundAction, so it can be called outside OnEvent; a null
        /// Target is skipped.
        /// </summary>
        public void ActivateAction(ActivateActionInfo actionInfo)
        {
            if (actionInfo == null)
            {
                return;
            }

            if (actionInfo.Target != null)
            {
                // The entry sets a fixed state rather than toggling, so firing the same event
                // twice leaves the target in the same state.
                actionInfo.Target.SetActive(actionInfo.Active);
            }
        }

        /// <summary>
        /// A null entry or a null Target is skipped. Otherwise the target receives the message by
        /// name, and the name is not checked until the call is made.
        /// </summary>
        public void MethodAction(MethodActionInfo actionInfo)
        {
            if (actionInfo == null)
            {
                return;
            }

            if (actionInfo.Target != null)
            {
                // DontRequireReceiver means a method name with no receiver does nothing instead of
                // logging an error.
                actionInfo.Target.SendMessage(actionInfo.MethodName, SendMessageOptions.DontRequireReceiver);
            }
        }
        #endregion
    }
}
