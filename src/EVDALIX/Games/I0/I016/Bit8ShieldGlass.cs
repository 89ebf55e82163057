/*
 * Shows a row of shield sprites. resetGlasses lights the first StartingShields sprites and hides
 * the rest, and each closeGlasses call hides the highest lit one until none remain.
 */
using UnityEngine;

namespace EVDALIX.Games.I0.I016
{
  public class Bit8ShieldGlass : MonoBehaviour
  {
    [SerializeField]
    private UISprite[] glasses;

    private int notfired = 6;
    private int ShieldsMax = 6;

    public void resetGlasses(int StartingShields){
      ShieldsMax = StartingShields;
      // Capped at the sprite count so closeGlasses stays in range; 8 shields with 6 sprites gives
      // 6.
      notfired = Mathf.Min(StartingShields, glasses.Length);
      for (int i = 0; i< glasses.Length; i++){
        if ( i < ShieldsMax){
          glasses[i].enabled = true;
        }
        else{
          glasses[i].enabled = false;
        }
      }

    }

    public void closeGlasses(){
      if (notfired > 0){
        glasses[notfired-1].enabled = false;
        notfired-=1;
      }
    }
  }

}
