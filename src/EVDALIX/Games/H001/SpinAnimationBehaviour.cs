/*
 * Mirrors Animator state entries onto a Spine skeleton. When a state starts, its name is looked up
 * in stateName. The animation at the same index in spinName then plays on track 0 of the child
 * SkeletonGraphic, looping exactly when the state loops.
 */
using UnityEngine;
using Spine.Unity;

namespace EVDALIX.Games.H001
{
	public static class SpinNameInfo
	{
        public static string[] stateName = new string[] { "Idle_A", "Idle_B", "Multi", "Freespin", "Bigsymbol_reaction", "longwild_girl_Random_1", "longwild_girl_Random_2", "longwild_girl_Random_3", "longwild_girl_Random_4", "longwild_girl_Random_5","LongWild" };
        /// <summary>
        /// This array is parallel to stateName by index, so both must keep the same length and
        /// order. The five random states all play the single "Random" animation.
        /// </summary>
        public static string[] spinName = new string[] { "Idle_A", "Idle_B", "Multi", "Freespin", "Bigsymbol_reaction", "Random", "Random", "Random", "Random", "Random", "LongWild" };

	}

	public class SpinAnimationBehaviour : StateMachineBehaviour
	{
		
		SkeletonGraphic spine;

		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// The skeleton is found on the first state entry and reused after that.
			if (spine == null)
			{
				spine = animator.GetComponentInChildren<SkeletonGraphic>();
			}

			for (int i = 0; i < SpinNameInfo.stateName.Length; ++i)
			{
				if ( stateInfo.IsName(SpinNameInfo.stateName[i]) )
				{
					string animName = SpinNameInfo.spinName[i];
					
					if ( spine )
					{
						if ( !string.IsNullOrEmpty(animName) )
						{
							spine.AnimationState.SetAnimation(0, animName, stateInfo.loop);
						}
					}

					// The first matching name wins. A state not in the list leaves the current
					// Spine animation playing.
					break;
				}
			}
		}
	}
}
