using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using EVDALIX.ELTATEC.Game;
using EVDALIX.Tools;

// 영웅 X
namespace EVDALIX.Games.H0
{
	// 릴 오브젝트 (SlotReel에 붙는 오브젝트 중 하나)
	public class ReelChild : LinkedEventBase
	{
		// 해당 릴의 스핀 이벤트
		[SerializeField]
		public UnityEvent linkedSpinEvent;
		// 일반 스핀에서 중최 릴의 정시 중단 이벤트
		[SerializeField]
		public UnityEvent linkedNextSpinStopEvent;
		// 프리 스핀에서 중최 릴의 정시 중단 이벤트
		[SerializeField]
		public UnityEvent linkedNextFreeSpinStopEvent;
		// 릴 타입
		[SerializeField]
		private ReelType reelType;
		// 프리 스핀시 멀티플 표시
		[SerializeField]
		private bool freeSpinMultiple;
		// 몇번째 릴인지
		[SerializeField]
		private int reelIndex;
		// 이미지리스트
		[SerializeField]
		private Image[] symbols;
		// 심볼 블러
		[SerializeField]
		private Material symbolBlur;
		// 스캐터 피버 릴 이펙트
		[SerializeField]
		private GameObject scatterFeverFx;
		// 정시 중단 딜레이 시간 (일반 스핀)
		[SerializeField]
		private float stopDelay_Normal;
		// 정시 중단 딜레이 시간 (프리 스핀)
		[SerializeField]
		private float stopDelay_FreeSpin;
		// 스핀 애니메이션
		private Animator reelAnimator;
		// 애니메이션 상태
		private int animationState;
		// 사용될 심볼 리스트
		private int[] showSymbolList;

		// 블러 세기
		private float currentBlur;
		// 블러 세기
		private float newBlur;
		// blur 시작시간
		private float startBlurTime;
		// 스핀 타입
		private int onSpin;
		// 스캐터 피버
		private bool scatterFever;
		// 이전 심볼 타입
		private ReelType oldReelType;
		// 릴 로컬 좌표
		private Vector3 localPosition;
		// 정시 중단 코루틴
		private Coroutine stopCoroutine;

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
		/// 슬롯머신 사운드
		/// </summary>
		private SlotSound SlotSound { get { return SingletonMonoBehaviour<SlotSound>.Instance; } }

		/// <summary>
		/// 리스트 반환함
		/// </summary>
		public Image[] Symbols { get { return (symbols); } }

		/// <summary>
		/// 심볼 타입 확인하고 셋팅함
		/// </summary>
		public ReelType ReelType
		{
			// Reading never touches oldReelType; only the setter records the outgoing type, so the
			// next symbol refresh can still draw the bottom band with the previous type's sprites.
			get { return (reelType); }
			set
			{
				// The outgoing type must be saved before the overwrite, or SetSymbols cannot tell
				// that the type changed and would draw the bottom band with the new type's
				// sprites.
				oldReelType = reelType;
				reelType = value;
			}
		}

		/// <summary>
		/// 스핀중인지
		/// </summary>
		public bool IsSpin
		{
			// state = 1 is spin
			get { if (animationState == 1) { return (true); } return (false); }
		}

		// @Unity - Script Lifecycle :: Awake
		private void Awake()
		{
			// 릴 오브젝트의 애니메이터 컴포넌트 가져옴
			reelAnimator = gameObject.GetComponent<Animator>();

			// 심볼 갯수만큼 반복
			for (int i = 0; i < symbols.Length; i++)
			{
				// 이미지 블러 재질 셋
				symbols[i].material = symbolBlur;
			}

			// 로컬좌표 셋팅
			localPosition = gameObject.transform.localPosition;

			// 심볼 갯수만큼 자리잡기
			showSymbolList = new int[symbols.Length];
		}

		/// <summary>
		/// Intro symbols are placed in Start rather than Awake because they read the SlotInfo and
		/// SlotMachine singletons, and showSymbolList is only allocated in Awake.
		/// </summary>
		private void Start()
		{
			// 타입 심볼 잡아줌
			SetIntroSpin(reelType);
		}

