/*
 * Spawns sprites at random points on a circle around this widget and tweens each one outward,
 * growing, turning and tinting as it flies. A coroutine started in OnEnable creates one sprite per
 * random interval. LeanTween moves it and calls DestroyPlanetObject at the end, which hides it and
 * pushes it onto planetCache for reuse. Update derives each sprite's progress from how far its x
 * position has moved toward moveTo.x, and uses that fraction to set scale, rotation and, every 0.1
 * s, color.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace EVDALIX.Games.A004
{
	[AddComponentMenu("EVDALIX/SLOTS/A0/A004/FX Planet")]
	public	class A004PlanetFX : UI.UIBaseWidget
	{
		#region INTERNAL TYPES
		public enum	RotateDir
		{
			CW,
			CCW,
		}
		
		public enum	ePivotType
		{
			LeftTop,
			Top,
			RightTop,
			
			Left,
			Center,
			Right,
			
			LeftBottom,
			Bottom,
			RightBottom,
			
			Max,
		}

		public	class PlanetInfo
		{
			public	GameObject				gameObject;
			public	UISprite				sprite;

			public	float					moveFromX = 0f;
			public	Vector3					moveTo = Vector3.zero;
			
			public	Vector3					scaleFrom = Vector3.zero;
			public	Vector3					scaleTo = Vector3.zero;
			
			public	Color					colorFrom = Color.white;
			public	Color					colorTo = Color.white;
			
			public	float					rotateTo = 0f;
		}
		#endregion
		
		#region PUBLIC PROPERTIES & FUNCTIONS
		public		UIAtlas					PlanetAtlas { get { return planetAtlas; } set { planetAtlas = value; } }
		public		string[]				SpriteList { get { return spriteList; } }
		#endregion

		#region OVERRIDE FUNCTIONS
		protected override void Awake()
		{
			base.Awake();
			
			// Sizes LeanTween's tween pool to 1000 before any planet tween starts, since each
			// flying planet holds one tween.
			LeanTween.init(1000);
		}

		protected virtual void Update()
		{
			bool	bRefreshColor = false;
			// Color is refreshed at most once per 0.1 s, while scale and rotation are updated
			// every frame.
			if( Time.time - lastUpdate > 1f * .1f )
			{
				lastUpdate = Time.time;
				bRefreshColor = true;
			}
			
			float		t = 0f;
			foreach( PlanetInfo info in planetList )
			{
				// Progress comes from the x coordinate alone: a planet that starts at x 20 and
				// heads toward 1000 gives t 0.5 at x 510; only the upper end is clamped.
				t = (info.gameObject.transform.localPosition.x - info.moveFromX) / (info.moveTo.x - info.moveFromX);
				if( t > 1f )
					t = 1f;
				
				info.gameObject.transform.localScale	= info.scaleFrom + (info.scaleTo - info.scaleFrom) * t;
				
				if( info.rotateTo != 0f )
					info.gameObject.transform.rotation	= Quaternion.Euler( 0f, 0f, info.rotateTo * t );
				
				if( bRefreshColor == true )
				{
					// Color runs three times faster than the path: t 0.2 becomes 0.6, so the end
					// color is reached once a third of the x distance is covered.
					t *= 3f;
					if( t > 1f )
						t = 1f;
					
					info.sprite.color						= colorFrom + (info.colorTo - info.colorFrom) * t;
				}
			}
		}

		protected virtual void OnEnable()
		{
			Clear();
			
			// Clear first stops any earlier spawn loop, so enabling again never runs two loops at
			// once.
			createUpdate = StartCoroutine( CreatePlanetUpdate() );
		}

		protected virtual void OnDisable()
		{
			Clear();			
		}
		#endregion
		
		#region INTERNAL FUNCTIONS
		protected	void		Clear()
		{
			if( createUpdate != null )
			{
				StopCoroutine( createUpdate );
				createUpdate = null;
			}
		}
		#endregion
		
		#region CO-ROUTINES
		protected IEnumerator CreatePlanetUpdate()
		{
			while( true )
			{
				CreatePlanetObject();
				// Both bounds are multiplied by timeScale, e.g. an interval of 1 to 2 s with
				// timeScale 0.5 gives a wait of 0.5 to 1 s.
				yield return new WaitForSeconds( Random.Range( createIntervalMin * timeScale, createIntervalMax * timeScale ) );
			}
		}
		#endregion

		/// <summary>
		/// Takes object because LeanTween hands the planet back through setOnComplete's parameter;
		/// the hidden planet stays in planetCache until CreatePlanetObject pops it.
		/// </summary>
		public	void		DestroyPlanetObject( object planetObject )
		{
			planetCache.Push( planetObject as PlanetInfo );
			
			bool	bRemoved;
			bRemoved = planetList.Remove(planetObject as PlanetInfo );
			(planetObject as PlanetInfo).gameObject.SetActive( false );
		}
		
		protected	void		CreatePlanetObject()
		{
			if( planetAtlas == null )
				return;
			
			if( spriteList.Length < 1 )
				return;
			
			PlanetInfo		planetObject = null;
			// A new planet gets its own GameObject and UISprite under this transform; a cached one
			// keeps both and only gets a new sprite name and start color.
			if( planetCache.Count == 0 )
			{
				planetObject				= new PlanetInfo();
				planetObject.gameObject		= new GameObject();
				planetObject.gameObject.transform.parent	= this.transform;
				
				planetObject.gameObject.name	= spriteList[Random.Range(0, spriteList.Length)];
				
				planetObject.sprite				= planetObject.gameObject.AddComponent<UISprite>();
				planetObject.sprite.atlas		= planetAtlas;
				planetObject.sprite.spriteName	= planetObject.gameObject.name;
				planetObject.sprite.color		= colorFrom;
			}
			else
			{
				planetObject					= planetCache.Pop();
				
				planetObject.gameObject.name	= spriteList[Random.Range(0, spriteList.Length)];
				planetObject.sprite.spriteName	= planetObject.gameObject.name;
				planetObject.sprite.color		= colorFrom;
			}
			
			planetList.Add( planetObject );
			
			UIAtlas.Sprite	spriteInfo	= planetAtlas.GetSprite( planetObject.gameObject.name );
			
			
			// The new quadrant never repeats the previous one: a repeated draw moves on to the
			// next, e.g. last 3 and a draw of 3 gives 0.
			int		r = Random.Range(0, 4);
			if( r == lastQuadrant )
				r = (lastQuadrant + 1) % 4;
			lastQuadrant			= r;
			
			// randomRot falls inside the chosen quadrant, e.g. quadrant 2 gives 180 to 270
			// degrees.
			float	randomRot	= Random.Range(0f, 90f) + lastQuadrant * 90f;
			
			// 크기는 텍스쳐 크기로 재설정
			planetObject.gameObject.transform.localScale							= new Vector3(scaleFrom * spriteInfo.outer.width, scaleFrom * spriteInfo.outer.height, 1f);
			planetObject.gameObject.transform.rotation								= Quaternion.identity;
			// Rotating (0, createAreaSize, 0) by randomRot puts the planet on a circle of that
			// radius around the widget.
			planetObject.gameObject.transform.localPosition							= Quaternion.Euler( 0f, 0f, randomRot ) * new Vector3(0f, createAreaSize, 0f);
			planetObject.gameObject.transform.Rotate( new Vector3( 0f, 0f, randomRot ) );
			
			planetObject.gameObject.SetActive( true );
			
			Vector3			dir		= planetObject.gameObject.transform.localPosition;
			dir.Normalize();
			
			float	f				= Random.Range(moveSpeedMin, moveSpeedMax);
			// Slower planets take longer: f 0.5 gives 6 s and f 1 gives 3 s, before timeScale is
			// applied.
			float	moveTime		= 3f / f;
			
			planetObject.moveFromX	= planetObject.gameObject.transform.localPosition.x;
			planetObject.moveTo		= dir * 1000f;
			
			planetObject.scaleFrom	= planetObject.gameObject.transform.localScale;
			// End size grows with the square of the speed, so f 0.5 with scaleTo 1 and a
			// 64-pixel-wide sprite ends 16 wide.
			planetObject.scaleTo	= new Vector3(f * f * scaleTo * spriteInfo.outer.width, f * f * scaleTo * spriteInfo.outer.height, 1f);
			
			
			planetObject.colorFrom	= colorFrom;
			planetObject.colorTo	= colorTo;
			
			// CCW gives a positive angle and CW a negative one; a speed of 1 is one full turn over
			// the path.
			planetObject.rotateTo	= 360f * (rotateDirection == RotateDir.CCW ? 1f : -1f) * Random.Range( rotateSpeedMin, rotateSpeedMax );
			// When Update drives rotation, the randomRot tilt is dropped; with a zero rotateTo the
			// planet keeps that tilt.
			if( planetObject.rotateTo != 0f )
				planetObject.gameObject.transform.rotation	= Quaternion.identity;
			
			LTDescr			t = LeanTween.moveLocal(planetObject.gameObject, planetObject.moveTo, moveTime * timeScale).setEase(tweenType).setOnComplete(DestroyPlanetObject, planetObject);
		}

		#region INSPECTOR INTERFACE
		[SerializeField]
		protected	float	timeScale = 1f;
		[SerializeField]
		protected	float	createIntervalMin = 1f;
		[SerializeField]
		protected	float	createIntervalMax = 1f;
		
		[SerializeField]
		protected	float	createAreaSize = 50f;
		[Range(0.1f, 1f)]
		[SerializeField]
		protected	float	moveSpeedMin = 1f;
		[SerializeField]
		[Range(0.1f, 1f)]
		protected	float	moveSpeedMax = 1f;
		
		[SerializeField]
		protected	LeanTweenType	tweenType = LeanTweenType.easeInQuad;
		
		[SerializeField]
		protected	float	scaleFrom = 0.2f;
		[SerializeField]
		protected	float	scaleTo = 1f;
		
		[SerializeField]
		protected	Color	colorFrom = Color.white;
		[SerializeField]
		protected	Color	colorTo = Color.white;
		
		[SerializeField]
		protected	float	rotateSpeedMin = 1f;
		[SerializeField]
		protected	float	rotateSpeedMax = 1f;
		#endregion
		
		#region PROTECTED MEMBER VARIABLES
		[SerializeField]
		protected	UIAtlas					planetAtlas = null;
		[SerializeField]
		protected	string[]				spriteList = null;

		[SerializeField]
		protected	RotateDir				rotateDirection;
		
		protected	int						lastQuadrant = 0;
		protected	Coroutine				createUpdate = null;
		
		/// <summary>
		/// Holds hidden planets ready for reuse, while planetList holds the ones in flight that
		/// Update drives.
		/// </summary>
		protected	Stack<PlanetInfo>		planetCache = new Stack<PlanetInfo>();
		protected	List<PlanetInfo>		planetList = new List<PlanetInfo>();
		
		protected	float					lastUpdate = 0f;
		#endregion
	}
}
