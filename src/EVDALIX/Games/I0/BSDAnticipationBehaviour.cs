/*
 * After StartTime seconds from Start, spawns the anticipation prefab on this behaviour's reel,
 * plays its GAF clip and optional sound, and gives it a DestroyAfterSeconds with a wait of
 * PlayTime. Abort zeroes the wait time of every DestroyAfterSeconds found under the reel.
 */
using Genesis.Audio;
using GAF.Core;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Behaviours;
using System.Collections;
using UnityEngine;
using Genesis.Util;

namespace EVDALIX.Games.I0
{
	/// <summary>
	/// i014 bsd anticipation
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/I0/I014/Anticipation Behaviour")]
	public class BSDAnticipationBehaviour : AnticipationBehaviour
	{
		/// <summary>
		/// Time in seconds before the anticipation plays.
		/// </summary>
		public float StartTime;
		
		/// <summary>
		/// How long the anticipation should play for.
		/// </summary>
		public float PlayTime;

		public string AnticipateSound;
		public GameObject AnticipationPrefab;

		protected float m_fStartTime;
		protected readonly Vector3 mc_vScale = new Vector3(0.58f, 0.565f, 1.0f);
		protected readonly Vector3 mc_vOffset = new Vector3(-52.3f, 48.0f, -100.0f);

		/// <summary>
		/// Plays an additional anticipation bounce.
		/// </summary>
		protected void PlayAnticipation()
		{
			if (AnticipateSound != null)
			{
				AudioManager.Get().Play(AnticipateSound);
			}

			// The instance is parented to the reel and placed at mc_vOffset in reel-local space,
			// so it follows the reel's transform.
			GameObject obj = GameObject.Instantiate (AnticipationPrefab);
			obj.transform.parent = m_oReel.transform;
			obj.transform.localPosition = mc_vOffset;
			obj.gameObject.GetComponent<GAFMovieClip>().gotoAndPlay (0);

			var particles = obj.GetComponentsInChildren<ParticleSystem> ();

			foreach (var pre in particles)
			{
				// Only the particle systems' own transforms are rescaled to mc_vScale; the root
				// object keeps the prefab's scale.
				pre.gameObject.transform.localScale = mc_vScale;
			}
			DestroyAfterSeconds component = obj.AddComponent<DestroyAfterSeconds>();
			component.WaitTime = PlayTime;
		}

		public void Abort()
		{
			DestroyAfterSeconds[] component;
			if (null != (component = m_oReel.gameObject.GetComponentsInChildren<DestroyAfterSeconds>()))
			{
				foreach (var a in component)
				{
					// This touches every DestroyAfterSeconds under the reel, including ones not
					// added by PlayAnticipation.
					a.WaitTime = 0;
				}
			}
		}

		public override void Start()
		{
			base.Start ();

			// Without a reel there is nothing to parent the prefab to, so no timer is started.
			if (null != m_oReel)
			{
				Coroutine timer = StartCoroutine( PlayAfterSeconds() );
			}
		}

		protected IEnumerator PlayAfterSeconds()
		{
			yield return new WaitForSeconds(StartTime);
			PlayAnticipation();
		}
	}
}
