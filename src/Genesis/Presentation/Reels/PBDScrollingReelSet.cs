/*
 * Coordinates the reels for a shooting bonus in which the wild on the third reel (index 2) fires
 * at pinata symbols. Reels are created as PBDScrollingReel and fed their final symbols.
 * StartShootingFeature runs one timed coroutine that plays the wild and starts a coroutine for
 * each pinata plus one for bullet holes. After a fixed delay it raises ShootingFeatureComplete.
 * Each pinata prize that appears raises OnBonusMoneyUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EVDALIX.Tools;
using UnityEngine;
using Genesis.Presentation.Symbols.Flexible;

namespace Genesis.Presentation.Reels
{
	public class PBDScrollingReelSet : ScrollingReelSet 
	{
		[SerializeField] Animator WildDropedBomb;
		[SerializeField] Transform bulletsHoleParent;

		public EventHandler<EventArgs> ShootingFeatureComplete;
		public EventHandler<EventArgs> OnBonusMoneyUpdate;



		void Start()
		{
			UnityEngine.Random.seed= Guid.NewGuid().GetHashCode();
		}


		/// <summary>
		/// Creating reels of this type is what lets the casts to PBDScrollingReel elsewhere in this
		/// class succeed.
		/// </summary>
		protected override ScrollingReel AddReelComponent (GameObject rootObj)
		{
			ScrollingReel reel = rootObj.AddComponent<PBDScrollingReel>();
			return reel;
		}

		/// <summary>
		/// Reels are matched by index, so newReels must not have more entries than Reels.
		/// </summary>
		public void SetSymbols(Genesis.M4.BusinessLogic.Reel[] newReels)
		{
			for (int i = 0; i < newReels.Length; i++) 
			{
				PBDScrollingReel reel = Reels [i] as PBDScrollingReel;	
				reel.SetSymbols (newReels[i].Symbols);
			}
		}

		public void BonusEffect(eBonusEffect EffectName, int reel, int pos)
		{
				PBDScrollingReel currentReel = Reels[reel] as PBDScrollingReel;
				currentReel.BonusEffect (EffectName, pos);


		}

		public void AddWildBomb(int pos)
		{
			PBDScrollingReel reel = Reels[2] as PBDScrollingReel;
			reel.AddWildDropBomb (pos, WildDropedBomb);
		}

		public void setWildStatusToIdle(bool toIdle, int wildpos)
		{
			PBDSymbol wild = Reels [2].Symbols [wildpos] as PBDSymbol;
			if (toIdle)
			{
				wild.Idle ();
			} else
			{
				wild.Reset ();
			}
		}


		/// <summary>
		/// With no pinatas the completion event fires at once, so listeners get it either way.
		/// pinataPrize is read in step with pinatas, so it needs at least as many entries.
		/// </summary>
		public void StartShootingFeature(List<KeyValuePair<int, int>> pinatas, int wildpos, List<float> pinataPrize)
		{
            

            if (pinatas.Count > 0)
            {
                Coroutine timeCaculator = StartCoroutine(OnShooting(wildpos, pinatas, pinataPrize));
            }
            else
            {
                OnShootingComplete(this, new EventArgs());
            }
		}

		IEnumerator OnShooting(int wildpos, List<KeyValuePair<int, int>> pinatas, List<float> pinataPrize)
		{
			PBDSymbol wild = Reels[2].Symbols [wildpos] as PBDSymbol;
			wild.Play (true);
			yield return new WaitForSeconds (2f);
			wild.Shooting (true);
			for (int i = 0; i < pinatas.Count; i++)
			{
				// Each pair passes its Value as the reel and its Key as the row position.
				Coroutine ShootedCaculator = StartCoroutine(ShootedSymbols(pinatas[i].Value, pinatas[i].Key, pinataPrize[i]));
			}

			Coroutine HoleCaculator = StartCoroutine (BulletHoles ());
			// Completion comes 5.5 s after shooting starts and stops every coroutine on this
			// component. A pinata takes 0.3*reel + 0.1*pos + 3.8 s; for example, reel 4 row 2
			// takes 5.2 s and finishes in time. A pinata that would take longer than 5.5 s is cut
			// off before its Reset.
			yield return new WaitForSeconds (5.5f);
			OnShootingComplete(this, new EventArgs());
		}

		IEnumerator ShootedSymbols(int reel, int pos, float prize)
		{
			float waitTime = 0.3f * reel + 0.1f  * pos;
			PBDSymbol currSym = Reels [reel].Symbols [pos] as PBDSymbol;
			yield return new WaitForSeconds (waitTime + 0.5f);
			currSym.startShooted ();
			yield return new WaitForSeconds (0.5f);
			currSym.showPinataPrize (prize, reel, pos);
			OnBonusWinMoney(this, new EventArgs());
			yield return new WaitForSeconds (2.2f);
			currSym.closePinaraPrize ();
			currSym.shootedSymReturn ();
			yield return new WaitForSeconds (0.6f);
			currSym.Reset ();
		}

		IEnumerator BulletHoles()
		{
			float lastTime = 3.2f;
			float interval = 0.2f;
			// Takes child i of bulletsHoleParent every 0.2 s over about 3.2 s, so that parent
			// needs a child for each step.
			for(int i = 0; i< lastTime / interval; i++)
			{
				Animator hole = bulletsHoleParent.GetChild (i).GetComponent<Animator> ();
				yield return new WaitForSeconds(interval);
				hole.Play ("BulletHoleIn", 0, 0f);
			}

		}

		private void OnShootingComplete(object sender, EventArgs e)
		{
			// Stop all running coroutines
			StopAllCoroutines ();

			// Trigger the event for any subscribed parties...
			EventHandler<EventArgs> handler = ShootingFeatureComplete;
			if (handler != null)
			{
				// Notify any subscribed parties that the shooting feature is complete
				handler(this, EventArgs.Empty);
			}
		}


		private void OnBonusWinMoney(object sender, EventArgs e)
		{
			// Trigger the event for any subscribed parties...
			EventHandler<EventArgs> handler = OnBonusMoneyUpdate;
			if (handler != null)
			{
				// Notify any subscribed parties that the bonus money has been updated
				handler(this, EventArgs.Empty);
			}
		}

	}
}
