/*
 * Demo button that hands its configured symbol positions to the demo controller before running the
 * base click handling.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Genesis.Demo.NGUI
{
    public class FTNGUIDemoButtonMessage : NGUIDemoButtonMessage
    {
        [SerializeField]
        private List<int> SymbolPosList;  

        protected override void ClickEvent()
        {
            if (null == Controller)
                return;
            FTNGUIDemoController control = Controller as FTNGUIDemoController;

            // A new list is passed so the controller holds a list separate from the serialized
            // field.
            List<int> posList = new List<int>();
            foreach (int pos in SymbolPosList)
            {
                posList.Add(pos);
            }
            control.SetDemoPos(posList);

            base.ClickEvent();
        }        

    }
}