		/// <summary>
		/// 심볼 타입 잡아줌
		/// </summary>
		/// <param name="type"></param>
		private void SetIntroSpin(ReelType type)
		{
			// Going through the property records the serialized type as oldReelType too, so the
			// first refresh sees no type change.
			ReelType = type;

			// symbolIndex counts only middle-band slots. With a RowCount of 3 it runs 0..2 and
			// picks one intro line per row.
			int symbolIndex = 0;

			// symbols is laid out as three bands of RowCount images: top band [0, RowCount),
			// middle band [RowCount, 2*RowCount) and bottom band [2*RowCount, 3*RowCount).
			LineRule[] symbolList = SlotInfo.GetIntroNormalSymbols();

			// Outside the middle band, even slots stay blank (symbol 0) and odd slots get a random
			// symbol, so symbols on the moving strip are spaced out.
			for (int i = 0; i < symbols.Length; i++)
			{
				// 가운데 행이면 인트로 심볼 셋
				if (i >= SlotMachine.RowCount && i < SlotMachine.RowCount * 2)
				{
					// 노멀 타입일 경우
					if (type == ReelType.Normal || (int)type == 0)
					{
						// symbolList must hold at least RowCount entries, and each index array
						// must reach reelIndex, or this throws.
						showSymbolList[i] = symbolList[symbolIndex].index[reelIndex];
					}
					else if (type == ReelType.FreeSpin)
					{
						// For any type other than Normal, 0 or FreeSpin, the middle slot keeps its
						// old value.
						showSymbolList[i] = SlotInfo.IntroFreeSymbols[symbolIndex].index[reelIndex];
					}
					symbolIndex++;
				}
				// 짝수면은
				else if (i % 2 == 0)
				{
					// 빈 심볼
					showSymbolList[i] = 0;
				}
				else // 홀수면은
				{
					// 랜덤 심볼 셋
					showSymbolList[i] = SlotInfo.GetSymbolRandom(reelType, freeSpinMultiple);
				}

				// 주어진 타입과 인덱스를 기반으로 심볼데이터 가져옴
				SymbolData data = SlotDataPool.GetSymbolData((int)reelType, showSymbolList[i]);

				// 심볼의 스프라이트가 없을 시에는
				if (data.sprite == null)
				{
					// 이미지 비활성화
					symbols[i].enabled = false;
				}
				else
				{
					// 이미지가 심볼 블러 재질이 아니라면 블러 재질로 셋
					if (symbols[i].material != symbolBlur)
					{
						// The blur material is reassigned here because another path may have
						// swapped the material.
						symbols[i].material = symbolBlur;
					}

					// 이미지 활성화
					symbols[i].enabled = true;
					// 이미지 심볼의 스프라이트로 셋
					symbols[i].sprite = data.sprite;

					// 심볼 이미지 크기를 스프라이트 크기로 맞춤
					symbols[i].rectTransform.sizeDelta = new Vector2(
						data.sprite.rect.width,
						data.sprite.rect.height);
				}
			}
		}

		/// <summary>
		/// 다시 돌아옴
		/// </summary>
		public void Reset()
		{
			// linked 이벤트 전부 지움
			RemoveEvents();

			// 블러 값 초기화
			currentBlur = newBlur = 0;
			// 스핀되어있는 이미지 블러 여부 제거
			UseSymbolBlur(symbols[0], 0);
			// 블러 값 잡아줌
			SetSymbolBlur(symbols[0]);

			// 피버이펙트 있으면은 비활성화
			if (scatterFeverFx != null)
			{
				// A pending FeverStop Invoke is not cancelled here; only ReelStop and FeverStop
				// itself cancel it.
				CommonTools.SetActive(scatterFeverFx, false);
			}

			// Dropping the handle without stopping it leaves a running StopSpinAnimation delay to
			// still fire later.
			stopCoroutine = null;
			// A value of 0 makes SetFinalSymbols copy the top band into the bottom band; a value
			// of 1 copies the middle band.
			onSpin = 0;
		}

		/// <summary>
		/// 스핀 상태 확인
		/// </summary>
		/// <returns></returns>
		public bool IsPlay()
		{
			// 스탠바이 상태가 1(스핀)일 시
			if (animationState == 1)
			{
				// 스핀중
				return (true);
			}

			// 스핀 아님
			return (false);
		}

		/// <summary>
		/// 스핀 시작
		/// </summary>
		public void StartSpin()
		{
			// 스핀 타입 초기화
			onSpin = 0;
			// 스캐터 피버 초기화
			scatterFever = false;

			// 애니메이션 스핀 셋
			SetReelAnimation(1);
			// 릴 속도 셋
			SetReelSpeed(SlotMachine.SpinSpeed);
		}

