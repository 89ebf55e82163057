using System.Collections.Generic;
using System.Linq;
using Genesis.Audio;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Symbols;
using UnityEngine;
using EVDALIX.Games.I0.I007;

namespace Genesis.Presentation.Reels
{
  /// <summary>
  /// This is an overriden ScrollingReel by TW
  /// It hardcoded defaultmask prefabs and the priority of animation.
  /// </summary>
  public class TWScrollingReel : ScrollingReel
  {

    /// <summary>
    /// ReelScatter Stop Sound, and it is triggered when the reel stops at this instance
    /// </summary>
    public string ReelScatterStopSound;

    /// <summary>
    /// this is the cached getter of the formal symbols.
    /// </summary>
    private string[] overridenSymbols;

    /// <summary>
    /// TW avery reel has a weather state for weather feature, which will be set from outside.
    /// </summary>
    private TWWeathers.E_Weather currentWeather;
    public TWWeathers.E_Weather M_CurrentWeather {

      get { return currentWeather; }
      set { currentWeather = value; }
    }

    /// <summary>
    /// Init this script (when the game is initing)
    /// </summary>
    /// <param name="lsSymbolNames"></param>
    /// <param name="nReelIndex"></param>
    /// <param name="nNumVisibleSymbols"></param>
    public override void Init(List<string> lsSymbolNames, int nReelIndex, int nNumVisibleSymbols)
    {
      // overridenSymbols is sized from m_nRows after base.Init has run, so SetSymbols copies
      // exactly one server symbol per visible row.
      base.Init(lsSymbolNames, nReelIndex, nNumVisibleSymbols);

      overridenSymbols = new string[m_nRows];
      strSlideSoundSfx = "Music.Bonus.Wind.SildeReel";// for Wind
    }

    /// <summary>
    /// Override init
    /// </summary>
    /// <param name="fSymbolWidth"></param>
    /// <param name="fSymbolHeight"></param>
    protected override void initMasks(float fSymbolWidth, float fSymbolHeight)
    {
      GameObject maskPrefab = (null == ReelMaskPrefab) ?
          (GameObject)Resources.Load(mc_sDefaultMaskPrefab, typeof(GameObject)) :
          ReelMaskPrefab;

      // Keeps the loaded default on ReelMaskPrefab, so later calls reuse it without another
      // Resources.Load.
      if (null == ReelMaskPrefab) ReelMaskPrefab = maskPrefab;

      // Each mask is one cell tall (symbol height plus spacing) and as wide as a symbol plus the
      // size override.
      Vector3 sMaskScale = new Vector3(fSymbolWidth + SymbolSizeOverride.x,
                                      SymbolSizeOverride.y + (fSymbolHeight + symbolSpacing), 50f);

      m_oTopMask = GameObject.Instantiate(maskPrefab) as GameObject;
      m_oTopMask.layer = this.gameObject.layer;
      m_oTopMask.name = "ReelTopMask";
      m_oTopMask.transform.parent = gameObject.transform;
      // With symbol height 100 and spacing 10, the top mask sits at y 160. With 3 rows, the bottom
      // mask sits at -(110 * 3) - 50 = -380.
      m_oTopMask.transform.localPosition = new Vector3(0, fSymbolHeight + symbolSpacing + (fSymbolHeight / 2), 50f);
      m_oTopMask.transform.localScale = sMaskScale;

      m_oBottomMask = GameObject.Instantiate(maskPrefab) as GameObject;
      m_oBottomMask.layer = this.gameObject.layer;
      m_oBottomMask.name = "ReelBottomMask";
      m_oBottomMask.transform.parent = gameObject.transform;
      m_oBottomMask.transform.localPosition = new Vector3(0, -(fSymbolHeight + symbolSpacing) * m_nRows - (fSymbolHeight / 2), 50f);
      m_oBottomMask.transform.localScale = sMaskScale;

    }

    /// <summary>
    /// Override EnqueueFinalSymbols
    /// </summary>
    protected override void enqueueFinalSymbols()
    {
      m_queStopIndecies.Clear();

      for (int i = 0; i < m_nRows + 1; i++)
      {
        int index = (int)m_nStopIndex + (m_nRows - 1) - i;
        // Wraps the index into the strip. With stop 0, 3 rows and 20 strip entries, the indices
        // are 2, 1, 0, then -1 becomes 19.
        if (index < 0)
        {
          index += m_lsReelStrip.Count;
        }

        index %= m_lsReelStrip.Count;

        m_queStopIndecies.Enqueue(index);
      }

      // Replaces the queue built above with strip positions taken from the server symbols.
      overrideFinalSymbols();
    }

