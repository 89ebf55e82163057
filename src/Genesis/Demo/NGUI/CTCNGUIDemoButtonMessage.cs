/*
 * Demo button that, when a controller is set, stores its serialized demo type in that controller
 * and then runs the base click handling.
 */
using UnityEngine;
using EVDALIX.Games.I0.I018;

namespace Genesis.Demo.NGUI
{
    public class CTCNGUIDemoButtonMessage : NGUIDemoButtonMessage
    {
        [SerializeField]
        private CTCDemoType _DemoType = CTCDemoType.none;

        protected override void ClickEvent()
        {
            if(null == Controller)
                return;

            CTCNGUIDemoController cNGUIDemoController = Controller as CTCNGUIDemoController;
            cNGUIDemoController.SetDemoType(_DemoType);

            base.ClickEvent();
        }
    }
}