		/// <summary>
		/// 스핀 정지
		/// </summary>
		public void StopSpin()
		{
			// 빠른 스탑이면
			if (SlotMachine.FastStop)
			{
				// 스캐터 피버이면 그대로 둠
				if (SetScatterFever())
				{
					// A scatter fever keeps the reel spinning; FeverStop is scheduled to halt it
					// after ScatterStopTime.
					return;
				}
				// 릴을 멈춰줌
				FeverStop();
				// 스탑 코루틴이 있으면은
				if (stopCoroutine != null)
				{
					// 스탑 코루틴 중지
					StopCoroutine(stopCoroutine);
				}

				// The fast-stop path leaves the reel at the current speed set by the caller rather
				// than resetting it to SpinSpeed.
				CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
			}
			else
			{
				// 스캐터 피버이면 그대로 둠
				if (SetScatterFever())
				{
					// The normal path restores SpinSpeed, undoing any scatter or fast-stop speed.
					return;
				}
				// 릴을 멈춰줌
				SetReelAnimation(0);
				SetReelSpeed(SlotMachine.SpinSpeed);
			}
		}

		/// <summary>
		/// 애니메이션 회전 정지
		/// </summary>
		public void StopSpinAnimaiton()
		{
			// 스캐터 피버이면 그대로 둠
			if (IsScatterFever())
			{
				// Animation state 0 is the stopped state and 1 is spinning; IsSpin, IsPlay and
				// NextSymbols all test against these values.
				return;
			}

			// 릴을 멈춰줌
			SetReelAnimation(0);
		}

		/// <summary>
		/// 애니메이션 정지 딜레이
		/// </summary>
		public void DelayStopSpinAnimaiton(float delay)
		{
			// 빠른 스탑이면
			if (SlotMachine.FastStop)
			{
				// 릴을 멈춰줌
				StopSpinAnimaiton();
			}
			else
			{
				// 일정 시간 지나가고 스핀 애니메이션이 정지되기 위함 코루틴 실행
				stopCoroutine = StartCoroutine(StopSpinAnimation(delay));
			}
		}

		/// <summary>
		/// 스핀 애니메이션 스탑
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public IEnumerator StopSpinAnimation(float value)
		{
			// Delay
			yield return new WaitForSeconds(value);

			// 릴을 멈춰줌
			StopSpinAnimaiton();
		}

		/// <summary>
		/// 릴을 멈춰줌
		/// </summary>
		public void ReelStop()
		{
			// Both the effect and the scheduled FeverStop must be cleared together, or a late
			// FeverStop could force state 0 on a later spin.
			if (scatterFeverFx != null)
			{
				// 스캐터 피버 이펙트 비활성화
				CommonTools.SetActive(scatterFeverFx, false);
			}
			
			// FeverStop 예약 취소
			CancelInvoke("FeverStop");
		}

		/// <summary>
		/// 릴 스피드 조절
		/// </summary>
		/// <param name="speed"></param>
		public void SetReelSpeed(float speed)
		{
			// Animator speed scales the spin animation, which is how SpinSpeed, ScatterSpeed and
			// the 5.0 used by fast stop take effect.
			reelAnimator.speed = speed;
		}

		/// <summary>
		/// 릴 타입 셋팅
		/// </summary>
		/// <param name="state"></param>
		private void SetReelAnimation(int state)
		{
			if (reelAnimator == null)
			{
				// Without an animator, animationState is not updated either, so IsSpin keeps its
				// previous value.
				return;
			}

			// The state is cached before it is sent so that IsSpin and IsPlay can answer without
			// querying the Animator.
			animationState = state;

			// @Unity - Reference Script :: Animator
			reelAnimator.SetInteger("State", animationState);
		}

		/// <summary>
		/// 릴을 셋팅
		/// </summary>
		/// <param name="delay"></param>
		private IEnumerator DelaySetReelAnimation(float delay)
		{
			// Delay
			yield return new WaitForSeconds(delay);

			// @Unity - Reference Script :: Animator
			reelAnimator.SetInteger("State", animationState);
		}

		/// <summary>
		/// 이미지 블러 여부를 쉐이더의 _Use_Blur에 넘김
		/// </summary>
		/// <param name="image"></param>
		/// <param name="use"></param>
		private void UseSymbolBlur(Image image, int use)
		{
			// materialForRendering is used so the parameter lands on the material the Image
			// actually renders with.
			if (image.materialForRendering == null)
			{
				return;
			}

			// Only symbols[0] is passed in by callers, so this relies on every image in the reel
			// sharing the one symbolBlur material.
			image.materialForRendering.SetInt("_Use_Blur", use);
		}

