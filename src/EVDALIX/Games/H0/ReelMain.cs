using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EVDALIX.ELTATEC.Game;
using EVDALIX.Tools;

// 영웅 X
namespace EVDALIX.Games.H0
{
	// 릴 (SlotMachine에 작성해줌)
	public class ReelMain : MonoBehaviour
	{
		// ReelChild 가 담긴 배열
		[SerializeField]
		private ReelChild[]reelChild;
		// 스캐터 심볼이 붙는 루트
		[SerializeField]
		private GameObject extraSymbolRoot;

		// 스캐터 라인
		private int[] scatterLine;
		// 보너스 위치
		private Transform bonusTransform;
		// 스캐터 심볼 리스트
		private List<Symbol> scatterSymbolList = new List<Symbol>();

		/// <summary>
		/// 슬롯머신 가져옴
		/// </summary>
		private SlotMachine SlotMachine { get { return UI.UIBaseLayout<GameMain>.Instance as SlotMachine; } }
		/// <summary>
		/// 슬롯머신 심볼 데이터 가져옴
		/// </summary>
		private SlotDataPool SlotDataPool { get { return SingletonMonoBehaviour<SlotDataPool>.Instance; } }
		/// <summary>
		/// 슬롯머신 정보
		/// </summary>
		private SlotInfo SlotInfo { get { return SingletonMonoBehaviour<SlotInfo>.Instance; } }
		/// <summary>
		/// 주 릴 가져옴
		/// </summary>
		public ReelChild[]ReelChild { get { return (reelChild); } }
		/// <summary>
		/// 슬롯 사운드 가져옴
		/// </summary>
		private SlotSound SlotSound { get { return SingletonMonoBehaviour<SlotSound>.Instance; } }

		// @Unity - Script Lifecycle :: Awake
		private void Awake()
		{
			// 릴 차일드의 수 만큼 스캐터 라인 배열 갯수 세팅
			scatterLine = new int[reelChild.Length];

			// 릴 차일드수 만큼 반복
			for (int i = 0; i < reelChild.Length; i++)
			{
				// 스캐터 라인 -1 셋(최초)
				scatterLine[i] = -1;
			}
		}

		/// <summary>
		/// 초기화해줌
		/// </summary>
		public void Reset()
		{
			// 릴 배열의 길이만큼 반복
			for (int i = 0; i < reelChild.Length; i++)
			{
				// 해당 배열의 리셋 메소드를 실행
				reelChild[i].Reset();
			}
		}

		/// <summary>
		/// 릴 스핀 상태 확인
		/// </summary>
		/// <returns></returns>
		public bool IsPlay()
		{
			// 릴 차일드의 수 만큼 반복
			for (int i = 0; i < reelChild.Length; i++)
			{
				// 릴 차일드 중 하나라도 스핀 상태면 스핀중이라고 판단
				if (reelChild[i].IsPlay())
				{
					return (true);
				}
			}
			// 스핀 아님
			return (false);
		}

		/// <summary>
		/// 스핀 시작
		/// </summary>
		public void StartSpin()
		{
			// Prefabs -> GameMain -> SlotMachine -> ReelGroup -> Reel(Main) -> Reel_0(차일드)
			if (reelChild[0].gameObject.activeInHierarchy)
			{
				// 스핀 시작
				reelChild[0].StartSpin();
			}
			else // Prefabs -> GameMain -> SlotMachine -> ReelGroup -> Reel_1(차일드)
			{
				// 스핀 시작
				reelChild[1].StartSpin();
			}

			// 일정 시간이 지나면 스탑 메소드를 실행 일정 전까지는 회전하게끔 하는 효과
			Invoke("StopSpin", SlotMachine.StopTime);
			// StopTime is the minimum spin duration; a fast stop cancels this scheduled call.
			CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
		}

		/// <summary>
		/// 스핀 종료
		/// </summary>
		public void StopSpin()
		{
			// 프리 스핀(스핀 or 결과) 중이면
			if (SlotMachine.FreeSpinState == FreeSpinState.Spin || SlotMachine.FreeSpinState == FreeSpinState.Result)
			{
				// 세번째 릴을 멈춰줌
				reelChild[2].StopSpin();
			}
			else
			{
				for (int i = 0; i < reelChild.Length; i++)
				{
					// 스핀중인 첫 릴을 찾으면
					if (reelChild[i].IsSpin)
					{
						// 스핀을 멈춰줌
						reelChild[i].StopSpin();
						// Only the first spinning reel is stopped; the rest stop in turn through
						// each reel's linked next-stop event.
						break;
					}
				}
			}
			// 스탑 메소드 예약 취소
			CancelInvoke("StopSpin");
			CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
		}

		/// <summary>
		/// 빠른 스핀 스탑
		/// </summary>
		public void FastStopSpin()
		{
			// StopOne ensures that at most one reel receives StopSpin here; the free-spin reel 2
			// check consumes that single stop.
			bool StopOne = true;

			// 프리 스핀(스핀 or 결과) 중이면
			if (SlotMachine.FreeSpinState == FreeSpinState.Spin || SlotMachine.FreeSpinState == FreeSpinState.Result)
			{
				// 세번째 릴이 스핀중이면
				if (reelChild[2].IsSpin)
				{
					StopOne = false;
					
					// 스핀을 멈춰줌
					reelChild[2].StopSpin();
				}
			}

			// 릴차일드의 길이만큼 반복
			for (int i = 0; i < reelChild.Length; i++)
			{
				// 릴의 속도를 5로 셋
				reelChild[i].SetReelSpeed(5.0f);

				// StopOne가 true라면
				if (StopOne)
				{
					// 스핀중인 첫 릴을 멈춰줌
					if (reelChild[i].IsSpin)
					{
						// After this stop, the remaining reels finish through the chained stop
						// events, now at speed 5.
						reelChild[i].StopSpin();
						StopOne = false;
					}
				}
			}
			// 스탑 메소드 예약 취소
			CancelInvoke("StopSpin");
			CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
		}

