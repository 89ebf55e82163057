/*
 * Drives a cyclops feature's GAF animations. The intro, stomp and attack clips each end in a
 * last-frame trigger that hides that clip, restarts the looping idle clip and raises the matching
 * finished event. Awake must run first because it caches the movie clip components and registers
 * those triggers. Each Play method switches on the presentation texture and camera before showing
 * its clip. The attack sound starts with the attack clip, while the stomp sound plays only when
 * the stomp clip ends.
 */
using UnityEngine;
using System;

using GAF.Core;
using GAFInternal.Core;

using Genesis.Audio;

namespace EVDALIX.Games.I0
{
	public class CyclopsFeatureAnimationController : MonoBehaviour
	{
		/// <summary>
		/// Each of these is raised from its clip's last-frame trigger, after the idle clip has
		/// already been restarted.
		/// </summary>
		public EventHandler<EventArgs> OnPlayStompFinished = null;
		public EventHandler<EventArgs> OnPlayAttackFinished = null;
		public EventHandler<EventArgs> OnPlayIntroFinished = null;
	
		[SerializeField]
		GameObject Idle = null;
		

		
		[SerializeField]
		GameObject Intro = null;
		
		[SerializeField]
		GameObject Attack = null;
		
		[SerializeField]
		GameObject Stomp = null;
		
		[SerializeField]
		GameObject PresentationObject = null;
		[SerializeField]
		GameObject ReelPlayerObject = null;
		
		[SerializeField]
		Camera PresentationCamera = null;

		[SerializeField]
		string AttackSoundName;
		
		[SerializeField]
		string StompSoundName;

		private TweenTransform reelPlayerTweener = null;
		
		GAFMovieClip introMovieClip = null;
		GAFMovieClip idleMovieClip = null;
		GAFMovieClip attackMovieClip = null;
		GAFMovieClip stompMovieClip = null;
		
		UITexture presentationTexture = null;

		void Awake ()
		{
			reelPlayerTweener = ReelPlayerObject.GetComponent<TweenTransform>();

			introMovieClip = Intro.GetComponent<GAFMovieClip>();
			idleMovieClip = Idle.GetComponent<GAFMovieClip>();
			attackMovieClip = Attack.GetComponent<GAFMovieClip>();
			stompMovieClip = Stomp.GetComponent<GAFMovieClip>();

			presentationTexture = PresentationObject.GetComponent<UITexture>();
			
			// A trigger on frame getFramesCount() - 1 fires when the clip reaches its last frame;
			// for example, a 40-frame clip fires on frame 39. The idle clip gets no trigger here.
			if (stompMovieClip != null) 
				stompMovieClip.addTrigger (this.OnStompMovieClipFinished, stompMovieClip.getFramesCount() - 1);
			
			if (introMovieClip != null) 
				introMovieClip.addTrigger (this.OnIntroMovieClipFinished, introMovieClip.getFramesCount() - 1);
			
			if (attackMovieClip != null)
				attackMovieClip.addTrigger (this.OnAttackMovieClipFinished, attackMovieClip.getFramesCount() - 1);
		}

		void Start () {
		}


		public void Exit(){
			if(Idle != null){
				Idle.SetActive(false);
			}
		}

		public void PlayIntro()
		{
			EnablePresentationObjects();

			if (Intro != null)
			{
				if (introMovieClip != null) {
					Intro.SetActive(true);					
					introMovieClip.stop();
					introMovieClip.play();
				}
			}
		}
		
		public void PlayStomp()
		{
			EnablePresentationObjects();

			// Idle is hidden and stopped before the stomp clip shows, so only one character clip
			// is visible; PlayIdle brings it back when the stomp ends.
			Idle.SetActive(false);
			idleMovieClip.stop();
			
			if (Stomp != null)
			{
				if (stompMovieClip != null) {
					Stomp.SetActive(true);
					stompMovieClip.stop();
					stompMovieClip.play();
				}
			}
		}
		
		public void PlayAttack()
		{
			EnablePresentationObjects();

			idleMovieClip.stop();
			Idle.SetActive(false);
			
			if (Attack != null)
			{
				if (attackMovieClip != null) {
					Attack.SetActive(true);


					attackMovieClip.stop();
					attackMovieClip.play();
					
					PlaySound (AttackSoundName);
				}
			}
		}



		#region Events
		void OnAttackMovieClipFinished(GAFBaseClip c)
		{
			attackMovieClip.stop();
			Attack.SetActive(false);

			PlayIdle ();

			if (OnPlayAttackFinished != null)
				OnPlayAttackFinished (this, EventArgs.Empty);
		}

		void OnStompMovieClipFinished(GAFBaseClip c)
		{
			stompMovieClip.stop();
			Stomp.SetActive(false);

			PlaySound (StompSoundName);
			PlayIdle ();

			if (OnPlayStompFinished != null)
				OnPlayStompFinished (this, EventArgs.Empty);
		}

		void PlayIdle(){
			Idle.SetActive(true);
			idleMovieClip.stop();
			idleMovieClip.play();
		}

		void EnablePresentationObjects(){
			presentationTexture.enabled = true;
			PresentationCamera.enabled = true;
		}

		void OnIntroMovieClipFinished(GAFBaseClip c)
		{
			Intro.SetActive(false);

			PlayIdle ();

			if (OnPlayIntroFinished != null)
				OnPlayIntroFinished (this, EventArgs.Empty);
		}

		/// <summary>
		/// Removes itself from the tweener before disabling it, so one subscription produces one
		/// call.
		/// </summary>
		void OnIntroFinished(UITweener go){
			reelPlayerTweener.onFinished -= OnIntroFinished;
			reelPlayerTweener.enabled = false;
		}

		/// <summary>
		/// Does nothing when no AudioManager exists or the name is empty, so an unset sound name in
		/// the inspector just means silence.
		/// </summary>
		void PlaySound(string soundName)
		{
			var am = AudioManager.Get ();
			if (null != am && !string.IsNullOrEmpty (soundName))
				am.Play (soundName);
		}
		#endregion
	}
}
