using UnityEngine;
using EVDALIX.Tools;

namespace EVDALIX.Games.I0
{
  //! Part of slot control sdk. handle UI change, according to the logic data. 
  public class Bit8SlotUI : SlotUI
  {
    
    //! set isEnable to whether spin button is enable.
    protected override void SetBtnSpinEnable( bool isEnable )
    {
      // The button message target is switched along with the sprites, so a click calls the handler
      // matching the shown icon.
      if ( null != imBtnSpin )
      {
        UIButtonMessage ct_ButtonMsg = imBtnSpin.GetComponent<UIButtonMessage>();
        if(isEnable){
          // Sprites are only changed when enabling; a disabled button keeps the last spin or stop
          // look and only greys out.
          switch( eCurrentSpinStatus )
          {
            //! current status is eSpin, set the normal/highlight/pressed/... sprite to spin.
            case E_SpinStatus.eSpin:
              if ( ct_ButtonMsg != null )
              {
                ct_ButtonMsg.functionName = "OnSpinClicked";
              }
              if ( null != spBtnSpinIcon )
              {
                
                this.imBtnSpin.normalSprite = "Spin_idle";
                this.imBtnSpin.hoverSprite = "Spin_over";
                this.imBtnSpin.pressedSprite = "Spin_press";
                this.imBtnSpin.disabledSprite = "Spin_disable";
                spBtnSpinIcon.spriteName = "Spin_idle";
                this.spBtnSpinIcon.transform.localScale = this.v3BtnSpinIconLocalScale;
              }
              break;
            //! current status is eStop, set the normal/highlight/pressed/... sprite to stop.
            case E_SpinStatus.eStop:
              if ( ct_ButtonMsg != null )
              {
                ct_ButtonMsg.functionName = "OnStopClicked";
              }
              if ( null != spBtnSpinIcon )
              {
                this.imBtnSpin.normalSprite = "Stop_idle";
                this.imBtnSpin.hoverSprite = "Stop_over";
                this.imBtnSpin.pressedSprite = "Stop_press";
                this.imBtnSpin.disabledSprite = "Stop_disable";
                spBtnSpinIcon.spriteName = "Stop_idle";
                this.spBtnSpinIcon.transform.localScale = this.v3BtnStopIconLocalScale;
              }
              break;
          }
        }else{
          if ( ct_ButtonMsg != null )
          {
            // Clearing the function name keeps a click from calling any handler while the button
            // is disabled.
            ct_ButtonMsg.functionName = string.Empty;
          }
        }
        // Enabled state is applied after the sprites and handler are set, in both branches.
        imBtnSpin.isEnabled = isEnable;
      }
    }
    
    //! set isEnable to whether auto button is enable.
    protected override void SetIsBtnAutoEnable( bool isEnable )
    {
      //! set autoBetPopuo to be false;
      CommonTools.SetActive( objAutoSpinPopup, false );
      
      // Autoplay can only be switched while the machine is in eBase; in any other status the
      // button is forced off and the counter hidden, whatever isEnable says.
      if ( E_MachineStatus.eBase == M_MachineStatus )
      {
        // A positive counter means autoplay is running, so the button shows the stop-autoplay
        // frame with the remaining spins.
        if ( iAutoBetCounter > 0 )
        {
          if ( null != spBtnAutoIcon )
          {
            this.imBtnAutoSpin.normalSprite = "Frame_idle";
            this.imBtnAutoSpin.hoverSprite = "Frame_over";
            this.imBtnAutoSpin.pressedSprite = "Frame_press";
            this.imBtnAutoSpin.disabledSprite = "Frame_disable";
            spBtnAutoIcon.spriteName = "UI_AutospinStopBoxIcon_Idle";
            this.spBtnAutoIcon.transform.localScale = this.v3BtnAutoStopIconLocalScale;
          }
          if ( null != labelAutoSpinCounter )
          {
            CommonTools.SetActive( this.labelAutoSpinCounter, true );
            // Shows the number of autoplay spins left, such as 12.
            labelAutoSpinCounter.text = iAutoBetCounter.ToString();
          }
        }
        else
        {
          if ( null != spBtnAutoIcon )
          {
            this.imBtnAutoSpin.normalSprite = "Autoplay_idle";
            this.imBtnAutoSpin.hoverSprite = "Autoplay_over";
            this.imBtnAutoSpin.pressedSprite = "Autoplay_press";
            this.imBtnAutoSpin.disabledSprite = "Autoplay_disable";
            spBtnAutoIcon.spriteName = "UI_AutoplayIcon_Idle";
            this.spBtnAutoIcon.transform.localScale = this.v3BtnAutoIconLocalScale;
          }
          if ( null != labelAutoSpinCounter )
          {
            CommonTools.SetActive(labelAutoSpinCounter, false);
          }
        }
        CommonTools.SetButtonEnable( imBtnAutoSpin, isEnable );
      }
      else
      {
        // labelAutoSpinCounter is not null-checked here, unlike the branch above.
        CommonTools.SetActive(labelAutoSpinCounter, false);
        CommonTools.SetButtonEnable( imBtnAutoSpin ,false );
      }
    }
    
  }
}
