/*
 * Names the sound effects and music tracks for one slot game. Values count up from zero, so Max,
 * placed last, equals 25, the number of sounds named before it.
 */
namespace EVDALIX.Games.H0
{   
    public enum SoundName
    {
        BONUS_MADE,
        BONUS_SYMBOL,
        BONUSCYMBAL_STOP,
        BUTTON_CLICK,
        FEVER_WHEEL,
        FREESPIN_BGM,
        FREESPIN_GETTING,
        FREESPIN_INTRO,
        FREESPIN_MADE,
        GETTING_CHOPS_00,
        GETTING_CHOPS_01,
        LEVER_DOWN,
        LEVER_ENABLEL,
        LEVER_UP,
        LINE_MADE,
        REEL_STOP,
        REELPLAY_BGM,
        RESULT_BIGWIN,
        RESULT_MEGAWIN,
        RESULT_SUPERWIN,
        SLOT_INTRO,
        SPIN,
        TOTALWIN_POPUP,
        FREESPIN_FEVER_WHEEL,
        MULTIPLE_STOP,
        Max,
    }
}
