/*
 * Names the sound effects and music tracks for one slot game. Values count up from zero, so Max,
 * placed last, equals 26, the number of sounds named before it.
 */
namespace EVDALIX.Games.F0
{   
    public enum SoundName
    {
        INTRO,
        FREESPIN_INTRO,
        REELPLAY_BGM,
        FREESPIN_BGM,
        SPIN_STOP,
        SPIN,
        SCATTER_MADE,
        FEVER_REELSTOP,
        FEVER_WHEEL,
        RESPIN,
        RANDOM_BONUS_E1,
        RANDOM_BONUS_E2,
        RANDOM_BONUS_E3,
        RANDOM_BONUS_MADE,
        RANDOM_BONUS_PANG,
        RANDOM_WHEEL,
        RANDOM_GIRL,
        BEAR_MOTION,
        RESULT_BIGWIN,
        RESULT_MEGAWIN,
        RESULT_SUPERWIN,
        LINE_MADE,
        GETTING_CHIPS,
        BUTTON_SPIN,
        BUTTON_CLICK,
        FREESPIN_INTRO_BEAR,

        Max,
    }
}
