/*
 * Adds a "ChangingSize" animation on the static symbol sprite. Awake disables its Animator and
 * saves the sprite's scale. Play enables the Animator and starts the clip, and Stop disables it
 * and puts the saved scale back.
 */
using UnityEngine;
using GAF.Core;
using Genesis.Presentation.Symbols.GAF;
public class LLGAFSymbol : GAFSymbol
{
    private Animator aniStaticSymbol;
    private Vector3 v3Scale;

    #region Public Functions

    public override void Play(bool bLoop)
    {
        base.Play( bLoop );


        if(null != aniStaticSymbol)
        {
            aniStaticSymbol.enabled = true;
            aniStaticSymbol.Play( "ChangingSize" );
        }
    }

    #endregion

    #region Private Functions
    protected override void Awake()
    {
        base.Awake();

        aniStaticSymbol = spStaticSymbol.GetComponent<Animator>();

        if(null != aniStaticSymbol)
        {
            aniStaticSymbol.StopPlayback();
            aniStaticSymbol.enabled = false;
            v3Scale = aniStaticSymbol.transform.localScale;
        }
    }
    public override void Stop()
    {
        base.Stop();
        if(null != aniStaticSymbol)
        {
            aniStaticSymbol.StopPlayback();
            aniStaticSymbol.enabled = false;
            // Disabling the Animator keeps any scale the clip last set, so the scale saved in
            // Awake is restored.
            aniStaticSymbol.transform.localScale = v3Scale;
        }
    }
    #endregion
}
