/*
 * Counts a money amount on sprite-per-character digits and layers digit animations and sounds over
 * the count. OnUpdateMoney runs once per step: the base advances the text except in the late
 * phase, where the amount grows here and the label refreshes only while no digit animates. Effects
 * then follow the phase: the last step animates all digits with the completion sound, late steps
 * pulse all digits on a timer, and earlier steps animate changed leading digits. startFx and
 * lastTime carry state between steps, and Reset clears them.
 */
#pragma warning disable 109



using EVDALIX.UI;
using EVDALIX.Tools;


using UnityEngine;

namespace EVDALIX.Games.G0
{
  [AddComponentMenu("EVDALIX/SLOTS/G0/G000/Money Sprite Text")]
  public class SlotMoneySpriteText : UIMoneySpriteText
  {
    /// <summary>
    /// Ordered from the rightmost character: character i of Text maps to index Text.Length - i - 1,
    /// so the array needs at least as many entries as Text has characters.
    /// </summary>
    [SerializeField]
    protected GameObject[]        characterObjects = null;

    [SerializeField]
    protected Transform           containerObject = null;

    [SerializeField]
    protected AudioClip           completionFx = null;
    [SerializeField]
    protected float               completionFxVolume = 1f;

    [SerializeField]
    protected AudioClip           digitFx = null;
    [SerializeField]
    protected float               digitFxVolume = 1f;

    [SerializeField]
    protected float               minimumStepFxTiming = 0.5f;
    [SerializeField]
    protected float               lastStepFxTiming = 0.8f;
    /// <summary>
    /// Used both as the seconds between late-phase pulses and in the cutoff that silences the final
    /// steps.
    /// </summary>
    [SerializeField]
    protected float               lastStepFxAmount = 0.2f;

    [SerializeField]
    protected bool                enableFx = true;
    /// <summary>
    /// Set once the early phase starts animating leading digits; -1 means not yet.
    /// </summary>
    protected int                 startFx = -1;
    protected float               lastTime = 0f;

    public SlotMoneySpriteText () : base ()
    {
    }

    #region <Properties>

    public GameObject[] CharacterObjects
    {
      get { return characterObjects; }
    }

    public bool EnableFx
    {
      set { enableFx = value; }
      get { return enableFx; }
    }

    #endregion

    #region <Methods>

    protected override Transform Container ()
    {
      return containerObject;
    }

    public override void Reset ()
    {
      startFx = -1;
      lastTime = 0f;

      base.Reset ();
    }

    protected override void Awake ()
    {
      // Built from the serialized objects before base.Awake runs; every entry must be non-null.
      CharacterSprites = new UISprite[CharacterObjects.Length];

      for (int i = 0; i < CharacterObjects.Length; ++i)
      {
        CharacterSprites[i] = CharacterObjects[i].GetComponentInChildren<UISprite>();
      }

      base.Awake ();
    }

    protected override void OnUpdateMoney (ref long updateMoney, long deltaMoney, int step, int stepCount)
    {
      string prevText = Text;

      if (step == stepCount)
      {
        base.OnUpdateMoney (ref updateMoney, deltaMoney, step, stepCount);
      }
      else
      {
        // With lastStepFxTiming 0.8 and 100 steps, steps 81 to 99 take this path.
        if (step > stepCount * lastStepFxTiming)
        {
          updateMoney += deltaMoney;

          bool isPlaying = false;
          for (int i = 0; i < Text.Length; ++i)
          {
            Animation ani = characterObjects[i].GetComponent<Animation> ();
            if (ani != null)
            {
              if (ani.isPlaying)
              {
                isPlaying = true;
              }
            }
          }

          // updateMoney keeps growing, so text held back during an animation catches up on the
          // next step with no digit animating.
          if (isPlaying == false)
          {
            ResetScale ();
            Text = CommonTools.MoneyFormat (updateMoney, moneyCurrency, moneyType, true, false, false, true);
          }
        }
        else
        {
          base.OnUpdateMoney (ref updateMoney, deltaMoney, step, stepCount);
        }
      }

      if (Money <= 0)
      {
        return;
      }

      if (EnableFx == false)
      {
        return;
      }
        
      lastTime += Time.deltaTime;

      if (step == stepCount)
      {
        for (int i = 0; i < Text.Length; ++i)
        {
          Animation ani = characterObjects[i].GetComponent<Animation> ();
          if (ani != null)
          {
            ani.Play ();
          }
        }

        /* play finish sound */
        SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX (completionFx, 0f, false, false, false, completionFxVolume);
      }
      else
      {
        if (step > stepCount * lastStepFxTiming)
        {
          // With lastStepFxAmount 0.2 the cutoff is 1 - 0.4 / 10 = 0.96, so of 100 steps, 97 to 99
          // play no effect.
          if (step > stepCount * (1f - (lastStepFxAmount + 0.2f) / 10f))
          {
            return;
          }

          if (lastTime > lastStepFxAmount)
          {
            for (int i = 0; i < Text.Length; ++i)
            {
              Animation ani = characterObjects[i].GetComponent<Animation> ();
              if (ani != null)
              {
                ani.Play ();
              }
            }

            lastTime = 0f;

            /* play digit sound */
            SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX (digitFx, 0f, false, false, false, digitFxVolume);
          }
        }
        else
        {
          if (startFx < 0)
          {
            char prevFirst = string.IsNullOrEmpty (prevText) ? '\0' : prevText[0];
            char curFirst = string.IsNullOrEmpty (Text) ? '\0' : Text[0];
            int prevLen = string.IsNullOrEmpty (prevText) ? 0 : prevText.Length;
            int curLen = string.IsNullOrEmpty (Text) ? 0 : Text.Length;

            // Starts only if the text is non-empty, not shorter, at least 20% through, fits
            // characterObjects, and either grew or, at equal length past minimumStepFxTiming,
            // changed its first character.
            if (curLen <= 0 || curLen < prevLen || step < stepCount * 0.2f || characterObjects.Length < curLen || (prevLen == curLen && prevFirst == curFirst) || (prevLen == curLen && step < stepCount * minimumStepFxTiming))
            {
              return;
            }

            // Example: "999" to "1000" gives startFx 3, so the loop checks only index 0; '9'
            // differs from '1' and characterObjects[3], the leftmost, animates. Longer text later
            // widens the check.
            startFx = curLen - 1;
          }

          if (startFx >= 0)
          {
            bool returnValue = false;

            for (int i = 0; i < Text.Length - startFx; ++i)
            {
              if (prevText[i] != Text[i])
              {
                Animation ani = characterObjects[Text.Length - i - 1].GetComponent<Animation>();
                if (ani != null)
                {
                  ani.Play ();
                  returnValue = true;
                }
              }
            }

            if (returnValue)
            {
              lastTime = 0f;

              /* play digit sound */
              SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX (digitFx, 0f, false, false, false, digitFxVolume);
            }
          }
        }
      }
    }

    #endregion
  }
}
