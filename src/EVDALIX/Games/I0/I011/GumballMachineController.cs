/*
 * Drives the gumball machine's Animator, sprites and count label for each bonus ball the game
 * draws. PlayAnimation picks a branch by bonus name, sets the sprites, plays animator states and
 * starts timed coroutines; each branch ends in animationFinished, which raises GumballFinished.
 * During the base game, UpdateGumballsLeftNumber moves the FreeSpins layer to a fill level that
 * matches the remaining count. A first free-game ball starts startFreeSpin, which sets
 * FreeSpinSpeedMultiplier to 1 and so releases FreeSpinsGumballNumber to count the label down to
 * "∞". The flags inFreeSpin and isFreeSpinCoroutineRunning link these paths, and returnBaseGame
 * clears inFreeSpin.
 */
using System.Collections.Generic;
using Genesis.Audio;
using Genesis.M4.BusinessLogic;
using UnityEngine;
using System.Collections;
using Time = UnityEngine.Time;

namespace EVDALIX.Games.I0.I011
{
    [RequireComponent(typeof(Animator))]
    public class GumballMachineController : MonoBehaviour
    {
        /// <summary>
        /// Holds either a whole number or "∞"; FreeSpinsGumballNumber reads it back with
        /// Convert.ToInt64, so any other text will throw there.
        /// </summary>
        [SerializeField] private UILabel GumballsLeftLabel;

        [SerializeField] private UISprite randomMultiplier;

        [SerializeField] private UISprite multiplierNumber;

        [SerializeField] private UISprite symbolUpgradeSprite;

        [SerializeField] private UISprite NormalGumball;

        [SerializeField] private UISprite FreeSpinGumball;

        [SerializeField] private AnimationClip GoldenGumClip;

        [SerializeField] private GumballSlotMachine gumballSlotmachine;

        public System.EventHandler<System.EventArgs> GumballFinished;

        /// <summary>
        /// The full count: returnBaseGame shows it again, and UpdateGumballsLeftNumber divides by
        /// it to get the fill fraction.
        /// </summary>
        public long gumballNumberOnStart = 332;
        private Animator anim;
        
        /// <summary>
        /// Member names must match sprite suffixes: PlayAnimation casts Random.Range(0, 4), which
        /// returns 0 to 3, so 2 gives "Gumball_Blue".
        /// </summary>
        private enum ENormalBallColor
        {
            Green,
            Purple,
            Blue,
            Pink
        }

        private void Start()
        {
            // All animator calls in this class go through anim, so they depend on Start having run
            // first.
            anim = GetComponent<Animator>();
        }
        
