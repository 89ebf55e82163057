/*
 * Abstract base for a payline visual. It stores the line's world-space waypoints and its (row,
 * reel) cells, and by default shows or hides the line by toggling the renderers under its
 * GameObject through Rendering.ToggleAllRenderers. Subclasses supply colour and may override Show,
 * Hide and the empty hooks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Genesis.Util;
using UnityEngine;

namespace Genesis.Presentation.Paylines {

    public abstract class Payline : MonoBehaviour {

        // Abstract Members

        public abstract Color colour {
            get;
            set;
        }


        // Object Members

        protected List<KeyValuePair<int, int>> m_lkvpSegments = new List<KeyValuePair<int, int>>();
        List<Vector3> m_lvCoordinates = new List<Vector3>();


        // Virtual Members

        public virtual IList<KeyValuePair<int, int>> ReelPositions {
            get {
                return m_lkvpSegments;
            }
        }

        protected IList<Vector3> Coordinates {
            get {
                return m_lvCoordinates;
            }
        }


        // Static Methods

        protected static string RemoveSpaces( string sData ) {
            StringBuilder sb = new StringBuilder();
            if( null == sData ) {
                return null;
            }

            foreach( char c in sData ) {
                switch( c ) {
                    case '0':
                    case '1':
                    case '|':
                        sb.Append( c );
                        break;

                    default:
                        break;
                }
            }

            return sb.ToString();
        }


        // Virtual Methods

        /// <summary>
        /// Replaces the waypoints and the (row, reel) cells of the line.
        /// </summary>
        public virtual void SetCoordinates( IEnumerable<Vector3> ieCoords, IEnumerable<KeyValuePair<int, int>> ieReelPositions ) {
            // Both lists are emptied first, so no waypoint or cell survives from an earlier call.
            m_lvCoordinates.Clear();
            m_lvCoordinates.AddRange( ieCoords );
            m_lkvpSegments.Clear();
            m_lkvpSegments.AddRange( ieReelPositions );
        }

        public virtual void Show() {
            Rendering.ToggleAllRenderers( gameObject, true, false );
        }

        public virtual void Hide() {
            Rendering.ToggleAllRenderers( gameObject, false, false );
        }

        /// <summary>
        /// Empty by default, so a subclass that does not override this ignores partial-line
        /// requests.
        /// </summary>
        public virtual void ShowPartOfLine( int[] indexes ) {

        }

        public virtual void Reset() {
        }

        public virtual void Play() {
        }

        public override string ToString() {
            return string.Empty;
        }
    }
}