		/// <summary>
		/// 현재 블러 값을 셋
		/// </summary>
		/// <param name="image"></param>
		private void SetSymbolBlur(Image image)
		{
			if (image.materialForRendering == null)
			{
				return;
			}

			// currentBlur moves between 0 and the 10 set by ActiveBlur.
			image.materialForRendering.SetFloat("_Blur_Y", currentBlur);
		}

		/// <summary>
		/// 심볼 셋팅 메소드
		/// </summary>
		private void SetSymbols()
		{
			// 행 수 갖고옴
			int range = SlotMachine.RowCount;

			// The top band moves down into the bottom band before new values are drawn, so the
			// symbols that just scrolled past stay visible below.
			for (int i = 0; i < range; i++)                // 이전 심볼 정보
				showSymbolList[i + range * 2] = showSymbolList[i];        // 이전 심볼 정보

			// index 0, 2, 4 자리에는 빈칸 심볼이 들어가며 나머지에는 랜덤심볼이 들어감
			for (int i = 0; i < range * 2; i++)
			{
				// 짝수면은
				if (i % 2 == 0)
				{
					// 빈 심볼
					showSymbolList[i] = 0;
				}
				else // 홀수면은
				{
					// 랜덤 심볼 셋
					showSymbolList[i] = SlotInfo.GetSymbolRandom(reelType, freeSpinMultiple);
				}
			}
			// 심볼 이미지 셋팅
			for (int i = 0; i < symbols.Length; i++)
			{
				// Fresh random symbols drawn with the old type would be misread after a type
				// change, which is why only the copied bottom band uses oldReelType.
				SymbolData data = null;

				// 릴의 타입이 이전 릴의 타입과 다르고 이전 심볼 자리라면
				if (reelType != oldReelType && i >= range * 2)
				{
					// 이전 릴의 심볼 타입과 심볼 리스트 데이터를 가져옴
					data = SlotDataPool.GetSymbolData((int)oldReelType, showSymbolList[i]);
				}
				else
				{
					// 현재 릴의 심볼 타입과 심볼 리스트 데이터를 가져옴
					data = SlotDataPool.GetSymbolData((int)reelType, showSymbolList[i]);
				}

				// 심볼 데이터가 없으면 다음으로 넘김
				if (data == null)
				{
					// A null entry leaves that image showing whatever it displayed before.
					continue;
				}

				// 심볼 데이터의 스프라이트가 없으면
				if (data.sprite == null)
				{
					// 이미지 비활성화
					symbols[i].enabled = false;
				}
				else
				{
					// 이미지 블러 재질이 아니라면
					if (symbols[i].material != symbolBlur)
					{
						// 해당 이미지를 블러 재질 셋
						symbols[i].material = symbolBlur;
					}

					// 이미지 활성화
					symbols[i].enabled = true;
					// 이미지 심볼의 스프라이트로 셋
					symbols[i].sprite = data.sprite;

					// 심볼 이미지 크기를 스프라이트 크기로 맞춤
					symbols[i].rectTransform.sizeDelta = new Vector2(
						data.sprite.rect.width,
						data.sprite.rect.height);
				}
			}
			// 이전 릴의 정보를 현재 릴의 타입정보로 셋
			oldReelType = ReelType;
		}