        public void PlayAnimation(BonusState ballName, BonusData bonusData)
        {
            // Matching is done on the enum's name text, so any BonusState name not listed here
            // goes to default.
            switch (ballName.ToString())
            {
                case "BLANK":
                    NormalGumball.spriteName = "Gumball_" + (ENormalBallColor)Random.Range(0, 4);
                    anim.Play("Normal Gumball");
                    StartCoroutine(animationFinished(2.35f));
                    break;

                // The cast throws if bonusData is not a GumballMultiplierBonusData; a multiplier
                // of 3 shows the sprite "X 3", and listeners hear of it two seconds after the
                // golden clip ends.
                case "RANDOM_MULTIPLIER":
                    BonusGumballSound();
                    randomMultiplier.spriteName = "RandomMultiplier";
                    multiplierNumber.spriteName = "X " + ((GumballMultiplierBonusData) bonusData).Multiplier;
                    anim.SetTrigger("Multiplier");
                    anim.Play("Golden Gumball");
                    StartCoroutine(animationFinished(GoldenGumClip.length + 2));
                    break;

                case "FREE_GAMES":
                    BonusGumballSound();
                    // Only the first free-game ball starts startFreeSpin; later ones only rerun
                    // the counter, which finds the speed multiplier already at 1 and skips its
                    // countdown once the label reads "∞".
                    if (!inFreeSpin)
                    {
                        anim.Play("FreeSpinGumballScale", 4, 0.0f);
                        inFreeSpin = true;
                        isFreeSpinCoroutineRunning = true;
                        StartCoroutine(FreeSpinsGumballNumber());
                        anim.Play("Free Game Gumball");
                        StartCoroutine(animationFinished(3.9f));
                        StartCoroutine(startFreeSpin());
                    }
                    else
                    {
                        inFreeSpin = true;
                        isFreeSpinCoroutineRunning = true;
                        StartCoroutine(FreeSpinsGumballNumber());
                        anim.Play("Free Game Gumball");
                        StartCoroutine(animationFinished(3.9f));
                    }

                    break;

                case "RANDOM_WILDS":
                    BonusGumballSound();
                    randomMultiplier.spriteName = "RandomWilds";
                    anim.Play("Golden Gumball");
                    StartCoroutine(animationFinished(GoldenGumClip.length));
                    break;


                // Timeline from the clip length L: the upgrade sound plays at L, the target sprite
                // swaps in at L + 1.6 (1.3 here plus 0.3 in updateSymbolAnim), and GumballFinished
                // fires at L + 2.6, one second after the swap.
                case "RANDOM_SYMBOL_UPGRADE":
                    BonusGumballSound();
                    anim.SetTrigger("SymbolUpgrade");
                    randomMultiplier.spriteName = "RandomSymbolUpgrade";
                    symbolUpgradeSprite.spriteName =
                        "RandomSymbolUpgrade_" + ((GumballSymbolUpgradeBonusData) bonusData).SymbolToUpgrade;
                    string target = "RandomSymbolUpgrade_" + ((GumballSymbolUpgradeBonusData) bonusData).SymbolToChangeTo;
                    anim.Play("Golden Gumball");

                    StartCoroutine(upgradeSymbolEffect(GoldenGumClip.length));
                    StartCoroutine(updateSymbolAnim(GoldenGumClip.length + 1.3f, target));

                    StartCoroutine(animationFinished(GoldenGumClip.length + 2.6f));
                    break;

                case "LARGE_CREDIT_PRIZE":
                    BonusGumballSound();
                    randomMultiplier.spriteName = "LargeCreditPrize";
                    anim.Play("Golden Gumball");
                    StartCoroutine(animationFinished(GoldenGumClip.length));
                    break;

                // Unknown states still raise GumballFinished, so a caller waiting on the event
                // still hears back.
                default:
                    StartCoroutine(animationFinished(0f));
                    break;
            }
        }

        /// <summary>
        /// Any upgrade sound that is already playing is stopped first, so each upgrade plays it
        /// from the start.
        /// </summary>
        IEnumerator upgradeSymbolEffect(float sec)
        {
            yield return new WaitForSeconds(sec);

            AudioManager audio = AudioManager.Get();
            if (null != audio)
            {
                if (audio.IsPlaying("GumballMachine.GumballUpgrade"))
                {
                    audio.StopSound("GumballMachine.GumballUpgrade");
                }

                audio.Play("GumballMachine.GumballUpgrade");
            }
        }

        private void BonusGumballSound()
        {
            AudioManager audio;
            audio = AudioManager.Get();
            if (null != audio)
            {
                if (audio.IsPlaying("GumballMachine.BonusGum"))
                {
                    audio.StopSound("GumballMachine.BonusGum");
                }

                audio.Play("GumballMachine.BonusGum");
            }
        }

        IEnumerator updateSymbolAnim(float sec, string target)
        {
            yield return new WaitForSeconds(sec + 0.3f);
            symbolUpgradeSprite.spriteName = target;
        }

        /// <summary>
        /// Each PlayAnimation branch ends here: it raises GumballFinished after the delay and then
        /// turns off the bottom lighting.
        /// </summary>
        IEnumerator animationFinished(float sec)
        {
            yield return new WaitForSeconds(sec);
            if (GumballFinished != null)
                GumballFinished(this, System.EventArgs.Empty);
            anim.SetBool("IsBottomLighting", false);
        }

