/*
 * Draws a payline as a particle emitter that travels along world-space waypoints across the reels.
 * CreateFromArtifact turns a line definition into those waypoints and their (row, reel) cells, and
 * builds a new GameObject that carries this component. No particle instance exists until Show,
 * which clones the prefab at the first waypoint and starts the trip. FixedUpdate then moves the
 * emitter at Speed units per second; reaching the last waypoint, or calling Hide, clears m_bActive
 * and starts finishParticles. m_bActive, m_nCurrentWaypoint and m_fCurrentOffset are the movement
 * state that Show, Hide and FixedUpdate share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Genesis.Presentation.Reels;
using Genesis.Extensions;
using Genesis.M4.BusinessLogic.Artifacts;

namespace Genesis.Presentation.Paylines {
    public class ParticlePayline : Payline {

        // Void Members

        public ParticleSystem Prefab;
        /// <summary>
        /// Show applies this only when it is above zero; zero or less leaves the prefab's own
        /// emission rate.
        /// </summary>
        public float EmissionRate;
        /// <summary>
        /// World units travelled per second along the waypoints; each fixed step moves
        /// Time.fixedDeltaTime times this.
        /// </summary>
        public float Speed;
        Color m_oColour;
        ParticleSystem m_oParticles;
        /// <summary>
        /// Index of the waypoint at the start of the segment now being travelled.
        /// </summary>
        int m_nCurrentWaypoint;
        /// <summary>
        /// Distance already covered along the current segment, measured from its start waypoint.
        /// </summary>
        float m_fCurrentOffset;
        /// <summary>
        /// True while the emitter is travelling; while it is false, FixedUpdate only cleans up.
        /// </summary>
        bool m_bActive;

        public override Color colour {

            get {
                return m_oColour;
            }
            set {
                m_oColour = value;
            }
        }


        // Methods

        void CreateInstance() {
            if( null == Prefab ) {
                return;
            }

            // The clone is parented to the line object and placed on the first waypoint, or at the
            // line object's origin when there are no waypoints. It takes the line's layer so the
            // same cameras render it.
            m_oParticles = GameObject.Instantiate( Prefab ) as ParticleSystem;
            m_oParticles.transform.parent = gameObject.transform;

            if( Coordinates != null && Coordinates.Count > 0 ) {
                m_oParticles.transform.position = Coordinates[ 0 ];

            } else {
                m_oParticles.transform.localPosition = new Vector3( 0f, 0f, 0f );
            }

            m_oParticles.gameObject.layer = this.gameObject.layer;
        }

        /// <summary>
        /// Stops emission, yields once per frame until no live particles remain or the instance is
        /// gone, then destroys the instance.
        /// </summary>
        IEnumerator finishParticles() {
            if( null == m_oParticles ) {
                yield break;
            }

            m_oParticles.Stop();

            // The null test ends the wait if DestroyParticles runs elsewhere first, as FixedUpdate
            // does once m_bActive is false.
            while( null != m_oParticles && m_oParticles.particleCount > 0 ) {
                yield return true;
            }

            DestroyParticles();
            yield break;
        }

        void DestroyParticles() {
            if( null == m_oParticles ) {
                return;
            }

            GameObject.Destroy( m_oParticles.gameObject );
            // Cleared so that the null checks in Show, FixedUpdate and finishParticles see that no
            // instance exists.
            m_oParticles = null;
        }

        public override void Show() {
            // Runs before the prefab check, so renderers are toggled even when no particle
            // instance can be made.
            base.Show();

            // Dependency check
            if( null == Prefab ) {
                return;
            }
            // An earlier instance is torn down first. Its finishParticles coroutine is stopped so
            // that it cannot later destroy the new instance.
            if( null != m_oParticles ) {
                StopAllCoroutines();
                DestroyParticles();
            }

            CreateInstance();
            if( null != m_oParticles ) {
                // Restart the trip at the first segment with nothing covered.
                m_bActive = true;
                m_fCurrentOffset = 0f;
                m_nCurrentWaypoint = 0;
                m_oParticles.Play();

                if( EmissionRate > 0f ) {
                    m_oParticles.SetEmissionRate( EmissionRate );
                }
            }
        }


        /// <summary>
        /// Only a travelling line reacts. Any running coroutine is stopped before finishParticles
        /// starts, so only one runs at a time.
        /// </summary>
        public override void Hide() {

            if( m_bActive ) {
                m_bActive = false;
                StopAllCoroutines();
                StartCoroutine( finishParticles() );
            }
        }


        /// <summary>
        /// Returns null when the reels are not initialised. The cleaned line is split on '|' into
        /// rows, and each character is one reel; for example "000|111|000" marks row 1 on reels 0,
        /// 1 and 2.
        /// </summary>
        public static ParticlePayline CreateFromArtifact( GameObject parentObject, ReelSet reels,
                                                        SingleLineArtifact la, Color c,
                                                        ParticleSystem oPrefab,
                                                        Vector3 vGlobalOffset,
                                                        float fSpeed, float fEmissionRate,
                                                        bool bVisible, int nLayer ) {
            // Check inputs
            if( !reels.Initialized ) {
                return null;
            }
            // Only a ScrollingReelSet supplies a symbol size override and an origin; other reel
            // sets use each symbol's own size and a centred origin.
            ScrollingReelSet srs = reels as ScrollingReelSet;
            List<Vector3> lvCoordinates = new List<Vector3>();
            string sCleanLine = Payline.RemoveSpaces( la.LineDefinition );

            GameObject oLineObject = new GameObject();
            oLineObject.layer = nLayer;

            if( null != parentObject ) {
                oLineObject.transform.parent = parentObject.transform;
                oLineObject.transform.localPosition = Vector3.zero;
            }
            oLineObject.name = la.LineNumber + ".  " + sCleanLine;

            string[] saSegments = sCleanLine.Split( new char[] { '|' } );
            if( null == saSegments ) {
                return null;
            }

            List<KeyValuePair<int, int>> lkvpSegments = new List<KeyValuePair<int, int>>();
            // Reels are walked left to right, with rows in string order inside each reel, so
            // waypoints follow reel order. Each '1' cell adds its centre waypoint and its (row,
            // reel) pair.
            for( int nX = 0; nX < saSegments[ 0 ].Length; nX++ ) {
                for( int nY = 0; nY < saSegments.Length; nY++ ) {
                    if( saSegments[ nY ][ nX ] == '1' ) {
                        Reel oCurrentReel = reels.Reels[ nX ];
                        Symbols.Symbol oCurrentSymbol = oCurrentReel.Symbols[ nY ];
                        float fWidth = oCurrentSymbol.Width;
                        float fHeight = oCurrentSymbol.Height;
                        Vector2 vOrigin = new Vector2( 0.5f, 0.5f );

                        if( null != srs ) {
                            // Determine effective symbol size
                            if( Vector2.zero != srs.SymbolSizeOverride ) {
                                fWidth = srs.SymbolSizeOverride.x;
                                fHeight = srs.SymbolSizeOverride.y;
                            }
                            // Determine symbol origin
                            vOrigin = srs.SymbolOrigin;
                        }

                        float fLocalScaleX = reels.transform.localScale.x;
                        float fLocalScaleY = reels.transform.localScale.y;
                        // Shifts from the symbol's pivot to its vertical middle. With origin y 0.5
                        // the shift is 0; with origin y 0, height 2 and scale 1 it is +1.
                        float yOffset = fHeight * fLocalScaleY * ( 0.5f - vOrigin.y );

                        // If this is the first iteration, also add an offset to the left of the reels
                        if( nX == 0 ) {
                            Vector3 vLeftOffset = new Vector3( -( fWidth * fLocalScaleX ) * vOrigin.x, yOffset, 0f ) + vGlobalOffset;
                            Vector3 vNewLoc = oCurrentSymbol.transform.position + vLeftOffset;
                            lvCoordinates.Add( vNewLoc );
                        }

                        // Offset because this is the middle of the symbol (hopefully)
                        Vector3 vCenter = oCurrentSymbol.transform.position + new Vector3( fWidth * fLocalScaleX * ( 0.5f - vOrigin.x ), yOffset, 0f ) + vGlobalOffset;
                        lvCoordinates.Add( vCenter );
                        lkvpSegments.Add( new KeyValuePair<int, int>( nY, nX ) );

                        // Add an offset to the right of the reels
                        if( saSegments[ 0 ].Length - 1 == nX ) {
                            Vector3 vRightOffset = new Vector3( fWidth * fLocalScaleX * ( 1f - vOrigin.x ), yOffset, 0f ) + vGlobalOffset;
                            Vector3 vNewLoc = oCurrentSymbol.transform.position + vRightOffset;
                            lvCoordinates.Add( vNewLoc );
                        }
                    }
                }
            }

            // The caller gets a line with no particle instance yet; Show creates it from the
            // Prefab, Speed and EmissionRate set here.
            ParticlePayline pp = oLineObject.AddComponent<ParticlePayline>();
            pp.SetCoordinates( lvCoordinates, lkvpSegments );
            pp.colour = c;

            pp.Prefab = oPrefab;
            pp.Speed = fSpeed;
            pp.EmissionRate = fEmissionRate;

            return pp;
        }


        /// <summary>
        /// Moves the emitter a set distance each physics step, carrying leftover distance across
        /// waypoints. Example: waypoints (0,0,0), (1,0,0) and (3,0,0), offset 0.9 on segment 0,
        /// step 0.2. Then 0.1 finishes segment 0, the waypoint becomes 1, the remaining 0.1 becomes
        /// the new offset, and the emitter sits at (1.05,0,0).
        /// </summary>
        void FixedUpdate() {
            // Deactivate?
            if( !m_bActive ) {
                // While the line is inactive, any instance still present is destroyed on the next
                // step, including one already handed to finishParticles.
                if( null != m_oParticles ) {
                    DestroyParticles();
                }
            }
            if( !m_bActive ) {
                return;
            }
            // Nothing moves when no segment is left, which also covers having fewer than two
            // waypoints.
            if( null == Coordinates || m_nCurrentWaypoint >= Coordinates.Count - 1 ) {
                return;
            }

            float distFrame = Time.fixedDeltaTime * Speed;
            Vector3 wpDir = Coordinates[ m_nCurrentWaypoint + 1 ] - Coordinates[ m_nCurrentWaypoint ];
            float fMagLeft = wpDir.magnitude - m_fCurrentOffset;
            // Stops at the last segment so that the finish test below decides whether the end has
            // been reached.
            while( distFrame > fMagLeft && m_nCurrentWaypoint < Coordinates.Count - 2 ) {
                distFrame -= fMagLeft;
                m_nCurrentWaypoint += 1;
                m_fCurrentOffset = 0f;
                wpDir = Coordinates[ m_nCurrentWaypoint + 1 ] - Coordinates[ m_nCurrentWaypoint ];
                fMagLeft = wpDir.magnitude;
            }

            // Finish?
            if( m_nCurrentWaypoint == Coordinates.Count - 2 && distFrame >= fMagLeft ) {
                m_nCurrentWaypoint = Coordinates.Count - 1;
                distFrame = 0f;
                m_fCurrentOffset = 0f;
                m_bActive = false;
                StartCoroutine( finishParticles() );

            } else if( distFrame > 0f ) {
                m_fCurrentOffset += distFrame;
            }

            Vector3 v3TargetPos = Coordinates[ m_nCurrentWaypoint ];
            if( m_fCurrentOffset > 0f ) {
                // Linear interpolation: the segment vector is scaled by the covered fraction and
                // added to its start waypoint.
                float frac = m_fCurrentOffset / wpDir.magnitude;
                wpDir.Scale( new Vector3( frac, frac, frac ) );
                v3TargetPos += wpDir;
            }
            m_oParticles.transform.position = v3TargetPos;
        }
    }


    /// <summary>
    /// Inspector values that PaylineGenerator passes to CreateFromArtifact for eParticle lines;
    /// GlobalOffset is added to every waypoint.
    /// </summary>
    [System.Serializable]
    public class ParticlePaylineSettings {

        // Members

        public ParticleSystem Prefab;
        public float EmissionRate;
        public float Speed;
        public Vector3 GlobalOffset;
    }
}
