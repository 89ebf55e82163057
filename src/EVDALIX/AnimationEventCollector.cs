using UnityEngine;

namespace EVDALIX
{
    /// <summary>
    /// アニメーションイベントの送受信を行う中継クラス
    /// </summary>
    [AddComponentMenu("EVDALIX/FX/Animation Event Collector")]
    [ExecuteInEditMode]
    public class AnimationEventCollector : MonoBehaviour
    {
        // イベント受信部分
        public void Event(string key)
        {
            // 同じGameObjectにあるAnimationEventHandler全てに通知を送っています
            var handlers = GetComponents<AnimationEventHandler>();
            // SendMessage goes to the whole GameObject, so one send reaches every
            // OnEvent receiver once for one key.
            foreach (var handler in handlers)
            {
                handler.gameObject.SendMessage("OnEvent", key);
                break;
            }
        }
    }
}
