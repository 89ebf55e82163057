/*
 * Runs the finish step of a special game, where a gauge sits at a random horizontal spot and a
 * moving aim point is stopped by the player. OnEnable places the gauge and starts the aim point.
 * OnClickStop reads which named object the aim point is touching, turns it into a Perfect, Good or
 * Bad result and reports it to the server. OnFinish later plays the result animation named after
 * that stored result, shows the multiplier and returns the clip length so the caller knows how
 * long to wait.
 */
using UnityEngine;
using EVDALIX.Tools;
using EVDALIX.UI;
using EVDALIX.ELTATEC;
using SlotMachineB0 = EVDALIX.ELTATEC.SlotMachineB0;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B002/SpecialGame Finish Zombie")]
    public class B002SpecialGameFinishZombie : SlotSpecialGameFinishTarget
    {
        [SerializeField]
        protected Animation finalResultFx;
        [SerializeField]
        protected GameObject attack;
        [SerializeField]
        protected Transform gauge;
        [SerializeField]
        protected B002SpecialGameFinishAimPoint aimPoint;

        /// <summary>
        /// Horizontal range for the gauge's random local x; with the defaults, any position from
        /// -210 to 210 can be chosen.
        /// </summary>
        [SerializeField]
        protected float minX = -210;
        [SerializeField]
        protected float maxX = 210;

        /// <summary>
        /// Awake calls Reset so the gauge is placed and the aim point reset before the object is
        /// first shown.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            Reset();
        }

        /// <summary>
        /// The gauge gets a new random x each time the object is enabled, so each round has a
        /// different target spot.
        /// </summary>
        public override void OnEnable()
        {
            if (gauge != null)
            {
                gauge.localPosition = new Vector3(Random.Range(minX, maxX), gauge.localPosition.y, gauge.localPosition.z);
            }

            if (aimPoint != null)
            {
                aimPoint.Run = true;
            }

            if (attack != null)
            {
                attack.SetActive(true);
            }
        }

        public override void Reset()
        {
            base.Reset();

            if (gauge != null)
            {
                gauge.localPosition = new Vector3(Random.Range(minX, maxX), gauge.localPosition.y, gauge.localPosition.z);
            }

            if (aimPoint != null)
            {
                aimPoint.Reset();
            }
        }

        public override void OnClickStop()
        {
            CommonTools.SetEnable(stopButton, false);

            // Stopping the aim point freezes it, so CollisionObjName reflects where the player
            // stopped it.
            aimPoint.Run = false;

            // Any name other than "Perfect" or "Good", including no collision at all, falls
            // through to Bad.
            switch (aimPoint.CollisionObjName)
            {
                case "Perfect":
                    result = Result.Perfect;
                    break;
                case "Good":
                    result = Result.Good;
                    break;
                default:
                    result = Result.Bad;
                    break;
            }

            // The result is sent as a one-element long array holding the enum's int value.
            Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineB0, SlotMachineB0.TAGID._SpecialGameFinishReport_Tag, new long[] { (int)result });
        }

        public override float OnFinish(int finishMultiple)
        {
            float aniLength = base.OnFinish(finishMultiple);

            // The clip name is built from the stored result. For example, Good gives
            // "SPECIALGAME.Result.Good", and that clip's length is what the method returns.
            string aniName = "SPECIALGAME.Result.";
            switch (result)
            {
                case Result.Perfect:
                    aniName += "Perfect";
                    break;
                case Result.Good:
                    aniName += "Good";
                    break;
                default:
                    aniName += "Bad";
                    break;
            }

            if (attack != null)
            {
                attack.SetActive(false);
            }
            finalResultFx.Play(aniName);
            // A finishMultiple of 5 shows as "X5".
            multiple.text = string.Format("X{0}", finishMultiple);
            return finalResultFx.GetClip(aniName).length;
        }
    }
}
