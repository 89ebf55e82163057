/*
 * Handles the five bonus cannon buttons. Clicks and the auto-pick light a lamp and pass the lane
 * to Bit8BonusGame.CertainCannonSelect. lighten counts the lamps lit in the current pick phase. ET
 * is a plain record for one intruder: its attack flag, symbol, prize, slot id and grid cell.
 */
using UnityEngine;
using Genesis.Audio;

namespace EVDALIX.Games.I0.I016
{
    public class Bit8BonusGunSet : MonoBehaviour
    {
        [SerializeField]
        private UISprite[] lightsUP;

        [SerializeField]
        private Bit8BonusGame bonus;

        /// <summary>
        /// A value below 3 lets LightsUp accept a pick. Btns sets it to 0 to open picking and to 4
        /// to close it.
        /// </summary>
        private int lighten = 4;

        public void resetLighten()
        {
            for (int i = 0; i < lightsUP.Length; i++)
            {
                lightsUP[i].enabled = false;
            }
        }

        public void Btns(bool OnOff)
        {
            lighten = OnOff ? 0 : 4;
            for (int i = 0; i < lightsUP.Length; i++)
            {
                lightsUP[i].gameObject.GetComponent<BoxCollider>().enabled = OnOff;
            }
        }
        
        /// <summary>
        /// Maps the clicked object's name to a lane and ignores unknown names. A lane whose lamp is
        /// already lit is not picked again, so the three picks are always different lanes.
        /// </summary>
        public void LightsUp(GameObject obj )
        {
            int i = 0;
            switch (obj.name)
            {
                case "Gun1":
                    i = 0;
                    break;
                case "Gun2":
                    i = 1;
                    break;
                case "Gun3":
                    i = 2;
                    break;
                case "Gun4":
                    i = 3;
                    break;
                case "Gun5":
                    i = 4;
                    break;
                default:
                    return;
            }

           
            if (lighten<3)
            {
                if ( !lightsUP[i].enabled)
                {
                    lightsUP[i].enabled = true;
                    lighten++;
                    bonus.CertainCannonSelect(i);
                }
            }
        }

        /// <summary>
        /// Needs at least three distinct lane indexes. Setting lighten to 3 first makes LightsUp
        /// refuse any click while the picks are sent in order.
        /// </summary>
        public void AutoLightUp( int[] S)
        {
            
            lightsUP[S[0]].enabled = true;
            lightsUP[S[1]].enabled = true;
            lightsUP[S[2]].enabled = true;
            lighten = 3;
            bonus.CertainCannonSelect(S[0]);
            bonus.CertainCannonSelect(S[1]);
            bonus.CertainCannonSelect(S[2]);

        }

    }

    /// <summary>
    /// ID indexes both Attacks and the intruder views. RealPos is filled in later as lane * 3 +
    /// row.
    /// </summary>
    public class ET
    {
        public int RealPos;
        public string Symbol;
        public long Prize;
        public bool AttackET;
        public int ID;
        public ET (int _id, bool AtkET, string _symbol, long _prize)
        {
            ID = _id; 
            AttackET = AtkET;
            Symbol = _symbol; 
            Prize = _prize;
            RealPos = 0;
        }
    }
}
