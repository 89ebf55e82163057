/// <summary>
/// slot card.
/// </summary>

namespace EVDALIX.Games.A0
{
    using System.Collections;
    using UnityEngine;

    using EVDALIX.Tools;
    using EVDALIX.UI;
    
    /// <summary>
    /// Drives one reel card widget. Setting Kind picks the symbol sprite and the index into the
    /// reel player's per-kind prefab arrays. Named clips are played on the card's Animation
    /// component, and each play returns the clip length so callers can time their steps. Select,
    /// scatter and bonus effects spawn a per-kind prefab that replaces the symbol. A coroutine
    /// replays a per-kind idle prefab at random intervals, with an optional fade. The fields
    /// cardAnimation, cardIdleAnimation, cardIdleAnimationCoroutine and symbol.enabled are shared
    /// by these paths, and Reset clears all of them.
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/A0/A000/Card")]
    public class SlotCard : UIBaseWidget
    {
        #region Const

        #endregion

        #region Editor

        // symbol prefix name.
        [SerializeField]
        protected string symbolPrefix = "card.";

        // background sprite.
        [SerializeField]
        protected UISprite background;

        // symbol sprite.
        [SerializeField]
        protected UISprite symbol;

        // select container.
        [SerializeField]
        protected GameObject selectContainer;

        // fever container.
        [SerializeField]
        protected GameObject feverContainer;

        // animation container.
        [SerializeField]
        protected GameObject animationContainer;

        // idle container.
        [SerializeField]
        protected GameObject idleContainer;

        #endregion

        #region Class

        //
        // fields.
        //

        // index.
        protected int kind = -1;

        // card animation.
        protected GameObject cardAnimation;

        // card idle animation.
        protected GameObject cardIdleAnimation;
        /// <summary>
        /// Cached from the spawned idle prefab's clip; the idle loop keeps the symbol hidden for
        /// this many seconds on each pass.
        /// </summary>
        protected float cardIdleAnimationLength;
        /// <summary>
        /// Handle to the running UpdateIdleAnimation loop; non-null means a loop is active, and it
        /// is stopped before its instance is replaced or destroyed.
        /// </summary>
        protected Coroutine cardIdleAnimationCoroutine;

        // card idle sprite.
        protected UISprite[] cardIdleSprite;

        // blur.
        protected UIMeshBlur blur;

        //
        // Unity methods.
        //
        protected override void Awake()
        {
            // Missing references are only reported through Error, and Awake carries on.
            base.Awake();
            if (this.background == null)
            {
                this.Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Background] must not be empty");
            }

            if (this.symbol == null) 
            {
                this.Error (System.Reflection.MethodBase.GetCurrentMethod ().Name + " > [Symbol] must not be empty");
            }

            // The blur component is looked up on the symbol's own GameObject; when it is absent,
            // Blur reads false and ignores writes.
            if ( symbol != null ) {
                blur = symbol.gameObject.GetComponent<UIMeshBlur>();
            }
        }
        
        //
        // Internal properties.
        //
        protected SlotLogic Logic
        {
            get {
                // Shared slot logic singleton.
                return SlotLogic.Instance;
            }
        }

        protected SlotMachine Machine
        {
            get {
                // The "as" cast yields null when the current game is not a SlotMachine; the card
                // animation methods read ReelPlayer through this property.
                return GameMain.Instance as SlotMachine;
            }
        }

        //
        // External properties.
        //
        public Vector2 Size
        {
            get {
                // Background size scaled per axis by its local scale; for example, relativeSize
                // (1,1) with localScale (120,160) gives (120,160).
                return new Vector2(this.background.relativeSize.x * this.background.cachedTransform.localScale.x,
                                   this.background.relativeSize.y * this.background.cachedTransform.localScale.y);
            }
        }

        public int Kind
        {
            get {
                return this.kind;
            }
            set {
                this.kind = value;
                // The sprite name is the prefix plus a two-digit kind: kind 7 gives "card.07" and
                // kind 12 gives "card.12". Depth kind+1 draws higher kinds above lower ones.
                this.symbol.spriteName = this.symbolPrefix + this.kind.ToString("00");
                this.symbol.depth = this.kind + 1;
                this.symbol.MakePixelPerfect();
            }
        }

        public UISprite Symbol
        {
            get {
                return this.symbol;
            }
        }

        public bool Blur
        {
            get {
                if ( blur != null ) {
                    return blur.Blur;
                }
                return false;
            }
            set {
                if ( blur != null ) {
                    blur.Blur = value;
                }
            }
        }

        public void Reset() {
            // Coroutines cannot start on an inactive GameObject, so an inactive card is left
            // untouched rather than reset.
            if(CommonTools.GetActive(this.gameObject))
                StartCoroutine(OnReset());
        }

