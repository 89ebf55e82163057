/*
 * Turns a held press into timed callbacks: holdEvent after half a second and endEvent after
 * holdTime seconds. OnPointerDown stores the press time and schedules holdEvent, OnPointerUp
 * cancels both, and Update checks the stored time each frame, with 0 meaning no press is tracked.
 */
using EVDALIX;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonHoldAction : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private float holdTime = 3f;

    [SerializeField]
    private UnityEvent holdEvent;

    [SerializeField]
    private UnityEvent endEvent;

    [SerializeField]
    private GameObject holdEffect;

    private float currentHoldTime;
    
    void Start()
    {
        currentHoldTime = 0;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        currentHoldTime = Time.time;

        Invoke("OnLinkedHoldEvent", 0.5f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        currentHoldTime = 0;

        if (holdEffect != null)
            holdEffect.SetActive(false);

        CancelInvoke("OnLinkedHoldEvent");
    }

    void OnLinkedHoldEvent()
    {
        holdEvent.Invoke();
    }

    void Update()
    {
        if (currentHoldTime != 0)
        {
            // Example: pressed at 10 s with holdTime 3, this fires on the first frame after 13 s.
            // Clearing the time first makes it fire only once per press.
            if (Time.time > currentHoldTime + holdTime)
            {
                currentHoldTime = 0;
                if (holdEffect != null)
                    holdEffect.SetActive(false);

                SingletonNetwork<Vibration>.Instance.Vibrate(400, 1);
                this.endEvent.Invoke();
            }
        }
    }
}
