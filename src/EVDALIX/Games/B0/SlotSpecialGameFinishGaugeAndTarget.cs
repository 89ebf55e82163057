/*
 * Holds the two halves of a stop-the-bar finish: the gauge grows and shrinks a bar and remembers
 * the last grade zone it touched, and the target lets the player stop it. OnClickStop disables the
 * stop button, stops the gauge, maps the zone name to Bad, Good or Perfect and reports it to the
 * server. OnFinish later plays the matching sound and vibration. Reset restores the bar, the stop
 * button and the result, and OnEnable resizes the Bad zone at random each time.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.ELTATEC;
using SlotMachineB0 = EVDALIX.ELTATEC.SlotMachineB0;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/SpecialGame Finish Gauge")]
	public class SlotSpecialGameFinishGauge : UIBaseWidget
	{
		/* < Enum > */
		public enum Type
		{
			Horizontal,
			Vertical,
		}
		/* ------ */
		
		
		/* < Serialize Field > */
		[SerializeField]
		protected Transform movingGauge;
		/* ------------------ */
		
		protected AudioSource barMovePlayer;
		
		
		[SerializeField]
		protected float gaugeMin = 43.0f;
		[SerializeField]
		protected float gaugeMax = 380.0f;
		[SerializeField]
		protected float maxGaugeSpeed = 13.0f;
		
		[SerializeField]
		protected Type type = Type.Vertical;
		
		[SerializeField]
		protected float pitch = 0.4f;
		protected bool increase = true;
		protected bool moveGauge = true;
		/* ------------------ */
		
		
		/* < Property > */
		public bool IsVertical { get { return (type == Type.Vertical); } }
    	protected SlotMachine Machine { get {  return UIBaseLayout<GameMain>.Instance as SlotMachine; } }	
		public string CollisionObjName { get; set; }
		/* ------------ */
		
		
		#region Public Method
		public void Reset()
		{
			increase = true;
			moveGauge = true;
			CollisionObjName = null;
			
			// The pitch is applied only in OnEnable, so this value reaches the bar sound the next
			// time the gauge is enabled.
			pitch = 1.6f;
			
			if(type == Type.Vertical)
			{
				movingGauge.localScale = new Vector3(movingGauge.localScale.x, gaugeMin, movingGauge.localScale.z);
			}
			else
			{
				movingGauge.localScale = new Vector3(gaugeMin, movingGauge.localScale.y, movingGauge.localScale.z);
			}
		}
		#endregion // Public Method
		
		
		#region MonoBehaviour Event
		protected virtual void OnEnable()
		{
			barMovePlayer = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpecialGameBarMoveSound, 0.0f, true, false, false, 1.0f, 1.0f);
			
			if(barMovePlayer != null)
			{
				barMovePlayer.pitch = pitch;
			}
		}
		
		protected virtual void OnDisable()
		{
			if(barMovePlayer != null)
			{
				SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(barMovePlayer, false);
			}
		}
		
		protected virtual void Update()
		{
			if(moveGauge)
			{
				float length;
				
				if(type == Type.Vertical)
				{
					length = movingGauge.localScale.y;
				}
				else
				{
					length = movingGauge.localScale.x;
				}
				
				if(increase)
				{
					// Steps are per frame, not scaled by time. With the defaults the bar goes 43,
					// 56, ... 381 after 26 frames, passing gaugeMax by part of a step before it
					// turns.
					length += maxGaugeSpeed;
					
					if(length >= gaugeMax)
					{
						increase = false;
					}
				}
				else
				{
					length -= maxGaugeSpeed;
					
					if(length <= gaugeMin)
					{
						increase = true;
					}
				}
				
				if(type == Type.Vertical)
				{
					movingGauge.localScale = new Vector3(movingGauge.localScale.x, length, movingGauge.localScale.z);
				}
				else
				{
					movingGauge.localScale = new Vector3(length, movingGauge.localScale.y, movingGauge.localScale.z);
				}
			}
		}
		
		public void Stop()
		{
			moveGauge = false;
			
			if(barMovePlayer != null)
			{
				SingletonNetwork<SoundSystem>.Instance.StopSoundEFX(barMovePlayer, false);
			}
		}
		#endregion // MonoBehaviour Event
		
		
		#region Collider Event
		/// <summary>
		/// With no exit handler, the name stays set to the last zone entered, even after the bar
		/// leaves it.
		/// </summary>
		protected virtual void OnTriggerEnter(Collider grade)
		{
			CollisionObjName = grade.gameObject.name;
		}
		#endregion // Collider Event
	}
	
	
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/SpecialGame Finish Target")]
	public class SlotSpecialGameFinishTarget : UIBaseWidget
	{
		/* < Enum > */
		public enum Result
		{
			Bad, Good, Perfect,
		}
		/* ------ */
		
		
		/* < Serialize Field > */
		[SerializeField]
		protected SlotSpecialGameFinishGauge finishGauge;
		[SerializeField]
		protected Animation finish;
		[SerializeField]
		protected string finishClipName;
		[SerializeField]
		protected float gradeMin = 75.0f;
		[SerializeField]
		protected float gradeMax = 180.0f;

		[SerializeField]
		protected UILabel multiple;
		[SerializeField]
		protected GameObject gradeBad;

		[SerializeField]
		protected GameObject stopButton;
		/* ------------------ */
		
		
		protected Result result;
		
		
		/* < Property > */
    	protected SlotMachine Machine { get { return UIBaseLayout<GameMain>.Instance as SlotMachine; } }
    	protected SlotGRC Server { get { return UIBaseLayout<SlotGRC>.Instance as SlotGRC; } }
		/* ------------ */

		
		#region Public Method
		public virtual void Reset()
		{
			result = Result.Bad;
			
			if(finishGauge != null)
			{
				finishGauge.Reset();
			}

			if(multiple != null)
			{
				multiple.text = string.Empty;
			}

			// stopButton is required; a UIImageButton is switched through isEnabled, and any other
			// button through CommonTools.
			UIImageButton image = stopButton.GetComponent<UIImageButton>();

			if(image != null)
			{
				image.isEnabled = true;
			}
			else
			{
				CommonTools.SetEnable(stopButton, true);
			}
		}
		#endregion // Public Method
		
		
		#region MonoBehaviour Event
		public virtual void OnEnable()
		{
			if(gradeBad != null)
			{
				// The float Random.Range includes both ends, so with the defaults the Bad zone's
				// length along the gauge axis is between 75 and 180.
				float width = Random.Range(gradeMin, gradeMax);
				gradeBad.transform.localScale = finishGauge.IsVertical ? new Vector3(gradeBad.transform.localScale.x, width, 1.0f) : new Vector3(width, gradeBad.transform.localScale.y, 1.0f);
			}
		}
		#endregion // MonoBehaviour Event
		
		
		#region UI Event
		public virtual void OnClickStop()
		{
			UIImageButton image = stopButton.GetComponent<UIImageButton>();

			if(image != null)
			{
				image.isEnabled = false;
			}
			else
			{
				CommonTools.SetEnable(stopButton, false);
			}
		
			if(finishGauge != null)
			{
				finishGauge.Stop();
				
				// Zone objects must be named exactly Perfect or Good; a null name, left when the
				// bar has touched no zone since Reset, gives Bad.
				switch(finishGauge.CollisionObjName)
				{
				case "Perfect":
					result = Result.Perfect;
					break;
					
				case "Good":
					result = Result.Good;
					break;
					
				default:
					result = Result.Bad;
					break;
				}
				
				// The result goes to the server as its enum index: Bad 0, Good 1, Perfect 2. With
				// no gauge set, nothing is reported and result stays as Reset left it.
				Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineB0, SlotMachineB0.TAGID._SpecialGameFinishReport_Tag, new long[] { (int)result });
			}
		}
		#endregion // UI Event
		
		
		#region External Event
		public virtual float OnFinish(int finishMultiple)
		{
			// SpecialGameFinishResultSound is indexed by result, so it needs entries in Bad, Good,
			// Perfect order.
			AudioSource finishSound = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpecialGameFinishResultSound[(int)result], 0.0f, false, false, false, 1.0f, 1.0f);
			
			if(result == Result.Perfect)
			{
				// Perfect vibrates with 400, Good with 100, Bad not at all.
				SingletonNetwork<Vibration>.Instance.Vibrate(400L, 1);
			}
			else if(result == Result.Good)
			{
				SingletonNetwork<Vibration>.Instance.Vibrate(100L, 1);
			}
			
			// 진행되는 Script 와 연출을 맞추기 위한(연출이 마무리 되는 시점에 CS 가 Return 함) Delay.
			return 0.0f;
		}
		#endregion // External Event
	}
}
