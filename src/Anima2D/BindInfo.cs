/*
 * Holds one bone's bind pose, length and identifying strings, and derives the bone's start and end
 * points by inverting bindPose; Clone returns a shallow memberwise copy.
 */
using UnityEngine;

namespace Anima2D
{
    [System.Serializable] 
    public class BindInfo : System.ICloneable
    {
        public Matrix4x4 bindPose;
        public float boneLength;
        
        public string path;
        public string name;
        
        //////////////
        // Readonly //
        //////////////
        
        // positional
        public Vector3 position
        {
            get
            {
                Matrix4x4 inverseBindPose = bindPose.inverse;
                Vector4 pos = new Vector4(0.0f, 0.0f, 0.0f, 1.0f);
                // The inverse carries the bone-local point back out of bind space, and w = 1 keeps
                // its translation; endPoint does the same for (boneLength, 0, 0, 1), so a length
                // of 2 gives the point two units along the bone's local x axis.
                return inverseBindPose*pos;
            }
        }
        
        public Vector3 endPoint
        {
            get
            {
                Matrix4x4 inverseBindPose = bindPose.inverse;
                Vector4 pos = new Vector4(boneLength, 0.0f, 0.0f, 1.0f);
                return inverseBindPose*pos;
            }
        }
        
        ////////////
        // Public //
        ////////////
        
        // clone
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
