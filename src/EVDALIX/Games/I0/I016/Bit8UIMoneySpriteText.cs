/*
 * Reveals a money number. awakeNum activates the object, its boundary, effect and money transform
 * and every character sprite. A coroutine then waits half a second and raises OnShowNumComplete,
 * and closeNum deactivates the object.
 */
using UnityEngine;
using System;
using System.Collections;
using EVDALIX.UI;

namespace EVDALIX.Games.I0.I016{
  //! Derived class of UIMoneySpriteTex.
  public class Bit8UIMoneySpriteText : UIMoneySpriteText
  {
    
    [SerializeField]
    protected Transform MoneyTrans;
    //! event to trigger while Number showing up done
    public EventHandler<EventArgs> OnShowNumComplete;
    
    public void awakeNum(){
      
      this.gameObject.SetActive(true);
      characterSetBoundary.gameObject.SetActive(true);
      updateFx.gameObject.SetActive(true);
      MoneyTrans.gameObject.SetActive(true);

      for (int i = 0; i < CharacterSprites.Length; ++i)
      {
        CharacterSprites[i].enabled = true;
        CharacterSprites[i].gameObject.SetActive(true);
      }
      StartCoroutine(FellAsleep());
    }
    //! Waits briefly, then reports that the number has been shown.
    IEnumerator FellAsleep(){
      // A coroutine halts when its object is deactivated, so calling closeNum within 0.5 s
      // suppresses the event.
      yield return new WaitForSeconds(0.5f);
      OnShowNumCompleteCallback();
    }
    
    private void OnShowNumCompleteCallback()
    {
      // The local copy avoids a null call if the last subscriber leaves between the check and the
      // invoke.
      EventHandler<EventArgs> handler = OnShowNumComplete;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }
    
    public void closeNum(){
      this.gameObject.SetActive(false);
    }
  }

}
