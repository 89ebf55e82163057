/*
 * Initializes the Sdk in Start, sets a user id, then attaches logging handlers to the offerwall
 * and rewarded-video instances, which OnDisable detaches again. On every OnGUI call the list of
 * labelled actions is rebuilt, the log text is drawn, and the actions are laid out as a grid of
 * buttons sized in twentieths of the screen. Buttons call the ad APIs, query unit status or load
 * another scene. These actions and every ad callback report through AddOutputMessage, which
 * appends to one string. DrawOutputText drops text from the front of that string until it fits its
 * box.
 */
using System;
using System.Collections.Generic;
using Zalnotro.Ads;
using Zalnotro.Model;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Test application demonstrating the use of the Zalnotro Unity SDK key functions
/// </summary>
public class ZalnotroExample : MonoBehaviour {
    // Zalnotro Publisher Site IDs for managing Ads Unit
    // please contact with your sales personnel
    private const string MEDIA_ID = "YOUR_MEDIA_ID";
    private const string MEDIA_SECRET = "YOUR_MEDIA_SECRET";
    private const string OFFERWALL_AD_UNIT_ID = "YOUR_OFFERWALL_AD_UNIT_ID";
    private const string REWARDED_VIDEO_AD_UNIT_ID = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

    /// <summary>
    /// Assigned in Start from the Sdk getters; OnDisable uses these same references to remove the
    /// handlers added there.
    /// </summary>
    private OfferwallAd offerwallAd;
    private RewardedVideoAd rewardedVideoAd;

    //For Logging
    private String outputMessage;
    //For Layout
    private List<KeyValuePair<string, Action>> buttons;
    /// <summary>
    /// Pixel font size for the buttons only; the log text area uses a fixed 20.
    /// </summary>
    private int fontSize = 30;

    // Start Zalnotro Instance
    private void Start() {
        // The Sdk is initialized before the user id is set and before either ad instance is
        // fetched or subscribed.
        Zalnotro.Sdk.Initialize(MEDIA_ID, MEDIA_SECRET, string.Empty);

        // If SetUserId throws ArgumentException, Start returns at once, so no handlers are
        // attached and outputMessage is never set to empty.
        try
        {
            Zalnotro.Sdk.SetUserId(GetUniqueUserId());
        }
        catch (ArgumentException ex)
        {
            return;
        }
        
        //Setup all Event Handler of the OfferwallAd Instance
        offerwallAd = Zalnotro.Sdk.GetOfferwallAdInstance();
        offerwallAd.OnOpened += OnOfferwallAdOpenedCallback;
        offerwallAd.OnClosed += OnOfferwallAdClosedCallback;
        offerwallAd.OnFailedToShow += OnOfferwallAdFailedToShowCallback;

        //Setup all Event Handler of the RewardedVideoAd Instance
        rewardedVideoAd = Zalnotro.Sdk.GetRewardedVideoAdInstance();
        rewardedVideoAd.OnLoaded += OnRewardedVideoAdLoadedCallback;
        rewardedVideoAd.OnFailedToLoad += OnRewardedVideoAdFailedToLoadCallback;
        rewardedVideoAd.OnOpened += OnRewardedVideoAdOpenedCallback;
        rewardedVideoAd.OnClosed += OnRewardedVideoAdClosedCallback;
        rewardedVideoAd.OnRewarded += OnRewardedCallback;
        rewardedVideoAd.OnFailedToShow += OnRewardedVideoAdFailedToShowCallback;
        
        // Starts the log empty so the first AddOutputMessage call stores its text without a
        // leading newline.
        outputMessage = string.Empty;
    }