        protected IEnumerator OnReset() {
            // Passing true includes particle systems on inactive children.
            var a_particles = GetComponentsInChildren<ParticleSystem>(true);
            foreach (var a_particle in a_particles) {
                a_particle.Clear();
            }
            Idle();
            transform.localScale = new Vector3 (1, 1, 1);
            transform.localRotation = Quaternion.identity;
            symbol.enabled = true;
            if ( selectContainer != null ) {
                selectContainer.SetActive(false);
            }
            if ( feverContainer != null ) {
                feverContainer.SetActive(false);
            }
            if( cardAnimation != null ) {
                Destroy(cardAnimation);
                cardAnimation = null;
            }
            if ( cardIdleAnimationCoroutine != null ) {
                StopCoroutine(cardIdleAnimationCoroutine);
                cardIdleAnimationCoroutine = null;
            }
            // Waits one frame before removing the idle instance. If PlayCardIdleAnimation starts a
            // new loop during that frame, the coroutine field is set again and the check below
            // keeps the new instance alive.
            yield return null;
            if ( cardIdleAnimationCoroutine == null ) { 
                if ( cardIdleAnimation != null ) {
                    Destroy(cardIdleAnimation);
                    cardIdleAnimation = null;
                }
            }
        }

        public float ShowIntro() {
            // Like the other clip methods, returns the clip length, or 0 when the clip or the
            // Animation component is missing.
            return this.PlayDefaultAnimation("REELPLAYER.Card.Intro", 0f);
        }

        public float Activate() {
            return this.PlayDefaultAnimation("REELPLAYER.Card.Activate", 0f);
        }

        public void IdleAnimation() {
            this.PlayCardIdleAnimation();
        }

        public float Select() {
            // Hides the idle container and restores the symbol first; PlayCardAnimation then hides
            // the symbol again if a prefab exists for this kind.
            this.DisableCardIdleAnimation();
            this.PlayCardAnimation();
            return this.PlayDefaultAnimation("REELPLAYER.Card.Select", 0f);
        }

        public float MadeScatter() {
            this.PlayCardAnimation();
            return this.PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.2", 0f);
        }

        public float MadeBonus() {
            this.PlayCardAnimation();
            return this.PlayDefaultAnimation("REELPLAYER.Card.BonusFever.2", 0f);
        }

        public float ScatterFever(int count) {
            // Below the pay count plays variant .0, otherwise .1; with a pay count of 3, a count
            // of 2 gives .0 and a count of 3 gives .1.
            if (count < SlotLogic.Instance.PayCount(KindSymbol.Scatter)) {
                return this.PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.0", 0f);
            }
            return this.PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.1", 0f);
        }

        public float BonusFever(int count) {
            if (count < SlotLogic.Instance.PayCount(KindSymbol.Bonus)) {
                return this.PlayDefaultAnimation("REELPLAYER.Card.BonusFever.0", 0f);
            }
            return this.PlayDefaultAnimation("REELPLAYER.Card.BonusFever.1", 0f);
        }

        public void Idle() {
            // With no idle clip, all animation stops. An idle clip that is already playing is not
            // restarted. Otherwise it starts at a random offset inside the clip, so separate cards
            // begin at different phases.
            AnimationClip a_idle = GetComponent<Animation>().GetClip("REELPLAYER.Card.Idle");
            if ( a_idle == null ) {
                GetComponent<Animation>().Stop();
                return;
            }
            if ( GetComponent<Animation>().IsPlaying( "REELPLAYER.Card.Idle" ) == false ) {
                float a_start = this.PlayDefaultAnimation("REELPLAYER.Card.Idle", Random.Range(0f, a_idle.length));
            }
        }

        public float PlayDefaultAnimation(string name, float start = 0) {
            if ( GetComponent<Animation>() == null ) {
                return 0f;
            }
            AnimationClip a_anim = GetComponent<Animation>().GetClip(name);
            if(a_anim == null) {
                return 0f;
            }
            GetComponent<Animation>().Play(name);
            // Play starts the clip from its beginning; only a non-zero start moves the playhead
            // afterward.
            if (start != 0) {
                GetComponent<Animation>()[name].time = start;
            }
            return a_anim.length;
        }

        protected void PlayCardAnimation() {
            // The previous instance is destroyed first, so at most one card animation child exists
            // at a time.
            if(cardAnimation != null) {
                Destroy(cardAnimation);
                cardAnimation = null;
            }
            GameObject a_prefab = Machine.ReelPlayer.PrefabCardAnimation[Kind];
            if(a_prefab != null) {
                // Falls back to the card itself when no animation container is set. The symbol is
                // hidden only when a prefab is actually spawned.
                GameObject a_parent = animationContainer != null ? animationContainer.gameObject : gameObject;
                symbol.enabled = false;
                cardAnimation = NGUITools.AddChild(a_parent, a_prefab);
            }
        }

