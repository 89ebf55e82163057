/*
 * Flies a bonus effect from a given start point to endTransform's position over moveTime seconds,
 * bending the path sideways along a randomized arc. Setup resets the timer, captures both ends,
 * picks the arc size and side, and shows the object. It then raises the linked start event at once
 * or after a delay. Update moves the object every frame while it is active, so a delay holds back
 * only the start event and not the motion. When the time runs out, the object snaps to the end and
 * the linked end event is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.H0
{
    public class FreeSpinBonusFX : LinkedEventBase
    {
        [SerializeField]
        private Transform endTransform;
        [SerializeField]
        private Vector2 powerPosition;

        [SerializeField]
        private Vector2 randomPosition;

        [SerializeField]
        private float moveTime = 0.5f;

        private Vector3 startPosition;
        private Vector3 endPosition;
        private Vector2 randPosition;

        private float fixTime;

        public void Setup(Vector3 pos,float delayEvent=0)
        {
            fixTime = 0;
            startPosition = pos;
            endPosition = endTransform.position;
            // Each arc component is drawn from [powerPosition, powerPosition + randomPosition].
            // For example, powerPosition.x 100 and randomPosition.x 50 give a value between 100
            // and 150.
            randPosition.x = UnityEngine.Random.Range(powerPosition.x, powerPosition.x+ randomPosition.x);
            randPosition.y = UnityEngine.Random.Range(powerPosition.y, powerPosition.y + randomPosition.y);
            // The integer Range(0, 2) returns 0 or 1, so about half the flights bow to the
            // opposite horizontal side.
            if (UnityEngine.Random.Range(0, 2) == 0)
                randPosition.x *= -1;
            this.gameObject.transform.position = pos;
            Tools.CommonTools.SetActive(this.gameObject, true);

            // A zero delay raises the start event synchronously inside Setup.
            if (delayEvent == 0)
            {
                OnLinkedStartEvent();
            }
            else
            {
                StartCoroutine(DelayStartEvent(delayEvent));
            }
        }

        private IEnumerator DelayStartEvent(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnLinkedStartEvent();
        }

        private void Update()
        {
            // Once the time is used up, this branch runs on every later frame while the component
            // stays enabled. Each time it pins the object to the end and raises the end event
            // again.
            if(fixTime >= moveTime)
            {
                gameObject.transform.localPosition = endPosition;
                OnLinkedEndEvent();
                return;
            }
            fixTime += Time.deltaTime;
            // The frame that crosses moveTime does not move the object; the snap to the end
            // happens on the next frame.
            if (fixTime >= moveTime)
                return;

            // lerp falls from 1 at the start to 0 at the end, so Lerp(end, start, lerp) travels
            // from start to end. With moveTime 0.5 and fixTime 0.125, lerp is 0.75.
            float lerp = (moveTime - fixTime) / moveTime;
            Vector3 pos = Vector3.Lerp(endPosition, startPosition, lerp);

            // sin(π·lerp) is 0 at both ends and 1 halfway, so the sideways offset peaks at
            // randPosition mid-flight. At lerp 0.75 the offset is about 0.707 of it.
            pos.x += Mathf.Sin(Mathf.PI * lerp) * randPosition.x;
            pos.y += Mathf.Sin(Mathf.PI * lerp) * randPosition.y;

            this.gameObject.transform.localPosition = pos;
        }
    }
}
