/*
 * Builds the payline visuals for a reel set and returns a PaylineController that holds them.
 * GenerateLines replaces any earlier container with a new "Paylines" object carrying the
 * controller and sets up any shared animation resource. It then creates one payline per line
 * artifact, in the style chosen by LineType, coloured from DefaultPaylineColours by index, and
 * optionally adds one win indicator per reel cell. When CreateLinesOnReelConstruction is set,
 * Awake hooks the reels' Constructed event so this runs whenever the reels are built; otherwise a
 * caller must invoke GenerateLines.
 */
using System;
using System.Collections.Generic;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;
using Genesis.Util;
using UnityEngine;

namespace Genesis.Presentation.Paylines {

    public class PaylineGenerator : MonoBehaviour {

        // Enums

        public enum EPaylineType {
            eSolidColour,
            eTexture,
            eParticle,
            eAnimation
        }

        /// <summary>
        /// Only eFlipbook and eSolidColour produce indicators. eNone skips the indicator pass, and
        /// eMovie matches no case, so none are made.
        /// </summary>
        public enum EWinIndicatorType {
            eNone,
            eSolidColour,
            eFlipbook,
            eMovie
        }


        // Object Members

        public ReelSet reels;
        /// <summary>
        /// When this is null, GenerateLines falls back to
        /// DefaultLineArtifacts.Three_By_Five_25_Line.
        /// </summary>
        public List<SingleLineArtifact> lines;

        /// <summary>
        /// Passed inverted as the visible flag to every line and indicator factory.
        /// </summary>
        public bool HideLinesAfterInit = true;

        public bool CreateLinesOnReelConstruction;

        public EPaylineType LineType;
        public EWinIndicatorType WinIndicatorType;

        public EShowPaylineMode E_ShowPaylineMode;

        public SolidColourPaylineSettings SolidColourSettings;
        public TexturePaylineSettings TextureSettings;
        public FlipbookWinIndicatorSettings FlipbookIndicatorSettings;
        public MovieWinIndicatorSettings MovieIndicatorSettings;
        public ParticlePaylineSettings ParticleSettings;
        public AnimationPaylineSettings AnimationSetting;

        /// <summary>
        /// Both are replaced on each GenerateLines call, and the previous container is destroyed.
        /// </summary>
        PaylineController m_oControl;
        GameObject m_oPaylineContainer;


        /// <summary>
        /// Line i takes entry i through Util.Colour.FromInt; entry 0 colours win indicators and
        /// entry 1 sets the scatter colour. The 50 entries are the same 25 values listed twice.
        /// </summary>
        public readonly int[] DefaultPaylineColours = {
            15539236,
            14475812,
            3503033,
            9525668,
            9525668,
            15441441,
            6985812,
            14176924,
            16292666,
            6985812,
            7165590,
            10837926,
            15579964,
            13986928,
            15609390,
            3185735,
            1949393,
            14781807,
            15579964,
            14199656,
            12477350,
            8898744,
            3185735,
            13668181,
            12765272,
            15539236,
            14475812,
            3503033,
            9525668,
            9525668,
            15441441,
            6985812,
            14176924,
            16292666,
            6985812,
            7165590,
            10837926,
            15579964,
            13986928,
            15609390,
            3185735,
            1949393,
            14781807,
            15579964,
            14199656,
            12477350,
            8898744,
            3185735,
            13668181,
            12765272
        };


        // MonoBehaviour

        void Awake() {
            // Subscribed in Awake so the handler is in place before the reels are constructed;
            // reels must already be assigned here.
            if( CreateLinesOnReelConstruction ) {
                reels.Constructed += OnReelsConstructed;
            }
        }

        void Start() {

        }


        // Events

        void OnReelsConstructed( object sender, ReelSetConstructedEvent e ) {
            GenerateLines();
        }


        // Private Methods

        void InitLineResource() {
            // Only eAnimation needs a shared object, made once per GenerateLines call before any
            // line. It is parented under this generator and placed at
            // AnimationSetting.GlobalOffset.
            GameObject obj;
            switch( LineType ) {
            case EPaylineType.eAnimation:
                obj = AnimationObjectPayline.InitAnimationObjectPayline(reels, AnimationSetting, !HideLinesAfterInit, gameObject.layer);
                if (obj != null) {
                    obj.transform.parent = gameObject.transform;
                    obj.transform.localPosition = AnimationSetting.GlobalOffset;
                }
                break;

            default:
                break;
            }
        }


        // Methods

