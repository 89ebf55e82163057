

/*
 * Pay table popup that fills its labels from SlotLogic's pay table each time it is enabled. Awake
 * reports empty label arrays, OnEnable calls UpdatePayTable, and Reset just closes the popup.
 */
using System.Reflection;

using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.Popup;

using UnityEngine;


namespace EVDALIX.Games.G0
{
  [AddComponentMenu("EVDALIX/SLOTS/G0/G000/PayTable")]
  public class SlotPayTable : PopupBase
  {
    [SerializeField]
    protected UILabel[]               rewardCards = null;
    [SerializeField]
    protected UILabel[]               rewardScatter = null;
    [SerializeField]
    protected GameObject[]            winLines = null;

    #region <Methods>

    public void Reset ()
    {
      Close();
    }

    protected SlotLogic Logic
    {
      get { return SlotLogic.Instance; }
    }

    protected override void Awake()
    {
      base.Awake();

      if (rewardCards == null || rewardCards.Length <= 0)
      {
        Error (MethodBase.GetCurrentMethod ().Name + " > [Reward Cards] must not be empty");
      }

      if (rewardScatter == null || rewardScatter.Length <= 0)
      {
        Error (MethodBase.GetCurrentMethod ().Name + " > [Reward Scatter] must not be empty");
      }
    }

    protected override void OnEnable ()
    {
      base.OnEnable ();

      UpdatePayTable ();
    }

    /// <summary>
    /// Entries are listed from the highest count down, skipping zero rewards; rewards
    /// {0,0,5,20,100} give "5 : 100", "4 : 20", "3 : 5" on separate lines. Label i reads
    /// PayTable[i], so PayTable needs at least as many entries as rewardCards.
    /// </summary>
    protected void UpdatePayTable ()
    {
      string text = string.Empty;

      for (int i = 0; i < rewardCards.Length; i++)
      {
        text = string.Empty;
        for (int j = Logic.PayTable[i].rewards.Length - 1; j >= 0; j--)
        {
          if (Logic.PayTable[i].rewards[j] > 0)
          {
            if (!string.IsNullOrEmpty (text))
            {
              text += "\n";
            }

            text += (j + 1).ToString ()+ " : " + Logic.PayTable[i].rewards[j].ToString ();
          }
        }

        rewardCards[i].text = text;
      }

      text = string.Empty;
      // PayTable[11] holds the scatter rewards; each line is the localized format with count j + 1
      // as {0} and reward as {1}, and every scatter label gets the same text.
      for (int j = Logic.PayTable[11].rewards.Length - 1; j >= 0; j--)
      {
        if (Logic.PayTable[11].rewards[j] > 0)
        {
          if (!string.IsNullOrEmpty (text))
          {
            text += "\n";
          }
            
          text += string.Format (SingletonNetwork<LocalizationSystem>.Instance.Localize ("SLOT.G0.PayTable.Card.Scatter.Reward"), j + 1, Logic.PayTable[11].rewards[j]);
        }
      }

      foreach(var scatter in rewardScatter)
      {
        scatter.text = text;
      }

      // Shows only the first MaxBetLineCount win line objects; a null array skips this.
      for (int i = 0; winLines != null && i < winLines.Length; ++i)
      {
        CommonTools.SetActive (winLines[i], i < Logic.MaxBetLineCount);
      }
    }


    #endregion
  }
}
