/*
 * Sizes this object's mesh to the main texture of its material when the object wakes.
 */
using UnityEngine;
using Genesis.Presentation;
using Genesis.Util;

namespace Genesis.Presentation.Graphics
{
    [RequireComponent (typeof (MeshFilter))]
    [RequireComponent (typeof (MeshRenderer))]
    public class BillboardTexture : MonoBehaviour
    {
        /// <summary>
        /// Pixel height of the shared material's main texture, or 0 when there is no renderer or
        /// material.
        /// </summary>
        public float Height
        {
            get
            {
                MeshRenderer oMeshRend = gameObject.GetComponent<MeshRenderer>();
                if(null == oMeshRend)
                {
                    return 0;
                }
               
                Material oMaterial = oMeshRend.sharedMaterial;
               
                if(null == oMaterial)
                {
                    return 0;
                }
               
                return oMaterial.mainTexture.height;
            }
        }
       
        public float Width
        {
            get
            {
                MeshRenderer oMeshRend = gameObject.GetComponent<MeshRenderer>();
                if(null == oMeshRend)
                {
                    return 0;
                }
               
                Material oMaterial = oMeshRend.sharedMaterial;
               
                if(null == oMaterial)
                {
                    return 0;
                }
               
                return oMaterial.mainTexture.width;
            }
        }

        /// <summary>
        /// Runs once on wake, so later texture changes do not resize the mesh. Subclasses that
        /// override Awake must call this to get the mesh.
        /// </summary>
        protected virtual void Awake()
        {
            MeshFilter oMesh = gameObject.GetComponent<MeshFilter>();
            // Passes the texture's pixel width and height straight to Geometry.GenerateMesh, with
            // no scaling.
            Geometry.GenerateMesh(oMesh, Width, Height, new Vector2 (0,0), new Vector2 (1,1));
        }
    }
}
