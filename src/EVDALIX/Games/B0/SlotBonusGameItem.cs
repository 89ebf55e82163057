/*
 * Drives one flying target in the bonus game. Initialize places it with its Rigidbody2D frozen and
 * stores the object that will receive OnItemCut; Firing turns physics on and launches it. When the
 * sprite slicer reports a cut through OnSpriteSliced, the item hides, notifies the receiver and
 * plays a cut sound. It then flings its child pieces through SlotBonusGameSliceItem and destroys
 * itself and its effect once the longest effect clip ends. Leaving the Wall trigger destroys the
 * item, and a non-trap item that does so also cancels the combo.
 */
using UnityEngine;
using System.Linq;
using EVDALIX.ELTATEC;
using EVDALIX.UI;

namespace EVDALIX.Games.B0
{
    /// <summary>
    /// B000 BonusGame Item
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/BonusGame Item")]
    public class SlotBonusGameItem : UIBaseWidget
    {
        /// <summary>
        /// 절단효과 오브젝트 참조 위치
        /// </summary>
        [SerializeField]
        protected GameObject sliceEffect;

        protected GameObject eventReceiver;
        protected SlotMachine Machine { get { return UIBaseLayout<GameMain>.Instance as SlotMachine; } }
        /// <summary>
        /// A trap item plays the trap cut sound and does not cancel the combo when it leaves the
        /// wall.
        /// </summary>
        protected bool trap;
        /// <summary>
        /// Cuts are ignored until Firing sets this flag, so an item that has not been launched yet
        /// does not react to a slice.
        /// </summary>
        protected bool fire = false;


        public bool IsTrap { get { return trap; } }

        protected override void Awake()
        {
            base.Awake();
            // Every item takes the name given by the bonus game's TargetName.
            name = Machine.BonusGame.TargetName;
        }

        /// <summary>
        /// 초기화
        /// </summary>
        /// <param name="eventReceiver">OnItemCut 메세지를 발송할 참조대상</param>
        /// <param name="pos">로컬 포지션</param>
        /// <param name="rot">로컬 로테이션 각도</param>
        /// <param name="trap">TRAP 여부</param>
        public void Initialize(GameObject eventReceiver, Vector3 pos, Vector3 rot, Vector3 scale, bool trap)
        {
            this.eventReceiver = eventReceiver;
            this.trap = trap;
            fire = false;

            // Kinematic with zero gravity holds the item still at its starting pose until Firing.
            GetComponent<Rigidbody2D>().isKinematic = true;
            GetComponent<Rigidbody2D>().gravityScale = 0;
            gameObject.transform.localPosition = pos;
            gameObject.transform.localRotation = Quaternion.Euler(rot);
            gameObject.transform.localScale = scale;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 날라감
        /// </summary>
        public void Firing(Vector2 force, float rotate, float gravity)
        {
            fire = true;
            GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<Rigidbody2D>().gravityScale = gravity;
            // An impulse applies the whole force at once; the gravity scale set above then bends
            // the path into an arc.
            GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
            GetComponent<Rigidbody2D>().AddTorque(rotate);

            AudioSource player = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.FireSound);
        }

        /// <summary>
        /// 절단시
        /// </summary>
        protected void OnSpriteSliced(object message)
        {
            if (!fire)
                return;
            // The item is hidden at once, while the real destroy waits for effectLength below.
            gameObject.SetActive(false);

            eventReceiver.SendMessage("OnItemCut", gameObject);

            AudioSource player = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(
                IsTrap ? Machine.TrapCuttingSound : Machine.ObjCuttingSound);

            // 절단시 이펙트
            if (sliceEffect)
            {
                // Moving the effect under the item's parent keeps it active after the item itself
                // was deactivated above.
                sliceEffect.transform.parent = transform.parent;
                sliceEffect.transform.localRotation = new Quaternion(0, 0, 0, 1);
                sliceEffect.SetActive(true);
            }

            SpriteSlicer2DSliceInfo sliceInfo = message as SpriteSlicer2DSliceInfo;

            Vector2 sliceDir = (sliceInfo.SliceExitWorldPosition - sliceInfo.SliceEnterWorldPosition);
            sliceDir.Normalize();

            var total = transform.childCount;

            // Each Slice call moves its child to the parent, so child 0 is a different piece on
            // every pass. The integer Random.Range(2, 5) gives a force multiplier of 2, 3 or 4.
            for (var i = 0; i < total; i++)
            {
                SlotBonusGameSliceItem slice = transform.GetChild(0).GetComponent<SlotBonusGameSliceItem>();

                if (slice)
                    slice.Slice(transform.parent, sliceDir * Random.Range(2, 5), sliceDir.x * Random.Range(-360f, 360f));
            }


            // Effect 파괴
            Animation[] sliceEffectAni = sliceEffect ? sliceEffect.GetComponentsInChildren<Animation>() : null;
            // The wait is the longest effect clip, but never under one second: clips of 0.6 and
            // 1.4 give 1.4, and clips all under 1 give 1.0.
            float effectLength = 1.0f;
            if (sliceEffectAni != null)
            {
                for (int i = 0; i < sliceEffectAni.Length; ++i)
                {
                    if (sliceEffectAni[i] != null)
                        effectLength = Mathf.Max(effectLength, sliceEffectAni[i].clip.length);
                }
            }

            // Invoke by name calls the parameterless Destroy below, not UnityEngine's Destroy.
            Invoke("Destroy", effectLength);
        }

        /// <summary>
        /// (절단 이펙트까지) 파괴
        /// </summary>
        protected void Destroy()
        {
            if (sliceEffect)
                Destroy(sliceEffect);

            // The effect is removed separately because it no longer sits under this object.
            Destroy(gameObject);
        }

        /// <summary>
        /// 트리거 체크 : 오브젝트가 벽에 닿으면 파괴시킴
        /// </summary>
        protected void OnTriggerExit2D(Collider2D col)
        {
            // Only a collider named exactly "Wall" counts, and the destroy runs 0.7 seconds later.
            if (col.gameObject.name == "Wall")
            {
                // 공이 벽을 벗어남
                if (!trap)
                    Machine.BonusGame.CancelCombo();
                Destroy(gameObject, 0.7f);
            }
        }
    }
}
