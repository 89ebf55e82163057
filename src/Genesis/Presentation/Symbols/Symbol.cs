using System;
using UnityEngine;

namespace Genesis.Presentation.Symbols
{
	/// <summary>
	/// Summary description for Symbol.
	/// </summary>
	public abstract class Symbol : MonoBehaviour
	{
		/// <summary>
		/// Key used by SymbolList and SymbolPool; it must be non-null and unique among one
		/// SymbolList's children, since Dictionary.Add throws otherwise.
		/// </summary>
		public abstract string SymbolName { get; }

		//
		// Properties, these should (?) be overridden where neccessary
		//	
		public virtual float Width 
		{ 
			get 
			{ 
				return 0.0f; 
			} 
		}
	
		public virtual float Height 
		{
			get 
			{ 
				return 0.0f; 
			} 
		}

		public virtual float Depth 
		{ 
			get
			{
				return 0.0f; 
			} 
		}

		//Sent when we have our animation stuff done and we want to svitch to static material
		public EventHandler<EventArgs> MaterialUpdated;

		//
		// Call this function to perform symbol'specific initialization. If a symbol does not need
		// any run-time initialization, it does not need to override the Awake() method	
		//

		protected virtual void Awake()
		{
		}

		//
		// This function plays a symbol animation
		//
		public virtual void Play (bool bLoop)
		{
		}

		/// <summary>
		/// Plays the animation once.
		/// </summary>
		public void Play ()
		{
			this.Play(false);
		}

		public virtual void Lose (bool isActive)
		{
		}
		//
		// This functions stops symbol animation and sets weather static or first movie clip with
		// empty effect
		//
		public virtual void Stop ()
		{
		}

		/// <summary>
		/// SymbolPool calls this on each copy it creates while filling, before pooling it.
		/// </summary>
		public virtual void Reset()
		{
		}

		//This function allow us to change our material with something else
		public virtual void onReel()
		{

		}

		public virtual void offReel()
		{

		}

		public virtual void onReelStop()
		{

		}

	}
}
