/*
 * Reel symbol component that carries an in-use flag and a reel index and caches its Animator in
 * Awake, where Use starts as false.
 */
using UnityEngine;

namespace EVDALIX.Games.H0
{
    public class Symbol : MonoBehaviour
    {
		public enum AnimationType { Intro = 0, Idle, Active, Made, Fever, Max }
		/// <summary>
		/// The values are cast from KindOfFreeSymbol members, so an int converts between the two
		/// enums without losing meaning.
		/// </summary>
		public enum Type { MULTIPLE = (int)KindOfFreeSymbol.Multi3, MULTIPLE2 = (int)KindOfFreeSymbol.Multi4, MULTIPLE3 = (int)KindOfFreeSymbol.Multi5 } // the multiplier symbols of the free-spin reel
		public bool Use { get; set; }
		public int ReelIndex { get; set; }
		Animator animator;

		void Awake()
		{
			Use = false;
			animator = gameObject.GetComponent<Animator>();
		}

		public void SetAnimation(AnimationType type)
		{
		}
    }
}
