#region namespaces
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;
#endregion 

namespace Genesis.Presentation.Paylines
{
    ///
    /// This component implements an AnimationObjectPayline. It is simply a list of
    /// points with a colour AnimationObject used for rendering.
    ///
    
    public class AnimationObjectPayline : Payline
    {
        #region fields
        /// <summary>
        /// When set, Start deactivates the whole line object.
        /// </summary>
        public bool HideOnConstruction;
        //! list of animation object controlled by this line
        static List<GameObject> m_AnimationObj = null;

        static private int iReelRow = 0;
        static private int iReelColumn = 0;      
        #endregion

        //! @property Color colour
        public override Color colour
        { 
            // Lines always report white, and assigned colours are ignored.
            get { return Color.white; }
            set { }
        }

        #region public methods

        /// <summary>
        /// Set the AnimationPayline basic setting and initialization
        /// Create A gameobject to contain all the animation of the payline
        /// Each cell has a GameObject with an animation object as child
        /// </summary>
        /// <param name="reels"> <see cref="Reel"> to access info of each row and column </param>
        /// <param name="animationSetting"> <see cref="AnimationPaylineSettings"> setting parameter animationSetting </param>
        /// <param name="bVisible"></param>
        /// <param name="nLayer"></param>
        /// <returns></returns>
        static public GameObject InitAnimationObjectPayline(Genesis.Presentation.Reels.ReelSet reels, AnimationPaylineSettings animationSetting, 
                bool bVisible, int nLayer)
        {
            // This returns null before the reels are initialised. Otherwise it caches the grid
            // size for later index lookups.
            if (!reels.Initialized)
                return null;

            iReelRow = reels.Rows;
            iReelColumn = reels.Columns;

            // The shared list is emptied but its old objects are not destroyed here. The new root
            // returned below owns the new cells.
            if (null == m_AnimationObj)
                m_AnimationObj = new List<GameObject>();
            else
                m_AnimationObj.Clear();

            GameObject payline = new GameObject();
            payline.name = "AnimationObjs";
            payline.layer = nLayer;
            
            int nSymbolCounter = 0;
            //Loop through every reel and create its corresponding Animation
            while (nSymbolCounter < reels.Columns * reels.Rows)
            {
                // Cells are stored row by row: index = row * Columns + col. For example, with 5
                // columns, counter 7 gives col 2, row 1.
                int nColIndex = nSymbolCounter % reels.Columns;
                int nRowIndex = nSymbolCounter / reels.Columns;

                Reel reel = reels.Reels[nColIndex];
                Symbol symbol = reel.Symbols[nRowIndex];

                m_AnimationObj.Add((GameObject)Object.Instantiate(animationSetting.Prefab, payline.transform.position, payline.transform.rotation));                
                m_AnimationObj[nSymbolCounter].transform.parent = payline.transform;
                m_AnimationObj[nSymbolCounter].transform.localScale = animationSetting.v3CellScale;

                // The position is relative to the payline root. X adds the reel's offset to the
                // symbol's, while y and z come from the symbol alone.
                m_AnimationObj[nSymbolCounter].transform.localPosition = new Vector3(symbol.transform.localPosition.x + reel.transform.localPosition.x, 
                    symbol.transform.localPosition.y, symbol.transform.localPosition.z);                
                m_AnimationObj[nSymbolCounter].layer = nLayer;
                // Every cell starts inactive. Show and ShowPartOfLine switch cells on.
                m_AnimationObj[nSymbolCounter].SetActive(false);
                nSymbolCounter++;
            }

            return payline;
        }

        //! construct and configure an animationPayline from a single line artifact.
        static public AnimationObjectPayline CreateFromArtifact(Genesis.Presentation.Reels.ReelSet reels, 
            SingleLineArtifact la, Color c, AnimationPaylineSettings animationSetting,bool bVisible, int nLayer)
        {
            if (!reels.Initialized)
                return null;

            List<Vector3> points = new List<Vector3>();

            
            // The definition is rows separated by '|', one character per reel, with '1' marking a
            // cell on the line. For example, "100|010|001" gives (row, col) pairs (0,0), (1,1),
            // (2,2).
            string coordinates = RemoveSpaces(la.LineDefinition);
            
            // Create a new game object
            GameObject newLine = new GameObject();            
            newLine.layer = nLayer;
            newLine.name = (la.LineNumber + ".  " + coordinates);
            newLine.transform.localPosition = Vector3.zero;
            
            // Split the string into rows and columns
            string[] rows = coordinates.Split('|');
            
            if (rows == null)
            {
                return null;
            }
            else
            {
                List<KeyValuePair<int, int>> reelPositions = new List<KeyValuePair<int, int>>();
            
                // Loop through till we find a valid row off the list               
                for (int col = 0; col < rows[0].Length; col++)
                {
                    for (int row = 0; row < rows.Length; row++)
                    {
                        if (rows[row][col] == '1')
                            reelPositions.Add(new KeyValuePair<int, int>(row, col));
                    }
                }
            
                AnimationObjectPayline r = newLine.AddComponent<AnimationObjectPayline>();
                // points is passed empty. Only the reel positions carry the line's cells.
                r.SetCoordinates(points, reelPositions);                
                r.HideOnConstruction = !bVisible;

                return r;
            }            
        }     

        //! called on startup.  hides the line if requested
        protected void Start()
        {
            if (HideOnConstruction)
                gameObject.SetActive(false);           
        }

        /// <summary>
        /// The cells being destroyed are the shared static ones, so destroying any one line removes
        /// the grid for all lines.
        /// </summary>
        private void OnDestroy()
        {
            if (null != m_AnimationObj)
            {
                for(int i=0;i<m_AnimationObj.Count;i++)
                {
                    Object.Destroy(m_AnimationObj[i]);
                }
                m_AnimationObj.Clear();
            }
        }

        //! turn this payline on.
        public override void Show()
        {
            //! loop through each point to show the symbols             
            for (int i = 0; i < ReelPositions.Count; ++i)
            {
                int nIndex = ReelPositions[i].Key * iReelColumn + ReelPositions[i].Value;
                m_AnimationObj[nIndex].SetActive(true);
            }
        }

        //! Show Part of Payline in sequence
        //! In case the looping is still playing, deactivate it before activate again.
        public override void ShowPartOfLine(int[] indexes)
        {
            for(int index=0;index<indexes.Length;index++)
            {
                for (int j = 0; j < ReelPositions.Count; ++j)
                {
                    int nIndex = WinIndicator.GetIndex(ReelPositions[j].Key, ReelPositions[j].Value, iReelRow, iReelColumn);
                    if (nIndex == indexes[index])
                    {
                        // Deactivating before reactivating makes a cell that is already showing
                        // restart its animation instead of carrying on.
                        m_AnimationObj[nIndex].SetActive(false);
                        m_AnimationObj[nIndex].SetActive(true);
                        break;
                    }
                }
            }
        }

        //! turn this payline off
        public override void Hide()
        {
            // This hides every cell in the shared grid, including cells that belong to other
            // lines.
            for (int i = 0; i < m_AnimationObj.Count; ++i)
            {
                if(m_AnimationObj[i].activeSelf)
                    m_AnimationObj[i].SetActive(false);                    
            }
        }
        #endregion
    }    
}
