/*
 * Runs a per-game sequence of tutorial popups and records each shown step in PlayerPrefs. Show
 * validates a step and skips it if its key is set. Otherwise it closes any open stage, creates the
 * step's prefab as a GameTutorialStage popup, opens it and saves the step. A closing stage reports
 * back through OnCloseStage, which clears the current stage and raises ActionCloseStage. In play
 * mode with playAutomatically set, Start shows the step after CurrentStep, step 0 for a fresh
 * component.
 */
using UnityEngine;
using EVDALIX.Popup;
using EVDALIX.ELTATEC;
using EVDALIX.Tools;

namespace EVDALIX.Games
{
    [ExecuteInEditMode]
    [AddComponentMenu("EVDALIX/GAMES/Tutorial Descriptor")]
    public class GameTutorial : EVDALIX.UI.UIBaseLayout<GameTutorial>
    {
        const string key = "TUTORIALSTEP_";
        #region // inspector

        // 에디터에서 설정
        [SerializeField]
        NEMOGameSSN gameSSN = NEMOGameSSN.NGSSN_SLOTMACHINE_A0;

        // 자동 재생 체크 박스
        [SerializeField]
        bool playAutomatically = true;

        // 튜토리얼 프리팹들, 순차대로
        [SerializeField]
        UnityEngine.Object[] tutorials;

        //에디터 전용, 캐시된 정보 지우기
        [SerializeField]
        bool clearCache = false;



        #endregion

        public System.Action<int> ActionCloseStage = null;

        // 리셋
        public static void ResetAll()
        {
            // For each game value from NGSSN_LOBBY, deletes step keys 0, 1, 2 and so on until the
            // first missing one, so keys after a gap stay.
            for (NEMOGameSSN ni = NEMOGameSSN.NGSSN_LOBBY; ni < NEMOGameSSN.NGSSN_SLOTMACHINE_I0; ni++)
            {
                int step = 0;
                string k;
                while (true)
                {
                    k = key + ni.ToString() + step.ToString();
                    if (!PlayerPrefs.HasKey(k))
                        break;
                    PlayerPrefs.DeleteKey(k);
                    step++;
                }
            }
        }

        public void Reset()
        {
            // Deletes only this game's keys for indices within the tutorials array; CurrentStep
            // keeps its value.
            if (tutorials != null)
                for (int i = 0; i < tutorials.Length; i++)
                    PlayerPrefs.DeleteKey(KeyName(i));
        }

        // 매프레임
        protected virtual void Update()
        {
        }

        // 사용하는 게임
        public NEMOGameSSN GameSSN
        {
            get { return gameSSN; }
            set { gameSSN = value; }
        }

        // 진행중인 스테이지
        public GameTutorialStage TutorialStage { get; set; }

        // 현재 스텝
        int currentStep = -1;
        public int CurrentStep
        {
            get { return currentStep; }
            set { currentStep = value; }
        }
        // 다음 스텝
        public int NextStep
        {
            // Is 0 while CurrentStep is -1, so the first Show starts at the first tutorial.
            get { return CurrentStep + 1; }
        }

        // check is play
        public bool IsPlaying()
        {
            if (TutorialStage != null)
                return EVDALIX.Tools.CommonTools.GetActive(TutorialStage.gameObject);
            return false;
        }

        public string KeyName(int step)
        {
            // No separator between game and step, e.g. "TUTORIALSTEP_NGSSN_SLOTMACHINE_A02" for
            // step 2 of the A0 game.
            return key + gameSSN.ToString() + step.ToString();
        }
        void SaveStep(int step)
        {
            CurrentStep = step;
            PlayerPrefs.SetInt(KeyName(step), 1);
        }

        public void OnCloseStage(GameTutorialStage stage)
        {
            if (stage == TutorialStage)
                TutorialStage = null;

            if (ActionCloseStage != null)
                ActionCloseStage(currentStep);
        }

        void Start()
        {
            // ExecuteInEditMode also runs Start in the editor, where no popup should open.
            if (UnityEngine.Application.isPlaying)
            {
                if (playAutomatically)
                    Show(NextStep);
            }
        }

        /// <summary>
        /// tutorial 보여주기
        /// </summary>
        public void Show(int step)
        {
            if (tutorials == null) { Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Tutorials] must not be empty"); return; }
            if (step < 0 || step >= tutorials.Length) { Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > INVALID step(out of range)"); return; }
            if (tutorials[step] == null) { Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Tutorial] must not be empty"); return; }
            // A done step returns before the current stage is closed, so Next on a stage whose
            // following step is done leaves that stage open.
            if (PlayerPrefs.GetInt(KeyName(step), 0) != 0) { Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > This tutorial was already done."); return; }

            if (TutorialStage != null)
            {
                // Closing runs OnCloseStage, which clears TutorialStage and fires ActionCloseStage
                // with the old step, before SaveStep replaces it.
                TutorialStage.Close();
            }

            PopupLayer preLayer = SingletonNetwork<PopupBaseSystem>.Instance.NextLayer;

            // The prefab must produce a GameTutorialStage; otherwise the as-cast gives null and
            // Open throws.
            TutorialStage = SingletonNetwork<PopupBaseSystem>.Instance.CreatePopup(tutorials[step]) as GameTutorialStage;
            TutorialStage.Open(preLayer, true); // popup open


            // 튜토리얼 스텝을 저장한다
            SaveStep(step);
        }
    }
}
