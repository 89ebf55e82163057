/*
 * Highlights payline wins on the reel grid and drives the win cycle. For a single line, ShowWin
 * animates each winning symbol and its frame, and plays a line-segment animator between each pair
 * of neighbouring reels. It then passes the cell indices to the payline controller and plays a
 * sound chosen by the first winning symbol's name. CycleWins steps through the base class's
 * per-line iterations a set number of times; when NumberOfCycles is -2 it first shows every
 * winning cell and the summed prize at once. Frames and line animators are both indexed as 3 *
 * reel + row, so those arrays hold three entries per reel.
 */
using System.Collections;
using UnityEngine;

using Genesis.Audio; // 추가
using Genesis.M4.BusinessLogic;
using Genesis.Presentation;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Wincycle;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Paylines;
using Genesis.Presentation.ReelAimationSet;
using System.Collections.Generic;

namespace Genesis.Presentation.Wincycle
{
	using EVDALIX.Games.I0;

	public class PBDWincycleController : TimedWinCycleController 
	{
		[SerializeField] SlotWinLine WinLine;
		[SerializeField] Animator[] AllLines;

		[SerializeField] PBDSlotMachine PBDSlot;

		[SerializeField] float[] LineposX;
		[SerializeField] float[] LineposY;
		private Vector3 LinehidePos = new Vector3( -1000.0f, -1000.0f, 0 );
		private List<int> allWins = new List<int>();

		Genesis.Presentation.ReelAimationSet.ReelAimation FrameAnims = null;
		
		/// <summary>
		/// Looked up by the "WinFrame" key on first access and cached; a null result is looked up
		/// again on the next access.
		/// </summary>
		Genesis.Presentation.ReelAimationSet.ReelAimation M_FrameAnims
		{
			get
			{				
				if( FrameAnims == null ) // 이곳에서 참조.
				{
					FrameAnims = m_AimatinSet.GetReelAimationByKey("WinFrame");
				}
				return FrameAnims;
			}
		}

		[SerializeField] string[] audioString;

		/// <summary>
		/// Reels are walked in line order, reversed for right-to-left wins: with five reels, step 0
		/// reads ReelPositions[4] and its neighbour ReelPositions[3]. Each position pair holds the
		/// row as Key and the reel as Value.
		/// </summary>
		public override void ShowWin( int nLine , int nNumSymbols , long nPrize , bool bPlayAudio, bool IsRightToLeft )
		{
			string strAudio = null;
			List<int> animReelNum = new List<int>();
			M_FrameAnims.HideAll();
			for( int i = 0; i < reels.Reels.Count; ++i )
			{
				// The change has been changed according to the direction of the line.
				KeyValuePair<int,int> pos;
				if (IsRightToLeft) 
				{
					pos = paylineCntrl.Paylines [nLine].ReelPositions [reels.Reels.Count - 1 - i];
				} 
				else 
				{
					pos = paylineCntrl.Paylines [nLine].ReelPositions [i];
				}
				// Only the first nNumSymbols reels in that order are highlighted, but the line
				// segments below are played across every reel.
				if( i < nNumSymbols )
				{
					Symbol sym = reels.Reels[pos.Value].Symbols[pos.Key];					
					sym.Play();

					// 이제는 프레임을 켜 줍니다.
					M_FrameAnims.Play( 3 * pos.Value + pos.Key );

					// Keeps the name of the first winning symbol, which later selects the sound.
					if( strAudio == null )
					{
						strAudio = sym.SymbolName;
					}


					// We must save all frame index for playing line animation
					int index = WinIndicator.GetIndex( pos.Key, pos.Value, reels.Rows,reels.Columns);

					animReelNum.Add(index);
				}

				// The segment type is the row change to the next reel, so row 0 to row 2 gives 2;
				// the last reel has no next reel and gets no segment.
				if( i < reels.Reels.Count - 1)
				{
					// The change has been changed according to the direction of the line.
					KeyValuePair<int, int> nextPos;
					if (IsRightToLeft) 
					{
						nextPos = paylineCntrl.Paylines [nLine].ReelPositions [reels.Reels.Count - 2 - i];
					} 
					else 
					{
						nextPos = paylineCntrl.Paylines[nLine].ReelPositions[i + 1];
					}

					playLine(pos.Value, pos.Key, nextPos.Key-pos.Key, IsRightToLeft);
				}
			}			

			paylineCntrl.ShowLine(nLine, animReelNum.ToArray());

			// 윈라인 플레이.
			// 등장 시 심볼 플레이 안돼서 ShowWin 심볼까지 실행함.
			if( null != WinLine )
			{
				WinLine.ShowWin( nPrize );

				AudioManager soundManager = AudioManager.Get ();
				if (null != soundManager) 
				{
					// Names map to audioString entries 1 to 7. Any other name, or no winning
					// symbol at all, plays nothing, and entry 0 is not used here.
					switch (strAudio) 
					{
					case "PIC1":
						soundManager.Play (audioString [1]);
						break;
					case "PIC2":
						soundManager.Play (audioString [2]);
							break;
						case "PIC3":
							soundManager.Play (audioString [3]);
							break;
						case "A":
							soundManager.Play (audioString [4]);
							break;
						case "K":
							soundManager.Play (audioString [5]);
							break;
						case "Q":
							soundManager.Play (audioString [6]);
							break;
						case "J":
							soundManager.Play (audioString [7]);
							break;
					}
				}
			}
		}