        protected void PlayCardIdleAnimation() {
            if ( Machine.ReelPlayer.PrefabCardIdleAnimation == null ) {
                return;
            }
            if ( idleContainer == null ) {
                return;
            }
            // The running loop and its instance are removed before any early return below, so a
            // kind without an idle prefab ends up with no idle animation.
            if ( cardIdleAnimationCoroutine != null ) {
                StopCoroutine(cardIdleAnimationCoroutine);
                cardIdleAnimationCoroutine = null;
            }
            if ( cardIdleAnimation != null ) {
                Destroy(cardIdleAnimation);
                cardIdleAnimation = null;
            }
            // Kinds past the end of the array get no idle animation.
            if ( Kind >= Machine.ReelPlayer.PrefabCardIdleAnimation.Length ){
                return;
            }
            GameObject a_prefab = Machine.ReelPlayer.PrefabCardIdleAnimation[Kind];
            if ( a_prefab == null ) {
                return;
            }
            cardIdleAnimation = NGUITools.AddChild(idleContainer, a_prefab);
            // Sprites are collected only when a fade time is set, because they are used only for
            // the alpha fade.
            if ( Machine.ReelPlayer.CardIdleFadeOutTime > 0f ) {
                cardIdleSprite = cardIdleAnimation.GetComponentsInChildren<UISprite>();
            }
            cardIdleAnimationLength = cardIdleAnimation.GetComponent<Animation>().clip.length;
            // Spawned inactive; UpdateIdleAnimation shows it after the first random wait.
            cardIdleAnimation.SetActive( false );
            cardIdleAnimationCoroutine = StartCoroutine( UpdateIdleAnimation() );
        }

        /// <summary>
        /// Loops until stopped. Each pass waits a random interval and activates the instance. It
        /// hides the symbol one frame later so the prefab is already showing, then waits the clip
        /// length and shows the symbol again.
        /// </summary>
        protected IEnumerator UpdateIdleAnimation() {
            if ( Machine.ReelPlayer.CardIdleFadeOutTime > 0f && cardIdleSprite != null ) {
                for ( int i = 0; i < cardIdleSprite.Length; ++i ) {
                    cardIdleSprite[i].color = Color.white;
                }
            }
            yield return new WaitForSeconds( Random.Range(Machine.ReelPlayer.CardIdleIntervalMin, Machine.ReelPlayer.CardIdleIntervalMax) );
            while (true) {
                cardIdleAnimation.SetActive( true );
                yield return null;
                // The symbol stays hidden only while the idle prefab plays.
                symbol.enabled = false;
                yield return new WaitForSeconds( cardIdleAnimationLength );
                symbol.enabled = true;
                if ( Machine.ReelPlayer.CardIdleFadeOutTime > 0f && cardIdleSprite != null ) {
                    // Counts down from 1 and doubles as the alpha value. With a 0.5s fade at 60
                    // fps, each frame subtracts about 0.033, so the fade lasts roughly 30 frames.
                    float a_elapsed = 1f;
                    while ( a_elapsed > 0f ) {
                        a_elapsed -= Time.deltaTime / Machine.ReelPlayer.CardIdleFadeOutTime;
                        for ( int i = 0; i < cardIdleSprite.Length; ++i ) {
                            cardIdleSprite[i].color = new Color( 1f, 1f, 1f, a_elapsed );
                        }
                        yield return null;
                    }
                    // After the fade the instance is deactivated and its sprites are set back to
                    // opaque white for the next pass.
                    cardIdleAnimation.SetActive( false );
                    for ( int i = 0; i < cardIdleSprite.Length; ++i ) {
                        cardIdleSprite[i].color = Color.white;
                    }
                }
                else {
                    // Without a fade, the instance stays visible one more frame and is then
                    // hidden.
                    yield return null;
                    cardIdleAnimation.SetActive( false );
                }
                yield return new WaitForSeconds( Random.Range(Machine.ReelPlayer.CardIdleIntervalMin, Machine.ReelPlayer.CardIdleIntervalMax) );
            }
        }

        public void DisableCardIdleAnimation()
        {
            // Shows the symbol and hides the whole idle container; the loop coroutine and its
            // instance are left in place.
            symbol.enabled = true;
            CommonTools.SetActive(idleContainer, false);
        }

        public void StopFever()
        {
            // Returns to the idle clip and hides the fever container.
            this.Idle();
            CommonTools.SetActive(feverContainer, false);
        }
        #endregion
    }
}
