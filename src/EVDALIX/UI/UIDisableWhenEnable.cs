/*
 * Deactivates one set of objects when this one is enabled and reactivates another set when it is
 * disabled. The deactivation runs from a coroutine one frame after enabling. Disabling within that
 * frame stops the coroutine first, so those objects stay as they were.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using EVDALIX.Tools;

namespace EVDALIX.UI
{
    [AddComponentMenu("EVDALIX/GUI/Disable When Enable")]
    public class UIDisableWhenEnable : UIBaseWidget
    {
        /// <summary>
        /// 자기 자신이 Enable상태가 되면 무조건 Disable상태로 변경시킬 대상
        /// </summary>
        [SerializeField]
        protected GameObject[] disableWhenEnable;
        /// <summary>
        /// 자기 자신이 Disable상태가 되면 무조건 Enable상태로 변경시킬 대상
        /// </summary>
        [SerializeField]
        protected GameObject[] enableWhenDisable;

        /// <summary>
        /// The coroutine is started by its string name, which is what allows the matching
        /// StopCoroutine calls by name to cancel it. Stopping first prevents two pending runs after
        /// repeated enables.
        /// </summary>
        protected virtual void OnEnable()
        {
            this.StopCoroutine("DisableWhenEnable");
            Coroutine co = this.StartCoroutine("DisableWhenEnable");
        }

        protected virtual void OnDisable()
        {
            this.StopCoroutine("DisableWhenEnable");
            if (enableWhenDisable != null)
            {
                foreach (GameObject g in enableWhenDisable)
                {
                    CommonTools.SetActive(g, true);
                }
            }
        }

        private IEnumerator DisableWhenEnable()
        {
            // Waiting one frame means anything that activates these objects during the same frame
            // is overridden afterwards.
            yield return null;

            if (disableWhenEnable != null)
            {
                foreach (GameObject g in disableWhenEnable)
                {
                    CommonTools.SetActive(g, false);
                }
            }
        }
    }
}
