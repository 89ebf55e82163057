/*
 * Builds one ReelAimation per configured setting under this object, registered by its key.
 * Generation runs on reel construction when bCreateAnimationOnReelConstruction is set, or
 * otherwise when GenerateAnimations is called. The handler unsubscribes itself, so automatic
 * generation happens once.
 */
using UnityEngine;
using System.Collections.Generic;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;

namespace Genesis.Presentation.ReelAimationSet
{
	public class ReelAimationSetGenerator : MonoBehaviour {

		public ReelSet objReels;

		public List<ReelAnimationSetting> lsReelAnimationSettings;

		public bool bCreateAnimationOnReelConstruction;
		protected Dictionary<string,ReelAimation> diReelAnimationCell;
		//------------------------------------
		// Monobehaviour Function
		//++++++++++++++++++++++++++++++++++++
		private void Awake()
		{
			// Created here so lookups work even before any animation has been generated.
			diReelAnimationCell = new Dictionary<string, ReelAimation>();
			if(bCreateAnimationOnReelConstruction)
				objReels.Constructed += OnReelsConstructed;
		}

		private void OnReelsConstructed(object sender, ReelSetConstructedEvent e)
		{
			// Unsubscribes first, so a later reconstruction of the reels does not generate
			// duplicates.
			objReels.Constructed -= OnReelsConstructed;

			GenerateAnimations();
		}

		//------------------------------------
		// Public Fuction
		//++++++++++++++++++++++++++++++++++++
		public virtual void GenerateAnimations()
		{
			for (int i = 0; i < lsReelAnimationSettings.Count; i++)
			{
				InitAnimations(lsReelAnimationSettings[i]);
			}
		}

		public virtual void InitAnimations(ReelAnimationSetting aniSetting)
		{
			GameObject reelAni = new GameObject();
			reelAni.name = "ReelAnimation_" + aniSetting.strAnimationKey;
			ReelAimation ani = reelAni.AddComponent<ReelAimation>();
			// Returns null when the reels aren't initialised, and that setting is then skipped.
			ani = ani.InitAnimationObject(reelAni, ani, objReels, aniSetting, false, gameObject.layer);
			if (null != ani)
			{
				ani.gameObject.transform.parent = gameObject.transform;
				ani.transform.localPosition = aniSetting.GlobalOffset; 
				
				ani.ResetAnimations(aniSetting.iCallbackFrameCountDown);
				// Dictionary.Add throws on a duplicate key, so every setting needs a distinct
				// strAnimationKey.
				diReelAnimationCell.Add(aniSetting.strAnimationKey, ani);
			}
		}

		public ReelAimation GetReelAimationByKey(string key)
		{
			if (diReelAnimationCell.ContainsKey(key))
			{
				return diReelAnimationCell[key];
			}
			// Returns null for an unknown key, including any lookup made before generation.
			return null;
		}

	}
}
