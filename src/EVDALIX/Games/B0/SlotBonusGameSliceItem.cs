/*
 * Sends a cut piece flying: Slice moves it under the given parent, turns on physics with half
 * gravity, applies the impulse and torque, and destroys the piece after 1.5 seconds.
 */
using UnityEngine;
using EVDALIX.UI;

namespace EVDALIX.Games.B0
{
    /// <summary>
    /// B000 BonusGame Slice Item
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/BonusGame Slice Item")]
    public class SlotBonusGameSliceItem : UIBaseWidget
    {
        protected Vector3 oldLocalPos;

        /// <summary>
        /// 절단
        /// </summary>
        /// <param name="parent">부모오브젝트</param>
        /// <param name="force">발사힘</param>
        /// <param name="rotate">회전속도</param>
        public void Slice(Transform parent, Vector2 force, float rotate)
        {
            // Reparenting first keeps the piece alive when the original item is destroyed.
            transform.parent = parent;
            gameObject.SetActive(true);
            GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<Rigidbody2D>().gravityScale = 0.5f;
            GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
            GetComponent<Rigidbody2D>().AddTorque(rotate);
            Destroy(gameObject, 1.5f);
        }
    }
}
