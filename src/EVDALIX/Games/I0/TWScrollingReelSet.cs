using Genesis.Presentation.Reels;
using Genesis.M4.BusinessLogic;
using EVDALIX.Games.I0.I007;
using Reel = Genesis.M4.BusinessLogic.Reel;
using UnityEngine;

namespace EVDALIX.Games.I0
{
	/// <summary>
	/// Scrolling reel set.
	/// only for this project, TW to override to support the TWScrollingReel
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/I0/I007/Scrolling Reel Set")]
	public class TWScrollingReelSet : ScrollingReelSet
	{
    /// <summary>
    /// TW Project, Reel has a scatter stop sound for each reel
    /// </summary>
    [SerializeField]
    private string[] ReelScatterStopSounds;

    /// <summary>
    /// Vew the description of ScorllingReelSet for more details
    /// the base class implemented it for all games, and in TW, we really need this,
    /// TWScrollingReel class is overriden by the ScrollingReel class
    /// </summary>
    /// <param name="rootObj"></param>
    /// <returns></returns>
    protected override ScrollingReel AddReelComponent(GameObject rootObj)
    {
      // Every reel in this set is a TWScrollingReel, which the casts in this class depend on.
      ScrollingReel scrollingReel = rootObj.AddComponent<TWScrollingReel>();
      var tmp = scrollingReel as TWScrollingReel;

      return scrollingReel;

    }

    /// <summary>
    /// This will update all the formal symbol from the server to each reel
    /// </summary>
    /// <param name="newReels"></param>
    public void SetSymbols(Reel[] newReels)
    {
      for (int i = 0; i < newReels.Length; i++)
      {
        // Reels are matched by index, so newReels must not have more entries than Reels.
        TWScrollingReel reel = Reels[i] as TWScrollingReel;
        reel.SetSymbols(newReels[i].Symbols);
      }
    }

    private TWScrollingReel GetScrollingReel(int reelIdx)
    {
      return (TWScrollingReel)Reels[reelIdx];
    }

    /// <summary>
    /// Override this to just set all the weather for each reel
    /// </summary>
    /// <param name="weather"></param>
    public void SetWeatherForReels(TWWeathers.E_Weather weather)
    {
      for (int i = 0; i < Reels.Count; i++)
      {
        TWScrollingReel reel = GetScrollingReel(i);
        reel.M_CurrentWeather = weather;
      }
    }

    /// <summary>
    /// This is to set the sound for each reel if it hides a scatter
    /// </summary>
    /// <param name="scatterSoundLogic"></param>
    public void SetReelSetResultData(bool[] scatterSoundLogic)
    {
      // clipIdx advances only on scatter reels, so the nth scatter reel gets the nth clip whatever
      // its position. Flags false, true, true give reel 1 clip 0 and reel 2 clip 1.
      byte clipIdx = 0;
      bool isShowingScatter = false;
      for (byte i = 0; i < scatterSoundLogic.Length;i++ )
      {
        TWScrollingReel reel = GetScrollingReel(i);
        if (scatterSoundLogic[i])
        {
          reel.ReelScatterStopSound = ReelScatterStopSounds[clipIdx++];
        }
        else
        {
          reel.ReelScatterStopSound = "";
        }
      }
    }

    /// <summary>
    /// Play SFX when spin each reel.
    /// in TW case, only when it is sunny, we play the effect.
    /// The reel sound is a loop.
    /// </summary>
    public override void PlaySpinReelsSFX()
    {
      // Reel 0's weather stands for the whole set, since SetWeatherForReels gives every reel the
      // same value.
      if (TWWeathers.E_Weather.eSunny == GetScrollingReel(0).M_CurrentWeather)
        base.PlaySpinReelsSFX();
    }
  }
}
