/*
 * Renders one reel card: a symbol sprite chosen from the card kind, plus optional selection, fever
 * and spawned animation children. Setting Kind picks the sprite and its draw depth. The play
 * methods run named clips on the card's Animation component and return the clip length in seconds,
 * so callers can wait for them. Select, MadeScatter and MadeBonus also spawn a per-kind animation
 * prefab that replaces the static symbol until Reset destroys it and restores the sprite,
 * transform and child containers.
 */
using UnityEngine;
using System.Reflection;
using EVDALIX.Tools;
using EVDALIX.UI;

using CardTypeEnum = EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_PlateslotPlate.CardTypeEnum;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/Card")]
    public class SlotCard : UIBaseWidget
    {
        [SerializeField] protected UISprite background;
        [SerializeField] protected UISprite symbol;

        [SerializeField] protected string symbolPrefix = "card.";

        [SerializeField] protected GameObject selectContainer;
        [SerializeField] protected GameObject feverContainer;

        [SerializeField] protected GameObject animationContainer;

        /// <summary>
        /// Instance spawned by PlayCardAnimation; at most one exists at a time, because each spawn
        /// and each Reset destroy the previous one first.
        /// </summary>
        protected GameObject cardAnimation;

        protected override void Awake()
        {
            base.Awake();

            if (background == null) { Error(MethodBase.GetCurrentMethod().Name + " > [Background] must not be empty"); }
            if (symbol == null) { Error(MethodBase.GetCurrentMethod().Name + " > [Symbol] must not be empty"); }
        }

        protected SlotMachine Machine
        {
            get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
        }

        /// <summary>
        /// Displayed size of the background, found by scaling its relative size by its own local
        /// scale: for example, 100x140 at scale 0.5 gives 50x70.
        /// </summary>
        public Vector2 Size
        {
            get { return new Vector2(background.relativeSize.x * background.cachedTransform.localScale.x, background.relativeSize.y * background.cachedTransform.localScale.y); }
        }

        /// <summary>
        /// Stays -1 until Kind is first assigned. PlayCardAnimation indexes prefabs by this value,
        /// so Kind must be set before Select, MadeScatter or MadeBonus.
        /// </summary>
        protected int kind = -1;

        public int Kind
        {
            get { return kind; }

            set
            {
                kind = value;

                // The sprite name is the prefix plus a two-digit kind, so kind 7 gives "card.07";
                // the lucky bonus card switches to a "-2" variant while the bonus game collection
                // is active.
                symbol.spriteName = symbolPrefix + kind.ToString("00");

                if (kind == (int)CardTypeEnum.LUCKYBONUS)
                {
                    if (Machine.BonusGameCollection.Activate)
                    {
                        symbol.spriteName += "-2";
                    }
                }

                // NOTE: wild card 조합일시 기본카드가 뒤에 배치되는 현상 fix 요청(객체 생성 순서 의존성)
                symbol.depth = kind + 1;
                symbol.MakePixelPerfect();
            }
        }

        /// <summary>
        /// 리셋
        /// </summary>
        public void Reset()
        {
            // Passing true includes inactive children, so particles under hidden containers are
            // cleared as well.
            var particles = GetComponentsInChildren<ParticleSystem>(true);
            foreach (var p in particles)
            {
                p.Clear();
            }

            GetComponent<Animation>().Stop();
            // Scale and rotation go back to identity so the next clip starts from the rest pose.
            transform.localScale = new Vector3(1, 1, 1);
            transform.localRotation = Quaternion.identity;

            symbol.enabled = true;

            if (selectContainer != null) { selectContainer.SetActive(false); }
            if (feverContainer != null) { feverContainer.SetActive(false); }

            if (cardAnimation != null)
            {
                Destroy(cardAnimation);
                cardAnimation = null;
            }
        }

        public float ShowIntro()
        {
            return PlayDefaultAnimation("REELPLAYER.Card.Intro");
        }

        public float Activate()
        {
            return PlayDefaultAnimation("REELPLAYER.Card.Activate");
        }

        public float Select()
        {
            PlayCardAnimation();
            return PlayDefaultAnimation("REELPLAYER.Card.Select");
        }

        public float MadeScatter()
        {
            PlayCardAnimation();
            return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.2");
        }

        public float MadeBonus()
        {
            PlayCardAnimation();
            return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.2");
        }

        public float ScatterFever(int count)
        {
            // Plays the stage-0 clip while count is below the lucky card's pay count and the
            // stage-1 clip once count reaches it: with a pay count of 3, counts 1 and 2 play .0
            // and count 3 plays .1.
            return count < UIBaseLayout<SlotLogic>.Instance.PayCount((int)CardTypeEnum.LUCKYCARD) ? PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.0") : PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.1");
        }

        public float BonusFever(int count)
        {
            return count < UIBaseLayout<SlotLogic>.Instance.PayCount((int)CardTypeEnum.LUCKYBONUS) ? PlayDefaultAnimation("REELPLAYER.Card.BonusFever.0") : PlayDefaultAnimation("REELPLAYER.Card.BonusFever.1");
        }

        // Animations
        public float PlayDefaultAnimation(string name)
        {
            // Returns 0 when there is no Animation component or no clip of that name, so callers
            // waiting on the result continue immediately.
            if (GetComponent<Animation>() == null) return 0;

            AnimationClip clip = GetComponent<Animation>().GetClip(name);
            if (clip == null) return 0;

            GetComponent<Animation>().Play(name);

            return clip.length;
        }

        protected void PlayCardAnimation()
        {
            if (cardAnimation != null)
            {
                Destroy(cardAnimation);
                cardAnimation = null;
            }

            // The prefab list is indexed by card kind; the lucky bonus card uses the next slot
            // while the bonus game collection is active, matching the "-2" sprite variant.
            GameObject prefabCardAnimation = Machine.ReelPlayer.PrefabCardAnimation[Kind];

            if (Kind == (int)CardTypeEnum.LUCKYBONUS &&
                Machine.BonusGameCollection.Activate == true)
            {
                prefabCardAnimation = Machine.ReelPlayer.PrefabCardAnimation[Kind + 1];
            }

            // A null prefab leaves the static symbol showing; otherwise the symbol is hidden so
            // the spawned animation replaces it, parented under animationContainer or, if that is
            // unset, the card itself.
            if (prefabCardAnimation != null)
            {
                GameObject container = animationContainer != null ? animationContainer.gameObject : gameObject;
                symbol.enabled = false;
                cardAnimation = NGUITools.AddChild(container, prefabCardAnimation);
            }
        }

        /// <summary>
        /// Stops the playing clip and hides the fever container, but leaves any spawned card
        /// animation in place.
        /// </summary>
        public void StopFever()
        {
            GetComponent<Animation>().Stop();
            CommonTools.SetActive(feverContainer, false);
        }
    }
}