    // Clean up callbacks
    void OnDisable()
    {
        //Remove all Event Handler of the OfferwallAd Instance
        offerwallAd.OnOpened -= OnOfferwallAdOpenedCallback;
        offerwallAd.OnClosed -= OnOfferwallAdClosedCallback;
        offerwallAd.OnFailedToShow -= OnOfferwallAdFailedToShowCallback;

        //Remove all Event Handler of the RewardedVideoAd Instance
        rewardedVideoAd.OnLoaded -= OnRewardedVideoAdLoadedCallback;
        rewardedVideoAd.OnFailedToLoad -= OnRewardedVideoAdFailedToLoadCallback;
        rewardedVideoAd.OnOpened -= OnRewardedVideoAdOpenedCallback;
        rewardedVideoAd.OnClosed -= OnRewardedVideoAdClosedCallback;
        rewardedVideoAd.OnRewarded -= OnRewardedCallback;
        rewardedVideoAd.OnFailedToShow -= OnRewardedVideoAdFailedToShowCallback;
    }

    //Set UserID of Ad request
    private string GetUniqueUserId()
    {
        // Returns the same fixed id on every call.
        return "testUserId";
    }

    //call OfferwallAd.Show method
    private void OfferwallAd_Show()
    {
        // Show returns false for a request the client refuses, and that case is logged as a
        // duplicated request.
        if ( offerwallAd.Show( OFFERWALL_AD_UNIT_ID ) )
        {
            AddOutputMessage( "ZalnotroExample - OfferwallAd.Show" );
        }
        else
        {
            AddOutputMessage( "ZalnotroExample - this Show request is duplicated" );
        }
    }

    //call RewardedVideoAd.LoadAll method
    private void RewardedVideoAd_LoadAll()
    {
        rewardedVideoAd.LoadAll();
        AddOutputMessage( "ZalnotroExample - RewardedVideoAd.LoadAll" );
    }

    //call RewardedVideoAd.Load method
    private void RewardedVideoAd_Load()
    {
        rewardedVideoAd.Load( REWARDED_VIDEO_AD_UNIT_ID );
        AddOutputMessage( "ZalnotroExample - RewardedVideoAd.Load" );
    }

    //call RewardedVideoAd.IsLoaded method
    private void RewardedVideoAd_IsLoaded()
    {
        bool isLoaded = rewardedVideoAd.IsLoaded( REWARDED_VIDEO_AD_UNIT_ID );
        AddOutputMessage( "ZalnotroExample - RewardedVideoAd.IsLoaded - returned isLoaded: " + isLoaded );
    }

    //call RewardedVideoAd.Show method
    private void RewardedVideoAd_Show()
    {
        // The IsLoaded check uses the unit id, but Show itself takes no id, so only this unit's
        // load state gates the call.
        if ( rewardedVideoAd.IsLoaded( REWARDED_VIDEO_AD_UNIT_ID ) )
        {
            if ( rewardedVideoAd.Show() )
            {
                AddOutputMessage( "ZalnotroExample - RewardedVideoAd.Show" );
            }
            else
            {
                AddOutputMessage( "ZalnotroExample - this Show request is duplicated" );
            }
        }
        else
        {
            AddOutputMessage( "ZalnotroExample - RewardedVideoAd is not loaded" );
        }
    }

    /// <summary>
    /// Logs before the request, because the result arrives later through the callback.
    /// </summary>
    private void getUnitStatus()
    {
        AddOutputMessage( "ZalnotroExample - GetUnitStatus call" );
        /**
         * call GetUnitStatus method
         * 
         * @param string [unitId] : unitId created in Zalnotro Publisher Site
         * @param action [callback] : callback function
         *      @param ZalnotroError error : if there is no error, it will be null
         *      @param UnitStatus result : if first parameter is 'null'
         */
        Zalnotro.Sdk.GetUnitStatus(REWARDED_VIDEO_AD_UNIT_ID, (error, result) => {
            if (error != null)
            {
                AddOutputMessage("error : " + error);
            }
            else
            {
                AddOutputMessage("result : " + result);
            }

        });
    }

    //change scene with different ad unit
    private void Change_Scene_1()
    {
        // LoadScene resolves the scene by name, so the scene must be in the build's scene list.
        SceneManager.LoadScene("ZalnotroExampleScene01");
    }

