/*
 * Shakes its transform's local position around a captured origin. Each frame it moves to the next
 * of a fixed set of random offsets recorded in Awake, scaled by the current intensity. EnableShake
 * takes the current position as the origin and starts at full intensity; DisableShake stops and
 * puts the transform back on that origin. Enabling the component also takes a new origin, and
 * disabling it moves the transform to zero.
 */
namespace Genesis.Presentation.Symbols.GAF {
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

    public class SymbolShake : MonoBehaviour
    {
        private Vector3 originPosition;
        private float tempShakeIntensity;
        private IList<Vector3> recordRandomPositions;
        private int tempIndex;
        private bool isEnable;

        public int recordDataCount = 10;
        public float decay = 0.002f;
        public float intensity = 2.3f;

        private void Awake()
        {
            recordRandomPositions = new List<Vector3>(recordDataCount);
            for (int i = 0; i < recordDataCount; i++)
            {
                // Each offset takes x and y from two separate samples and leaves z at zero, so the
                // shake stays in the plane. Each part lies between -1 and 1.
                recordRandomPositions.Add(new Vector3(Random.insideUnitSphere.x, Random.insideUnitSphere.y));
            }
        }

        [ContextMenu("Shake")]
        public void EnableShake()
        {
            ArgumentsInitilize();
            isEnable = true;
        }

        [ContextMenu("Disable")]
        public void DisableShake()
        {
            isEnable = false;
            tempShakeIntensity = 0f;
            transform.localPosition = originPosition;
        }

        private void OnEnable()
        {
            originPosition = transform.localPosition;
        }

        private void OnDisable()
        {
            transform.localPosition = Vector3.zero;
        }

        private void OnTransformParentChanged()
        {
            originPosition = transform.localPosition;
        }

        private void Update()
        {
            if (isEnable)
            {
                ShakingUsingData();
            }
            else if(tempShakeIntensity > 0f)
            {
                // With shaking off but some intensity left, the shake goes on while the intensity
                // drops by decay each frame. At the defaults of 2.3 and 0.002, that lasts about
                // 1150 frames.
                ShakingUsingData();
                tempShakeIntensity -= decay;
            }
        }

        private void ArgumentsInitilize()
        {
            originPosition = transform.localPosition;
            tempShakeIntensity = intensity;
        }

        private void ShakingUsingData()
        {
            // The index wraps before use, so it stays inside the list. recordDataCount must stay
            // positive and no larger than the list built in Awake.
            tempIndex %= recordDataCount;
            transform.localPosition = originPosition + recordRandomPositions[tempIndex] * tempShakeIntensity;
            ++tempIndex;
        }
    }
}
