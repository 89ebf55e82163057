/*
 * Plays the LogoMove animation again and again, waiting a random 6.3 to 11.3 seconds (1.3 plus 5
 * to 10) before each play.
 */
using UnityEngine;
using System.Collections;

namespace EVDALIX.Games.I0
{
	public class PBDLogo:MonoBehaviour
	{

		[SerializeField]
		private Animator Anim;
		void Start(){
			// Reseeds Unity's shared random generator from a fresh GUID hash.
			Random.seed = System.Guid.NewGuid().GetHashCode();
			Coroutine logoprefab  = StartCoroutine (playLogo ());
		}

		IEnumerator playLogo(){
			float addTime =Random.Range (5f, 10f);
			yield return new WaitForSeconds (1.3f + addTime);
			Anim.Play ("LogoMove",0,0);
			Coroutine logoprefab = StartCoroutine (playLogo ());
		}
}
}