    /// <summary>
    /// Enqueue the reel symbols based on the formal symbol as server given
    /// </summary>
    private void overrideFinalSymbols()
    {
      Queue<int> fiveQueue = new Queue<int>();
      int baseIdx = -1;
      // Goes from the last row to the first, the same order the loop above uses. IndexOf returns
      // the first strip position, so a symbol repeated on the strip always maps to its first
      // occurrence.
      for (int i = overridenSymbols.Length - 1; i >= 0; i--)
      {
        baseIdx = m_lsReelStrip.IndexOf(overridenSymbols[i]);
        fiveQueue.Enqueue(baseIdx);
      }

      // The extra entry is the strip position after the top row's symbol, wrapped by modulo. On a
      // 20-entry strip, index 19 gives 0.
      baseIdx++;
      fiveQueue.Enqueue(baseIdx % m_lsReelStrip.Count);

      m_queStopIndecies = fiveQueue;
    }

    /// <summary>
    /// Override OnReelSpin
    /// </summary>
    protected override void OnReelSpin()
    {
      AudioManager audioManager = AudioManager.Get();
      if (null != audioManager)
      {
        if (!string.IsNullOrEmpty(SpinSound))
        {

          // In sunny weather the reel set plays the spin sound. In other weathers each reel plays
          // it, and IsPlaying stops several reels from stacking the same loop.
          if (M_CurrentWeather != EVDALIX.Games.I0.I007.TWWeathers.E_Weather.eSunny)
            if (!audioManager.IsPlaying(SpinSound))
              audioManager.Play(SpinSound);
        }
      }
    }

    /// <summary>
    /// Override OnReelStop, it controls the scatter integration, by controlling the sound clip
    /// </summary>
    protected override void OnReelStop()
    {

      if (!string.IsNullOrEmpty(ReelScatterStopSound))
      {
        AudioManager audioManager = Genesis.Audio.AudioManager.Get();
        if (null != audioManager)
        {
          audioManager.Play(ReelScatterStopSound);
        }
      }
      // Cleared after every stop, so the scatter sound plays only on the spin that
      // SetReelSetResultData set it for.
      ReelScatterStopSound = "";
      base.OnReelStop();
      HideExtraSymbols();
    }

    /// <summary>
    /// Only to cache symbols from server, and pend to set, it should only be used to display the result
    /// </summary>
    /// <param name="Symbols"></param>
    public void SetSymbols(ReelSymbol[] Symbols)
    {
      for (int i = 0; i < overridenSymbols.Length; i++)
      {
        overridenSymbols[i] = Symbols[i].Symbol;
      }
    }

    /// <summary>
    /// Override the symbol replacement
    /// </summary>
    /// <param name="nSymbolIndex"></param>
    /// <param name="strSymbols"></param>
    public override void SwitchReelSymbol(int nSymbolIndex, string strSymbols)
    {
      if (null == m_aoSymbols || nSymbolIndex >= m_aoSymbols.Length)
        return;

      Symbol stopSymbol = m_aoSymbols[nSymbolIndex];
      m_aoSymbols[nSymbolIndex] = null;

      Vector3 position = stopSymbol.transform.localPosition;
      stopSymbol.offReel();
      RecycleSymbol(stopSymbol);

      Symbol replaceSymbol = null;
      int toLoadIndex = 0;
      // Takes the first strip position holding the symbol. If the name is not on the strip, index
      // 0 is used.
      for (int i = 0; i < m_lsReelStrip.Count; i++)
      {
        if (m_lsReelStrip[i].Equals(strSymbols))
        {
          toLoadIndex = i;
          break;
        }
      }

      replaceSymbol = createSymbolForPosition(toLoadIndex, position.x, position.y, position.z);
      // Puts the replacement into the stopped state, like its neighbours on a stopped reel.
      replaceSymbol.onReelStop();

      m_aoSymbols[nSymbolIndex] = replaceSymbol;
    }

    /// <summary>
    /// This override is basically adding the extra control for the weather control as we do not want 
    /// the reels to spin as normally.
    /// </summary>
    protected override void FixedUpdate()
    {
      TWWeathers.E_Weather c = M_CurrentWeather;
      switch (c)
      {
        case TWWeathers.E_Weather.eWindy:
          // In windy weather the slide runs first, and normal scrolling runs only on frames where
          // SlideFixUpdate reports no slide.
          bool slided = SlideFixUpdate();
          if (!slided)
          {
            base.FixedUpdate();
          }

          break;

        default:
          base.FixedUpdate();
          break;
      }
    }

  }
}