		public override void HideWin( int nLine )
		{
			// The base call runs first, then every line animator is sent back to Idle.
			base.HideWin( nLine );
			// trigger아웃
			stopAllLines();

			if( null != WinLine )
			{
				WinLine.HideWin();
			}
			
		}

		public override void ShowWin( IEnumerable<KeyValuePair< int , int >> ieSymbols , long nPrize , bool bPlayAudio )
		{
			base.ShowWin( ieSymbols, nPrize, bPlayAudio );

			if( null != WinLine )
			{
				WinLine.ShowWin( nPrize );
			}
		}

		public override void HideWin( IEnumerable<KeyValuePair< int , int >> ieSymbols )
		{
			base.HideWin( ieSymbols );
			
			if( null != WinLine )
			{
				WinLine.HideWin();
			}
		}

		public override void StopWinCycle()
		{
			AudioManager soundManager = AudioManager.Get ();
			if (null != soundManager) 
			{
				// Stops audioString entries 1 to 7, the same ones ShowWin can start, so the array
				// needs at least eight entries.
				for (int i = 1; i < 8; i++) 
				{
					if (soundManager.IsPlaying (audioString [i])) 
					{
						soundManager.StopSound (audioString [i]);
					}
				}
			}

			// 이제 라인 마무리도 시켜줍니다.
			base.StopWinCycle();
			// trigger 아웃
			stopAllLines();

			if( null != WinLine )
			{
				// Frames are hidden only when WinLine is assigned.
				M_FrameAnims.HideAll();
				WinLine.HideWin();
			}
		}
			
		void playLine( int reel , int pos, int lineType, bool IsRightToLeft)
		{
			// Layer 0 picks the direction state, and layer 1 plays a state named by the row
			// offset, negated for right-to-left. A step from row 1 to row 0 plays "-1" left to
			// right and "1" right to left.
			Animator anim = AllLines[ 3 * reel + pos ];

			string insert;
			if (IsRightToLeft) {
				insert = "RtoL";
			} else {
				insert = "LtoR";
			}

			anim.Play ( insert, 0, 0 );

			if (!IsRightToLeft) 
			{
				AllLines [3 * reel + pos].Play (lineType.ToString (), 1, 0);
			} 
			else 
			{
				int fCheck = lineType * -1;
				AllLines [3 * reel + pos].Play (fCheck.ToString (), 1, 0);
			}
		}

		void stopAllLines()
		{
			// trigger 아웃
			for( int i = 0 ; i < AllLines.Length ; ++i )
			{
				if( null != AllLines[i])
				{
					// Restarts layer 0 of each assigned animator in its Idle state.
					AllLines[i].Play( "Idle", 0, 0 );
				}
			}
		}

