/*
 * Copies this button's demo type onto the shared client before the base click handling runs, so
 * the client instance must be a GumballEvsaVoClient.
 */
using Genesis.Demo.NGUI;
using Genesis.M4.Web.Client;
using UnityEngine;

namespace EVDALIX.Games.I0.I011
{
    public class GumballNGUIDemoButtonMessage : NGUIDemoButtonMessage
    {
        [SerializeField] private string demoType;

        protected override void ClickEvent()
        {
            ((GumballEvsaVoClient)EvsaVoClient.Instance).demoType = demoType;

            base.ClickEvent();
        }
    }
}
