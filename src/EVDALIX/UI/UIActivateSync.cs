/*
 * Mirrors this object's active state onto two lists of other objects. On enable it activates every
 * entry in syncList and deactivates every entry in syncInverseList, and on disable it does the
 * opposite. The onEnable and onDisable flags switch each direction off on its own, and null
 * entries or null arrays are skipped.
 */
using UnityEngine;

namespace EVDALIX.UI
{
    [AddComponentMenu("EVDALIX/GUI/Activate Sync")]
    public class UIActivateSync : UIBaseWidget
    {
        [SerializeField]
        protected GameObject[] syncList;
        [SerializeField]
        protected GameObject[] syncInverseList;        
        [SerializeField]
        protected bool onEnable = true;        
        [SerializeField]
        protected bool onDisable = true;

        protected void OnEnable()
        {
            if (!onEnable)
                return;

            if (syncList != null)
            {
                for (int i = 0; i < syncList.Length; i++)
                {
                    if (syncList[i] != null)
                    {
                        syncList[i].SetActive(true);
                    }
                }
            }

            if (syncInverseList != null)
            {
                for (int i = 0; i < syncInverseList.Length; i++)
                {
                    if (syncInverseList[i] != null)
                    {
						                        syncInverseList[i].SetActive(false);
                    }
                }
            }
        }

		protected void OnDisable()
        {
            if (!onDisable)
                return;

            if (syncList != null)
            {
                for (int i = 0; i < syncList.Length; i++)
                {
                    if (syncList[i] != null)
                        syncList[i].SetActive(false);
                }
            }

            if (syncInverseList != null)
            {
                for (int i = 0; i < syncInverseList.Length; i++)
                {
                    if (syncInverseList[i] != null)
                        syncInverseList[i].SetActive(true);
                }
            }
        }
    }
}
