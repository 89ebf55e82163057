/*
 * Destroys its own game object on the first frame after more than WaitTime seconds have passed
 * since it started.
 */
using UnityEngine;

namespace Genesis.Util{
	public class DestroyAfterSeconds : MonoBehaviour {

		private bool m_bDestroy;
		private float m_fTimer;

		public float WaitTime = 2.0f;

		void Start() {
			m_bDestroy = false;
			m_fTimer = 0.0f;
		}

		void Update() {
			m_fTimer+=Time.deltaTime;

			if(m_fTimer > WaitTime){
				Destroy( gameObject );
			}
		}
	}
}
