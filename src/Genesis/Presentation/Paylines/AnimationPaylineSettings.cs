/*
 * Inspector-editable settings for animated paylines: the cell prefab, an offset and a per-cell
 * scale.
 */
namespace Genesis.Presentation.Paylines
{   
    using UnityEngine;
    [System.Serializable]
    public class AnimationPaylineSettings
    {
        public GameObject Prefab;
        public Vector3 GlobalOffset;
        //! cell scale
        public Vector3 v3CellScale = Vector3.zero;
    }
}