        public void UpdateGumballsLeftNumber(string GumballsLeft)
        {
            if (!isFreeSpinCoroutineRunning)
            {
                numberOfGumballsToHide =
                    (long) (freeSpinTime.Length * (1 - (System.Convert.ToDouble(GumballsLeft) / gumballNumberOnStart)));
                numberOfGumballsToHide =
                    (long) Mathf.Min(numberOfGumballsToHide, freeSpinTime.Length - 1);
                // A speed of 0 freezes the layer at the chosen normalized time instead of letting
                // the fall animation run on.
                anim.SetFloat("FreeSpinSpeedMultiplier", 0);
                anim.Play("BaseGameGumballFallDown", anim.GetLayerIndex("FreeSpins"),
                    freeSpinTime[numberOfGumballsToHide]);
            }
            
            GumballsLeftLabel.text = GumballsLeft;
        }

        /// <summary>
        /// Only the flag and the label are reset; the animator states stay as they were.
        /// </summary>
        public void returnBaseGame()
        {
            inFreeSpin = false;
            GumballsLeftLabel.text = gumballNumberOnStart.ToString();
        }

        public void SetFreeSpinState(bool state)
        {
            anim.SetBool("IsFreeSpins", state);
        }
        
        /// <summary>
        /// The 3.9 s wait matches the free-game ball's animationFinished delay. The discharge
        /// starts at the fall animation's current normalized time, so the machine keeps its fill
        /// level, and setting the multiplier to 1 releases FreeSpinsGumballNumber.
        /// </summary>
        IEnumerator startFreeSpin()
        {
            yield return new WaitForSeconds(3.9f);
            float normalizedTime = anim.GetCurrentAnimatorStateInfo(anim.GetLayerIndex("FreeSpins")).IsName("BaseGameGumballFallDown") ? anim.GetCurrentAnimatorStateInfo(anim.GetLayerIndex("FreeSpins")).normalizedTime : 0;
            anim.Play("Free Game Machine_Discharge",anim.GetLayerIndex("FreeSpins"), normalizedTime);
            anim.SetBool("IsFreeSpins", true);
            anim.SetFloat("FreeSpinSpeedMultiplier", 1);
        }

        public void SetSpin()
        {
            // Layer 0 restarts from "Empty" on base-game spins only; during free spins the call
            // does nothing.
            if (!inFreeSpin)
            {
                anim.Play("Empty", 0, 0f);
            }
        }

        /// <summary>
        /// While set, UpdateGumballsLeftNumber updates only the label and leaves the fall-down
        /// animation alone.
        /// </summary>
        private bool isFreeSpinCoroutineRunning = false;
        private long numberOfGumballsToHide;

        /// <summary>
        /// Normalized times of BaseGameGumballFallDown, one per fill step; the array length sets
        /// the number of steps.
        /// </summary>
        public float[] freeSpinTime = new float[] {0, 0.1f, 0.2f, 0.3f, 0.4f};

        /// <summary>
        /// Seconds taken to count down from a full machine; a machine that is already partly empty
        /// takes less time.
        /// </summary>
        private const float freeSpinTransitionDuration = 1.7f;

        private bool inFreeSpin = false;
        /// <summary>
        /// With numberOfGumballsToHide at 2, duration = 1.7 × (1 − 0.2) = 1.36 s. The free-spin
        /// gumball is hidden while the label counts down, then shown again with "∞", and only after
        /// that is the flag cleared.
        /// </summary>
        public IEnumerator FreeSpinsGumballNumber()
        {
            yield return new WaitUntil(() => anim.GetFloat("FreeSpinSpeedMultiplier") == 1);
            if (GumballsLeftLabel.text != "∞")
            {
                float duration = (freeSpinTransitionDuration *
                                  (1 - freeSpinTime[numberOfGumballsToHide]));
                FreeSpinGumball.gameObject.SetActive(false);
                float start = Time.time;
                long lastNumber = System.Convert.ToInt64(GumballsLeftLabel.text);
                while (Time.time - start <= duration)
                {
                    // A straight-line countdown: with lastNumber 166 and 0.68 s gone out of 1.36,
                    // it shows 166 / 1.36 × 0.68 = 83.
                    long newNumber = (long) (lastNumber / duration *
                                             (duration + start - Time.time));
                    GumballsLeftLabel.text =
                        newNumber.ToString();
                    yield return new WaitForEndOfFrame();
                }

                FreeSpinGumball.gameObject.SetActive(true);
                GumballsLeftLabel.text = "∞";
            }

            isFreeSpinCoroutineRunning = false;
        }
    }
}
