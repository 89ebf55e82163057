/*
 * Copies a Transform's position, rotation and scale into a StoreTransform and writes them back, in
 * local or world space. Save and Load must be paired in the same space.
 */
using UnityEngine;

namespace EVDALIX.Games.I0
{
    /// <summary>
    /// A class, not a struct, so a saved snapshot is shared by reference and later edits to it
    /// change what a Load applies.
    /// </summary>
    public class StoreTransform
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale;
    }

    public static class TransformSerializationExtension
    {
        public static StoreTransform SaveLocal(this Transform aTransform)
        {
            StoreTransform td = new StoreTransform();

            td.position = aTransform.localPosition;
            td.rotation = aTransform.localRotation;
            td.localScale = aTransform.localScale;

            return td;
        }

        public static StoreTransform SaveWorld(this Transform aTransform)
        {
            StoreTransform td = new StoreTransform();

            td.position = aTransform.position;
            td.rotation = aTransform.rotation;
            // Scale is always the local scale, even in world mode, because Unity's world-space
            // scale (lossyScale) is read-only.
            td.localScale = aTransform.localScale;

            return td;
        }
        
        public static void LoadLocal(this Transform aTransform, StoreTransform aData)
        {
            aTransform.localPosition = aData.position;
            aTransform.localRotation = aData.rotation;
            aTransform.localScale = aData.localScale;
        }

        public static void LoadWorld(this Transform aTransform, StoreTransform aData)
        {
            aTransform.position = aData.position;
            aTransform.rotation = aData.rotation;
            // Restores the local scale, matching what SaveWorld stored.
            aTransform.localScale = aData.localScale;
        }
    }
}