    //change scene with different ad unit
    private void Change_Scene_2()
    {
        SceneManager.LoadScene("ZalnotroExampleScene02");
    }

    //handling error when event_handler mechanism executes
    private void HandleError(ZalnotroError error)
    {
        // Receives the Error carried by ShowFailure or LoadFailure from the failure callbacks;
        // each case ends in break.
        switch (error.Code)
        {
            case ZalnotroError.ErrorCode.INTERNAL_ERROR:
                break;
            case ZalnotroError.ErrorCode.MEDIATION_ERROR:
                break;
            case ZalnotroError.ErrorCode.INITIALIZE_ERROR:
                break;
            case ZalnotroError.ErrorCode.SERVER_SETTING_ERROR:
                break;
            case ZalnotroError.ErrorCode.INVALID_REQUEST:
                break;
            case ZalnotroError.ErrorCode.NETWORK_ERROR:
                break;
            case ZalnotroError.ErrorCode.NO_FILL:
                break;
            case ZalnotroError.ErrorCode.TIME_LIMIT:
                break;
            case ZalnotroError.ErrorCode.UNKNOWN_ERROR:
                break;
            default:
                break;
        }
    }
    
    ///This is the Event Handler triggered when the OfferwallAd is opened
    private void OnOfferwallAdOpenedCallback(object sender, ShowResult args)
    {
        AddOutputMessage("ZalnotroExample.OnOfferwallAdOpenedCallback - sender: " + sender + ", args: " + args);
    }

    ///This is the Event Handler triggered when the OfferwallAd is closed
    private void OnOfferwallAdClosedCallback(object sender, ShowResult args)
    {
        AddOutputMessage("ZalnotroExample.OnOfferwallAdClosedCallback - sender: " + sender + ", args: " + args);
    }

    ///This is the Event Handler triggered when the OfferwallAd failed to show
    private void OnOfferwallAdFailedToShowCallback(object sender, ShowFailure args)
    {
        AddOutputMessage("ZalnotroExample.OnOfferwallAdFailedToShowCallback  - sender: " + sender + ", args: " + args);
        // The failure is logged first, and then its error is passed on to HandleError.
        HandleError(args.Error);
    }

    ///This is the Event Handler triggered when the RewardedVideoAd loaded
    private void OnRewardedVideoAdLoadedCallback(object sender, EventArgs args)
    {
        AddOutputMessage("ZalnotroExample.OnRewardedVideoAdLoadedCallback - sender: " + sender + ", args: " + args);
    }

    ///This is the Event Handler triggered when the RewardedVideoAd failed to load
    private void OnRewardedVideoAdFailedToLoadCallback(object sender, LoadFailure args)
    {
        AddOutputMessage("ZalnotroExample.OnRewardedVideoAdFailedToLoadCallback - sender: " + sender + ", args: " + args);
        HandleError(args.Error);
    }

    ///This is the Event Handler triggered when the RewardedVideoAd opened
    private void OnRewardedVideoAdOpenedCallback(object sender, ShowResult args)
    {
        AddOutputMessage("ZalnotroExample.OnRewardedVideoAdOpenedCallback - sender: " + sender + ", args: " + args);
    }

    ///This is the Event Handler triggered when the RewardedVideoAd closed
    private void OnRewardedVideoAdClosedCallback(object sender, ShowResult args)
    {
        AddOutputMessage("ZalnotroExample.OnRewardedVideoAdClosedCallback - sender: " + sender + ", args: " + args);
    }

    ///This is the Event Handler triggered when user completes to view the RewardedVideoAd
    private void OnRewardedCallback(object sender, RewardItem args)
    {
        AddOutputMessage("ZalnotroExample.OnRewardedCallback - sender: " + sender + ", args: " + args);
    }