        public PaylineController GenerateLines() {
            // Remove old lines if any
            if( null != m_oPaylineContainer ) {
                // Unity's Destroy takes effect at the end of the frame, so the old container
                // exists briefly beside the new one.
                GameObject.Destroy( m_oPaylineContainer );
            }

            m_oPaylineContainer = new GameObject();
            m_oPaylineContainer.layer = gameObject.layer;
            m_oPaylineContainer.name = "Paylines";
            m_oPaylineContainer.transform.parent = gameObject.transform;
            m_oPaylineContainer.transform.localPosition = Vector3.zero;

            // A new controller on each call; it is also the return value.
            m_oControl = m_oPaylineContainer.AddComponent<PaylineController>();
            m_oControl.scatterColour = Util.Colour.FromInt( DefaultPaylineColours[ 1 ] );
            m_oControl.E_ShowPaylineMode = E_ShowPaylineMode;

            // Runs before any line is created, so the shared animation object exists when lines
            // are made.
            InitLineResource();
            if( null == lines ) {
                for( int i = 0; i < DefaultLineArtifacts.Three_By_Five_25_Line.Lines.Count; i++ ) {
                    Color c = Util.Colour.FromInt( DefaultPaylineColours[ i ] );
                    SingleLineArtifact la = DefaultLineArtifacts.Three_By_Five_25_Line.Lines[ i ];

                    switch( LineType ) {
                        case EPaylineType.eSolidColour:
                            SolidColourPayline solidColourLine =
                            SolidColourPayline.CreateFromArtifact( reels, la, c, SolidColourSettings.LineThickness, !HideLinesAfterInit, gameObject.layer );
                            solidColourLine.gameObject.layer = gameObject.layer;
                            m_oControl.AddPayline( solidColourLine );
                            break;

                        case EPaylineType.eTexture:
                            // Line i uses image i when the list holds one; otherwise null is
                            // passed.
                            Texture2D t2d = TextureSettings.LineImages != null
                                            && TextureSettings.LineImages.Count > i
                                ? TextureSettings.LineImages[ i ]
                                : null;

                            TexturePayline r = TexturePayline.CreateFromArtifact(
                                reels, la, c, t2d, !HideLinesAfterInit, gameObject.layer );
                            r.gameObject.layer = gameObject.layer;
                            m_oControl.AddPayline( r );
                            break;

                        case EPaylineType.eAnimation:
                            // No animated line is built when no animation prefab is set.
                            if( null != AnimationSetting.Prefab ) {
                                AnimationObjectPayline aop = AnimationObjectPayline.CreateFromArtifact( reels, la, c, AnimationSetting, !HideLinesAfterInit, gameObject.layer );
                                aop.gameObject.layer = gameObject.layer;
                                m_oControl.AddPayline( aop );
                            }
                            break;

                        default:
                            break;
                    }
                }

            } else {
                for( int i = 0; i < lines.Count; i++ ) {
                    Color c = Util.Colour.FromInt( DefaultPaylineColours[ i ] );
                    SingleLineArtifact la = lines[ i ];

                    switch( LineType ) {
                        case EPaylineType.eSolidColour:
                            SolidColourPayline solidColourLine =
                                SolidColourPayline.CreateFromArtifact( reels, la, c, SolidColourSettings.LineThickness, !HideLinesAfterInit, gameObject.layer );
                            solidColourLine.gameObject.layer = gameObject.layer; 
                            m_oControl.AddPayline( solidColourLine );
                            break;

                        case EPaylineType.eTexture:
                            Texture2D t2d = TextureSettings.LineImages != null
                                            && TextureSettings.LineImages.Count > i
                                ? TextureSettings.LineImages[ i ]
                                : null;

                            TexturePayline r = TexturePayline.CreateFromArtifact(
                                reels, la, c, t2d, !HideLinesAfterInit, gameObject.layer );

                            // Workaround to set relative Z position to 0.

                            Vector3 p = r.transform.localPosition;
                            p.z = 0;
                            r.transform.localPosition = p;
                            r.gameObject.layer = gameObject.layer;

                            // Make UV2 overlay
                            ChangeRenderQueue changeQueue = r.gameObject.AddComponent<ChangeRenderQueue>();
                            // 2000 is the queue value Unity uses for opaque geometry.
                            changeQueue.QueueOrder = 2000;

                            m_oControl.AddPayline( r );
                            break;

                        case EPaylineType.eParticle:
                            // Created directly under the controller's object, then reparented to
                            // that same object by AddPayline.
                            ParticlePayline pp = ParticlePayline.CreateFromArtifact(
                                m_oControl.gameObject, reels, la, c,
                                ParticleSettings.Prefab,
                                ParticleSettings.GlobalOffset,
                                ParticleSettings.Speed,
                                ParticleSettings.EmissionRate,
                                !HideLinesAfterInit, gameObject.layer );
                            pp.gameObject.layer = this.gameObject.layer;
                            m_oControl.AddPayline( pp );
                            break;

                        case EPaylineType.eAnimation:
                            AnimationObjectPayline aop = AnimationObjectPayline.CreateFromArtifact( reels, la, c, AnimationSetting, !HideLinesAfterInit, gameObject.layer ); 
                            aop.gameObject.layer = gameObject.layer; 
                            m_oControl.AddPayline( aop );
                            break;

                        default:
                            break;
                    }
                }
            }

            // One indicator per reel cell, sized from reel 0's symbol count; 5 reels of 3 symbols
            // give indices 0 to 14, each passed to the factory as i.
            if( EWinIndicatorType.eNone != WinIndicatorType ) {
                int reelCount = reels.Reels.Count;
                int symbolCount = reels.Reels[ 0 ].Symbols.Count;

                for( int i = 0; i < ( reelCount * symbolCount ); i++ ) {
                    Color c = Util.Colour.FromInt( DefaultPaylineColours[ 0 ] );

                    switch( WinIndicatorType ) {
                        case EWinIndicatorType.eFlipbook:
                            FlipbookWinIndicator w = FlipbookWinIndicator.CreateFromReelSet( reels, i, c, FlipbookIndicatorSettings.WinIndicatorTextureLoadPath,
                                                                                        FlipbookIndicatorSettings.WinIndicatorTextureName,
                                                                                        FlipbookIndicatorSettings.WinIndicatorNumFrames,
                                                                                        FlipbookIndicatorSettings.WinIndatorNumDigits,
                                                                                        !HideLinesAfterInit );
                            m_oControl.AddWinIndicator( w );
                            break;

                        case EWinIndicatorType.eSolidColour:
                            // Reuses the solid-colour line thickness setting.
                            SolidColourWinIndicator s = SolidColourWinIndicator.CreateFromReelSet( reels, i, c, SolidColourSettings.LineThickness, !HideLinesAfterInit, gameObject.layer );
                            m_oControl.AddWinIndicator( s );
                            break;

                        default:
                            break;
                    }
                }
            }

            return m_oControl;
        }


    }
}
