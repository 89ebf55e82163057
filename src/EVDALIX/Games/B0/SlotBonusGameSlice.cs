/*
 * Turns mouse drags into slice strokes. While the left button is held, Update samples the cursor
 * in world space through trailCamera every mouseRecordInterval and keeps a short history. On each
 * new sample it asks SpriteSlicer2D to cut along segments from older samples to the newest,
 * passing targetName and special. The trail renderer follows the cursor, and releasing the button
 * drops the history.
 */
using UnityEngine;
using System.Collections.Generic;
using EVDALIX.ELTATEC;
using EVDALIX.UI;

namespace EVDALIX.Games.B0
{
    /// <summary>
    /// B000 BonusGame Slice
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/BonusGame Slice")]
    public class SlotBonusGameSlice : UIBaseWidget
    {
        [SerializeField]
        protected string targetName = string.Empty;

        /// <summary>
        /// 움직이는 궤적 트레일 렌더러
        /// </summary>
        [SerializeField]
        protected TrailRenderer trailRenderer;

        /// <summary>
        /// 트레일 렌더러 참조하의 카메라
        /// </summary>
        [SerializeField]
        protected Camera trailCamera;

        [SerializeField]
        protected bool special;

        /// <summary>
        /// 절단하는 대상들
        /// </summary>
        protected List<SpriteSlicer2DSliceInfo> slicedSpriteInfo = new List<SpriteSlicer2DSliceInfo>();

        /// <summary>
        /// 기록된 마우스 포지션
        /// </summary>
        protected List<MousePosition> mousePositions = new List<MousePosition>();

        /// <summary>
        /// 마우스 포지션 기록간격
        /// </summary>
        protected float mouseRecordInterval = 0.05f;
        /// <summary>
        /// Counts down to the next sample; it starts at 0, so the first held frame samples at once.
        /// </summary>
        protected float mouseRecordTimer;
        /// <summary>
        /// With the 0.05 s interval, the history holds at most 5 samples covering about 0.25 s.
        /// </summary>
        protected int maxMousePositions = 5;

        public struct MousePosition
        {
            public Vector3 worldPosition;
            public float time;
        }

        public string TargetName { get { return targetName; } }

        /// <summary>
        /// Update
        /// </summary>
        protected virtual void Update()
        {

            if (Input.GetMouseButton(0))
            {
                bool record = false;
                mouseRecordTimer -= Time.deltaTime;
                if (mouseRecordTimer <= 0)
                {
                    var winRect = new Rect(0, 0, Screen.width, Screen.height);
                    // Off screen the frame returns early, which skips the trail move and the list
                    // clear below.
                    if (winRect.Contains(Input.mousePosition) == false) return;

                    MousePosition m = new MousePosition();
                    m.worldPosition = trailCamera.ScreenToWorldPoint(Input.mousePosition);
                    m.time = Time.time;
                    mousePositions.Add(m);
                    mouseRecordTimer = mouseRecordInterval;
                    record = true;

                    if (mousePositions.Count > maxMousePositions)
                    {
                        mousePositions.RemoveAt(0);
                    }
                }

                if (mousePositions.Count > 0)
                {
                    // The age limit is interval × count, 0.25 s. With samples at 1.00 through
                    // 1.20, a check at 1.26 drops the 1.00 sample; only one sample is removed per
                    // frame.
                    if (Time.time - mousePositions[0].time > mouseRecordInterval * maxMousePositions)
                    {
                        mousePositions.RemoveAt(0);
                    }
                }

                if (record) // 이전과 위치 변경이 있는 경우에만 체크
                {
                    // Segments are tried from the oldest sample to the newest. The first one that
                    // cuts anything clears the history, so the next stroke starts fresh.
                    for (int i = 0; i < mousePositions.Count - 1; i++)
                    {
                        SpriteSlicer2D.SliceAllSprites(
                            mousePositions[i].worldPosition,
                            mousePositions[mousePositions.Count - 1].worldPosition,
                            false, ref slicedSpriteInfo, targetName, special);

                        if (slicedSpriteInfo.Count > 0)
                        {
                            mousePositions.Clear();
                            break;
                        }
                    }
                }

                if (trailRenderer != null)
                {
                    Vector3 newPosition = trailCamera.ScreenToWorldPoint(Input.mousePosition);
                    trailRenderer.transform.position = newPosition;
                    // Local z is forced to 0 so the trail keeps its parent's depth, whatever depth
                    // the camera conversion returns.
                    trailRenderer.transform.localPosition = new Vector3(trailRenderer.transform.localPosition.x, trailRenderer.transform.localPosition.y, 0.0f);
                }
            }
            else
            {
                mousePositions.Clear();
            }
            // The list is passed by ref and reused on every call, so it is emptied each frame.
            slicedSpriteInfo.Clear();
        }
    }
}
