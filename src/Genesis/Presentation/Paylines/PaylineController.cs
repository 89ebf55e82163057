/*
 * Keeps indexed lists of paylines and win indicators and shows or hides them by index. Items
 * arrive through AddPayline and AddWinIndicator, which reparent them under this object, or through
 * ParseChildren, which rebuilds both lists from components found below it. Each list stays null
 * until its first add or parse. Every index method returns quietly when its list is null or the
 * index is past the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Genesis.Presentation.Paylines {

    public class PaylineController : MonoBehaviour {

        // Members
        public bool parseChildrenOnAwake = false;

        public Color scatterColour;

        /// <summary>
        /// Read by ShowLine: E_ShowAll always shows whole lines, and any other mode allows partial
        /// lines.
        /// </summary>
        public EShowPaylineMode E_ShowPaylineMode;

        /// <summary>
        /// Null until the first AddPayline or ParseChildren, so Paylines can return null.
        /// </summary>
        protected List<Payline> m_loLines = null;
        protected List<WinIndicator> m_loWinIndicators = null;


        // Virtual - Properties

        public virtual IList<Payline> Paylines {
            get {
                return m_loLines;
            }
        }

        public virtual IList<WinIndicator> WinIndicators {
            get {
                return m_loWinIndicators;
            }
        }


        // Methods

        public void AddPayline( Payline p ) {
            if( null == m_loLines ) {
                m_loLines = new List<Payline>();
            }

            // Null entries are skipped; adding the same line twice lists it twice.
            if( null != p ) {
                m_loLines.Add( p );
                p.transform.parent = gameObject.transform;
            }
        }

        public void AddWinIndicator( WinIndicator w ) {
            if( null == m_loWinIndicators ) {
                m_loWinIndicators = new List<WinIndicator>();
            }

            if( null != w ) {
                m_loWinIndicators.Add( w );
                w.transform.parent = gameObject.transform;
            }
        }


        // Virtual Methods

        public virtual void ShowWinIndicator( int nIndex ) {
            if( null == m_loWinIndicators || m_loWinIndicators.Count <= nIndex ) {
                return;
            }

            m_loWinIndicators[ nIndex ].Show();
        }

        public virtual void HideWinIndicator( int nIndex ) {
            if( null == m_loWinIndicators || m_loWinIndicators.Count <= nIndex ) {
                return;
            }

            m_loWinIndicators[ nIndex ].Hide();
        }

        /// <summary>
        /// When showIndexes is null the whole line is shown, even outside E_ShowAll. Otherwise the
        /// indexes go to ShowPartOfLine, which the base Payline ignores.
        /// </summary>
        public virtual void ShowLine( int nLineIndex, int[] showIndexes = null ) {
            if( null == m_loLines || m_loLines.Count <= nLineIndex ) {
                return;
            }

            if( EShowPaylineMode.E_ShowAll == E_ShowPaylineMode ) {
                Paylines[ nLineIndex ].Show();
            } else {
                if( null == showIndexes ) {
                    Paylines[ nLineIndex ].Show();
                } else {
                    Paylines[ nLineIndex ].ShowPartOfLine( showIndexes );
                }
            }
        }

        public virtual void HideLine( int nLineIndex ) {
            if( null == m_loLines || m_loLines.Count <= nLineIndex ) {
                return;
            }

            Paylines[ nLineIndex ].Hide();
        }


        // MonoBehaviour methods

        void Awake() {
            // Awake runs once, so children added later need an explicit ParseChildren call.
            if( parseChildrenOnAwake ) {
                ParseChildren();
            }
        }

        /// <summary>
        /// GetComponentsInChildren also returns components on this object itself and, by default,
        /// skips inactive ones. AddPayline and AddWinIndicator reparent each found item here, so
        /// nested items become direct children.
        /// </summary>
        public void ParseChildren() {
            if( null == m_loLines ) {
                m_loLines = new List<Payline>();
            }
            // Cleared so that repeated calls do not duplicate entries.
            m_loLines.Clear();
            Payline[] foundPaylines = gameObject.GetComponentsInChildren<Payline>();
            if( null != foundPaylines ) {
                foreach( Payline p in foundPaylines ) {
                    AddPayline( p );
                }
            }

            if( null == m_loWinIndicators ) {
                m_loWinIndicators = new List<WinIndicator>();
            }
            m_loWinIndicators.Clear();
            WinIndicator[] foundWinIndicators = gameObject.GetComponentsInChildren<WinIndicator>();
            if( null != foundWinIndicators ) {
                foreach( WinIndicator w in foundWinIndicators ) {
                    AddWinIndicator( w );
                }
            }
        }
    }
}
