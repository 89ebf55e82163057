/*
 * Plays the two anticipation animations that reel behaviours ask for. Play(0) runs LightShow at
 * 0.75 speed, and Play(1) runs BirdShow at half speed and hides it when done. handleAnti either
 * freezes LightShow on its idle frame or resumes it at 0.9 speed.
 */
using UnityEngine;
using UnityEngine.UI;
using EVDALIX.Tools;
using Gaf.Core.V35.gaf.display;
using Genesis.WinFramework.Logic.toSort;
using GAF;
using GAF.Assets;
using GAF.Core;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.State.Behaviours;
using Genesis.Presentation.Diagnostics;
using Genesis.Presentation.WinFramework.WinCycles;
using Genesis.Presentation.Symbols.Flexible;
using Genesis.Audio;
using Genesis.WinFramework.Logic;
using EVDALIX.Games.I0.I016;
using Genesis.Presentation.State;
namespace EVDALIX.Games.I0.I016
{
	public class Bit8AniticipationController : MonoBehaviour
	{
		public GAFMovieClip LightShow;
		public GAFMovieClip BirdShow;
		/// <summary>
		/// Frame index one below half the clip frame rate, counted from 0; at 30 frames per second
		/// it would be frame 14.
		/// </summary>
		private static readonly float s_IdleStateAnimOffset = ((float) GAFMovieClip.AnimationFPS / 2.0f ) - 1.0f; // 0 base
		private float[] preFixSpeed = new float[]{0.5f, 0.70f, 0.8333f, 0.8750f, 0.9f};
		[HideInInspector]
		public bool immediateIdleState = false;
		
		/// <summary>
		/// Stops LightShow whatever name is passed.
		/// </summary>
		public void stopAnimation(string aniName)
		{
			LightShow.stop();
		}
		
		public void FixDisplay()
		{
			BirdShow.gameObject.SetActive(false);
		}
		
		public void Play(int n3rdOrEnd)
		{
			switch(n3rdOrEnd)
			{
			case 0:
				LightShow.gameObject.SetActive(true);
				LightShow.setPlaySpeed(0.75f);
				LightShow.play(false, null);
				break;
			case 1:
				BirdShow.gameObject.SetActive(true);
				BirdShow.setPlaySpeed(preFixSpeed[0]);
				BirdShow.play(false, FixDisplay);
				break;
			default:
				break;
			}
		}
		
		public void handleAnti(string handle, bool pause)
		{
			if(pause)
			{
				LightShow.gotoAndStop(s_IdleStateAnimOffset);
			}else
			{
				LightShow.setPlaySpeed(preFixSpeed[4]);
				LightShow.play(false, null);
			}
		}
	}
}
