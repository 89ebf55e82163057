/*
 * Win indicator that builds a mesh sized to its cell once a position has been set. SetPosition
 * stores the bounds through the base class and raises a flag. The next Update consumes that flag
 * and generates the mesh from Width and Height, so the geometry appears one frame after
 * positioning. The colour is kept locally and copied to the material when one exists, and Show and
 * Hide defer to the base class.
 */
#region namespaces
using UnityEngine;

using Genesis.Util;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;

#endregion 

namespace Genesis.Presentation.Paylines
{     
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]                
    public class MovieWinIndicator : WinIndicator
    {                   
        #region constants      
        const string AlphaShaderName = "Genesis/MovieTextureAlphaBlend";
        #endregion

        #region fields
        public bool HideOnConstruction;
     
        /// <summary>
        /// Set by SetPosition and cleared in Update, so several SetPosition calls within one frame
        /// lead to a single rebuild.
        /// </summary>
        private bool m_bInstantiate;

        private Material m_oMat;

        private Color m_oColour;

        #endregion

        #region methods

        //! @property Color colour
        public override Color colour
        {
            get { return m_oColour; }
            set
            {
                m_oColour = value;
                // The colour is stored even without a material; only a material present at the
                // time of setting receives it.
                if (null != m_oMat)
                {
                    m_oMat.color = value;
                }
            }
        }

        //! Called on startup.  hides the renderer if requested
        void Start()
        {
            // Only the renderer is disabled, so the object stays active and Update can still build
            // the mesh.
            if (HideOnConstruction)
            {
                MeshRenderer r = gameObject.GetComponent<MeshRenderer>();
                if (null != r)
                    r.enabled= false;
            }
        }

        /// <summary>
        /// Subclasses can override this to point GetMaterialPrefab at a different resource path.
        /// </summary>
        protected virtual string DefaultPrefabLocation
        { 
            get 
            { 
                return "Materials/DefaultMovieSymbolMaterial"; 
            }
        }

        Material GetEmptyMaterial()
        {
            return (Material)Resources.Load("Materials/Empty", typeof(Material));
        }

        /// <summary>
        /// Loads through Resources on every call with no caching, and returns null when nothing
        /// exists at the path.
        /// </summary>
        public virtual Material GetMaterialPrefab()
        {
            return (Material)Resources.Load(DefaultPrefabLocation, typeof(Material));
        }
        #endregion
        
        #region public methods

        //! called by unity once per frame.  builds the indicator when needed.
        void Update()
        {
            if (m_bInstantiate)
            {
                // Reset the instantiation flag
                m_bInstantiate = false;

                ConstructIndicator();
            }           
        }

        //! set the position and bounding box of this indicator.
        public override void SetPosition(Vector3 vPos, float fWidth, float fHeight)
        {
            // Invoke base functionality
            base.SetPosition(vPos, fWidth, fHeight);

            // Set the instantiate flag
            m_bInstantiate = true;
        }

        //! show the WinIndicator animation.
        public override void Show()
        {
            base.Show();          
        }

        //! turn off the indicator.
        public override void Hide()
        {
            // Invoke base functionality
            base.Hide();
        }
        #endregion
        
        #region private_methods
        private void ConstructIndicator()
        {
            MeshFilter mfMeshFilter = gameObject.GetComponent<MeshFilter>();
            // Uses the width and height stored by the base SetPosition; the object's transform is
            // not moved here.
            Geometry.GenerateMesh(mfMeshFilter, Width, Height, new Vector2(0, 0), new Vector2(1.0f, 1.0f));
        }
        #endregion
    }

    [System.Serializable]
    public class MovieWinIndicatorSettings
    {
    }    
}
