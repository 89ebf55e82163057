/*
 * Shows a "+amount" popup and pools its objects. Create takes a pooled copy of the prefab or
 * instantiates a new one, places it under root and sets its text. Each instance recycles itself
 * from Update once its Animation stops playing, and Clear recycles any popups still active under a
 * root. The pool is static and keyed by object name, so every instance shares it and it persists
 * across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EVDALIX.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.B0
{
    /// <summary>
    /// B000 BonusGame MoneyPopup
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/BonusGame Money Popup")]
    public class SlotBonusGameMoneyPopup : UIBaseWidget
    {
        protected Animation animationFx = null;
        /// <summary>
        /// Keyed by prefab name; each stack holds inactive popups ready for reuse.
        /// </summary>
        protected static Dictionary<string, Stack<GameObject>> objectCache = new Dictionary<string, Stack<GameObject>>();

        /// <summary>
        /// 생성하기
        /// </summary>
        /// <param name="root">부모 트랜스폼</param>
        /// <param name="prefabObject">대상 프리팹 오브젝트</param>
        /// <param name="position">위치 값</param>
        /// <param name="money">돈</param>
        public static void Create(Transform root, GameObject prefabObject, Vector3 position, long money)
        {
            if (false == objectCache.ContainsKey(prefabObject.name))
            {
                objectCache.Add(prefabObject.name, new Stack<GameObject>());
            }

            GameObject newGameObject = null;

            // Skips cached objects that were destroyed along with their scene parent.
            while (objectCache[prefabObject.name].Count > 0 && objectCache[prefabObject.name].Peek() == null)
                objectCache[prefabObject.name].Pop();

            if (objectCache[prefabObject.name].Count == 0)
            {
                newGameObject = (GameObject)GameObject.Instantiate(prefabObject);
                // New copies take the prefab's name so Recycle can find the matching stack;
                // Recycle throws for a name that Create never added.
                newGameObject.name = prefabObject.name;
            }
            else
            {
                newGameObject = objectCache[prefabObject.name].Pop();
            }

            newGameObject.transform.parent = root;

            newGameObject.SetActive(true);
            // Scale is reset from the prefab because changing the parent keeps the world scale,
            // not the local one.
            newGameObject.transform.localScale = prefabObject.transform.localScale;
            newGameObject.transform.localPosition = position;

            // 머니 표시
            string str = CommonTools.MoneyFormat(money);
            // A formatted amount longer than five characters is redone in the OneUnit format.
            if (str.Length > 5)
                str = CommonTools.MoneyFormat(money, MoneyCurrency.None, MoneyType.OneUnit);

            newGameObject.GetComponent<UISpriteText>().Text = string.Format("+{0}", str);
        }

        /// <summary>
        /// 해당 오브젝트 재활용 하기
        /// </summary>
        public static void Recycle(GameObject popupObject)
        {
            popupObject.SetActive(false);
            objectCache[popupObject.name].Push(popupObject);
        }

        /// <summary>
        /// Puts away every popup still shown under root.
        /// </summary>
        public static void Clear(Transform root)
        {
            // GetComponentsInChildren skips inactive objects here, so popups that are already
            // pooled are not pushed a second time.
            foreach (SlotBonusGameMoneyPopup popup in root.GetComponentsInChildren<SlotBonusGameMoneyPopup>())
            {
                Recycle(popup.gameObject);
            }
        }

        /// <summary>
        /// Awake
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            animationFx = this.GetComponent<Animation>();
        }

        /// <summary>
        /// Update
        /// </summary>
        protected virtual void Update()
        {
            // A popup lives only as long as its Animation plays; Recycle deactivates it, which
            // also stops these checks.
            if (false == animationFx.isPlaying)
            {
                Recycle(this.gameObject);
            }
        }
    }
}