		/// <summary>
		/// 마지막 심볼을 셋함
		/// </summary>
		private void SetFinalSymbols()
		{
			// 행 수 갖고옴
			int range = SlotMachine.RowCount;

			// 이전 심볼을 가져올 위치
			int spinType = 0;
			// 스핀 타입이 1이라면은
			if (onSpin == 1)
			{
				// When onSpin is 1, the bottom band is taken from the middle band instead of the
				// top band, which keeps it continuous with what was on screen.
				spinType = range;
			}

			// Each pass fills one row in all three bands: bottom (copied), top (blank or random)
			// and middle (server result). The bottom copy must be read before the top slot is
			// overwritten.
			for (int i = 0; i < range; i++)
			{
				// 이전 심볼 정보
				showSymbolList[i + range * 2] = showSymbolList[i + spinType];

				// 짝수면은
				if (i % 2 == 0)
				{
					// 빈 심볼
					showSymbolList[i] = 0;
				}
				else // 홀수면은
				{
					// 랜덤 심볼 셋
					showSymbolList[i] = SlotInfo.GetSymbolRandom(reelType, freeSpinMultiple);
				}

				// 결과 심볼 정보를 리스트에 담음
				showSymbolList[i + range] = SlotInfo.ResultSymbols[i, reelIndex];
			}

			for (int i = 0; i < symbols.Length; i++)
			{
				// 타입과 심볼 리스트 인덱스로 심볼 데이터를 가져옴
				SymbolData data = SlotDataPool.GetSymbolData((int)reelType, showSymbolList[i]);

				// 심볼 데이터가 없으면
				if (data == null)
				{
					// A missing symbol id is logged instead of skipped silently, since it means
					// the result contains a number that SlotDataPool cannot resolve.
					CommonTools.Log(
						System.Reflection.MethodBase.GetCurrentMethod().Name, 
						showSymbolList[i].ToString());

					continue;
				}

				// 심볼 데이터의 이미지가 없으면은
				if (data.sprite == null)
				{
					// 이미지 비활성화
					symbols[i].enabled = false;
				}
				else
				{
					// 이미지 블러 재질이 아니라면은
					if (symbols[i].material != symbolBlur)
					{
						// 이미지 블러 재질로 셋
						symbols[i].material = symbolBlur;
					}

					// 이미지 활성화
					symbols[i].enabled = true;
					// 심볼 스프라이트 셋
					symbols[i].sprite = data.sprite;

					// 심볼 이미지 크기를 스프라이트 크기로 맞춤
					symbols[i].rectTransform.sizeDelta = new Vector2(
						data.sprite.rect.width,
						data.sprite.rect.height);
				}
			}
		}

		/// <summary>
		/// 스캐터 피버인지 확인하는 함수
		/// </summary>
		/// <returns></returns>
		private bool IsScatterFever()
		{
			// Two or more scatters already counted for this reel mean a third could land, so this
			// reel gets the fever treatment.
			return (SlotMachine.ScatterCount(reelIndex) >= 2);
		}

		/// <summary>
		/// 스캐터 피버 셋
		/// </summary>
		/// <returns></returns>
		private bool SetScatterFever()
		{
			// 스캐터 피버?
			scatterFever = IsScatterFever();
			// 스캐터 피버이면
			if (scatterFever == true)
			{
				if (scatterFeverFx != null)
				{
					// 스캐터 피버 이펙트 활성화
					CommonTools.SetActive(scatterFeverFx, true);
					// 이펙트의 로컬좌표 설정
					scatterFeverFx.transform.localPosition = localPosition;
				}
				// 스캐터 피버 속도로 셋
				SetReelSpeed(SlotMachine.ScatterSpeed);
				// 스캐터 피버 멈추는 시간까지 기다리고 FeverStop 실행
				Invoke("FeverStop", SlotMachine.ScatterStopTime);
				// 진동
				SingletonNetwork<Vibration>.Instance.Vibrate(100, 1);
			}

			// This logs on every call, whether or not fever triggered.
			CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, scatterFever.ToString());

			// 스캐터 피버
			return (scatterFever);
		}

		/// <summary>
		/// 피버 활성화
		/// </summary>
		/// <param name="obj"></param>
		public void ActiveFreeMultipleFever(GameObject obj)
		{
			// gameMain의 SlotMachine이 스핀 or 결과 중이면
			if (SlotMachine.FreeSpinState == FreeSpinState.Spin || SlotMachine.FreeSpinState == FreeSpinState.Result)
			{
				// 자유 스핀 멀티플 픽스 활성화
				CommonTools.SetActive(obj, true);
			}
		}

		/// <summary>
		/// 피버 비활성화
		/// </summary>
		/// <param name="obj"></param>
		public void DeactiveFreeMultipleFever(GameObject obj)
		{
			// gameMain의 SlotMachine이 스핀 or 결과 중이면
			if (SlotMachine.FreeSpinState == FreeSpinState.Spin || SlotMachine.FreeSpinState == FreeSpinState.Result)
			{
				// 자유 스핀 멀티플 픽스 비활성화
				CommonTools.SetActive(obj, false);
			}
		}

		/// <summary>
		/// 유예시간 다 됐을 때 정지시킴
		/// </summary>
		private void FeverStop()
		{
			// 릴을 멈춰줌
			SetReelAnimation(0);
			// FeverStop 예약 취소
			CancelInvoke("FeverStop");
			// 로그
			CommonTools.Log(System.Reflection.MethodBase.GetCurrentMethod().Name, "...");
		}

