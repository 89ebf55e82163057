/*
 * Presents line wins on a five-reel, three-row slot grid by animating winning symbols, per-cell
 * win frames, per-cell line segments and a win amount label, with the sound chosen by the line's
 * first symbol. Cells are addressed as 3 * reel + row throughout, reading each payline position's
 * Value as the reel and its Key as the row. CycleWins drives the presentation in one of two ways.
 * It either shows a combined view of every line win at once, or repeats DoWinCycleIteration passes
 * counted by NumberOfCycles and ends with StopWinCycle, which silences the win sounds and clears
 * the frames and label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Paylines;
using Genesis.Presentation.ReelAimationSet;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Symbols.Flexible;
using UnityEngine;
using Genesis.Audio;

namespace Genesis.Presentation.Wincycle
{
    public class SPWWincycleController : TimedWinCycleController
    {
        [SerializeField]
        private EVDALIX.Games.I0.SlotWinLine WinLine;
        [SerializeField]
        private Animator[] AllLines;

        private string winLineSymbolKey;

        /// <summary>
        /// The WinFrame animation set, looked up through M_FrameAnims on first use and reused
        /// afterwards.
        /// </summary>
        private ReelAimation FrameAnims;

        /// <summary>
        /// Scratch copies of payline coordinates, overwritten on every ShowWin call: Value fields
        /// hold the reel, Key fields the row, and kvpL2Key the row on the next reel.
        /// </summary>
        private int kvpValue;
        private int kvpKey;
        private int kvpLValue;
        private int kvpLKey;
        private int kvpL2Key;

        private List<int> idexes = new List<int>();
        private List<int> allWins = new List<int>();

        private ReelAimation M_FrameAnims
        {
            get
            {
                if (null == FrameAnims)
                {
                    FrameAnims = m_AimatinSet.GetReelAimationByKey("WinFrame");
                }
                return FrameAnims;
            }
        }

        #region Show

        /// <summary>
        /// Hides all frames first so only this line's cells light up. It animates the first
        /// nNumSymbols positions but draws all four segments of the payline; e.g. a three-of-a-kind
        /// plays symbols and frames on reels 0 to 2 and segments from reel 0 through reel 3. The
        /// symbol at position 0 is read as a FlexibleSymbol, and its SymbolKey picks the audio.
        /// </summary>
        public override void ShowWin(int nLine, int nNumSymbols, long nPrize, bool bPlayAudio, bool IsRightToLeft)
        {
            M_FrameAnims.HideAll();
            idexes.Clear();
            for (int i = 0; i < 5; i++)
            {
                if (i < nNumSymbols)
                {
                    kvpValue = paylineCntrl.Paylines[nLine].ReelPositions[i].Value;
                    kvpKey = paylineCntrl.Paylines[nLine].ReelPositions[i].Key;
                    Symbol smb = reels.Reels[kvpValue].Symbols[kvpKey];

                    if (i == 0)
                    {
                        FlexibleSymbol fsb = smb as FlexibleSymbol;
                        winLineSymbolKey = fsb.SymbolKey;
                    }

                    smb.Play(false);
                    // Frame index 3 * reel + row; e.g. reel 2, row 1 is frame 7.
                    M_FrameAnims.Play(3 * kvpValue + kvpKey, false);

                    int index = WinIndicator.GetIndex(kvpKey, kvpValue, reels.Rows, reels.Columns);
                    idexes.Add(index);
                }
                // Each segment joins position i to position i+1, so five reels give four segments,
                // each indexed from the cell on the left reel.
                if (i < 4)
                {
                    kvpLValue = paylineCntrl.Paylines[nLine].ReelPositions[i].Value;
                    kvpLKey = paylineCntrl.Paylines[nLine].ReelPositions[i].Key;
                    kvpL2Key = paylineCntrl.Paylines[nLine].ReelPositions[i + 1].Key;
                    PlayLine(kvpLValue, kvpLKey, kvpL2Key);
                }
            }
            if (null != WinLine)
            {
                WinLine.ShowWin(nPrize);
                if (bPlayAudio)
                {
                    // Audio plays only when WinLine is assigned as well as bPlayAudio being true.
                    playWinlineAudio(winLineSymbolKey);
                }
            }
            idexes.Clear();

        }

        /// <summary>
        /// Stops the chosen sound if it is still playing and starts it again, so consecutive wins
        /// restart it from the beginning. PIC1, PIC2 and PIC3 each have their own sound, and every
        /// other key, including null, uses Win.Payline.1.
        /// </summary>
        private void playWinlineAudio(string symbolName)
        {
            AudioManager audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                switch (symbolName)
                {
                    case "PIC1":
                        {
                            if (audioManager.IsPlaying("Win.PIC1"))
                            {
                                audioManager.StopSound("Win.PIC1");
                            }
                            audioManager.Play("Win.PIC1");
                        }
                        break;
                    case "PIC2":
                        {
                            if (audioManager.IsPlaying("Win.PIC2"))
                            {
                                audioManager.StopSound("Win.PIC2");
                            }
                            audioManager.Play("Win.PIC2");
                        }
                        break;
                    case "PIC3":
                        {
                            if (audioManager.IsPlaying("Win.PIC3"))
                            {
                                audioManager.StopSound("Win.PIC3");
                            }
                            audioManager.Play("Win.PIC3");
                        }
                        break;
                    default:
                        {
                            if (audioManager.IsPlaying("Win.Payline.1"))
                            {
                                audioManager.StopSound("Win.Payline.1");
                            }
                            audioManager.Play("Win.Payline.1");
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Stops each of the four sounds playWinlineAudio can start.
        /// </summary>
        private void stopWinLineAudio()
        {
            AudioManager audioManager = AudioManager.Get();
            if (null != audioManager)
            {
                if (audioManager.IsPlaying("Win.Payline.1"))
                {
                    audioManager.StopSound("Win.Payline.1");
                }

                if (audioManager.IsPlaying("Win.PIC3"))
                {
                    audioManager.StopSound("Win.PIC3");
                }

                if (audioManager.IsPlaying("Win.PIC2"))
                {
                    audioManager.StopSound("Win.PIC2");
                }

                if (audioManager.IsPlaying("Win.PIC1"))
                {
                    audioManager.StopSound("Win.PIC1");
                }
            }
        }

        public override void HideWin(int nLine)
        {
            base.HideWin(nLine);
            if (null != WinLine)
            {
                WinLine.HideWin();
            }
        }

        public override void ShowWin(IEnumerable<KeyValuePair<int, int>> ieSymbols, long nPrize, bool bPlayAudio)
        {
            base.ShowWin(ieSymbols, nPrize, bPlayAudio);

            if (null != WinLine)
            {
                WinLine.ShowWin(nPrize);
            }
        }

        public override void HideWin(IEnumerable<KeyValuePair<int, int>> ieSymbols)
        {
            base.HideWin(ieSymbols);

            if (null != WinLine)
            {
                WinLine.HideWin();
            }
        }

        public override void StopWinCycle()
        {
            // Cancels every coroutine running on this component before the base cleanup.
            StopAllCoroutines();
            base.StopWinCycle();
            stopWinLineAudio();
            // Frames are cleared here only when a WinLine is assigned.
            if (null != WinLine)
            {
                M_FrameAnims.HideAll();
                WinLine.HideWin();
            }
        }

        /// <summary>
        /// Picks the segment shape on layer 1 from the row change between adjacent reels: +2 and +1
        /// play D2 and D1, 0 plays E, and -1 and -2 play U1 and U2. It then restarts SPW_LineWin on
        /// layer 0; e.g. reel 1 going from row 0 to row 2 plays D2 on AllLines[3]. A difference
        /// outside -2 to 2 picks no shape but still plays layer 0.
        /// </summary>
        private void PlayLine(int reel, int pos, int targetPos)
        {
            switch (targetPos - pos)
            {
                case 2:
                    {
                        AllLines[reel * 3 + pos].Play("D2", 1, 0f);
                    }
                    break;
                case 1:
                    {
                        AllLines[reel * 3 + pos].Play("D1", 1, 0f);
                    }
                    break;
                case 0:
                    {
                        AllLines[reel * 3 + pos].Play("E", 1, 0f);
                    }
                    break;
                case -1:
                    {
                        AllLines[reel * 3 + pos].Play("U1", 1, 0f);
                    }
                    break;
                case -2:
                    {
                        AllLines[reel * 3 + pos].Play("U2", 1, 0f);
                    }
                    break;
            }
            AllLines[reel * 3 + pos].Play("SPW_LineWin", 0, 0f);
        }

        /// <summary>
        /// Returns the twelve segment animators, one per cell of reels 0 to 3, to Idle on layer 0.
        /// </summary>
        private void closeLinesAnim()
        {
            for (int i = 0; i < 12; i++)
            {
                AllLines[i].Play("Idle", 0, 0f);
            }
        }
        #endregion

        /// <summary>
        /// Lights the frame of every cell in any line win once, with allWins skipping cells shared
        /// by several lines, and shows the sum of all line prizes; e.g. two lines sharing reel 0
        /// row 1 play frame 1 only once. LineNumber is 1-based, hence the minus one.
        /// </summary>
        private void ShowAllLines()
        {
            allWins.Clear();
            int line = 0;
            long money = 0;
            if (null != LineWins)
            foreach (PaylineData data in LineWins)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (i < data.OfKind)
                    {
                        line = 3 * paylineCntrl.Paylines[data.LineNumber - 1].ReelPositions[i].Value + paylineCntrl.Paylines[data.LineNumber - 1].ReelPositions[i].Key;
                        if (!allWins.Contains(line))
                        {
                            allWins.Add(line);
                            M_FrameAnims.Play(line, false);
                        }
                    }
                }
                money += data.Prize;
            }
            if (null != WinLine)
                this.WinLine.ShowWin(money);
            allWins.Clear();
        }

        #region WinCycle

        protected override IEnumerator CycleWins()
        {
            // With neither line nor scatter wins the cycle completes at once.
            bool hasLines = (null != LineWins && LineWins.Length > 0);
            bool hasScatter = (null != ScatterWins && ScatterWins.Length > 0);

            if (!hasLines && !hasScatter)
            {
                if (null != CycleComplete)
                {
                    CycleComplete(this, EventArgs.Empty);
                }
                yield break;
            }

            int nNumOfCyle = NumberOfCycles;
            bool Flag = true;
            // -2 selects the combined view: every line win is shown at once for 0.8 seconds, then
            // the label and frames are cleared and CycleComplete is raised.
            if (nNumOfCyle == -2)
            {
                ShowAllLines();
                yield return new WaitForSeconds(0.8f);
            }

            else
            {

                while (true)
                {
                    // Flag is true only for the first iteration.
                    yield return StartCoroutine(DoWinCycleIteration(Flag));

                    // Only positive counts are decremented. NumberOfCycles 2 runs two iterations,
                    // 0 runs one because it already equals zero after the first, and any other
                    // negative value loops until the coroutine is stopped from outside.
                    if (nNumOfCyle > 0)
                    {
                        --nNumOfCyle;
                    }
                    Flag = false;
                    if (0 == nNumOfCyle)
                    {
                        StopWinCycle();

                        if (null != WinCycleFinished)
                        {
                            WinCycleFinished(this, EventArgs.Empty);
                        }

                        // This exit raises WinCycleFinished instead of CycleComplete; the code
                        // below is reached only from the -2 branch, since the loop has no other
                        // exit.
                        yield break;
                    }
                }
            }

            if (null != WinLine)
            {
                WinLine.HideWin();
            }
            M_FrameAnims.HideAll();
            if (null != CycleComplete)
            {
                CycleComplete(this, EventArgs.Empty);
            }
            yield return true;
        }

        #endregion
    }
}
