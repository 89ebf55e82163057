/*
 * Plays a symbol's animation for an enum value through a legacy Animation, an Animator or both,
 * whichever is present. The legacy path plays the clip name stored at the enum's index, while the
 * Animator path fires triggers only for Idle, Active and Made and does nothing for the other
 * values.
 */
using EVDALIX.UI;
using EVDALIX.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace EVDALIX.Games.F0
{
	//-------------------------------------------------------------
	// 해당 클래스는 게임 서버에서 정보를 근거해
	// 심볼 애니메이션을 제어하는 클래스이다.

	//-------------------------------------------------------------
	public class Symbol : MonoBehaviour
	{
		Animation animationClip;
		Animator animator;
		string[] clipName;

		public bool Use { get; set; }

		public enum AnimationType
		{
			Intro,
			Idle,
			Active,
			Made,
			Fever1,
			Fever2,
			Max
		}

		public void SetAnimation(AnimationType type)
		{
			if(animationClip)
			{
				// The index follows enum order, so Made is 3 and needs a clipName array of at
				// least four entries; a shorter array or a null slot skips the legacy play.
				int index = (int) type;
				if(index >= clipName.Length)
					return;

				if(clipName[index] == null)
					return;
				
				bool played = animationClip.Play(clipName[index]);
			}

			if(animator)
			{
				if(type == AnimationType.Idle)
					animator.SetTrigger("Idle");
				else if(type == AnimationType.Active)
					animator.SetTrigger("Active");
				else if(type == AnimationType.Made)
					animator.SetTrigger("Made");
			}
		}

	} //  class Symbol

} // namespace EVDALIX.Games.F0