		/// <summary>
		/// 일반적인 스핀 릴
		/// </summary>
		public void SetNormalSpinReel()
		{
			// 1번 릴부터 나머지 릴의 타입을 일반으로 셋해줌
			for (int i = 1; i < reelChild.Length; i++)
			{
				// Index 0 is skipped, so reel 0 keeps its serialized type.
				reelChild[i].ReelType = ReelType.Normal;
			}
		}

		/// <summary>
		/// 자유로운 릴
		/// </summary>
		public void SetFreeSpinReel()
		{
			// 1번 릴부터 나머지 릴의 타입을 프리로 셋해줌
			for (int i = 1; i < reelChild.Length; i++)
			{
				reelChild[i].ReelType = ReelType.FreeSpin;
			}
		}

		/// <summary>
		/// 스캐터 피버 셋
		/// </summary>
		/// <param name="reelIndex"></param>
		public void SetScatterFever(int reelIndex)
		{
			// Scatter id 7 is looked up in data-pool type 1, matching the Normal type.
			int scatterPin = 7; // 스캐터 심볼
			bool first = false;

			// Only reels before reelIndex are scanned, meaning the reels that have already
			// stopped.
			for (int i = 0; i < reelIndex; i++)
			{
				// A value of -1 marks a reel whose scatter has not been handled yet, so every
				// earlier reel is scanned at most once per spin.
				if (scatterLine[i] == -1) // -1과 일치
				{
					for (int r = 0; r < SlotMachine.RowCount; r++)
					{
						// 결과 심볼
						int pin = SlotInfo.ResultSymbols[r, i];

						if (pin != scatterPin)
						{
							continue;
						}

						// The row is recorded before the symbol is fetched, so ResetScatterFever
						// re-enables this cell even if no pooled symbol was available.
						scatterLine[i] = r;
						first = true;

						Symbol symbol = SlotDataPool.GetSymbol(1, scatterPin);

						if (symbol)
						{
							Transform root = SlotDataPool.GetSymbolRoot(r, i);

							if (root == null)
							{
								// Skipping here leaves the pooled symbol fetched but neither
								// placed nor tracked in scatterSymbolList.
								continue;
							}

							// The overlay copy is moved under extraSymbolRoot so it draws above
							// the spinning reels; the reel cell beneath is hidden.
							symbol.gameObject.transform.SetParent(extraSymbolRoot.transform);
							symbol.gameObject.transform.position = root.position;
							symbol.gameObject.transform.localScale = Vector3.one;
							CommonTools.SetActive(symbol, true);

							scatterSymbolList.Add(symbol);

							symbol.SetAnimation(Symbol.AnimationType.Fever);
							SlotMachine.ActiveSymbol(false, r, i);
						}
					}
				}
			}

			// 스캐터 심볼이 새로 나오면 사운드 재생
			if (first)
			{
				SlotSound.PlaySound(SoundName.BONUS_SYMBOL);
			}
			
			// 스캐터 피버
			if (scatterSymbolList.Count == 3)
			{
				// When the third scatter lands, the fever animation is restarted on all three so
				// they play in sync.
				for (int i = 0; i < scatterSymbolList.Count; i++)
				{
					scatterSymbolList[i].SetAnimation(Symbol.AnimationType.Fever);
				}
			}

			CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
		}

		/// <summary>
		/// 스캐터 피버 초기화
		/// </summary>
		public void ResetScatterFever()
		{
			// This iterates over ReelCount, so scatterLine must be sized to at least ReelCount.
			for (int i = 0; i < SlotMachine.ReelCount; i++) // 릴 수만큼 반복
			{
				int scatterRow = scatterLine[i];

				if (scatterRow >= 0) 
				{
					SlotMachine.ActiveSymbol(true, scatterRow, i);
				}

				scatterLine[i] = -1; // -1 세팅
			}

			// The overlay symbols are returned to the pool before the list is cleared; clearing
			// without this would leak them.
			foreach (Symbol symbol in scatterSymbolList)
			{
				// 데이터 초기화
				SlotDataPool.SetFreeSymbol(symbol);
			}

			// 0으로 만들어줌
			scatterSymbolList.Clear();
			CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
		}

		/// <summary>
		/// 릴차일드 셋팅
		/// </summary>
		public void SetResultSymbols()
		{
			// Results are written straight into the middle band of each reel, bypassing each
			// reel's showSymbolList.
			for (int r = 0; r < SlotMachine.ReelCount; r++)
			{
				for (int s = 0; s < SlotMachine.RowCount; s++)
				{
					// 결과 심볼 번호
					int symbolNumber = SlotInfo.ResultSymbols[s, r];

					// 심볼 데이터 가져옴
					SymbolData data = SlotDataPool.GetSymbolData(1, symbolNumber);

					if (data == null)
					{
						continue;
					}

					// 가운데 행의 이미지 인덱스
					int pin = s + SlotMachine.RowCount;

					// Using the index RowCount + s assumes every reel has at least 2*RowCount
					// images.
					Image image = reelChild[r].Symbols[pin];

					// 결과 심볼 스프라이트 셋
					image.sprite = data.sprite;

					// 심볼 이미지 크기를 스프라이트 크기로 맞춤
					image.rectTransform.sizeDelta = new Vector2(
						data.sprite.rect.width,
						data.sprite.rect.height);
				}
			}
		}
	}
}
