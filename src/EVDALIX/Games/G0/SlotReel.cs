/*
 * Animates one slot reel built from card panels, where panel 1 carries the cards that land and
 * panels 0 and 2 are refilled with random strip cards. Play sets speed and spin count, then after
 * a delay queues the start and loop clips; each OnUpdateReel1 counts one loop and re-randomizes
 * panel 1 until MaxSpinCount is reached, then queues the stop clip and writes the result table
 * into the visible rows. Stop forces that ending early, and OnStop2 reports the stopped reel to
 * the machine's reel player. ReelIndex must be set first, as it selects the strip and the result
 * column.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using EVDALIX.UI;

using UnityEngine;
using System.Reflection;

namespace EVDALIX.Games.G0
{
  [AddComponentMenu("EVDALIX/SLOTS/G0/G000/Reel")]
  public class SlotReel : UIBaseWidget
  {
    [Serializable]
    public class CardPanel
    {
      public SlotCard[] cards;
    }

    [SerializeField]
    protected CardPanel[]         panels = null;

    protected int                 rowBuffer = -1;

    protected int                 reelIndex = -1;

    protected int                 maxSpinCount = -1;
    protected int                 currentSpinCount = -1;
    protected float               currentSpinSpeed = 1f;

    protected override void Awake ()
    {
      base.Awake ();

      if (panels == null || panels.Length <= 0)
      {
        Error (MethodBase.GetCurrentMethod ().Name + " > [Panels] must not be empty");
      }
    }

    #region <Properties>

    private SlotSound Sound
    {
      get { return SlotSound.Instance; }
    }

    private SlotLogic Logic
    {
      get { return SlotLogic.Instance; }
    }

    private SlotMachine Machine
    {
      get { return GameMain.Instance as SlotMachine; }
    }

    public int MaxSpinCount
    {
      set { maxSpinCount = value; }
      get { return maxSpinCount; }
    }

    public int CurrentSpinCount
    {
      set { currentSpinCount = value; }
      get { return currentSpinCount; }
    }

    public float CurrentSpinSpeed
    {
      set { currentSpinSpeed = value; }
      get { return currentSpinSpeed; }
    }

    public int ReelIndex
    {
      set { reelIndex = value; }
      get { return reelIndex; }
    }

    public int CardCount
    {
      get { return panels[1].cards.Length; }
    }

    /// <summary>
    /// Cached on first use; CardCount 5 and RowCount 3 give 1, so the visible rows are cards 1 to
    /// 3.
    /// </summary>
    public int RowBuffer
    {
      get
      {
        if (rowBuffer < 0)
        {
          rowBuffer = (CardCount - Logic.RowCount) / 2;
        }

        return rowBuffer;
      }
    }

    public SlotCard[] VisibleCards
    {
      get
      {
        SlotCard[] cards = panels[1].cards;
        SlotCard[] array = new SlotCard[SlotLogic.Instance.RowCount];

        for (int i = 0, vc = RowBuffer; i < Logic.RowCount && vc < cards.Length - RowBuffer; ++i, vc++)
        {
          array[i] = cards[vc];
        }

        return array;
      }
    }

    #endregion

    #region <Methods>

    public void Reset ()
    {
      CurrentSpinCount = -1;
      CurrentSpinSpeed = Machine.CurrentSpinSpeed;
      MaxSpinCount = Machine.SpinCount;

      foreach (CardPanel panel in panels)
      {
        foreach (SlotCard card in panel.cards)
        {
          card.Reset ();
        }
      }
    }

    public bool IsPlay ()
    {
      bool isPlaying = true;
      // CurrentSpinCount is 0 from the moment Play schedules a start, so a reel counts as playing
      // during its delay.
      return (CurrentSpinCount == 0) || (GetComponent<Animation> ().isPlaying == isPlaying);
    }

    public bool IsStop ()
    {
      // Only true after Stop: it zeroes both counts and OnUpdateReel1 then raises the current
      // count to 1.
      return CurrentSpinCount == 1 && MaxSpinCount == 0;
    }

    public void Play (float delay, float spinSpeed, int spinCount)
    {
      if (spinSpeed > 0f)
      {
        CurrentSpinSpeed = spinSpeed;
      }

      if (spinCount > 0)
      {
        MaxSpinCount = spinCount;
      }
      // A negative delay only updates speed and count without starting; Invoke by name reaches the
      // parameterless Play.
      if (delay >= 0f)
      {
        CurrentSpinCount = 0;
        Invoke ("Play", delay);
      }
    }

    private void Play ()
    {
      GetComponent<Animation>().PlayQueued ("REELPLAYER.Spin.Start").speed = CurrentSpinSpeed;
      GetComponent<Animation>().PlayQueued ("REELPLAYER.Spin").speed = CurrentSpinSpeed;
    }

    public void Stop ()
    {
      if (IsPlay () == false)
      {
        return;
      }

      if (IsStop ())
      {
        return;
      }

      // Cancels a start still waiting on its delay, then runs the final step at once, so the stop
      // clip plays and the result shows.
      CancelInvoke ("Play");
      GetComponent<Animation>().Stop ();
      MaxSpinCount = CurrentSpinCount = 0;
      OnUpdateReel1();
    }

    public void UpdateRandom ()
    {
      for (int i = 0; i < panels.Length; ++i)
      {
        UpdateRandom (i);
      }
    }

    private void OnUpdateReel0()
    {
      UpdateRandom (0);
    }

    private void OnUpdateReel1()
    {
      // Example with MaxSpinCount 3: counts 1 and 2 queue another loop, and count 3 queues the
      // stop clip.
      CurrentSpinCount++;

      if (CurrentSpinCount < MaxSpinCount)
      {
        GetComponent<Animation>().PlayQueued ("REELPLAYER.Spin").speed = CurrentSpinSpeed;
        UpdateRandom (1); }
      else
      {
        GetComponent<Animation>().PlayQueued ("REELPLAYER.Spin.Stop").speed = CurrentSpinSpeed;
        UpdateResult ();
      }
    }

    private void OnUpdateReel2()
    {
      UpdateRandom (2);
    }

    private void UpdateRandom(int panelIndex)
    {
      // Random start in the reel strip, then consecutive cards wrapping to 0; with 20 strip cards
      // and start 18, five cards get 18, 19, 0, 1, 2.
      int tableIndex = UnityEngine.Random.Range (0, Logic.ReelTableCardCount);
      SlotCard[] cards = panels[panelIndex].cards;

      for (int i = 0; i < cards.Length; ++i)
      {
        if (tableIndex >= Logic.ReelTableCardCount)
        {
          tableIndex = 0;
        }
        cards[i].Kind = Logic.ReelTable.reels[reelIndex].kinds[tableIndex];
        tableIndex++;
      }
    }

    public void UpdateResult()
    {
      var cards = panels[1].cards;

      for (int i = 0, j = RowBuffer; i < Logic.RowCount && j < cards.Length - RowBuffer; ++i, ++j)
      {
        cards[j].Kind = Logic.ResultTable[i, reelIndex];
      }
    }

    IEnumerator OnStop1()
    {
      yield return null;

      // Waits a frame, then plays the stop sound only when the reel was not stopped early by Stop.
      if (IsStop () == false)
      {
        Sound.SpinStopSound.Play ();
      }
    }

    IEnumerator OnStop2()
    {
      yield return null;

      Machine.ReelPlayer.OnStopReel (this);
    }

    #endregion
  }
}
