/*
 * Chains anticipation effects along the reels as they stop. setAntiStat must run first, giving the
 * behaviour its role, its reel index, and the background and animation controllers that every role
 * uses on stop. The first reel starts the anticipation background and sound and switches on the
 * next reel's effect. A middle reel switches its own effect off and the next one on, and the last
 * reel ends the background, stops the sound and switches itself off.
 */
using UnityEngine;
using Genesis.Audio;
using EVDALIX.Games.I0;
using EVDALIX.Games.I0.I016;

namespace Genesis.Presentation.Reels.Behaviours
{
  public class Bit8AnticipationBehaviour : AnticipationBehaviour
  {
    public enum EAnticipateStat
    {
      firstReel = 0,
      midReel,
      endReel
    }

    private Bit8BackgroundController bitBackgroundController;
    private Bit8AniticipationController AntiAnimationController;
    /// <summary>
    /// Defaults to firstReel (0) when setAntiStat is never called.
    /// </summary>
    EAnticipateStat myStat;
    int reelId;

    public void setAntiStat(EAnticipateStat stat, Bit8BackgroundController bgControl, int reel, Bit8AniticipationController AntiAnim){
      myStat = stat;
      bitBackgroundController = bgControl;
      AntiAnimationController = AntiAnim;
      reelId = reel;
    }

    public override void Start()
    {
      base.Start();
    }

    //! Event handler for OnReelSpinStop event notification.
    public override void OnReelSpinStop()
    {
      if (myStat == EAnticipateStat.firstReel){
        bitBackgroundController.StartAnticipationBG();
        AudioManager audioMgr = AudioManager.Get();
        if (null != audioMgr)
        {
          if (audioMgr.IsPlaying("Reels.Anticipation"))
          {
            audioMgr.StopSound("Reels.Anticipation");
          }
          audioMgr.Play("Reels.Anticipation");
        }
        OpenNext();
      }else if (myStat == EAnticipateStat.midReel){
        StopMine();
        OpenNext();
      }else if (myStat == EAnticipateStat.endReel){
        bitBackgroundController.EndAnticipationBG();
        AudioManager audioMgr = AudioManager.Get();
        if (null != audioMgr)
        {
          if (audioMgr.IsPlaying("Reels.Anticipation"))
          {
            audioMgr.StopSound("Reels.Anticipation");
          }
        }
        StopMine();
      }
      
      base.OnReelSpinStop();
    }
    // open the next anticipation
    private void OpenNext(){
      // Only the first and middle roles call this, so the end reel never opens reelId+1.
      AntiAnimationController.TurnAnticipationOnOff(reelId+1, true);
    }
    //turn myself off
    private void StopMine(){
      AntiAnimationController.TurnAnticipationOnOff(reelId, false);
    }

    //! Event handler for OnReelSpinStart event notification.
    public override void OnReelSpinStart()
    {
    }
    
    //! Update is called once per frame
    protected override void Update()
    {
      // The first reel of the chain skips the base per-frame update.
      if (myStat != EAnticipateStat.firstReel){
        base.Update();
      }
      
    }
  }
}
