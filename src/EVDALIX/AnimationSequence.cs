/*
 * Plays a list of steps on the attached Animation component, one after another. Each step either
 * plays a clip from animationList and waits for its length, or waits for a fixed or random delay.
 * Play starts PlaySequenceList as a coroutine, which runs PlaySequence for each entry of
 * sequenceList and lets it finish before the next one starts. OnEnable calls Play when
 * playAutomatically is on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace EVDALIX
{
    [RequireComponent(typeof(Animation))]
    [AddComponentMenu("EVDALIX/FX/Animation Sequence")]
    public class AnimationSequence : MonoBehaviour
    {
        public enum SequenceType
        {
            Animation,
            Delay,
        }

        /// <summary>
        /// One step of the sequence. Type decides whether ParamList holds animation indices or
        /// delay seconds, and Param is the comma-separated text that ParamList is parsed from.
        /// </summary>
        [System.Serializable]
        public class SequenceData
        {
            [SerializeField] private SequenceType type;
            [SerializeField] private List<float> paramList = new List<float>();
            [SerializeField] private string param = string.Empty;

            public SequenceType Type
            {
                get { return type; }
                set { type = value; }
            }

            public List<float> ParamList
            {
                get { return paramList; }
                set { paramList = value; }
            }

            public string Param
            {
                get { return param; }
                set
                {
                    param = value;

                    // Rebuilds ParamList from scratch and drops empty pieces and pieces that fail
                    // to parse, so "0,,2,x" gives [0, 2] and an empty string gives an empty list.
                    var get = param.Split(',');
                    ParamList = new List<float>();
                    foreach (var p in get)
                    {
                        if (p.Length <= 0)
                            continue;

                        var result = 0.0f;
                        if (float.TryParse(p, out result))
                            ParamList.Add(result);
                    }
                }
            }
        }

        protected Animation animationComponent = null;
        protected SequenceData currentSequence = null;

        [SerializeField] protected bool loop = true;
        [SerializeField] protected bool playAutomatically = true;
        [SerializeField, HideInInspector] protected List<SequenceData> sequenceList = new List<SequenceData>();

        protected List<AnimationState> animationList = new List<AnimationState>();

        public SequenceData CurrentSequence { get { return this.currentSequence; } }
        public List<SequenceData> SequenceList { get { return this.sequenceList; } }
        public List<AnimationState> AnimationList { get { return this.animationList; } }

        protected virtual void OnEnable()
        {
            if (this.playAutomatically == true)
            {
                var get = this.Play();
            }
        }

        /// <summary>
        /// Returns false without starting anything when there are no steps or no animation states.
        /// Each successful call starts a separate coroutine and does not stop one that is already
        /// running.
        /// </summary>
        public bool Play()
        {
            if (this.sequenceList == null)
                return false;
            if (this.sequenceList.Count <= 0)
                return false;
            if (this.animationList.Count <= 0)
                return false;

            var coroutine = this.StartCoroutine(this.PlaySequenceList());
            return true;
        }

        public bool IsPlaying()
        {
            return (this.currentSequence != null);
        }

        protected IEnumerator PlaySequenceList()
        {
            foreach (var data in this.sequenceList)
            {
                yield return this.StartCoroutine(this.PlaySequence(data));
            }
            yield break;
        }

        protected IEnumerator PlaySequence(SequenceData data)
        {
            // A step with no parameters is skipped and does not become the current step.
            if (data.ParamList.Count <= 0)
                yield break;

            this.currentSequence = data;
            if (this.animationComponent == null)
                this.animationComponent = this.GetComponent<Animation>();
            // Stops whatever the previous step left playing before this step begins.
            this.animationComponent.Stop();

            switch (data.Type)
            {
                case SequenceType.Animation:
                    {
                        // With several entries, one is drawn at random with equal odds and
                        // truncated to an index, so [0, 2, 5] plays animationList[0], [2] or [5].
                        // An index past the end of animationList plays nothing, and the step ends
                        // at once.
                        var index = (data.ParamList.Count > 1) ? (int)data.ParamList[UnityEngine.Random.Range(0, data.ParamList.Count)] : (int)data.ParamList[0];
                        if (index < this.animationList.Count)
                        {
                            var play = this.animationComponent.Play(this.animationList[index].name);

                            yield return new WaitForSeconds(this.animationList[index].length);
                        }
                    }
                    break;

                case SequenceType.Delay:
                    {
                        // Two or more entries give a random wait between the first two, so [1.5,
                        // 3] waits between 1.5 and 3 seconds. A single entry gives a fixed wait.
                        var delayTime = (data.ParamList.Count > 1) ? UnityEngine.Random.Range(data.ParamList[0], data.ParamList[1]) : data.ParamList[0];

                        yield return new WaitForSeconds(delayTime);
                    }
                    break;
            }
            yield break;
        }
    }
}