    ///This is the Event Handler triggered when the RewardedVideoAd failed to show
    private void OnRewardedVideoAdFailedToShowCallback(object sender, ShowFailure args)
    {
        AddOutputMessage("ZalnotroExample.OnRewardedVideoAdFailedToShowCallback - sender: " + sender + ", args: " + args);
        HandleError(args.Error);
    }
    
    //GUI Functions
    void OnGUI()
    {
        // OnGUI can run several times per frame, so the list is cleared and refilled on each call
        // to keep exactly these eight entries without duplicates.
        ClearButtons();

        AddButton( "Video - LoadAll", RewardedVideoAd_LoadAll );
        AddButton( "Video - Load", RewardedVideoAd_Load );
        AddButton( "Video - IsLoaded", RewardedVideoAd_IsLoaded );
        AddButton( "Video - Show", RewardedVideoAd_Show );
        AddButton( "Offerwall - Show", OfferwallAd_Show );
        AddButton( "Change Scene #1", Change_Scene_1 );
        AddButton( "Change Scene #2", Change_Scene_2 );
        AddButton( "getUnitStatus", getUnitStatus );

        // Text is drawn before the buttons, so in the same pass the log box sits beneath any
        // overlapping button.
        DrawOutputText();
        DrawButtons();
    }

    private void ClearButtons()
    {
        // The list is created on the first OnGUI call and reused afterwards.
        if ( buttons == null )
        {
            buttons = new List<KeyValuePair<string, Action>>();
        }
        else
        {
            buttons.Clear();
        }
    }

    private void AddButton( string name, Action function )
    {
        KeyValuePair<string, Action> button = new KeyValuePair<string, Action>( name, function );
        buttons.Add( button );
    }

    /// <summary>
    /// Works in a 20 by 20 grid of screen units; rWidth and rHeight convert one unit to pixels, and
    /// every position and size is multiplied by them at draw time.
    /// </summary>
    private void DrawButtons()
    {
        const int maxWidthDivide = 20;
        const int maxHeightDivide = 20;

        int columnCount;
        int rowCount;

        // sets the FontSize
        GUIStyle style = new GUIStyle( GUI.skin.button );
        style.fontSize = fontSize;

        float maxWidth = maxWidthDivide;
        float maxHeight = maxHeightDivide;

        float rWidth = Screen.width / maxWidth;
        float rHeight = Screen.height / maxHeight;

        float left;
        float bottom;
        float buttonLSpace;
        float buttonBSpace;
        float buttonWidth;
        float buttonHeight;
        float padding;
        float margin;

        // In portrait, margin 10 pushes the buttons into the lower half of the screen, below the
        // log box at rows 1 to 9. In landscape, padding 10 pushes them into the right half, beside
        // the log box at columns 1 to 9.
        if ( Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown )
        {
            padding = 0f;
            margin = 10f;
            rowCount = 6;    //row
            buttonLSpace = 1;
            buttonBSpace = 0.5f;
            left = 0.5f;
            bottom = 0.5f;
        }
        else
        {
            padding = 10f;
            margin = 0f;
            rowCount = 4;    //row
            buttonLSpace = 0.5f;
            buttonBSpace = 0.5f;
            left = 1f;
            bottom = 0.5f;
        }

        int totalCount = buttons.Count;
        // Ceiling division: 8 buttons with 6 rows gives 8/6 + 1 = 2 columns, and with 4 rows gives
        // 2 + 0 = 2 columns.
        columnCount = totalCount / rowCount + (totalCount % rowCount > 0 ? 1 : 0);
        // Here bottom is the gap between columns. Portrait with 2 columns: (20 - 0 - 1 - 0.5) / 2
        // = 9.25 units wide. Landscape: (20 - 10 - 2 - 0.5) / 2 = 3.75.
        buttonWidth = ( maxWidth - padding - 2 * left - ( ( columnCount - 1 ) * bottom ) ) / columnCount;
        // Portrait: (20 - 10 - 2 - 2.5) / 6 ≈ 0.92 units tall. Landscape: (20 - 0 - 1 - 1.5) / 4 =
        // 4.375.
        buttonHeight = ( maxHeight - margin - 2 * buttonLSpace - ( ( rowCount - 1 ) * buttonBSpace ) ) / rowCount;

        // Counts the buttons drawn so far, so that the last, partly filled column stops at the
        // list's end.
        int overits = 0;

        // arranges the buttons according to parameters
        for ( int i = 0; i < columnCount; ++i )
        {
            for ( int j = 0; j < rowCount; ++j )
            {
                // This break leaves only the row loop; once the limit is reached, every later
                // column also breaks on its first step.
                if ( overits >= totalCount )
                {
                    break;
                }

                // Buttons fill column by column: the first rowCount entries go down column 0, the
                // next ones down column 1.
                int index = i * rowCount + j;

                float posx = left + (i * ( buttonWidth + bottom ));
                float posy = buttonLSpace + (j * ( buttonHeight + buttonBSpace ));

                // GUI.Button returns true on the pass in which the button is clicked, and the
                // stored action then runs inside OnGUI.
                if ( GUI.Button( new Rect( (( posx + padding ) * rWidth), ( ( posy + margin ) * rHeight ), buttonWidth * rWidth, buttonHeight * rHeight ), buttons[index].Key, style ) )
                {
                    buttons[index].Value();
                }

                overits++;
            }
        }
    }

