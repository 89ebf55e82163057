/*
 * Serializable per-animation configuration read by the generator and by ReelAimation when cloning
 * and placing cell clips.
 */
using System;
using UnityEngine;

namespace Genesis.Presentation.ReelAimationSet
{
	[Serializable]
	public class ReelAnimationSetting
	{
		public string strAnimationKey;
		public int iCallbackFrameCountDown = 1;
		public Vector3 v3CellScale;
		public Vector3 GlobalOffset;
		public GameObject objClip;
	}
}
