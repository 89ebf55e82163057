/*
 * Base for components that chain steps through two inspector-set UnityEvents, raised by
 * OnLinkedStartEvent and OnLinkedEndEvent. RemoveEvents clears only the listeners added from code.
 */
using UnityEngine;
using UnityEngine.Events;

public class LinkedEventBase : MonoBehaviour
{
    [SerializeField]
    public UnityEvent linkedStartEvent;

    [SerializeField]
    public UnityEvent linkedEndEvent;

    public virtual void RemoveEvents()
    {
        linkedStartEvent.RemoveAllListeners();
        linkedEndEvent.RemoveAllListeners();
    }

    public virtual void OnLinkedStartEvent()
    {
        linkedStartEvent.Invoke();
    }

    public virtual void OnLinkedEndEvent()
    {
        linkedEndEvent.Invoke();
    }
}
