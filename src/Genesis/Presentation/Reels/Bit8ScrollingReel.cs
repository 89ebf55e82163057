/*
 * Adds a cascade slide to a scrolling reel. setUpSlideData loads incoming symbol names and a step
 * count, and FixedUpdate then replaces normal scrolling. It moves the top symbols down a row at a
 * time and feeds a new name into the top slot until the count runs out, then plays the stop sound
 * and raises OnReelSlideComplete. Asteroid shots and prize popups are forwarded to the reel's
 * Bit8Symbol symbols, and the reel places its own masks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Symbols;
using Genesis.Audio;
using Genesis.Presentation.Symbols.Flexible;

namespace Genesis.Presentation.Reels
{
  public class Bit8ScrollingReel : ScrollingReel
  {
    /// <summary>
    /// Only eSlideDown takes over FixedUpdate. eNone and eSlideGame both run the base reel, and
    /// eSlideGame just marks a finished slide until the next spin.
    /// </summary>
    private enum E_SlideStatus
    {
      eNone = 0,
      eSlideDown,
      eSlideGame
    }
    
    public EventHandler<EventArgs> OnReelSlideComplete;
    public EventHandler<EventArgs> OnAsteroidComplete;
    private E_SlideStatus eCurrentSlideStatus;
    private int colToMove;
    private int SlideMaxPos;
    private Vector3 vOffset = new Vector3(0, -20f, 0);
    /// <summary>
    /// Rest positions of slots 0-4, captured at setup; shifted symbols snap back to them after each
    /// row.
    /// </summary>
    public Vector3[] originalPos = new Vector3[5];

    /// <summary>
    /// Names are stored reversed so the falling step count yields them in order. Names [A, B] with
    /// 2 steps are stored as [B, A], so slot 0 gets A, then B.
    /// </summary>
    private List<string> replaceSymbolName = new List<string>();
    

    public void setUpSlideData(Bit8SlideData slideData){
      replaceSymbolName.Clear();
      for(int i = slideData.newSymbolName.Count-1; i>-1; i--){
        replaceSymbolName.Add(slideData.newSymbolName[i]);
      }
      colToMove = slideData.colsToMove;
      // The shift loop reads originalPos[SlideMaxPos], so at most four names fit. A colsToMove
      // above the name count would index past the list.
      SlideMaxPos = slideData.newSymbolName.Count; 
      for (int i = 0; i<5; i++){
        originalPos[i] = m_aoSymbols[i].transform.localPosition;
      }
      if (colToMove>0){
        SwitchReelSymbol(0,replaceSymbolName[colToMove-1]);
      }
      eCurrentSlideStatus = E_SlideStatus.eSlideDown;
    }

    // handle all situations when trying to scroll symbols down
    protected override void FixedUpdate()
    {
      if (eCurrentSlideStatus == E_SlideStatus.eSlideDown)
      {
        if (colToMove > 0){
          // A row is done once slot 0 is within 1 unit above slot 1's rest height. With rows 190
          // apart this trips after ten 20-unit steps, and the reset below removes the 10-unit
          // overshoot.
          if (m_aoSymbols[0].transform.localPosition.y <= originalPos[1].y+1.0f){
            // Runs bottom-up so each slot copies its upper neighbour's name before that neighbour
            // is overwritten.
            for (int i = SlideMaxPos; i>0; i--){
              bool isActive = false;
              // An ASTEROID whose Static child is inactive is hidden again once copied down.
              if(m_aoSymbols[i-1].SymbolName == "ASTEROID"){
                if(!m_aoSymbols[i-1].transform.Find("Static").gameObject.activeSelf){
                  isActive = true;
                }
              }
              SwitchReelSymbol(i, m_aoSymbols[i-1].SymbolName);
              if(isActive){
                
                FlexibleSymbol b = m_aoSymbols[i] as FlexibleSymbol;
                b.Hide();
              }
              m_aoSymbols[i].transform.localPosition = originalPos[i];
            }
            m_aoSymbols[0].transform.localPosition = originalPos[0];
            colToMove--;
            if(colToMove>0){
              SwitchReelSymbol(0,replaceSymbolName[colToMove-1]);
            }
          }
          else{
            // Only slots 0 to SlideMaxPos-1 move; lower slots stay put.
            for (int i = 0; i<SlideMaxPos; i++){
              Vector3 currentPos = m_aoSymbols[i].transform.localPosition;
              m_aoSymbols[i].transform.localPosition = currentPos + vOffset;
            }
          }
        }
        else{
          eCurrentSlideStatus = E_SlideStatus.eSlideGame;
          ReelStopSound();
          OnReelSlideCompleteCallback();
        }
      }
      else
      {
        base.FixedUpdate();
      }
    }
    protected override void OnReelSpin()
    {
      base.OnReelSpin();
      if (eCurrentSlideStatus == E_SlideStatus.eSlideGame){
        eCurrentSlideStatus = E_SlideStatus.eNone;
      }

    }

    private void OnReelSlideCompleteCallback()
    {
      EventHandler<EventArgs> handler = OnReelSlideComplete;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Subscribes once per shot. The callback unsubscribes from that symbol and re-raises the event
    /// with the reel as sender.
    /// </summary>
    public void ShootingAsteroid(int pos, long prize){
      Bit8Symbol tempSymbol = this.Symbols[pos] as Bit8Symbol;
      tempSymbol.OnShootingAsteroid(prize);
      tempSymbol.OnAsteroidComplete += OnAsteroidCompleteCallback;

    }
    private void OnAsteroidCompleteCallback(object sender, EventArgs e)
    {
      Bit8Symbol sym = sender as Bit8Symbol;
      sym.OnAsteroidComplete -= OnAsteroidCompleteCallback;
      EventHandler<EventArgs> handler = OnAsteroidComplete;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }
    public void closePopUpPrize(int pos){
      Bit8Symbol tempSymbol = this.Symbols[pos] as Bit8Symbol;
      tempSymbol.closePopUpPrize();
    }



    //! init the top and bottom masks.
    protected override void initMasks(float fSymbolWidth, float fSymbolHeight)
    {
      if(null == ReelMaskPrefab) 
        ReelMaskPrefab = Resources.Load(mc_sDefaultMaskPrefab, typeof(GameObject)) as GameObject;
      GameObject maskPrefab = ReelMaskPrefab;
 
      m_oTopMask = Instantiate(maskPrefab) as GameObject;
      m_oTopMask.layer = gameObject.layer;
      m_oTopMask.name = "ReelTopMask";
      m_oTopMask.transform.parent = gameObject.transform;
      // Masks sit one row above the origin and m_nRows rows below; height 100, spacing 10 and 3
      // rows give y 110 and -330.
      m_oTopMask.transform.localPosition = new Vector3(0, fSymbolHeight + symbolSpacing, 43f);

      m_oTopMask.transform.localScale = new Vector3(fSymbolWidth + 20.0f, fSymbolHeight + symbolSpacing);

      m_oBottomMask = Instantiate(maskPrefab) as GameObject;
      m_oBottomMask.layer = gameObject.layer;
      m_oBottomMask.name = "ReelBottomMask";
      m_oBottomMask.transform.parent = gameObject.transform;
      m_oBottomMask.transform.localPosition = new Vector3(0, -(fSymbolHeight + symbolSpacing) * m_nRows, 43f);
      m_oBottomMask.transform.localScale = new Vector3(fSymbolWidth + 20.0f, fSymbolHeight + symbolSpacing);
      
    }
    protected override void OnReelStop()
    {
      // Slot 4 must hold a FlexibleSymbol, and it is hidden before the base stop.
      FlexibleSymbol tempSymbol = m_aoSymbols[4] as FlexibleSymbol;
      tempSymbol.Hide();
      base.OnReelStop();
    }
    public void ReelStopSound(){
      AudioManager audioMgr = AudioManager.Get();
      if (null != audioMgr)
      {
        if (!string.IsNullOrEmpty(StopSound))
        {
          audioMgr.Play(StopSound);
        }
      }
    }

  }
  /// <summary>
  /// An instance left at its defaults slides zero steps, so the slide ends on the next FixedUpdate.
  /// </summary>
  public class Bit8SlideData{
    public List<string> newSymbolName;
    public int colsToMove;
    public int reelId;
    public Bit8SlideData(int _reel){
      newSymbolName = new List<string>();
      colsToMove = 0;
      reelId = _reel;
    }
  }
}
