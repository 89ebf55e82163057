/*
 * Drives the boss zombie target of a cutting special game, with up to three attack animations.
 * Each gauge section triggers its attack once, tracked in playAni, and the cutting result is how
 * many attacks have played. Each slice starts a short colour flash that Update steps through. It
 * also spawns a random blood prefab at a random point inside the bounding box of the object's
 * polygon collider.
 */
using UnityEngine;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B002/SpecialGame Zombie")]
    public class B002SpecialGameZombie : SlotSpecialGameCuttingTarget
    {
        protected const int MaxAttackCount = 3;

        /// <summary>
        /// One flag per attack, indexed by gaugeSection - 1. The last slot is shared by section 3
        /// and PlayFinishAni.
        /// </summary>
        protected bool[] playAni = new bool[MaxAttackCount];

        [SerializeField]
        protected GameObject[] prefabBlood;
        [SerializeField]
        protected Color attackColor = Color.red;

        protected Animation attackAni;
        protected UISprite[] sprites;

        protected int changeCount;
        protected float updateTime;
        /// <summary>
        /// minMax[0] holds the collider's minimum corner and minMax[1] its maximum. Both start at
        /// (0,0), so the box always contains the local origin. For example, if every point has x
        /// between 10 and 50, the x range becomes 0 to 50.
        /// </summary>
        protected Vector2[] minMax = new Vector2[2];

        protected override void Awake()
        {
            base.Awake();
            
            if (attackAni == null)
            {
                attackAni = GetComponent<Animation>();
            }

            if (sprites == null)
            {
                sprites = GetComponentsInChildren<UISprite>();
            }

            // Awake needs a PolygonCollider2D on the same object to compute the blood spawn area.
            PolygonCollider2D collider = GetComponent<PolygonCollider2D>();
            for (int i = 0; i < collider.points.Length; ++i)
            {
                minMax[0].x = Mathf.Min(minMax[0].x, collider.points[i].x);
                minMax[0].y = Mathf.Min(minMax[0].y, collider.points[i].y);

                minMax[1].x = Mathf.Max(minMax[1].x, collider.points[i].x);
                minMax[1].y = Mathf.Max(minMax[1].y, collider.points[i].y);
            }
            
        }

        public override void Reset()
        {
            for (int i = 0; i < playAni.Length; ++i)
            {
                playAni[i] = false;
            }
            changeCount = 0;
            updateTime = 0f;
        }

        /// <summary>
        /// Each 0.1 s tick changes the colour and counts down. Starting from 4, the colours go
        /// attackColor, white, attackColor, white, so the sprites end white after about 0.4 s.
        /// </summary>
        protected virtual void Update()
        {
            if (changeCount > 0)
            {
                updateTime += Time.deltaTime;
                if (updateTime >= 0.1f)
                {
                    updateTime = 0f;

                    Color color = changeCount % 2 == 0 ? attackColor : Color.white;
                    for (int i = 0; i < sprites.Length; ++i)
                    {
                        // Fully transparent sprites are skipped, because assigning a colour would
                        // also overwrite their zero alpha and make hidden sprites visible.
                        if (sprites[i].color.a != 0f)
                        {
                            sprites[i].color = color;
                        }
                    }

                    --changeCount;
                }
            }
        }

        protected virtual void OnEnable()
        {
            if (attackAni != null)
            {
                attackAni.Play("SPECIALGAME.Bosszombie.Show");
                attackAni.PlayQueued("SPECIALGAME.Bosszombie.loop");
            }
        }

        /// <summary>
        /// Only increases react. A section whose attack has already played returns early, so each
        /// attack and its sound happen at most once per round until Reset.
        /// </summary>
        public override void PlaySectionAni(bool increase, int gaugeSection)
        {
            if (increase)
            {
                if (playAni[gaugeSection - 1])
                {
                    return;
                }

                SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpecialGameChangeSound[Machine.SpecialGameChangeSound.Length - 1], 0f, false, false, false, 1f, 1f);

                playAni[gaugeSection - 1] = true;
                // The loop is stopped so the attack clip, started with PlayNow, plays right away.
                // The loop is then queued to resume after it.
                if (attackAni.IsPlaying("SPECIALGAME.Bosszombie.loop"))
                {
                    attackAni.Stop();
                }
                attackAni.PlayQueued("SPECIALGAME.Bosszombie.attack" + gaugeSection, QueueMode.PlayNow);
                attackAni.PlayQueued("SPECIALGAME.Bosszombie.loop");
            }
        }

        /// <summary>
        /// This uses the same flag as section 3. If section 3's attack has already played, the
        /// finish animation does nothing.
        /// </summary>
        public override void PlayFinishAni()
        {
            if (playAni[playAni.Length - 1])
            {
                return;
            }
            SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpecialGameChangeSound[Machine.SpecialGameChangeSound.Length - 1], 0f, false, false, false, 1f, 1f);

            playAni[playAni.Length - 1] = true;
            if (attackAni.IsPlaying("SPECIALGAME.Bosszombie.loop"))
            {
                attackAni.Stop();
            }
            attackAni.Play("SPECIALGAME.Bosszombie.attack3");
            attackAni.PlayQueued("SPECIALGAME.Bosszombie.loop");
        }

        /// <summary>
        /// Only end == true does anything. It queues the idle loop before handing off to the base
        /// class.
        /// </summary>
        public override void StopAni(bool end)
        {
            if (end)
            {
                attackAni.PlayQueued("SPECIALGAME.Bosszombie.loop");
                base.StopAni(end);
            }
        }

        /// <summary>
        /// Counts the attacks that have played. For example, if sections 1 and 3 have fired, the
        /// result is 2.
        /// </summary>
        public override int GetCuttingResult()
        {
            int result = 0;
            for (int i = 0; i < playAni.Length; ++i)
            {
                if (playAni[i])
                {
                    ++result;
                }
            }
            return result;
        }

        protected override void OnSpriteSliced(object message)
        {
            base.OnSpriteSliced(message);

            // A flash already in progress is not restarted, so rapid slices don't stretch it out.
            if (changeCount <= 0)
            {
                changeCount = 4;
                updateTime = 0f;
            }

            B002SpecialGameBlood blood = NGUITools.AddChild(this.gameObject, prefabBlood[Random.Range(0, prefabBlood.Length)]).GetComponent<B002SpecialGameBlood>();
            // z = -1 puts the blood in front of the zombie sprites in local space.
            blood.Initialize(new Vector3(Random.Range(minMax[0].x, minMax[1].x), Random.Range(minMax[0].y, minMax[1].y), -1f));
        }
    }
}
