/*
 * Makes each reel in the set a Bit8ScrollingReel and relays per-reel slide and asteroid actions to
 * them. SlideReelEvent and ShootingAsteroid start the action on one reel and subscribe to its
 * completion event. The callback unsubscribes and re-raises the set's own event with the set as
 * sender, so listeners learn that some reel finished but not which one.
 */
using UnityEngine;
using System;
using Genesis.M4.BusinessLogic;

namespace Genesis.Presentation.Reels
{
  public class Bit8ScrollingReelSet : ScrollingReelSet
  {
    
    public EventHandler<EventArgs> OnReelSlideComplete;
    public EventHandler<EventArgs> OnAsteroidComplete;

    protected override ScrollingReel AddReelComponent(GameObject rootObj)
    {
      // The casts below rely on reels created here being Bit8ScrollingReel.
      ScrollingReel reel = rootObj.AddComponent<Bit8ScrollingReel>();
      return reel;
    }

    public void SlideReelEvent(int reel, Bit8SlideData slideData){
      Bit8ScrollingReel tempReel = this.Reels[reel] as Bit8ScrollingReel;
      tempReel.setUpSlideData(slideData);
      // Each call adds one subscription, so two reels sliding together raise OnReelSlideComplete
      // twice.
      tempReel.OnReelSlideComplete += OnReelSlideCompleteCallback;
    }

    private void OnReelSlideCompleteCallback(object sender, EventArgs e)
    {
      Bit8ScrollingReel reel = sender as Bit8ScrollingReel;
      reel.OnReelSlideComplete -= OnReelSlideCompleteCallback;
      EventHandler<EventArgs> handler = OnReelSlideComplete;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    public void ShootingAsteroid(int _reel, int _pos, long _prize){
      Bit8ScrollingReel reel = this.Reels[_reel] as Bit8ScrollingReel;
      reel.ShootingAsteroid(_pos, _prize);
      reel.OnAsteroidComplete += OnAsteroidCompleteCallback;
    }
    /// <summary>
    /// Closing a prize popup raises no completion event.
    /// </summary>
    public void closePopUpPrize(int _reel, int _pos){
      Bit8ScrollingReel reel = this.Reels[_reel] as Bit8ScrollingReel;
      reel.closePopUpPrize(_pos);
    }
    private void OnAsteroidCompleteCallback(object sender, EventArgs e)
    {
      Bit8ScrollingReel reel = sender as Bit8ScrollingReel;
      reel.OnAsteroidComplete -= OnAsteroidCompleteCallback;
      EventHandler<EventArgs> handler = OnAsteroidComplete;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

  }
}
