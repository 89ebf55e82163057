/*
 * Runs once in Awake: it shows the PCS objects and hides the MOB objects when the client's service
 * type is PCS, and does the reverse otherwise.
 */
using EVDALIX.DataPool;
using EVDALIX.Tools;
using UnityEngine;

namespace EVDALIX.UI
{
    public class UIPlatformSelector : MonoBehaviour
    {
        [SerializeField]
        protected GameObject[] MOB;
        [SerializeField]
        protected GameObject[] PCS;

        protected void Awake()
        {
            if (Singleton<ClientInfo>.Instance.ServiceType == ClientInfo.Service.PCS)
            {
                CommonTools.SetActive(PCS, true);
                CommonTools.SetActive(MOB, false);
            }
            else
            {
                CommonTools.SetActive(PCS, false);
                CommonTools.SetActive(MOB, true);
            }
        }
    }
}
