/*
 * Shows one collection-symbol card in a slot bonus. Setting Kind picks the symbol and effect
 * sprites and fills the money label. The money is the logic's payout for that kind multiplied by
 * the machine's total bet. The animation helpers return clip lengths so callers can wait for them.
 * Reset returns the card to a plain, uncollected state between rounds.
 */
using UnityEngine;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.C0
{
    [AddComponentMenu("EVDALIX/SLOTS/C0/C000/Bonus Card")]
    public class SlotBonusCard : UIBaseWidget
    {
        //Component
        [SerializeField]
        protected UISprite background;
        [SerializeField]
        protected UISprite symbol;
        [SerializeField]
        protected UISprite[] effectSymbols;
        [SerializeField]
        protected GameObject selectContainer;
        [SerializeField]
        protected GameObject feverContainer;

        [SerializeField]
        protected UILabel money;

        //Sources
        [SerializeField]
        protected string symbolName = "Symbol.{0:D2}";
        [SerializeField]
        protected string effectSymbolName = "Symbol.{0:D2}.Effect";

        //Datas
        protected int kind = -1;
        protected bool collected = false;

        /// <summary>
        /// Missing required sprites are only reported through Error; Awake does not stop there.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (background == null)
            {
                Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Background] must not be empty");
            }

            if (symbol == null)
            {
                Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Symbol] must not be empty");
            }
        }

        /// <summary>
        /// Uses an "as" cast, so this is null when the main layout instance is not a SlotMachine.
        /// </summary>
        protected SlotMachine Machine { get { return UIBaseLayout<GameMain>.Instance as SlotMachine; } }
        protected SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }

        //Kind 설정
        public int Kind
        {
            get { return kind; }
            set
            {
                kind = value;

                symbol.spriteName = string.Format(symbolName, kind);
                // Depth follows kind, so higher kinds draw over lower ones. Kind 5 gets depth 6.
                symbol.depth = kind + 1;

                if(effectSymbols != null)
                {
                    for(int i = 0; i < effectSymbols.Length; i++)
                    {
                        effectSymbols[i].spriteName = string.Format(effectSymbolName, kind);
                        effectSymbols[i].depth = kind + 1;
                    }
                }

                // Uses the same product as Money. For example, a payout of 10 with a total bet of
                // 100 shows 1000.
                money.text = CommonTools.MoneyFormat(Logic.CollectionSymbolPayout[kind] * Machine.TotalBetMoney, MoneyCurrency.None, MoneyType.Normal, true, false, true, true);
            }
        }

        //보상 머니
        public long Money
        {
            get
            {
                return Logic.CollectionSymbolPayout[kind] * Machine.TotalBetMoney;
            }
        }

        //수집 여부. 컬렉션 스핀할 때 사용된다.
        public bool Collected
        {
            get { return collected; }
            set { collected = value; }
        }

        //초기화
        public void Reset()
        {
            collected = false;

            // Stopping the animation and then restoring scale and rotation undoes any transform
            // the card animations left behind.
            GetComponent<Animation>().Stop();

            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.localRotation = Quaternion.identity;

            symbol.enabled = true;

            CommonTools.SetActive(selectContainer, false);
            CommonTools.SetActive(feverContainer, false);
        }

        /*
         * Animation
         */

        //들어가기
        public float ShowIntro()
        {
            return PlayDefaultAnimation("REELPLAYER.Card.Intro");
        }

        //활성화 하기
        public float Activate()
        {
            return PlayDefaultAnimation("REELPLAYER.Card.Activate");
        }

        //선택하기
        public float Select()
        {
            return PlayDefaultAnimation("REELPLAYER.Card.Select");
        }

        //선택하기 예약 실행
        public float SelectQueued()
        {
            // The returned value is the Select clip's own length. It does not include time still
            // left on whatever clip is currently playing ahead of it.
            return GetComponent<Animation>().PlayQueued("REELPLAYER.Card.Select").length;
        }

        //스캐터 피버라면 숫자에 따라
        public float ScatterFever(int count = 0)
        {
            // A count of 0 or 1 plays ScatterFever.0, and 2 or more plays ScatterFever.1.
            if (count < 2)
            {
                return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.0");
            }
            else
            {
                return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.1");
            }
        }

        //애니메이션을 플레이해주고 어셋의 총 길이를 반환해줍니다.
        //애니메이션이 없는 경우 0을 반환합니다.
        public float PlayDefaultAnimation(string name)
        {
            if (GetComponent<Animation>() == null)
            {
                return 0;
            }

            AnimationClip introAni = GetComponent<Animation>().GetClip(name);

            if (introAni == null)
            {
                return 0;
            }

            GetComponent<Animation>().Play(name);
            return introAni.length;
        }

        //피버 애니메이션 종료
        public void StopFever()
        {
            GetComponent<Animation>().Stop();
            CommonTools.SetActive(feverContainer, false);
        }
    }
}