		// 전체 연출시 사용.
		private void ShowAllLines()
		{
			// 이벤트 전체를 위한 리스트 초기화
			allWins.Clear();

			int num = 0;

			// we collect all money in winning lines
			long money = 0;
			// Prizes of every line win are summed and shown once on WinLine.
			if( null != LineWins )
			foreach( PaylineData pd in LineWins )
			{
				// Even if it is divided into RtoL, LtoR, the amount is the same, so draw the bar.
				// In this case Draw a post for only 5 images.
				for( int j = 0 ; j < 5 ; ++j )
				{					
					// At most five cells per line are used, taken from the line's starting side,
					// so a right-to-left win of three reads reels 4, 3 and 2 of five.
					if( j < pd.OfKind )
					{					
						// Classify line information
						if (pd.IsRightToLeft == false)
						{
							// LineNumber is one-based, hence the - 1 when indexing Paylines.
							num = 3 * paylineCntrl.Paylines [pd.LineNumber - 1].ReelPositions [j].Value + paylineCntrl.Paylines [pd.LineNumber - 1].ReelPositions [j].Key;
						}
						else if (pd.IsRightToLeft == true)
						{
							num = 3 * paylineCntrl.Paylines [pd.LineNumber - 1].ReelPositions [reels.Reels.Count - 1 - j].Value + 
								paylineCntrl.Paylines [pd.LineNumber - 1].ReelPositions [reels.Reels.Count - 1 - j].Key;
						}
					
					
						// Cells shared by several lines play their frame only once. The list is
						// cleared again at the end, so it removes duplicates only within this
						// call.
						if( allWins.Contains(num) == false )
						{
							allWins.Add( num );						
							M_FrameAnims.Play( num );
						}
					}
				}
				// Summing up money
				money += pd.Prize;
			}

			// 윈라인 연출
			if( null != WinLine )
				WinLine.ShowWin( money );

			allWins.Clear();
		}


		// Beheviour
		protected override IEnumerator CycleWins()
		{			
			// With neither line nor scatter wins, CycleComplete is raised straight away and
			// nothing is shown.
			bool IsLinewin = LineWins != null && LineWins.Length > 0;			
			bool IsScatterWin = ScatterWins != null && ScatterWins.Length > 0;
			
			if( IsLinewin == false && IsScatterWin == false)
			{
				OnCycleComplete();
				yield break;
			}
			
			// A positive count runs that many iterations and zero runs none. Any negative value
			// other than -2 loops until the cycle is stopped from outside, since only positive
			// counts are decremented.
			int iteretor = NumberOfCycles;	//반복 횟수
			bool startOfSequence = true;

			// 한번에 모두 보여주는 라인 해결하기
			if (iteretor == -2) 
			{
				// In -2 mode all wins are shown for 0.8 s, then CycleComplete is raised, after one
				// extra per-line iteration when a bonus is pending. Ten normal iterations follow.
				ShowAllLines ();
				yield return new WaitForSeconds (0.8f);
				if (null != WinLine) 
				{
					WinLine.HideWin ();
				}

				M_FrameAnims.HideAll();

				// 보너스 체크
				if (PBDSlot.CheckBonusStatus () == false) 
				{					
					OnCycleComplete ();

					// This is a trick To prevent the coroutine from completing the process.
					yield return true;

					iteretor = 10;

				}
				else
				{
					yield return StartCoroutine (DoWinCycleIteration (startOfSequence));

					OnCycleComplete ();
					yield return true;

					iteretor = 10;
				}
			}

			// Yielding true waits one frame between iterations. startOfSequence is still true for
			// the first pass here, even after the -2 block.
			while (iteretor != 0) 
			{
				yield return StartCoroutine (DoWinCycleIteration (startOfSequence));
				yield return true;

				if (iteretor > 0) 
				{
					iteretor--;
				}

				startOfSequence = false;
			}

			// stop the win cycle
			StopWinCycle ();

			// Reached only when the count runs out; the cycle is torn down through StopWinCycle
			// before WinCycleFinished is raised.
			if (WinCycleFinished != null) {
				WinCycleFinished (this, System.EventArgs.Empty);
			}
		}

		private void OnCycleComplete()
		{
			if( null != CycleComplete ) CycleComplete( this, System.EventArgs.Empty );
		}
	}
}
