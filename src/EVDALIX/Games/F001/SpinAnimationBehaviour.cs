/*
 * Animator state behaviour that, on entering a state, finds the state's name in
 * SpinNameInfo.stateName and plays the Spine animation at the same index on track 0 of a child
 * SkeletonGraphic, looping if the Animator state loops. States not in the table, empty names or no
 * Spine graphic leave Spine unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;


namespace EVDALIX.Games.F001
{
	//-------------------------------------------------------------
	public class SpinAnimationBehaviour : StateMachineBehaviour
	{
		#region #variables
		SkeletonGraphic spine;
		#endregion


		#region #public methods
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// A failed lookup leaves the field null, so it is retried on the next state entry.
			if(spine == null)	//<--단일 시트에서 컴포넌트를 가져올 경우.
				spine = animator.GetComponentInChildren<SkeletonGraphic>();
   
			// The first matching name wins; entering longwild_girl_Random_3, for example, plays
			// the Spine animation Random.
			for(int i = 0; i < SpinNameInfo.stateName.Length; i++)
			{
				if(stateInfo.IsName(SpinNameInfo.stateName[i]))
				{
					string next = SpinNameInfo.spinName[i];
					if(spine)	// <--스파인에 오버라이드 되도록하는 작업.
					{
						if(!string.IsNullOrEmpty(next))
						{
							TrackEntry track = spine.AnimationState.SetAnimation(0, next, stateInfo.loop);	//<--재생될 스파인 이름 적기.
						}
					}
					break;
				}
			}
		}
		#endregion
	}
}
