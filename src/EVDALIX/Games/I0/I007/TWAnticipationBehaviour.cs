using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Genesis.Audio;
using Genesis.Util;
using Genesis.Presentation.Reels.Behaviours;

namespace EVDALIX.Games.I0.I007
{

  [AddComponentMenu("EVDALIX/SLOTS/I0/I007/Anticipation Behaviour")]
  public class TWAnticipationBehaviour : AnticipationBehaviour
  {
    /// <summary>
    /// the anticipation time, the anticipation animation and sound will start only if the timer expired
    /// </summary>
    public float StartTime;

    /// <summary>
    /// The anticipation time, this indicates how long the particle effect will last
    /// </summary>
    public float PlayTime;

    /// <summary>
    /// The anticipation sound clip 
    /// </summary>
    public string AnticipateSound;

    public GameObject AnticipationPrefab;

    protected float m_fStartTime = 0f;

    /// <summary>
    /// Scale is applied to each particle object, not to the spawned root.
    /// </summary>
    protected readonly Vector3 mc_vScale = new Vector3(0.45f, 0.39f, 1f);
    protected readonly Vector3 mc_vOffset = new Vector3(-61f, 66.5f, -50f);

    protected void PlayAnticipation()
    {
      if (AnticipateSound != null)
      {
        Genesis.Audio.AudioManager.Get().Play(AnticipateSound);
      }

      // The effect is parented to the reel, so mc_vOffset is in the reel's local space.
      GameObject go = (GameObject)GameObject.Instantiate(AnticipationPrefab);
      go.transform.parent = m_oReel.transform;
      go.transform.localPosition = mc_vOffset;

      ParticleSystem[] ps = go.GetComponentsInChildren<ParticleSystem>();
      foreach (ParticleSystem p in ps)
      {
        p.gameObject.transform.localScale = this.mc_vScale;
      }
      // The effect removes itself PlayTime seconds after it appears.
      DestroyAfterSeconds d = go.AddComponent<DestroyAfterSeconds>();
      d.WaitTime = PlayTime;
    }

    public void Abort()
    {
      // Sets the wait to zero on every DestroyAfterSeconds under the reel, so all such effects
      // under it end together.
      DestroyAfterSeconds[] d = m_oReel.gameObject.GetComponentsInChildren<DestroyAfterSeconds>();
      if (d != null)
      {
        foreach (DestroyAfterSeconds dd in d)
        {
          dd.WaitTime = 0f;
        }
      }
    }
    // Use this for initialization
    public override void Start()
    {
      base.Start();

      // Nothing plays when there is no reel. Otherwise the effect starts StartTime seconds after
      // Start.
      if (null != m_oReel)
      {
        StartCoroutine(PlayAfterSeconds());
      }



    }

    protected IEnumerator PlayAfterSeconds()
    {
      yield return new WaitForSeconds(StartTime);
      PlayAnticipation();
    }
  }
}
