/*
 * Reel behaviour that waits StartTime seconds after Start, then plays an optional sound and spawns
 * the anticipation prefab under the reel at mc_vOffset. A DestroyAfterSeconds component removes
 * the prefab after PlayTime seconds. TOLSlotMachine sets these fields right after adding the
 * behaviour. Abort sets the wait of every DestroyAfterSeconds under the reel to zero, which cuts
 * the spawned effects short.
 */
using System.Collections;
using UnityEngine;
using Genesis.Util;
using Genesis.Audio;

namespace Genesis.Presentation.Reels.Behaviours
{
    public class TOLAnticipationBehaviour : AnticipationBehaviour
    {
        public float StartTime;
        public float PlayTime;

        public string AnticipateSound;

        public GameObject AnticipationPrefab;

        protected float m_fStartTime;
        protected readonly Vector3 mc_vScale = new Vector3(11f, 11f, 11f);
        protected readonly Vector3 mc_vOffset = new Vector3(75f, -170f, -50f);

        protected void PlayAnticipation()
        {
            if (AnticipateSound != null)
            {
                // also play sound effect here
                AudioManager.Get().Play(AnticipateSound);
            }

            var go = Instantiate(AnticipationPrefab);
            go.transform.parent = m_oReel.transform;
            go.transform.localPosition = mc_vOffset;

            var sd = go.AddComponent<DestroyAfterSeconds>();
            sd.WaitTime = PlayTime;
        }

        public void Abort()
        {
            var sds = m_oReel.gameObject.GetComponentsInChildren<DestroyAfterSeconds>();
            if (sds != null)
                foreach (var sd in sds)
                    sd.WaitTime = 0f;
        }

        public override void Start()
        {
            base.Start();
            // Without a reel there is nothing to parent the effect to, so nothing is scheduled.
            if (null != m_oReel)
            {
                StartCoroutine(PlayAfterSeconds());
            }
        }

        protected IEnumerator PlayAfterSeconds()
        {
            yield return new WaitForSeconds(StartTime);
            PlayAnticipation();
            yield break;
        }
    }
}
