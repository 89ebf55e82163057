/*
 * Two parallel tables read by SpinAnimationBehaviour that map Animator state names to Spine
 * animation names by index. Both hold eleven entries, and spinName must be at least as long as
 * stateName and keep the same order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EVDALIX.Games.F001
{
	//-------------------------------------------------------------
	public static class SpinNameInfo	//<--정적 클래스 상속함수X, 굳이 굳이 유니티 오브젝트에 붙이지 않아도 됨.
	{
		public static string[] stateName = { 		
			"Idle_A",
			"Idle_B",
			"Multi",
			"Freespin",
			"Bigsymbol_reaction",           
			"longwild_girl_Random_1",		
			"longwild_girl_Random_2",
			"longwild_girl_Random_3",
			"longwild_girl_Random_4",
			"longwild_girl_Random_5",
			"LongWild"
		};

		/// <summary>
		/// Entries 5 to 9 map all five random long-wild states onto the single Spine animation
		/// Random; the other entries keep the state's own name.
		/// </summary>
		public static string[] spinName = {
			"Idle_A",
			"Idle_B",
			"Multi",
			"Freespin",
			"Bigsymbol_reaction",
			"Random",
			"Random",
			"Random",
			"Random",
			"Random",
			"LongWild"
		};
	}
}