    private void AddOutputMessage( string message )
    {
        // A null or empty log is replaced outright; otherwise the message goes on a new line.
        if ( outputMessage == null || outputMessage.Length == 0 )
        {
            outputMessage = message;
        }
        else
        {
            outputMessage = outputMessage + "\n" + message;
        }
    }

    private void DrawOutputText()
    {
        const int maxWidthDivide = 20;
        const int maxHeightDivide = 20;

        // sets the FontSize
        GUIStyle style = new GUIStyle( GUI.skin.textArea );
        style.fontSize = 20;

        float maxWidth = maxWidthDivide;
        float maxHeight = maxHeightDivide;

        float rWidth = Screen.width / maxWidth;
        float rHeight = Screen.height / maxHeight;

        float left;
        float bottom;
        float width;
        float height;
        float padding;
        float margin;

        // Portrait puts the box across the top half: 19 by 8 units at (0.5, 1). Landscape puts it
        // on the left half: 8 by 19 units at (1, 0.5).
        if ( Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown )
        {
            padding = 1;
            margin = 0.5f;
            left = margin;
            bottom = padding;
            width = maxWidth - 2*margin;
            height = maxHeight / 2 - 2*padding;
        }
        else
        {
            padding = 0.5f;
            margin = 1;
            left = margin;
            bottom = padding;
            width = maxWidth / 2 - 2f*margin;
            height = maxHeight - 2*padding;
        }

        // CalcHeight measures the wrapped text at the box's pixel width, so long lines count as
        // several rows.
        float convertHeight = style.CalcHeight( new GUIContent( outputMessage ), (width * rWidth) );

        // Each pass drops the oldest line, up to and including its newline, until the text fits.
        // For "a\nb", the index is 1 and "b" is kept.
        while ( convertHeight > (height * rHeight) )
        {
            int index = -1;
            try
            {
                index = outputMessage.IndexOf( "\n" );
            }
            catch ( Exception ex )
            {
            }

            // With no newline left, index becomes 0, and Substring(1) removes one character per
            // pass until the text fits.
            if ( index < 0 )
            {
                index = 0;
            }

            outputMessage = outputMessage.Substring( index + 1 );

            convertHeight = style.CalcHeight( new GUIContent( outputMessage ), (width * rWidth) );
        }

        // The label is drawn with the same style that measured the text, so the trimmed string
        // fits its rectangle.
        GUI.Label( new Rect( (left * rWidth), ( bottom * rHeight ), width * rWidth, height * rHeight ), outputMessage, style );
    }
}
