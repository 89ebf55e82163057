using UnityEngine;

namespace EVDALIX.Games.H0
{
    public class Symbol : MonoBehaviour
    {
		public enum AnimationType { Intro = 0, Idle, Active, Made, Fever, Max }
		public bool Use { get; set; }
		public int ReelIndex { get; set; }
		Animator animator;

		void Awake()
		{
			// Starts unused; the animator is cached once here.
			Use = false;
			animator = gameObject.GetComponent<Animator>();
		}

		public void SetAnimation(AnimationType type)
		{
		}
    }
}