		/// <summary>
		/// 다음 심볼 (이미지 교체하기) 보여줌
		/// </summary>
		public void NextSymbols()
		{
			// 애니메이션 상태가 정지화면인 경우
			if (animationState == 0)
			{
				// Once stopped, further animation events must not reshuffle the final symbols.
				return;
			}
			// 다음 심볼 셋팅
			SetSymbols();
		}

		/// <summary>
		/// 마지막 심볼 보여줌
		/// </summary>
		public void FinalSymbols()
		{
			// 마지막 심볼 셋팅
			SetFinalSymbols();
		}

		/// <summary>
		/// 블러 활성화
		/// </summary>
		public void ActiveBlur()
		{
			// 블러 값 증가
			newBlur = 10;
			// 블러 시작시간
			startBlurTime = Time.time;

			// 이미지가 스핀 블러임
			UseSymbolBlur(symbols[0], 1);
		}

		/// <summary>
		/// 블러 비활성화
		/// </summary>
		public void DeactiveBlur()
		{
			// 블러 값 감소
			newBlur = 0;
			// 블러 시작시간
			startBlurTime = Time.time;
		}

		/// <summary>
		/// 해당 이벤트가 실행됐을 때
		/// </summary>
		public override void OnLinkedEndEvent()
		{
			// 마지막 릴이 아니고 프리 스핀(스핀 or 결과) 중이면 실행하지 않음
			if (reelIndex != SlotMachine.ReelCount - 1 && (SlotMachine.FreeSpinState == FreeSpinState.Spin || SlotMachine.FreeSpinState == FreeSpinState.Result))
			{
				// During free spins only the last reel forwards the end event, so the chain
				// advances once per spin instead of once per reel.
				return;
			}
			// 부모의 함수를 실행
			base.OnLinkedEndEvent();
		}

		/// <summary>
		/// 해당 이벤트를 실행
		/// </summary>
		public virtual void OnLinkedSpinEvent()
		{
			// 릴의 스핀 이벤트 실행
			linkedSpinEvent.Invoke();
		}

		/// <summary>
		/// 일반 스핀에서 중최 릴의 정시 중단 이벤트
		/// </summary>
		public void OnLinkedNextSpinStopEvent()
		{
			// 프리 스핀(스핀 or 결과) 중일 경우
			if (SlotMachine.FreeSpinState == FreeSpinState.Spin || SlotMachine.FreeSpinState == FreeSpinState.Result)
			{
				// 보너스 심볼이면 보너스 정지 사운드, 아니면 릴 정지 사운드
				if (SlotInfo.ResultSymbols[2, reelIndex] == 8)
				{
					// In free spins the bonus symbol id is 8, while in normal spins it is 7. Only
					// row 2 of the result is checked.
					SlotSound.PlaySound(SoundName.BONUSCYMBAL_STOP);
				}
				else
				{
					SlotSound.PlaySound(SoundName.REEL_STOP);
				}

				// The next reel's stop is chained from here, so reels stop one after another.
				linkedNextFreeSpinStopEvent.Invoke();
			}
			else // 일반 스핀일 경우
			{
				// 보너스 심볼이면 보너스 정지 사운드, 아니면 릴 정지 사운드
				if (SlotInfo.ResultSymbols[2, reelIndex] == 7)
				{
					SlotSound.PlaySound(SoundName.BONUSCYMBAL_STOP);
				}
				else
				{
					SlotSound.PlaySound(SoundName.REEL_STOP);
				}

				linkedNextSpinStopEvent.Invoke();
			}
		}

		/// <summary>
		/// 스핀 타입 셋
		/// </summary>
		/// <param name="index"></param>
		public void OnSpin(int index)
		{
			// This is called from outside with the band to copy from in SetFinalSymbols (0 or 1).
			onSpin = index;
		}

		/// <summary>
		/// 블러
		/// </summary>
		private void UpdateBlur()
		{
			// 블러값이 다르다면
			if (newBlur != currentBlur)
			{
				// 블러
				currentBlur = CommonTools.BlendLeaner(currentBlur, newBlur, startBlurTime, 2.0f);
				// 현재 블러값을 셋
				SetSymbolBlur(symbols[0]);
			}
		}

		// @Unity - Script Lifecycle :: FixedUpdate
		private void FixedUpdate()
		{
			// 블러
			UpdateBlur();
		}
	}
}
