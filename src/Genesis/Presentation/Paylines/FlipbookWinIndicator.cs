#region namespaces
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using Genesis.Util;
using Genesis.M4.BusinessLogic;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;
#endregion 

namespace Genesis.Presentation.Paylines
{     
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]                   
    public class FlipbookWinIndicator : WinIndicator
    {                   
        #region constants
        protected static string DefaultPrefabLocation { get { return "Materials/DefaultUnlitMaterial"; } }
        #endregion

        #region fields
        public bool HideOnConstruction;
     
        /// <summary>
        /// These statics are shared by every indicator. CreateFromReelSet overwrites the texture
        /// settings, so the values from the last call apply to all.
        /// </summary>
        public static float FrameRate = 30;
        public static int FrameSkip = 1;

        public static string TextureLoadPath;
        public static string TexturePrefix;
        public static int NumFrames;
        public static int NumDigits;

        private bool m_bInstantiate;
        private Color m_oColour;

        #endregion

        #region statics
        /// <summary>
        /// All indicators render with one shared material. The first to run Start or Show creates
        /// it and owns the animation.
        /// </summary>
        private static Material ms_oMatPrefab;
        private static Material ms_oMat;
        private static Material ms_oEmptyMat;

        private static bool   ms_bIsPlaying;
        private static float  ms_fTimer;

        private static Dictionary<int, Texture2D> ms_dictFrames;

        private bool m_bMaterialOwner;

        #endregion

        #region methods
        //! Create Format string for texture names using properties set in inspector
        string GetFormatString()
        {
            // This builds a composite format string, for example prefix "Win" with 3 digits gives
            // "Win{0:000}", which formats frame 7 as "Win007". Braces inside the prefix would be
            // read as format syntax.
            StringBuilder oBuilder = new StringBuilder(TexturePrefix);
            oBuilder.Append("{0:");
            for (int i = 0; i < NumDigits; ++i)
                oBuilder.Append('0');
            oBuilder.Append("}");
            return oBuilder.ToString();
        }        

        static private Material GetEmptyMaterial()
        {
            if (null == ms_oEmptyMat)
            {
                ms_oEmptyMat = (Material)Resources.Load("Materials/DefaultAlphaChangeMaterial", typeof(Material));
            }
            return ms_oEmptyMat;
        }

        //! Called on startup.  hides the renderer if requested and sets up the shared material
        void Start()
        {
            if( HideOnConstruction )
            {
                MeshRenderer m_oRenderer = gameObject.GetComponent<MeshRenderer>();
                if(null != m_oRenderer)
                    m_oRenderer.enabled = false;
            }          

            // Ownership goes to whichever indicator first creates the material. Only the owner advances
            // frames in FixedUpdate, so the shared texture moves once per step rather than once
            // per indicator.
            lock( typeof( FlipbookWinIndicator ))
            {
                // Check to see if this is the first FlipbookWinIndicator
                if (null == ms_oMat )
                {
                    // We are responsible for deleting ms_oMat so set the boolean
                    m_bMaterialOwner = true;

                    // Create a new material for this indicator
                    ms_oMat = (Material)UnityEngine.Object.Instantiate(GetMaterialPrefab());   
                }
                else if (!m_bMaterialOwner)
                {
                    m_bMaterialOwner = false;
                }
            }
            
        }
        public static Material GetMaterialPrefab()
        {
            if (null == ms_oMatPrefab)
            {
                ms_oMatPrefab = (Material)Resources.Load(DefaultPrefabLocation, typeof(Material));
            }
            return ms_oMatPrefab;
        }

        //! get the path to load a texture from
        string GetResourceString(int nIndex)
        {
            // The path is relative to a Resources folder.
            string sPath = string.Format(TextureLoadPath + GetFormatString(), nIndex);
            return sPath;
        }

        //! get one of the existing textures, or create/load one and cache it.
        Texture2D GetTexture(int nIndex)
        {
            lock (typeof(FlipbookWinIndicator))
            {
                if (null == ms_dictFrames)
                {
                    ms_dictFrames = new Dictionary<int, Texture2D>();
                }    
            }

            // The load result is cached even when it is null. A missing frame is therefore not
            // retried and shows as no texture.
            if (!ms_dictFrames.ContainsKey(nIndex))
            {
                ms_dictFrames.Add(nIndex, (Texture2D)Resources.Load(GetResourceString(nIndex)));
            }
            return ms_dictFrames[nIndex];
        }

        //! set the current frame of this WinIndicator.
        void SetFrame(int nIndex)
        {
            Texture2D oTex = GetTexture(nIndex);
            // Because the material is shared, this changes the frame on every indicator currently
            // showing it.
            ms_oMat.mainTexture = oTex;
        }

        //! @property colour
        public override Color colour
        {
            get { return m_oColour; }
            set
            {
                m_oColour = value;
            }
        }
        #endregion
        
        #region public methods        

        //! construct and configure a winIndicator from a reelSet and index.
        static public FlipbookWinIndicator CreateFromReelSet( ReelSet reels, 
                int nIndex, Color c, string sLoadPath, string sPrefix, int nNumFrames, int nDigits, bool bVisible )
        {
            if(! reels.Initialized)
                return null;

            int nNumReels = reels.NumberOfReels;
            // Every reel is assumed to have as many symbols as the first one.
            int nNumRows = reels.Reels[0].Symbols.Count;

            // Create a new winIndicator object
            GameObject newIndicator = new GameObject();
            KeyValuePair<int,int> oRowAndColumn = GetRowAndColumn(nIndex, nNumRows, nNumReels);
            newIndicator.name = nIndex + ".  row: " + oRowAndColumn.Key + ", column: " + oRowAndColumn.Value;
           
            FlipbookWinIndicator r = newIndicator.AddComponent<FlipbookWinIndicator>();

            // Get the char, width, height
            Symbol s = reels.Reels[oRowAndColumn.Value].Symbols[oRowAndColumn.Key];
            float fScaleX = reels.transform.localScale.x;
            float fScaleY = reels.transform.localScale.y;

            // These static assignments affect indicators built earlier as well.
            TexturePrefix = sPrefix;
            TextureLoadPath = sLoadPath;
            NumFrames = nNumFrames;
            NumDigits = nDigits;

            // Symbol width and height are scaled by the reel set's local scale, but the position
            // is taken in world space.
            r.SetPosition( s.transform.position, s.Width * fScaleX, s.Height * fScaleY );
            r.HideOnConstruction = !bVisible;
            r.colour = c;

            return r;
        }

        //! called by unity once per frame.  builds the indicator when needed.
        void Update()
        {
            // The mesh is rebuilt on the next Update after SetPosition rather than inside it.
            if (m_bInstantiate)
            {
                // Reset the instantiation flag
                m_bInstantiate = false;

                ConstructIndicator();
            }
            
        }

        //! set the position and bounding box of this indicator.
        public override void SetPosition( Vector3 vPos, float fWidth, float fHeight )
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
            
            // Set the FlipbookWinIndicator material on the renderer
            Renderer r = gameObject.GetComponent<Renderer>();
            if(null==r)
                return;

            // The shared animation starts from frame 1 only if no other indicator already has it
            // running. Otherwise this one joins at the current frame.
            lock( typeof( FlipbookWinIndicator ))
            {
                if (null == ms_oMat)
                {
                    m_bMaterialOwner = true;
                    ms_oMat = (Material)UnityEngine.Object.Instantiate(GetMaterialPrefab());
                }
            }
            r.sharedMaterial = ms_oMat;

            // Start ms_oMat playing
            if( !ms_bIsPlaying )
            {
                ms_bIsPlaying = true;
                ms_fTimer = 0.0f;
                SetFrame(1);
            }                
        }

        //! turn off the indicator.
        public override void Hide()
        {
            // Invoke base functionality
            base.Hide();

            // Stop ms_oMat playing
            if( ms_bIsPlaying )
            {
                // The playing flag is static, so hiding any one indicator stops frame advance for
                // all of them.
                ms_bIsPlaying = false;
            }                

            // Set the material to the empty version to disable rendering the symbol
            Renderer r = gameObject.GetComponent<Renderer>();
            if(null != r)
                r.sharedMaterial = ms_oEmptyMat;
        }
        #endregion
        
        #region private_methods

        //! update the payline if playing
        private void FixedUpdate()
        {
            if( !ms_bIsPlaying  || !m_bMaterialOwner)
                return;

            // Update the static timer object
            ms_fTimer += Time.deltaTime;

            // Set the extents of the looping section
            float fLoopExtents = NumFrames/FrameRate;
            // This wraps the timer into one loop. For example, 30 frames at 30 fps gives a 1 s
            // loop, and a timer of 1.2 becomes about 0.2.
            while( ms_fTimer > fLoopExtents )
            {
                // If we have reached the end, reset back towards the beginning
                ms_fTimer -= fLoopExtents;
            }

            // Calculate the index of the current frame
            int nFrameIndex = (int)(ms_fTimer*FrameRate*FrameSkip);
            // With FrameSkip 1 and the 30-frame, 30 fps loop above, a timer of 0.5 gives index 15,
            // shown as frame 16. With FrameSkip 2, index 15 is rounded up to 16 (frame 17), and
            // index 30 wraps to 0 (frame 1).
            int nBaseFrame = nFrameIndex;
            if( nFrameIndex >= NumFrames )
            {
                while( nBaseFrame >= NumFrames )
                {
                    nBaseFrame-=NumFrames;
                }
            }
            else if( FrameSkip > 1 )
            {
                // We are still in the initial bumping animation so we want to find the frame that the current frame skipping lands on
                while( nBaseFrame % FrameSkip != 0 )
                {
                    nBaseFrame++;

                    // If we skip off the end hard set back to zero
                    if( nBaseFrame >= NumFrames )
                    {
                        nBaseFrame = 0;
                        break;
                    }
                }
            }
            
            // Increment because frames are 1-based
            nBaseFrame++;
            // Texture files are numbered from 1, so the 0-based frame is shifted up before
            // loading.
            SetFrame( nBaseFrame );
        }
          
        private void ConstructIndicator()
        {
            MeshFilter mfMeshFilter = gameObject.GetComponent<MeshFilter>();
            // The quad spans UV 0 to 1, so each frame texture fills the whole cell.
            Geometry.GenerateMesh( mfMeshFilter, Width, Height, new Vector2( 0, 0 ), new Vector2( 1.0f, 1.0f ) );
            gameObject.transform.position = new Vector3( Position.x, Position.y, Position.z ) ;

            // Get the sharedmaterial for the empty material and set it on the indicator
            if( null == ms_oEmptyMat)
                GetEmptyMaterial();

            Renderer r = gameObject.GetComponent<Renderer>();
            if(null != r)
                r.sharedMaterial = ms_oEmptyMat;
        }
        #endregion
    }

    [System.Serializable]
    public class FlipbookWinIndicatorSettings
    {
        public string WinIndicatorTextureLoadPath;
        public string WinIndicatorTextureName;
        public int WinIndicatorNumFrames;
        public int WinIndatorNumDigits;
    }    
}
